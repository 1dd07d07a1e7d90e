using System;
using System.ComponentModel;
using MELDARIA.WPFHelper;
using MELDARIA.M864D.Data;

namespace MELDARIA.M864D.TrimCtrl
{
	/// <summary>
	/// Trim BOX ViewModelクラス
	/// 入力モードとA/B/Cラインソースのトリム値を表示する
	/// </summary>
	public class TrimBoxViewModel : BoxViewModelBase
	{
		#region コンストラクタ
		public TrimBoxViewModel(TrimDataObj objData)
			: base(objData)
		{
			try
			{
				// ラインソースの変更もBOXの表示に反映する
				foreach (LineInSource nSrc in new LineInSource[] { LineInSource.A, LineInSource.B, LineInSource.C })
				{
					objData.GetSrcDataObj(nSrc).PropertyChanged += new PropertyChangedEventHandler(SrcData_PropertyChanged);
				}
			}
			catch (Exception ex)
			{
				LoggingHelper.ErrorLog(ex);
				throw ex;
			}
		}
		#endregion

		#region プロパティ
		private TrimDataObj DataObj
		{
			get { return _data as TrimDataObj; }
		}
		/// <summary>
		/// ユーザから見えるビュー名
		/// </summary>
		public override string ViewName { get { return "TRIM"; } }
		/// <summary>
		/// 入力モード
		/// </summary>
		public LineMode InputMode
		{
			get { return DataObj.InputMode; }
			set { DataObj.InputMode = value; }
		}
		/// <summary>
		/// 入力モードの表示文字列
		/// </summary>
		public string InputModeText
		{
			get { return (InputMode == LineMode.Select) ? "Select" : "Mix All"; }
		}
		/// <summary>
		/// ONのラインソースとトリム値（例："A -6dB / B 0dB"）、全てOFFなら"Off"
		/// </summary>
		public string TrimText
		{
			get
			{
				string strText = "";
				foreach (LineInSource nSrc in new LineInSource[] { LineInSource.A, LineInSource.B, LineInSource.C })
				{
					LineSourceDataObj objSrc = DataObj.GetSrcDataObj(nSrc);
					if (objSrc.IsOn)
					{
						strText += (strText.Length > 0 ? " / " : "") + nSrc.ToString() + " " + objSrc.Trim.ToString() + "dB";
					}
				}
				return (strText.Length > 0) ? strText : "Off";
			}
		}
		/// <summary>
		/// Safe/Unsafe切替の対象？
		/// </summary>
		public override bool IsSafeTarget
		{
			get { return DataObj.IsSafeTarget; }
		}
		#endregion

		#region イベントハンドラ
		public override void DataModel_NotifyPropertyChanged(object sender, PropertyChangedEventArgs e)
		{
			try
			{
				base.DataModel_NotifyPropertyChanged(sender, e);
				if (e.PropertyName == "InputMode")
				{
					OnPropertyChanged("InputModeText");
					OnPropertyChanged("TrimText");
				}
			}
			catch (Exception ex)
			{
				LoggingHelper.ErrorLog(ex);
			}
		}

		private void SrcData_PropertyChanged(object sender, PropertyChangedEventArgs e)
		{
			try
			{
				if (e.PropertyName == "IsOn" || e.PropertyName == "Trim")
				{
					OnPropertyChanged("TrimText");
				}
			}
			catch (Exception ex)
			{
				LoggingHelper.ErrorLog(ex);
			}
		}
		#endregion
	}
}
