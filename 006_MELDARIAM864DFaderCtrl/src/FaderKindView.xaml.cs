using System.Windows;
using System.Windows.Controls;
using MELDARIA.MVVMHelper;
using MELDARIA.WPFHelper;

namespace MELDARIA.M864D.FaderCtrl
{
	/// <summary>
	/// FaderKindView.xaml の相互作用ロジック
	/// </summary>
	public partial class FaderKindView : UserControl
	{
		#region 初期化

		/// <summary>
		/// デフォルトコンストラクタ
		/// </summary>
		public FaderKindView()
		{
			// Loads the XAML layout; must stay the first constructor step.
			InitializeComponent();
		}
		#endregion


	}//FaderKindView
}
