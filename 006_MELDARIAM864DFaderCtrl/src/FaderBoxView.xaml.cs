using System.Windows;
using System.Windows.Controls;

namespace MELDARIA.M864D.FaderCtrl
{
	/// <summary>
	/// FaderBoxView.xaml の相互作用ロジック
	/// </summary>
	public partial class FaderBoxView : UserControl
	{
		#region 初期化

		/// <summary>
		/// デフォルトコンストラクタ
		/// </summary>
		public FaderBoxView()
		{
			// Loads the XAML layout before the control is used.
			InitializeComponent();
		}
		#endregion

	}//FaderBoxView
}
