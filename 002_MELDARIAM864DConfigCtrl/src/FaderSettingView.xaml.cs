/*
 * Code-behind for the fader settings view. After loading its layout, it disables the four input
 * and output stack panels and shows the reason in a tooltip, either when the device is online or
 * when user levels are on and the logged-on level is below the required Config security level.
 */
using System.Windows;
using System.Windows.Controls;

using MELDARIA.M864D.Data;
using MELDARIA.MVVMHelper;
using MELDARIA.WPFHelper;

namespace MELDARIA.M864D.ConfigCtrl
{
    /// <summary>
    /// FaderSettingView.xaml の相互作用ロジック
    /// </summary>
    public partial class FaderSettingView : UserControl
    {
        public FaderSettingView()
        {
            // The named panels exist only after InitializeComponent, so the checks come after it.
            InitializeComponent();

            // 一部の機能をオンラインモードの場合、実行させない
            if (DataDynamic.IsOnline)
            {
                this.m_stackMonoInput.IsEnabled = false;
                this.m_stackStereoInput.IsEnabled = false;
                this.m_stackMonoOutput.IsEnabled = false;
                this.m_stackRecOutput.IsEnabled = false;

                // ツールチップ
                ToolTip tip = new ToolTip();
                tip.Content = MELDARIA.M864D.Data.Properties.Resources.MES_ONLINE_DISABLE;
                this.ToolTip = tip;
            }
            else if (DataStatic.Instance.IsUserLevelOn() && (DataStatic.Instance.GetSecurityLevel(SecurityTarget.Config) > DataDynamic.UserLogonLevel))
            {
                this.m_stackMonoInput.IsEnabled = false;
                this.m_stackStereoInput.IsEnabled = false;
                this.m_stackMonoOutput.IsEnabled = false;
                this.m_stackRecOutput.IsEnabled = false;

                // ツールチップ
                ToolTip tip = new ToolTip();
                tip.Content = MELDARIA.M864D.Data.Properties.Resources.MES_SETTING_DISABLE;
                this.ToolTip = tip;
            }
        }
    }
}
