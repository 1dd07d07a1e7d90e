/*
 * Drives the direct-entry dialog for either the gain or the cut-off frequency of a GainDataObj,
 * chosen once by GainValueParam at construction. The constructor fills the edit text, name and
 * unit from the current value. The label, minimum and maximum strings follow the same choice: gain
 * limits depend on the PAD state, while frequency is fixed at 20 to 20000. CanOKExecute parses and
 * range-checks the text, setting or clearing the error on SingleValueString. OKExecute does the
 * same, writes the value returned by the range check back to the data object, and then invokes the
 * close callback.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using MELDARIA.WPFHelper;
using MELDARIA.UsabilityHelper;
using MELDARIA.M864D.PartsCtrl;
using MELDARIA.M864D.Data;

namespace MELDARIA.M864D.GainCtrl
{
    public enum GainValueParam
	{
		Gain,
		CutOffFreq,
	}
    /// <summary>
    /// ゲインダイアログの設定値viewModel
    /// </summary>
	public class GainSingleValueDlgViewModel : SingleValueViewModelBase
	{
		#region プロパティ
		public GainValueParam ValueParam
        {
			get;
			private set;
        }
		
		private GainDataObj DataObj
		{
			get { return _data as GainDataObj; }
		}
		
		/// <summary>
		/// ラベルのタイトル文字列
		/// </summary>
		public override string LabelTitleString
		{
			get
			{
				// Frequency has a fixed label; gain is built from ValueName and UnitString, giving
				// "Gain (dB)".
				if (ValueParam == GainValueParam.CutOffFreq)
					return "Freq (Hz)";
				return ValueName + " (" + UnitString + ")";
			}
		}
		/// <summary>
		/// 最大値の文字列
		/// </summary>
		public override string MaxValueString
		{
			get
			{
				switch (ValueParam)
				{
					case GainValueParam.Gain:
						// Gain limits are looked up on every get from the current PAD state, so
						// these strings follow PAD changes.
						int nMaxValue = GainDataObj.GetMaxGain(DataObj.IsPadOn);
						return nMaxValue.ToString();
					case GainValueParam.CutOffFreq:
						return 20000.ToString();
					// Any GainValueParam value outside the two named members gives an empty
					// string.
					default:
						return string.Empty;
				}
			}
		}
		/// <summary>
		/// 最小値の文字列
		/// </summary>
		public override string MinValueString
		{
			get
			{
				switch (ValueParam)
				{
					case GainValueParam.Gain:
						int nMinValue = GainDataObj.GetMinGain(DataObj.IsPadOn);
						return nMinValue.ToString();
					case GainValueParam.CutOffFreq:
						return 20.ToString();
					default:
						return string.Empty;
				}
			}
		}
		#endregion
		public GainSingleValueDlgViewModel(GainDataObj objData, GainValueParam param, Action dlgPopupClose)
			: base(objData, dlgPopupClose)
		{
			try
			{
				// Set here and nowhere else, so every later switch on ValueParam takes the same
				// branch.
				ValueParam = param;
				switch (ValueParam)
				{
					case GainValueParam.Gain:
						SingleValueString = objData.Gain.ToString();
						ValueName = "Gain";
						UnitString = "dB";
						break;
					case GainValueParam.CutOffFreq:
						SingleValueString = objData.CutOffFreq.ToString();
						ValueName = "Cut Off Freq";
						UnitString = "Hz";
						break;
				}

			}
			catch (Exception ex)
			{
				LoggingHelper.ErrorLog(ex);
				throw ex;
			}

		}
		/// <summary>
		/// WindowsのErrorCheckDataModelBase用
		/// </summary>
		/// <param name="nValue">値</param>
		/// <param name="nValidateValue">エラー時に返す任意の値</param>
		/// <returns></returns>
		protected override string GetValidateMessage(int nValue, out int nValidateValue)
		{
			// Integer overload, used for gain and checked against the current PAD state; callers
			// treat a null or empty message as no error, and store nValidateValue.
			return GainDataObj.ValidateGainValue(DataObj.IsPadOn, nValue, out nValidateValue);
		}

		/// <summary>
		/// GetValidateMessageで返された値を設定値にセットする
		/// </summary>
		/// <param name="nValidateValue">補正値</param>
		protected override void SetValidateValue(int nValidateValue)
		{
			DataObj.Gain = nValidateValue;
		}
		/// <summary>
		/// WindowsのErrorCheckDataModelBase用
		/// </summary>
		/// <param name="dValue">値</param>
		/// <param name="dValidateValue">エラー時に返す任意の値</param>
		/// <returns></returns>
		protected override string GetValidateMessage(double dValue, out double dValidateValue)
		{
			// Double overload, used for cut-off frequency; unlike gain, this check takes no PAD
			// state.
			return GainDataObj.ValidateCutOffFreqValue(dValue, out dValidateValue);
		}

		/// <summary>
		/// GetValidateMessageで返された値を設定値にセットする
		/// </summary>
		/// <param name="dValidateValue">補正値</param>
		protected override void SetValidateValue(double  dValidateValue)
		{
			// Writes straight to the data object, the same value the spinner's step buttons
			// change.
			DataObj.CutOffFreq = dValidateValue;
		}

		/// <summary>
		/// OldValueStringの再更新
		/// </summary>
		public override void RefreshOldValueString()
		{
			// Reloads the edit text from the data object, discarding anything typed.
			switch (ValueParam)
			{
				case GainValueParam.Gain:
					SingleValueString = DataObj.Gain.ToString();
					break;
				case GainValueParam.CutOffFreq:
					SingleValueString = DataObj.CutOffFreq.ToString();
					break;
			}
		}

		protected override void OKExecute()
		{
			string strValueString = string.Empty;
			switch (ValueParam)
			{
				case GainValueParam.Gain:
					int nValue;
					// A non-empty result from ValidateStringValue means the text did not parse;
					// the range check and the write are then skipped.
					strValueString = ValidateStringValue(out nValue);
					if (string.IsNullOrEmpty(strValueString))
					{
						int ValidateValue;
						// 範囲チェックメソッド呼出！
						strValueString = GetValidateMessage(nValue, out ValidateValue);
						// The value returned by the range check is written whether or not a
						// message came back, so an out-of-range entry is stored as that returned
						// value.
						if (string.IsNullOrEmpty(strValueString))
							ClearError("SingleValueString");
						else
							SetError("SingleValueString", strValueString);
						// 補正値を返していたら為、実設定値に補正値を設定する
						SetValidateValue(ValidateValue);
					}
					break;
				case GainValueParam.CutOffFreq:
					double dValue;
					strValueString = ValidateStringValue(out dValue);
					if (string.IsNullOrEmpty(strValueString))
					{
						double ValidateValue;
						// 範囲チェックメソッド呼出！
						strValueString = GetValidateMessage(dValue, out ValidateValue);
						if (string.IsNullOrEmpty(strValueString))
							ClearError("SingleValueString");
						else
							SetError("SingleValueString", strValueString);
						// 補正値を返していたら為、実設定値に補正値を設定する
						SetValidateValue(ValidateValue);
					}
					break;
			}
            // The callback runs after every OK, including one that recorded a parse or range
            // error.
            if (_dlgPopupClose != null)
            {
                _dlgPopupClose();
            }
		}
		protected override bool CanOKExecute()
		{
			// Runs the same parse and range checks as OKExecute but writes nothing; the result
			// depends only on HasError afterwards.
			string str = string.Empty;
			switch (ValueParam)
			{
				case GainValueParam.Gain:
					int value;
					str = ValidateStringValue(out value);
					if (string.IsNullOrEmpty(str))
					{
						int ValidateValue;
						// 範囲チェックメソッド呼出！
						str = GetValidateMessage(value, out ValidateValue);
						if (string.IsNullOrEmpty(str))
							ClearError("SingleValueString");
						else
							SetError("SingleValueString", str);
					}
					break;
				case GainValueParam.CutOffFreq:
					double dValue;
					str = ValidateStringValue(out dValue);
					if (string.IsNullOrEmpty(str))
					{
						double ValidateValue;
						// 範囲チェックメソッド呼出！
						str = GetValidateMessage(dValue, out ValidateValue);
						if (string.IsNullOrEmpty(str))
							ClearError("SingleValueString");
						else
							SetError("SingleValueString", str);
					}
					break;
			}
			return (!HasError);

		}
		
	}//class
}//namespace
