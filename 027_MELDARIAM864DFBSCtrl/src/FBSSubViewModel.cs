using System;
using System.Windows.Input;
using MELDARIA.MVVMHelper;
using MELDARIA.WPFHelper;
using MELDARIA.M864D.Data;
using MELDARIA.M864D.EQCtrl;

namespace MELDARIA.M864D.FBSCtrl
{
	/// <summary>
	/// FBS サブ画面ViewModelクラス
	/// EQ編集（グラフ・パネル）、ダイナミックモード一括切替、ダイナミックフィルタのクリア
	/// </summary>
	public class FBSSubViewModel : SPViewModelBase, ISubViewModel
	{
		#region private変数
		private EQCtrlViewModel _CtrlViewModel;
		private ICommand _ClearCmd;
		#endregion

		#region コンストラクタ
		public FBSSubViewModel(FBSChnlDataObj objData, GraphMinMaxDataObj objGraphMinMax, GraphLineInfoDataObj objGraphLineInfo)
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
		private FBSChnlDataObj DataObj
		{
			get { return _data as FBSChnlDataObj; }
		}
		private GraphMinMaxDataObj GraphMinMaxObj { get; set; }
		private GraphLineInfoDataObj GraphLineInfoObj { get; set; }
		/// <summary>
		/// ウィンドウ名（例："FBS 3"）
		/// </summary>
		public override string ViewName
		{
			get { return "FBS " + BoxEntity.ChInfo.ChNo.ToString(); }
		}
		/// <summary>
		/// EQ編集ViewModel
		/// </summary>
		public EQCtrlViewModel CtrlViewModel
		{
			get
			{
				if (_CtrlViewModel == null)
					_CtrlViewModel = new EQCtrlViewModel(GraphMinMaxObj, DataObj, GraphLineInfoObj);
				return _CtrlViewModel;
			}
		}
		/// <summary>
		/// 全ポイントのダイナミックモード
		/// </summary>
		public bool IsDynamicModeOn
		{
			get { return DataObj.IsDynamicModeOn; }
			set { DataObj.IsDynamicModeOn = value; }
		}
		/// <summary>
		/// ダイナミックフィルタ クリアコマンド
		/// </summary>
		public ICommand ClearCmd
		{
			get
			{
				if (_ClearCmd == null)
					_ClearCmd = new DelegateCommand(ClearCmdExecute, () => IsEnabledCtrl);
				return _ClearCmd;
			}
		}

		BoxEntity ISubViewModel.BoxEntity
		{
			get { return base.BoxEntity; }
		}
		#endregion

		#region メソッド
		private void ClearCmdExecute()
		{
			try
			{
				DataObj.ClearAllDynamicFilter();
			}
			catch (Exception ex)
			{
				LoggingHelper.ErrorLog(ex);
			}
		}
		#endregion
	}
}
