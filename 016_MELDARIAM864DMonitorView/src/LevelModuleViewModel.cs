/*
 * Builds the meter list for one channel kind on the level monitor. The caller supplies a delegate
 * that returns the meter box view model for a channel, and each result is wrapped in a
 * MonitorMeterViewModel in the order ChannelInfo.ChannelInfoEnumeration gives the channels.
 */
using System;
using System.Collections.ObjectModel;
using MELDARIA.M864D.Data;
using MELDARIA.MVVMHelper;
using MELDARIA.WPFHelper;

namespace MELDARIA.M864D.MonitorView {
    /// <summary>
    /// Level Monitor ViewのModuleModelビューモデル
    /// </summary>
    public class LevelModuleViewModel:ViewModelBase {
        /// <summary>
        /// MeterModelViewModelリスト
        /// </summary>
        private ObservableCollection<MonitorMeterViewModel> _MeterViewModels = new ObservableCollection<MonitorMeterViewModel>();

        #region プライベートプロパティ
        /// <summary>
        /// チャンネル種別
        /// </summary>
        private ChKind ChKind {
            get;
            set;
        }
        #endregion

        #region 公開プロパティ
        /// <summary>
        /// メータビューの名称(モジュール種別名)
        /// </summary>
        public string MeterViewNameText {
            get {
                // The title follows the channel kind, which is set once in the constructor.
                return ChKind.ToStringExt();
            }
        }
        /// <summary>
        /// メータビューモデルのリスト
        /// </summary>
        public ObservableCollection<MonitorMeterViewModel> MeterViewModels {
            get {
                return _MeterViewModels;
            }
        }
        #endregion

        #region コンストラクタ
        /// <summary>
        /// コンストラクタ
        /// </summary>
        /// <param name="nChKind">チャンネル種別</param>
        public LevelModuleViewModel(ChKind nChKind, Func<ChannelInfo,MeterBoxViewModelBase> dlgGetMeterViewModel) {
            try {
                ChKind = nChKind;
                foreach (ChannelInfo nChInfo in ChannelInfo.ChannelInfoEnumeration(nChKind)) {
                    // The delegate is called once per channel; an exception from it is logged and
                    // rethrown, so construction fails rather than leaving a partial list.
                    _MeterViewModels.Add(new MonitorMeterViewModel(dlgGetMeterViewModel(nChInfo)));
                }
            }catch(Exception ex) {
                LoggingHelper.ErrorLog(ex);
                throw ex;
            }
        }
        #endregion
    }
}
