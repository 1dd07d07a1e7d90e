/*
 * Code-behind that, once the XAML is loaded, disables the main grid and shows an explanatory
 * tooltip. This happens only when user levels are on and the configuration security level is above
 * the logon level.
 */
using System.Windows.Controls;
using MELDARIA.M864D.Data;
using MELDARIA.WPFHelper;

namespace MELDARIA.M864D.ConfigCtrl
{
    /// <summary>
    /// UnitNameSettingView.xaml 的交互逻辑
    /// </summary>
	public partial class UnitNameSettingView : UserControl
    {
        public UnitNameSettingView()
        {
            InitializeComponent();

            // Check if view is enabled
            if (DataStatic.Instance.IsUserLevelOn())
            {
                // For example, required 2 with logon 1 disables the grid, while equal levels leave
                // it enabled.
                if (DataStatic.Instance.GetSecurityLevel(SecurityTarget.Config) > DataDynamic.UserLogonLevel)
                {
                    this.m_grid.IsEnabled = false;
                    this.ToolTip = new ToolTip() { Content = Data.Properties.Resources.MES_SETTING_DISABLE };
                }
            }
        }
    }
}
