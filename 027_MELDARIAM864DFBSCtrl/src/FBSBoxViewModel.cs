using System;
using System.ComponentModel;
using System.Windows.Input;
using System.Windows.Media;
using MELDARIA.MVVMHelper;
using MELDARIA.WPFHelper;
using MELDARIA.M864D.Data;
using MELDARIA.M864D.EQCtrl;

namespace MELDARIA.M864D.FBSCtrl
{
	/// <summary>
	/// FBS BOX ViewModelクラス
	/// BOXグラフ、ダイナミックモードの状態を表示し、ダイナミックフィルタのクリアを行う
	/// </summary>
	public class FBSBoxViewModel : BoxViewModelBase
	{
		#region private変数
		private EQBoxWndViewModel _BoxWndViewModel;
		private ICommand _ClearCmd;
		#endregion

		#region コンストラクタ
		public FBSBoxViewModel(IBoxDataObjBase objData, GraphLineInfoDataObj objGraphLineInfo)
			: base(objData)
		{
			this.GraphLineInfoObj = objGraphLineInfo;
		}
		#endregion

		#region プロパティ
		private FBSChnlDataObj DataObj
		{
			get { return _data as FBSChnlDataObj; }
		}
		private GraphLineInfoDataObj GraphLineInfoObj { get; set; }
		/// <summary>
		/// ユーザから見えるビュー名
		/// </summary>
		public override string ViewName { get { return "FBS"; } }
		/// <summary>
		/// グラフビューモデル（初回参照時に作成）
		/// </summary>
		public EQBoxWndViewModel BoxWndViewModel
		{
			get
			{
				if (_BoxWndViewModel == null)
					_BoxWndViewModel = new EQBoxWndViewModel(DataObj, GraphLineInfoObj);
				return _BoxWndViewModel;
			}
		}
		/// <summary>
		/// ダイナミックモードのポイントがあるか
		/// </summary>
		public bool IsDynamicModeOn
		{
			get { return DataObj.IsDynamicModeOn; }
		}
		/// <summary>
		/// グルーピング番号
		/// </summary>
		public int GroupingNo
		{
			get { return DataObj.GroupingNo; }
			set { DataObj.GroupingNo = value; }
		}
		/// <summary>
		/// グルーピング用の色情報
		/// </summary>
		public Brush GroupingBrush
		{
			get { return ColorAttribute.GetGroupColorAttribute(GroupingNo); }
		}
		/// <summary>
		/// ダイナミックフィルタ クリアコマンド
		/// （オンライン時は本体へクリア要求、オフライン時はデータを直接クリア）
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
		/// <summary>
		/// Safe/Unsafe切替の対象？
		/// </summary>
		public override bool IsSafeTarget
		{
			get { return DataObj.IsSafeTarget; }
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

		#region イベントハンドラ
		public override void DataModel_NotifyPropertyChanged(object sender, PropertyChangedEventArgs e)
		{
			try
			{
				base.DataModel_NotifyPropertyChanged(sender, e);
				if (e.PropertyName == "GroupingNo")
				{
					OnPropertyChanged("GroupingBrush");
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
