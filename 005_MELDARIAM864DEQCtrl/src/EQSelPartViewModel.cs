/*
 * Holds the selectable points of one EQ channel. At construction it wraps each point of the
 * channel's EQPointList in an EQSelPointViewModel, in list order, and it tracks which wrapper is
 * active. ChangeActivePoint finds the wrapper for a given data object and routes it through the
 * ActiveSelPoint setter, which marks that data object active and notifies bindings.
 */
using System;
using System.Windows.Controls;
using System.Collections.ObjectModel;
using MELDARIA.M864D.Data;
using MELDARIA.MVVMHelper;
using MELDARIA.WPFHelper;

namespace MELDARIA.M864D.EQCtrl
{
    /// <summary>
    /// Zp[gŎpfSpvXg
    /// </summary>
    public class EQSelPartViewModel : DataViewModelBase
    {
        /// <summary>
        /// RXgN^
        /// </summary>
        /// <param name="objData"></param>
        public EQSelPartViewModel(EQChnlDataObj objData)
            : base(objData)
        {
            try
            {
				// QUC̕\ViewModelXg
				EQSelPointViewModel vm;
				// The collection already exists here because field initializers run before the
				// constructor body; only points present in EQPointList at this moment are wrapped.
				foreach (var qp in ChnlData.EQPointList) {
					vm = new EQSelPointViewModel(qp);
					_lstSelPointViewModels.Add(vm);
				}

            }
            catch (Exception ex)
            {
                LoggingHelper.ErrorLog(ex);
                throw ex;
            }
        }

        #region --// Public Property //--

        /// <summary>
        /// EQxW̃ViewModel
        /// </summary>
        public EQChnlDataObj ChnlData
        {
            get { return _data as EQChnlDataObj; }
        }
        private EQSelPointViewModel _ActiveSelPoint;

        public ObservableCollection<EQSelPointViewModel> SelPointViewModels
        {
            get { return _lstSelPointViewModels; }
        }

		public EQSelPointViewModel ActiveSelPoint
		{
			get {
				return _ActiveSelPoint;
			}
			set
			{
				if (_ActiveSelPoint == null) {
					_ActiveSelPoint = value;
				}
				else {
					// Assigning the same view model again returns early, so IsActive is not
					// written and no notification is raised.
					if (_ActiveSelPoint.Equals(value)) return;  // RŐꍇ͉Ȃ
				}

				_ActiveSelPoint = value;

				// f[^̏ɕϐ
				EQPointDataObj dataObj = _ActiveSelPoint.DataObj as EQPointDataObj;
				// value is expected to be non-null, since its DataObj is dereferenced just above.
				dataObj.IsActive = true;

				OnPropertyChanged("ActiveSelPoint");

			}
		}

		public void ChangeActivePoint(EQPointDataObj objData)
		{
			// Linear search comparing each wrapper's DataObj with Equals. The first match wins,
			// and when nothing matches the active point stays unchanged.
			foreach (EQSelPointViewModel vm in SelPointViewModels) {
				if (vm.DataObj.Equals(objData)) {
					ActiveSelPoint = vm;
					break;
				}
			}
		}
        #endregion

        private ObservableCollection<EQSelPointViewModel> _lstSelPointViewModels = new ObservableCollection<EQSelPointViewModel>();

    }
}
