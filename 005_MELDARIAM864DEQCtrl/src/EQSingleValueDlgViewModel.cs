using System;
using MELDARIA.M864D.Data;
using MELDARIA.M864D.PartsCtrl;
using MELDARIA.WPFHelper;

namespace MELDARIA.M864D.EQCtrl
{
    public enum EQValueParam
    {
        Freq,
        Gain,
    }

    /// <summary>
    /// EQ ポイントの周波数 / ゲインを数値で入力するダイアログ
    /// </summary>
    public class EQSingleValueDlgViewModel : SingleValueViewModelBase
    {
        /// <summary>
        /// Lets the user enter one numeric value of an EQ point. param picks whether the dialog
        /// edits Freq (shown in Hz) or Gain (shown in dB).
        /// </summary>
        public EQSingleValueDlgViewModel(EQPointDataObj objData, EQValueParam param, Action dlgPopupClose)
            : base(objData, dlgPopupClose)
        {
            try
            {
                // This must be set before RefreshOldValueString, because that method and every
                // min/max getter branch on it.
                ValueParam = param;
                if (ValueParam == EQValueParam.Freq)
                {
                    ValueName = Properties.Resources.EQ_FREQ;
                    UnitString = "Hz";
                }
                else
                {
                    ValueName = Properties.Resources.EQ_GAIN;
                    UnitString = "dB";
                }
                // Fills the edit text with the point's current value, so the dialog opens showing
                // what is set now.
                RefreshOldValueString();
            }
            catch (Exception ex)
            {
                LoggingHelper.ErrorLog(ex);
                throw ex;
            }
        }

        public EQValueParam ValueParam { get; private set; }

        private EQPointDataObj DataObj { get { return _data as EQPointDataObj; } }

        public override string MaxValueString
        {
            get
            {
                if (ValueParam == EQValueParam.Freq)
                    return EQDataConst.GetMaxFreq(DataObj.FilterType).ToString();
                // The gain maximum also depends on BoxNo, while the gain minimum depends only on
                // the filter type.
                return EQDataConst.GetMaxGain(DataObj.FilterType, DataObj.BoxNo).ToString();
            }
        }

        public override string MinValueString
        {
            get
            {
                if (ValueParam == EQValueParam.Freq)
                    return EQDataConst.GetMinFreq(DataObj.FilterType).ToString();
                return EQDataConst.GetMinGain(DataObj.FilterType).ToString();
            }
        }

        public override void RefreshOldValueString()
        {
            if (ValueParam == EQValueParam.Freq)
                SingleValueString = DataObj.Freq.ToString();
            else
                SingleValueString = DataObj.Gain.ToString();
        }

        protected override string GetValidateMessage(double dValue, out double dValidateValue)
        {
            if (ValueParam == EQValueParam.Freq)
                return EQPointDataObj.ValidateFreqValue(DataObj.FilterType, dValue, out dValidateValue);
            return EQPointDataObj.ValidateGainValue(DataObj.FilterType, dValue, out dValidateValue, DataObj.BoxNo);
        }

        protected override void SetValidateValue(double dValidateValue)
        {
            if (ValueParam == EQValueParam.Freq)
                DataObj.Freq = dValidateValue;
            else
                DataObj.Gain = dValidateValue;
        }

        protected override void OKExecute()
        {
            double dValue;
            // Parsing the text comes first. The range check runs only when the text is a valid
            // number.
            string strMsg = ValidateStringValue(out dValue);
            if (string.IsNullOrEmpty(strMsg))
            {
                double dValidateValue;
                strMsg = GetValidateMessage(dValue, out dValidateValue);
                if (string.IsNullOrEmpty(strMsg))
                    ClearError("SingleValueString");
                else
                    SetError("SingleValueString", strMsg);
                // The value from the range check is written even when a range message was set. The
                // dialog closes in every case, including a parse error.
                SetValidateValue(dValidateValue);
            }
            if (_dlgPopupClose != null)
            {
                _dlgPopupClose();
            }
        }

        protected override bool CanOKExecute()
        {
            double dValue;
            string strMsg = ValidateStringValue(out dValue);
            // Only the text parse is checked here, not the range. The key "SingleValueString" has
            // to match the bound property name for the error to show.
            if (string.IsNullOrEmpty(strMsg))
                ClearError("SingleValueString");
            else
                SetError("SingleValueString", strMsg);
            return !HasError;
        }
    }
}
