/*
 * Gain counterpart of the cut-off frequency spinner. The value and its "dB" text come from
 * GainDataObj.Gain, and steps go through IncGain and DecGain. The spin commands are bounded by
 * GetMaxGain and GetMinGain for the current PAD state. A lazily built gain-mode dialog view model
 * offers direct entry, and Gain notifications from the model are relayed as UpDownValue and
 * UpDownValueText.
 */
using System;
using System.Windows;
using MELDARIA.UsabilityHelper;
using MELDARIA.WPFHelper;
using MELDARIA.M864D.PartsCtrl;
using MELDARIA.M864D.Data;


namespace MELDARIA.M864D.GainCtrl
{
	/// <summary>
	/// GainUpDownCtrl CLibrary
	/// UpDownValueCtrlの派生クラスの名称GainUpDownViewModelはGainViewModelと
	/// 紛らわしいのでGainUpDownCtrlViewModelとする
	/// </summary>
	public class GainUpDownCtrlViewModel : UpDownValueCtrlViewModelBase
	{
		#region プロパティ
		private GainDataObj GainObj
		{
			get { return DataObj as GainDataObj; }
		}
		#endregion
		
		#region コンストラクタ
		public GainUpDownCtrlViewModel(GainDataObj objData)
			: base(objData)
		{
			try {
				// Gain is an integer on the data object and is widened to double for the shared
				// OldValue.
				OldValue = (double)objData.Gain;
			}
			catch (Exception ex) {
				LoggingHelper.ErrorLog(ex);
				throw ex;
			}
		}
		#endregion

		#region UpDownValueCtrlViewModelBase実装コード
		public override double UpDownValue
		{
			get { return GainObj.Gain; }
		}
		public override string UpDownValueText
		{
			get { return StringHelper.ToStringPlus(GainObj.Gain) + " dB"; }
		}
		public override SingleValueViewModelBase ValueViewModel
		{
			get
			{
				if (_ValueViewModel == null)
					_ValueViewModel = new GainSingleValueDlgViewModel(GainObj, GainValueParam.Gain, ValueBtnExecute);
				return _ValueViewModel;
			}
		}
		#endregion
		#region protected virtual
		public override void DataModel_NotifyPropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
		{
			base.DataModel_NotifyPropertyChanged(sender, e);
			if (e.PropertyName == "Gain") {
				OnPropertyChanged("UpDownValue");
				OnPropertyChanged("UpDownValueText");
			}
		}
		#endregion
		#region UpDownCtrlViewModelBase実装コード
		protected override void IncValue()
		{
			GainObj.IncGain();
		}
		protected override void DecValue()
		{
			GainObj.DecGain();
		}
		public override bool SpinUpCanExecute()
		{
			if (GainObj == null)
				return false;
			// Limits are looked up on each query from the current PAD state; at or above the
			// maximum, the up command is disabled.
			double dMaxValue = GainDataObj.GetMaxGain(GainObj.IsPadOn);
			if (UpDownValue >= dMaxValue)
				return false;
			return true;
		}
		public override bool SpinDownCanExecute()
		{
			if (GainObj == null)
				return false;
			// At or below the PAD-dependent minimum, the down command is disabled.
			double dMinValue = GainDataObj.GetMinGain(GainObj.IsPadOn);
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
