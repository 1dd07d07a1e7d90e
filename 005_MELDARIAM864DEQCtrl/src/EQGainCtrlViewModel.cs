/*
 * Binds an EQ point's gain to an up/down spin control. The value comes from the point's data
 * object, and each step goes through that object's IncGain and DecGain. Each spin direction is
 * enabled only while the gain is inside the limits EQDataConst gives for the filter type. A Gain
 * change on the model is re-raised as both UpDownValue and UpDownValueText, so the number and its
 * text refresh together.
 */
using MELDARIA.MVVMHelper;
using MELDARIA.WPFHelper;
using MELDARIA.M864D.Data;
using MELDARIA.M864D.PartsCtrl;
using System;
using System.ComponentModel;

namespace MELDARIA.M864D.EQCtrl
{
	public class EQGainCtrlViewModel : UpDownValueCtrlViewModelBase
	{
		public EQGainCtrlViewModel(EQPointDataObj objData)
			: base(objData)
		{
			try
			{
				this.OldValue = objData.Gain;
			}
			catch (Exception ex)
			{
				LoggingHelper.ErrorLog(ex);
				throw ex;
			}
		}

		private EQPointDataObj EQDataObj { get { return DataObj as EQPointDataObj; } }

	    public override double UpDownValue
		{
			get { return this.EQDataObj.Gain; }
		}

		public override string UpDownValueText
		{
			get { return EQStringHelper.GetGainText(EQDataObj, false); }
		}

		public override SingleValueViewModelBase ValueViewModel
		{
			get
			{
				// The dialog view model is created on first read and reused after that. It edits
				// the same data object for the Gain parameter.
				if (_ValueViewModel == null)
					_ValueViewModel = new EQSingleValueDlgViewModel(EQDataObj, EQValueParam.Gain, ValueBtnExecute);
				return _ValueViewModel;
			}
		}

		public override void DataModel_NotifyPropertyChanged(object sender, PropertyChangedEventArgs e)
		{
            base.DataModel_NotifyPropertyChanged(sender, e);
			if (e.PropertyName == "Gain")
			{
				OnPropertyChanged("UpDownValue");
				OnPropertyChanged("UpDownValueText");
			}
		}

		protected override void IncValue()
		{
			this.EQDataObj.IncGain();
		}

		protected override void DecValue()
		{
			this.EQDataObj.DecGain();
		}

		public override bool SpinUpCanExecute()
		{
			// The upper limit depends on both the filter type and the box number, but the lower
			// limit only depends on the filter type.
			double dAbsMax = EQDataConst.GetMaxGain(EQDataObj.FilterType, this.EQDataObj.BoxNo);
			if (this.UpDownValue >= dAbsMax)
				return false;
			return true;
		}

		public override bool SpinDownCanExecute()
		{
			double dAbsMin = EQDataConst.GetMinGain(EQDataObj.FilterType);
			if (this.UpDownValue <= dAbsMin)
				return false;
			return true;
		}

		public override bool ValueBtnCanExecute()
		{
			if (EQDataObj == null)
				return false;
			if (!EQDataObj.IsEnableEdit)
				return false;
			// Filter kinds that have no selectable gain keep the value button disabled, even when
			// editing is allowed.
			if (!EQDataConst.IsSelectableGain(EQDataObj.FilterKind))
				return false;
			return true;
		}
	}
}
