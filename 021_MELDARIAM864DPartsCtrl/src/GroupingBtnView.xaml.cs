using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using MELDARIA.M864D.Data;
using MELDARIA.WPFHelper;

namespace MELDARIA.M864D.PartsCtrl
{
    /// <summary>
    /// GroupingBtnView.xaml の相互作用ロジック
    /// ボタンでメニューを開き、開閉を ChildPopupIsOpenChanged で親に知らせる
    /// </summary>
    public partial class GroupingBtnView : UserControl
    {
        /// <summary>
        /// 子ポップアップの開閉通知イベント
        /// </summary>
        public static readonly RoutedEvent ChildPopupIsOpenChangedEvent =
            EventManager.RegisterRoutedEvent("ChildPopupIsOpenChanged", RoutingStrategy.Bubble,
                typeof(ChildPopupIsOpenChangedEventHandler), typeof(GroupingBtnView));

        public GroupingBtnView()
        {
            try
            {
                InitializeComponent();

                // The menu's open and close events bubble up to ancestors so a parent can tell
                // that a child popup is showing. Opened sends true and Closed sends false.
                m_btnMenu.ContextMenu.Opened += (sender, e) => RaiseEvent(new NotifyChildPopupIsOpenChangedEventArgs(ChildPopupIsOpenChangedEvent, this, true));
                m_btnMenu.ContextMenu.Closed += (sender, e) => RaiseEvent(new NotifyChildPopupIsOpenChangedEventArgs(ChildPopupIsOpenChangedEvent, this, false));
            }
            catch (Exception ex)
            {
                LoggingHelper.ErrorLog(ex);
                throw ex;
            }
        }

        /// <summary>
        /// ボタン押下でメニューをボタンの下に開く
        /// </summary>
        private void MenuBtn_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                ContextMenu menu = m_btnMenu.ContextMenu;
                // A ContextMenu is outside the button's visual tree and does not inherit its
                // DataContext. It is copied on every click so the menu items bind to the current
                // view model.
                menu.DataContext = this.DataContext;
                menu.PlacementTarget = m_btnMenu;
                // Placement is set on each click so the menu opens below the button rather than at
                // the pointer.
                menu.Placement = PlacementMode.Bottom;
                menu.IsOpen = true;
            }
            catch (Exception ex)
            {
                LoggingHelper.ErrorLog(ex);
            }
        }
    }
}
