/*
 * Backs the gain editing panel. Three two-valued enums let the view bind the phantom, PAD and LCF
 * switches as Off/On choices, which the panel converts to and from the booleans on GainDataObj.
 * Setters write straight into the data object and getters read back from it, so the panel keeps no
 * copy of the state. Three child view models are created lazily over the same object and disposed
 * with the panel: spinners for cut-off frequency and gain, and an encoder for gain. Controls are
 * enabled only while the data object is not protected.
 */
using System;
using System.Windows;
using System.ComponentModel;
using MELDARIA.WPFHelper;
using MELDARIA.MVVMHelper;
using MELDARIA.M864D.Data;
using MELDARIA.M864D.PartsCtrl;
using MELDARIA.M864D.EncoderCtrl;

namespace MELDARIA.M864D.GainCtrl
{
	/// <summary>
	/// Off must stay 0 and On 1, because the panel converts these by integer value to and from
	/// bool.
	/// </summary>
	public enum LCFOnOff
	{
		Off,
		On,
	}
	public enum PadOnOff
	{
		Off,
		On,
	}
	public enum PhantomOnOff
	{
		Off,
		On,
	}

    /// <summary>
    /// GainPanel CLibrary
    /// パネルviewModel
    /// </summary>
	public class GainPanelViewModel : DataViewModelBase, IChangeSafeSettableViewModel
	{
		#region private フィールド
		/// <summary>カットオフ周波数用ビューモデル</summary>
		private CutOffFreqUpDownCtrlViewModel _CutOffFreqUpDownViewModel;
		/// <summary>ゲイン用ビューモデル</summary>
		private GainUpDownCtrlViewModel _GainUpDownViewModel;
        /// <summary>エンコーダビューモデル</summary>
        private EncoderCtrlViewModel _GainEncoderViewModel;
        #endregion

		#region コンストラクタ
		public GainPanelViewModel(GainDataObj objData)
			: base(objData)
		{
		}
		#endregion

		#region IDisposable 実装
		protected override void OnDispose(bool bDisposing)
		{
			if (!_IsDisposed)
			{
				if (bDisposing)
				{
					// Each child is disposed and its field cleared before the base cleanup runs.
					if (_CutOffFreqUpDownViewModel != null)
					{
						_CutOffFreqUpDownViewModel.Dispose();
						_CutOffFreqUpDownViewModel = null;
					}
					if (_GainUpDownViewModel != null)
					{
						_GainUpDownViewModel.Dispose();
						_GainUpDownViewModel = null;
					}
                    if (_GainEncoderViewModel != null)
                    {
                        _GainEncoderViewModel.Dispose();
                        _GainEncoderViewModel = null;
                    }
				}
			}
			base.OnDispose(bDisposing);
		}
		#endregion

		#region プロパティ
		private GainDataObj DataObj
		{
			get { return _data as GainDataObj; }
		}
        public bool IsEnabledCtrl
        {
            get { return !DataObj.IsProtected; }
        }
		/// <summary>
		/// ファンタム電源のオン/オフ
		/// </summary>
        public PhantomOnOff IsPhantomOn
		{
			// Convert.ToInt32 maps true to 1 and false to 0, which the cast turns into On and Off;
			// in the setter, any nonzero enum value becomes true.
			get { return (PhantomOnOff)Convert.ToInt32(DataObj.IsPhantomOn); }
			set
			{
				DataObj.IsPhantomOn = Convert.ToBoolean(value);
			}
		}
		/// <summary>
		/// PADのオン/オフ
		/// </summary>
        public PadOnOff IsPadOn
		{
			get { return (PadOnOff)Convert.ToInt32(DataObj.IsPadOn); }
			set
			{
				DataObj.IsPadOn = Convert.ToBoolean(value);
			}
		}
		/// <summary>
		/// LCFのオン/オフ
		/// </summary>
		public LCFOnOff LCF
		{
			get { return (LCFOnOff)Convert.ToInt32(DataObj.LCF); }
			set
			{
				// Unlike the phantom and PAD setters, this skips the write when the selection is
				// unchanged.
				if(LCF == value)
					return;
				DataObj.LCF = Convert.ToBoolean(value);
			}
		}
		/// <summary>
		/// LCF周波数
		/// </summary>
		public int LCFFREQ
		{
			// Passes the value straight through; LCFFreqSlider binds two-way to a property of this
			// name, within a 0 to 240 range.
			get { return DataObj.LCFFREQ; }
			set
			{
				DataObj.LCFFREQ = value;
			}
		}
		public CutOffFreqUpDownCtrlViewModel CutOffFreqUpDownViewModel
		{
			get
			{
				// Each child is built on first read over the same GainDataObj and kept until
				// disposal, so bindings see one instance.
				if (_CutOffFreqUpDownViewModel == null)
					_CutOffFreqUpDownViewModel = new CutOffFreqUpDownCtrlViewModel(DataObj);
				return _CutOffFreqUpDownViewModel;
			}
		}
		public GainUpDownCtrlViewModel GainUpDownViewModel
		{
			get
			{
				if (_GainUpDownViewModel == null)
					_GainUpDownViewModel = new GainUpDownCtrlViewModel(DataObj);
				return _GainUpDownViewModel;
			}
		}
        /// <summary>
        /// ゲインのエンコーダコントロールを制御するビューモデル
        /// </summary>
        public EncoderCtrlViewModel GainEncoderViewModel
        {
			get
			{
				if (_GainEncoderViewModel == null)
					_GainEncoderViewModel = new EncoderCtrlViewModel(DataObj);
				return _GainEncoderViewModel;
			}
        }
        #endregion

		#region 共通メソッド
		/// <summary>
		/// DataModelプロパティ変更通知
		/// 派生クラスで、データの変更箇所を変更通知を受けて
		/// プロパティ変更通知する。通常はOverride必須
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
        public override void DataModel_NotifyPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            try
            {
                base.DataModel_NotifyPropertyChanged(sender, e);
                // Only IsProtected needs mapping here, since IsEnabledCtrl derives from it;
                // failures are logged and not rethrown.
                if (e.PropertyName == "IsProtected")
                    OnPropertyChanged("IsEnabledCtrl");
            }
            catch (Exception ex)
            {
                LoggingHelper.ErrorLog(ex);
            }
        }
			#endregion

		#region IChangeSafeSettableViewModel実装
		/// <summary>
		/// Safe/Unsafe切替の対象？
		/// </summary>
		public bool IsSafeTarget
		{
			get { return DataObj.IsSafeTarget; }
		}
		#endregion
	}
}
