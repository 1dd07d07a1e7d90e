using MELDARIA.M864D.Data;

namespace MELDARIA.M864D.TrimCtrl
{
	/// <summary>
	/// Trim コンテンツ(サブ)ViewModelクラス
	/// 入力モードとA/B/Cラインソース（ON/OFF、トリム値）を編集する
	/// </summary>
	public class TrimContentsViewModel : SPViewModelBase, IContentsViewModel, ISubViewModel
	{
		#region コンストラクタ
		public TrimContentsViewModel(TrimDataObj objData)
			: base(objData)
		{
		}
		#endregion

		#region プロパティ
		private TrimDataObj DataObj
		{
			get { return _data as TrimDataObj; }
		}
		/// <summary>
		/// ウィンドウ名（例："TRIM 3"）
		/// </summary>
		public override string ViewName
		{
			get { return "TRIM " + BoxEntity.ChInfo.ChNo.ToString(); }
		}
		/// <summary>
		/// 入力モード
		/// </summary>
		public LineMode InputMode
		{
			get { return DataObj.InputMode; }
			set { DataObj.InputMode = value; }
		}
		/// <summary>
		/// ラインソースA/B/C（ON/OFF・トリム値・名称をそのまま編集する）
		/// </summary>
		public LineSourceDataObj SrcA { get { return DataObj.GetSrcDataObj(LineInSource.A); } }
		public LineSourceDataObj SrcB { get { return DataObj.GetSrcDataObj(LineInSource.B); } }
		public LineSourceDataObj SrcC { get { return DataObj.GetSrcDataObj(LineInSource.C); } }

		BoxEntity ISubViewModel.BoxEntity
		{
			get { return base.BoxEntity; }
		}
		#endregion
	}
}
