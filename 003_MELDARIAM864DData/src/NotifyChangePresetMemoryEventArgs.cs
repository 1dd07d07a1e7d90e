namespace MELDARIA.M864D.Data
{
    using System;
    
    /// <summary>
    /// IsChangePresetMemoryChangedイベントのイベント情報
    /// </summary>
    public class NotifyChangePresetMemoryEventArgs : EventArgs
    {
        #region コンストラクタ
        /// <summary>
        /// 初期化を行うコンストラクタ
        /// </summary>
        /// <param name="nPRESETNO">要求の変更するメモリNo</param>
        public NotifyChangePresetMemoryEventArgs(int nPRESETNO)
        {
            // Only the low 4 bits select the memory, 0 to F; the high bits are passed through
            // unmasked.
            this.PRESETNO = nPRESETNO;
        }
        #endregion

        #region プロパティの宣言と定義
        #region PRESETNO プロパティ
        /// <summary>
        /// 要求の変更するメモリNo
        /// [REC].x
        /// x：下位4 ビットはHEX2 ビットパタンの対応メモリの変更要求。
        /// 下位4 ビットはHEX2 ビットパタンの対応メモリの変更要求。0～f の組み合
        /// わせにより0F までの変更要求が可能。
        /// 受信時は上位4 ビットはデータなしとして無視する。
        /// </summary>
        public int PRESETNO
        {
            get;
            private set;
        }
        #endregion

        #endregion
    }
}
