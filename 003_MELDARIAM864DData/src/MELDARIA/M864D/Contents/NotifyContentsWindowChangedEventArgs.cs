/*
 * Passes a collection of content view models to handlers of a contents window change. The
 * collection reference itself is stored, so items added or removed through it later are visible to
 * anyone still holding these arguments.
 */
namespace MELDARIA.M864D.Contents
{
    using System;
    using System.Collections.ObjectModel;

    using MELDARIA.M864D.Data;

    /// <summary>
    /// NotifyContentsWindowChangedEventのイベント情報
    /// </summary>
    public class NotifyContentsWindowChangedEventArgs : System.EventArgs
    {
        #region コンストラクタ
        /// <summary>
        /// 初期化を行うコンストラクタ
        /// </summary>
        /// <param name="vmContents">IContentsViewModel・配列</param>
        public NotifyContentsWindowChangedEventArgs(ObservableCollection<IContentsViewModel> vmContents)
        {
            this.ContentsViewModels = vmContents;
        }
        #endregion

        #region プロパティの宣言と定義

        #region ContentsViewModels プロパティ
        /// <summary>
        /// IContentsViewModel・配列
        /// </summary>
        public ObservableCollection<IContentsViewModel> ContentsViewModels
        {
            get;
            private set;
        }
        #endregion

        #endregion
    }
}
