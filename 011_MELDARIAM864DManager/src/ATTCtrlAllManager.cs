/*
 * Exposes the contents view model for ATT editing shared by all faders through a read-only
 * property; the constructor takes signal-processing data and an active expression object.
 */
using MELDARIA.M864D.Data;
using MELDARIA.M864D.ATTCtrl;
using MELDARIA.WPFHelper;

namespace MELDARIA.M864D.Manager
{
    /// <summary>
    /// ATT編集コントロール（すべてフェーダー共通）ビューマネージャー
    /// </summary>
    public class ATTCtrlAllManager
    {
        /// <summary>
        /// Returned as is by ContentsViewModel; nothing else in this class writes it.
        /// </summary>
        private IContentsViewModel _ContentsViewModel;
        /// <summary>
        /// コンストラクタ
        /// </summary>
        public ATTCtrlAllManager(SPDataObjBase objData, ActiveExpressionObj objActive)
        {
        }
        /// <summary>
        /// ContentsViewModel
        /// </summary>
        public IContentsViewModel ContentsViewModel
        {
            get
            {
                return this._ContentsViewModel;
            }
        }
    }
}
