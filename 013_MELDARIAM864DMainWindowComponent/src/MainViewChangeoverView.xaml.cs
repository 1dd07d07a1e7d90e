/*
 * Code-behind for the main-view changeover user control; its constructor only loads the
 * XAML-defined layout.
 */
using System.Windows;
using System.Windows.Controls;

namespace MELDARIA.M864D.MainWindowComponents
{
	/// <summary>
	/// MainViewChangeoverView.xaml の相互作用ロジック
	/// </summary>
	public partial class MainViewChangeoverView : UserControl
	{
		public MainViewChangeoverView()
		{
			InitializeComponent();
		}
	}
}
