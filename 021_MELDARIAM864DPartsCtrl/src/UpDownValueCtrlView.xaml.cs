using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using MELDARIA.M864D.Data;
using MELDARIA.WPFHelper;

namespace MELDARIA.M864D.PartsCtrl
{
    /// <summary>
    /// UpDownValueCtrlView.xaml の相互作用ロジック
    /// 数値入力ポップアップの開閉を ChildPopupIsOpenChanged で親に知らせる
    /// </summary>
    public partial class UpDownValueCtrlView : UserControl
    {
        /// <summary>
        /// 子ポップアップの開閉通知イベント
        /// </summary>
        public static readonly RoutedEvent ChildPopupIsOpenChangedEvent =
            EventManager.RegisterRoutedEvent("ChildPopupIsOpenChanged", RoutingStrategy.Bubble,
                typeof(ChildPopupIsOpenChangedEventHandler), typeof(UpDownValueCtrlView));

        public UpDownValueCtrlView()
        {
            try
            {
                InitializeComponent();

                // Popup open and close bubble to ancestors, with true on open and false on close,
                // the same way as the grouping menu.
                m_popValue.Opened += (sender, e) => RaiseEvent(new NotifyChildPopupIsOpenChangedEventArgs(ChildPopupIsOpenChangedEvent, this, true));
                m_popValue.Closed += (sender, e) => RaiseEvent(new NotifyChildPopupIsOpenChangedEventArgs(ChildPopupIsOpenChangedEvent, this, false));
                this.MouseWheel += UpDownValueCtrlView_MouseWheel;
            }
            catch (Exception ex)
            {
                LoggingHelper.ErrorLog(ex);
                throw ex;
            }
        }

        /// <summary>
        /// ホイールで値を上げ下げする
        /// </summary>
        private void UpDownValueCtrlView_MouseWheel(object sender, MouseWheelEventArgs e)
        {
            try
            {
                // Only a view model derived from UpDownCtrlViewModelBase handles the wheel.
                // Otherwise the event stays unhandled and keeps bubbling.
                UpDownCtrlViewModelBase vm = DataContext as UpDownCtrlViewModelBase;
                if (vm != null)
                {
                    vm.ValueWheelExecute(e.Delta);
                    // Marked handled so that an enclosing scroller does not also react to the same
                    // wheel turn.
                    e.Handled = true;
                }
            }
            catch (Exception ex)
            {
                LoggingHelper.ErrorLog(ex);
            }
        }
    }
}
