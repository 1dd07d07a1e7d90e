using System.Windows;
using System.Windows.Controls;
using MELDARIA.MVVMHelper;
using MELDARIA.WPFHelper;

namespace MELDARIA.M864D.FaderCtrl
{
	/// <summary>
	/// FrontFaderCtrlView.xaml の相互作用ロジック
	/// </summary>
	public partial class FrontFaderCtrlView : UserControl
	{
		#region 初期化

		/// <summary>
		/// デフォルトコンストラクタ
		/// </summary>
		public FrontFaderCtrlView()
		{
			// Loads the XAML; bindings and named elements exist only after this.
			InitializeComponent();
		}
		#endregion


	}//FrontFaderCtrlView
}
