/*
 * Exposes a channel's EQ points as table rows and tracks which row is active. The rows are built
 * on the first read of TableItemViewModels, one for each entry in the channel's EQPointList, and
 * that list is not rebuilt later. When the channel raises NotifyActiveEQPointChanged, the row
 * whose data object matches becomes ActiveTablePoint. Assigning a row also sets its data object's
 * IsActive to true.
 */
using System;
using System.Collections.ObjectModel;
using MELDARIA.M864D.Data;
using MELDARIA.MVVMHelper;
using MELDARIA.WPFHelper;

namespace MELDARIA.M864D.EQCtrl
{
	public class EQTableViewModel : DataViewModelBase
	{
		private EQChnlDataObj ChDataObj { get { return _data as EQChnlDataObj; } }
		private ObservableCollection<EQTableItemViewModel> _lstTableItemViewModels;

		public EQTableViewModel(EQChnlDataObj objEQChnl)
			: base(objEQChnl)
		{
			try
			{
				ChDataObj.NotifyActiveEQPointChanged += ChDataObj_NotifyActiveEQPointChanged;
			}
			catch (Exception ex)
			{
				LoggingHelper.ErrorLog(ex);
				throw ex;
			}
		}

		public ObservableCollection<EQTableItemViewModel> TableItemViewModels
		{
			get
			{
				if (_lstTableItemViewModels == null)
				{
					_lstTableItemViewModels = new ObservableCollection<EQTableItemViewModel>();
					foreach (EQPointDataObj objData in ChDataObj.EQPointList)
					{
						_lstTableItemViewModels.Add(new EQTableItemViewModel(objData));
					}
				}
				return _lstTableItemViewModels;
			}
		}

		private EQTableItemViewModel _ActiveTablePoint;
		public EQTableItemViewModel ActiveTablePoint
		{
			get { return _ActiveTablePoint; }
			set
			{
				// A repeated assignment of the same row is ignored only when a row is already set.
				// With no current row, every assignment, even null, is stored and announced.
				if (_ActiveTablePoint == null)
				{
					_ActiveTablePoint = value;
				}
				else
				{
					if (_ActiveTablePoint.Equals(value))
						return;
				}

				_ActiveTablePoint = value;
				EQPointDataObj objData = _ActiveTablePoint != null ? _ActiveTablePoint.EQDataObj : null;
				// Only the new row's point is set active here; no other point's IsActive is
				// changed.
				if (objData != null)
					objData.IsActive = true;

				OnPropertyChanged("ActiveTablePoint");
			}
		}

		public virtual double FilterTypeCellWidth { get { return 90; } }
		public virtual double FilterGuardCellWidth { get { return 0; } }
		private void ChDataObj_NotifyActiveEQPointChanged(object sender, NotifyActiveEQPointChangedEventArgs e)
		{
			try
			{
				ChangeActiveEQPoint(e.DataObj);
			}
			catch (Exception ex)
			{
				LoggingHelper.ErrorLog(ex);
			}
		}

		private void ChangeActiveEQPoint(EQPointDataObj objData)
		{
			foreach (EQTableItemViewModel viewModel in TableItemViewModels)
			{
				// The first matching row wins. If no row matches, the active row stays as it was.
				if (viewModel.EQDataObj.Equals(objData))
				{
					ActiveTablePoint = viewModel;
					break;
				}
			}
		}
	}
}
