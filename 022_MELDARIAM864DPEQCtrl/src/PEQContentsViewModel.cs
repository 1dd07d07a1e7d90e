using MELDARIA.M864D.Data;
using MELDARIA.M864D.EQCtrl;

namespace MELDARIA.M864D.PEQCtrl
{
    /// <summary>
    /// PEQ のコンテンツビュー（全ポイントのパネル）
    /// </summary>
    public class PEQContentsViewModel : SPViewModelBase, IContentsViewModel
    {
        private PEQPanelCollectionViewModel _PanelViewModel;

        public PEQContentsViewModel(PEQChnlDataObj objData,
            GraphMinMaxDataObj objGraphMinMax, GraphLineInfoDataObj objGraphLineInfo)
            : base(objData)
        {
        }

        public PEQChnlDataObj DataObj { get { return _data as PEQChnlDataObj; } }

        public override string ViewName { get { return "PEQ " + BoxEntity.ChInfo.ChNo.ToString(); } }

        public PEQPanelCollectionViewModel PanelViewModel
        {
            get
            {
                // Panels are built on first access, so a contents view never bound to
                // PanelViewModel creates none.
                if (_PanelViewModel == null)
                {
                    _PanelViewModel = new PEQPanelCollectionViewModel(DataObj);
                }
                return _PanelViewModel;
            }
        }

        protected override void OnDispose(bool bDisposing)
        {
            // After disposal the reference is cleared, so a later read of PanelViewModel would
            // build a new collection.
            if (!_IsDisposed && bDisposing && _PanelViewModel != null)
            {
                _PanelViewModel.Dispose();
                _PanelViewModel = null;
            }
            base.OnDispose(bDisposing);
        }
    }
}
