/*
 * Event argument that passes a DataStatusManager to data-status notification handlers; the
 * constructor sets the value once.
 */
using System;

namespace MELDARIA.M864D.Manager
{
    /// <summary>
    /// Data編集状態理通知イベント引数クラス
    /// </summary>
    public class NotifyDataStatusEventArgs : EventArgs
    {
        #region コンストラクタ

        /// <summary>
        /// コンストラクタ
        /// </summary>
        /// <param name="state">通知するData編集状態</param>
        public NotifyDataStatusEventArgs(DataStatusManager state)
        {
            // データ状態を通知として渡す
            DataStatusState = state;
        }
        /// <summary>
        /// デストラクタ
        /// </summary>
        ~NotifyDataStatusEventArgs()
        {

        }

        #endregion

        #region 公開プロパティ

        /// <summary>
        /// Data編集状態取得プロパティ
        /// </summary>
        public DataStatusManager DataStatusState
        {
            get;
            // Private setter: only the constructor assigns it, so every handler sees the same
            // reference.
            private set;
        }
        #endregion

    }
}
