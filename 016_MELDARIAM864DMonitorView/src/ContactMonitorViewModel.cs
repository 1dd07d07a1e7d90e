/*
 * Holds two lists of contact module view models, one for the input terminals and one for the
 * output terminals, filled when the object is created. Each entry is a ContactModuleViewModel that
 * binds itself to its terminal's status and settings, so this class just builds and exposes the
 * lists.
 */
using System;
using System.Collections.ObjectModel;
using MELDARIA.M864D.Data;
using MELDARIA.MVVMHelper;
using MELDARIA.WPFHelper;

namespace MELDARIA.M864D.MonitorView {
    /// <summary>
    /// 接点情報モニタビューモデル
    /// </summary>
    public class ContactMonitorViewModel : ViewModelBase,IMainViewModel {
        /// <summary>
        /// 接点入力モジュール用のビューモデルリスト
        /// </summary>
        private ObservableCollection<ContactModuleViewModel> _InputContactModuleViewModels = new ObservableCollection<ContactModuleViewModel>();
        /// <summary>
        /// 接点出力モジュール用のビューモデルリスト
        /// </summary>
        private ObservableCollection<ContactModuleViewModel> _OutputContactModuleViewModels = new ObservableCollection<ContactModuleViewModel>();

        #region 公開プロパティ
        /// <summary>
        /// 接点入力モジュール用のビューモデルリスト
        /// </summary>
        public ObservableCollection<ContactModuleViewModel> InputContactModuleViewModels {
            get {
                return _InputContactModuleViewModels;
            }
        }
        /// <summary>
        /// 接点出力モジュール用のビューモデルリスト
        /// </summary>
        public ObservableCollection<ContactModuleViewModel> OutputContactModuleViewModels {
            get {
                return _OutputContactModuleViewModels;
            }
        }
        #endregion

        #region コンストラクタ
        /// <summary>
        /// コンストラクタ
        /// </summary>
        public ContactMonitorViewModel(){
            try {
                // Any exception from building a module is logged and rethrown, so a failed lookup
                // for one terminal stops the whole monitor from being created.
                InitControls();
            }catch(Exception ex) {
                LoggingHelper.ErrorLog(ex);
                throw ex;
            }
        }
        #endregion

        #region プライベートメソッド
        /// <summary>
        /// コントロールに関する初期設定処理
        /// </summary>
        private void InitControls() {
            // Clearing first keeps the lists from holding duplicates if this method runs again.
            _InputContactModuleViewModels.Clear();
            _OutputContactModuleViewModels.Clear();
            // Input modules are built with the output flag false and output modules with true,
            // each for the terminal numbers DataConst.NoEnumeration(8) yields, in that order.
            foreach(int nTerminalNo in DataConst.NoEnumeration(8)) {
                _InputContactModuleViewModels.Add(new ContactModuleViewModel(false,nTerminalNo));
            }
            foreach(int nTerminalNo in DataConst.NoEnumeration(8)) {
                _OutputContactModuleViewModels.Add(new ContactModuleViewModel(true, nTerminalNo));
            }
        }
        #endregion
    }
}
