/*
 * Modal logon dialog that stays disabled until the typed password matches a stored passcode. The
 * caller supplies the expected bytes in PasscodeData before showing the dialog. Each change to the
 * password box derives a passcode through PasswordSettingDialog.GetPasscode and compares it with
 * those bytes, enabling OK only on a match. OK closes the dialog with DialogResult true.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Security.Cryptography;
using MELDARIA.M864D.Data;
using MELDARIA.WPFHelper;

namespace MELDARIA.M864D.ConfigCtrl
{
    /// <summary>
    /// LogonDialog.xaml の相互作用ロジック
    /// </summary>
    public partial class LogonDialog : Window
    {
        public LogonDialog()
        {
            try
            {
                this.InitializeComponent();

                this.Title = Properties.Resources.AdministratorLogon;
                m_tbMessage.Text = Properties.Resources.PasswordEnter;
                m_tbPassword.Text = Properties.Resources.Password;
                m_btnOK.Content = Data.Properties.Resources.DIALOG_OK;
                m_btnCancel.Content = Data.Properties.Resources.DIALOG_CANCEL;

                // The dialog is owned by the main window and centred on it, so it opens over the
                // application.
                this.Owner = Application.Current.MainWindow;
                this.WindowStartupLocation = WindowStartupLocation.CenterOwner;
            }
            catch (Exception ex)
            {
                LoggingHelper.ErrorLog(ex);
                throw ex;
            }
        }

        /// <summary>
        /// パスコードデータ
        /// </summary>
        public byte[] PasscodeData { get; set; }

        /// <summary>
        /// パスワードが変化したときに呼ばれる
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void m_edtPassword_PasswordChanged(object sender, RoutedEventArgs e)
        {
            // OK starts out disabled on every change and is re-enabled only when the check below
            // succeeds. Editing a matching password into a non-matching one therefore disables it
            // again.
            bool bOk = false;

            try
            {
                // Passwords shorter than 4 characters are never compared, so OK stays disabled for
                // them.
                if (this.m_edtPassword.Password.Length >= 4)
                {
                    // ハッシュ値を計算
                    byte[] passData = PasswordSettingDialog.GetPasscode(this.m_edtPassword);
                    // The derived passcode must equal PasscodeData under
                    // PasswordSettingDialog.CollectionComp. If PasscodeData has not been set by
                    // the caller, the outcome depends on how CollectionComp treats null.
                    if (PasswordSettingDialog.CollectionComp(passData, PasscodeData))
                    {
                        bOk = true;
                    }
                }

                // Any exception during derivation or comparison is logged, and this assignment is
                // skipped, leaving OK in its previous state.
                this.m_btnOK.IsEnabled = bOk;
            }
            catch (Exception ex)
            {
                LoggingHelper.ErrorLog(ex);
            }
        }

        /// <summary>
        /// OKボタンが押されたときの処理
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void m_btnOK_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                // Setting DialogResult is what lets the caller's ShowDialog return true; the
                // dialog is then closed.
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
