/*
 * A dialog view model for typing an ARC output level in dB between -24 and 24 and writing it to
 * ARCModeDataObj.OutputLevel. Parsing comes from the base class, and range checking uses
 * ARCModeDataObj.ValidateOutputLevelValue. The OK button stays enabled only while no error is
 * recorded on SingleValueString.
 */
using System;
using MELDARIA.M864D.Data;
using MELDARIA.M864D.PartsCtrl;
using MELDARIA.MVVMHelper;

namespace MELDARIA.M864D.ARCCtrl
{
    public class OutputLevelSingleValueDlgViewModel : SingleValueViewModelBase
    {
        private ARCModeDataObj DataObj { get { return this._data as ARCModeDataObj; } }

        public override String MaxValueString
        {
            get
            {
                // These bounds match the ±24 spin limits in ARCParamOutputLevelCtrlViewModel.
                Int16 nMaxValue = 24;
                return nMaxValue.ToString();
            }
        }

        public override String MinValueString
        {
            get
            {
                Int16 nMinValue = -24;
                return nMinValue.ToString();
            }
        }

        public OutputLevelSingleValueDlgViewModel(ARCModeDataObj objData, Action dlgPopupClose)
            :base(objData, "Output Level Adjust","dB", dlgPopupClose)
        {        }


        protected override String GetValidateMessage(Int32 nValue, out Int32 nValidateValue)
        {
            return ARCModeDataObj.ValidateOutputLevelValue(nValue, out nValidateValue);
        }

        protected override void SetValidateValue(Int32 nValidateValue)
        {
            this.DataObj.OutputLevel = nValidateValue;
        }

        public override void RefreshOldValueString()
        {
            this.SingleValueString = this.DataObj.OutputLevel.ToString();
        }

        protected override bool CanOKExecute()
        {
            Int32 nValue;
            // The text is parsed first, and only a clean parse goes on to the range check.
            String sWaringMessage = ValidateStringValue(out nValue);



            // If parsing fails, this block is skipped and the error state is left unchanged, so
            // the result follows whatever error is already recorded.
            if (String.IsNullOrEmpty(sWaringMessage))
            {
                Int32 nValidatedValue;
                sWaringMessage = GetValidateMessage(nValue, out nValidatedValue);
                if (String.IsNullOrEmpty(sWaringMessage))
                {
                    this.ClearError("SingleValueString");
                }
                else
                {
                    this.SetError("SingleValueString", sWaringMessage);
                }
            }

            // OK is enabled only when no validation error is stored on the view model.
            return !this.HasError;
        }
    }
}
