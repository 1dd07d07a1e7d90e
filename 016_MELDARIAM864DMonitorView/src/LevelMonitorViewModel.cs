using System;
using System.Collections.ObjectModel;
using MELDARIA.M864D.Data;
using MELDARIA.MVVMHelper;
using MELDARIA.WPFHelper;

namespace MELDARIA.M864D.MonitorView {
    /// <summary>
    /// レベルモニタビューモデル
    /// </summary>
    public class LevelMonitorViewModel : ViewModelBase, IMainViewModel {
        /// <summary>
        /// チャンネル種別毎のモジュールビューモデルリスト
        /// </summary>
        private ObservableCollection<LevelModuleViewModel> _LevelModuleViewModels = new ObservableCollection<LevelModuleViewModel>();

        #region 公開プロパティ
        /// <summary>
        /// チャンネル種別毎のモジュールビューモデルリスト
        /// </summary>
        public ObservableCollection<LevelModuleViewModel> LevelModuleViewModels {
            get {
                return _LevelModuleViewModels;
            }
        }
        #endregion

        #region コンストラクタ
        /// <summary>
        /// コンストラクタ
        /// </summary>
        /// <param name="dlgGetMeterViewModel">チャンネルのメータボックスビューモデルを取得するデリゲート</param>
        public LevelMonitorViewModel(Func<ChannelInfo, MeterBoxViewModelBase> dlgGetMeterViewModel) {
            // Modules are listed in this fixed order: mono in, stereo in, mono out, rec out. Each
            // module uses the delegate to fetch the meter view model for a channel. Any failure is
            // logged and rethrown, so no half-built instance is returned.
            try {
                _LevelModuleViewModels.Add(new LevelModuleViewModel(ChKind.MonoInput, dlgGetMeterViewModel));
                _LevelModuleViewModels.Add(new LevelModuleViewModel(ChKind.StereoInput, dlgGetMeterViewModel));
                _LevelModuleViewModels.Add(new LevelModuleViewModel(ChKind.MonoOutput, dlgGetMeterViewModel));
                _LevelModuleViewModels.Add(new LevelModuleViewModel(ChKind.RecOutput, dlgGetMeterViewModel));
            } catch (Exception ex) {
                LoggingHelper.ErrorLog(ex);
                throw ex;
            }
        }
        #endregion
    }
}
