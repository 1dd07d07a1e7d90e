using System.Windows;
using System.Windows.Controls;

namespace MELDARIA.M864D.FaderCtrl
{
	/// <summary>
	/// FaderKindMonitorView.xaml の相互作用ロジック
	/// </summary>
	public partial class FaderKindMonitorView : UserControl
	{
		#region 初期化

		/// <summary>
		/// デフォルトコンストラクタ
		/// </summary>
		public FaderKindMonitorView()
		{
			// Loads the XAML; named elements exist only after this call.
			InitializeComponent();
		}
		#endregion


	}//FaderKindMonitorView
}
