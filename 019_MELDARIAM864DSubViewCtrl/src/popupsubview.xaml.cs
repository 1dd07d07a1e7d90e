/*
 * Keeps keyboard focus inside a popup user control. It remembers the last element that got
 * keyboard focus while the focus was inside. When focus leaves while the control is still visible,
 * it sends the focus back to that element or on to the next focusable one. A flag driven by the
 * ChildPopupIsOpenChanged routed events from GroupingBtnView and UpDownValueCtrlView pauses both
 * the remembering and the restoring while a child popup is open, and closing the child restores
 * the saved focus. Becoming visible pulls keyboard focus onto the control itself.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media.Animation;
using System.Windows.Threading;
using System.CodeDom;
using MELDARIA.WPFHelper;
using MELDARIA.MVVMHelper;
using MELDARIA.M864D.Data;
using MELDARIA.M864D.PartsCtrl;

namespace MELDARIA.M864D.SubViewCtrl
{
    /// <summary>
    /// PopupSubView.xaml の相互作用ロジック
    /// </summary>
    public partial class PopupSubView : UserControl
    {
        // フォーカスを保存
        IInputElement _FocusedElement = null;
        /// <summary>
        /// True between a child popup's open and close notifications; both focus handlers read it
        /// to decide whether to act.
        /// </summary>
        bool _ChildPopupIsOpend = false;
        /// <summary>
        /// コンストラクタ
        /// </summary>
        public PopupSubView()
        {
            try
            {
                InitializeComponent();

                // Lets the control take keyboard focus each time it is shown.
                this.IsVisibleChanged += PopupSubView_IsVisibleChanged;
                this.KeyDown += PopupSubView_KeyDown;

                this.GotKeyboardFocus += PopupSubView_GotKeyboardFocus;
                this.LostKeyboardFocus += PopupSubView_LostKeyboardFocus;

                // 子ポップアップが開いたことを検知するイベント .
                AddHandler(GroupingBtnView.ChildPopupIsOpenChangedEvent, new ChildPopupIsOpenChangedEventHandler(PopupSubView_ChildPopupIsOpenChanged));
                // Both child controls raise the same notification, so one handler registered on
                // this element catches either of them as it routes through the control.
                AddHandler(UpDownValueCtrlView.ChildPopupIsOpenChangedEvent, new ChildPopupIsOpenChangedEventHandler(PopupSubView_ChildPopupIsOpenChanged));
            }
            catch (Exception ex)
            {
                LoggingHelper.ErrorLog(ex);
                // Rethrown after logging, so a failed construction still reaches the caller.
                throw ex;
            }
        }

        private void Grid_MouseRightButtonDown(object sender, MouseButtonEventArgs e)
        {
            try
            {
                // Marking the right-button press handled stops it from routing on to ancestor
                // elements.
                e.Handled = true;
            }
            catch (Exception ex)
            {
                LoggingHelper.ErrorLog(ex);
            }
        }

        /// <summary>
        /// Visibility が変更された
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        void PopupSubView_IsVisibleChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            try
            {
                // For IsVisibleChanged, NewValue is a boxed bool holding the new IsVisible state.
                bool bIsVisible = (bool)e.NewValue;
                if (bIsVisible)
                {
                    // The focus change this causes also passes through GotKeyboardFocus, so the
                    // control itself can become the saved element.
                    Keyboard.Focus(this);
                }
            }
            catch (Exception ex)
            {
                LoggingHelper.ErrorLog(ex);
            }
        }

        /// <summary>
        /// キー入力ハンドラ
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        void PopupSubView_KeyDown(object sender, KeyEventArgs e)
        {
            try
            {
                switch (e.Key)
                {
                    case Key.Up:
                    case Key.Down:
                    case Key.Left:
                        {
                        }
                        break;
                    default:
                        break;
                }
            }
            catch (Exception ex)
            {
                LoggingHelper.ErrorLog(ex);
            }
        }
        /// <summary>
        /// フォーカス
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        void PopupSubView_GotKeyboardFocus(object sender, KeyboardFocusChangedEventArgs e)
        {
            try
            {


                // Skipping the record while a child popup is open keeps the element focused before
                // the child opened as the restore target.
                if (_ChildPopupIsOpend == true)
                {
                    // MenuItem が開く前は NG
                    return;
                }
                // 2013/12/13 メニューを開いている最中のフォーカスは保持しないように更新
                if (e.NewFocus.GetType() == typeof(MenuItem) || e.NewFocus.GetType() == typeof(ContextMenu))
                {
                    // MenuItem が開く前は NG
                    return;
                }
                // TextBox のタグ付けされたところはフォーカスを無視する。
                if(e.NewFocus.GetType() == typeof(TextBox) && (String)((TextBox)e.NewFocus).Tag == "99")
                {
                    //（メニューが開く契機になった）フォーカスを無視する
                    Console.WriteLine("Tag 99");
                    return;
                }
                // Any other new focus target is saved, and each later one overwrites it.
                _FocusedElement = e.NewFocus;
                //とにかく記憶だけしておく。
            }
            catch (Exception ex)
            {
                LoggingHelper.ErrorLog(ex);
            }

        }

        /// <summary>
        /// フォーカスが外れたことを検知
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        void PopupSubView_LostKeyboardFocus(object sender, KeyboardFocusChangedEventArgs e)
        {
            try
            {
                base.OnLostKeyboardFocus(e);

                // Keyboard focus events bubble from children, so focus moving between elements
                // inside this control also lands here; returning keeps those internal moves
                // untouched.
                if (this.IsKeyboardFocusWithin)    // ContainsFocus is true in Legacy (Winforms)
                    return;

                // Once the control is hidden, focus may leave freely.
                if (this.IsVisible == true)
                {


                    if (_ChildPopupIsOpend == false)
                    {
                       

                        // Restoring needs both a saved element and a known destination. If nothing
                        // has been saved yet, or focus is going nowhere, focus moves to the next
                        // element from this control instead.
                        if (_FocusedElement != null&&e.NewFocus!=null)
                        {
                            // ViewWindow にフォーカスが移動した場合は、フォーカスを戻さない。
                            if (e.NewFocus.GetType() == typeof(ViewWindow))
                            {
                                // Focus moving to a ViewWindow, the sub-view window type in this
                                // assembly, is left where it goes.
                                return;
                             }
                            else if (e.NewFocus.GetType() == typeof(TextBox) || e.NewFocus.GetType() == typeof(MenuItem) || e.NewFocus.GetType() == typeof(ContextMenu))
                            {
                                    // Focus moving to an element whose exact type is TextBox,
                                    // MenuItem or ContextMenu, outside this control, is also left
                                    // alone.
                                    return;
                            }
                            else 
                            { 
                                // 元のフォーカスに戻す
                                Keyboard.Focus(_FocusedElement);
                            }

                        }
                        else
                        {
                            // 保存したフォーカスがない場合は次の要素へ移動
                            this.MoveFocus(new TraversalRequest(FocusNavigationDirection.Next));
                        }
                    }
                    else
                    {
                        // 子ポップアップ開いている最中は、フォーカスを移動しない
                        return;
                    }
                }
            }
            catch (Exception ex)
            {
                LoggingHelper.ErrorLog(ex);
            }
        }

        /// <summary>
        /// 子ポップアップが開いている最中かどうかを保持する。
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        void PopupSubView_ChildPopupIsOpenChanged(object sender, NotifyChildPopupIsOpenChangedEventArgs e)
        {
            try
            {
                // When the child popup closes (IsOpened false), the flag clears and the saved
                // element gets keyboard focus back.
                _ChildPopupIsOpend = e.IsOpened;

                // 子ポップアップが閉じた
                if (_ChildPopupIsOpend == false)
                {
                    //前のフォーカス
                    Keyboard.Focus(this._FocusedElement);
                }


                // Marking the notification handled stops it from routing further up, so ancestors
                // do not also react to the same child popup.
                e.Handled = true;
            }
            catch (Exception ex)
            {
                LoggingHelper.ErrorLog(ex);
            }

        }
    }

  
}
