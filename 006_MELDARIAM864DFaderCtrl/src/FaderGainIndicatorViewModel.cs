using System;
using System.ComponentModel;
using MELDARIA.MVVMHelper;
using MELDARIA.WPFHelper;
using MELDARIA.M864D.PartsCtrl;
using MELDARIA.M864D.Data;

namespace MELDARIA.M864D.FaderCtrl
{
	/// <summary>
	/// フェーダーゲインの ViewModel
	/// </summary>
	public class FaderGainIndicatorViewModel : DataViewModelBase
	{
		#region メンバ変数

		/// <summary>
		/// 数値ビュー モデル
		/// </summary>
		private SingleValueViewModelBase _ValueViewModel = null;

		/// <summary>
		/// 数値ポップアップ WPF.Window の開閉状態
		/// </summary>
		private bool _IsValuePopupOpen = false;

		#endregion

		#region コンストラクタ

		/// <summary>
		/// コンストラクタ
		/// </summary>
		public FaderGainIndicatorViewModel(FaderKindDataObj objData)
			: base(objData)
		{
		}//FaderGainIndicatorViewModel()

		#endregion

		#region プロパティ
		/// <summary>
		/// モデル
		/// </summary>
		protected FaderKindDataObj DataObj
		{
			// Null when the model is not a FaderKindDataObj, so later members would throw.
			get { return _data as FaderKindDataObj; }
		}

		/// <summary>
		/// 数値ビュー モデル
		/// </summary>
		public SingleValueViewModelBase ValueViewModel
		{
			get
			{
				// Created once, on first read; its callback closes the popup through this
				// property.
				if (_ValueViewModel == null)
					_ValueViewModel = new FaderGainSingleValueDlgViewModel(DataObj, () => { IsValuePopupOpen = false; });

				return _ValueViewModel;
			}// get
		}// ValueViewModel

		/// <summary>
		/// 数値ポップアップ WPF.Window の開閉状態
		/// </summary>
		public bool IsValuePopupOpen
		{
			get { return _IsValuePopupOpen; }
			set
			{
				// Runs on every open and close, before the flag changes; skipped until the value
				// view model has been read once.
				if (_ValueViewModel != null)
				{
					_ValueViewModel.RefreshOldValueString();
				}
				_IsValuePopupOpen = value;
				// Raised even when the value is unchanged.
				OnPropertyChanged("IsValuePopupOpen");
			}
		}

		/// <summary>
		/// フェーダーのゲイン
		/// </summary>
		public double Gain
		{
			get { return DataObj.Gain; }
			set { DataObj.Gain = value; }
		}

		/// <summary>
		/// フェーダーのゲイン
		/// </summary>
		public string GainText
		{
			get { return M864DStringHelper.GetFaderGainString(Gain, DataObj.FaderKind); }
		}

		/// <summary>
		/// ToolTipText
		/// </summary>
		public string ToolTipText
		{
			// Built as kind name + " Gain : " + GainText + " (dB)".
			get { return DataObj.FaderKind.ToStringExt() + " Gain : " + GainText + " (dB)"; }
		}

		/// <summary>
		/// フォーカスを許可する
		/// </summary>
		public bool IsGainFocusable
		{
			// Only an ST_MON gain would refuse focus; this unit has no such fader kind.
			get { return true; }
		}
		#endregion

		#region イベント ハンドラ
	
		/// <summary>
		/// DataModel 　PropertyChanged
		/// </summary>
		/// <param name="sender"> sender </param>
		/// <param name="e">event args </param>
		public override void DataModel_NotifyPropertyChanged(object sender, PropertyChangedEventArgs e)
		{
			try
			{
				base.DataModel_NotifyPropertyChanged(sender, e);
				// Only a Gain change refreshes the text and tooltip; a FaderKind change does not.
				if (e.PropertyName == "Gain")
				{
					OnPropertyChanged("GainText");
					OnPropertyChanged("ToolTipText");
				}
			}
			catch (Exception ex)
			{
				// Exceptions are logged and swallowed so they never reach the model's notifier.
				LoggingHelper.ErrorLog(ex);
			}
		}//DataModel_NotifyPropertyChanged() 
		#endregion

	}//FaderGainIndicatorViewModel
}
