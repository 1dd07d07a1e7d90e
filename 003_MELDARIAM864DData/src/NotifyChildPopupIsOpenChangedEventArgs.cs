/*
 * Routed-event arguments reporting whether a child popup is now open. The routed event and source
 * go to the WPF RoutedEventArgs base constructor, so routing and Handled behave as for any routed
 * event. Only IsOpened is added.
 */
namespace MELDARIA.M864D.Data
{
    using System.Windows;

    /// <summary>
    /// 子ポップアップの開閉状態が変化したときのイベント情報
    /// </summary>
    public class NotifyChildPopupIsOpenChangedEventArgs : RoutedEventArgs
    {
        #region コンストラクタ
        /// <summary>
        /// 初期化を行うコンストラクタ
        /// </summary>
        /// <param name="routedevent">ルーティングイベント</param>
        /// <param name="src">イベントの発生元</param>
        /// <param name="bOpen">ポップアップが開いているならTrue</param>
        public NotifyChildPopupIsOpenChangedEventArgs(RoutedEvent routedevent, object src, bool bOpen)
            : base(routedevent, src)
        {
            this.IsOpened = bOpen;
        }
        #endregion

        #region プロパティの宣言と定義

        #region IsOpened プロパティ
        /// <summary>
        /// ポップアップが開いているならTrue
        /// </summary>
        public bool IsOpened
        {
            get;
            private set;
        }
        #endregion

        #endregion
    }
}
