/*
 * Hands the updated MaintenanceLogDataObj to handlers of RealTimeLogDataUpdated. Only the
 * reference is stored, so a handler reads the same log object the raiser holds and sees any later
 * changes made to it.
 */
namespace MELDARIA.M864D.Data
{
    using System;
    
    /// <summary>
    /// RealTimeLogDataUpdatedイベントのイベント情報
    /// </summary>
    public class NotifyRealTimeLogDataUpdatedEventArgs : EventArgs
    {
        #region コンストラクタ
        /// <summary>
        /// 初期化を行うコンストラクタ
        /// </summary>
        /// <param name="objLogData">MaintenanceLogDataObj</param>
        public NotifyRealTimeLogDataUpdatedEventArgs(MaintenanceLogDataObj objLogData)
        {
            this.DataObj = objLogData;
        }
        #endregion

        #region プロパティの宣言と定義
        #region DataObj プロパティ
        /// <summary>
        /// MaintenanceLogDataObj
        /// </summary>
        public MaintenanceLogDataObj DataObj
        {
            get;
            private set;
        }
        #endregion

        #endregion
    }
}
