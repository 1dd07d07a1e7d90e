namespace MELDARIA.M864D.Data
{
    using System;
    
    /// <summary>
    /// UnitARCExecutedイベントのイベント情報
    /// </summary>
    public class NotifyUnitARCExecutedEventArgs : EventArgs
    {
        #region コンストラクタ
        /// <summary>
        /// 初期化を行うコンストラクタ
        /// </summary>
        /// <param name="nCHNO">現在選択中のChNo</param>
        public NotifyUnitARCExecutedEventArgs(int nCHNO)
        {
            // 0xff means no fader is selected; otherwise it is a MIX or matrix channel number.
            this.CHNO = nCHNO;
        }
        #endregion

        #region プロパティの宣言と定義

        #region CHNO プロパティ
        /// <summary>
        /// 現在選択中のChNo
        /// [ARCW].xx
        /// xx MIX Chの場合：MIX CH番号。
        /// 0x00 Mtx Chの場合：Mtx CH番号。フェーダー無しの場合は0xff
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
