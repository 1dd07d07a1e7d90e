/*
 * Event argument that passes a DataEditManager to data-edit notification handlers; the constructor
 * sets the value once.
 */
using System;

namespace MELDARIA.M864D.Manager
{
    /// <summary>
    /// Data編集理通知イベント引数クラス
    /// </summary>
    public class NotifyDataEditEventArgs : EventArgs
    {
        #region コンストラクタ

        /// <summary>
        /// コンストラクタ
        /// </summary>
        /// <param name="state">通知するData編集状態</param>
        public NotifyDataEditEventArgs(DataEditManager state)
        {
            // データ編集状態を通知として渡す
            DataEditState = state;
        }
        /// <summary>
        /// デストラクタ
        /// </summary>
        ~NotifyDataEditEventArgs()
        {

        }

        #endregion

        #region 公開プロパティ

        /// <summary>
        /// Data編集状態取得プロパティ
        /// </summary>
        public DataEditManager DataEditState
        {
            get;
            // Private setter: only the constructor assigns it, so every handler sees the same
            // reference.
            private set;
        }
        #endregion

    }
}
