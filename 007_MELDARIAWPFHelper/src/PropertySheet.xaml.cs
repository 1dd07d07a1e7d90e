/*
 * Implements a wizard window that hosts a list of UserControl pages and shows one at a time inside
 * m_grdContents. Pages are registered through Add; only those implementing IPropertyPage are kept,
 * and each gets this sheet as ParentSheet so it can switch buttons through the Enable methods.
 * Back and Next notify the current page, swap the displayed control while skipping pages whose
 * IsPageEnabled returns false, then call OnSetActive on the new page and take its SheetTitle as
 * the window title. SetButtonStatus shows either Next or Finish, depending on whether Finish is
 * enabled.
 */
using System;
using System.Collections.Generic;
using System.Windows.Controls;
using System.Windows;

namespace MELDARIA.WPFHelper
{
    /// <summary>
    /// PropertySheet.xaml の相互作用ロジック
    /// </summary>
    public partial class PropertySheet : Window
    {
        #region フィールド

        /// <summary>
        /// ページリスト
        /// </summary>
        private LinkedList<UserControl> m_lstContents = new LinkedList<UserControl>();

        /// <summary>
        /// 現在のページ
        /// </summary>
        private LinkedListNode<UserControl> m_nodeCurrent;

        #endregion

        #region コンストラクタ

        /// <summary>
        /// コンストラクタ
        /// </summary>
        public PropertySheet()
        {
            try
            {
                InitializeComponent();

                m_btnCancel.Content = Properties.Resources.CANCEL;
                m_btn_Finish.Content = Properties.Resources.FINISH;
                m_btn_Next.Content = Properties.Resources.NEXT_A;
                m_btn_Back.Content = Properties.Resources.BACK_A;
            }
            catch (Exception exc)
            {
                LoggingHelper.ErrorLog(exc);
                throw exc;
            }
        }

        #endregion

        #region イベントハンドラ

        /// <summary>
        /// ロード時
        /// </summary>
        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
            try
            {
                // Only pages added before loading are considered here; the first one is shown
                // whatever its IsPageEnabled returns.
                if (m_lstContents.Count > 0)
                {
                    m_nodeCurrent = m_lstContents.First;
                    m_grdContents.Children.Add(m_nodeCurrent.Value);

                    m_btn_Back.IsEnabled = false;
                    // Besides disabling Finish, this runs SetButtonStatus, so Next is visible and
                    // is enabled only when a second page exists.
                    EnableFinishButton(false);

                    IPropertyPage keyValue = m_nodeCurrent.Value as IPropertyPage;
                    if (keyValue != null)
                    {
                        keyValue.OnSetActive();
                        Title = keyValue.SheetTitle;
                    }
                }
            }
            catch (Exception e_Ex)
            {
                LoggingHelper.ErrorLog(e_Ex);
            }
        }

        /// <summary>
        /// 戻るボタン押下
        /// </summary>
        private void m_btn_Back_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                // 現在のページが先頭でないなら
                if (m_nodeCurrent != null && m_nodeCurrent.Previous != null)
                {
                    IPropertyPage keyValue = m_nodeCurrent.Value as IPropertyPage;
                    if (keyValue != null)
                    {
                        // The page is notified while it is still displayed, before it is removed.
                        keyValue.OnWizardBack();
                    }

                    // 現在のページを消して
                    m_grdContents.Children.Remove(m_nodeCurrent.Value);

                    // 前のページへ
                    LinkedListNode<UserControl> nodePrev = m_nodeCurrent.Previous;
                    // Walks backward to the nearest enabled page; with pages A, B, C, B disabled
                    // and C current, B is skipped and A is shown.
                    while (nodePrev != null)
                    {
                        keyValue = nodePrev.Value as IPropertyPage;
                        // Add accepts only IPropertyPage controls, so this cast yields a page for
                        // every node.
                        if (keyValue.IsPageEnabled())
                        {
                            break;
                        }
                        nodePrev = nodePrev.Previous;
                    }
                    // If no earlier page is enabled, m_nodeCurrent is unchanged and the same page
                    // is re-added and activated again.
                    if (nodePrev != null)
                    {
                        m_nodeCurrent = nodePrev;
                    }

                    // 表示する
                    m_grdContents.Children.Add(m_nodeCurrent.Value);

                    keyValue = m_nodeCurrent.Value as IPropertyPage;
                    if (keyValue != null)
                    {
                        keyValue.OnSetActive();
                        Title = keyValue.SheetTitle;
                    }

                    // 先頭になったとき
                    if (m_nodeCurrent.Previous == null)
                    {
                        // 戻るボタンを使えなく
                        m_btn_Back.IsEnabled = false;
                    }

                    // Finish keeps whatever state the pages left it in; only Next's visibility and
                    // enabled state are recomputed.
                    SetButtonStatus();
                }
            }
            catch (Exception e_Ex)
            {
                LoggingHelper.ErrorLog(e_Ex);
            }
        }

        /// <summary>
        /// 次へボタン押下
        /// </summary>
        private void m_btn_Next_Click(object sender, RoutedEventArgs e)
        {
            try
            {

                // 現在のページが末尾でないなら
                if (m_nodeCurrent != null && m_nodeCurrent.Next != null)
                {

                    // 先頭だったとき
                    if (m_nodeCurrent.Previous == null)
                    {
                        // 戻るボタンを使えるように
                        m_btn_Back.IsEnabled = true;
                    }

                    IPropertyPage keyValue = m_nodeCurrent.Value as IPropertyPage;
                    if (keyValue != null)
                    {
                        keyValue.OnWizardNext();
                    }

                    // 現在のページを消して
                    m_grdContents.Children.Remove(m_nodeCurrent.Value);

                    // 次のページへ
                    LinkedListNode<UserControl> nodePrev = m_nodeCurrent.Next;
                    while (nodePrev != null)
                    {
                        keyValue = nodePrev.Value as IPropertyPage;
                        if (keyValue.IsPageEnabled())
                        {
                            break;
                        }
                        nodePrev = nodePrev.Next;
                    }
                    if (nodePrev != null)
                    {
                        m_nodeCurrent = nodePrev;
                    }

                    // 表示する
                    m_grdContents.Children.Add(m_nodeCurrent.Value);

                    // Buttons are updated before OnSetActive, so a page that calls
                    // EnableFinishButton during activation triggers another SetButtonStatus pass
                    // that reflects its change.
                    SetButtonStatus();

                    keyValue = m_nodeCurrent.Value as IPropertyPage;
                    if (keyValue != null)
                    {
                        keyValue.OnSetActive();
                        Title = keyValue.SheetTitle;
                    }
                }
            }
            catch (Exception e_Ex)
            {
                LoggingHelper.ErrorLog(e_Ex);
            }
        }

        /// <summary>
        /// 完了ボタン押下
        /// </summary>
        private void m_btn_Finish_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                // m_nodeCurrent is set once the sheet has loaded with at least one page; any
                // exception here is logged and the window stays open.
                IPropertyPage keyValue = m_nodeCurrent.Value as IPropertyPage;
                if (keyValue != null)
                {
                    keyValue.OnWizardFinish();
                }

                // DialogResult only works for a window opened with ShowDialog, and it returns true
                // to that caller.
                DialogResult = true;
                Close();
            }
            catch (Exception e_Ex)
            {
                LoggingHelper.ErrorLog(e_Ex);
            }
        }
        #endregion

        #region メソッド

        /// <summary>
        /// ページの追加
        /// </summary>
        /// <param name="uc">ページ</param>
        public void Add(UserControl uc)
        {
            // Controls that do not implement IPropertyPage are dropped without notice.
            IPropertyPage keyValue = uc as IPropertyPage;

            // ページへキャストできるか
            if (keyValue != null)
            {
                // できるならリストへ
                m_lstContents.AddLast(uc);

                // 親シートを自分に
                keyValue.ParentSheet = this;
            }
        }

        /// <summary>
        /// ボタンの状態を変更する
        /// </summary>
        void SetButtonStatus()
        {
            // Finish's IsEnabled decides which of the two buttons is visible, so only one of them
            // shows at a time.
            if (m_btn_Finish.IsEnabled)
            {
                // 完了ボタンを使えるようにして、次へボタンを消し、完了ボタンを表示
                m_btn_Next.Visibility = Visibility.Collapsed;
                m_btn_Finish.Visibility = Visibility.Visible;
            }
            else
            {
                // そうでないとき、完了ボタンを消して、次へボタンを表示
                m_btn_Next.Visibility = Visibility.Visible;

                // 末尾以外のとき
                if (m_nodeCurrent.Next != null)
                {
                    // 次へボタンを使える
                    m_btn_Next.IsEnabled = true;
                }
                else
                {
                    // 使えない
                    m_btn_Next.IsEnabled = false;
                }
                m_btn_Finish.Visibility = Visibility.Collapsed;
            }
        }

        /// <summary>
        /// 完了ボタンを有効にできるか
        /// </summary>
        /// <param name="bEnable">完了ボタンが有効にできるならtrue</param>
        /// <returns>なし</returns>
        public void EnableFinishButton(bool bEnable)
        {
            // Pages call this through ParentSheet, and the visibility swap between Next and Finish
            // happens immediately.
            m_btn_Finish.IsEnabled = bEnable;

            // ボタンの状態を更新
            SetButtonStatus();
        }

        /// <summary>
        /// 戻るボタンを有効にできるか
        /// </summary>
        /// <param name="bEnable">戻るボタンが有効にできるならtrue</param>
        /// <returns>なし</returns>
        public void EnablePrevButton(bool bEnable)
        {
            // Back's state is also set by navigation: Back disables it on the first page and Next
            // enables it when leaving the first page.
            m_btn_Back.IsEnabled = bEnable;
        }

        /// <summary>
        /// 次へボタンを有効にできるか
        /// </summary>
        /// <param name="bEnable">次へボタンが有効にできるならtrue</param>
        /// <returns>なし</returns>
        public void EnableNextButton(bool bEnable)
        {
            // SetButtonStatus overwrites Next's enabled state from the page position whenever
            // Finish is disabled, so this setting lasts only until the next navigation or
            // EnableFinishButton call.
            m_btn_Next.IsEnabled = bEnable;
        }

        #endregion
    }
}
