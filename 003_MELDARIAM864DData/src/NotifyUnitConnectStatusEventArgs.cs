namespace MELDARIA.M864D.Data
{
    using System;
    
    /// <summary>
    /// UnitConnectStatusEventのイベント情報
    /// </summary>
    public class NotifyUnitConnectStatusEventArgs : EventArgs
    {
        #region コンストラクタ
        /// <summary>
        /// 初期化を行うコンストラクタ
        /// </summary>
        /// <param name="nConnectState">接続フラグ</param>
        public NotifyUnitConnectStatusEventArgs(ConnectState nConnectState)
        {
            // The connection phase as a ConnectState; the property doc lists the code values.
            this.ConnectState = nConnectState;
        }
        #endregion

        #region プロパティの宣言と定義

        #region ConnectState プロパティ
        /// <summary>
        /// 接続フラグ
        /// 0x00=接続要求 受信待機状態
        /// 0x01=接続要求 受信                 [CON]，[ABT]
        /// 0x10=接続中-　[REC][CH_CON]指令受信後 [CH_CON]，[IRQ]，[AKP]		
        ///                                                         [ABT]
        /// 0x11=接続中-　[CH_CON]指令送信後
        /// 0x20=接続中-　接続完了后[CNT]受信時 　[FCH]指令に対して，[CH_STS]，
        /// [IRQ]
        /// 0x22=接続中–　送信完了後（[CH_STS]）
        /// 0x30=接続確立中-　接続完了後 　[FCH]指令に対して，[CH_STS]，[IRQ]
        /// 0x32=接続確立後-　送信完了後（[CH_STS]）
        /// </summary>
        public ConnectState ConnectState
        {
            get;
            private set;
        }
        #endregion

        #endregion
    }
}
