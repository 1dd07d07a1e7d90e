/*
 * Carries the BOXNO of updated box parameter data to handlers of DataParamUpdated. The number is
 * set once in the constructor and is read-only afterwards.
 */
namespace MELDARIA.M864D.Data
{
    using System;
    
    /// <summary>
    /// DataParamUpdatedイベントのイベント情報
    /// </summary>
    public class NotifyDataParamUpdatedEventArgs : EventArgs
    {
        #region コンストラクタ
        /// <summary>
        /// 初期化を行うコンストラクタ
        /// </summary>
        /// <param name="nBoxNo">更新されたBoxParamDataのBOXNo</param>
        public NotifyDataParamUpdatedEventArgs(BOXNO nBoxNo)
        {
            this.BoxNo = nBoxNo;
        }
        #endregion

        #region プロパティの宣言と定義
        #region BoxNo プロパティ
        /// <summary>
        /// 更新されたBoxParamDataのBOXNo
        /// </summary>
        public BOXNO BoxNo
        {
            get;
            private set;
        }
        #endregion

        #endregion
    }
}
