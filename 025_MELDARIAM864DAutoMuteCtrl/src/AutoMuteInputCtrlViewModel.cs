using MELDARIA.M864D.Data;
using MELDARIA.MVVMHelper;

namespace MELDARIA.M864D.AutoMuteCtrl
{
	/// <summary>
	/// AutoMute コンテンツの入力切替部（SubViewManager が表示時に選択ステレオ入力を設定する）
	/// </summary>
	public partial class AutoMuteContentsViewModel
	{
		private AutoMuteInputCtrlViewModel _InputCtrlViewModel = new AutoMuteInputCtrlViewModel();
		public AutoMuteInputCtrlViewModel InputCtrlViewModel
		{
			get { return _InputCtrlViewModel; }
		}
	}

	/// <summary>
	/// 入力切替部のビューモデル
	/// </summary>
	public class AutoMuteInputCtrlViewModel : ViewModelBase
	{
		private StereoInputSelectViewModel _InputCtrlViewModel = new StereoInputSelectViewModel();
		public StereoInputSelectViewModel InputCtrlViewModel
		{
			get { return _InputCtrlViewModel; }
		}
	}

	/// <summary>
	/// 選択中のステレオ入力
	/// </summary>
	public class StereoInputSelectViewModel : ViewModelBase
	{
		private StereoInputKind _ActiveSI = StereoInputKind.SI1;
		public StereoInputKind ActiveSI
		{
			get { return _ActiveSI; }
			set
			{
				_ActiveSI = value;
				OnPropertyChanged("ActiveSI");
			}
		}
	}
}
