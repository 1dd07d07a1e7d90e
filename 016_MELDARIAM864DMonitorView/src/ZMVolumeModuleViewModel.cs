/*
 * Builds the volume display for one ZM unit: a name from the static name object of function number
 * 9 for the IDNo, and a list of LED view models over the unit's LED status objects. The LEDs are
 * collected in the order DataConst.ZMVolumeLEDNoEnumeration gives, then reversed before being
 * published.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using MELDARIA.M864D.Data;
using MELDARIA.MVVMHelper;
using MELDARIA.WPFHelper;

namespace MELDARIA.M864D.MonitorView {
    /// <summary>
    /// ZMボリュームモジュール用ビューモデル
    /// </summary>
    public class ZMVolumeModuleViewModel : DataViewModelBase {
        private ObservableCollection<ZMLEDViewModel> _LEDViewModels = new ObservableCollection<ZMLEDViewModel>();

        #region 公開プロパティ
        private NameDataObj NameObj {
            get {
                return _data as NameDataObj;
            }
        }
        /// <summary>
        /// IDNo
        /// </summary>
        public int IDNo {
            get;private set;
        }
        /// <summary>
        /// ZMボリュームLEDモジュールビューハンドラ
        /// </summary>
        public ObservableCollection<ZMLEDViewModel> LEDViewModels {
            get {
                return _LEDViewModels;
            }
        }
        /// <summary>
        /// ZMボリュームLEDモジュール名称
        /// </summary>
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
        /// <param name="nIDNo">ZM IDNo</param>
        public ZMVolumeModuleViewModel(int nIDNo)
            : base(DataStatic.Instance.GetZMFuncNameObj(ZMFuncInfo.GetZMFuncInfo(nIDNo, 9))) {
            try {
                IDNo = nIDNo;
                // IDNo has to be assigned before this call, since InitializeCtrl uses it to fetch
                // the unit's LED statuses.
                InitializeCtrl();
            }catch(Exception ex) {
                LoggingHelper.ErrorLog(ex);
                throw ex;
            }
        }
        #endregion

        #region プライベートメソッド
        /// <summary>
        /// コントロールの初期設定を行う。
        /// </summary>
        private void InitializeCtrl() {
            List<ZMLEDViewModel> nLEDViewModelList = new List<ZMLEDViewModel>();
            // 最大-0dBの順に作る
            ZMAllLEDStatusObj nAllObj=DataDynamic.Instance.GetZMAllLEDStatusObj(IDNo);
            ZMLEDStatusObj nObj;
            foreach(int nLEDNo in DataConst.ZMVolumeLEDNoEnumeration()) {
                nObj=nAllObj.GetStatusObj(nLEDNo);
                nLEDViewModelList.Add( new ZMLEDViewModel(nObj));
            }
            // Reversing flips the enumeration order; for example, LED numbers 1, 2, 3 end up in
            // the collection as 3, 2, 1.
            nLEDViewModelList.Reverse();
            // Items go into the bound collection only after the list is complete and reversed.
            foreach(ZMLEDViewModel nViewModel in nLEDViewModelList) {
                _LEDViewModels.Add(nViewModel);
            }
        }
        #endregion
    }
}
