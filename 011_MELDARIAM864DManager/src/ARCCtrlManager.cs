/*
 * Builds and caches the three view models that edit ARC data for one channel. The constructor
 * makes one graph min/max object in ARC mode and one graph line-info object for the data's
 * channel. The line-info object goes to the box, sub and contents view models, and the min/max
 * object to the sub and contents view models, so these views share the same graph state. Each view
 * model is created on the first read of its property and reused afterwards.
 */
using System;

using MELDARIA.M864D.Data;
using MELDARIA.M864D.EQCtrl;
using MELDARIA.M864D.ARCCtrl;
using MELDARIA.WPFHelper;

namespace MELDARIA.M864D.Manager
{
    /// <summary>
    /// 自動レベルコントロールマネージャー
    /// </summary>
    public class ARCCtrlManager : SignalProcessingViewManagerBase
    {
        /// <summary>
        /// EQグラフ最大最小値
        /// </summary>
        private GraphMinMaxDataObj _objGraphMinMax;
        private GraphLineInfoDataObj _objGraphLineInfo;
        //--------------------------------------------------------------------------------
        // 公開メソッド
        //--------------------------------------------------------------------------------
        /// <summary>
        /// コンストラクタ
        /// </summary>
        public ARCCtrlManager(ARCDataObj objData)
            :base(objData)
        {
            try
            {
                // One instance per manager, passed to both the sub and the contents view model
                // below.
                this._objGraphMinMax = new GraphMinMaxDataObj(GraphTypeMode.ARC, true);
                // objData.BoxEntity is read here, so a null data object or BoxEntity raises an
                // exception that is logged and rethrown.
                this._objGraphLineInfo = new GraphLineInfoDataObj(objData.BoxEntity.Channel);
            }
            catch (Exception ex)
            {
                LoggingHelper.ErrorLog(ex);
                throw ex;
            }
        }
        //--------------------------------------------------------------------------------
        // プロパティ
        //--------------------------------------------------------------------------------
        /// <summary>
        /// Boxビューモデル
        /// </summary>
        public override IBoxViewModel BoxViewModel
        {
            get
            {
                // Built on the first read only; later reads return the same instance.
                if (this._BoxViewModel == null)
                {
                    // The data object is cast back to ARCDataObj, the type this constructor
                    // accepts.
                    this._BoxViewModel = new ARCBoxViewModel(this._objData as ARCDataObj, this._objGraphLineInfo);
                }
                return this._BoxViewModel;
            }
        }

        /// <summary>
        /// Subビューモデル
        /// </summary>
        public override ISubViewModel SubViewModel
        {
            get
            {
                if (this._SubViewModel == null)
                {
                    this._SubViewModel = new ARCSubViewModel(this._objData as ARCDataObj, this._objGraphMinMax, this._objGraphLineInfo);
                }
                return this._SubViewModel;
            }
        }

        /// <summary>
        /// Contentsビューモデル
        /// </summary>
        public override IContentsViewModel ContentsViewModel
        {
            get
            {
                if (this._ContentsViewModel == null)
                {
                    this._ContentsViewModel = new ARCContentsViewModel(this._objData as ARCDataObj, this._objGraphMinMax, this._objGraphLineInfo);
                }
                return this._ContentsViewModel;
            }
        }
    }
}
