/*
 * Formats EQ point values into display strings. Overloads that take an EQPointDataObj return an
 * empty string for null, and the blank resource text when the point's filter kind has no such
 * parameter; otherwise they hand off to the overloads that take raw numbers. Frequencies are
 * rounded to octave resolution and shown in Hz or kHz according to their size. Gain is shown with
 * one decimal. Q appears either as a bandwidth table entry or as a three-decimal value, depending
 * on the global QDispMode setting.
 */
using MELDARIA.M864D.Data;

namespace MELDARIA.M864D.EQCtrl
{
	public static class EQStringHelper
	{
		/// <summary>
		/// フィルタNo表示文字列を返します。
		/// <para>1始まりのフィルタ順序</para>
		/// </summary>
		/// <param name="objData"></param>
		/// <returns></returns>
		public static string GetFilterNoText(EQPointDataObj objData)
		{
			if (objData != null)
			{
				// Order is zero-based, so Order 0 is shown as "1".
				return (objData.Order + 1).ToString();
			}
			else
			{
				return string.Empty;
			}
		}

		/// <summary>
		/// フィルタタイプ文字列を返します。
		/// </summary>
		/// <param name="objData"></param>
		/// <returns></returns>
		public static string GetFilterKindText(EQPointDataObj objData)
		{
			if (objData != null)
			{
				// FilterType is used directly as the key into the type name table.
				return EQConst.tbTypeName[objData.FilterType];
			}
			else
			{
				return string.Empty;
			}
		}

		/// <summary>
		/// Freq文字列を返します。
		/// </summary>
		/// <param name="objData"></param>
		/// <param name="bWithUnit">単位Hzを含めるか否か</param>
		/// <returns></returns>
		public static string GetFreqText(EQPointDataObj objData, bool bWithUnit)
		{
			if (objData != null)
			{
				string strFreq;
				if (EQDataConst.IsSelectableFreq(objData.FilterKind))
				{
					// The unit is appended here as " (Hz)" in parentheses, not through the numeric
					// overload's bWithUnit, which would add " Hz".
					strFreq = GetFreqText(objData.Freq);
					if (bWithUnit)
						strFreq = strFreq + " (Hz)";
				}
				else
				{
					strFreq = Properties.Resources.IDS_BLANK;
				}

				return strFreq;
			}
			else
			{
				return string.Empty;
			}
		}

		/// <summary>
		/// Freq文字列を返します。
		/// </summary>
		/// <param name="dFreq"></param>
		/// <param name="bWithUnit">単位Hzを含めるか否か</param>
		/// <returns></returns>
		public static string GetFreqText(double dFreq, bool bWithUnit)
		{
			// Rounding happens before the range checks, so the rounded value decides which format
			// applies.
			dFreq = EQFunc.RoundFreq(dFreq, EQFunc.FREQRESOLUTION.FR_OCT);

			string strDecimal;
			// For values that rounding leaves unchanged: 63.2 gives "63.2", 250 gives "250", 2500
			// gives "2.50k" and 12500 gives "12.5k".
			if (dFreq < 100)
			{
				strDecimal = string.Format("{0:F1}", dFreq);
			}
			else if (dFreq < 1000)
			{
				strDecimal = string.Format("{0:F0}", dFreq);
			}
			else if (dFreq < 10000)
			{
				strDecimal = string.Format("{0:F2}k", dFreq / 1000);
			}
			else
			{
				strDecimal = string.Format("{0:F1}k", dFreq / 1000);
			}

			if (bWithUnit)
				strDecimal = strDecimal + " Hz";

			return strDecimal;
		}

		/// <summary>
		/// Freq文字列を返します。
		/// </summary>
		/// <param name="dFreq"></param>
		/// <returns></returns>
		public static string GetFreqText(double dFreq)
		{
			return GetFreqText(dFreq, false);
		}

		/// <summary>
		/// Freq文字列を返します。
		/// </summary>
		/// <param name="dFreq"></param>
		/// <param name="bWithUnit">単位Hzを含めるか否か</param>
		/// <returns></returns>
		public static string GetFreqTextWithoutKilo(double dFreq, bool bWithUnit)
		{
			// There is no rounding step and no "k" suffix. Values of 1000 and above are divided by
			// 1000 and shown with no decimals, so 31.5 gives "31.5", 440 gives "440" and 12000
			// gives "12".
			string strDecimal = dFreq < 100
					? string.Format("{0:F1}", dFreq)
					: (dFreq < 1000
						? string.Format("{0:F0}", dFreq)
						: string.Format("{0:F0}", dFreq / 1000)
					);

			if (bWithUnit)
				strDecimal = strDecimal + " Hz";

			return strDecimal;
		}

		/// <summary>
		/// Freq文字列を返します。
		/// </summary>
		/// <param name="dFreq"></param>
		/// <returns></returns>
		public static string GetFreqTextWithoutKilo(double dFreq)
		{
			return GetFreqTextWithoutKilo(dFreq, false);
		}

		/// <summary>
		/// Gain文字列を返します。
		/// </summary>
		/// <param name="objData"></param>
		/// <param name="bWithUnit">単位dBを含めるか否か</param>
		/// <returns></returns>
		public static string GetGainText(EQPointDataObj objData, bool bWithUnit)
		{
			if (objData != null)
			{
				string strGain;
				if (EQDataConst.IsSelectableGain(objData.FilterKind))
				{
					// The number is formatted without a unit, and " (dB)" is appended only for
					// this data-object form.
					strGain = GetGainText(objData.Gain, false);
					if (bWithUnit)
						strGain = strGain + " (dB)";
				}
				else
				{
					strGain = Properties.Resources.IDS_BLANK;
				}

				return strGain;
			}
			else
			{
				return string.Empty;
			}
		}

		/// <summary>
		/// Gain文字列を返します。
		/// </summary>
		/// <param name="dGain"></param>
		/// <param name="bWithUnit">単位dBを含めるか否か</param>
		/// <returns></returns>
		public static string GetGainText(double dGain, bool bWithUnit)
		{
			//文字列化
			string strDecimal = string.Format("{0:F1}", dGain);

			// For example, 6 gives "6.0", or "6.0 dB" when bWithUnit is set.
			if (bWithUnit)
				strDecimal = strDecimal + " dB";

			return strDecimal;
		}

		/// <summary>
		/// Q文字列を返します。
		/// </summary>
		/// <param name="objData"></param>
		/// <returns></returns>
		public static string GetQText(EQPointDataObj objData)
		{
			if (objData != null)
			{
				string strQ;

				// The display mode is read from the settings singleton on every call, so a
				// settings change shows up the next time the text is fetched.
				QDispMode nQDispMode = EQSettings.GetInstance().QDispMode;
				if (EQDataConst.IsSelectableQ(objData.FilterKind))
				{
					// The table text is used only when the mode is not decimal and the filter kind
					// supports octave display. Otherwise the stored Q is printed with three
					// decimals, for example 0.707 gives "0.707".
					if (nQDispMode != QDispMode.QValueDecimal && EQDataConst.IsEnableOctaveDisp(objData.FilterKind))
					{
						int nQIndex = objData.QIndex;
						// Both tables are indexed by QIndex. OctBandFraction picks
						// tbFineBandWidth, and any other non-decimal mode picks
						// tbFineBandWidthValue.
						if (nQDispMode == QDispMode.OctBandFraction)
							strQ = EQConst.tbFineBandWidth[nQIndex];
						else
							strQ = EQConst.tbFineBandWidthValue[nQIndex];
					}
					else
					{
						strQ = string.Format("{0:F3}", objData.QValue);
					}
				}
				else
				{
					strQ = Properties.Resources.IDS_BLANK;
				}

				return strQ;
			}
			else
			{
				return string.Empty;
			}
		}

		/// <summary>
		/// Q文字列を返します。
		/// </summary>
		/// <param name="nFilterKind"></param>
		/// <param name="nQIndex"></param>
		/// <returns></returns>
		public static string GetQText(FILTERKIND nFilterKind, int nQIndex)
		{
			string strQ;
			QDispMode nQDispMode = EQSettings.GetInstance().QDispMode;
			if (EQDataConst.IsSelectableQ(nFilterKind))
			{
				if (nQDispMode != QDispMode.QValueDecimal && EQDataConst.IsEnableOctaveDisp(nFilterKind))
				{
					if (nQDispMode == QDispMode.OctBandFraction)
						strQ = EQConst.tbFineBandWidth[nQIndex];
					else
						strQ = EQConst.tbFineBandWidthValue[nQIndex];
				}
				else
				{
					// With no data object, the decimal Q is looked up from the filter kind and
					// index rather than read from a stored QValue.
					double dQValue = EQDataConst.GetQValue(nFilterKind, nQIndex);
					strQ = string.Format("{0:F3}", dQValue);
				}
			}
			else
			{
				strQ = Properties.Resources.IDS_BLANK;
			}
			return strQ;
		}

		/// <summary>
		/// フィルタON/OFF文字列を返します。
		/// </summary>
		/// <param name="objData"></param>
		/// <returns></returns>
		public static string GetFilterOnOffText(EQPointDataObj objData)
		{
			if (objData != null)
			{
				string strFilter;

				// Thru filters show the blank-line resource instead of ON or OFF.
				if (objData.FilterKind != FILTERKIND.Thru)
				{
					strFilter = objData.IsFilterOn ? Properties.Resources.IDS_ON : Properties.Resources.IDS_OFF;
				}
				else
				{
					strFilter = Properties.Resources.IDS_BLANK_LINE;
				}

				return strFilter;
			}
			else
			{
				return string.Empty;
			}
		}
	}
}
