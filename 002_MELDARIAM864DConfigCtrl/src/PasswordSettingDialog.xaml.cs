/*
 * Collects a new passcode in a modal dialog that is owned by the application's main window, and
 * turns it into a 16-byte key. Each password change re-derives a key from both boxes with PBKDF2.
 * OK is enabled only when both entries have at least four characters and their derived bytes
 * match. OK derives the first box once more, stores the bytes in PasscodeData and closes with a
 * true dialog result. In this class PasscodeData is assigned only by the OK handler, so callers
 * should read it only after a true result.
 */
using System;
using System.Security.Cryptography;
using System.Text;
using System.Windows;
using System.Windows.Controls;
using MELDARIA.WPFHelper;
using System.Collections;
using MELDARIA.M864D.Data;

namespace MELDARIA.M864D.ConfigCtrl
{
    /// <summary>
    /// PasswordSettingDialog.xaml の相互作用ロジック
    /// </summary>
    public partial class PasswordSettingDialog : Window
    {
        #region Field

        #endregion

        #region Constructor
        public PasswordSettingDialog()
        {
            // Errors while setting the localized captions or the owner are logged and swallowed,
            // so the window is still constructed and returned.
            try
            {
                this.InitializeComponent();
                this.Title = Properties.Resources.PasswordSetting;
                this.m_tbMessage.Text = Properties.Resources.PasswordSize;
                this.m_tbPassword.Text = Properties.Resources.Password;
                this.m_tbPassword2.Text = Properties.Resources.PasswordConfirm;
                this.m_btnOK.Content = MELDARIA.M864D.Data.Properties.Resources.DIALOG_OK;
                this.m_btnCancel.Content = MELDARIA.M864D.Data.Properties.Resources.DIALOG_CANCEL;


                // Owner has to be set before the window is shown so that CenterOwner can place it
                // over the main window.
                this.Owner = Application.Current.MainWindow;
                this.WindowStartupLocation = WindowStartupLocation.CenterOwner;
            }
            catch (Exception ex)
            {
                LoggingHelper.ErrorLog(ex);
            }
        }
        #endregion // end of Constructor

        /// <summary>
        /// Stays null until OK is clicked; it then holds exactly 16 bytes copied from a fresh
        /// derivation.
        /// </summary>
        public Byte[] PasscodeData { get; set; }

        #region Event Handler-

        #region Control Event

        /// <summary>
        /// Reads both boxes whichever one changed. For example, "abcd" and "abcd" give equal keys
        /// and enable OK, while "abc" in either box disables OK without deriving anything.
        /// </summary>
        private void m_edtPassword_PasswordChanged(object sender, RoutedEventArgs e)
        {
            Boolean bOk = false;
            try
            {
                // The length checks come first, so the costly key derivation runs only once both
                // entries have at least four characters.
                if (this.m_edtPassword.Password.Length >= 4 && this.m_edtPassword2.Password.Length >= 4)
                {
                    Byte[] aryPass1 = GetPasscode(this.m_edtPassword);
                    Byte[] aryPass2 = GetPasscode(this.m_edtPassword2);

                    // Comparing derived keys works like comparing the passwords, because both
                    // derivations use the same fixed salt; equal passwords always yield equal
                    // bytes.
                    if (CollectionComp(aryPass1, aryPass2))
                    {
                        bOk = true;
                    }
                }
                // Assigned on every normal path, including a mismatch, so OK turns off again as
                // soon as the two entries stop matching.
                this.m_btnOK.IsEnabled = bOk;
            }
            catch (Exception ex)
            {
                LoggingHelper.ErrorLog(ex);
            }
        }

        private void m_btnOK_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                this.PasscodeData = new Byte[16];
                // GetPasscode always returns 16 bytes, so this copy fills the whole new array.
                Array.Copy(GetPasscode(m_edtPassword), this.PasscodeData, 16);

                // The true DialogResult is what ShowDialog hands back, and it tells the caller
                // that PasscodeData is valid.
                this.DialogResult = true;
                this.Close();
            }
            catch (Exception ex)
            {
                LoggingHelper.ErrorLog(ex);
            }
        }

        #endregion
        #endregion

        #region Public Method
        #endregion

        #region Private Method
        /// <summary>
        /// パスワードを取得する
        /// </summary>
        /// <param name="pbox"></param>
        /// <returns></returns>
        public static Byte[] GetPasscode(PasswordBox pbox)
        {
            // Derives 16 bytes from the box's password with Rfc2898DeriveBytes (PBKDF2), using a
            // fixed ASCII salt and the library's default iteration count, so the same password
            // always gives the same key.
            Byte[] salt = Encoding.ASCII.GetBytes("SALT_PLACEHOLDER");
            try
            {
                Rfc2898DeriveBytes db = new Rfc2898DeriveBytes(pbox.Password, salt);

                return db.GetBytes(16);
            }
            finally
            {
                // Encoding.GetBytes returns a new array on each call; the finally block zeroes it
                // whether or not derivation succeeded.
                if (salt != null)
                {
                    ClearBytes(salt);
                }
            }
        }

        /// <summary>
        /// 2 つのシーケンス要素が等しいかどうかを判断する
        /// </summary>
        /// <returns></returns>
        public static Boolean CollectionComp(IEnumerable enumerable1, IEnumerable enumerable2)
        {
            // Walks both sequences in lockstep. It returns false on the first unequal pair or when
            // the second runs out early; the final MoveNext catches a longer second sequence. For
            // example, {1,2} against {1,2,3} leaves the loop after two matches and then returns
            // false.
            IEnumerator e1 = enumerable1.GetEnumerator();
            IEnumerator e2 = enumerable2.GetEnumerator();
            while (e1.MoveNext())
            {
                if (!e2.MoveNext())
                {
                    return false;
                }
                Object obj1 = e1.Current;
                Object obj2 = e2.Current;
                // Equals on boxed bytes compares values, not references; a null element in the
                // first sequence would throw here.
                if (!obj1.Equals(obj2))
                {
                    return false;
                }
            }
            return !e2.MoveNext();
        }
        /// <summary>
        /// ByteコレクションをClear
        /// </summary>
        /// <param name="aryBuffer"></param>
        private static void ClearBytes(Byte[] aryBuffer)
        {
            // Overwrites the array in place, so every holder of the reference sees zeros; a null
            // array is ignored.
            if (aryBuffer != null)
            {
                for (int i = 0; i < aryBuffer.Length; ++i)
                {
                    aryBuffer[i] = 0;
                }
            }
        }
        #endregion
    } // end of class
}
