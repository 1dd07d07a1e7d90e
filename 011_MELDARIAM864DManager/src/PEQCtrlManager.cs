/*
 * Builds and caches the three view models that edit PEQ data for one channel. The constructor
 * makes a graph min/max object in PEQ mode and a graph line-info object for the data's channel.
 * The line-info object is given to the box, sub and contents view models, and the min/max object
 * to the sub and contents view models, so these views share the same graph settings. Each view
 * model is created the first time its property is read and the same instance is returned after
 * that.
 */
using System;

using MELDARIA.M864D.Data;
using MELDARIA.M864D.EQCtrl;
using MELDARIA.M864D.PEQCtrl;
using MELDARIA.WPFHelper;

namespace MELDARIA.M864D.Manager
{
    /// <summary>
    /// PEQ編集コントロールマネージャー
    /// </summary>
    public class PEQCtrlManager : SignalProcessingViewManagerBase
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
        public PEQCtrlManager(PEQChnlDataObj objData)
            :base(objData)
        {
            try
            {
                // Created once here and shared by the sub and contents view models; the second
                // argument is false, where the ARC manager passes true.
                this._objGraphMinMax = new GraphMinMaxDataObj(GraphTypeMode.PEQ, false);
                // Reads objData.BoxEntity.Channel, so a null data object or BoxEntity fails here;
                // the exception is logged and rethrown.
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
                // Created once on the first read and reused afterwards.
                if (this._BoxViewModel == null)
                {
                    // The stored data object is cast back to PEQChnlDataObj, the type this
                    // constructor accepts.
                    this._BoxViewModel = new PEQBoxViewModel(this._objData as PEQChnlDataObj, this._objGraphLineInfo);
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
                    this._SubViewModel = new PEQSubViewModel(this._objData as PEQChnlDataObj, this._objGraphMinMax, this._objGraphLineInfo);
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
                    this._ContentsViewModel = new PEQContentsViewModel(this._objData as PEQChnlDataObj, this._objGraphMinMax, this._objGraphLineInfo);
                }
                return this._ContentsViewModel;
            }
        }
    }
}
