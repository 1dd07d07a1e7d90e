namespace MELDARIA.M864D.Data
{
    using System;
    
    /// <summary>
    /// FrontPanelLockRequestイベントのイベント情報
    /// </summary>
    public class NotifyFrontPanelLockRequestEventArgs : EventArgs
    {
        #region コンストラクタ
        /// <summary>
        /// 初期化を行うコンストラクタ
        /// </summary>
        /// <param name="nLOCKSTATUS">Unitのロック状態</param>
        public NotifyFrontPanelLockRequestEventArgs(int nLOCKSTATUS)
        {
            // The low 4 bits carry the lock level, 0 for none up to 5, as listed in the property
            // doc.
            this.LOCKSTATUS = nLOCKSTATUS;
        }
        #endregion

        #region プロパティの宣言と定義
        #region LOCKSTATUS プロパティ
        /// <summary>
        /// Unitのロック状態
        /// [F460].x
        /// x：下位4 ビットはHEX2 のロック状態。下位4 ビットはHEX2 のロック状態 指示。0=ロック状態解除。1～6 の組み合わせにより1～6 までのロック状態指示が可能。
        /// 0=none 1=min 2=mid 3=max 4=not button 5=not fader
        /// 受信時は上位4 ビットはデータなしとして無視する
        /// </summary>
        public int LOCKSTATUS
        {
            get;
            private set;
        }
        #endregion

        #endregion
    }
}
