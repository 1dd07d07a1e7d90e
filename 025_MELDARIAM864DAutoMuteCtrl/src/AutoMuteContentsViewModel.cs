using System;
using System.Collections.Generic;
using System.ComponentModel;
using MELDARIA.WPFHelper;
using MELDARIA.M864D.Data;

namespace MELDARIA.M864D.AutoMuteCtrl
{
	/// <summary>
	/// AutoMute コンテンツ(サブ)ViewModelクラス
	/// モノ入力のスタートスレッショルドと、BOXのステレオ入力L/RのBus毎のリダクション
	/// （Enable・リダクション量・ホールドタイム）を編集する。
	/// L/R、Bus1/Bus2のリンクはデータ側のイベントで行われる
	/// </summary>
	public partial class AutoMuteContentsViewModel : SPViewModelBase, IContentsViewModel, ISubViewModel
	{
		#region コンストラクタ
		public AutoMuteContentsViewModel(AutoMuteDataObj objData, MatrixDataObj objMatrixData)
			: base(objData)
		{
			try
			{
				this.MatrixStereoChObj = objMatrixData.GetMatrixStereoChDataObj(this.Channel);
				this.MatrixStereoChObj.PropertyChanged += new PropertyChangedEventHandler(MatrixStereoCh_PropertyChanged);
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
		private MatrixStereoChDataObj MatrixStereoChObj { get; set; }
		/// <summary>
		/// ウィンドウ名（例："AUTO MUTE 1"）
		/// </summary>
		public override string ViewName
		{
			get { return "AUTO MUTE " + BoxEntity.ChInfo.ChNo.ToString(); }
		}
		/// <summary>
		/// モノ入力のスタートスレッショルドデータ
		/// </summary>
		public List<AutoMuteMonoDataObj> ThresholdDataObjList
		{
			get { return DataObj.MonoDataObjList; }
		}
		/// <summary>
		/// L側 Bus1～4のリダクションデータ
		/// </summary>
		public List<ReductionDataObj> LeftReductionList
		{
			get { return GetReductionList(StereoLR.ST_L); }
		}
		/// <summary>
		/// R側 Bus1～4のリダクションデータ
		/// </summary>
		public List<ReductionDataObj> RightReductionList
		{
			get { return GetReductionList(StereoLR.ST_R); }
		}
		/// <summary>
		/// ステレオ入力がモノ設定か（モノならBus1/Bus2のリンクなし）
		/// </summary>
		public bool IsMono
		{
			get { return MatrixStereoChObj.IsMono; }
		}

		BoxEntity ISubViewModel.BoxEntity
		{
			get { return base.BoxEntity; }
		}
		#endregion

		#region メソッド
		private List<ReductionDataObj> GetReductionList(StereoLR nLR)
		{
			AutoMuteStereoDataObj objStereo = DataObj.GetStereoDataObj(this.Channel, nLR);
			List<ReductionDataObj> lstReduction = new List<ReductionDataObj>();
			foreach (BusKind nBus in new BusKind[] { BusKind.Bus1, BusKind.Bus2, BusKind.Bus3, BusKind.Bus4 })
			{
				lstReduction.Add(objStereo.GetSrcDataObj(nBus));
			}
			return lstReduction;
		}
		#endregion

		#region イベントハンドラ
		private void MatrixStereoCh_PropertyChanged(object sender, PropertyChangedEventArgs e)
		{
			try
			{
				if (e.PropertyName == "IsMono")
				{
					OnPropertyChanged("IsMono");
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
