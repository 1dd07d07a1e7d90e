using System.Windows;
using System.Windows.Controls;

namespace MELDARIA.M864D.FaderCtrl
{
	/// <summary>
	/// FaderGainIndicatorView.xaml の相互作用ロジック
	/// </summary>
	public partial class FaderGainIndicatorView : UserControl
	{
		#region 初期化

		/// <summary>
		/// デフォルトコンストラクタ
		/// </summary>
		public FaderGainIndicatorView()
		{
			// Loads the XAML; named elements are unusable before this call.
			InitializeComponent();
		}

		#endregion

	}//FaderGainIndicatorView
}
