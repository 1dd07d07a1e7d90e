/*
 * Code-behind that, after InitializeComponent creates the named elements, sets the localized
 * headers of the real-time log and log file tabs and the captions of the save and open buttons.
 */
using System.Windows;
using System.Windows.Controls;
using MELDARIA.WPFHelper;
using MELDARIA.M864D.Data;

namespace MELDARIA.M864D.ConfigCtrl
{
	/// <summary>
	/// MaintenanceSettingView.xaml 的交互逻辑
	/// </summary>
	public partial class MaintenanceSettingView : System.Windows.Controls.UserControl
	{
		public MaintenanceSettingView()
		{
			InitializeComponent();
			this.m_tbRealTime.Header = ConfigCtrl.Properties.Resources.MEINTENANCE_REALTIMELOG;
			this.m_tbLogFile.Header = ConfigCtrl.Properties.Resources.MEINTENANCE_LOGFILE;

			this.m_btnSave.Content = ConfigCtrl.Properties.Resources.MEINTENANCE_BTN_SAVE;
			this.m_btnOpen.Content = ConfigCtrl.Properties.Resources.MEINTENANCE_BTN_OPEN;
		}
	}
}
