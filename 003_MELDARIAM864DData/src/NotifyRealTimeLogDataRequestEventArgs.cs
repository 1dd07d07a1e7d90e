/*
 * Carries whether a real-time log data request turns logging on (true) or off (false). The flag is
 * set once by the constructor, and handlers cannot change it.
 */
namespace MELDARIA.M864D.Data
{
    using System;
    
    /// <summary>
    /// RealTimeLogDataRequestイベントのイベント情報
    /// </summary>
    public class NotifyRealTimeLogDataRequestEventArgs : EventArgs
    {
        #region コンストラクタ
        /// <summary>
        /// 初期化を行うコンストラクタ
        /// </summary>
        /// <param name="bOn">ONリクエストならTrue</param>
        public NotifyRealTimeLogDataRequestEventArgs(bool bOn)
        {
            this.IsOn = bOn;
        }
        #endregion

        #region プロパティの宣言と定義
        #region IsOn プロパティ
        /// <summary>
        /// ONリクエストならTrue
        /// </summary>
        public bool IsOn
        {
            get;
            private set;
        }
        #endregion

        #endregion
    }
}
