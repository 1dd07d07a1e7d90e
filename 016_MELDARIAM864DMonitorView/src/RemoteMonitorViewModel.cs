using System;
using System.Collections.ObjectModel;
using MELDARIA.M864D.Data;
using MELDARIA.MVVMHelper;
using MELDARIA.WPFHelper;

namespace MELDARIA.M864D.MonitorView {
    /// <summary>
    /// リモート(自動マイク)モニタビューモデル
    /// </summary>
    public class RemoteMonitorViewModel : ViewModelBase, IMainViewModel {
        /// <summary>
        /// 自動マイクID毎のモニタビューモデルリスト
        /// </summary>
        private ObservableCollection<ZMMonitorViewModel> _ZMMonitorViewModels = new ObservableCollection<ZMMonitorViewModel>();

        #region 公開プロパティ
        /// <summary>
        /// 自動マイクID毎のモニタビューモデルリスト
        /// </summary>
        public ObservableCollection<ZMMonitorViewModel> ZMMonitorViewModels {
            get {
                return _ZMMonitorViewModels;
            }
        }
        #endregion

        #region コンストラクタ
        /// <summary>
        /// コンストラクタ
        /// </summary>
        public RemoteMonitorViewModel() {
            try {
                InitControls();
            } catch (Exception ex) {
                LoggingHelper.ErrorLog(ex);
                throw ex;
            }
        }
        #endregion

        #region イベントハンドラ
        /// <summary>
        /// 本体からのデータ受信完了：受信した自動マイク設定で作り直す
        /// </summary>
        public void onNotifyDownloadDataComplete(object sender, EventArgs e) {
            // This is called as an event handler, so errors are logged and not rethrown to the
            // sender.
            try {
                InitControls();
            } catch (Exception ex) {
                LoggingHelper.ErrorLog(ex);
            }
        }
        #endregion

        #region プライベートメソッド
        /// <summary>
        /// 自動マイクID毎のモニタビューモデルを作成する
        /// </summary>
        private void InitControls() {
            // The list is cleared and rebuilt so it always holds exactly one monitor per ID from
            // the enumeration, in that order, with the settings as of this call.
            _ZMMonitorViewModels.Clear();
            foreach (int nIDNo in DataConst.ZMIDNoEnumeration()) {
                _ZMMonitorViewModels.Add(new ZMMonitorViewModel(DataStatic.Instance.GetZMDataObjClone(nIDNo)));
            }
        }
        #endregion
    }
}
