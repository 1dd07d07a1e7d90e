/*
 * Code-behind for the IP-setting dialog: it focuses the first host input, centers the dialog on
 * the main window, and closes with a true result when the bound Livet ViewModel raises a window
 * action while the dialog is visible.
 */
using System.Windows;
using System.Windows.Controls;
using Livet;
using Livet.Messaging.Windows;
using MELDARIA.WPFHelper;
using MELDARIA.WPFHelper.Models;
using MELDARIA.WPFHelper.Properties;
using MELDARIA.M864D.Network.ViewModels;
using MELDARIA.M864D.Network.Models;

namespace MELDARIA.M864D.Network.Views
{
    /// <summary>
    /// IPSettingDlg.xaml の相互作用ロジック
    /// </summary>
    public partial class IPSettingDlg : Window
    {
        /// <summary>
        /// コンストラクタ
        /// </summary>
        public IPSettingDlg()
        {
            InitializeComponent();

            // 初期フォーカスを設定
	        HostInput1.Focus();
            // 親ウィンドウを設定
            this.Owner = Application.Current.MainWindow;
            // ダイアログを表示する画面の中心
            this.WindowStartupLocation = WindowStartupLocation.CenterOwner;

            // ビューモデルの"Close"（OK確定）でダイアログを閉じる
            this.DataContextChanged += (sender, e) =>
            {
                // Only a DataContext that derives from Livet's ViewModel gets a messenger
                // subscription.
                ViewModel viewModel = e.NewValue as ViewModel;
                if (viewModel != null)
                {
                    viewModel.Messenger.Raised += (s, a) =>
                    {
                        // The visibility check avoids setting DialogResult on a window that is no
                        // longer shown, which WPF does not allow.
                        if (a.Message is WindowActionMessage && this.IsVisible)
                        {
                            this.DialogResult = true;
                        }
                    };
                }
            };
        }
    }
}
