/*
 * Adds grouping to the EQ channel data. Changes to any EQ point, or to the grouping number, are
 * raised as request events, and ChangeGroupingDataParam copies EQ settings from another box in the
 * same group. The constructor wires every EQPointDataObj in EQPointList to one shared callback.
 * That callback raises RequestGroupingDataParamChangedEvent only while GroupingNo is nonzero and a
 * handler is attached.
 */
using System;
using System.ComponentModel;

using MELDARIA.WPFHelper;
using MELDARIA.MVVMHelper;

namespace MELDARIA.M864D.Data
{
    /// <summary>
    /// PEQのデータ保持クラス
    /// </summary>
    [Serializable]
    public class PEQChnlDataObj : EQChnlDataObj, IGroupingData, INotifyPropertyChanged
    {
        public PEQChnlDataObj(BoxEntity entBox)
            : base(entBox,5)
        {
            try
            {
                Action nRequestGroupingDataParamChangedAction = () =>
                {
                    if (GroupingNo != 0 && RequestGroupingDataParamChangedEvent != null)
                    {
                        RequestGroupingDataParamChangedEvent(
                            this, 
                            new RequestGroupingDataParamChangedEventArgs(this)
                            );
                    }
                };
            
                foreach (EQPointDataObj item in EQPointList)
                {
                    item.NotifyGroupingParamChangedAction += nRequestGroupingDataParamChangedAction;
                }
            }
            catch (Exception ex)
            {
                LoggingHelper.ErrorLog(ex);
                throw ex;
            }
        }

        public override int GroupingNo
        {
            get { return base.GroupingNo; }
            set
            {
                // Every assignment, even of the same number, notifies and raises
                // RequestGroupingNoChangedEvent.
                base.GroupingNo = value;
                OnNotifyPropertyChanged("GroupingNo");

                //対象クラスへのグルーピングNo.変更要求をかける
                if (RequestGroupingNoChangedEvent != null)
                {
                    RequestGroupingNoChangedEvent(
                        this,
                        new RequestGroupingNoChangedEventArgs(this)
                        );
                }
            }
        }

        /// <summary>
        /// PEQのグループ化数は４
        /// </summary>
        public int MaxGroupingNo { get { return 4; } }

        public void ChangeGroupingDataParam(IGroupingData objGroupingData)
        {
            // Copies only from an EQChnlDataObj with the same box type and grouping number.
            // IsSameBoxParam must also report a different box, so a box never pastes onto itself.
            if (
                objGroupingData != null && //objGroupingDataがNULLのときはNO DRIVERへの切り替えとみなし無視する
                objGroupingData.BoxEntity.BoxType == BoxEntity.BoxType &&
                objGroupingData.GroupingNo == GroupingNo
               )
            {
                EQChnlDataObj cc = objGroupingData as EQChnlDataObj;

                if (cc != null && !BoxEntity.IsSameBoxParam(cc.BoxEntity))
                {
                    PasteEQChnlData(cc, false);
                }
            }
        }

        //ここから：インターフェスメソッド

        [field: NonSerialized]
        public event EventHandler<RequestGroupingNoChangedEventArgs> RequestGroupingNoChangedEvent;
        /// <summary>
        /// NonSerialized on the backing fields keeps subscribers out of the serialized object
        /// graph.
        /// </summary>
        [field: NonSerialized]
        public event EventHandler<RequestGroupingDataParamChangedEventArgs> RequestGroupingDataParamChangedEvent;

        //ここまで：インターフェスメソッド
    }
}
