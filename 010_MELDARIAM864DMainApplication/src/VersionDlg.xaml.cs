using System;
using System.Windows;

using MELDARIA.M864D.Data;
using MELDARIA.WPFHelper;

namespace MELDARIA.M864D.MainApplication
{
    /// <summary>
    /// バージョン情報ダイアログ
    /// アプリケーションのバージョンと、接続中はユニットのファームウェアバージョンを表示する。
    /// ログの保存は未接続時のみ。
    /// </summary>
    public partial class VersionDlg : Window
    {
        private readonly Action _saveLogAction;

        /// <summary>
        /// The dialog doesn't own or alter the save action. It only calls it when the button is
        /// clicked.
        /// </summary>
        public VersionDlg(Action saveLogAction, bool bConnected, bool bHasValidUnit)
        {
            try
            {
                InitializeComponent();

                this._saveLogAction = saveLogAction;
                this.Title = Data.Properties.Resources.PRODUCT_NAME;
                this.m_tbProduct.Text = Data.Properties.Resources.PRODUCT_NAME;
                this.m_tbAppVersion.Text = string.Format("Version {0}", VersionHelper.GetFileVersion().FileVersion);

                if (bConnected)
                {
                    // Only the first entry is shown, and it must hold at least four bytes.
                    byte[] aryVersion = DataDynamic.VersionData.GetFirmVersion()[0];
                    this.m_tbFirmVersion.Text = string.Format("Firmware {0}.{1}.{2}.{3}", aryVersion[0], aryVersion[1], aryVersion[2], aryVersion[3]);
                }
                else
                {
                    this.m_tbFirmVersion.Visibility = Visibility.Collapsed;
                }
                // ユニット接続中にはLogの退避はしない
                this.m_btnSaveLog.IsEnabled = !bConnected;

                // An owner is required for CenterOwner to place the dialog over the main window.
                this.Owner = Application.Current.MainWindow;
                this.WindowStartupLocation = WindowStartupLocation.CenterOwner;
            }
            catch (Exception ex)
            {
                LoggingHelper.ErrorLog(ex);
                throw ex;
            }
        }

        private void m_btnSaveLog_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                // Errors from the save action are logged and the dialog stays open.
                this._saveLogAction();
            }
            catch (Exception ex)
            {
                LoggingHelper.ErrorLog(ex);
            }
        }
    }
}
