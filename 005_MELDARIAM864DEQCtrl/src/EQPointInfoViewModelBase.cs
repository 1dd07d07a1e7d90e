/*
 * Turns one EQ point's data into display strings for its filter number, kind, frequency, gain, Q
 * and on/off state, all formatted by EQStringHelper on each read. It listens to two sources. The
 * first is its own data model, through the overridden DataModel_NotifyPropertyChanged. The second
 * is the shared EQSettings instance. Each incoming property name is mapped to the text property
 * that depends on it, and raising a change for that text property makes bindings read it again.
 * Subclasses may override any of the text properties.
 */
using System;
using MELDARIA.M864D.Data;
using MELDARIA.MVVMHelper;
using MELDARIA.WPFHelper;

namespace MELDARIA.M864D.EQCtrl
{
	/// <summary>
	/// p\[gCq\̊ۃNX
	/// </summary>
	public abstract class EQPointInfoViewModelBase : DataViewModelBase
	{
		#region --// Contructor //--

		public EQPointInfoViewModelBase(EQPointDataObj objEQData)
			: base(objEQData)
		{
			// Subscribing to the singleton lets a change of the global Q display mode refresh
			// QText on every instance, not only when this point's own data changes.
			try {
				// 2.1.0.0 add ێp[^[Q\Ή
				EQSettings.GetInstance().PropertyChanged += new System.ComponentModel.PropertyChangedEventHandler(EQSettings_PropertyChanged);
			}
			catch (Exception ex) {
				LoggingHelper.ErrorLog(ex);
				// Construction failures are logged and rethrown, so no half-built instance is
				// returned to the caller.
				throw ex;
			}
		}

		#endregion
 
		#region --// Public Property //--

		/// <summary>
		/// EQxϐCX^X
		/// </summary>
		public EQPointDataObj EQDataObj
		{
			// The as-cast yields null when the wrapped data is not an EQPointDataObj, and the text
			// getters below pass that value on to EQStringHelper unchanged.
			get { return _data as EQPointDataObj; }
		}

		/// <summary>
		/// iA~t^ԍpj
		/// </summary>
		public string FilterNoText
		{
			get { return EQStringHelper.GetFilterNoText(EQDataObj); }
		}

		/// <summary>
		/// CftBpj
		/// </summary>
		public virtual string FilterKindText
		{
			get { return EQStringHelper.GetFilterKindText(EQDataObj); }
		}

		/// <summary>
		/// ※[pj
		/// </summary>
		public virtual string FreqText
		{
			get { return EQStringHelper.GetFreqText(EQDataObj, true); }
		}

		/// <summary>
		/// Qpj
		/// </summary>
		public virtual string GainText
		{
			get { return EQStringHelper.GetGainText(EQDataObj, true); }
		}

		/// <summary>
		/// NXpj
		/// </summary>
		public virtual string QText
		{
			get { return EQStringHelper.GetQText(EQDataObj); }
		}

		/// <summary>
		/// @\LpiQUnitpj
		/// </summary>
		public virtual string FilterOnOffText
		{
			get { return EQStringHelper.GetFilterOnOffText(EQDataObj);  }
		}

		#endregion
   
		#region --// Virtual Function //--

		#region DataModel_NotifyPropertyChanged

		/// <summary>
		/// fӗxC{fPropertyChangedCxg
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		public override void DataModel_NotifyPropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
		{
			try {
				// The base handler runs first so its own processing is kept before the derived
				// text notifications are raised.
				base.DataModel_NotifyPropertyChanged(sender, e);

				// fBXvC܂
				if (e.PropertyName == "FilterType") {
					// Only the text property derived from the changed data property is re-raised;
					// for example a Gain change raises GainText and nothing else.
					OnPropertyChanged("FilterKindText");
				}

				// ֐ό[gp[^[̕ω
				if (e.PropertyName == "Freq") {
					OnPropertyChanged("FreqText");
				}

				// QQ[gp[^[̕ω
				if (e.PropertyName == "Gain") {
					OnPropertyChanged("GainText");
				}

				// NXp[^[C^[fbNXύX
				if (e.PropertyName == "QIndex") {
					OnPropertyChanged("QText");
				}

				// pEBp[^[̕ω
				if (e.PropertyName == "IsFilterOn") {
					OnPropertyChanged("FilterOnOffText");
				}
			}
			catch (Exception ex) {
				// Exceptions are logged and swallowed so a failure here does not propagate back
				// into the data model's notification.
				LoggingHelper.ErrorLog(ex);
			}
		}
		#endregion

		#endregion

		#region --// Event Hanlder //--

		/// <summary>
		/// pɔC
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		private void EQSettings_PropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
		{
			try {
				// Qڍb\
				if (e.PropertyName == "QDispMode") {
					// The same QIndex is rendered differently under another display mode, so QText
					// is the only text that depends on this setting.
					OnPropertyChanged("QText");
				}
			}
			catch (Exception ex) {
				LoggingHelper.ErrorLog(ex);
			}
		}

		#endregion
	}
}
