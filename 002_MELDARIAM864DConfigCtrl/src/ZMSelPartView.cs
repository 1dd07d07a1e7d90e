/*
 * Code-behind for the ZM select view; it only loads its XAML.
 */
using System.Windows.Controls;

namespace MELDARIA.M864D.ConfigCtrl
{
	// ZMセレクトビュー
	public partial class ZMSelPartView : UserControl
	{
		public ZMSelPartView()
		{
			InitializeComponent();
		}
	}
}
