/*
 * Builds the button function view models for one of a ZM unit's two button groups, chosen by the
 * bFirst flag, taking the functions ZMFuncInfo.ZMButtonFuncInfoEnumeration yields in that order.
 */
using System;
using System.Collections.ObjectModel;
using MELDARIA.M864D.Data;
using MELDARIA.MVVMHelper;
using MELDARIA.WPFHelper;

namespace MELDARIA.M864D.MonitorView {
    /// <summary>
    /// ZM遠隔押しボタン/上段下段
    /// </summary>
    public class ZMBtnModuleViewModel : ViewModelBase {
        private ObservableCollection<ZMBtnFuncViewModel> _BtnFuncViewModels = new ObservableCollection<ZMBtnFuncViewModel>();

        #region 公開プロパティ
        public ObservableCollection<ZMBtnFuncViewModel> BtnFuncViewModels {
            get {
                return _BtnFuncViewModels;
            }
        }
        #endregion

        #region コンストラクタ
        public ZMBtnModuleViewModel(int nIDNo, bool bFirst) {
            try {
                // A failure building any entry is logged and rethrown, so construction fails
                // instead of leaving the list half filled.
                foreach(ZMFuncInfo nInfo in ZMFuncInfo.ZMButtonFuncInfoEnumeration(nIDNo, bFirst)){
                    _BtnFuncViewModels.Add(new ZMBtnFuncViewModel(nInfo));
                }
            }catch(Exception ex) {
                LoggingHelper.ErrorLog(ex);
                throw ex;
            }
        }
        #endregion
    }
}
