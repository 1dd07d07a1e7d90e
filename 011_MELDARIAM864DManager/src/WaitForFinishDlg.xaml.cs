/*
 * Shows a wait message over the main window until the caller closes it or, when built with a
 * timeout, until a timer closes it. Only the two-argument constructor hooks Loaded and Closed. On
 * load a TimerHelper timer with id 1 is started with the stored timeout. When it fires, the
 * handler stops that timer, sets IsTimeout and closes the window. Closing by any route triggers
 * the Closed handler, which stops the timer if it is still held.
 */
using System;
using System.Windows;
using System.Windows.Threading;

using MELDARIA.WPFHelper;

namespace MELDARIA.M864D.Manager
{
    /// <summary>
    /// 完了待ち画面
    /// </summary>
    public partial class WaitForFinishDlg : Window
    {
        /// <summary>
        /// ダイアログ待ち時間計測用タイマー
        /// </summary>
        private TimerHelper m_thWait = null;
        /// <summary>
        /// タイムアウト可能時間（秒）
        /// </summary>
        private int m_nWaitTimeout = 0;
        /// <summary>
        /// コンストラクタ
        /// </summary>
        public WaitForFinishDlg(string sMessage)
        {
            try
            {
                InitializeComponent();

                // The one-argument form starts no timer, so the dialog stays open until the caller
                // closes it and IsTimeout stays false.
                this.m_lblMessage.Text = sMessage;

                Owner = Application.Current.MainWindow;
                WindowStartupLocation = WindowStartupLocation.CenterOwner;
            }
            catch (Exception ex)
            {
                LoggingHelper.ErrorLog(ex);
                throw ex;
            }
        }
        /// <summary>
        /// コンストラクタ
        /// </summary>
        public WaitForFinishDlg(string sMessage, int nWaitTimeout)
        {
            try
            {
                InitializeComponent();

                this.m_lblMessage.Text = sMessage;
                // イベント
                this.Loaded += new RoutedEventHandler(WaitForFinish_Loaded);
                this.Closed += new EventHandler(WaitForFinish_Closed);

                this.m_nWaitTimeout = nWaitTimeout;
                // This form sets the owner but does not set CenterOwner.
                Owner = Application.Current.MainWindow;
            }
            catch (Exception ex)
            {
                LoggingHelper.ErrorLog(ex);
                throw ex;
            }
        }
        /// <summary>
        /// タイムアウトしたかどうか
        /// </summary>
        public Boolean IsTimeout { get; private set; }
        //------------------------------------------------------------------------------------------------
        // メソッド
        //------------------------------------------------------------------------------------------------
        /// <summary>
        /// 完了待ち画面　ロード時
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void WaitForFinish_Loaded(object sender, RoutedEventArgs e)
        {
            try
            {
                // タイム確認
                this.m_thWait = new TimerHelper();
                if(m_thWait != null)
                {
                    // The id 1 given here is the same id used by Start and by Stop in the Closed
                    // handler.
                    this.m_thWait.RegisterTimer(1, new EventHandler(OnWaitTimeout));
                    // The timeout given to the constructor goes to the timer here, with id 1.
                    this.m_thWait.Start(1, m_nWaitTimeout);
                }
            }
            catch (Exception ex)
            {
                LoggingHelper.ErrorLog(ex);
            }
        }
        /// <summary>
        /// 完了待ち画面　クローズ時
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void WaitForFinish_Closed(object sender, EventArgs e)
        {
            try
            {
                // タイム停止
                if (this.m_thWait != null)
                {
                    // A close before the timeout stops timer 1 here, so OnWaitTimeout is not
                    // called later and IsTimeout stays false.
                    this.m_thWait.Stop(1);
                    this.m_thWait = null;
                }
            }
            catch (Exception ex)
            {
                LoggingHelper.ErrorLog(ex);
            }
        }
        /// <summary>
        /// ダイアログタイムアウト時
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void OnWaitTimeout(object sender, EventArgs e)
        {
            try
            {
                // The timer is found through the sender's Tag.
                DispatcherTimer dt = sender as DispatcherTimer;
                if (dt != null)
                {
                    this.m_thWait.Stop(dt.Tag);
                }

                // Cleared before Close so the Closed handler, which runs during Close, does not
                // stop the timer again.
                this.m_thWait = null;
                // Set before Close so the caller sees IsTimeout as true once the dialog returns.
                this.IsTimeout = true;
                Close();
            }
            catch (Exception ex)
            {
                LoggingHelper.ErrorLog(ex);
            }
        }
    }
}
