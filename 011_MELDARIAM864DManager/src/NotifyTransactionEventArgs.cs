/*
 * Event argument for a data transaction notification, holding the edit-state object and an integer
 * result from the constructor.
 */
using System;

namespace MELDARIA.M864D.Manager
{
    /// <summary>
    /// データトランザクション通知イベント引数クラス
    /// </summary>
    public class NotifyTransactionEventArgs : EventArgs
    {
        #region コンストラクタ

        /// <summary>
        /// コンストラクタ
        /// </summary>
        /// <param name="state">通知するData編集状態</param>
        public NotifyTransactionEventArgs(DataEditManager state , int result)
        {
            // データ編集状態を通知として渡す
            DataEditState = state;
            // Stored as given; no range or meaning is checked here.
            ResultCode = result;
        }
        /// <summary>
        /// デストラクタ
        /// </summary>
        ~NotifyTransactionEventArgs()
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
            private set;
        }

        /// <summary>
        /// Read-only after construction, like DataEditState, so handlers cannot change the result
        /// another handler reads.
        /// </summary>
        public int ResultCode
        {
            get;
            private set;
        }
        #endregion

    }
}
