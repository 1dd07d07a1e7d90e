/*
 * Carries the IGroupingData object whose GroupingNo changed. Handlers read the number from the
 * object itself, since these arguments hold no separate old or new value.
 */
namespace MELDARIA.M864D.Data
{
    using System;

    /// <summary>
    /// パラメータデータのGroupingNoが変更されたときに通知できるイベント
    /// </summary>
    public class RequestGroupingNoChangedEventArgs : EventArgs
    {
        #region コンストラクタ
        /// <summary>
        /// 初期化を行うコンストラクタ
        /// </summary>
        /// <param name="objData">IGroupingDataParamオブジェクト</param>
        public RequestGroupingNoChangedEventArgs(IGroupingData objData)
        {
            this.DataObj = objData;
        }
        #endregion

        #region プロパティの宣言と定義

        #region DataObj プロパティ
        /// <summary>
        /// IGroupingDataParamオブジェクト
        /// </summary>
        public IGroupingData DataObj
        {
            get;
            private set;
        }
        #endregion

        #endregion
    }
}
