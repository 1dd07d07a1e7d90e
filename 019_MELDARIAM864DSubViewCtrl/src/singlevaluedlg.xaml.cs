/*
 * A single integer input dialog and the abstract view model base behind it. The window centres on
 * the main window, selects and focuses the text box once rendered, and closes with DialogResult
 * true on OK. The view model holds the typed text. The OK command's can-execute check parses that
 * text as an int and records or clears an error on SingleValueString, enabling OK only when no
 * error is reported. Executing OK reparses the text, runs the subclass check GetValidateMessage,
 * and passes the value it produces to SetValidateValue. Subclasses supply the bound strings and
 * the range rules.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Threading;
using System.CodeDom;
using MELDARIA.WPFHelper;
using MELDARIA.MVVMHelper;

namespace MELDARIA.M864D.SubViewCtrl
{
    /// <summary>
    /// シングルバリューダイアログ.
    /// </summary>
    public partial class SingleValueDlg : Window
    {
        /// <summary>
        /// SingleValueDlg ウィンドウ生成する.
        /// </summary>
        /// <param name="vm">SingleValueDlgViewModelBase</param>
        public SingleValueDlg(DataViewModelBase vm)
        {
            try
            {
                InitializeComponent();

                Owner = Application.Current.MainWindow;
                WindowStartupLocation = WindowStartupLocation.CenterOwner;

                // ViewModel セット
                this.DataContext = vm;

                // ContentRendered fires after the first render, when the text box exists and can
                // take focus.
                this.ContentRendered += SingleValueDlg_ContentRendered;
            }
            catch (Exception ex)
            {
                LoggingHelper.ErrorLog(ex);
                throw ex;
            }
        }

        /// <summary>
        /// レンダリング完了したら TextBox の文字列を選択する.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void SingleValueDlg_ContentRendered(object sender, EventArgs e)
        {
            try
            {
                // Selecting all the text first means typing replaces the whole current value.
                m_txtValue.SelectAll();
                m_txtValue.Focus();
            }
            catch (Exception ex)
            {
                LoggingHelper.ErrorLog(ex);
            }
        }

        /// <summary>
        /// OKボタン.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void OKButton_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                // Setting DialogResult on a window opened with ShowDialog already closes it.
                this.DialogResult = true;
            }
            catch (OverflowException) { }
            catch (FormatException) { }
            catch (ArgumentException) { }
            catch (Exception ex)
            {
                LoggingHelper.ErrorLog(ex);
            }
            finally
            {
                // Close runs in every case, including when setting DialogResult threw.
                this.Close();
            }
        }

        /// <summary>
        /// Window の MouseLeftbutttonDown イベント.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void NoneStyleWindow_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            try
            {
                DragMove();
            }
            catch (Exception ex)
            {
                LoggingHelper.ErrorLog(ex);
            }
        }
    }

    /// <summary>
    /// 入力ダイアログの ViewModel
    /// 
    /// 整数値入力ダイアログ用に用意する
    /// </summary>
    public abstract class SingleValueDlgViewModelBase : ErrorCheckDataViewModelBase
    {
        /// <summary>
        /// Built lazily by OKCmd; SingleValueString also reads OKCmd, so the command exists from
        /// the first value set.
        /// </summary>
        private DelegateCommand _OKCommand;

        #region 抽象メソッド

        /// <summary>
        /// 最大値.
        /// </summary>
        public abstract string MaxValueString { get; }
        /// <summary>
        /// 最小値.
        /// </summary>
        public abstract string MinValueString { get; }
        /// <summary>
        /// エラーメッセージを取得する.
        /// </summary>
        /// <returns>エラーメッセージ</returns>
        protected abstract string GetValidateMessage(int nValue, out int nValidateValue);
        /// <summary>
        /// Receives the value that GetValidateMessage produced, whether or not that check returned
        /// an error message.
        /// </summary>
        protected abstract void SetValidateValue(int nValidateValue);

        #endregion
        /// <summary>
        /// 入力文字列
        /// </summary>
        private string _strValue = string.Empty;

        /// <summary>
        /// This constructor sets none of the strings, so ValueName and UnitString stay null and the
        /// input starts empty.
        /// </summary>
        protected SingleValueDlgViewModelBase(ErrorCheckDataModelBase objData)
            : base(objData)
        {
        }

        /// <summary>
        /// コンストラクタ
        /// </summary>
        /// <param name="objData">COde002DataObj</param>
        /// <param name="strSingleValue">入力文字列</param>
        /// <param name="strValueName">値の名前</param>
        /// <param name="strUnit">単位</param>
        public SingleValueDlgViewModelBase(ErrorCheckDataModelBase objData, string strSingleValue, string strValueName, string strUnit)
            : base(objData)
        {
            try
            {
                // Setting the text here already runs validation, so an empty initial value starts
                // the dialog with the empty-input error and OK disabled.
                this.SingleValueString = strSingleValue;
                this.ValueName = strValueName;
                this.UnitString = strUnit;
            }
            catch (Exception ex)
            {
                LoggingHelper.ErrorLog(ex);
                // Rethrown after logging, so a failed construction reaches the caller.
                throw ex;
            }
        }
        /// <summary>
        /// 値の名前.
        /// </summary>
        public string ValueName { get; protected set; }
        /// <summary>
        /// 単位.
        /// </summary>
        public string UnitString { get; protected set; }
        /// <summary>
        /// ダイアログタイトル.
        /// </summary>
        public virtual string DlgTitleString { get { return ValueName; } }
        /// <summary>
        /// ダイアログラベル.
        /// </summary>
        public virtual string LabelTitleString { get { return ValueName + " (" + UnitString + ")"; } }

        /// <summary>
        /// 入力文字列プロパティ
        /// </summary>
        public string SingleValueString
        {
            get { return _strValue; }
            set
            {
                // There is no equality check, so every assignment notifies and revalidates, even
                // with the same text.
                _strValue = value;
                this.OnPropertyChanged("SingleValueString");
                // The command's predicate is CanOKExecute, so the error state on SingleValueString
                // is refreshed on every edit.
                this.OKCmd.CanExecute();
            }
        }
        /// <summary>
        /// "Max値"
        /// </summary>
        public string MaxTitleString { get { return MELDARIA.M864D.Data.Properties.Resources.DIALOG_MAXVALUE_TITLE; } }
        /// <summary>
        /// "Min値"
        /// </summary>
        public string MinTitleString { get { return MELDARIA.M864D.Data.Properties.Resources.DIALOG_MINVALUE_TITLE; } }
        /// <summary>
        /// "OK"
        /// </summary>
        public string OKString { get { return MELDARIA.M864D.Data.Properties.Resources.DIALOG_OK; } }
        /// <summary>
        /// "キャンセル"
        /// </summary>
        public string CancelString { get { return MELDARIA.M864D.Data.Properties.Resources.DIALOG_CANCEL; } }

        /// <summary>
        /// OK ボタンの Command プロパティ.
        /// </summary>
        public DelegateCommand OKCmd
        {
            get
            {
                if (_OKCommand == null)
                {
                    _OKCommand = new DelegateCommand(OKExecute, CanOKExecute);
                }
                return _OKCommand;
            }
        }

        /// <summary>
        ///  入力値のチェックと変換を行う
        /// </summary>
        /// <param name="nValue"></param>
        /// <returns>エラー</returns>
        protected virtual string ValidateStringValue(out int nValue)
        {
            // Stays -1 only for empty input; a failed TryParse below sets the value to 0.
            nValue = -1;

            string strMessage = null;

            // Both null and the empty string take this branch.
            if (string.IsNullOrEmpty(_strValue))
            {
                strMessage = "値が入力されていません。";
                return strMessage;
            }

            // TryParse allows surrounding whitespace and a leading sign, so " 42 " gives 42 with
            // no message. Text such as "12a", or digits beyond Int32 range, fail here with the
            // same message.
            if (int.TryParse(_strValue, out nValue) == false)
            {
                strMessage = "有効な値が入力されていません。";
                return strMessage;
            }

            // A null message means the text parsed cleanly.
            return strMessage;
        }

        /// <summary>
        /// OK ボタンが押された
        /// </summary>
        protected void OKExecute()
        {
            int nValue;
            // The text is parsed again because it may have changed since the last can-execute
            // check.
            string objMsg = ValidateStringValue(out nValue);
            if (string.IsNullOrEmpty(objMsg) == true)
            {
                int nValidateValue;
                // 不正値のチェック
                objMsg = GetValidateMessage(nValue, out nValidateValue);

                if (string.IsNullOrEmpty(objMsg))
                {
                    // 正常値の登録
                    ClearError("SingleValueString");
                }
                else
                {
                    // エラー情報登録
                    SetError("SingleValueString", objMsg);
                }
                // Called whether the range check passed or failed.
                SetValidateValue(nValidateValue);
            }
        }

        /// <summary>
        /// OK が押せるかどうかを判定する.
        /// </summary>
        /// <returns>判定結果</returns>
        protected bool CanOKExecute()
        {
            // The parse check is run for its side effect too: it sets or clears the
            // SingleValueString error before the result is read.
            int nValue;
            string objMsg = ValidateStringValue(out nValue);
            if (string.IsNullOrEmpty(objMsg))
            {
                // クリア
                ClearError("SingleValueString");
            }
            else
            {
                // エラー追加
                SetError("SingleValueString", objMsg);
            }
            // OK is enabled only when the base class reports no error after this update.
            return !HasError;
        }
    }

}
