/*
 * Passes the sub view model involved in a SubViewModelChanged notification to handlers. It is
 * typed as ISubViewModel, whose only member is the ParentViewModel object, and the reference is
 * fixed at construction.
 */
namespace MELDARIA.M864D.Data
{
    using System;
    
    /// <summary>
    /// SubViewModelChangedイベントのイベント情報
    /// </summary>
    public class NotifySubViewModelChangedEventArgs : System.EventArgs
    {
        #region コンストラクタ
        /// <summary>
        /// 初期化を行うコンストラクタ
        /// </summary>
        /// <param name="vmSubViewModel">ISubViewModel</param>
        public NotifySubViewModelChangedEventArgs(ISubViewModel vmSubViewModel)
        {
            this.SubViewModel = vmSubViewModel;
        }
        #endregion

        #region プロパティの宣言と定義

        #region SubViewModel プロパティ
        /// <summary>
        /// SubViewModelプロパティ
        /// </summary>
        public ISubViewModel SubViewModel
        {
            get;
            private set;
        }
        #endregion

        #endregion
    }
}
