using System;
using System.Windows;
using MELDARIA.MVVMHelper;
using MELDARIA.WPFHelper;
using MELDARIA.M864D.Data;

namespace MELDARIA.M864D.MainWindowComponents
{
	/// <summary>
	/// Holds which main view is shown, backed by DataDynamic's MainViewKindStatusObj. On loss of
	/// connection it forces the offline view.
	/// </summary>
	public class MainViewChangeoverViewModel : DataViewModelBase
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
		public MainViewChangeoverViewModel()
			: base(DataDynamic.Instance.MainViewKindStatusObj)
		{
			try
			{
				// Model Event Attach.
				DataDynamic.Instance.NotifyUnitConnectStatusChanged += DataDynamic_NotifyUnitConnectStatusChanged;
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
		private MainViewKindStatusObj DataObj
		{
			get
			{
				return _data as MainViewKindStatusObj;
			}
		}

		public MainViewKind ViewKind
		{
			get
			{
				return this.DataObj.ViewKind;
			}
			set
			{
				// Writes through to the shared model, then notifies bindings.
				this.DataObj.ViewKind = value;

				this.OnPropertyChanged("ViewKind");
			}
		}
		
		public bool IsOnline
		{
			get
			{
				return DataDynamic.IsOnline;
			}
		}
		#endregion Data Provider.

		// Event method or data process.
		#region Event impliment or data process.
		private void DataDynamic_NotifyUnitConnectStatusChanged(object sender, NotifyUnitConnectStatusEventArgs e)
		{
			try
			{
				// オフライン切り替わりを通知
				this.OnPropertyChanged("IsOnline");

				// オフライン時のオンライン切替表示を避けるため
				if (DataDynamic.IsOnline == false)
				{
					// Only the monitor views, which show the unit's live status, are replaced. Any
					// other view stays as it is when the unit goes offline.
					if ((this.ViewKind == MainViewKind.LevelMonitor)
						|| (this.ViewKind == MainViewKind.ContactMonitor)
						|| (this.ViewKind == MainViewKind.RemoteMonitor))
					{
						// Assigned through the setter so both the model and the bindings update.
						this.ViewKind = MainViewKind.Flow;
					}
				}
			}
			catch (Exception ex)
			{
				LoggingHelper.ErrorLog(ex);
			}
		}
		#endregion Event impliment or data process.
	}
}
