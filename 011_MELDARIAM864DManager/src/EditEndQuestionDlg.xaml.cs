/*
 * Asks the user how to end editing and records the answer for the caller. The constructor centres
 * the window on the main window, fills in its texts and button captions, and hides the store
 * button when asked to. ResultEditEnd starts as Cancel, and the click handler replaces it when a
 * store, no-care or trash button is pressed.
 */
using System;
using System.Windows;
using System.Windows.Controls;

using MELDARIA.M864D.Data;
using MELDARIA.WPFHelper;
using Resources_Dat = MELDARIA.M864D.Data.Properties.Resources;

namespace MELDARIA.M864D.Manager
{
    /// <summary>
    /// 編集終了　問合わせ画面
    /// </summary>
    public partial class EditEndQuestionDlg : Window
    {
        /// <summary>
        /// コンストラクタ
        /// </summary>
        public EditEndQuestionDlg(bool bIsDisabledStore)
        {
            try
            {
                InitializeComponent();

                Owner = Application.Current.MainWindow;
                WindowStartupLocation = WindowStartupLocation.CenterOwner;

                // Title, message and captions all come from the data project's resources.
                Title = Resources_Dat.EDITEND_DISCONNECT;

                string changeMessage = Resources_Dat.DOC_MES_DATAEDITING + "\n" + Resources_Dat.EDITEND_CLICK;
                this.m_txtLabel.Text = changeMessage;

                // The current memory number is formatted into the store and trash captions through
                // their resource format strings.
                this.m_btnStore.Content = String.Format(Resources_Dat.EDITEND_STORE, DataStatic.CurrentMemoryNo);
                this.m_btnNoCare.Content = Resources_Dat.EDITEND_NOCARE;
                this.m_btnTrash.Content = String.Format(Resources_Dat.EDITEND_TRASH, DataStatic.CurrentMemoryNo);
                this.m_btnCancel.Content = Resources_Dat.DIALOG_CANCEL;
                // When storing is disabled the store button is collapsed, so it takes no space in
                // the layout and cannot be clicked.
                if (bIsDisabledStore)
                {
                    this.m_btnStore.Visibility = Visibility.Collapsed;
                }
                // Default answer, kept if the dialog is closed without pressing an answer button.
                this.ResultEditEnd = EditEndResult.Cancel;
            }
            catch (Exception ex)
            {
                LoggingHelper.ErrorLog(ex);
                throw ex;
            }
        }
        /// <summary>
        /// 編集終了結果
        /// </summary>
        public EditEndResult ResultEditEnd { get; private set; }
        /// <summary>
        /// ボタン　クリック時
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void ButtonBase_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                // Uses OriginalSource, so sources that are not buttons are ignored.
                Button btn = e.OriginalSource as Button;
                if (btn != null)
                {
                    if (btn == this.m_btnCancel)
                    {
                        // The cancel button leaves ResultEditEnd at its current value and reports
                        // false.
                        DialogResult = false;
                    }
                    else
                    {
                        // A button that matches none of the checks below still reports true, with
                        // the result left at Cancel.
                        EditEndResult result = EditEndResult.Cancel;
                        if (btn == this.m_btnNoCare)
                        {
                            result = EditEndResult.Nocare;
                        }
                        else if (btn == this.m_btnStore)
                        {
                            result = EditEndResult.Store;
                        }
                        else if (btn == this.m_btnTrash)
                        {
                            result = EditEndResult.Trash;
                        }
                        this.ResultEditEnd = result;
                        // WPF allows DialogResult only on a window shown with ShowDialog; on any
                        // other window the exception is caught and logged below.
                        DialogResult = true;

                        Close();
                    }
                }
            }
            catch (Exception ex)
            {
                // Errors are only logged here, so the dialog stays open.
                LoggingHelper.ErrorLog(ex);
            }
        }
    }
}
