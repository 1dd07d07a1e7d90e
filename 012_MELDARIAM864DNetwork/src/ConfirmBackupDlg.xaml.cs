/*
 * Modal choice dialog with update, backup and cancel buttons whose text comes from string
 * resources. The update and backup handlers set ResultAction and DialogResult true, then close.
 * The window is centred on the application's main window.
 */
using System;
using System.Windows;
using MELDARIA.WPFHelper;
using MELDARIA.M864D.Network.Properties;

namespace MELDARIA.M864D.Network
{
	/// <summary>
	/// ConfirmBackupDlg.xaml の相互作用ロジック
	/// </summary>
	public partial class ConfirmBackupDlg : Window
	{
        public enum ResultActionType { Cancel, Update, Backup }

        #region コンストラクタ/デストラクタ

        public ConfirmBackupDlg()
		{
			try
			{
				this.InitializeComponent();
                this.Title = Properties.Resources.BU_CONFIRM;
                this.m_tbText.Text = Properties.Resources.BU_TEXT;
                this.m_btnUpdate.Content = Properties.Resources.BU_FIRMWARE_A;
                this.m_btnBackup.Content = Properties.Resources.BU_BACKUPDATA_A;
                this.m_btnCancel.Content = Properties.Resources.CANCEL;

                // Preset so that any close not made through the update or backup handler reports
                // Cancel.
                this.ResultAction = ResultActionType.Cancel;
                // CenterOwner on the next line positions the dialog relative to this owner.
                this.Owner = System.Windows.Application.Current.MainWindow;
                this.WindowStartupLocation = System.Windows.WindowStartupLocation.CenterOwner;
            }
            catch (Exception ex)
			{
				// Constructor failures are logged and rethrown, so the caller gets the exception
				// and no dialog.
				LoggingHelper.ErrorLog(ex);
				throw ex;
			}
		}
        #endregion

        public ResultActionType ResultAction { get; private set; }

		/// <summary>
		/// 処理選択：[ファームウェアアップデート]ボタンイベント
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		private void m_btnUpdate_Click(object sender, RoutedEventArgs e)
		{
			try
			{
				this.ResultAction = ResultActionType.Update;
                // ResultAction is set before DialogResult so the caller can read it once
                // ShowDialog returns true. If the window was not opened with ShowDialog, setting
                // DialogResult throws, the catch logs it, and the window stays open.
                this.DialogResult = true;
                this.Close();
            }
            catch (Exception ex)
			{
				// Logged and swallowed so a failing click does not reach the dispatcher.
				LoggingHelper.ErrorLog(ex);
			}
		}
		/// <summary>
		/// 処理選択：[バックアップ／リストア]ボタンイベント
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		private void m_btnBackup_Click(object sender, RoutedEventArgs e)
		{
			try
			{
                this.ResultAction = ResultActionType.Backup;
                this.DialogResult = true;
                this.Close();
            }
            catch (Exception ex)
			{
				LoggingHelper.ErrorLog(ex);
			}
		}
	}
}
