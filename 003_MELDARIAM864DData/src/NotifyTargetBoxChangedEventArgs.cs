/*
 * Describes a switch of the target box: the box active after the switch, the one active before it,
 * and whether to open a view. ActiveExpressionObj's change handler reads ActiveBox and PreBox to
 * clear its own IsActive for the old box and set it for the new one.
 */
namespace MELDARIA.M864D.Data
{
    using System;
    
    /// <summary>
    /// NotifyTargetBoxChangedEventのイベント情報
    /// </summary>
    public class NotifyTargetBoxChangedEventArgs : System.EventArgs
    {
        #region コンストラクタ
        /// <summary>
        /// 初期化を行うコンストラクタ
        /// </summary>
        /// <param name="boxActive">切り替えた後のActiveBox</param>
        /// <param name="boxPre">切り替え前のActiveBox</param>
        /// <param name="bOpenView">ビューを開くかどうか</param>
        public NotifyTargetBoxChangedEventArgs(BoxEntity boxActive, BoxEntity boxPre, bool bOpenView)
        {
            // Neither box is checked for null. ActiveExpressionObj dereferences both in its meter
            // branch, where a resulting exception is caught and logged.
            this.ActiveBox = boxActive;
            this.PreBox = boxPre;
            this.OpenView = bOpenView;
        }
        #endregion

        #region プロパティの宣言と定義

        #region ActiveBox プロパティ
        /// <summary>
        /// 切り替えた後のActiveBox
        /// </summary>
        public BoxEntity ActiveBox
        {
            get;
            private set;
        }
        #endregion

        #region PreBox プロパティ
        /// <summary>
        /// 切り替え前のActiveBox
        /// </summary>
        public BoxEntity PreBox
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
