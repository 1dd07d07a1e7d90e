using MELDARIA.MVVMHelper;
using MELDARIA.M864D.Data;

namespace MELDARIA.M864D.FlowMainView
{
	/// <summary>
	/// フロービュー モジュール（1チャンネル分のBOX列）ViewModelの抽象基底クラス
	/// </summary>
	public abstract class FlowModuleViewModelBase : ViewModelBase
	{
		/// <summary>
		/// コンストラクタ
		/// </summary>
		/// <param name="entBox">モジュールのBOXエンティティ</param>
		protected FlowModuleViewModelBase(BoxEntity entBox)
		{
			this.BoxEntity = entBox;
		}

		/// <summary>
		/// BOXエンティティ
		/// </summary>
		public BoxEntity BoxEntity { get; private set; }

		/// <summary>
		/// チャンネル情報
		/// </summary>
		public ChannelInfo ChInfo
		{
			get { return this.BoxEntity.ChInfo; }
		}
	}
}
