/*
 * Wraps a meter box view model for the monitor screens, adding the channel name support of its
 * base class and a colour chosen by channel kind.
 */
using System;
using System.Windows.Media;
using MELDARIA.M864D.Data;
using MELDARIA.WPFHelper;

namespace MELDARIA.M864D.MonitorView {
    /// <summary>
    ///  Monitor ViewのMeterViewModel基底クラス
    /// </summary>
    public class MonitorMeterViewModel : ChNameViewModelBase {
        #region 公開プロパティ
        /// <summary>
        /// MVVMのMeterViewModel
        /// </summary>
        public MeterBoxViewModelBase MeterViewModel {
            get;
            private set;
        }
        /// <summary>
        /// ChKindによるBrushリソースを返す
        /// </summary>
        public Brush ChKindBrush {
            get {
                // Read on each access from the wrapped meter's entity, so it follows that entity's
                // current channel kind; this class announces no change for it.
                return ColorAttribute.GetChKindColorAttribute(MeterViewModel.BoxEntity.ChKind);
            }
        }
        #endregion

        #region コンストラクタ
        /// <summary>
        /// コンストラクタ
        /// </summary>
        /// <param name="vmMeter">メータビューモデル</param>
        public MonitorMeterViewModel(MeterBoxViewModelBase vmMeter)
            : base(vmMeter.BoxEntity.ChInfo, false) {
            try {
                MeterViewModel = vmMeter;
            }catch(Exception ex) {
                LoggingHelper.ErrorLog(ex);
                throw ex;
            }
        }
        #endregion
    }
}
