/*
 * Code-behind for a parameter item view whose value text box selects all of its text when it gains
 * focus, so typing replaces the old value.
 */
using System;
using System.Windows;
using System.Windows.Controls;

using MELDARIA.WPFHelper;

namespace MELDARIA.M864D.ConfigCtrl
{
    /// <summary>
    /// ParamDataItemView.xaml の相互作用ロジック
    /// </summary>
    public partial class ParamDataItemView : UserControl
    {
        public ParamDataItemView()
        {
            try
            {
                InitializeComponent();

                // Subscribed after InitializeComponent, since m_txtValue is created there.
                m_txtValue.GotFocus += new RoutedEventHandler(m_txtValue_GotFocus);
            }
            catch (Exception ex)
            {
                LoggingHelper.ErrorLog(ex);
                throw ex;
            }
        }

        // TextBoxの値全選択
        private void m_txtValue_GotFocus(object sender, RoutedEventArgs e)
        {
            // Failures are only logged, so the focus handler never throws to its caller.
            try
            {
                this.m_txtValue.SelectAll();
            }
            catch (Exception ex)
            {
                LoggingHelper.ErrorLog(ex);
            }
        }
    }
}
