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
                foreach (int nIDNo in DataConst.ZMIDNoEnumeration()) {
                    _ZMMonitorViewModels.Add(new ZMMonitorViewModel(DataStatic.Instance.GetZMDataObjClone(nIDNo)));
                }
            } catch (Exception ex) {
                LoggingHelper.ErrorLog(ex);
                throw ex;
            }
        }
        #endregion
    }
}
