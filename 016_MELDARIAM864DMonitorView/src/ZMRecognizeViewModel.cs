/*
 * Compares the recognition status reported for a ZM unit with the type it is configured as, and
 * turns the result into text, visibility and brushes. The configured type is fixed at
 * construction, while the status is read from the data object on each access. When RecognizeStatus
 * changes, all six derived properties are re-announced.
 */
using System;
using System.ComponentModel;
using System.Windows.Media;
using MELDARIA.M864D.Data;
using MELDARIA.MVVMHelper;
using MELDARIA.WPFHelper;

namespace MELDARIA.M864D.MonitorView {
    /// <summary>
    /// ZM認識結果ビューのモデル
    /// </summary>
    public class ZMRecognizeViewModel:DataViewModelBase {
        #region プライベートプロパティ
        private ZMType ZMType { get; set; }
        #endregion

        #region 公開プロパティ
        /// <summary>
        /// 認識結果データモデル
        /// </summary>
        public ZMRecognizeStatusObj DataObj {
            get {
                return _data as ZMRecognizeStatusObj;
            }
        }
        public short RecognizeStatus {
            get {
                return DataObj.RecognizeStatus;
            }
        }
        public bool IsRecognizedVisible {
            get {
                // True exactly when the status does not match, so the error display shows only on
                // a mismatch.
                if(IsRecognizedOK) {
                    return false;
                }
                return true;
            }
        }
        public bool IsRecognizedOK {
            get {
                // The match is numeric: the configured type's enum value must equal the reported
                // status exactly.
                if((int)ZMType == RecognizeStatus) {
                    return true;
                }
                return false;
            }
        }
        public string RecognizeText {
            get {
                if(IsRecognizedOK) {
                    return "OK";
                }
                // On a mismatch the status is cast back to ZMType to name what was detected,
                // giving "Error! <type text> Recognized!".
                return "Error! " + ((ZMType)RecognizeStatus).ToStringExt() + " Recognized!";
            }
        }
        public string RecognizeToolTipText {
            get {
                return MELDARIA.M864D.Data.Properties.Resources.ZM_Recognized;
            }
        }
        public Brush BdBrush {
            get {
                // The border is hidden only when the unit is configured as None and the status
                // matches None; every other case, errors included, shows dark gray.
                if(IsRecognizedOK && ZMType==ZMType.None) {
                    return Brushes.Transparent;
                }
                return Brushes.DarkGray;
            }
        }
        public Brush RecognizeBrush {
            get {
                // Red marks any mismatch; a match leaves the background transparent.
                if(!IsRecognizedOK) {
                    return Brushes.Red;
                }
                return Brushes.Transparent;
            }
        }
        #endregion

        #region コンストラクタ
        /// <summary>
        /// コンストラクタ
        /// </summary>
        /// <param name="nType">ZM種別</param>
        /// <param name="objData">ZM認識データ</param>
        public ZMRecognizeViewModel(ZMType nType,ZMRecognizeStatusObj objData)
            : base(objData) {
            try {
                ZMType = nType;
            }catch(Exception ex) {
                LoggingHelper.ErrorLog(ex);
                throw ex;
            }
        }
        #endregion

        #region データ格納時のイベント補足
        public override void DataModel_NotifyPropertyChanged(object sender, PropertyChangedEventArgs e) {
            try {
                base.DataModel_NotifyPropertyChanged(sender, e);
                if(e.PropertyName=="RecognizeStatus") {
                    OnPropertyChanged("IsRecognizedVisible");
                    OnPropertyChanged("IsRecognizedOK");
                    OnPropertyChanged("RecognizeText");
                    OnPropertyChanged("RecognizeToolTipText");
                    OnPropertyChanged("BdBrush");
                    OnPropertyChanged("RecognizeBrush");
                }
            }catch(Exception ex) {
                LoggingHelper.ErrorLog(ex);
            }
        }
        #endregion
    }
}
