/*
 * Carries the IGroupingData object whose parameter data changed, giving handlers access to its
 * GroupingNo. The reference is fixed at construction and is the very object the raiser passed.
 */
namespace MELDARIA.M864D.Data
{
    using System;
    
    /// <summary>
    /// パラメータデータ(BoxData、UnitData)のデータが更新されたときに通知できるイベント
    /// </summary>
    public class RequestGroupingDataParamChangedEventArgs : System.EventArgs
    {
        #region コンストラクタ
        /// <summary>
        /// 初期化を行うコンストラクタ
        /// </summary>
        /// <param name="objData">IGroupingDataParamオブジェクト</param>
        public RequestGroupingDataParamChangedEventArgs(IGroupingData objData)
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
