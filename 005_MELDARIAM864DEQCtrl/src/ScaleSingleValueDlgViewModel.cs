/*
 * Drives the single-value entry dialog for one graph axis limit. Orientation picks the axis:
 * horizontal is frequency with unit Hz, and vertical is the Y range with unit dB. ScaleMinMaxMode
 * picks the max, min or, on the vertical axis only, the step value. The constructor fills in the
 * current value text and the caption. An entered integer is accepted as typed and written through
 * the matching GraphMinMaxDataObj setter.
 */
using System;
using System.Windows.Controls;
using MELDARIA.M864D.Data;
using MELDARIA.M864D.PartsCtrl;
using MELDARIA.MVVMHelper;
using MELDARIA.WPFHelper;

namespace MELDARIA.M864D.EQCtrl
{
	public class ScaleSingleValueDlgViewModel : SingleValueViewModelBase
	{
		private Orientation OrientationMode { get; set; }
		private ScaleMinMaxMode ScaleMode { get; set; }
		private GraphMinMaxDataObj GraphDataObj { get { return _data as GraphMinMaxDataObj; } }

		public override string MaxValueString
		{
			// No range text is offered for axis limits, so both the max and min strings are empty.
			get { return string.Empty; }
		}

		public override string MinValueString
		{
			get { return string.Empty; }
		}

		public ScaleSingleValueDlgViewModel(GraphMinMaxDataObj objData, Orientation nOrientationMode, ScaleMinMaxMode nScaleMode, Action dlgPopupClose)
            : base(objData, dlgPopupClose)
		{
			try
			{
				this.OrientationMode = nOrientationMode;
				this.ScaleMode = nScaleMode;

				// RefreshOldValueString reads OrientationMode and ScaleMode, so both must be
				// assigned before this call.
				RefreshOldValueString();

				if (OrientationMode == Orientation.Horizontal)
					this.UnitString = "Hz";
				else
					this.UnitString = "dB";

				// The caption depends on the graph type, which is read from the data object here.
				this.ValueName = GetCaption();
			}
			catch (Exception ex)
			{
				LoggingHelper.ErrorLog(ex);
				throw ex;
			}
		}

		protected override string GetValidateMessage(int nValue, out int nValidateValue)
		{
			// Every value passes unchanged with an empty message.
			nValidateValue = nValue;
			return string.Empty;
		}

		protected override void SetValidateValue(int nValidateValue)
		{
			if (OrientationMode == Orientation.Horizontal)
			{
				// A horizontal STEP mode matches no case, so nothing is written.
				switch (ScaleMode)
				{
					case ScaleMinMaxMode.MAX:
						GraphDataObj.SetFreqMax(nValidateValue);
						break;
					case ScaleMinMaxMode.MIN:
						GraphDataObj.SetFreqMin(nValidateValue);
						break;
				}
			}
			else
			{
				switch (ScaleMode)
				{					
					case ScaleMinMaxMode.MAX:
						GraphDataObj.SetYMax(nValidateValue);
						break;
					case ScaleMinMaxMode.MIN:
						GraphDataObj.SetYMin(nValidateValue);
						break;
					case ScaleMinMaxMode.STEP:
						GraphDataObj.SetYStep(nValidateValue);
						break;
				}
			}
		}

		private string GetCaption()
		{
			string strCaption = string.Empty;
			if (OrientationMode == Orientation.Horizontal)
			{
				strCaption = Properties.Resources.IDS_FREQUENCY;
			}
			else
			{
				// Phase and GroupDelay get their own captions, while Amplitude, FBS, PEQ and ARC
				// share the amplitude caption. Any other graph type leaves the caption empty.
				switch (GraphDataObj.GraphType)
				{
					case GraphTypeMode.Amplitude:
						strCaption = Properties.Resources.IDS_AMPLITUDE;
						break;
					case GraphTypeMode.Phase:
						strCaption = Properties.Resources.IDS_PHASE;
						break;
					case GraphTypeMode.GroupDelay:
						strCaption = Properties.Resources.IDS_GROUPDELAY;
						break;
					case GraphTypeMode.FBS:
						strCaption = Properties.Resources.IDS_AMPLITUDE;
						break;
					case GraphTypeMode.PEQ:
						strCaption = Properties.Resources.IDS_AMPLITUDE;
						break;
					case GraphTypeMode.ARC:
						strCaption = Properties.Resources.IDS_AMPLITUDE;
						break;
				}
			}
			return strCaption;
		}

		public override void RefreshOldValueString()
		{
			string strValue = string.Empty;
			if (OrientationMode == Orientation.Horizontal)
			{
				switch (ScaleMode)
				{
					case ScaleMinMaxMode.MAX:
						// The value is shown with the default ToString format of the current
						// culture.
						strValue = GraphDataObj.Horz.dMax.ToString();
						break;
					case ScaleMinMaxMode.MIN:
						strValue = GraphDataObj.Horz.dMin.ToString();
						break;
				}
			}
			else
			{
				switch (ScaleMode)
				{
					case ScaleMinMaxMode.MAX:
						strValue = GraphDataObj.Vert.dMax.ToString();
						break;
					case ScaleMinMaxMode.MIN:
						strValue = GraphDataObj.Vert.dMin.ToString();
						break;
					case ScaleMinMaxMode.STEP:
						// The step comes from StepY, not from the Vert range.
						strValue = GraphDataObj.StepY.ToString();
						break;
				}
			}
			this.SingleValueString = strValue;
		}
	}
}
