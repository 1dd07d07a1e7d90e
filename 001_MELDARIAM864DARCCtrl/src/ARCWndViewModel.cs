/*
 * Graph view model for the ARC screen. It extends the EQ graph view model by creating an
 * ARCChnlViewModel from the channel's ARCInitFqQuals and the graph window manager, and by
 * refreshing that view model's path data after each base graph update.
 */
using MELDARIA.MVVMHelper;
using MELDARIA.M864D.Data;
using MELDARIA.WPFHelper;
using MELDARIA.M864D.EQCtrl;

namespace MELDARIA.M864D.ARCCtrl
{
    /// <summary>
    /// ARC画面グラフ ビュー モデルクラス
    /// </summary>
    public class ARCWndViewModel : EQWndViewModel
    {
        /// <summary>
        /// ARC画面グラフ ビュー モデルクラスのコンストラクタ
        /// </summary>
        public ARCWndViewModel(GraphMinMaxDataObj objData, ARCChnlDataObj eqChnlData, 
            GraphLineInfoDataObj objGraphLineInfo)
            : base(objData, eqChnlData, objGraphLineInfo)
        {
        }

        protected ARCChnlViewModel _ARCChnlViewModel;

        /// <summary>
        /// 各viewmodel初期化
        /// </summary>
        protected override void SetupViewModels(EQChnlDataObj eqChnlData, GraphLineInfoDataObj objGraphLineInfo)
        {
            base.SetupViewModels(eqChnlData, objGraphLineInfo);

            // eqChnlData must be an ARCChnlDataObj; any other type makes the as-cast yield null
            // and this line throw.
            _ARCChnlViewModel = new ARCChnlViewModel(objGraphLineInfo, (eqChnlData as ARCChnlDataObj).ARCInitFqQuals, _manGraphWnd);
        }

        /// <summary>
        /// ARCChnlViewModel
        /// </summary>
        public ARCChnlViewModel ARCChnlViewModel { get { return _ARCChnlViewModel; } }

        /// <summary>
        /// 各ViewModelの更新
        /// </summary>
        protected override void UpdateGraph()
        {
            base.UpdateGraph();
            // In each update, the ARC curve is refreshed after the base graph.
            ARCChnlViewModel.UpdateGraphPathData();
        }
    }
}
