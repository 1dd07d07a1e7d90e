namespace MELDARIA.M864D.Data
{
    using System;
    
    /// <summary>
    /// ClearRequestイベントのイベント情報
    /// </summary>
    public class NotifyFBSClearRequestEventArgs : EventArgs
    {
        #region コンストラクタ
        /// <summary>
        /// 初期化を行うコンストラクタ
        /// </summary>
        /// <param name="nCHNO">FBS_Band_Clearリクエストを送る対象Ch</param>
        public NotifyFBSClearRequestEventArgs(int nCHNO)
        {
            // 0xff targets all channels or a matrix channel; other values name one MIX channel.
            this.CHNO = nCHNO;
        }
        #endregion

        #region プロパティの宣言と定義
        #region CHNO プロパティ
        /// <summary>
        /// FBS_Band_Clearリクエストを送る対象Ch
        /// [FBDC].xx
        /// xx MIX Chの場合：MIX CH番号。
        /// 0x00 全Chを対象とする場合やMtx Chの場合は、0xff。
        /// </summary>
        public int CHNO
        {
            get;
            private set;
        }
        #endregion

        #endregion
    }
}
