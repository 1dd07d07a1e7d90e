namespace MELDARIA.M864D.Data
{
    using System;
    
    /// <summary>
    /// StoreRequestイベントのイベント情報
    /// </summary>
    public class NotifyStoreRequestEventArgs : EventArgs
    {
        #region コンストラクタ
        /// <summary>
        /// 初期化を行うコンストラクタ
        /// </summary>
        /// <param name="nAREA">コンテンツAREA</param>
        /// <param name="nLastUpdate">ストアした時の時刻</param>
        public NotifyStoreRequestEventArgs(int nAREA, long nLastUpdate)
        {
            // AREA takes the values 1 to 4 as listed in the property doc; LastUpdate is the store
            // time given by the caller.
            this.AREA = nAREA;
            this.LastUpdate = nLastUpdate;
        }
        #endregion

        #region プロパティの宣言と定義

        #region AREA プロパティ
        /// <summary>
        /// コンテンツAREA
        /// AREA.x
        /// x：AREA番号 ([H1161]番)
        ///    1⇒[AREA 1] 
        ///    2⇒[AREA 2] 
        ///    3⇒[AREA CASCADE] 
        ///    4⇒[AREA MAIN]
        /// </summary>
        public int AREA
        {
            get;
            private set;
        }
        #endregion

        #region LastUpdate プロパティ
        /// <summary>
        /// 最終更新時刻
        /// </summary>
        public long LastUpdate
        {
            get;
            private set;
        }
        #endregion

        #endregion
    }
}
