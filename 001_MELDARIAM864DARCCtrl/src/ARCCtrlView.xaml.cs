/*
 * Holds the ARC control view's code-behind and the up/down view model for one ARC measurement
 * parameter. The view sets its three tab headers and its grouping box header from localized
 * resources after loading its XAML. The view model reads and changes a parameter only through its
 * index in ARCModeDataObj, selected by an ARCParamKind. It refreshes its displayed value when the
 * data object reports a change under that kind's name.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using MELDARIA.M864D.Data;
using MELDARIA.WPFHelper;

namespace MELDARIA.M864D.ARCCtrl
{
    /// <summary>
    /// ARCコントロールビュー
    /// </summary>
    public partial class ARCCtrlView : UserControl
    {
        /// <summary>
        /// ARCコントロールビュークラスのコンストラクタ
        /// </summary>
        public ARCCtrlView()
        {
            InitializeComponent();

            m_tbSingle.Header = MELDARIA.M864D.Data.Properties.Resources.ARC_PANEL_SINGLE;
            m_tbAll.Header = MELDARIA.M864D.Data.Properties.Resources.ARC_PANEL_ALL;
            m_tbMeas.Header = MELDARIA.M864D.Data.Properties.Resources.ARC_PANEL_MEASUREMENT;

            m_gbGrouping.Header = MELDARIA.M864D.Data.Properties.Resources.GROUPING_TITLE;
        }
    }

    /// <summary>
    /// ARCPARAM ComboBoxViewModelクラス
    /// </summary>
    public class ARCParamUpDownMenuCtrlViewModel : MELDARIA.M864D.PartsCtrl.UpDownMenuCtrlViewModelBase
    {
        /// <summary>
        /// ARCParamUpDownMenuCtrlViewModelのコンストラクタ
        /// </summary>
        /// <param name="nParamKind">パラメータ種別</param>
        public ARCParamUpDownMenuCtrlViewModel(ARCModeDataObj objData, ARCParamKind nParamKind)
            : base(objData)
        {
            try
            {
                ParamKind = nParamKind;
                // OldValue captures the index at construction, before any spin; a failure here is
                // logged and rethrown.
                OldValue = objData.GetParamIndex(ParamKind);
            }
            catch (Exception ex)
            {
                LoggingHelper.ErrorLog(ex);
                throw ex;
            }
        }

        /// <summary>
        /// ARCモードデータオブジェクト
        /// </summary>
        private ARCModeDataObj ModeDataObj
        {
            get { return base.DataObj as ARCModeDataObj; }
        }

        /// <summary>
        /// パラメータ種別
        /// </summary>
        private ARCParamKind ParamKind { get; set; }

        /// <summary>
        /// アップダウン入力の"値"
        ///         表示される値を示すプロパティ
        /// </summary>
        /// <remarks></remarks>
        public override double UpDownValue
        {
            // The displayed value is the parameter's index, not a physical value, so the spin
            // limits below compare indexes.
            get { return ModeDataObj.GetParamIndex(ParamKind); }
        }

        /// <summary>
        /// ARCパラメータPopupメニュー
        /// </summary>
        public override IPopupMenuViewModel MenuViewModel
        {
            get
            {
                if (_MenuViewModel == null)
                {
                    // The menu is created on first read with the same data object and parameter
                    // kind, so the menu and the spinner act on one parameter.
                    _MenuViewModel = new ARCParamPopupMenuViewModel(ModeDataObj, ParamKind);
                }
                return _MenuViewModel;
            }
        }

        public override void DataModel_NotifyPropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            base.DataModel_NotifyPropertyChanged(sender, e);
            // The data object must raise PropertyChanged with the enum member name, for example
            // "StartFreq", for this view model to refresh.
            if (e.PropertyName == ParamKind.ToString())
            {
                OnPropertyChanged("UpDownValue");
                OnPropertyChanged("UpDownValueText");   //　表示文字も更新
            }
        }

        protected override void IncValue()
        {
            ModeDataObj.IncIndex(this.ParamKind);
        }

        protected override void DecValue()
        {
            ModeDataObj.DecIndex(this.ParamKind);
        }

        public override bool SpinUpCanExecute()
        {
            double max = ModeDataObj.GetMaxIndex(ParamKind);
            // With a maximum index of 30, an index of 30 or more disables spin-up, while 29 leaves
            // it enabled.
            if (UpDownValue >= max)
            {
                return false;
            }
            return true;
        }

        public override bool SpinDownCanExecute()
        {
            double min = ModeDataObj.GetMinIndex(ParamKind);
            // This mirrors spin-up: an index at or below the minimum index disables spin-down.
            if (UpDownValue <= min)
            {
                return false;
            }
            return true;
        }
    }
}
