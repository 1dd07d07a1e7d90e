/*
 * Code-behind for the connection-setting dialog, which uses visual states to step between an
 * IP-setting page and a version-check page. It hooks the ConnectSettingViewModel's lifecycle to
 * window load and close. It also listens on whichever Livet ViewModel is the current DataContext,
 * and for a "ShowProgress" transition opens a modeless wait dialog that closes when the wait view
 * model raises a window action.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using Livet;
using Livet.Messaging;
using Livet.Messaging.Windows;

using MELDARIA.M864D.Manager;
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
            InitializeComponent();

            // 親ウィンドウを設定
            this.Owner = Application.Current.MainWindow;
            // ダイアログを表示する画面の中心
            this.WindowStartupLocation = WindowStartupLocation.CenterOwner;

            // Messenger subscriptions follow DataContext changes, so the old view model is
            // detached before the new one is attached.
            this.DataContextChanged += ConnectSettingDlg_DataContextChanged;
            // Both lifecycle handlers cast DataContext directly, so it must be a
            // ConnectSettingViewModel when the window loads and when it closes.
            this.Loaded += (sender, e) => ((ConnectSettingViewModel)this.DataContext).OnLoaded();
            this.Closed += (sender, e) => ((ConnectSettingViewModel)this.DataContext).OnUnloaded();
        }

        /// <summary>
        /// ビューモデルからのメッセージを受け取る
        /// </summary>
        private void ConnectSettingDlg_DataContextChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            ViewModel oldViewModel = e.OldValue as ViewModel;
            if (oldViewModel != null)
            {
                oldViewModel.Messenger.Raised -= OnMessengerRaised;
            }
            ViewModel newViewModel = e.NewValue as ViewModel;
            if (newViewModel != null)
            {
                newViewModel.Messenger.Raised += OnMessengerRaised;
            }
        }

        /// <summary>
        /// "ShowProgress"：処理中ダイアログを表示し、そのビューモデルの"Close"で閉じる
        /// </summary>
        private void OnMessengerRaised(object sender, InteractionMessageRaisedEventArgs e)
        {
            try
            {
                TransitionMessage message = e.Message as TransitionMessage;
                // Only TransitionMessage instances keyed "ShowProgress" are handled; other
                // messages are ignored.
                if (message == null || message.MessageKey != "ShowProgress")
                {
                    return;
                }
                WaitForFinishViewModel waitViewModel = (WaitForFinishViewModel)message.TransitionViewModel;
                WaitForFinishDlg dlg = new WaitForFinishDlg(waitViewModel.Message);
                dlg.Owner = this;

                // The handler is declared as null first so the lambda can refer to itself and
                // unsubscribe when it runs.
                EventHandler<InteractionMessageRaisedEventArgs> onClose = null;
                onClose = (s, a) =>
                {
                    // Any WindowActionMessage from the wait view model closes the progress dialog
                    // and removes this handler, so it runs at most once.
                    if (a.Message is WindowActionMessage)
                    {
                        waitViewModel.Messenger.Raised -= onClose;
                        dlg.Close();
                    }
                };
                waitViewModel.Messenger.Raised += onClose;
                // Show keeps the progress dialog modeless, so this method returns right away while
                // work continues.
                dlg.Show();
            }
            catch (Exception ex)
            {
                // Errors here are logged and swallowed, and no progress dialog appears.
                LoggingHelper.ErrorLog(ex);
            }
        }

        /// <summary>
        /// [戻る]：IP設定ページ
        /// </summary>
        private void backButton_Click(object sender, RoutedEventArgs e)
        {
            // Page changes are pure visual-state switches on LayoutRoot; no transitions are
            // animated.
            VisualStateManager.GoToElementState(this.LayoutRoot, "IPSetting", false);
        }

        /// <summary>
        /// [次へ]：バージョン確認ページ（バージョン取得はコマンドで開始）
        /// </summary>
        private void nextButton_Click(object sender, RoutedEventArgs e)
        {
            VisualStateManager.GoToElementState(this.LayoutRoot, "VersionCheck", false);
        }

        /// <summary>
        /// [完了]：選択したユニットを接続先とする（設定はコマンドで行う）
        /// </summary>
        private void finishButton_Click(object sender, RoutedEventArgs e)
        {
            // Setting DialogResult closes the dialog and returns true to the ShowDialog caller.
            this.DialogResult = true;
        }
    }
}
