/*
 * Code-behind that sets the localized headers of the command, target and parameter tabs. This has
 * to happen after InitializeComponent, which creates those named elements. While online, the
 * command data and target areas are disabled and the whole view gets a tooltip saying why. Any
 * error is logged and rethrown.
 */
using System;
using System.Windows.Controls;
using MELDARIA.M864D.ConfigCtrl.Properties;
using MELDARIA.M864D.Data;
using MELDARIA.WPFHelper;

namespace MELDARIA.M864D.ConfigCtrl
{
	/// <summary>
	/// ExternalCommandSettingView.xaml 的交互逻辑
	/// </summary>
	public partial class ExternalCommandSettingView : UserControl
	{
		public ExternalCommandSettingView()
		{
            try
            {
                InitializeComponent();
                // 设定标题
                this.m_tbCommand.Header = Properties.Resources.EXTCMD_COMMAND;
                this.m_tbTarget.Header = Properties.Resources.EXTCMD_TARGET;
                this.m_tbParameter.Header = Properties.Resources.EXTCMD_PARAMETER;
                if (DataDynamic.IsOnline)
                {
                    this.m_ccCmdData.IsEnabled = false;
                    this.m_ccCmdTarget.IsEnabled = false;
                    this.ToolTip = new ToolTip() { Content = Data.Properties.Resources.MES_ONLINE_DISABLE };
                }
            }
            catch (Exception ex)
            {
                LoggingHelper.ErrorLog(ex);
                throw ex;
            }
		}
	}
}
