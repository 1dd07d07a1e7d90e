using MELDARIA.M864D.Data;
using MELDARIA.M864D.EQCtrl;

namespace MELDARIA.M864D.ToneCtrl
{
	/// <summary>
	/// Tone コンテンツViewModelクラス
	/// メインとサブで使いまわす。サブにしかないものはToneSubViewModelにおく
	/// </summary>
	public class ToneContentsViewModel : SPViewModelBase, IContentsViewModel, ISubViewModel
	{
		#region private変数
		/// <summary>EQ編集(グラフ・パネル)のViewModel</summary>
		private EQCtrlViewModel _CtrlViewModel;
		#endregion

		#region コンストラクタ
		public ToneContentsViewModel(ToneChnlDataObj objData, GraphMinMaxDataObj objGraphMinMax, GraphLineInfoDataObj objGraphLineInfo)
			: base(objData)
		{
			this.GraphMinMaxObj = objGraphMinMax;
			this.GraphLineInfoObj = objGraphLineInfo;
		}
		#endregion

		#region IDisposable 実装
		protected override void OnDispose(bool bDisposing)
		{
			if (!_IsDisposed && bDisposing && _CtrlViewModel != null)
			{
				_CtrlViewModel.Dispose();
				_CtrlViewModel = null;
			}
			base.OnDispose(bDisposing);
		}
		#endregion

		#region プロパティ
		private GraphMinMaxDataObj GraphMinMaxObj { get; set; }
		private GraphLineInfoDataObj GraphLineInfoObj { get; set; }
		/// <summary>
		/// ウィンドウ名（例："TONE 3"）
		/// </summary>
		public override string ViewName
		{
			get { return "TONE " + BoxEntity.ChInfo.ChNo.ToString(); }
		}
		/// <summary>
		/// EQ編集ViewModel
		/// </summary>
		public EQCtrlViewModel CtrlViewModel
		{
			get
			{
				if (_CtrlViewModel == null)
					_CtrlViewModel = new EQCtrlViewModel(GraphMinMaxObj, _data as ToneChnlDataObj, GraphLineInfoObj);
				return _CtrlViewModel;
			}
		}

		BoxEntity ISubViewModel.BoxEntity
		{
			get { return base.BoxEntity; }
		}
		#endregion
	}
}
