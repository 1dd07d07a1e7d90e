/*
 * Presents the current preset memory: its number with an edit mark, its name, a change-safe layer
 * view model, and a lazily made extension view model for the preset list popup. The constructor
 * subscribes to static memory-number, change-safe and edit-mode events and binds to the preset
 * data object for the current memory number. When the memory number changes, the name object is
 * re-bound, the cached safe-layer view model is dropped so its getter rebuilds it for the new
 * number, and the popup closes. Setting IsChangeSafeEnabled also drops the safe layer and rebuilds
 * the extension's item list.
 */
using System;
using System.ComponentModel;
using MELDARIA.MVVMHelper;
using MELDARIA.WPFHelper;
using MELDARIA.M864D.Data;
using MELDARIA.M864D.ConfigCtrl;

namespace MELDARIA.M864D.MainWindowComponents
{
	public class PresetMemoryViewModel : ViewModelBase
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
		public PresetMemoryViewModel()
		{
			try
			{
				// Local Event Attach.
				DataStatic.MemoryNoChanged += DataStatic_MemoryNoChanged;
				DataStatic.ChangeSafeSettingChanged += DataStatic_ChangeSafeSettingChanged;
				DataParam.EditModeChanged += DataParam_EditModeChanged;

				AttachNameDataObj();
				// This goes through the private setter with all its side effects, so construction
				// also creates the extension view model and builds its item list for the current
				// flag.
				IsChangeSafeEnabled = System.Convert.ToBoolean(DataStatic.Instance.IsChangeSafeEnabled);
			}
			catch (Exception ex)
			{
				LoggingHelper.ErrorLog(ex);
				throw ex;
			}

			return;
		}
		#endregion Constructor.

		// Event handlers
		#region EventHandlers
		private void DataStatic_MemoryNoChanged(object sender, EventArgs e)
		{
			try
			{
				// Detaching before attaching moves the handler off the old preset's object and
				// onto the new one exactly once.
				DetachNameDataObj();
				AttachNameDataObj();

				OnPropertyChanged("CurrentPresetNoText");
				OnPropertyChanged("NameText");

				// Dropping the cache makes the next SafeLayerViewModel read rebuild it for the new
				// memory number's layer.
				this._SafeLayerViewModel = null;
				OnPropertyChanged("SafeLayerViewModel");

				this.IsPopupOpen = false;
			}
			catch (Exception ex)
			{
				LoggingHelper.ErrorLog(ex);
			}
		}
		private void DataStatic_ChangeSafeSettingChanged(object sender, EventArgs e)
		{
			try
			{
				IsChangeSafeEnabled = System.Convert.ToBoolean(DataStatic.Instance.IsChangeSafeEnabled);
			}
			catch (Exception ex)
			{
				LoggingHelper.ErrorLog(ex);
			}
		}
		private void DataParam_EditModeChanged(object sender, EventArgs e)
		{
			try
			{
				OnPropertyChanged("CurrentPresetNoText");
			}
			catch (Exception ex)
			{
				LoggingHelper.ErrorLog(ex);
			}
		}
		#endregion EventHandlers

		#region Model event handlers.
		private void NameDataObj_PropertyChanged(object sender, PropertyChangedEventArgs e)
		{
			try
			{
				// Only the name change is forwarded; other properties of the preset object are
				// ignored here.
				if (e.PropertyName == "NameText")
				{
					OnPropertyChanged("NameText");
				}
			}
			catch (Exception ex)
			{
				LoggingHelper.ErrorLog(ex);
			}
		}
		#endregion Model event handler

		// Support routine.
		#region Model Attach.
		private PresetDataObj _NameDataObj;

		private void AttachNameDataObj()
		{
			// The preset object may be null, and NameText then returns an empty string.
			this._NameDataObj = DataStatic.Instance.GetPresetDataObj(DataStatic.CurrentMemoryNo, false);
			if (this._NameDataObj != null)
			{
				this._NameDataObj.PropertyChanged += new PropertyChangedEventHandler(NameDataObj_PropertyChanged);
			}
		}
		private void DetachNameDataObj()
		{
			if (this._NameDataObj != null)
			{
				// A fresh delegate with the same target and method equals the one that was added,
				// so the removal works; nulling the field makes a second detach do nothing.
				this._NameDataObj.PropertyChanged -= new PropertyChangedEventHandler(NameDataObj_PropertyChanged);
				this._NameDataObj = null;
			}
		}
		#endregion Model Attach
		
		// Data provider.
		#region Data provider.
		public string CurrentPresetNoText
		{
			get
			{
				string cntStr = DataStatic.CurrentMemoryNo.ToString();
				
				// Data Edit Mark
				if (DataParam.Instance.IsEditing == true)
				{
					// Memory number 3 while editing gives "3*", and otherwise just "3".
					cntStr += "*";
				}
				
				return cntStr;
			}
		}

		public string NameText
		{
			get
			{
				if (this._NameDataObj != null)
				{
					return this._NameDataObj.NameText;
				}
				return string.Empty;
			}
		}

		private PresetMemoryExtensionViewModel _ExtensionViewModel;
		public PresetMemoryExtensionViewModel ExtensionViewModel
		{
			get
			{
				if (this._ExtensionViewModel == null)
				{
					this._ExtensionViewModel = new PresetMemoryExtensionViewModel();
				}

				return this._ExtensionViewModel;
			}
		}

		private bool _IsPopupOpen = false;
		public bool IsPopupOpen
		{
			get { return _IsPopupOpen; }
			set
			{
				this._IsPopupOpen = value;
				this.OnPropertyChanged("IsPopupOpen");

				// Popupを開く時は現在のプリセットNo.を選択状態にする
				if (this._IsPopupOpen == true)
				{
					// DataStatic上は1～16、一覧の中でのNoは0～15に変換が必要
					this.ExtensionViewModel.SelectedIndexNo = (
						DataStatic.CurrentMemoryNo - 1
						);
				}
			}
		}

		private bool _IsChangeSafeEnabled;
		public bool IsChangeSafeEnabled
		{
			get
			{
				return this._IsChangeSafeEnabled;
			}
			private set
			{
				
				// There is no equality check, so every assignment, even of the same value,
				// discards the safe layer and rebuilds the extension's item list.
				this._IsChangeSafeEnabled = value;
				this.OnPropertyChanged("IsChangeSafeEnabled");

				// ChangaSafe有効状態が変更された。
				// Change SafeViewModelを再作成
				{
					this._SafeLayerViewModel = null;
					this.OnPropertyChanged("SafeLayerViewModel");
					
					this.ExtensionViewModel.RecreateMemoryItemViewModelList(
						this.IsChangeSafeEnabled
						);
				}
			}
		}

		private ChangeSafeLayerViewModel _SafeLayerViewModel;
		public ChangeSafeLayerViewModel SafeLayerViewModel
		{
			get
			{
				if (this._SafeLayerViewModel == null)
				{
					ChangeSafeConfigDataObj parentDataObj = DataStatic.Instance.GetChangeSafeConfigDataObj();

					// Memory numbers above 8 select one layer set and 1 to 8 select the other;
					// memory 12 passes true and memory 8 passes false.
					ChangeSafeLayerSetDataObj targetLayerSetObj = parentDataObj.GetLayerSetDataObj(
						(DataStatic.CurrentMemoryNo > 8));

					ChangeSafeLayerDataObj dataObj = targetLayerSetObj.GetLayerDataObj(DataStatic.CurrentMemoryNo);

					this._SafeLayerViewModel = new ChangeSafeLayerViewModel(dataObj);

					// The current change-safe flag is copied in before NotifyPropertyChanged is
					// called on the new instance, so it starts from the state now in effect.
					this._SafeLayerViewModel.IsChangeSafeEnabled = this.IsChangeSafeEnabled;
					this._SafeLayerViewModel.NotifyPropertyChanged();
				}

				return this._SafeLayerViewModel;
			}
		}

		#endregion Data Provider.

		// Event method or data process.
		#region Event impliment or data process.
		#endregion Event impliment or data process.
	}
}
