/*
 * Code-behind for the preset memory extension control; its constructor only loads the XAML layout
 * and adds no logic.
 */
using System.Windows;
using System.Windows.Controls;
using MELDARIA.WPFHelper;
using MELDARIA.MVVMHelper;

namespace MELDARIA.M864D.MainWindowComponents
{
	/// <summary>
	/// PresetMemoryExtensionView.xaml の相互作用ロジック
	/// </summary>
	public partial class PresetMemoryExtensionView : UserControl
	{
		public PresetMemoryExtensionView()
		{
			InitializeComponent();
		}
	}
}
