/*
 * Adapts the cut-off frequency of a GainDataObj to the shared up/down spinner base. The value and
 * its "Hz" text are read straight from the data object, and the step buttons call the object's own
 * increment and decrement. The spin commands are disabled at fixed bounds of 20 and 20000. A
 * direct-entry dialog view model is created on first use over the same object, and CutOffFreq
 * notifications from the model are relayed as UpDownValue and UpDownValueText.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using MELDARIA.M864D.PartsCtrl;
using MELDARIA.WPFHelper;
using MELDARIA.M864D.Data;
using MELDARIA.UsabilityHelper;

namespace MELDARIA.M864D.GainCtrl
{
    /// <summary>
    /// CutOffFreqUpDownCtrl CLibrary
    /// UpDownValueCtrlの派生クラスの名称CutOffFreqUpDownViewModelは適切でないので
    /// CutOffFreqUpDownCtrlViewModelとする
    /// </summary>
    public class CutOffFreqUpDownCtrlViewModel : UpDownValueCtrlViewModelBase
    {
        #region プロパティ
        /// <summary>
        /// Casts the base class's data object back to GainDataObj, giving null if it is another
        /// type; the CanExecute checks test for that.
        /// </summary>
        private GainDataObj GainObj
		{
			get { return DataObj as GainDataObj; }
		}
        #endregion

        #region コンストラクタ
        public CutOffFreqUpDownCtrlViewModel(GainDataObj objData)
            : base(objData)
        {
            try
            {
                // Records the starting frequency as OldValue; a failure here is logged and then
                // rethrown to the caller.
                OldValue = objData.CutOffFreq;
            }
            catch (Exception ex)
            {
                LoggingHelper.ErrorLog(ex);
                throw ex;
            }
        }
        #endregion

        #region UpDownValueCtrlViewModelBase実装コード
        public override double UpDownValue
		{
			get { return GainObj.CutOffFreq; }
		}
		public override string UpDownValueText
		{
			get { return GainObj.CutOffFreq.ToString() + "Hz"; }
		}
		public override SingleValueViewModelBase ValueViewModel
		{
			get
			{
				// Built once and reused. ValueBtnExecute is passed in as the dialog's close
				// callback.
				if (_ValueViewModel == null)
					_ValueViewModel = new GainSingleValueDlgViewModel(GainObj,  GainValueParam.CutOffFreq, ValueBtnExecute);
				return _ValueViewModel;
			}
		}
        #endregion
        #region protected virtual
        public override void DataModel_NotifyPropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            base.DataModel_NotifyPropertyChanged(sender, e);
			if (e.PropertyName == "CutOffFreq") {
				OnPropertyChanged("UpDownValue");
				OnPropertyChanged("UpDownValueText");
            }
        }
        #endregion
        #region UpDownCtrlViewModelBase実装コード
        protected override void IncValue()
		{
			GainObj.IncCutOffFreq();
		}
		protected override void DecValue()
		{
			GainObj.DecCutOffFreq();
		}
        public override bool SpinUpCanExecute()
        {
            if (GainObj == null)
                return false;
			// This bound matches the dialog's MaxValueString. At 20000 or above, the up command is
			// disabled.
			double dMaxValue = 20000;
            if (UpDownValue >= dMaxValue)
                return false;
            return true;

        }

        public override bool SpinDownCanExecute()
        {
            if (GainObj == null)
                return false;
			double dMinValue = 20;
            if (UpDownValue <= dMinValue)
                return false;
            return true;
        }
        public override bool ValueBtnCanExecute()
        {
            return true;
        }
	
		#endregion
	}
}
