/*
 * Carries the box picked by a box selection together with whether a view should be opened for it.
 * ActiveExpressionObj.ChangeBoxSelect builds these arguments from its own BoxEntity and its
 * bOpenView flag, and only for boxes, never for meters.
 */
namespace MELDARIA.M864D.Data
{
    using System;
    
    /// <summary>
    /// NotifyBoxSelectEventのイベント情報
    /// </summary>
    public class NotifyBoxSelectedEventArgs : System.EventArgs
    {
        #region コンストラクタ
        /// <summary>
        /// 初期化を行うコンストラクタ
        /// </summary>
        /// <param name="entBox">選択されたBoxEntity</param>
        /// <param name="bOpenView">ビューを開くかどうか</param>
        public NotifyBoxSelectedEventArgs(BoxEntity entBox, bool bOpenView)
        {
            this.EntBox = entBox;
            this.OpenView = bOpenView;
        }
        #endregion

        #region プロパティの宣言と定義

        #region EntBox プロパティ
        /// <summary>
        /// 選択されたBoxEntity
        /// </summary>
        public BoxEntity EntBox
        {
            get;
            private set;
        }
        #endregion

        #region OpenView プロパティ
        /// <summary>
        /// ビューを開くかどうか
        /// </summary>
        public bool OpenView
        {
            get;
            private set;
        }
        #endregion

        #endregion
    }
}
