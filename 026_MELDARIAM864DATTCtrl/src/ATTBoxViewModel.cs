using System;
using System.ComponentModel;
using MELDARIA.WPFHelper;
using MELDARIA.M864D.Data;

namespace MELDARIA.M864D.ATTCtrl
{
	/// <summary>
	/// ATT BOX ViewModelクラス
	/// </summary>
	public class ATTBoxViewModel : BoxViewModelBase
	{
		#region コンストラクタ
		public ATTBoxViewModel(ATTDataObj objData)
			: base(objData)
		{
		}
		#endregion

		#region プロパティ
		protected ATTDataObj DataObj
		{
			get { return _data as ATTDataObj; }
		}
		/// <summary>
		/// ユーザから見えるビュー名
		/// </summary>
		public override string ViewName { get { return "ATT"; } }
		/// <summary>
		/// 減衰量[dB]（範囲外はデータ側で補正される）
		/// </summary>
		public int Level
		{
			get { return DataObj.Level; }
			set { DataObj.Level = value; }
		}
		/// <summary>
		/// 減衰量の表示文字列（例："-6 (dB)"）
		/// </summary>
		public string LevelText
		{
			get { return Level.ToString() + " (dB)"; }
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
				if (e.PropertyName == "Level")
				{
					OnPropertyChanged("LevelText");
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
