/*
 * Code-behind for the SAFE SET input selection view; it only loads its XAML.
 */
using System.Windows.Controls;

namespace MELDARIA.M864D.ConfigCtrl
{
	// SAFE SET用 入力選択用ビュー
	public partial class SafeSetMonoInputView : UserControl
	{
		public SafeSetMonoInputView()
		{
			InitializeComponent();
		}
	}
}
