/*
 * Modal dialog that edits whether user levels are enabled, the passcode, and four protection
 * levels: grouping, memory store, config and change-safe. The caller sets the public properties
 * before showing it. Window_Loaded copies them into the check box and combo boxes, and OK writes
 * the controls back into the same properties with DialogResult true. Turning user levels on
 * requires a passcode from PasswordSettingDialog. The logged-on level limits what can be changed:
 * below Mid, the enable check box and password button are locked, and Mid and High levels can be
 * neither chosen nor lowered.
 */
using System;
using System.Collections.ObjectModel;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using MELDARIA.M864D.Data;
using MELDARIA.WPFHelper;

namespace MELDARIA.M864D.ConfigCtrl
{
    /// <summary>
    /// SecuritySettingDlg.xaml の相互作用ロジック
    /// </summary>
    public partial class SecuritySettingDlg : Window
    {
        /// <summary>
        /// コンストラクタ
        /// </summary>
        /// <param name="bEnabled"></param>
        public SecuritySettingDlg(bool bEnabled)
        {
            try
            {
                this.InitializeComponent();

                this.Title = Properties.Resources.SecuritySetting; ;
                m_chkEnable.Content = Properties.Resources.EnableUserLevel;
                m_btnPassword.Content = Properties.Resources.PasswordSetting;
                m_gbSecurity.Header = Properties.Resources.RestrictedSettings;
                m_tbGrouping.Text = Properties.Resources.SecurityGrouping;
                m_tbStore.Text = Properties.Resources.SecurityStore;
                m_tbConfig.Text = Properties.Resources.SecurityConfig;
                m_tbChangeSafe.Text = Properties.Resources.SecurityChangeSafe;
                m_btnOK.Content = Data.Properties.Resources.DIALOG_OK;
                m_btnCancel.Content = Data.Properties.Resources.DIALOG_CANCEL;

                // When the caller passes false, the editing controls and OK are disabled, and a
                // tooltip explains why, so the dialog is read-only.
                if (!bEnabled) 
                {

                    m_chkEnable.IsEnabled = false;
                    m_btnPassword.IsEnabled = false;
                    m_gbSecurity.IsEnabled = false;
                    m_btnOK.IsEnabled = false;
                    this.ToolTip = new ToolTip { Content = Data.Properties.Resources.MES_SETTING_DISABLE };
                }

                // Owned by the main window and centred on it.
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
        /// ユーザーレベルが有効かどうか
        /// </summary>
        public bool IsUserLevelOn { get; set; }

        /// <summary>
        /// パスコードデータ
        /// </summary>
        public byte[] PasscodeData { get; set; }

        /// <summary>
        /// 構成保護レベル
        /// </summary>
        public ProtectionLevel Grouping { get; set; }

        /// <summary>
        /// 記憶保護レベル
        /// </summary>
        public ProtectionLevel MemoryStore { get; set; }

        /// <summary>
        /// 設定保護レベル
        /// </summary>
        public ProtectionLevel Config { get; set; }

        /// <summary>
        /// 安全パラメータ変更保護レベル
        /// </summary>
        public ProtectionLevel ChangeSafe { get; set; }

        /// <summary>
        /// ロードされた時のイベント
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
            try
            {
                // 初期化
                this.m_chkEnable.IsChecked = IsUserLevelOn;
                // The password button is shown only while user levels are on, matching the check
                // box state.
                this.m_btnPassword.Visibility = this.IsUserLevelOn ? Visibility.Visible : Visibility.Hidden;

                // コンボボックス内容設定
                this.FillContents(this.m_cmbGrouping, this.Grouping);
                // Each combo box is filled according to both its current level and the logon
                // level, so its item list can differ per setting.
                this.FillContents(this.m_cmbStore, this.MemoryStore);
                this.FillContents(this.m_cmbConfig, this.Config);
                this.FillContents(this.m_cmbChangeSafe, this.ChangeSafe);

                // レベル選択
                this.m_cmbGrouping.SelectedIndex = Convert.ToInt32(this.Grouping);
                // Selection by index relies on the item order in FillContents (Off, Low, Mid,
                // High) matching the numeric values of ProtectionLevel. FillContents always
                // includes Mid and High when the current level is Mid or above, so the index
                // always exists.
                this.m_cmbStore.SelectedIndex = Convert.ToInt32(this.MemoryStore);
                this.m_cmbConfig.SelectedIndex = Convert.ToInt32(this.Config);
                this.m_cmbChangeSafe.SelectedIndex = Convert.ToInt32(this.ChangeSafe);

                // The handlers are attached only after IsChecked has been set from IsUserLevelOn.
                // Initializing the check box therefore does not open the password dialog.
                this.m_chkEnable.Checked += new RoutedEventHandler(m_chkEnable_Checked);
                this.m_chkEnable.Unchecked += new RoutedEventHandler(m_chkEnable_Checked);

                // Below Mid, user levels can be neither switched nor given a new password.
                if (DataDynamic.UserLogonLevel < ProtectionLevel.Mid)
                {
                    this.m_chkEnable.IsEnabled = false;
                    this.m_btnPassword.IsEnabled = false;
                }
            }
            catch (Exception ex)
            {
                LoggingHelper.ErrorLog(ex);
            }
        }

        /// <summary>
        /// ユーザーレベル選択時のイベント
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void m_chkEnable_Checked(object sender, RoutedEventArgs e)
        {
            try
            {

                PasswordSettingDialog dlg;

                // Checking asks for a new passcode. Only an accepted PasswordSettingDialog keeps
                // the box checked and stores its passcode.
                if (this.m_chkEnable.IsChecked == true)
                {
                    dlg = new PasswordSettingDialog();
                    dlg.Owner = this;
                    dlg.ShowDialog();
                    if (dlg.DialogResult == true)
                    {
                        // OKだったら、パスワードボタンを有効にしておく
                        this.m_btnPassword.Visibility = Visibility.Visible;
                        // The new passcode replaces PasscodeData, and OK is enabled even if the
                        // constructor had disabled it.
                        this.PasscodeData = dlg.PasscodeData;
                        this.m_btnOK.IsEnabled = true;
                    }
                    else
                    {
                        // キャンセルだったら、もとに戻す
                        this.m_chkEnable.IsChecked = false;
                        // Resetting IsChecked to false just above raises Unchecked, which runs
                        // this handler again through the else branch. PasscodeData is therefore
                        // replaced and OK enabled after a cancel as well.
                        this.m_btnPassword.Visibility = Visibility.Hidden;
                    }
                }
                else
                {
                    // ユーザーレベルオフ状態なので・・・
                    // パスワードボタンは、非表示に戻す
                    this.m_btnPassword.Visibility = Visibility.Hidden;
                    // Turning user levels off discards the previous passcode by replacing
                    // PasscodeData with a new 16-byte array, and OK is enabled.
                    this.PasscodeData = new byte[16];
                    this.m_btnOK.IsEnabled = true;
                }
            }
            catch (Exception ex)
            {
                LoggingHelper.ErrorLog(ex);
            }
        }

        /// <summary>
        /// パスワード設定ボタンが押された時の処理
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void m_btnPassword_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                PasswordSettingDialog dlg;
                dlg = new PasswordSettingDialog();
                dlg.Owner = this;
                dlg.ShowDialog();
                // A cancelled password dialog leaves PasscodeData and the OK state unchanged.
                if (dlg.DialogResult == true)
                {
                    this.PasscodeData = dlg.PasscodeData;
                    this.m_btnOK.IsEnabled = true;
                }
            }
            catch (Exception ex)
            {
                LoggingHelper.ErrorLog(ex);
            }
        }

        /// <summary>
        /// OKを押した時の動作です
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void m_btnOK_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                // The combo box indexes are cast straight to ProtectionLevel, relying on the same
                // index-to-value order used when loading.
                this.IsUserLevelOn = this.m_chkEnable.IsChecked == true;
                this.Grouping = (ProtectionLevel)this.m_cmbGrouping.SelectedIndex;
                this.MemoryStore = (ProtectionLevel)this.m_cmbStore.SelectedIndex;
                this.Config = (ProtectionLevel)this.m_cmbConfig.SelectedIndex;
                this.ChangeSafe = (ProtectionLevel)this.m_cmbChangeSafe.SelectedIndex;

                // The chosen values are written back to the properties before DialogResult is set,
                // so the caller reads them only after ShowDialog returns true.
                this.DialogResult = true;
                this.Close();
            }
            catch (Exception ex)
            {
                LoggingHelper.ErrorLog(ex);
            }
        }

        /// <summary>
        /// コンボボックスに値を設定
        /// </summary>
        /// <param name="cmbTarget"></param>
        /// <param name="nSelectedLevel"></param>
        private void FillContents(ComboBox cmbTarget, ProtectionLevel nSelectedLevel)
        {
            // 全部入り
            ObservableCollection<ProtectLevel> list = new ObservableCollection<ProtectLevel>();
            // Off and Low are always offered, and Mid and High are added only below. With a logon
            // level of Low and a current level of Low, the box lists two items, so the setting
            // cannot be raised to Mid or High.
            list.Add(new ProtectLevel() { Name = "Off", Detail = Properties.Resources.ProtectOff });
            list.Add(new ProtectLevel() { Name = "Low", Detail = Properties.Resources.ProtectLow });

            // レベル2以上の場合
            if (DataDynamic.UserLogonLevel >= ProtectionLevel.Mid || nSelectedLevel >= ProtectionLevel.Mid)
            {
                // 中と高
                list.Add(new ProtectLevel() { Name = "Mid", Detail = Properties.Resources.ProtectMid });
                // Mid and High appear when the user is logged on at Mid or above, or when the
                // setting is already Mid or above. The second case ensures the current selection
                // exists in the list.
                list.Add(new ProtectLevel() { Name = "High", Detail = Properties.Resources.ProtectHigh });

                // レベル1の状態で、設定項目が変更できなくなるようにする
                if ((DataDynamic.UserLogonLevel < ProtectionLevel.Mid) && (nSelectedLevel >= ProtectionLevel.Mid))
                {
                    // A user below Mid whose setting is already Mid or High sees it but cannot
                    // change it. For example, logon Low with Config High gives four items, index 3
                    // selected, and the combo box disabled.
                    cmbTarget.IsEnabled = false;
                }
            }

            cmbTarget.ItemsSource = (CollectionView)CollectionViewSource.GetDefaultView(list);
            // Keyboard text search in the combo box matches on the Name column (Off, Low, Mid,
            // High).
            TextSearch.SetTextPath(cmbTarget, "Name");
        }
    }
}
