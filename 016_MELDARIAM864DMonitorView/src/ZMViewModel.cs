/*
 * Decides which parts of a ZM unit are shown from its RMType and creates the view model for each
 * shown part on first read. ZM9011 shows the first button group, ZM9012 the volume module, ZM9013
 * both button groups, and ZM9014 the first button group plus the volume module; any other type
 * shows none.
 */
using MELDARIA.M864D.Data;
using MELDARIA.MVVMHelper;
using MELDARIA.WPFHelper;

namespace MELDARIA.M864D.MonitorView {
    /// <summary>
    /// ZM モニタ用 ViewModel
    /// </summary>
    public class ZMViewModel:DataViewModelBase {
        private ZMBtnModuleViewModel _ButtonViewModel1=null;
        private ZMBtnModuleViewModel _ButtonViewModel2=null;
        private ZMVolumeModuleViewModel _VolumeViewModel=null;

        #region 公開プロパティ
        public ZMDataObj DataObj {
            get {
                return _data as ZMDataObj;
            }
        }
        public ZMBtnModuleViewModel ButtonViewModel1 {
            get {
                // A part that is not visible returns null and nothing is built; once built, the
                // instance is kept even if RMType later changes.
                if (_ButtonViewModel1 == null && IsButton1Visible) {
                    // The true flag selects the first button group for this unit's IDNo;
                    // ButtonViewModel2 passes false.
                    _ButtonViewModel1 = new ZMBtnModuleViewModel(DataObj.IDNo, true);
                }
                return _ButtonViewModel1;
            }
        }
        public ZMBtnModuleViewModel ButtonViewModel2 {
            get {
                if (_ButtonViewModel2 == null && IsButton2Visible) {
                    _ButtonViewModel2 = new ZMBtnModuleViewModel(DataObj.IDNo, false);
                }
                return _ButtonViewModel2;
            }
        }
        public ZMVolumeModuleViewModel VolumeViewModel {
            get {
                if (_VolumeViewModel == null && IsVolumeVisible) {
                    // The volume module takes only the IDNo and looks up its own name and LEDs.
                    _VolumeViewModel = new ZMVolumeModuleViewModel(DataObj.IDNo);
                }
                return _VolumeViewModel;
            }
        }
        public bool IsButton1Visible {
            get {
                switch (DataObj.RMType) {
                    case ZMType.ZM9011:
                    case ZMType.ZM9013:
                    case ZMType.ZM9014:
                        return true;
                    default:
                        return false;
                }
            }
        }
        public bool IsButton2Visible {
            get {
                ZMType nType = DataObj.RMType;
                if (nType == ZMType.ZM9013) {
                    return true;
                }
                return false;
            }
        }
        public bool IsVolumeVisible {
            get {
                switch (DataObj.RMType) {
                    case ZMType.ZM9012:
                    case ZMType.ZM9014:
                        return true;
                    default:
                        return false;
                }
            }
        }
        #endregion

        #region コンストラクタ
        public ZMViewModel(ZMDataObj objData):base(objData) {
        }
        #endregion
    }
}
