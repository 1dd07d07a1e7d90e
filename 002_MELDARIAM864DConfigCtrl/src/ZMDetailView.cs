/*
 * Code-behind for the ZM detail view; it only loads its XAML.
 */
using System.Windows.Controls;

namespace MELDARIA.M864D.ConfigCtrl
{
	// ZM詳細ビュー
	public partial class ZMDetailView : UserControl
	{
		public ZMDetailView()
		{
			InitializeComponent();
		}
	}
}
