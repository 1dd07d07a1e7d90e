/*
 * Code-behind for the primary preset settings view; it only loads its XAML.
 */
using System.Windows.Controls;

namespace MELDARIA.M864D.ConfigCtrl
{
	//<!-- プライマリープリセット設定ビュー -->
	public partial class PrimaryPresetSettingView : UserControl
	{
		public PrimaryPresetSettingView()
		{
			InitializeComponent();
		}
	}
}
