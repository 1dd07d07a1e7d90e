/*
 * Builds the view model for an EQ window from a channel data object. It creates one channel-curve
 * view model plus one EQPointViewModel per EQ point, and all of them share a single
 * GraphWndManager created first. Changes to the channel's IsProtected and IsSafeTarget are passed
 * on as its own IsEnabledCtrl and IsSafeTarget notifications. On UpdateGraph it refreshes the
 * curve path and every point's looks.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.ComponentModel;

using MELDARIA.WPFHelper;
using MELDARIA.M864D.Data;
using System.Collections.ObjectModel;

namespace MELDARIA.M864D.EQCtrl
{
    public class EQWndViewModel : GraphWndViewModelBase, IChangeSafeSettableViewModel
    {
        protected EQChnlViewModel _EQChnlViewModel;
        protected GraphWndManager _manGraphWnd;

        private ObservableCollection<EQPointViewModel> _lstEQPointViewModel = new ObservableCollection<EQPointViewModel>();

        public EQWndViewModel(GraphMinMaxDataObj objData, EQChnlDataObj eqChnlData, GraphLineInfoDataObj objGraphLineInfo)
            : base(objData)
        {
            try
            {
                // The manager must be created before SetupViewModels, because every child view
                // model receives it.
                _manGraphWnd = new GraphWndManager(this);

                // SetupViewModels runs before ChnlDataObj is assigned and before the change
                // subscription, so an override must use its eqChnlData argument rather than the
                // property.
                SetupViewModels(eqChnlData, objGraphLineInfo);

                ChnlDataObj = eqChnlData;
                ChnlDataObj.PropertyChanged += new PropertyChangedEventHandler(eqChnlData_PropertyChanged);
            }
            catch (Exception excp)
            {
                LoggingHelper.ErrorLog(excp);
                throw excp;
            }
        }

        protected virtual void SetupViewModels(EQChnlDataObj eqChnlData, GraphLineInfoDataObj objGraphLineInfo)
        {
            _EQChnlViewModel = new EQChnlViewModel(objGraphLineInfo, eqChnlData.FqQuals, _manGraphWnd);

            // add the point view models in reverse order
            List<EQPointViewModel> listVM = new List<EQPointViewModel>();
            foreach (EQPointDataObj dataObj in eqChnlData.EQPointList)
            {
                EQPointViewModel viewModel = new EQPointViewModel(dataObj, _manGraphWnd);
                listVM.Add(viewModel);
            }

            // Points are inserted in reverse of the data list order, so data points A, B, C appear
            // in PointViewModels as C, B, A.
            listVM.Reverse();
            foreach (var vm in listVM)
            {
                _lstEQPointViewModel.Add(vm);
            }
        }

        protected EQChnlDataObj ChnlDataObj
        {
            get;
            private set;
        }

        public virtual bool IsEnabledCtrl
        {
            // The controls are enabled exactly when the channel is not protected.
            get { return !ChnlDataObj.IsProtected; }
        }

        public EQChnlViewModel ChnlViewModel 
        {
            get { return _EQChnlViewModel; }
        }

        public System.Collections.ObjectModel.ObservableCollection<EQPointViewModel> PointViewModels
        {
            get { return _lstEQPointViewModel; }
        }

        protected virtual void eqChnlData_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            try
            {
                // Only these two property names are passed on; every other channel change is
                // ignored here.
                if (e.PropertyName == "IsProtected")
                {
                    OnPropertyChanged("IsEnabledCtrl");
                }

                if (e.PropertyName == "IsSafeTarget")
                {
                    OnPropertyChanged("IsSafeTarget");
                }
            }
            catch (Exception excp)
            {
                LoggingHelper.ErrorLog(excp);
            }
        }

        protected override void UpdateGraph()
        {
            // The base update runs first, then the curve path is rebuilt and each point view model
            // refreshes its looks.
            base.UpdateGraph();

            ChnlViewModel.UpdateGraphPathData();
            foreach (EQPointViewModel vm in PointViewModels)
            {
                vm.UpdatePointLooks();
            }
        }


        public bool IsSafeTarget
        {
            get { return ChnlDataObj.IsSafeTarget; }
        }

    }
}
