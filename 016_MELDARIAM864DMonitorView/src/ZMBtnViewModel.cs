using System.ComponentModel;
using System.Windows.Media;
using MELDARIA.M864D.Data;
using MELDARIA.MVVMHelper;
using MELDARIA.WPFHelper;

namespace MELDARIA.M864D.MonitorView {
    /// <summary>
    /// ZM遠隔押しボタン/ボタン状態
    /// </summary>
    public class ZMBtnViewModel : DataViewModelBase {
        #region 公開プロパティ
        public ZMBtnStatusObj DataObj {
            get {
                return _data as ZMBtnStatusObj;
            }
        }
        /// <summary>
        /// 押下中は 1。0xFF(リセット)は押下とみなさない
        /// </summary>
        public bool IsPressed {
            get {
                // Only exactly 1 counts as pressed. 0, the reset value and any other value read as
                // not pressed.
                return DataObj.BtnStatus == 1;
            }
        }
        public Brush StatusBrush {
            get {
                return ColorAttribute.GetStatusOnOffColorAttribute(IsPressed);
            }
        }
        #endregion

        #region コンストラクタ
        public ZMBtnViewModel(ZMBtnStatusObj objData)
            : base(objData) {
        }
        #endregion

        #region ステータス変更時のイベント補足
        public override void DataModel_NotifyPropertyChanged(object sender, PropertyChangedEventArgs e) {
            try {
                // The base relays BtnStatus itself first. IsPressed and StatusBrush are computed
                // from it and have no notices of their own, so they are raised here.
                base.DataModel_NotifyPropertyChanged(sender, e);
                if (e.PropertyName == "BtnStatus") {
                    OnPropertyChanged("IsPressed");
                    OnPropertyChanged("StatusBrush");
                }
            } catch (System.Exception ex) {
                LoggingHelper.ErrorLog(ex);
            }
        }
        #endregion
    }
}
