/*
 * Wraps one ZM data object for the monitor grid, giving its header text, grid cell and border
 * visibility, and lazily creating the ZM detail view model and the recognition view model. When
 * RMType changes, the border flag is re-announced and the recognition view model is disposed and
 * dropped so the next read builds one for the new type.
 */
using System;
using MELDARIA.M864D.Data;
using MELDARIA.MVVMHelper;
using MELDARIA.WPFHelper;

namespace MELDARIA.M864D.MonitorView {
    /// <summary>
    /// ZM モニタ用 ViewModel
    /// </summary>
    public class ZMMonitorViewModel : DataViewModelBase {
        private ZMViewModel _ZMViewModel = null;
        private ZMRecognizeViewModel _RecognizeViewModel=null;
        #region 公開プロパティ
        public ZMDataObj DataObj {
            get {
                return _data as ZMDataObj;
            }
        }
        public bool IsBorderVisible {
            get {
                if (DataObj.RMType == ZMType.None) {
                    return false;
                } else {
                    return true;
                }
            }
        }
        public int IDNo {
            get {
                return DataObj.IDNo;
            }
        }
        public string HeaderText {
            get {
                // The address shown is IDNo minus one in hexadecimal; for example IDNo 11 gives
                // "ADDRESS A", two spaces and the type text.
                return "ADDRESS " + (DataObj.IDNo - 1).ToString("X") + "  " + DataObj.RMType.ToStringExt();
           }
        }
        public int Col {
            get {
                // Places units four to a row: IDNo 1 is column 0, row 0, and IDNo 6 is column 1,
                // row 1.
                return (IDNo - 1) % 4;
            }
        }
        public int Row {
            get {
                return (IDNo - 1) / 4;
            }
        }

        public ZMViewModel  ZMViewModel {
            get {
                if(_ZMViewModel==null) {
                    // Created once and kept; ZMViewModel reads RMType from the same data object on
                    // each access, so it is not rebuilt on a type change.
                    _ZMViewModel = new ZMViewModel(DataObj);
                }
                return _ZMViewModel;
            }
        }
        public ZMRecognizeViewModel RecognizeViewModel {
            get {
                if(_RecognizeViewModel==null) {
                    ZMRecognizeStatusObj nObj=DataDynamic.Instance.GetZMRecognizeStatusObj(IDNo);
                    // ZMRecognizeViewModel keeps the type it is given here, which is why a type
                    // change must discard this instance.
                    _RecognizeViewModel = new ZMRecognizeViewModel(DataObj.RMType,nObj);
                }
                return _RecognizeViewModel;
            }
        }
        #endregion

        #region コンストラクタ
        public ZMMonitorViewModel(ZMDataObj objData)
            : base(objData) {
        }
        #endregion

        #region データ格納時のイベント補足
        public override void DataModel_NotifyPropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e) {
            try {
                base.DataModel_NotifyPropertyChanged(sender, e);
                if (e.PropertyName == "RMType") {
                    //ボーダー表示切替
                    OnPropertyChanged("IsBorderVisible");
                    // ZM プロパティの認識結果
                    if(_RecognizeViewModel!=null) {
                        _RecognizeViewModel.Dispose();
                        _RecognizeViewModel =null; //再作成のため
                    }
                    OnPropertyChanged("RecognizeViewModel");
                }
            }catch(Exception ex) {
                LoggingHelper.ErrorLog(ex);
            }
        }
        #endregion
    }
}
