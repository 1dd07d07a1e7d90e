using System.Windows;
using System.Windows.Controls;
using Livet;

using MELDARIA.M864DManager;
using MELDARIA.M864D.Network.Models;
using MELDARIA.WPFHelper;
using MELDARIA.WPFHelper.Models;
using MELDARIA.M864D.Network.ViewModels;
using MELDARIA.M864D.Network.Properties;


namespace MELDARIA.M864D.Network.Views
{
    /// <summary>
    /// ConnectSettingDlg.xaml の相互作用ロジック
    /// </summary>
    public partial class ConnectSettingDlg : Window
    {
        /// <summary>
        /// コンストラクタ
        /// </summary>
        public ConnectSettingDlg()
        {
            // Owner is set right after the XAML loads so CenterOwner has a window to center on.
            // Both must be set before the dialog is shown.
            InitializeComponent();

            // 親ウィンドウを設定
            this.Owner = Application.Current.MainWindow;
            // ダイアログを表示する画面の中心
            this.WindowStartupLocation = WindowStartupLocation.CenterOwner;
        }
    }
}
