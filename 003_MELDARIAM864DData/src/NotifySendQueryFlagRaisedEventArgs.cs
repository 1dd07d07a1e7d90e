/*
 * Carries one flag telling handlers of SendQueryFlagRaised whether the stop-query target is to be
 * changed. It is fixed at construction through a private setter, so every handler sees the same
 * value.
 */
namespace MELDARIA.M864D.Data
{
    using System;
    
    /// <summary>
    /// SendQueryFlagRaisedイベントのイベント情報
    /// </summary>
    public class NotifySendQueryFlagRaisedEventArgs : EventArgs
    {
        #region コンストラクタ
        /// <summary>
        /// 初期化を行うコンストラクタ
        /// </summary>
        /// <param name="bChangeSafeTarget">StopQuery対象を変更するかどうか</param>
        public NotifySendQueryFlagRaisedEventArgs(bool bChangeSafeTarget)
        {
            this.IsChangeSafeTarget = bChangeSafeTarget;
        }
        #endregion
        
        #region プロパティの宣言と定義
        #region IsChangeSafeTarget プロパティ
        /// <summary>
        /// StopQuery対象を変更するかどうか
        /// </summary>
        public bool IsChangeSafeTarget
        {
            get;
            private set;
        }
        #endregion
        #endregion
    }
}
