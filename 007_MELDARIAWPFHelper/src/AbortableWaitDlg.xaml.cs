/*
 * Shows a message with an abort button in a WPF window; its IsAborted flag starts as true, and
 * clicking the button only closes the window.
 */
using System;
using System.Windows;

namespace MELDARIA.WPFHelper
{
    /// <summary>
    /// AbortableWaitDlg
    /// </summary>
    public partial class AbortableWaitDlg : Window
    {
        #region コンストラクタ

        /// <summary>
        /// コンストラクタ
        /// </summary>
        public AbortableWaitDlg()
        {
            try
            {
                InitializeComponent();
                // Nothing in this class sets IsAborted back to false, so after the window closes
                // it reads true unless a caller changed it.
                IsAborted = true;
                m_btnAbort.Content = Properties.Resources.ABORT_A;
                m_lblMessage.Text = Properties.Resources.MES_FBSAUTOMODE;
            }
            catch (Exception exc)
            {
                LoggingHelper.ErrorLog(exc);
                throw exc;
            }
        }

        #endregion

        #region プロパティ

        /// <summary>
        /// 中断状態
        /// </summary>
        public bool IsAborted
        {
            get;
            set;
        }

        #endregion

        #region イベントハンドラ

        /// <summary>
        /// 中止ボタンクリック
        /// </summary>
        private void m_btnAbort_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                // Close ends the dialog without touching IsAborted, and any failure is logged
                // rather than thrown out of the click handler.
                Close();
            }
            catch (Exception exc)
            {
                LoggingHelper.ErrorLog(exc);
            }
        }

        #endregion
    }
}
