/*
 * Keeps data objects that share a grouping number in step. When a PEQ, ARC or fader object reports
 * a parameter change, its parameters are copied to every other object with the same nonzero
 * number. When an object's number changes, it takes the parameters of an existing member of that
 * group. The one instance is built by the static initializer, and its constructor attaches both
 * handlers to the public delegate fields. Peers come from the current document's unit: the box
 * type's collection for PEQ and ARC, and the list for the same ChKind and FaderKind for faders.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using MELDARIA.M864D.Data;
using MELDARIA.WPFHelper;

namespace MELDARIA.M864D.Manager
{
    public sealed class GroupingManager
    {
        #region メンバ変数

        /// <summary>
        /// Created by the static field initializer, so the constructor and its handler wiring run
        /// once, before Instance is first read.
        /// </summary>
        private static GroupingManager _Instance = new GroupingManager();

        #endregion メンバ変数

        #region コンストラクタ＆デストラクタ
        private GroupingManager()
        {
            try
            {
                // The lambdas forward to the private handlers. The targets are public delegate
                // fields, not events, so any holder of Instance can invoke them directly and pass
                // the data object in the args' DataObj.
                RequestGroupingDataParamChangedEventHandler += (sender, e) => { IGroupingData_RequestGroupingDataParamChangedEventHandler(sender, e); };
                RequestGroupingNoChangedEventHandler += (sender, e) => { IGroupingData_RequestGroupingNoChangedEvent(sender, e); };
            }
            catch (Exception ex)
            {
                // Logged and rethrown; because this runs inside the static initializer, the
                // failure surfaces as a type initialization failure of the class.
                LoggingHelper.ErrorLog(ex);
                throw ex;
            }
        }
        #endregion コンストラクタ＆デストラクタ

        #region プロパティ

        public static GroupingManager Instance
        {
            get { return _Instance; }
        }

        #endregion プロパティ

        #region イベントハンドラ

        /// <summary>
        /// Handles a change of an object's grouping number by copying in the parameters of an
        /// existing group member. Example: a PEQ object set to group 2 while another PEQ object
        /// already has group 2, and IsSameBoxParam is false for that pair, receives that object's
        /// parameters through ChangeGroupingDataParam(exist).
        /// </summary>
        private void IGroupingData_RequestGroupingNoChangedEvent(object sender, RequestGroupingNoChangedEventArgs e)
        {
            try
            {
                IGroupingData objGroupingData = e.DataObj;
                // Zero means no group, so nothing is copied.
                if (objGroupingData.GroupingNo == 0) return;
                // A group number held by no other object leaves no peer to copy from.
                if (IsOnlyOneGroupingNo(objGroupingData)) return;
                IGroupingData exist = GetExistingMasterData(objGroupingData);
                // Null when no object with this number passes the IsSameBoxParam filter, and the
                // object is then left unchanged.
                if (exist != null)
                {
                    objGroupingData.ChangeGroupingDataParam(exist);
                }
                return;

            }
            catch (Exception ex)
            {
                // Errors are logged but not rethrown, so whoever invoked the delegate never sees
                // them.
                LoggingHelper.ErrorLog(ex);
            }

        }
        /// <summary>
        /// Handles a parameter change by pushing the changed object's parameters to the other
        /// members of its group. Box types other than PEQ, ARC and FADER are already stopped by the
        /// single-member check, because nothing is counted for them.
        /// </summary>
        private void IGroupingData_RequestGroupingDataParamChangedEventHandler(object sender, RequestGroupingDataParamChangedEventArgs e)
        {
            try
            {
                IGroupingData objGroupingData = e.DataObj;
                if (objGroupingData.GroupingNo == 0) return;
                if (IsOnlyOneGroupingNo(objGroupingData)) return;

                // Each element of the unit's collection for this box type is cast straight to
                // IGroupingData.
                if (objGroupingData.BoxEntity.BoxType == BoxType.PEQ || objGroupingData.BoxEntity.BoxType == BoxType.ARC)
                {
                    List<IBoxDataObjBase> LstDataObj = M864DDocument.GetDocument().Unit.GetCurrentDataObjCollection(objGroupingData.BoxEntity.BoxType);
                    foreach (IBoxDataObjBase objData in LstDataObj)
                    {
                        IGroupingData tmpData = (IGroupingData)objData;
                        if (tmpData.GroupingNo == objGroupingData.GroupingNo)
                        {
                            // An entry for which IsSameBoxParam reports a match with the source's
                            // BoxEntity is not written.
                            if (objGroupingData.BoxEntity.IsSameBoxParam(tmpData.BoxEntity)) continue;
                            tmpData.ChangeGroupingDataParam(objGroupingData);
                        }
                    }
                }
                else if (objGroupingData.BoxEntity.BoxType == BoxType.FADER)
                {
                    // A FADER object that is not a FaderKindDataObj finds no peers and changes
                    // nothing. Otherwise only objects of the same ChKind and FaderKind are
                    // considered.
                    FaderKindDataObj fdrObj = objGroupingData as FaderKindDataObj;
                    if (fdrObj != null)
                    {
                        List<IGroupingData> LstDataObj = M864DDocument.GetDocument().Unit.GetGroupingFaderKindDataObjList(fdrObj.ChKind, fdrObj.FaderKind);
                        foreach (IGroupingData tmpData in LstDataObj)
                        {
                            if (tmpData.GroupingNo == objGroupingData.GroupingNo)
                            {
                                if (objGroupingData.BoxEntity.IsSameBoxParam(tmpData.BoxEntity)) continue;
                                tmpData.ChangeGroupingDataParam(objGroupingData);
                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                LoggingHelper.ErrorLog(ex);
            }

        }
        #endregion イベントハンドラ

        #region メソッド


        /// <summary>
        /// Counts every object in the collection that shares the group number, which includes the
        /// object itself when it is a member of that collection. Returns true unless at least two
        /// are found. Example: group 3 on two PEQ objects gives nCount 2, so the result is false. A
        /// box type other than PEQ, ARC or FADER counts 0 and returns true.
        /// </summary>
        private bool IsOnlyOneGroupingNo(IGroupingData objGroupingData)
        {
            if (objGroupingData.GroupingNo == 0) return true;
            int nCount = 0;

            if (objGroupingData.BoxEntity.BoxType == BoxType.PEQ || objGroupingData.BoxEntity.BoxType == BoxType.ARC)
            {
                List<IBoxDataObjBase> LstDataObj = M864DDocument.GetDocument().Unit.GetCurrentDataObjCollection(objGroupingData.BoxEntity.BoxType);
                foreach (IBoxDataObjBase objData in LstDataObj)
                {
                    IGroupingData tmpData = (IGroupingData)objData;
                    if (tmpData.GroupingNo == objGroupingData.GroupingNo)
                    {
                        nCount++;
                    }
                }
            }
            else if (objGroupingData.BoxEntity.BoxType == BoxType.FADER)
            {
                FaderKindDataObj fdrObj = objGroupingData as FaderKindDataObj;
                if (fdrObj != null)
                {
                    List<IGroupingData> LstDataObj = M864DDocument.GetDocument().Unit.GetGroupingFaderKindDataObjList(fdrObj.ChKind, fdrObj.FaderKind);
                    foreach (IGroupingData tmpData in LstDataObj)
                    {
                        if (tmpData.GroupingNo == objGroupingData.GroupingNo)
                        {
                            nCount++;
                        }
                    }
                }
            }
            if (nCount > 1) return false;
            return true;
        }

        /// <summary>
        /// Returns the first peer, in collection order, that has the same group number and for
        /// which IsSameBoxParam is false. Returns null if there is no such peer.
        /// </summary>
        private IGroupingData GetExistingMasterData(IGroupingData objGroupingData)
        {
            if (objGroupingData.GroupingNo == 0) return null;

            if (objGroupingData.BoxEntity.BoxType == BoxType.PEQ || objGroupingData.BoxEntity.BoxType == BoxType.ARC)
            {
                List<IBoxDataObjBase> LstDataObj = M864DDocument.GetDocument().Unit.GetCurrentDataObjCollection(objGroupingData.BoxEntity.BoxType);
                foreach (IBoxDataObjBase objData in LstDataObj)
                {
                    IGroupingData tmpData = (IGroupingData)objData;
                    if (tmpData.GroupingNo == objGroupingData.GroupingNo)
                    {
                        if (objGroupingData.BoxEntity.IsSameBoxParam(tmpData.BoxEntity)) continue;
                        return tmpData;
                    }
                }
            }
            else if (objGroupingData.BoxEntity.BoxType == BoxType.FADER)
            {
                FaderKindDataObj fdrObj = objGroupingData as FaderKindDataObj;
                if (fdrObj != null)
                {
                    List<IGroupingData> LstDataObj = M864DDocument.GetDocument().Unit.GetGroupingFaderKindDataObjList(fdrObj.ChKind, fdrObj.FaderKind);
                    foreach (IGroupingData tmpData in LstDataObj)
                    {
                        if (tmpData.GroupingNo == objGroupingData.GroupingNo)
                        {
                            if (objGroupingData.BoxEntity.IsSameBoxParam(tmpData.BoxEntity)) continue;
                            return tmpData;
                        }
                    }
                }
            }
            return null;
        }


        #endregion メソッド

        #region イベント

        /// <summary>
        /// Public delegate fields; invoking one runs the handler the constructor attached.
        /// </summary>
        public EventHandler<RequestGroupingNoChangedEventArgs> RequestGroupingNoChangedEventHandler;
        public EventHandler<RequestGroupingDataParamChangedEventArgs> RequestGroupingDataParamChangedEventHandler;


        #endregion イベント

    }
}
