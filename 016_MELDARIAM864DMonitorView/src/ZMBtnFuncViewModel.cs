/*
 * Represents one button function of a ZM unit, identified by a ZMFuncInfo. Its name comes from the
 * static name object given to the base class, while the button and LED state view models are
 * created lazily on first read from the dynamic status objects for the unit's IDNo and the
 * function number.
 */
using System;
using MELDARIA.M864D.Data;
using MELDARIA.MVVMHelper;
using MELDARIA.WPFHelper;

namespace MELDARIA.M864D.MonitorView {
    /// <summary>
    ///  ZM遠隔押しボタン/ボタン単体
    /// </summary>
    public class ZMBtnFuncViewModel: DataViewModelBase {
        private ZMBtnViewModel _BtnViewModel = null;
        private ZMLEDViewModel _LEDViewModel = null;

        #region 公開プロパティ
        private NameDataObj NameObj {
            get {
                // An as cast of the base class's _data; NameText throws when it is not a
                // NameDataObj.
                return _data as NameDataObj;
            }
        }
        public ZMFuncInfo FuncInfo {
            get;
            private set;
        }
        public int IDNo {
            get {
                return FuncInfo.IDNo;
            }
        }
        public int BtnNo {
            get {
                return FuncInfo.FuncNo;
            }
        }

        public string BtnNoText {
            get {
                return BtnNo.ToString();
            }
        }

        public ZMBtnViewModel BtnViewModel {
            get {
                if (_BtnViewModel == null) {
                    // Built on first access and then cached: the unit's button status collection
                    // is fetched by IDNo and the entry for BtnNo is wrapped.
                    ZMAllBtnStatusObj nObj = DataDynamic.Instance.GetZMAllBtnStatusObj(IDNo);
                    ZMBtnStatusObj nBtnObj = nObj.GetStatusObj(BtnNo);
                    _BtnViewModel = new ZMBtnViewModel(nBtnObj);
                }

                return _BtnViewModel;
            }
        }
        public ZMLEDViewModel LEDViewModel {
            get {
                if (_LEDViewModel == null) {
                    // Same lazy pattern as BtnViewModel, but over the LED status collection, with
                    // the button number picking the LED.
                    ZMAllLEDStatusObj nObj = DataDynamic.Instance.GetZMAllLEDStatusObj(IDNo);
                    ZMLEDStatusObj nBtnObj = nObj.GetStatusObj(BtnNo);
                    _LEDViewModel = new ZMLEDViewModel(nBtnObj);
                }
                return _LEDViewModel;
            }
        }
        public string NameText {
            get {
                return NameObj.NameText;
            }
        }
        #endregion

        #region コンストラクタ
        /// <summary>
        /// コンストラクタ
        /// </summary>
        /// <param name="nInfo">ZM機能情報</param>
        public ZMBtnFuncViewModel(ZMFuncInfo nInfo)
            : base(DataStatic.Instance.GetZMFuncNameObj(nInfo)) {
            try {
                FuncInfo = nInfo;
            }catch(Exception ex) {
                LoggingHelper.ErrorLog(ex);
                throw ex;
            }
        }
        #endregion
    }
}
