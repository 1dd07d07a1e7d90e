/*
 * Wraps the content view model that a ContentsViewChanged notification refers to, fixed at
 * construction. A null view model is accepted and passed to handlers unchanged.
 */
namespace MELDARIA.M864D.Contents
{
    using System;

    using MELDARIA.M864D.Data;

    /// <summary>
    /// ContentsViewChangedイベントのイベント情報
    /// </summary>
    public class NotifyContentsViewChangedEventArgs : System.EventArgs
    {
        #region コンストラクタ
        /// <summary>
        /// 初期化を行うコンストラクタ
        /// </summary>
        /// <param name="vmContents">IContentsViewModel</param>
        public NotifyContentsViewChangedEventArgs(IContentsViewModel vmContents)
        {
            this.ContentsViewModel = vmContents;
        }
        #endregion

        #region プロパティの宣言と定義

        #region ContentsViewModel プロパティ
        /// <summary>
        /// IContentsViewModel
        /// </summary>
        public IContentsViewModel ContentsViewModel
        {
            get;
            private set;
        }
        #endregion

        #endregion
    }
}
