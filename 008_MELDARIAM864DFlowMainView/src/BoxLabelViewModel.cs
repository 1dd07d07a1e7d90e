using System.Collections.Generic;
using MELDARIA.MVVMHelper;
using MELDARIA.M864D.Data;

namespace MELDARIA.M864D.FlowMainView
{
	/// <summary>
	/// フロービュー BOXラベル ViewModelクラス
	/// </summary>
	public class BoxLabelViewModel : ViewModelBase
	{
		public BoxLabelViewModel(BoxType nBoxType)
		{
			this.BoxType = nBoxType;
		}

		/// <summary>
		/// BOX種別
		/// </summary>
		public BoxType BoxType { get; private set; }

		/// <summary>
		/// ラベル文字列（BOX種別名）
		/// </summary>
		public string LabelText
		{
			get { return this.BoxType.ToString(); }
		}
	}

	/// <summary>
	/// フロービュー BOXラベル列（1チャンネル種別分）ViewModelクラス
	/// </summary>
	public class BoxLabelModuleViewModel : ViewModelBase
	{
		public BoxLabelModuleViewModel(List<BoxLabelViewModel> lstBoxLabelViewModel)
		{
			this.BoxLabelViewModels = lstBoxLabelViewModel;
		}

		/// <summary>
		/// BOXラベル ViewModelリスト
		/// </summary>
		public List<BoxLabelViewModel> BoxLabelViewModels { get; private set; }
	}
}
