namespace MELDARIA.M864D.Data
{
    using System;
    
    /// <summary>
    /// FrontPanelSeparateRequestイベントのイベント情報
    /// </summary>
    public class NotifyFrontPanelSeparateRequestEventArgs : EventArgs
    {
        #region コンストラクタ
        /// <summary>
        /// 初期化を行うコンストラクタ
        /// </summary>
        /// <param name="nSTATUS">FRONT PANEL SEPARATE 状態設定</param>
        public NotifyFrontPanelSeparateRequestEventArgs(int nSTATUS)
        {
            // 0 releases the operation lock and 1 requests it; other values are stored unchecked.
            this.STATUS = nSTATUS;
        }
        #endregion

        #region プロパティの宣言と定義
        #region STATUS プロパティ
        /// <summary>
        /// FRONT PANEL SEPARATE 状態設定
        /// [SLST].x
        /// 受信時に0 論理なら操作ロック状態解除、1 論理なら操作ロック指示であり、
        /// ユニットフロントパネルは[F460]指令にて部分ロック状態若しくは 全ロック状態になる。尚、状態解除、状態設定時には、[F311]出力端子を介して
        /// リモートインタフェースⅠ/Ⅱのディップスイッチ設定による外部応答設定データに出力する
        /// x= 0 or 1
        /// </summary>
        public int STATUS
        {
            get;
            private set;
        }
        #endregion

        #endregion
    }
}
