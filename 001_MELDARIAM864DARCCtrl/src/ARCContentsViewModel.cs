/*
 * View model for the ARC screen of one channel. It names itself after the channel number and
 * lazily builds the PEQ panel collection from the ARC data's channel data.
 */
using MELDARIA.M864D.Data;
using MELDARIA.MVVMHelper;
using MELDARIA.M864D.EQCtrl;
using MELDARIA.WPFHelper;
using MELDARIA.M864D.PEQCtrl;

namespace MELDARIA.M864D.ARCCtrl
{
    /// <summary>
    /// ARC画面ビュー モデルクラス
    /// </summary>
    public class ARCContentsViewModel : SPViewModelBase, IContentsViewModel
    {
        /// <summary>
        /// Cached panel collection; it stays null until PanelViewModel is first read.
        /// </summary>
        private PEQPanelCollectionViewModel _PanelViewModel;

        /// <summary>
        /// ARC画面ビュー モデルクラスのコンストラクタ
        /// </summary>
        public ARCContentsViewModel(ARCDataObj objData,
            GraphMinMaxDataObj objGraphMinMax, GraphLineInfoDataObj objGraphLineInfo)
            : base(objData)
        {
        }
        #region Property
        /// <summary>
        /// データオブジェクト
        /// </summary>
        public ARCDataObj DataObj { get { return _data as ARCDataObj; } }
        /// <summary>
        /// For channel number 3 this yields "ARC 3".
        /// </summary>
        public override string ViewName { get { return "ARC " + base.BoxEntity.ChInfo.ChNo.ToString(); } }
        /// <summary>
        /// パネルビューモデル
        /// </summary>
        public PEQPanelCollectionViewModel PanelViewModel
        {
            get
            {
                // The collection is built on first read and reused afterwards, so every binding to
                // PanelViewModel shares one instance.
                if (_PanelViewModel == null)
                {
                    _PanelViewModel = new PEQPanelCollectionViewModel(DataObj.ChnlDataObj);
                }
                return _PanelViewModel;
            }
        }
        #endregion
    }
}
