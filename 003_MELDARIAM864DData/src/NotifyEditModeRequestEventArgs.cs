/*
 * Carries the edit mode for an edit mode request as a raw int. Its documented values run from zero
 * for the initial state to three for a parameter change request, and nothing here checks that
 * range.
 */
namespace MELDARIA.M864D.Data
{
    using System;
    
    /// <summary>
    /// NotifyEditModeRequestイベントのイベント情報
    /// </summary>
    public class NotifyEditModeRequestEventArgs : EventArgs
    {
        #region コンストラクタ
        /// <summary>
        /// 初期化を行うコンストラクタ
        /// </summary>
        /// <param name="nCOMMAND">編集中のモード</param>
        public NotifyEditModeRequestEventArgs(int nCOMMAND)
        {
            this.COMMAND = nCOMMAND;
        }
        #endregion

        #region プロパティの宣言と定義
        #region COMMAND プロパティ
        /// <summary>
        /// 編集中のモード
        /// xはM864D(Unit)が編集中のモード
        /// 0=初期状態、1=編集モード、2=編集解除、3=パラメータ変更要求
        /// [MEDT].x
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
