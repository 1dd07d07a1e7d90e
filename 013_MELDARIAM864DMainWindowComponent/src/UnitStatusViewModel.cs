/*
 * Backs the unit status bar: the unit name, IP address and logon level text, plus child view
 * models for the preset memory, four LEDs and two toggle buttons. All six status children are
 * built lazily over the same UnitStatusObj that this class wraps, so one model change reaches each
 * of them through its own property-name filter. The constructor subscribes to the IP settings
 * object and to static logon-level, connect-status and security-setting events. Each handler only
 * re-raises the properties that depend on its source, and the views then read the new values
 * through the getters.
 */
using System;
using System.Windows;
using System.ComponentModel;
using MELDARIA.MVVMHelper;
using MELDARIA.WPFHelper;
using MELDARIA.M864D.Data;

namespace MELDARIA.M864D.MainWindowComponents
{
	public class UnitStatusViewModel : DataViewModelBase
	{
		// Delegate declaration.

		// Event declaration.

		// Instance fields.

		// Class(Static) fields.

		// Instance properties.

		// Class(Static) properties.

		// Instance methods.

		// Class(Static) methods.

		// Constructors
		#region Constructor.
		public UnitStatusViewModel()
			: base(DataDynamic.Instance.GetUnitStatusObj())
		{
			try
			{
				// Model Event Attach.
				this.IPDataObj.PropertyChanged += new PropertyChangedEventHandler(IPDataObj_PropertyChanged);

				// Local Event Attach.
				DataDynamic.UserLogonLevelChanged += DataDynamic_UserLogonLevelChanged;
				// A connect-status change drives StatusItemVisible and IsEnableLockLocalButtons,
				// and both read the connect state fresh on each get.
				DataDynamic.Instance.NotifyUnitConnectStatusChanged += DataDynamic_NotifyUnitConnectStatusChanged;
				DataStatic.SecuritySettingChanged += DataStatic_SecuritySettingChanged;
			}
			catch (Exception ex)
			{
				LoggingHelper.ErrorLog(ex);
				throw ex;
			}

			return;
		}
		#endregion Constructor.

		// Support routine.
		#region Model Attach.
		#endregion Model Attach.

		// Data provider.
		#region Data provider.
		private UnitStatusObj DataObj
		{
			get
			{
				return _data as UnitStatusObj;
			}
		}

		private NameDataObj _UnitNameObj;
		private NameDataObj UnitNameObj
		{
			get
			{
				if (this._UnitNameObj == null)
				{
					// The object is fetched on first read and subscribed once; the null check
					// keeps a second read from adding the handler again.
					this._UnitNameObj = DataStatic.Instance.GetUnitNameObj(false);
					// Model Event Attach.
					this._UnitNameObj.PropertyChanged += new PropertyChangedEventHandler(UnitNameObj_PropertyChanged);
				}
				return this._UnitNameObj;
			}
		}
		public string NameText
		{
			get
			{
				return this.UnitNameObj.NameText;
			}
			set
			{
				// The setter raises no notification itself; the view learns of the new name only
				// if the name object reports it to UnitNameObj_PropertyChanged.
				this.UnitNameObj.NameText = value;
				DataStatic.Instance.SetUnitNameObj(this.UnitNameObj);
			}
		}

		private IPSettingDataObj IPDataObj
		{
			get
			{
				// The object is fetched anew on each read, and the constructor subscribed to
				// whatever object this returned at that time.
				return DataStatic.GetIPSettingDataObj();
			}
		}
		public string IPAddressText
		{
			get
			{
				return this.IPDataObj.IPAddress.ToString();
			}
		}

		private PresetMemoryViewModel _MemoryViewModel;
		public PresetMemoryViewModel MemoryViewModel
		{
			get
			{
				if (this._MemoryViewModel == null)
				{
					// The view model is created on first read, and its constructor subscribes to
					// the static preset events.
					this._MemoryViewModel = new PresetMemoryViewModel();
				}

				return this._MemoryViewModel;
			}
		}

		private StatusLEDViewModel _ConnectLED;
		public StatusLEDViewModel ConnectLED
		{
			get
			{
				if (this._ConnectLED == null)
				{
					// Each child receives this class's UnitStatusObj and the name of the property
					// it tracks, and that string must match the property exactly.
					this._ConnectLED = new StatusLEDViewModel(this.DataObj, "ConnectStatus");
				}
				return this._ConnectLED;
			}
		}

		private StatusLEDViewModel _FanLED;
		public StatusLEDViewModel FanLED
		{
			get
			{
				if (this._FanLED == null)
				{
					this._FanLED = new StatusLEDViewModel(this.DataObj, "FanStatus");
				}
				return this._FanLED;
			}
		}

		private StatusLEDViewModel _ZMLED;
		public StatusLEDViewModel ZMLED
		{
			get
			{
				if (this._ZMLED == null)
				{
					this._ZMLED = new StatusLEDViewModel(this.DataObj, "ZMStatus");
				}
				return this._ZMLED;
			}
		}

		private StatusBtnViewModel _LockLED;
		public StatusBtnViewModel LockLED
		{
			get
			{
				if (this._LockLED == null)
				{
					// LockLED and LocalLED are clickable StatusBtnViewModel instances that ask for
					// confirmation before flipping the state.
					this._LockLED = new StatusBtnViewModel(this.DataObj, "FrontPanelLockStatus");
				}
				return this._LockLED;
			}
		}

		private StatusLEDViewModel _RemoteLED;
		public StatusLEDViewModel RemoteLED
		{
			get
			{
				if (this._RemoteLED == null)
				{
					this._RemoteLED = new StatusLEDViewModel(this.DataObj, "ExternalRemoteStatus");
				}
				return this._RemoteLED;
			}
		}

		private StatusBtnViewModel _LocalLED;
		public StatusBtnViewModel LocalLED
		{
			get
			{
				if (this._LocalLED == null)
				{
					this._LocalLED = new StatusBtnViewModel(this.DataObj, "LocalStatus");
				}
				return this._LocalLED;
			}
		}

		public string UserLevelText
		{
			get
			{
				string s = string.Empty;
				// High maps to the administrator text and Low to the operator text; any other
				// level gives an empty string.
				switch (DataDynamic.UserLogonLevel)
				{
					case ProtectionLevel.High:
						s = MELDARIA.M864D.Data.Properties.Resources.Logon_Administrator;
						break;
					case  ProtectionLevel.Low:
						s = MELDARIA.M864D.Data.Properties.Resources.Logon_Operator;
						break;
				}
				return s;
			}
		}

		public Visibility StatusItemVisible
		{
			get
			{
				ConnectState state = DataDynamic.Instance.GetConnectState();
				switch (state)
				{
					// Hidden, unlike Collapsed, keeps the items' layout space, so the rest of the
					// bar does not shift.
					case ConnectState.Offline:
						// The unit's status is shown only while online, when the lock and local
						// buttons are enabled too; offline the items are hidden.
						return Visibility.Hidden;
					case ConnectState.Online:
					default:
						return Visibility.Visible;
				}
			}
		}
		public bool IsEnableLockLocalButtons
		{
			get
			{
				ConnectState state = DataDynamic.Instance.GetConnectState();
				// Lock and local buttons are enabled only while online.
				if (state == ConnectState.Online)
				{
					return true;
				}
				return false;
			}
		}

		public bool IsEnabledNameCtrl
		{
			get
			{
				// The name is locked only when user levels are switched on and the Config security
				// level ranks above the logged-on level by the enum's order; with user levels off
				// it is always editable.
				if (     (DataStatic.Instance.IsUserLevelOn() == true) 
					&& (DataStatic.Instance.GetSecurityLevel(SecurityTarget.Config) > DataDynamic.UserLogonLevel))
				{
					return false;
				}
				return true;
			}
		}
		#endregion Data Provider.

		// Event method or data process.
		#region Event impliment or data process.
		private void UnitNameObj_PropertyChanged(object sender, PropertyChangedEventArgs e)
		{
			try
			{
				if (e.PropertyName == "NameText")
				{
					this.OnPropertyChanged("NameText");
				}
			}
			catch (Exception ex)
			{
				LoggingHelper.ErrorLog(ex);
			}
		}
		private void IPDataObj_PropertyChanged(object sender, PropertyChangedEventArgs e)
		{
			try
			{
				// Only the IP address change is forwarded, as the formatted IPAddressText.
				if (e.PropertyName == "IPAddress")
				{
					this.OnPropertyChanged("IPAddressText");
				}
			}
			catch (Exception ex)
			{
				LoggingHelper.ErrorLog(ex);
			}
		}
		
		private void DataDynamic_UserLogonLevelChanged(object sender, EventArgs e)
		{
			try
			{
				this.OnPropertyChanged("UserLevelText");
			}
			catch (Exception ex)
			{
				LoggingHelper.ErrorLog(ex);
			}
		}
		private void DataDynamic_NotifyUnitConnectStatusChanged(object sender, NotifyUnitConnectStatusEventArgs e)
		{
			try
			{
				this.OnPropertyChanged("StatusItemVisible");
				this.OnPropertyChanged("IsEnableLockLocalButtons");
			}
			catch (Exception ex)
			{
				LoggingHelper.ErrorLog(ex);
			}
		}

		private void DataStatic_SecuritySettingChanged(object sender, EventArgs e)
		{
			try
			{
				// Security settings feed the check in IsEnabledNameCtrl, so it is re-raised here.
				this.OnPropertyChanged("IsEnabledNameCtrl");
			}
			catch (Exception ex)
			{
				LoggingHelper.ErrorLog(ex);
			}
		}
		#endregion Event impliment.
	}
}
