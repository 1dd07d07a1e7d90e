/*
 * Code-behind that disables the item's context menu while online; the check runs only once, at
 * construction.
 */
using System.Windows;
using System.Windows.Controls;
using MELDARIA.M864D.Data;

namespace MELDARIA.M864D.ConfigCtrl
{
	/// <summary>
	/// Interaction logic for ZMSelItemView.xaml
	/// </summary>
	public partial class ZMSelItemView : UserControl
	{
		public ZMSelItemView()
		{
			InitializeComponent();

			// 20110324 根据实机调试结果，为搬送终了时禁止通信，修改为为搬送终了时禁止使用右键菜单
			if (DataDynamic.IsOnline)
			{
				this.m_cntMenu.IsEnabled = false;
			}
		}
	}
}
