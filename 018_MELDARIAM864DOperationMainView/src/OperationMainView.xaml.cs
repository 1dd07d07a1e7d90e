/*
 * A WPF user control that keeps keyboard focus inside itself. When it becomes visible, it passes
 * focus to the next focusable element, and when focus leaves it and all of its descendants while
 * it is still shown, it takes focus back onto itself. Both handlers are attached in the
 * constructor after InitializeComponent. They log errors and swallow them, while a failure in the
 * constructor is logged and then thrown again.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using MELDARIA.WPFHelper;

namespace MELDARIA.M864D.OperationMainView
{
    /// <summary>
    /// OperationMainView.xaml の相互作用ロジック
    /// </summary>
    public partial class OperationMainView : UserControl
    {
        /// <summary>
        /// コンストラクタ
        /// </summary>
        public OperationMainView()
        {
            try
            {
                InitializeComponent();
                this.IsVisibleChanged += new DependencyPropertyChangedEventHandler(OperationMainView_IsVisibleChanged);
                this.LostKeyboardFocus += new KeyboardFocusChangedEventHandler(OperationMainView_LostKeyboardFocus);
            }
            catch (Exception e)
            {
                LoggingHelper.ErrorLog(e);
                throw e;
            }
        }

        private void OperationMainView_IsVisibleChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            try
            {
                if (((bool)e.NewValue) == true)
                {
                    // Runs only on the change to visible. A Next traversal that starts at this
                    // control moves focus onward in tab order, so on the first showing focus goes
                    // to the first focusable element rather than staying wherever it was before.
                    this.MoveFocus(new TraversalRequest(FocusNavigationDirection.Next));
                }
            }
            catch (Exception err)
            {
                LoggingHelper.ErrorLog(err);
            }
        }

        private void OperationMainView_LostKeyboardFocus(object sender, KeyboardFocusChangedEventArgs e)
        {
            try
            {
                base.OnLostKeyboardFocus(e);

                // LostKeyboardFocus also arrives when focus only moves between descendants, so if
                // focus is still somewhere inside the control, nothing is done.
                if (this.IsKeyboardFocusWithin == true)
                {
                    return;
                }

                if (this.IsVisible == true)
                {
                    // Pulls focus back only while shown, so a hidden control does not take focus
                    // away from whatever replaced it.
                    this.Focus();
                }
            }
            catch (Exception err)
            {
                LoggingHelper.ErrorLog(err);
            }
        }
    }
}
