/*
 * A spin-control view model for the ARC output level that reads and changes OutputLevel on an
 * ARCModeDataObj. The up and down commands change the level through the data object's increment
 * and decrement methods and are disabled at +24 and -24. The displayed value and its signed text
 * are re-announced whenever the data object reports an OutputLevel change. The value button opens
 * an OutputLevelSingleValueDlgViewModel on the same data object.
 */
using System;
using MELDARIA.M864D.Data;
using MELDARIA.WPFHelper;
using System.ComponentModel;
using MELDARIA.M864D.PartsCtrl;
using System.Windows;

namespace MELDARIA.M864D.ARCCtrl
{
    /// <summary>
    /// <para>ARC Parameter Output Level 설정 CTRL ViewModel</para> 
    /// </summary>
    public class ARCParamOutputLevelCtrlViewModel : UpDownValueCtrlViewModelBase
    {
        #region Ctor

        /// <summary>
        /// <para>생성자</para>
        /// </summary>
        /// <param name="objData"></param>
        public ARCParamOutputLevelCtrlViewModel(ARCModeDataObj objData)
            : base(objData)
        {
            try
            {
                // The level at construction is stored as OldValue for the base class to use.
                this.OldValue = objData.OutputLevel;
            }
            catch (Exception ex)
            {
                LoggingHelper.ErrorLog(ex);
                throw ex;
            }
        }

        #endregion // Ctor

        #region Properties

        private ARCModeDataObj ModeDataObj
        {
            get { return this.DataObj as ARCModeDataObj; }
        }

        /// <summary>
        /// <para>현재 Value</para>
        /// </summary>
        public override Double UpDownValue
        {
            get { return ModeDataObj.OutputLevel; }
        }

        /// <summary>
        /// <para>현재 Value Text</para>
        /// </summary>
        public override String UpDownValueText
        {
            get 
            {
                // Positive levels get an explicit plus sign. For example, 3 shows "+3", 0 shows
                // "0" and -5 shows "-5".
                if (this.ModeDataObj.OutputLevel > 0)
                {
                  return "+" + this.ModeDataObj.OutputLevel.ToString(); 
                }
                return this.ModeDataObj.OutputLevel.ToString();
            }
        }

        public override SingleValueViewModelBase ValueViewModel 
        {
            get
            {
                if (this._ValueViewModel == null)
                {
                    // The dialog model is made once and given ValueBtnExecute as its close action,
                    // and it edits the same ARCModeDataObj as this control.
                    this._ValueViewModel = new OutputLevelSingleValueDlgViewModel(ModeDataObj, this.ValueBtnExecute);
                }
                return this._ValueViewModel;
            }
        }

        #endregion // Properties

        #region Overrides

        public override void DataModel_NotifyPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            base.DataModel_NotifyPropertyChanged(sender, e);

            // 변경된 것만 Notify 해주기
            if (e.PropertyName == "OutputLevel")
            {
                // Both the number and its text derive from OutputLevel, so both must be raised for
                // the spin display to refresh.
                this.OnPropertyChanged("UpDownValue");
                this.OnPropertyChanged("UpDownValueText");
            }
        }

        /// <summary>
        /// <para>Spin Up 이벤트</para>
        /// </summary>
        protected override void IncValue()
        {
            ModeDataObj.IncOutputLevel();
        }

        /// <summary>
        /// <para>Spin Down 이벤트</para>
        /// </summary>
        protected override void DecValue()
        {
            ModeDataObj.DecOutputLevel();
        }

        /// <summary>
        /// <para>Up 버튼 활성 조건</para>
        /// </summary>
        /// <returns></returns>
        public override Boolean SpinUpCanExecute()
        {
            // At 24 or above the up button is disabled, which matches the 24 maximum shown by the
            // value dialog.
            if (UpDownValue >= 24d)
            {
                return false;
            }

            return true;
        }

        /// <summary>
        /// <para>Down 버튼 활성 조건</para>
        /// </summary>
        /// <returns></returns>
        public override Boolean SpinDownCanExecute()
        {
            // At -24 or below the down button is disabled, which matches the dialog's -24 minimum.
            if (UpDownValue <= -24d)
            {
                return false;
            }

            return true;
        }

        /// <summary>
        /// <para>Value 버튼 활성 조건</para>
        /// </summary>
        /// <returns></returns>
        public override Boolean ValueBtnCanExecute()
        {
            // The value button works only when the data passed to the base is an ARCModeDataObj,
            // because the cast otherwise gives null.
            if (this.ModeDataObj != null)
            {
                return true;
            }

            return false;
        }

        #endregion // Overrides
    }
}
