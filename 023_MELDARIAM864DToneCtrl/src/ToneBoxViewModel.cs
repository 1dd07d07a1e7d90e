using System;
using System.ComponentModel;
using System.Windows.Media;
using MELDARIA.WPFHelper;
using MELDARIA.M864D.Data;
using MELDARIA.M864D.EQCtrl;

namespace MELDARIA.M864D.ToneCtrl
{
	/// <summary>
	/// Tone BOX ViewModelクラス
	/// BOXグラフ（周波数特性）とグルーピングを表示する
	/// </summary>
	public class ToneBoxViewModel : BoxViewModelBase
	{
		#region private変数
		private EQBoxWndViewModel _BoxWndViewModel;
		#endregion

		#region コンストラクタ
		public ToneBoxViewModel(ToneChnlDataObj objData, GraphLineInfoDataObj objGraphLineInfo)
			: base(objData)
		{
			// Stored for later use, because the graph view model is not built until
			// BoxWndViewModel is first read.
			this.GraphLineInfoObj = objGraphLineInfo;
		}
		#endregion

		#region プロパティ
		private ToneChnlDataObj DataObj
		{
			get { return _data as ToneChnlDataObj; }
		}
		private GraphLineInfoDataObj GraphLineInfoObj { get; set; }
		/// <summary>
		/// ユーザから見えるビュー名
		/// </summary>
		public override string ViewName { get { return "TONE"; } }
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
		/// グルーピング番号
		/// </summary>
		public int GroupingNo
		{
			get { return DataObj.GroupingNo; }
			// Writes go straight to the data model. GroupingBrush follows only after the model
			// reports the change.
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
				// GroupingBrush is derived from GroupingNo, so a model change to GroupingNo must
				// also notify GroupingBrush.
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
