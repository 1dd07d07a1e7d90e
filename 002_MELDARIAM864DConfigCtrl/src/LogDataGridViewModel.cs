/*
 * Holds a bindable list of maintenance log rows, each a MaintenanceLogDataViewModel around one log
 * object. RefreshLogView replaces the whole list under a wait cursor, and AddLogView appends one
 * row. Both then raise a change notification for LogDataViewModels.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Windows.Input;

using MELDARIA.M864D.Data;
using MELDARIA.MVVMHelper;
using MELDARIA.WPFHelper;

namespace MELDARIA.M864D.ConfigCtrl
{
	/// <summary>
	/// Provides the business logic for the RealTimeLogSettingView and MaintenanceSettingView
	/// </summary>
	public class LogDataGridViewModel : MELDARIA.MVVMHelper.ViewModelBase
	{
		#region Constructor
		public LogDataGridViewModel()
		{
		}
		#endregion

		#region public Property

		private ObservableCollection<MaintenanceLogDataViewModel> _LogDataViewModels = new ObservableCollection<MaintenanceLogDataViewModel>();
		public ObservableCollection<MaintenanceLogDataViewModel> LogDataViewModels
		{
			get
			{
				return _LogDataViewModels;
			}
		}
		#endregion Property

		#region Method
		#region public
		/// <summary>
		/// LogView刷新
		/// </summary>
		public void RefreshLogView(List<MaintenanceLogDataObj> lstLogData)
		{
			// The cursor is restored when the using block ends, which is before the notification
			// is raised. A null list throws inside the block.
			using (new ChangeCursor(Cursors.Wait))
			{
				// Clearing and refilling keeps the same collection instance, so controls bound to
				// it stay attached.
				_LogDataViewModels.Clear();

				foreach(MaintenanceLogDataObj objLog in lstLogData)
				{
					_LogDataViewModels.Add(new MaintenanceLogDataViewModel(objLog));
				}
			}

			OnPropertyChanged("LogDataViewModels"); 
		}

		/// <summary>
		/// LogView增加
		/// </summary>
		public void AddLogView(MaintenanceLogDataObj objLogData)
		{
			_LogDataViewModels.Add(new MaintenanceLogDataViewModel(objLogData));

			OnPropertyChanged("LogDataViewModels"); 
		}
		#endregion public

		#endregion Method
	}
}
