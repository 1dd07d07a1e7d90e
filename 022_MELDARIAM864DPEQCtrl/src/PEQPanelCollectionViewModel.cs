using System;
using System.Collections.ObjectModel;
using MELDARIA.M864D.Data;
using MELDARIA.MVVMHelper;
using MELDARIA.WPFHelper;

namespace MELDARIA.M864D.PEQCtrl
{
    /// <summary>
    /// チャンネルの全 EQ ポイントのパネルを並べる
    /// </summary>
    public class PEQPanelCollectionViewModel : DataViewModelBase
    {
        private ObservableCollection<PEQPanelViewModel> _PanelViewModels = new ObservableCollection<PEQPanelViewModel>();

        public PEQPanelCollectionViewModel(EQChnlDataObj objData)
            : base(objData)
        {
            try
            {
                // One panel is created per point, in EQPointList order. The list is read only
                // once, so points added later get no panel.
                foreach (EQPointDataObj objPoint in objData.EQPointList)
                {
                    _PanelViewModels.Add(new PEQPanelViewModel(objPoint));
                }
            }
            catch (Exception ex)
            {
                LoggingHelper.ErrorLog(ex);
                throw ex;
            }
        }

        public ObservableCollection<PEQPanelViewModel> PanelViewModels
        {
            get { return _PanelViewModels; }
        }

        protected override void OnDispose(bool bDisposing)
        {
            if (!_IsDisposed && bDisposing)
            {
                // Each panel is disposed before the collection is cleared, and clearing then
                // empties any bound list.
                foreach (PEQPanelViewModel vm in _PanelViewModels)
                {
                    vm.Dispose();
                }
                _PanelViewModels.Clear();
            }
            base.OnDispose(bDisposing);
        }
    }
}
