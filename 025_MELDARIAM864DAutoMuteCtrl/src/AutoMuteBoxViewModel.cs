using System;
using System.ComponentModel;
using MELDARIA.WPFHelper;
using MELDARIA.M864D.Data;

namespace MELDARIA.M864D.AutoMuteCtrl
{
	/// <summary>
	/// AutoMute BOX ViewModelクラス
	/// BOXのチャンネル(ステレオ入力)のL側Bus1～4のどれかがEnableならOnと表示する
	/// （L/Rはデータ側でリンクされるためL側で代表する）
	/// </summary>
	public class AutoMuteBoxViewModel : BoxViewModelBase
	{
		#region コンストラクタ
		public AutoMuteBoxViewModel(AutoMuteDataObj objData)
			: base(objData)
		{
			try
			{
				foreach (ReductionDataObj objReduction in this.ReductionDataObjs)
				{
					objReduction.PropertyChanged += new PropertyChangedEventHandler(Reduction_PropertyChanged);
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
		private AutoMuteDataObj DataObj
		{
			get { return _data as AutoMuteDataObj; }
		}
		/// <summary>
		/// このチャンネルのL側Bus1～4のリダクションデータ
		/// </summary>
		private ReductionDataObj[] ReductionDataObjs
		{
			get
			{
				AutoMuteStereoDataObj objStereo = DataObj.GetStereoDataObj(this.Channel, StereoLR.ST_L);
				return new ReductionDataObj[] {
					objStereo.GetSrcDataObj(BusKind.Bus1), objStereo.GetSrcDataObj(BusKind.Bus2),
					objStereo.GetSrcDataObj(BusKind.Bus3), objStereo.GetSrcDataObj(BusKind.Bus4) };
			}
		}
		/// <summary>
		/// ユーザから見えるビュー名
		/// </summary>
		public override string ViewName { get { return "AUTO MUTE"; } }
		/// <summary>
		/// オートミュート有効？
		/// </summary>
		public bool IsAutoMuteOn
		{
			get
			{
				foreach (ReductionDataObj objReduction in this.ReductionDataObjs)
				{
					if (objReduction.IsEnable) return true;
				}
				return false;
			}
		}
		/// <summary>
		/// オートミュートの表示文字列
		/// </summary>
		public string AutoMuteText
		{
			get { return IsAutoMuteOn ? "On" : "Off"; }
		}
		#endregion

		#region イベントハンドラ
		private void Reduction_PropertyChanged(object sender, PropertyChangedEventArgs e)
		{
			try
			{
				if (e.PropertyName == "IsEnable")
				{
					OnPropertyChanged("IsAutoMuteOn");
					OnPropertyChanged("AutoMuteText");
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
