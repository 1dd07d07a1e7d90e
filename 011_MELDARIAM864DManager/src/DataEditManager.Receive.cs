using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Windows.Threading;
using MELDARIA.M864D.Data;
using MELDARIA.WPFHelper;

namespace MELDARIA.M864D.Manager
{
    /// <summary>
    /// DataEditManager の受信処理：応答メッセージの解析、データへの反映、シーケンスの進行。
    /// </summary>
    public partial class DataEditManager
    {
        #region 定数
        // ボックスデータの一括問合せ／一括更新の順序
        private static readonly DataEditCommand[] _QueryBoxCommands = {
            DataEditCommand.QueryGain, DataEditCommand.QueryTrim, DataEditCommand.QueryVolume, DataEditCommand.QueryFilter,
            DataEditCommand.QueryFBS, DataEditCommand.QueryARCMode, DataEditCommand.QueryMatrixMono, DataEditCommand.QueryMatrixStereo,
            DataEditCommand.QueryAutomuteMono, DataEditCommand.QueryAutomuteStereo, DataEditCommand.QueryRecOut, DataEditCommand.QueryAtt,
            DataEditCommand.QueryARCFilter };
        /// <summary>
        /// The order of these arrays drives the bulk sequences. The first command triggers queueing
        /// of the rest, and the index sets the progress percentage. NextBoxCommand tells send from
        /// receive by comparing the array reference against _UpdateBoxCommands.
        /// </summary>
        private static readonly DataEditCommand[] _UpdateBoxCommands = {
            DataEditCommand.UpdateGain, DataEditCommand.UpdateTrim, DataEditCommand.UpdateVolume, DataEditCommand.UpdateFilter,
            DataEditCommand.UpdateFBS, DataEditCommand.UpdateARCMode, DataEditCommand.UpdateMatrixMono, DataEditCommand.UpdateMatrixStereo,
            DataEditCommand.UpdateAutomuteMono, DataEditCommand.UpdateAutomuteStereo, DataEditCommand.UpdateRecOut, DataEditCommand.UpdateAtt,
            DataEditCommand.UpdateARCFilter };
        // 動的ステータスの一括問合せの順序
        private static readonly DataEditCommand[] _QueryStatusCommands = {
            DataEditCommand.QueryFBSExecStatus, DataEditCommand.QueryARCExecStatus, DataEditCommand.QueryChannelOnOff,
            DataEditCommand.QueryFrontPanelDetachStatus, DataEditCommand.QueryFrontPanelLockStatus, DataEditCommand.QueryAutomuteStatus,
            DataEditCommand.QueryContactClosureStatus, DataEditCommand.QueryZMConnectStatus, DataEditCommand.QueryZMSwitchStatus,
            DataEditCommand.QueryZMLEDStatus, DataEditCommand.QueryFanStatus };
        // 本体のログファイル名
        private const string LOG_FILE_NAME = "log.dat";
        #endregion

        // 一括送受信（SendBulk／ReceiveBulk）中
        private bool _IsBulk = false;

        #region 受信
        /// <summary>
        /// 受信キューから１メッセージずつ解析する。残りは次のディスパッチャ処理で解析する。
        /// </summary>
        protected override void NotifyOnReceive(FIFOQueue fq)
        {
            // A parser holding a partial message is kept across calls, so a message split over
            // several receives is finished here.
            DataEditMessageParser msgItem = _editMessageParser;
            if (msgItem == null)
            {
                msgItem = new DataEditMessageParser();
            }

            if (msgItem.Parsing(fq))
            {
                // Dropped only after a complete message, so the next call starts a fresh parser.
                _editMessageParser = null;
                // 応答を受けたので、応答待ちを解除する
                _TimeoutTimer.Stop((object)TIMEOUT.WAITACK);
                try
                {
                    // A failure while applying one reply is logged and reported, and the sequence
                    // still goes on to the next request below.
                    OnReceiveEdit(msgItem.Command, msgItem.Data);
                }
                catch (Exception ex)
                {
                    LoggingHelper.ErrorLog(ex);
                    NotifyError();
                }
                // 次の要求を送信
                DispatcherForGUI.BeginInvoke(DispatcherPriority.Normal, (Action)OnRequestSendorQuery);
                // Only one message is parsed per call. The rest is posted to the current thread's
                // dispatcher, and it is queued after the next send was posted.
                if (fq.GetCount() > 0)
                {
                    Dispatcher.CurrentDispatcher.BeginInvoke(DispatcherPriority.Normal, new Action<FIFOQueue>(NotifyOnReceiveAsync), fq);
                }
            }
            else
            {
                _editMessageParser = msgItem;
            }
        }

        /// <summary>
        /// 応答メッセージごとの処理
        /// </summary>
        private void OnReceiveEdit(DataEditCommand command, List<byte[]> lstData)
        {
            // Captured before the switch, because completion handling reads the parameters of the
            // request that produced this reply.
            EditRequestData reqData = _CurrentCommand;
            // Backup sequences write into BackupData. All others write into the live dynamic data.
            bool isBackup = (_SeqType == SEQUENCETYPE.BACKUP_FTP || _SeqType == SEQUENCETYPE.BACKUP_CURRENT);

            switch (command)
            {
                case DataEditCommand.QueryPCConnection:
                    // In a connection check the version query is chained here, and the sequence
                    // ends only when its reply arrives.
                    if (_SeqType == SEQUENCETYPE.CHECKCONNECT)
                    {
                        // 接続確認ではユニットのバージョンも取得する（バージョン確認で読む）
                        _requestCmdQueue.Enqueue(new EditRequestData(DataEditCommand.QueryVersionNo));
                    }
                    break;
                case DataEditCommand.QueryVersionNo:
                    DataDynamic.VersionData.SetVersion(lstData);
                    if (_SeqType == SEQUENCETYPE.CHECKCONNECT)
                    {
                        EndSequence();
                        _parent.OnCheckConnectionComplete(this, Constant.RESULT_SUCCESS);
                    }
                    break;
                case DataEditCommand.QueryEditStatus:
                    if (isBackup) { BackupData.SetEditStatus(lstData); }
                    else { DataDynamic.EditStatusData.SetEditStatus(lstData); }
                    // Check-sync and FTP backup chain edit status, then preset number, then the
                    // final update time.
                    if (_SeqType == SEQUENCETYPE.CHECKSYNC || _SeqType == SEQUENCETYPE.BACKUP_FTP)
                    {
                        _requestCmdQueue.Enqueue(new EditRequestData(DataEditCommand.QueryPresetNo));
                    }
                    break;
                case DataEditCommand.QueryPresetNo:
                    if (isBackup) { BackupData.SetPresetNo(lstData); }
                    else { DataDynamic.PresetNoData.SetPresetNo(lstData); }
                    if (_SeqType == SEQUENCETYPE.CHECKSYNC || _SeqType == SEQUENCETYPE.BACKUP_FTP)
                    {
                        _requestCmdQueue.Enqueue(new EditRequestData(DataEditCommand.QueryStoreDataFinalUpdateTime));
                    }
                    break;
                case DataEditCommand.QueryStoreDataFinalUpdateTime:
                    OnReceiveFinalUpdateTime(lstData);
                    break;

                // 動的ステータス
                case DataEditCommand.QueryFBSExecStatus: DataDynamic.FBSClearData.SetFBSClearStatus(lstData); NextStatusQuery(command); break;
                case DataEditCommand.QueryARCExecStatus: DataDynamic.ARCStatusData.SetARCStatus(lstData); NextStatusQuery(command); break;
                case DataEditCommand.QueryChannelOnOff: DataDynamic.ChannelOnOffData.SetChannelOnOff(lstData); NextStatusQuery(command); break;
                case DataEditCommand.QueryFrontPanelDetachStatus: DataDynamic.FrontPanelSeparateStatusData.SetFrontPanelSeparateStatus(lstData); NextStatusQuery(command); break;
                case DataEditCommand.QueryFrontPanelLockStatus: DataDynamic.FrontPanelLockStatusData.SetFrontPanelLockStatus(lstData); NextStatusQuery(command); break;
                case DataEditCommand.QueryAutomuteStatus: DataDynamic.AutomuteStatusData.SetAutomuteStatus(lstData); NextStatusQuery(command); break;
                case DataEditCommand.QueryContactClosureStatus: DataDynamic.ContactStatus.SetContactStatus(lstData); NextStatusQuery(command); break;
                case DataEditCommand.QueryZMConnectStatus: DataDynamic.ZMConnectStatus.SetZMConnectStatus(lstData); NextStatusQuery(command); break;
                case DataEditCommand.QueryZMSwitchStatus: DataDynamic.ZMSwitchStatus.SetZMSwitchStatus(lstData); NextStatusQuery(command); break;
                case DataEditCommand.QueryZMLEDStatus: DataDynamic.ZMLEDStatus.SetZMLEDStatus(lstData); NextStatusQuery(command); break;
                case DataEditCommand.QueryFanStatus: DataDynamic.FanStatusData.SetFanStatus(lstData); NextStatusQuery(command); break;

                // 単発コマンドの完了
                case DataEditCommand.UpdatePCConnection:
                    _parent.OnUpdatePcConnectionComplete(this, Constant.RESULT_SUCCESS);
                    break;
                case DataEditCommand.ExecuteStaticStore:
                    // These completion reports cast Parameter entries to byte, so the current
                    // request must carry them.
                    _parent.OnStoreStaticComplete(this, Constant.RESULT_SUCCESS, (byte)reqData.Parameter[0]);
                    break;
                case DataEditCommand.ExecuteStore:
                    _parent.OnStorePresetComplete(this, Constant.RESULT_SUCCESS, (byte)reqData.Parameter[0]);
                    break;
                case DataEditCommand.UpdatePresetNo:
                    _parent.OnLoadPresetComplete(this, Constant.RESULT_SUCCESS, (byte)reqData.Parameter[0]);
                    break;
                case DataEditCommand.ExecuteChannelOnOff:
                    _parent.OnSetChannelComplete(this, Constant.RESULT_SUCCESS, (byte)reqData.Parameter[0], (byte)reqData.Parameter[1]);
                    break;
                case DataEditCommand.ExecuteFBSClear:
                    _parent.OnClearFbsComplete(this, Constant.RESULT_SUCCESS, (byte)reqData.Parameter[0], (byte)reqData.Parameter[1]);
                    break;
                case DataEditCommand.ExecuteARC:
                    _parent.OnArcComplete(this, Constant.RESULT_SUCCESS, (byte)reqData.Parameter[0], (byte)reqData.Parameter[1]);
                    break;
                case DataEditCommand.ExecuteFrontPanelDetach:
                    _parent.OnSetFrontPanelModeComplete(this, Constant.RESULT_SUCCESS);
                    break;
                case DataEditCommand.ExecuteFrontPanelLock:
                    _parent.OnSetFrontPanelLockComplete(this, Constant.RESULT_SUCCESS);
                    break;
                case DataEditCommand.DisableEdit:
                    _parent.OnSetEditModeComplete(this, Constant.RESULT_SUCCESS);
                    break;

                // 静的データ
                case DataEditCommand.QueryUnitName: OnReceiveStatic(lstData, UNITBASE.UNITNAME, StaticKindENUM.UnitName); break;
                case DataEditCommand.QueryControlPortNo: OnReceiveStatic(lstData, UNITBASE.CTRLPORTNO, StaticKindENUM.ControlPortNo); break;
                case DataEditCommand.QueryPrimaryReference: OnReceiveStatic(lstData, UNITBASE.PRIMARY_REFERENCE, StaticKindENUM.PrimaryReference); break;
                case DataEditCommand.QuerySwitchingSourceHost: OnReceiveStatic(lstData, UNITBASE.SWITCHING_SOURCEHOST, StaticKindENUM.SwitchingSourceHost); break;
                case DataEditCommand.QueryFaderBypassPattern: OnReceiveStatic(lstData, UNITBASE.FADER_BYPASS, StaticKindENUM.FaderBypassPattern); break;
                case DataEditCommand.QueryLockPattern: OnReceiveStatic(lstData, UNITBASE.LOCK, StaticKindENUM.LockPattern); break;
                case DataEditCommand.QueryUseSecurity: OnReceiveStatic(lstData, UNITBASE.USERSECURITY, StaticKindENUM.UserSecurity); break;
                case DataEditCommand.QueryChannelName:
                    DataStatic.ChannelNameData.SetChannelName(lstData);
                    _parent.OnDownloadStaticComplete(this, Constant.RESULT_SUCCESS, StaticKindENUM.ChannelName);
                    break;
                case DataEditCommand.QueryPresetInfo:
                    DataStatic.PresetInfoData.SetPresetInfo(lstData);
                    _parent.OnDownloadStaticComplete(this, Constant.RESULT_SUCCESS, StaticKindENUM.PresetInfo);
                    break;
                case DataEditCommand.QueryContactClosureSetting:
                    DataStatic.ContactClosureData.SetContactClosure(lstData);
                    _parent.OnDownloadStaticComplete(this, Constant.RESULT_SUCCESS, StaticKindENUM.ContactClosure);
                    break;
                case DataEditCommand.UpdateUnitName: _parent.OnUploadStaticComplete(this, Constant.RESULT_SUCCESS, StaticKindENUM.UnitName); break;
                case DataEditCommand.UpdateControlPortNo: _parent.OnUploadStaticComplete(this, Constant.RESULT_SUCCESS, StaticKindENUM.ControlPortNo); break;
                case DataEditCommand.UpdatePrimaryReference: _parent.OnUploadStaticComplete(this, Constant.RESULT_SUCCESS, StaticKindENUM.PrimaryReference); break;
                case DataEditCommand.UpdateChannelName: _parent.OnUploadStaticComplete(this, Constant.RESULT_SUCCESS, StaticKindENUM.ChannelName); break;
                case DataEditCommand.UpdatePresetInfo: _parent.OnUploadStaticComplete(this, Constant.RESULT_SUCCESS, StaticKindENUM.PresetInfo); break;
                case DataEditCommand.UpdateContactClosure: _parent.OnUploadStaticComplete(this, Constant.RESULT_SUCCESS, StaticKindENUM.ContactClosure); break;

                // ＦＴＰによるデータ転送
                case DataEditCommand.QueryStoreDataReadyForRecieve:
                    {
                        // Exactly one item must be Updating. Single throws if there are none or
                        // several.
                        DataSyncInfo syncInfo = GetProcessingSyncInfo(isBackup);
                        PrepareFTP();
                        if (isBackup)
                        {
                            FTPClient.DownloadFile(FtpBaseUrl + syncInfo.RemoteFileName, OnFTPItemBackupReciveCompleted, false);
                        }
                        else
                        {
                            FTPClient.DownloadFile(FtpBaseUrl + syncInfo.RemoteFileName, OnFTPReciveComplete, false);
                        }
                    }
                    break;
                case DataEditCommand.NotifyStoreDataRecieveComplete:
                    {
                        DataSyncInfo syncInfo = GetProcessingSyncInfo(isBackup);
                        // A backup keeps the downloaded FTP buffer and only marks the item OK.
                        if (isBackup)
                        {
                            syncInfo.Status = CONNECTSTATUS.OK;
                            _parent.OnFTPItemBackupComplete(this, Constant.RESULT_SUCCESS, DIRECTION.UNITtoPC);
                        }
                        else
                        {
                            // The data is applied before the buffer is cleared. Reversing the two
                            // would apply an empty buffer.
                            syncInfo.SetData();
                            syncInfo.ClearBuffer();
                            syncInfo.Status = CONNECTSTATUS.OK;
                            _parent.OnSynchronizeComplete(this, Constant.RESULT_SUCCESS, DIRECTION.UNITtoPC);
                        }
                    }
                    break;
                case DataEditCommand.NotifyStoreDataSendComplete:
                    GetProcessingSyncInfo(isBackup).Status = CONNECTSTATUS.OK;
                    if (isBackup) { _parent.OnFTPItemBackupComplete(this, Constant.RESULT_SUCCESS, DIRECTION.PCtoUNIT); }
                    else { _parent.OnSynchronizeComplete(this, Constant.RESULT_SUCCESS, DIRECTION.PCtoUNIT); }
                    break;
                case DataEditCommand.NotifyStoreDataSaveComplete:
                    // Only FTP backup and synchronize end here. In any other sequence this reply
                    // is ignored.
                    if (_SeqType == SEQUENCETYPE.BACKUP_FTP)
                    {
                        EndSequence();
                        _parent.OnFTPItemBackupComplete(this, Constant.RESULT_COMPLETION, DIRECTION.PCtoUNIT);
                    }
                    else if (_SeqType == SEQUENCETYPE.SYNCHRONIZE)
                    {
                        EndSequence();
                        _parent.OnSynchronizeComplete(this, Constant.RESULT_COMPLETION, DIRECTION.PCtoUNIT);
                    }
                    break;
                case DataEditCommand.QueryLogFileDataReadyForRecieve:
                    PrepareFTP();
                    FTPClient.DownloadFile(FtpBaseUrl + LOG_FILE_NAME, OnFTPLogReciveCompleted, false);
                    break;
                case DataEditCommand.NotifyLogFileDataRecieveComplete:
                    EndSequence();
                    _parent.OnFTPLogReceiveComplete(this, Constant.RESULT_SUCCESS);
                    break;

                default:
                    // A command in neither array is ignored.
                    if (_QueryBoxCommands.Contains(command))
                    {
                        OnReceiveQueryBox(command, lstData, reqData, isBackup);
                    }
                    else if (_UpdateBoxCommands.Contains(command))
                    {
                        OnReceiveUpdateBox(command, reqData);
                    }
                    break;
            }
        }

        /// <summary>
        /// 最終更新時刻の応答：同期確認、またはバックアップ転送の開始
        /// </summary>
        private void OnReceiveFinalUpdateTime(List<byte[]> lstData)
        {
            if (_SeqType == SEQUENCETYPE.BACKUP_FTP)
            {
                BackupData.SetTimeStamp(lstData);
                DIRECTION direction = DIRECTION.UNITtoPC;
                // Every item except the main unit is set to wait for transfer. The reported
                // direction is that of the last such item, and UNITtoPC if there are none.
                foreach (var item in BackupData.SyncDataList.Where(item => item.SynItem != SyncItem.MainUnit))
                {
                    // 転送対象として待機
                    item.Status = CONNECTSTATUS.Done;
                    direction = item.Direction;
                }
                // The backup sequence is not ended here. It goes on with the item transfers.
                _parent.OnFTPItemBackupComplete(this, Constant.RESULT_SUCCESS, direction);
            }
            else
            {
                DataDynamic.TimeStampData.SetTimeStamp(lstData);
                foreach (var item in DataDynamic.Instance.SyncDataList.Where(item => item.SynItem != SyncItem.MainUnit))
                {
                    // Check-sync only compares time stamps and transfers nothing, so it ends right
                    // away.
                    item.Status = item.IsDifferent() ? CONNECTSTATUS.Different : CONNECTSTATUS.OK;
                }
                EndSequence();
                _parent.OnCheckSyncComplete(this, Constant.RESULT_SUCCESS);
            }
        }

        /// <summary>
        /// 静的データの応答
        /// </summary>
        private void OnReceiveStatic(List<byte[]> lstData, UNITBASE nUnitBase, StaticKindENUM nKind)
        {
            DataStatic.UnitBaseData.SetUNITBASE(lstData, nUnitBase);
            _parent.OnDownloadStaticComplete(this, Constant.RESULT_SUCCESS, nKind);
        }

        /// <summary>
        /// ボックスデータ問合せの応答：データへ反映し、一括処理なら次へ進む
        /// </summary>
        private void OnReceiveQueryBox(DataEditCommand command, List<byte[]> lstData, EditRequestData reqData, bool isBackup)
        {
            // ARC mode has its own apply path. Every other command is applied to each box it
            // covers.
            if (command == DataEditCommand.QueryARCMode)
            {
                if (isBackup) { BackupData.ApplyEditData(BOXNO.BT_ARC, lstData); }
                else { M864DDocument.GetDocument().Unit.ApplyARCModeEditData(lstData); }
            }
            else
            {
                IUnitParamEditData targetData = isBackup ? (IUnitParamEditData)BackupData : M864DDocument.GetDocument().Unit.UnitParamEditData;
                // BT_NOUSE entries are skipped, so one reply is applied to every real box for the
                // command.
                foreach (BOXNO boxNo in BoxNoEnumeration(command).Where(box => box != BOXNO.BT_NOUSE))
                {
                    targetData.ApplyEditData(boxNo, lstData);
                }
            }

            switch (_SeqType)
            {
                case SEQUENCETYPE.SYNCHRONIZECURRENT:
                case SEQUENCETYPE.BACKUP_CURRENT:
                    NextBoxCommand(_QueryBoxCommands, command);
                    break;
                case SEQUENCETYPE.SEQUENCECLEAR:
                    // Outside a sequence, per-box completion is reported only when the request
                    // carried a box number.
                    if (reqData != null && reqData.Parameter.Length > 0)
                    {
                        _parent.OnDownloadControlComplete(this, Constant.RESULT_SUCCESS, (BOXNO)reqData.Parameter[0]);
                    }
                    break;
            }
        }

        /// <summary>
        /// ボックスデータ更新の応答
        /// </summary>
        private void OnReceiveUpdateBox(DataEditCommand command, EditRequestData reqData)
        {
            switch (_SeqType)
            {
                case SEQUENCETYPE.SYNCHRONIZECURRENT:
                    NextBoxCommand(_UpdateBoxCommands, command);
                    break;
                case SEQUENCETYPE.SEQUENCECLEAR:
                    if (reqData != null && reqData.Parameter.Length > 0)
                    {
                        _parent.OnUploadControlComplete(this, Constant.RESULT_SUCCESS, (BOXNO)reqData.Parameter[0]);
                    }
                    break;
            }
        }

        /// <summary>
        /// 一括処理の次のコマンド。最初の応答で残りをまとめて要求し、要求が尽きたら完了。
        /// </summary>
        private void NextBoxCommand(DataEditCommand[] aryCommands, DataEditCommand command)
        {
            // The first reply queues all remaining commands at once. Later replies find the queue
            // already filled.
            int nIndex = Array.IndexOf(aryCommands, command);
            if (nIndex == 0)
            {
                foreach (DataEditCommand next in aryCommands.Skip(1))
                {
                    _requestCmdQueue.Enqueue(new EditRequestData(next));
                }
            }
            if (_SeqType == SEQUENCETYPE.BACKUP_CURRENT)
            {
                // Integer percent from the position in the array. With 13 commands, the first
                // reply gives 100 / 13 = 7 and the last gives 1300 / 13 = 100.
                _parent.OnCurrentBackupProgressState(this, (nIndex + 1) * 100 / aryCommands.Length);
            }
            // Completion is decided by an empty request queue, not by reaching the last index.
            if (_requestCmdQueue.Count > 0)
            {
                return;
            }

            // Copied before EndSequence, because it resets both the sequence type and the bulk
            // flag.
            SEQUENCETYPE seqType = _SeqType;
            bool isBulk = _IsBulk;
            EndSequence();
            if (seqType == SEQUENCETYPE.BACKUP_CURRENT)
            {
                _parent.OnCurrentBackupComplete(this, Constant.RESULT_SUCCESS);
            }
            else if (isBulk)
            {
                if (aryCommands == _UpdateBoxCommands) { _parent.OnSendBulkComplete(this, Constant.RESULT_SUCCESS); }
                else { _parent.OnReceiveBulkComplete(this, Constant.RESULT_SUCCESS); }
            }
            else
            {
                _parent.OnSynchronizeCurrentComplete(this, Constant.RESULT_SUCCESS);
            }
        }

        /// <summary>
        /// 動的ステータス同期の次の問合せ
        /// </summary>
        private void NextStatusQuery(DataEditCommand command)
        {
            // Outside a status sync, a status reply is only stored and nothing further is queued.
            if (_SeqType != SEQUENCETYPE.SYNCHRONIZESTATUS)
            {
                return;
            }
            int nIndex = Array.IndexOf(_QueryStatusCommands, command);
            if (nIndex + 1 < _QueryStatusCommands.Length)
            {
                // Each status reply queues exactly the next query, so the queries go one at a time
                // in array order.
                _requestCmdQueue.Enqueue(new EditRequestData(_QueryStatusCommands[nIndex + 1]));
            }
            else
            {
                EndSequence();
                _parent.OnSynchronizeStatusComplete(this, Constant.RESULT_SUCCESS);
            }
        }

        private DataSyncInfo GetProcessingSyncInfo(bool isBackup)
        {
            var list = isBackup ? BackupData.SyncDataList : DataDynamic.Instance.SyncDataList;
            return list.Single(item => item.Status == CONNECTSTATUS.Updating);
        }

        private void EndSequence()
        {
            // Goes through the SeqType property rather than the field, and drops the current
            // request so late replies don't reuse its parameters.
            SeqType = SEQUENCETYPE.SEQUENCECLEAR;
            _IsBulk = false;
            _CurrentCommand = null;
        }
        #endregion

        #region 送信シーケンス
        /// <summary>
        /// 同期：１項目をＦＴＰで送信する
        /// </summary>
        public void SynchronizeSend(DataSyncInfo syncItem)
        {
            SeqType = SEQUENCETYPE.SYNCHRONIZE;
            // Marked Updating before the upload so that GetProcessingSyncInfo finds this item when
            // the unit replies.
            syncItem.Status = CONNECTSTATUS.Updating;
            PrepareFTP();
            FTPClient.UploadFile(FtpBaseUrl + syncItem.RemoteFileName, new MemoryStream(syncItem.GetData()), OnFTPSendComplete, false);
        }

        /// <summary>
        /// バックアップ：１項目をＦＴＰで送信する
        /// </summary>
        public void BackupFTPItemSend(DataSyncInfo syncItem)
        {
            SeqType = SEQUENCETYPE.BACKUP_FTP;
            // Sends the stored FTP buffer rather than GetData, so the bytes are those kept from
            // the backup download.
            syncItem.Status = CONNECTSTATUS.Updating;
            PrepareFTP();
            FTPClient.UploadFile(FtpBaseUrl + syncItem.RemoteFileName, new MemoryStream(syncItem.FTPBuffer), OnFTPSendComplete, false);
        }

        /// <summary>
        /// 全ボックスデータを本体へ送信する
        /// </summary>
        public void SendBulk()
        {
            SynchronizeCurrentSend();
            // Must be set before the first reply is handled, because NextBoxCommand reads it to
            // choose the completion callback. EndSequence clears it.
            _IsBulk = true;
        }

        /// <summary>
        /// 全ボックスデータを本体から受信する
        /// </summary>
        public void ReceiveBulk()
        {
            SynchronizeCurrentRecive();
            _IsBulk = true;
        }
        #endregion
    }
}
