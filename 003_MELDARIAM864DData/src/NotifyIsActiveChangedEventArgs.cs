/*
 * Reports the new active state of a target button as a single flag set at construction, where true
 * means active. Handlers receive only the value, not which button changed.
 */
namespace MELDARIA.M864D.Data
{
    using System;
    
    /// <summary>
    /// IsActiveChangedイベントのイベント情報
    /// </summary>
    public class NotifyIsActiveChangedEventArgs : EventArgs
    {
        #region コンストラクタ
        /// <summary>
        /// 初期化を行うコンストラクタ
        /// </summary>
        /// <param name="bActive">TargetButtonがアクティブ状態ならTrue</param>
        public NotifyIsActiveChangedEventArgs(bool bActive)
        {
            this.IsActive = bActive;
        }
        #endregion

        #region プロパティの宣言と定義

        #region IsActive プロパティ
        /// <summary>
        /// TargetButtonがアクティブ状態ならTrue
        /// </summary>
        public bool IsActive
        {
            get;
            private set;
        }
        #endregion

        #endregion
    }
}
