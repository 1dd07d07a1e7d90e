/*
 * Backs one status LED on the unit status bar, selected by the StatusTarget string: ConnectStatus,
 * FanStatus, ZMStatus or ExternalRemoteStatus. Each property branches on that string and reads the
 * matching field of the shared UnitStatusObj, giving a brush, a label and a fixed tooltip. When
 * the model reports a change to that same property name, all three properties are re-raised so the
 * LED repaints.
 */
using System;
using System.Runtime.CompilerServices;
using System.ComponentModel;
using System.Windows;
using MELDARIA.MVVMHelper;
using MELDARIA.WPFHelper;
using MELDARIA.M864D.Data;

// 目印
using Convert = System.Convert;
using System.Windows.Media;
namespace MELDARIA.M864D.MainWindowComponents
{
	public class StatusLEDViewModel : DataViewModelBase
	{
		#region Constructor.
		public StatusLEDViewModel(UnitStatusObj objData, string strStatusTarget)
			: base(objData)
		{
			try
			{
				// The string must equal the UnitStatusObj property name, because change
				// notifications are matched against it; an unknown target gives a transparent
				// brush and empty texts.
				this.StatusTarget = strStatusTarget;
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
		private string StatusTarget { get; set; }

		private UnitStatusObj DataObj
		{
			get
			{
				return _data as UnitStatusObj;
			}
		}

		public Brush LEDBrush
		{
			get
			{
				// Online shows green, and Offline or any unlisted value shows red.
				if (this.StatusTarget.CompareTo("ConnectStatus") == 0)
				{
					switch (this.DataObj.ConnectStatus)
					{
						case ConnectState.Online:
							// Brushes come from the main window's resources, and FindResource
							// throws if a key is missing.
							return Application.Current.MainWindow.FindResource("LED_Green") as Brush;
						case ConnectState.Offline:
						default:
							return Application.Current.MainWindow.FindResource("LED_Red") as Brush;
					}
				}
				// An unlisted fan state shows gray rather than red.
				if (this.StatusTarget.CompareTo("FanStatus") == 0)
				{
					switch (this.DataObj.FanStatus)
					{
						case FanState.Normal:
							return Application.Current.MainWindow.FindResource("LED_Green") as Brush;
						case FanState.Error:
							return Application.Current.MainWindow.FindResource("LED_Red") as Brush;
						default:
							return Application.Current.MainWindow.FindResource("Free_Gray_Stop_Brush") as Brush;
					}
				}
				// ZM Normal shows green, Error shows red, and NoUse or any unlisted value shows gray.
				if (this.StatusTarget.CompareTo("ZMStatus") == 0)
				{
					switch (this.DataObj.ZMStatus)
					{
						case ZMState.Normal:
							return Application.Current.MainWindow.FindResource("LED_Green") as Brush;
						case ZMState.Error:
							return Application.Current.MainWindow.FindResource("LED_Red") as Brush;
						case ZMState.NoUse:
						default:
							return Application.Current.MainWindow.FindResource("Free_Gray_Stop_Brush") as Brush;
					}
				}
				// External remote never shows red: REMOTE is green, and UNREMOTE or any other
				// value is gray.
				if (this.StatusTarget.CompareTo("ExternalRemoteStatus") == 0)
				{
					switch (this.DataObj.ExternalRemoteStatus)
					{
						case ExternalRemoteState.REMOTE:
							return Application.Current.MainWindow.FindResource("LED_Green") as Brush;
						case ExternalRemoteState.UNREMOTE:
						default:
							return Application.Current.MainWindow.FindResource("Free_Gray_Stop_Brush") as Brush;
					}
				}
				// An unknown target yields a transparent brush, so nothing is painted.
				return Brushes.Transparent;
			}
		}
		public string ContentText
		{
			get
			{
				if (this.StatusTarget.CompareTo("ConnectStatus") == 0)
				{
					// The first three targets are formatted through ToStringExt, while the remote
					// state below uses the plain enum name.
					return ((ConnectState)this.DataObj.ConnectStatus).ToStringExt();
				}
				if (this.StatusTarget.CompareTo("FanStatus") == 0)
				{
					return ((FanState)this.DataObj.FanStatus).ToStringExt();
				}
				if (this.StatusTarget.CompareTo("ZMStatus") == 0)
				{
					return ((ZMState)this.DataObj.ZMStatus).ToStringExt();
				}
				if (this.StatusTarget.CompareTo("ExternalRemoteStatus") == 0)
				{
					return ((ExternalRemoteState)this.DataObj.ExternalRemoteStatus).ToString();
				}
				return string.Empty;
			}
		}
		public string ToolTipText
		{
			get
			{
				// The tooltip depends only on the target and not on the state, yet it is re-raised
				// along with the others.
				if (this.StatusTarget.CompareTo("ConnectStatus") == 0)
				{
					return MELDARIA.M864D.Data.Properties.Resources.UNITSTATUS_Connect;
				}
				if (this.StatusTarget.CompareTo("FanStatus") == 0)
				{
					return MELDARIA.M864D.Data.Properties.Resources.UNITSTATUS_Fan;
				}
				if (this.StatusTarget.CompareTo("ZMStatus") == 0)
				{
					return MELDARIA.M864D.Data.Properties.Resources.UNITSTATUS_ZM;
				}
				if (this.StatusTarget.CompareTo("ExternalRemoteStatus") == 0)
				{
					return MELDARIA.M864D.Data.Properties.Resources.UNITSTATUS_Remote;
				}
				return string.Empty;
			}
		}
		#endregion Data provider.

		#region Event impliment.
		public override void DataModel_NotifyPropertyChanged(Object sender, PropertyChangedEventArgs e)
		{
			base.DataModel_NotifyPropertyChanged(sender, e);

			// The base handler always runs first; only a change to this LED's own property
			// re-raises its brush and texts.
			if (e.PropertyName == this.StatusTarget)
			{
				this.OnPropertyChanged("LEDBrush");
				this.OnPropertyChanged("ContentText");
				this.OnPropertyChanged("ToolTipText");
			}
		}
		#endregion Event impliment.
	}
}
