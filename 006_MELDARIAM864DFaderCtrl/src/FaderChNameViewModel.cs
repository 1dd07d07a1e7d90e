using MELDARIA.M864D.Data;

namespace MELDARIA.M864D.FaderCtrl
{
	/// <summary>
	/// FaderCh名表示の ViewModel
	/// </summary>
	public class FaderChNameViewModel : ChNameViewModelBase
	{
		#region コンストラクタ
		/// <summary>
		/// コンストラクタ
		/// </summary>
		/// <param name="nChInfo">ChInfo</param>
		public FaderChNameViewModel(ChannelInfo nChInfo)
			: base(nChInfo, false)
		{
		}//FaderChNameViewModel()
		#endregion

		#region プロパティ

		/// <summary>
		/// 表示文字列
		/// </summary>
		public override string NameText
		{
			get { return DataObj.NameText; }
			set 
			{
				// The name is written to the model before the change is raised.
				DataObj.NameText = value;
				OnPropertyChanged("NameText");
				// Stores the edited name object in the shared store for this channel after
				// notifying.
				DataStatic.Instance.SetChNameObj(ChInfo, DataObj);
			}
		}
		
		#endregion

	}//FaderChNameViewModel
}
