namespace MELDARIA.M864D.Data
{
    using System;
    
    /// <summary>
    /// ARC_ExecuteRequestイベントのイベント情報
    /// </summary>
    public class NotifyARCExecuteRequestEventArgs : EventArgs
    {
        #region コンストラクタ
        /// <summary>
        /// 初期化を行うコンストラクタ
        /// </summary>
        /// <param name="nCHNO">ARCデータ利用時チャンネル番号</param>
        /// <param name="nCOMMAND">ARC_EVENTタイプ</param>
        public NotifyARCExecuteRequestEventArgs(int nCHNO, int nCOMMAND)
        {
            // Stores the channel and the ARC event type as given; no validation is done here.
            this.CHNO = nCHNO;
            this.COMMAND = nCOMMAND;
        }
        #endregion

        #region プロパティの宣言と定義
        #region CHNO プロパティ
        /// <summary>
        /// ARCデータ利用時チャンネル番号
        /// [ARQX].xx or [ARCM].xx or [ARCS].xx or [ARCE].xx
        /// xx=CH番号 2 ビットHEX
        /// </summary>
        public int CHNO
        {
            get;
            private set;
        }

        #endregion
        #region COMMAND プロパティ
        /// <summary>
        /// ARC_EVENTタイプ
        /// 送信時16進2 ビットのみ設定可能
        /// 受信の場合は2 ビットデータも受取可能であるが、本指令受信時、該当する処理にかかわらず内部で保持するため無視
        /// 現在保持している内容は[ARCW]指令にて受信し、かつ、リモートコントロールLEDにも反映される
        /// [ARQX] or [ARCX] or [ARCM] or [ARCS] or [ARCE] 
        /// </summary>
        public int COMMAND
        {
            get;
            private set;
        }
        #endregion

        #endregion
    }
}
