/*
 * Shows a dialog that asks for one number: the initial value appears as invariant-culture text,
 * typing is filtered to digits, '.' and '-', and OK parses the text back. Value holds the parsed
 * number only when parsing succeeded, which is also the only case where DialogResult becomes true.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Text.RegularExpressions;
using System.Globalization;

namespace MELDARIA.WPFHelper
{
    /// <summary>
    /// SingleValueDlg
    /// </summary>
    public partial class SingleValueDlg : Window
    {

        #region フィールド

        /// <summary>
        /// Stays 0 unless OK parses the text successfully.
        /// </summary>
        double m_dValue;

        #endregion

        #region コンストラクタ

        /// <summary>
        /// コンストラクタ
        /// </summary>
        public SingleValueDlg( string sCaption, string sTitle, double dInitialValue )
        {
            try
            {
                InitializeComponent();

                this.Title = sCaption;
                m_lblTitle.Content = sTitle;

                m_txtValue.MaxLength = 20;
                // The format "0." followed by 340 '#' prints all needed decimals without trailing
                // zeros or exponent, for example 2.5 gives "2.5" and 3.0 gives "3"; invariant
                // culture matches the parse on OK. MaxLength limits only typed input, not this
                // assignment.
                m_txtValue.Text = dInitialValue.ToString( "0." + new string( '#', 340 ), CultureInfo.InvariantCulture );
                m_txtValue.SelectAll();
                m_txtValue.Focus();

                m_btnOK.Content = Properties.Resources.OK;
                m_btnCancel.Content = Properties.Resources.CANCEL;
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
        /// 入力された値
        /// </summary>
        public double Value
        {
            get { return m_dValue; }
        }

        #endregion

        #region イベントハンドラ
        private void m_btnOK_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                try
                {
                    // A parse failure leaves DialogResult unset, so Close in the finally block
                    // ends the dialog as cancelled and Value keeps its previous content.
                    m_dValue = Convert.ToDouble( m_txtValue.Text, CultureInfo.InvariantCulture );
                    DialogResult = true;
                }
                catch ( OverflowException ) { }
                catch (System.FormatException) { }
                catch ( ArgumentException ) { }
                catch( Exception exc )
                {
                    LoggingHelper.ErrorLog( exc );
                }
            }
            finally
            {
                Close();
            }
       }
        #endregion

        private void m_txtValue_TextChanged(object sender, TextChangedEventArgs e)
        {
            try
            {
                // Strips every character other than digits, '.' and '-', yet text such as "1-2" or
                // "1.2.3" still passes and then fails to parse on OK.
                string sNum = Regex.Replace(m_txtValue.Text, @"[^0-9\.\-]", "", RegexOptions.Compiled);

                if (!sNum.Equals(m_txtValue.Text))
                {
                    int nPos = m_txtValue.SelectionStart;
                    // Moves the caret back by the number of removed characters; typing 'a' into
                    // "12" after the 2 gives "12a" with caret 3, which becomes "12" with caret 2.
                    // Assigning Text raises TextChanged again, but the text then already matches,
                    // so it stops.
                    int nBack = m_txtValue.Text.Length - sNum.Length;
                    int nLength = nPos - nBack;
                    m_txtValue.Text = sNum;
                    m_txtValue.SelectionStart = nLength;
                }
            }
            catch (Exception exc)
            {
                LoggingHelper.ErrorLog(exc);
            }
        }
    }
}
