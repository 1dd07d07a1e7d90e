/*
 * Presents the gain settings of one channel as read-only display properties for a box view. Each
 * property reads through to the GainDataObj on every get. On/off flags become label text, an
 * orange or black brush, and tooltip text. Nothing is cached, so the view only updates because
 * DataModel_NotifyPropertyChanged maps each model property name to every derived property built
 * from it.
 */
using System;
using System.Windows;
using System.Windows.Media;
using System.ComponentModel;
using MELDARIA.WPFHelper;
using MELDARIA.MVVMHelper;
using MELDARIA.M864D.Data;
using MELDARIA.M864D.PartsCtrl;

namespace MELDARIA.M864D.GainCtrl
{
	public class GainBoxViewModel : BoxViewModelBase
	{
		public GainBoxViewModel(GainDataObj objData)
			: base(objData)
		{
		}
		/// <summary>
		/// Hides the base data reference behind a GainDataObj cast; every getter below dereferences
		/// it with no null check.
		/// </summary>
		private GainDataObj DataObj
		{
			get { return _data as GainDataObj; }
		}
		/// <summary>
		/// ファンタム状態true：オン false：オフ
		/// </summary>
		public bool IsPhantomOn
		{
			get { return DataObj.IsPhantomOn; }
		}
		/// <summary>
		/// ファンタムオン時に表示する文字列（"+24V"）
		/// </summary>
		public string PhantomText
		{
			get
			{
				// When off, this returns a single space rather than an empty string.
				if (IsPhantomOn)
					return "+24V";
				else
					return " ";
			}
		}
		/// <summary>
		/// ファンタムオン時はオレンジ、オフ時は黒
		/// </summary>
		public Brush PhantomBrush
		{
			get
			{
				if (IsPhantomOn)
					return Brushes.Orange;
				else
					return Brushes.Black;
			}
		}
		/// <summary>
		/// PAD状態true：オン false：オフ
		/// </summary>
		public bool IsPadOn
		{
			get { return DataObj.IsPadOn; }
		}
		/// <summary>
		/// PADオン時に表示する文字列（"PAD"）
		/// </summary>
		public string PadText
		{
			get
			{
				if (IsPadOn)
					return "PAD";
				else
					return " ";
			}
		}
		/// <summary>
		/// PADオン時はオレンジ、オフ時は黒
		/// </summary>
		public Brush PadBrush
		{
			get
			{
				if (IsPadOn)
					return Brushes.Orange;
				else
					return Brushes.Black;
			}
		}
		/// <summary>
		/// LCF状態true：オン false：オフ
		/// </summary>
		public bool LCF
		{
			get { return DataObj.LCF; }
		}
		/// <summary>
		/// LCFの表示文字列（オン時はカットオフ周波数付き）
		/// </summary>
        public string LCFText
        {
            get
            {
                // Example: with LCF on and CutOffFreq 80, this yields "On (80 Hz)"; a fractional
                // frequency keeps its decimal digits in the text.
                if (LCF)
					return "On (" + CutOffFreq.ToString() + " Hz)";
                else
                    return "Off";
            }
		}

        /// <summary>
        /// LCFオン時はオレンジ、オフ時は黒
        /// </summary>
        public Brush LCFBrush
        {
            get
            {
				if (LCF)
					return Brushes.Orange;
				else
					return Brushes.Black;
            }
        }

		/// <summary>
		/// LCFオフ時true
		/// </summary>
        public bool IsLCFOff
		{
			get { return !LCF; }
		}
        /// <summary>
        /// カットオフ周波数
        /// </summary>
		public double CutOffFreq
        {
			get { return DataObj.CutOffFreq; }
		}
		public int Gain
		{
			get { return DataObj.Gain; }
		}
		public string GainText
		{
			get { return Gain.ToString() + " (dB)"; }
		}
		public string GainCompactText
		{
			get { return Gain.ToString(); }
		}

		public string PhantomToolTipText
        {
			// Tooltips restate the state in words, so the change handler must raise them together
			// with the matching text and brush.
			get { return "Phantom : " + (IsPhantomOn ? "+24V" : "Off"); }
        }
		public string PADToolTipText
        {
			get { return "PAD : " + (IsPadOn ? "On"  : "Off"); }
        }
		public string LCFToolTipText
        {
			// Built from LCFText, so it changes both when LCF toggles and when CutOffFreq changes.
			get { return "LCF : " + LCFText; }
        }
		public string GainToolTipText
        {
			get { return "Gain : " + GainText; }
        }
		/// <summary>
		/// Safe/Unsafe切替の対象？
		/// </summary>
		public override bool IsSafeTarget
		{
			get { return DataObj.IsSafeTarget; }
		}
        /// <summary>
        /// モデルの変更通知を受けて表示要素のプロパティを
        /// 通知する関数
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        public override void DataModel_NotifyPropertyChanged(object sender, PropertyChangedEventArgs e)
		{
			// Exceptions raised while relaying are logged and not rethrown, so they do not reach
			// the model that raised the event.
			try
			{
				base.DataModel_NotifyPropertyChanged(sender, e);
				// The checks are independent, so each incoming name raises only its own group; any
				// name not listed is handled by the base alone.
				if (e.PropertyName == "IsPhantomOn")
				{
					OnPropertyChanged("PhantomText");
					OnPropertyChanged("PhantomBrush");
					OnPropertyChanged("PhantomToolTipText");
				}
				if (e.PropertyName == "IsPadOn")
				{
					OnPropertyChanged("PadText");
					OnPropertyChanged("PadBrush");
					OnPropertyChanged("PADToolTipText");
				}
				if (e.PropertyName == "LCF")
				{
					OnPropertyChanged("LCFText");
					OnPropertyChanged("LCFBrush");	
					OnPropertyChanged("IsLCFOff");
					OnPropertyChanged("LCFToolTipText");
				}
				// The frequency appears only inside the LCF text, so LCFBrush and IsLCFOff need no
				// refresh here.
				if (e.PropertyName == "CutOffFreq")
				{
					OnPropertyChanged("LCFText");
					OnPropertyChanged("LCFToolTipText");
				}
				// Gain feeds three strings; GainToolTipText is built from GainText.
				if (e.PropertyName == "Gain")
				{
					OnPropertyChanged("GainText");
					OnPropertyChanged("GainCompactText");
					OnPropertyChanged("GainToolTipText");
				}
			}
			catch (Exception ex)
			{
				LoggingHelper.ErrorLog(ex);
			}
		}
	}//end GainBoxViewModel
}
