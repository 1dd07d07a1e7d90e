/*
 * Builds the preset settings panel. It fills group headers and labels from localized resources,
 * then locks parts of the panel according to state read once at construction. While the device is
 * online, the host group is disabled and an explanatory tooltip is put on the host grid. When user
 * levels are in use and the logged-on level is below the level required for ChangeSafe, the whole
 * grid is disabled and the tooltip is set on the control itself.
 */
using System.Windows.Controls;
using System.Windows.Markup;
using MELDARIA.M864D.Data;
using MELDARIA.WPFHelper;
using System.Windows;

namespace MELDARIA.M864D.ConfigCtrl
{
    /// <summary>
    /// PresetSettingView.xaml の相互作用ロジック
    /// </summary>
    public partial class PresetSettingView : UserControl
    {
        public PresetSettingView()
        {
            this.InitializeComponent();

            this.m_gbMemory.Header = Properties.Resources.PRESET_CONFIG;
            this.m_gbPrimaryReference.Header = Properties.Resources.PRESET_PRIMARYREFERENCE;
            this.m_txtName.Text = Properties.Resources.PRESET_NAME;
            this.m_txtCrossFadeTime.Text = Properties.Resources.PRESET_CROSSFADE;

            this.m_txtName1.Text = Properties.Resources.PRESET_NAME;
            this.m_txtCrossFadeTime1.Text = Properties.Resources.PRESET_CROSSFADE;

            this.m_gbHost.Header = Properties.Resources.PRESET_HOST;
            this.m_txtHostTooltip.Text = Properties.Resources.PRESET_HOSTADDRESS_TOOLTIP;

            // Checked only in the constructor, so a later change in online state does not
            // re-enable or disable the host group here.
            if (DataDynamic.IsOnline)
            {
                this.m_gbHost.IsEnabled = false;

                ToolTip toolTip = new ToolTip();
                toolTip.Content = MELDARIA.M864D.Data.Properties.Resources.MES_ONLINE_DISABLE;
                this.m_gridHost.ToolTip = toolTip;
            }
			// レベル制限
            if (DataStatic.Instance.IsUserLevelOn() && DataStatic.Instance.GetSecurityLevel(SecurityTarget.ChangeSafe) > DataDynamic.UserLogonLevel)
            {
                // The comparison is strict, so a logged-on level equal to the required level keeps
                // the grid enabled.
                this.m_grid.IsEnabled = false;

                ToolTip toolTip = new ToolTip();
                toolTip.Content = MELDARIA.M864D.Data.Properties.Resources.MES_SETTING_DISABLE;
                this.ToolTip = toolTip;
            }
        }
    }   // end of class
}
