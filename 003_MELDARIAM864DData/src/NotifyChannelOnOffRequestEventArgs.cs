namespace MELDARIA.M864D.Data
{
    using System;
    
    /// <summary>
    /// ChannelOnOffRequestイベントのイベント情報
    /// </summary>
    public class NotifyChannelOnOffRequestEventArgs : EventArgs
    {
        #region コンストラクタ
        /// <summary>
        /// 初期化を行うコンストラクタ
        /// </summary>
        /// <param name="nCHAREA">変更対象エリア番号</param>
        /// <param name="nCHNO">変更対象チャンネル指定方法</param>
        /// <param name="nCHANNELON">チャンネルON/OFF状態</param>
        public NotifyChannelOnOffRequestEventArgs(int nCHAREA, int nCHNO, int nCHANNELON)
        {
            // CHAREA runs 1 to 8, CHNO is the channel designation, and CHANNELON is 1 for ON and 0
            // for OFF. None of these is range-checked.
            this.CHAREA = nCHAREA;
            this.CHNO = nCHNO;
            this.CHANNELON = nCHANNELON;
        }
        #endregion

        #region プロパティの宣言と定義

        #region CHAREA プロパティ
        /// <summary>
        /// 変更対象エリア番号
        /// CHON.x
        /// xはチャンネル指定エリア番号([F4A9]番)
        /// 0x1⇒[F4A9] 番=0 時、チャンネル指定選択⾒へ
        /// 0x2⇒[F4A9] 番=1 時、チャンネル指定選択⾒へ
        /// 0x3⇒[F4A9] 番=2 時、チャンネル指定選択⾒へ
        /// 0x4⇒[F4A9] 番=3 時、チャンネル指定選択⾒へ
        /// 0x5⇒[F4A9] 番=4 時、チャンネル指定選択⾒へ
        /// 0x6⇒[F4A9] 番=5 時、チャンネル指定選択⾒へ
        /// 0x7⇒[F4A9] 番=6 時、チャンネル指定選択⾒へ
        /// 0x8⇒[F4A9] 番=7 時、チャンネル指定選択⾒へ
        /// </summary>
        public int CHAREA
        {
            get;
            private set;
        }
        #endregion

        #region CHNO プロパティ
        /// <summary>
        /// 変更対象チャンネル指定方法
        /// CHON.xx
        /// xxはチャンネル指定番号
        // [C000]→[15FF]→[CHANNEL 1]
        // [C001]→[15FF]→[CHANNEL 2]
        // [C002]→[15FF]→[CHANNEL 3]
        // [C003]→[15FF]→[CHANNEL 4]
        // [C004]→[15FF]→[CHANNEL 5]
        // [C005]→[15FF]→[CHANNEL 6]
        // [C006]→[15FF]→[CHANNEL 7]
        // [C007]→[15FF]→[CHANNEL 8]
        // [C008]→[15FF]→[CHANNEL 9]
        // [C009]→[15FF]→[CHANNEL 10]
        // [C00A]→[15FF]→[CHANNEL 11]
        // [C00B]→[15FF]→[CHANNEL 12]
        // [C00C]→[15FF]→[CHANNEL 13]
        // [C00D]→[15FF]→[CHANNEL 14]
        // [C00E]→[15FF]→[CHANNEL 15]
        // [C00F]→[15FF]→[CHANNEL MNT]
        /// </summary>
        public int CHNO
        {
            get;
            private set;
        }
        #endregion

        #region CHANNELON プロパティ
        /// <summary>
        /// チャンネルON/OFF状態
        /// /CHON.x
        /// x：1=ON、0=OFF
        /// </summary>
        public int CHANNELON
        {
            get;
            private set;
        }
        #endregion

        #endregion
    }
}
