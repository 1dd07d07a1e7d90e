using System.ComponentModel;
using System.Windows.Media;
using MELDARIA.M864D.Data;
using MELDARIA.MVVMHelper;
using MELDARIA.WPFHelper;

namespace MELDARIA.M864D.MonitorView {
    /// <summary>
    /// ZM LED状態
    /// </summary>
    public class ZMLEDViewModel : DataViewModelBase {
        #region 公開プロパティ
        public ZMLEDStatusObj DataObj {
            get {
                return _data as ZMLEDStatusObj;
            }
        }
        /// <summary>
        /// 0:消灯 1:点灯 2:無効点灯。255(リセット)は LEDState にない値として透明になる
        /// </summary>
        public LEDState LEDState {
            get {
                // The raw value is cast as is. A value not defined in LEDState is still passed on
                // to the colour lookup.
                return (LEDState)DataObj.LEDStatus;
            }
        }
        public Brush LEDBrush {
            get {
                return ColorAttribute.GetLEDStateColorAttribute(LEDState);
            }
        }
        #endregion

        #region コンストラクタ
        public ZMLEDViewModel(ZMLEDStatusObj objData)
            : base(objData) {
        }
        #endregion

        #region ステータス変更時のイベント補足
        public override void DataModel_NotifyPropertyChanged(object sender, PropertyChangedEventArgs e) {
            try {
                base.DataModel_NotifyPropertyChanged(sender, e);
                // LEDState and LEDBrush are computed from LEDStatus and have no notices of their
                // own, so they are raised here after the base relay.
                if (e.PropertyName == "LEDStatus") {
                    OnPropertyChanged("LEDState");
                    OnPropertyChanged("LEDBrush");
                }
            } catch (System.Exception ex) {
                LoggingHelper.ErrorLog(ex);
            }
        }
        #endregion
    }
}
