/*
 * Runs the edit-port conversation with the unit over TCP, one request at a time. Public methods
 * put EditRequestData entries on a FIFO queue and post OnRequestSendorQuery to the GUI dispatcher.
 * That method sends the head entry only while no ack wait (the WAITACK timer) is running.
 * ProcessSend frames the entry using the payload and item count built by CreateSendEditData.
 * _SeqType records the active multi-step sequence (connection check, sync, backup, log). It
 * chooses the data source for payloads and, through NotifyError, which parent callback gets a -1
 * result when a send, an FTP transfer or the connection fails. A live-check timer queues
 * connection queries while idle, and a normal Disconnect sends a final UpdatePCConnection before
 * closing.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using System.Windows.Threading;
using MELDARIA.M864D.Data;
using MELDARIA.M864D.Data.Backup;
using MELDARIA.WPFHelper;

namespace MELDARIA.M864D.Manager
{
    public partial class DataEditManager : DataCommManagerBase
    {
        /// <summary>
        /// Raised by OnRequestSendorQuery when a request has been handed to ProcessSend and the
        /// queue is left empty. Disconnect subscribes OnPrepareDisconnectComplete to it for a
        /// single occurrence.
        /// </summary>
        public event EventHandler<NotifyDataEditEventArgs> NotifyPrepareDisconnectCompleteEvent;
        /// <summary>
        /// Receives every completion and error callback. It is set only by the public constructor,
        /// and the failure path of NotifyOnConnect uses it without a null check.
        /// </summary>
        private TcpNetworkManager _parent = null;
        /// <summary>
        /// FIFO of pending requests. Each OnRequestSendorQuery run removes and sends at most one
        /// entry.
        /// </summary>
        private Queue<EditRequestData> _requestCmdQueue = null;
        // 受信メッセージ解析データ
        private DataEditMessageParser _editMessageParser = null;
        /// <summary>
        /// Drives the periodic connection query under Constant.TIMER_KEY_QUERY. NotifyOnConnect
        /// starts it, each tick restarts it, and disconnect or close stops it.
        /// </summary>
        private TimerHelper _LiveCheckTimer = null;

        /// <summary>
        /// Timer keys, timing values and result codes used by the edit manager.
        /// </summary>
        public class Constant
        {
            // 生存確認のタイマーキー。
            public const Int32 TIMER_KEY_QUERY = 0;
            /// <summary>
            /// Same value as the literal that ProcessSend passes when it arms the WAITACK timer.
            /// </summary>
            public const Int32 WAIT_ACK = 20000;
            /// <summary>
            /// Interval passed to _LiveCheckTimer.Start on connect and on every live-check tick.
            /// </summary>
            public const Int32 CHECK_ALIVE_INTERVAL = 15000;
            public const Int32 RESULT_SUCCESS = 0;
            /// <summary>
            /// NotifyError reports failures to the parent with the literal -1, which equals this
            /// value.
            /// </summary>
            public const Int32 RESULT_FAILURE = -1;
            // 一連の手続きの完了を意味する。
            public const Int32 RESULT_COMPLETION = 1;
        }
        /// <summary>
        /// Identifies the multi-step sequence in progress. SEQUENCECLEAR means none; every
        /// single-request public method requires it and otherwise throws. BACKUP_FTP and
        /// BACKUP_CURRENT switch the payload source to BackupData, SYNCHRONIZECURRENT changes ARC
        /// mode handling, and NotifyError uses the value to pick the failure callback.
        /// </summary>
        private enum SEQUENCETYPE
        {
            SEQUENCECLEAR = 0,
            CHECKCONNECT,
            CHECKSYNC,
            SYNCHRONIZE,
            SYNCHRONIZECURRENT,
            SYNCHRONIZESTATUS,
            BACKUP_FTP,
            BACKUP_CURRENT,
            LOG_FTP,
        }
        /// <summary>
        /// Key under which the ack-wait timeout is registered on the base class's _TimeoutTimer.
        /// </summary>
        private enum TIMEOUT
        {
            WAITACK = 1,
        }
        /// <summary>
        /// One queued request: the command byte to send and the boxed arguments that
        /// CreateSendEditData turns into payload bytes.
        /// </summary>
        private class EditRequestData
        {
            /// <summary>
            /// The params array boxes each argument. CreateSendEditData unboxes with exact casts,
            /// so each value must already have the type it is read as (byte, Int64 or BOXNO). For
            /// example, an int 0 where a byte is read throws InvalidCastException, which is why
            /// callers write (byte)0.
            /// </summary>
            public EditRequestData(DataEditCommand command, params object[] param)
            {
                Command = command;
                Parameter = param;
            }
            /// <summary>
            /// Settable because QueryDataParam, UpdateDataParam and the two ARC-mode data-param
            /// commands replace it with the box-specific command while the payload is built.
            /// </summary>
            public DataEditCommand Command
            {
                get;
                set;
            }
            public object[] Parameter
            {
                get;
                private set;
            }
        }

        /// <summary>
        /// The active sequence. It is written through SeqType and reset to SEQUENCECLEAR by
        /// NotifyError.
        /// </summary>
        private SEQUENCETYPE _SeqType = SEQUENCETYPE.SEQUENCECLEAR;
        /// <summary>
        /// Boxes whose QueryDataParam request is queued but not yet built. DownloadControl adds a
        /// box and CreateSendEditData removes it, so repeated downloads of one box before it is
        /// built collapse into one request.
        /// </summary>
        private HashSet<BOXNO> _CtlQueryState = new HashSet<BOXNO>();
        /// <summary>
        /// The same bookkeeping for UpdateDataParam, maintained by UploadControl and
        /// CreateSendEditData.
        /// </summary>
        private HashSet<BOXNO> _CtlUpdateState = new HashSet<BOXNO>();
        /// <summary>
        /// The request last handed to BeginSend. In SEQUENCECLEAR, NotifyError reads its command
        /// and parameters to choose and fill the failure callback; only NotifyError sets it back to
        /// null.
        /// </summary>
        private EditRequestData _CurrentCommand = null;
        /// <summary>
        /// Working copy for backup sequences. ReceiveFTPBackupData creates it and DeleteTempFiles
        /// drops it; the other backup methods expect it to exist.
        /// </summary>
        private BackupDataTemp _BackupData = null;

        /// <summary>
        /// Creates the queue and the live-check timer, registers OnQueryPcConnection for the live
        /// check, then calls Create to register the ack-timeout handler. Any exception is logged
        /// and rethrown.
        /// </summary>
        private DataEditManager() : base(31864)
        {
            try
            {
                _requestCmdQueue = new Queue<EditRequestData>();
                _LiveCheckTimer = new TimerHelper();
                _LiveCheckTimer.RegisterTimer((object)Constant.TIMER_KEY_QUERY,
                                             OnQueryPcConnection);

                // 受信メッセージ解析データ
                _editMessageParser = null;
                SeqType = SEQUENCETYPE.SEQUENCECLEAR;

                Create();
            }
            catch (Exception ex)
            {
                LoggingHelper.ErrorLog(ex);
                throw ex;
            }
        }
        /// <summary>
        /// Runs the private constructor first, then stores the parent that receives all callbacks.
        /// </summary>
        public DataEditManager(TcpNetworkManager parent) : this()
        {
            try
            {
                _parent = parent;
            }
            catch (Exception ex)
            {
                LoggingHelper.ErrorLog(ex);
                throw ex;
            }
        }

        private bool IsSendARCFilter { get; set; }

        /// <summary>
        /// Write-only; the rest of the class reads _SeqType directly.
        /// </summary>
        private SEQUENCETYPE SeqType
        {
            set
            {
                _SeqType = value;
            }
        }

        private string FtpBaseUrl
        {
            get
            {
                return "ftp://" + TargetIPAddress.ToString() + "/";
            }
        }

        /// <summary>
        /// Queue pump, posted to the GUI dispatcher after each enqueue. Because it runs on the
        /// dispatcher, sending and the queue handling that follows happen on the GUI thread.
        /// </summary>
        private void OnRequestSendorQuery()
        {
            try
            {
                bool flag_completion = false;
                if (_requestCmdQueue.Count > 0)
                {
                    // A null _TimeoutTimer blocks every send, and a running WAITACK means a frame
                    // still awaits its reply, so at most one request is in flight. When blocked,
                    // the entry stays queued until another run is posted.
                    if (_TimeoutTimer != null && _TimeoutTimer.IsEnabled((object)(TIMEOUT.WAITACK)) == false)
                    {
                        EditRequestData reqData = _requestCmdQueue.Dequeue();
                        ProcessSend(reqData);
                        flag_completion = true;
                    }
                }
                // flag_completion is true only when an entry was handed to ProcessSend. The event
                // therefore fires right after the last queued frame goes out, not after its reply.
                // For example, Disconnect queues UpdatePCConnection on an empty queue; the entry
                // is sent, the queue is empty, and the event closes the connection.
                if (flag_completion && _requestCmdQueue.Count < 1)
                {
                    if (this.NotifyPrepareDisconnectCompleteEvent != null)
                    {
                        this.NotifyPrepareDisconnectCompleteEvent(this, new NotifyDataEditEventArgs(this));
                    }
                }
            }
            catch (Exception ex)
            {
                // A failure while building or sending reports the active sequence, or the last
                // sent single request, as failed and resets the sequence.
                NotifyError();
                LoggingHelper.ErrorLog(ex);
            }
        }
        /// <summary>
        /// Unsubscribes first, so it runs once per Disconnect call. Removing a newly built delegate
        /// works because delegates compare by target and method. It then calls base.Disconnect
        /// rather than this class's override, which would queue another UpdatePCConnection.
        /// </summary>
        private void OnPrepareDisconnectComplete(object sender, NotifyDataEditEventArgs e)
        {
            try
            {
                NotifyPrepareDisconnectCompleteEvent -= new EventHandler<NotifyDataEditEventArgs>(OnPrepareDisconnectComplete);
                base.Disconnect(true);
            }
            catch (Exception ex)
            {
                LoggingHelper.ErrorLog(ex);
            }
        }

        /// <summary>
        /// FTPによるデータ送信完了
        /// </summary>
        private void OnFTPSendComplete(object sender, FTPResultEventArgs e)
        {
            try
            {
                // Success queues NotifyStoreDataSendComplete. CreateSendEditData builds its
                // payload from the single Updating sync item and that item's LocalDate.
                if (e.IsSuccess)
                {
                    this._requestCmdQueue.Enqueue(new EditRequestData(DataEditCommand.NotifyStoreDataSendComplete));
                    DispatcherForGUI.BeginInvoke(DispatcherPriority.Normal, (Action)OnRequestSendorQuery);
                }
                else
                {
                    NotifyError();
                }
            }
            catch (Exception ex)
            {
                LoggingHelper.ErrorLog(ex);
            }
        }
        /// <summary>
        /// FTPによるデータ受信完了
        /// </summary>
        private void OnFTPReciveComplete(object sender, FTPResultEventArgs e)
        {
            try
            {
                // On success, the whole received stream is copied into an array sized to the
                // stream's length and applied to the sync item being transferred.
                if (e.IsSuccess)
                {
                    byte[] data = new byte[e.ReceivedStream.Length];
                    e.ReceivedStream.Read(data, 0, data.Length);
                    try
                    {
                        DataSyncInfo syncInfo;
                        // Single needs exactly one item with Status Updating, normally the one
                        // SynchronizeRecive marked. With none or several it throws into the empty
                        // catch below, and nothing is queued.
                        syncInfo = DataDynamic.Instance.SyncDataList.Single(item => item.Status == CONNECTSTATUS.Updating);
                        if (syncInfo != null)
                        {
                            syncInfo.SetDataToBuffer(data);
                            // Records the remote timestamp as the local timestamp of the data now
                            // held in the buffer.
                            syncInfo.LocalTimeStampBuffer = syncInfo.RemoteTimeStamp;
                            this._requestCmdQueue.Enqueue(new EditRequestData(DataEditCommand.NotifyStoreDataRecieveComplete));
                            DispatcherForGUI.BeginInvoke(DispatcherPriority.Normal, (Action)OnRequestSendorQuery);
                        }
                    }
                    catch
                    {
                    }
                    // The success path returns here whether or not the inner block worked, so
                    // NotifyError below runs only for a failed transfer.
                    return;
                }
                NotifyError();
            }
            catch (Exception ex)
            {
                LoggingHelper.ErrorLog(ex);
            }
        }
        private void OnFTPItemBackupReciveCompleted(object sender, FTPResultEventArgs e)
        {
            try
            {
                // Backup variant of the receive handler. It looks up the Updating item in
                // BackupData's list, so BackupData must exist.
                if (e.IsSuccess)
                {
                    byte[] data = new byte[e.ReceivedStream.Length];
                    e.ReceivedStream.Read(data, 0, data.Length);
                    try
                    {
                        DataSyncInfo syncInfo;
                        // Needs exactly one Updating item in the backup list, normally the one
                        // BackupFTPItemRecive marked.
                        syncInfo = BackupData.SyncDataList.Single(item => item.Status == CONNECTSTATUS.Updating);
                        if (syncInfo != null)
                        {
                            syncInfo.SetDataToBuffer(data);
                            syncInfo.LocalTimeStampBuffer = syncInfo.RemoteTimeStamp;
                            this._requestCmdQueue.Enqueue(new EditRequestData(DataEditCommand.NotifyStoreDataRecieveComplete));
                            DispatcherForGUI.BeginInvoke(DispatcherPriority.Normal, (Action)OnRequestSendorQuery);
                        }

                    }
                    catch
                    {
                    }
                    return;
                }
                NotifyError();
            }
            catch (Exception ex)
            {
                LoggingHelper.ErrorLog(ex);
            }
        }
        private void OnFTPLogReciveCompleted(object sender, FTPResultEventArgs e)
        {
            try
            {
                if (e.IsSuccess)
                {
                    byte[] data = new byte[e.ReceivedStream.Length];
                    e.ReceivedStream.Read(data, 0, data.Length);
                    // The log data goes to DataLog first. The completion notice queued next has an
                    // empty payload, so it becomes a 4-byte frame.
                    DataLog.Instance.ApplyRecievedFTPData(data);
                    this._requestCmdQueue.Enqueue(new EditRequestData(DataEditCommand.NotifyLogFileDataRecieveComplete));
                    DispatcherForGUI.BeginInvoke(DispatcherPriority.Normal, (Action)OnRequestSendorQuery);
                }
                else
                {
                    NotifyError();
                }
            }
            catch (Exception ex)
            {
                LoggingHelper.ErrorLog(ex);
            }
        }
        /// <summary>
        /// データ受信用タイマのハンドラ。
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void OnReceiveTimeout(object sender, EventArgs e)
        {
            try
            {
                // The reply did not arrive before the WAITACK timer expired. The timer is stopped
                // so it does not fire again, and the TCP client is closed.
                _TimeoutTimer.Stop((object)(TIMEOUT.WAITACK));
                if (TCPClient != null)
                {
                    TCPClient.Close();
                }
            }
            catch (Exception ex)
            {
                LoggingHelper.ErrorLog(ex);
            }
        }

        /// <summary>
        /// PCからの指示要求チェック用のタイマハンドラ。
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void OnQueryPcConnection(object sender, EventArgs e)
        {
            try
            {
                // Acts only when raised by a DispatcherTimer. It stops that timer and restarts the
                // query key through _LiveCheckTimer, so each query is followed by another
                // CHECK_ALIVE_INTERVAL wait.
                System.Windows.Threading.DispatcherTimer timer = sender as System.Windows.Threading.DispatcherTimer;
                if (timer != null)
                {
                    timer.Stop();
                    if (_LiveCheckTimer != null)
                    {
                        _LiveCheckTimer.Start((object)Constant.TIMER_KEY_QUERY, Constant.CHECK_ALIVE_INTERVAL);
                    }
                    SendQueryPcConnection();
                }
            }
            catch (Exception ex)
            {
                LoggingHelper.ErrorLog(ex);
            }
        }

        private void Create()
        {
            // Registers OnReceiveTimeout under the WAITACK key on the base class's timer. This
            // must run after the base constructor has created _TimeoutTimer.
            _TimeoutTimer.RegisterTimer((object)TIMEOUT.WAITACK,
                                       OnReceiveTimeout);

            // 受信メッセージ解析データ
            _editMessageParser = null;
        }
        /// <summary>
        /// Queues a keep-alive QueryPCConnection only when the manager is idle.
        /// </summary>
        private void SendQueryPcConnection()
        {
            // リクエストがあるなら不要。
            if (_requestCmdQueue.Count > 0)
            {
                return;
            }
            // Skipped while a frame awaits its reply, because the WAITACK timer would hold the
            // query back in OnRequestSendorQuery anyway.
            if (_TimeoutTimer != null && _TimeoutTimer.IsEnabled((object)(TIMEOUT.WAITACK)))
            {
                return;
            }
            _requestCmdQueue.Enqueue(new EditRequestData(DataEditCommand.QueryPCConnection));
            DispatcherForGUI.BeginInvoke(DispatcherPriority.Normal, (Action)OnRequestSendorQuery);
        }
        /// <summary>
        /// Frames one request as 'U', the command byte, a 16-bit length, then (only when there is a
        /// payload) a count byte and the payload. The length counts the payload plus its count
        /// byte. For example, QueryFaderBypassPattern has payload 0,1,2 and count 3, giving length
        /// 4 and an 8-byte frame; QueryPCConnection has no payload and gives a 4-byte frame.
        /// </summary>
        private void ProcessSend(EditRequestData reqData)
        {
            byte[] byteData = null;
            int valueLength = 0;

            using (MemoryStream ms = new MemoryStream(1019))
            {
                // lc is the item count for the count byte, or -1 when there is nothing to send.
                var lc = CreateSendEditData(reqData, ms);
                // A negative count drops the request, for example an unlisted command, or
                // QueryGain when no gain entry writes query data. The pump is posted again so the
                // next queued entry still goes out.
                if (lc < 0)
                {
                    DispatcherForGUI.BeginInvoke(DispatcherPriority.Normal, (Action)OnRequestSendorQuery);
                    return;
                }
                valueLength = System.Convert.ToInt32(ms.Length);
                // Adds one for the count byte that precedes the payload.
                if (valueLength > 0) { valueLength++; }
                byteData = new byte[4 + valueLength];

                using (System.IO.BinaryWriter bw = new System.IO.BinaryWriter(new System.IO.MemoryStream(byteData)))
                {
                    bw.Write(Encoding.ASCII.GetBytes("U"));
                    // The command is read after CreateSendEditData returns, so the box-specific
                    // command set by the data-param cases is the one written.
                    bw.Write((Byte)reqData.Command);
                    bw.Write(EndianHelper.Change((Int16)valueLength));
                    if (valueLength > 0)
                    {
                        // The count is stored in one byte.
                        bw.Write((Byte)lc);
                        bw.Write(ms.ToArray());
                    }
                }
            }

            // The ack timer is armed only while the base class's disconnect timer (key 1) is not
            // running. It is armed before the connection check, so a frame that is not sent still
            // leaves the timer running until it expires or is stopped.
            if (_TimeoutDisconnectTimer.IsEnabled((object)1) == false)
            {
                _TimeoutTimer.Start((object)TIMEOUT.WAITACK, 20000);
            }

            if (TCPClient != null)
            {
                // A frame is sent only on a connected client. _CurrentCommand is set just before
                // sending, so failure reports name the frame last sent.
                if (TCPClient.Connected)
                {
                    this._CurrentCommand = reqData;
                    TCPClient.BeginSend(byteData, null);
                }
            }

        }

        /// <summary>
        /// Writes the payload for reqData into ms and returns the item count that ProcessSend
        /// writes as the count byte, or -1. Some cases also replace reqData.Command or queue a
        /// follow-up request.
        /// </summary>
        private int CreateSendEditData(EditRequestData reqData, MemoryStream ms)
        {
            // The writer wraps the same stream that ProcessSend reads afterwards, and it is left
            // undisposed so ms stays open. Writes through bw and ms.WriteByte append in the order
            // they are made.
            System.IO.BinaryWriter bw = new System.IO.BinaryWriter(ms);
            var ds = DataStatic.Instance;
            // Box data normally comes from the open document's unit. targetData is null when there
            // is no document or unit; a box-based case then throws, and OnRequestSendorQuery
            // catches it and calls NotifyError.
            IUnitParamEditData targetData = (M864DDocument.GetDocument() != null && M864DDocument.GetDocument().Unit != null)
                ? M864DDocument.GetDocument().Unit.UnitParamEditData : null;
            // Backup sequences build box payloads from BackupData instead.
            if (this._SeqType == SEQUENCETYPE.BACKUP_FTP || this._SeqType == SEQUENCETYPE.BACKUP_CURRENT)
            {
                targetData = this.BackupData;
            }

            // Stays -1 for commands not listed and for box cases that write nothing.
            int retVal = -1;
            switch (reqData.Command)
            {
                // Queries without a payload return 0, so ProcessSend sends a 4-byte frame.
                case DataEditCommand.QueryPCConnection:
                    retVal = 0;
                    break;
                case DataEditCommand.QueryVersionNo:
                    retVal = 0;
                    break;
                case DataEditCommand.QueryEditStatus:
                    retVal = 0;
                    break;
                case DataEditCommand.QueryPresetNo:
                    retVal = 0;
                    break;
                // Status queries send the local status entries; the count is the number of byte
                // arrays written.
                case DataEditCommand.QueryChannelOnOff:
                    {
                        List<byte[]> array = DataDynamic.ChannelOnOffData.GetAllChannelOnOff();
                        array.ForEach(item => bw.Write(item));
                        retVal = array.Count;
                    }
                    break;
                case DataEditCommand.QueryFBSExecStatus:
                    {
                        List<byte[]> array = DataDynamic.FBSClearData.GetAllFBSClearStatus();
                        array.ForEach(item => bw.Write(item));
                        retVal = array.Count;
                    }
                    break;
                case DataEditCommand.QueryARCExecStatus:
                    {
                        List<byte[]> array = DataDynamic.ARCStatusData.GetAllARCStatus();
                        array.ForEach(item => bw.Write(item));
                        retVal = array.Count;
                    }
                    break;
                case DataEditCommand.QueryFrontPanelDetachStatus:
                    retVal = 0;
                    break;
                case DataEditCommand.QueryFrontPanelLockStatus:
                    retVal = 0;
                    break;
                case DataEditCommand.QueryAutomuteStatus:
                    {
                        List<byte[]> array = DataDynamic.AutomuteStatusData.GetAllAutomuteStatus();
                        array.ForEach(item => bw.Write(item));
                        retVal = array.Count;
                    }
                    break;
                case DataEditCommand.QueryContactClosureStatus:
                    retVal = 0;
                    break;
                case DataEditCommand.QueryZMConnectStatus:
                    retVal = 0;
                    break;
                case DataEditCommand.QueryZMSwitchStatus:
                    {
                        List<byte[]> array = DataDynamic.ZMSwitchStatus.GetAllZMSwitchStatus();
                        array.ForEach(item => bw.Write(item));
                        retVal = array.Count;
                    }
                    break;
                case DataEditCommand.QueryZMLEDStatus:
                    {
                        List<byte[]> array = DataDynamic.ZMLEDStatus.GetAllZMLEDStatus();
                        array.ForEach(item => bw.Write(item));
                        retVal = array.Count;
                    }
                    break;
                case DataEditCommand.QueryFanStatus:
                    retVal = 0;
                    break;
                // Copies each parameter, unboxed as a byte, into the payload in order. The count
                // is 1 whatever the number of bytes; for example, SetChannelMode's four bytes are
                // sent with count 1.
                case DataEditCommand.UpdatePCConnection:
                case DataEditCommand.UpdatePresetNo:
                case DataEditCommand.ExecuteChannelOnOff:
                case DataEditCommand.ExecuteFBSClear:
                case DataEditCommand.ExecuteARC:
                case DataEditCommand.ExecuteFrontPanelDetach:
                case DataEditCommand.ExecuteFrontPanelLock:
                case DataEditCommand.DisableEdit:
                case DataEditCommand.QueryChannelName:
                case DataEditCommand.QueryPresetInfo:
                case DataEditCommand.QueryContactClosureSetting:
                    // With no parameters the payload is empty, so ProcessSend sees a zero length
                    // and writes neither length nor count byte, despite the count of 1.
                    for (int i = 0; i < reqData.Parameter.Length; i++)
                    {
                        ms.WriteByte((byte)reqData.Parameter[i]);
                    }
                    retVal = 1;
                    break;
                case DataEditCommand.ExecuteStaticStore:
                case DataEditCommand.ExecuteStore:
                    // One index or preset byte, then the stamp as 8 bytes, making a 9-byte payload
                    // with count 1. Parameter[1] must be boxed as Int64 for the unboxing cast.
                    ms.WriteByte((byte)(reqData.Parameter[0]));
                    bw.Write(BitConverter.GetBytes(EndianHelper.Change((Int64)(reqData.Parameter[1]))));
                    retVal = 1;
                    break;
                // Each queried parameter takes 3 bytes, so the count is length / 3; for example,
                // 12 bytes give 4. If nothing is written the count stays -1 and the request is
                // dropped.
                case DataEditCommand.QueryGain:
                    targetData.CreateQueryEditData(ms, BOXNO.BT_GAIN);
                    if (ms.Length > 0)
                    {
                        retVal = (int)(ms.Length / 3);
                    }
                    break;
                case DataEditCommand.QueryTrim:
                    targetData.CreateQueryEditData(ms, BOXNO.BT_TRIM);
                    if (ms.Length > 0)
                    {
                        retVal = (int)(ms.Length / 3);
                    }
                    break;
                case DataEditCommand.QueryVolume:
                    // QueryVolume covers these nine boxes in this order, the same list
                    // BoxNoEnumeration yields for it.
                    targetData.CreateQueryEditData(ms, BOXNO.BT_IN_FADER);
                    targetData.CreateQueryEditData(ms, BOXNO.BT_IN_PCVOL);
                    targetData.CreateQueryEditData(ms, BOXNO.BT_IN_EXTVOL);
                    targetData.CreateQueryEditData(ms, BOXNO.BT_OUT_FADER);
                    targetData.CreateQueryEditData(ms, BOXNO.BT_OUT_PCVOL);
                    targetData.CreateQueryEditData(ms, BOXNO.BT_OUT_EXTVOL);
                    targetData.CreateQueryEditData(ms, BOXNO.BT_RECOUT_FRONTVOL);
                    targetData.CreateQueryEditData(ms, BOXNO.BT_RECOUT_PCVOL);
                    targetData.CreateQueryEditData(ms, BOXNO.BT_RECOUT_EXTVOL);

                    if (ms.Length > 0)
                    {
                        retVal = (int)(ms.Length / 3);
                    }
                    break;
                case DataEditCommand.QueryFilter:
                    targetData.CreateQueryEditData(ms, BOXNO.BT_TONE);
                    targetData.CreateQueryEditData(ms, BOXNO.BT_PEQ);

                    if (ms.Length > 0)
                    {
                        retVal = (int)(ms.Length / 3);
                    }
                    break;
                case DataEditCommand.QueryFBS:
                    targetData.CreateQueryEditData(ms, BOXNO.BT_FBS);

                    if (ms.Length > 0)
                    {
                        retVal = (int)(ms.Length / 3);
                    }
                    break;
                case DataEditCommand.QueryARCMode:
                    // Outside BACKUP_CURRENT the ARC mode is read from the document's unit rather
                    // than targetData. The flag is false only during SYNCHRONIZECURRENT, which
                    // also sets DataParam's raw query flag for BT_ARC. BACKUP_CURRENT uses
                    // BackupData and sets its own raw flag.
                    if (this._SeqType != SEQUENCETYPE.BACKUP_CURRENT)
                    {
                        M864DDocument.GetDocument().Unit.CreateARCModeQueryEditData(ms, this._SeqType != SEQUENCETYPE.SYNCHRONIZECURRENT);
                        if (this._SeqType == SEQUENCETYPE.SYNCHRONIZECURRENT) { DataParam.Instance.SetQueryRawFlag(BOXNO.BT_ARC); }
                    }
                    else
                    {
                        this.BackupData.CreateARCModeQueryEditData(ms, false);
                        this.BackupData.SetQueryRawFlag(BOXNO.BT_ARC);
                    }
                    if (ms.Length > 0)
                    {
                        retVal = (int)(ms.Length / 3);
                    }
                    break;
                case DataEditCommand.QueryMatrixMono:
                    targetData.CreateQueryEditData(ms, BOXNO.BT_MATRIX_MONO);

                    if (ms.Length > 0)
                    {
                        retVal = (int)(ms.Length / 3);
                    }
                    break;
                case DataEditCommand.QueryMatrixStereo:
                    targetData.CreateQueryEditData(ms, BOXNO.BT_MATRIX_ST);

                    if (ms.Length > 0)
                    {
                        retVal = (int)(ms.Length / 3);
                    }
                    break;
                case DataEditCommand.QueryAutomuteMono:
                    targetData.CreateQueryEditData(ms, BOXNO.BT_AUTOMUTE_MONO);

                    if (ms.Length > 0)
                    {
                        retVal = (int)(ms.Length / 3);
                    }
                    break;
                case DataEditCommand.QueryAutomuteStereo:
                    targetData.CreateQueryEditData(ms, BOXNO.BT_AUTOMUTE_ST);

                    if (ms.Length > 0)
                    {
                        retVal = (int)(ms.Length / 3);
                    }
                    break;
                case DataEditCommand.QueryRecOut:
                    targetData.CreateQueryEditData(ms, BOXNO.BT_RECOUT_ASSIGN);

                    if (ms.Length > 0)
                    {
                        retVal = (int)(ms.Length / 3);
                    }
                    break;
                case DataEditCommand.QueryAtt:
                    targetData.CreateQueryEditData(ms, BOXNO.BT_ATT);

                    if (ms.Length > 0)
                    {
                        retVal = (int)(ms.Length / 3);
                    }
                    break;
                case DataEditCommand.QueryARCFilter:
                    targetData.CreateQueryEditData(ms, BOXNO.BT_ARC);

                    if (ms.Length > 0)
                    {
                        retVal = (int)(ms.Length / 3);
                    }
                    break;
                case DataEditCommand.UpdateGain:
                    targetData.CreateSendEditData(ms, BOXNO.BT_GAIN);

                    if (ms.Length > 0)
                    {
                        // Update counts divide the payload length by the edit-record length that
                        // M864DUnit gives for the box.
                        retVal = (int)(ms.Length / M864DUnit.GetEditParamLength(BOXNO.BT_GAIN));
                    }
                    break;
                case DataEditCommand.UpdateTrim:
                    targetData.CreateSendEditData(ms, BOXNO.BT_TRIM);

                    if (ms.Length > 0)
                    {
                        retVal = (int)(ms.Length / M864DUnit.GetEditParamLength(BOXNO.BT_TRIM));
                    }
                    break;
                case DataEditCommand.UpdateVolume:
                    // Unlike QueryVolume, the two fader boxes are not written here. The count
                    // divides by BT_IN_FADER's record length for all seven boxes written.
                    targetData.CreateSendEditData(ms, BOXNO.BT_IN_PCVOL);
                    targetData.CreateSendEditData(ms, BOXNO.BT_IN_EXTVOL);
                    targetData.CreateSendEditData(ms, BOXNO.BT_OUT_PCVOL);
                    targetData.CreateSendEditData(ms, BOXNO.BT_OUT_EXTVOL);
                    targetData.CreateSendEditData(ms, BOXNO.BT_RECOUT_FRONTVOL);
                    targetData.CreateSendEditData(ms, BOXNO.BT_RECOUT_PCVOL);
                    targetData.CreateSendEditData(ms, BOXNO.BT_RECOUT_EXTVOL);

                    if (ms.Length > 0)
                    {
                        retVal = (int)(ms.Length / M864DUnit.GetEditParamLength(BOXNO.BT_IN_FADER));
                    }
                    break;
                case DataEditCommand.UpdateFilter:
                    targetData.CreateSendEditData(ms, BOXNO.BT_TONE);
                    targetData.CreateSendEditData(ms, BOXNO.BT_PEQ);

                    if (ms.Length > 0)
                    {
                        // Both filter boxes are counted with BT_TONE's record length.
                        retVal = (int)(ms.Length / M864DUnit.GetEditParamLength(BOXNO.BT_TONE));
                    }
                    break;
                case DataEditCommand.UpdateFBS:
                    targetData.CreateSendEditData(ms, BOXNO.BT_FBS);

                    if (ms.Length > 0)
                    {
                        retVal = (int)(ms.Length / M864DUnit.GetEditParamLength(BOXNO.BT_FBS));
                    }
                    break;
                case DataEditCommand.UpdateARCMode:
                    // The ARC mode is taken from the document's unit in every sequence, with the
                    // same SYNCHRONIZECURRENT handling as the query case. The count divides by the
                    // ARC-mode record length, and the payload length is printed to the console.
                    M864DDocument.GetDocument().Unit.CreateARCModeSendEditData(ms, this._SeqType != SEQUENCETYPE.SYNCHRONIZECURRENT);
                    if (this._SeqType == SEQUENCETYPE.SYNCHRONIZECURRENT) { DataParam.Instance.SetSendRawFlag(BOXNO.BT_ARC); }

                    if (ms.Length > 0)
                    {
                        retVal = (int)(ms.Length / M864DUnit.GetARCModeEditParamLength());
                    }
                    Console.WriteLine("DataEditCommand.UpdateARCMode length={0}", ms.Length);
                    break;
                case DataEditCommand.UpdateMatrixMono:
                    targetData.CreateSendEditData(ms, BOXNO.BT_MATRIX_MONO);

                    if (ms.Length > 0)
                    {
                        retVal = (int)(ms.Length / M864DUnit.GetEditParamLength(BOXNO.BT_MATRIX_MONO));
                    }
                    break;
                case DataEditCommand.UpdateMatrixStereo:
                    targetData.CreateSendEditData(ms, BOXNO.BT_MATRIX_ST);

                    if (ms.Length > 0)
                    {
                        retVal = (int)(ms.Length / M864DUnit.GetEditParamLength(BOXNO.BT_MATRIX_ST));
                    }
                    break;
                case DataEditCommand.UpdateAutomuteMono:
                    targetData.CreateSendEditData(ms, BOXNO.BT_AUTOMUTE_MONO);

                    if (ms.Length > 0)
                    {
                        retVal = (int)(ms.Length / M864DUnit.GetEditParamLength(BOXNO.BT_AUTOMUTE_MONO));
                    }
                    break;
                case DataEditCommand.UpdateAutomuteStereo:
                    targetData.CreateSendEditData(ms, BOXNO.BT_AUTOMUTE_ST);

                    if (ms.Length > 0)
                    {
                        retVal = (int)(ms.Length / M864DUnit.GetEditParamLength(BOXNO.BT_AUTOMUTE_ST));
                    }
                    break;
                case DataEditCommand.UpdateRecOut:
                    targetData.CreateSendEditData(ms, BOXNO.BT_RECOUT_ASSIGN);

                    if (ms.Length > 0)
                    {
                        retVal = (int)(ms.Length / M864DUnit.GetEditParamLength(BOXNO.BT_RECOUT_ASSIGN));
                    }
                    break;
                case DataEditCommand.UpdateAtt:
                    targetData.CreateSendEditData(ms, BOXNO.BT_ATT);

                    if (ms.Length > 0)
                    {
                        retVal = (int)(ms.Length / M864DUnit.GetEditParamLength(BOXNO.BT_ATT));
                    }
                    break;
                case DataEditCommand.UpdateARCFilter:
                    {
                        // When the builder returns false, another UpdateARCFilter is queued and
                        // the pump posted, so the builder runs again after this frame. The frame
                        // is still sent with whatever was written.
                        bool ret = targetData.CreateSendEditData(ms, BOXNO.BT_ARC);
                        if (!ret)
                        {
                            this._requestCmdQueue.Enqueue(new EditRequestData(DataEditCommand.UpdateARCFilter));
                            DispatcherForGUI.BeginInvoke(DispatcherPriority.Normal, (Action)OnRequestSendorQuery);
                        }
                    }

                    if (ms.Length > 0)
                    {
                        retVal = (int)(ms.Length / M864DUnit.GetEditParamLength(BOXNO.BT_ARC));
                    }
                    break;
                // Static queries without a payload.
                case DataEditCommand.QueryUnitName:
                case DataEditCommand.QueryControlPortNo:
                case DataEditCommand.QueryPrimaryReference:
                case DataEditCommand.QuerySwitchingSourceHost:
                case DataEditCommand.QueryLockPattern:
                case DataEditCommand.QueryUseSecurity:
                    retVal = 0;
                    break;
                case DataEditCommand.QueryFaderBypassPattern:
                    // Payload 0,1,2 with count 3, which makes an 8-byte frame.
                    for (byte i = 0; i < 3; i++)
                    {
                        ms.WriteByte(i);
                    }
                    retVal = 3;
                    break;

                case DataEditCommand.UpdateUnitName:
                    {
                        // Static uploads clear the master send flag as soon as the payload is
                        // built, before the reply. A failed send reaches NotifyError, which calls
                        // OnUploadStaticComplete with -1.
                        List<byte[]> array = DataStatic.UnitBaseData.GetUNITBASE(UNITBASE.UNITNAME);
                        DataStatic.Instance.ResetSendFlagMaster(DataStaticMaster.UnitName);
                        array.ForEach(item => bw.Write(item));
                        retVal = array.Count;
                    }
                    break;
                case DataEditCommand.UpdateControlPortNo:
                    {
                        List<byte[]> array = DataStatic.UnitBaseData.GetUNITBASE(UNITBASE.CTRLPORTNO);
                        DataStatic.Instance.ResetSendFlagMaster(DataStaticMaster.ControlPortNo);
                        array.ForEach(item => bw.Write(item));
                        retVal = array.Count;
                    }
                    break;
                case DataEditCommand.UpdatePrimaryReference:
                    {
                        List<byte[]> array = DataStatic.UnitBaseData.GetUNITBASE(UNITBASE.PRIMARY_REFERENCE);
                        DataStatic.Instance.ResetSendFlagMaster(DataStaticMaster.PrimaryReference);
                        array.ForEach(item => bw.Write(item));
                        retVal = array.Count;
                    }
                    break;
                case DataEditCommand.UpdateChannelName:
                    {
                        // The channel index comes from Parameter[0], as queued by
                        // UploadStaticChannelName.
                        byte target = (byte)reqData.Parameter[0];
                        List<byte[]> array = DataStatic.ChannelNameData.GetChannelName(target);
                        DataStatic.Instance.ResetSendFlagMaster(DataStaticMaster.ChannelName);
                        array.ForEach(item => bw.Write(item));
                        retVal = array.Count;
                    }
                    break;
                case DataEditCommand.UpdatePresetInfo:
                    {
                        byte target = (byte)reqData.Parameter[0];
                        List<byte[]> array = DataStatic.PresetInfoData.GetPresetInfo(target);
                        DataStatic.Instance.ResetSendFlagMaster(DataStaticMaster.PresetInfo);
                        array.ForEach(item => bw.Write(item));
                        retVal = array.Count;
                    }
                    break;
                case DataEditCommand.UpdateContactClosure:
                    {
                        // Writes all eight entries, 1 to 8, for the type in Parameter[0]. The
                        // count is fixed at 8 whatever each entry's array holds, and the send flag
                        // is cleared on each pass.
                        byte target1 = (byte)reqData.Parameter[0];
                        for (byte target2 = 1; target2 <= 8; target2++)
                        {
                            List<byte[]> array = DataStatic.ContactClosureData.GetContactClosure(target1, target2);
                            DataStatic.Instance.ResetSendFlagMaster(DataStaticMaster.ContactClosure);
                            array.ForEach(item => bw.Write(item));
                        }
                    }
                    retVal = 8;
                    break;
                case DataEditCommand.QueryStoreDataFinalUpdateTime:
                    {
                        // Payload bytes 1 to 24 with count 24, which makes a 29-byte frame.
                        for (int i = 1; i <= 24; i++)
                        {
                            ms.WriteByte(Convert.ToByte(i));
                        }
                    }
                    retVal = 24;
                    break;
                // Looks up the one Updating item in the backup list during backup sequences,
                // otherwise in DataDynamic's list. Single throws unless exactly one item is
                // Updating; OnRequestSendorQuery catches that and calls NotifyError. The payload
                // is that item's SynItem byte.
                case DataEditCommand.QueryStoreDataReadyForRecieve:
                case DataEditCommand.NotifyStoreDataRecieveComplete:
                    DataSyncInfo syncinfo;
                    if (this._SeqType == SEQUENCETYPE.BACKUP_FTP || this._SeqType == SEQUENCETYPE.BACKUP_CURRENT)
                    {
                        syncinfo = this.BackupData.SyncDataList.Single(item => item.Status == CONNECTSTATUS.Updating);
                    }
                    else
                    {
                        syncinfo = DataDynamic.Instance.SyncDataList.Single(item => item.Status == CONNECTSTATUS.Updating);
                    }
                    ms.WriteByte((System.Byte)syncinfo.SynItem);
                    retVal = 1;
                    break;
                case DataEditCommand.NotifyStoreDataSendComplete:
                    {
                        // Here only BACKUP_FTP uses the backup list; BACKUP_CURRENT uses
                        // DataDynamic's. The payload is the SynItem byte followed by LocalDate as
                        // an 8-byte UTC file time, 9 bytes with count 1.
                        DataSyncInfo syncitem = ((this._SeqType == SEQUENCETYPE.BACKUP_FTP) ? this.BackupData.SyncDataList : DataDynamic.Instance.SyncDataList).Single(item => item.Status == CONNECTSTATUS.Updating);
                        ms.WriteByte((System.Byte)syncitem.SynItem);
                        Byte[] stamp = BitConverter.GetBytes(EndianHelper.Change(syncitem.LocalDate.ToFileTimeUtc()));
                        ms.Write(stamp, 0, stamp.Length);
                    }
                    retVal = 1;
                    break;
                case DataEditCommand.NotifyStoreDataSaveComplete:
                    // No payload, so a 4-byte frame.
                    retVal = 0;
                    break;

                case DataEditCommand.QueryDataParam:
                    {
                        // Builds the query for one box and removes the box from _CtlQueryState, so
                        // a later DownloadControl can queue it again. The command then becomes the
                        // box-specific query; for example, DownloadControl(BT_PEQ) goes out as
                        // QueryFilter carrying only the PEQ data.
                        BOXNO box_no = (BOXNO)reqData.Parameter[0];
                        targetData.CreateQueryEditData(ms, box_no);
                        this._CtlQueryState.Remove(box_no);

                        if (ms.Length > 0)
                        {
                            retVal = (int)(ms.Length / 3);
                        }
                        // A box not listed keeps QueryDataParam as its command byte.
                        switch (box_no)
                        {
                            case BOXNO.BT_GAIN:
                                reqData.Command = DataEditCommand.QueryGain;
                                break;
                            case BOXNO.BT_TRIM:
                                reqData.Command = DataEditCommand.QueryTrim;
                                break;
                            case BOXNO.BT_IN_FADER:
                            case BOXNO.BT_IN_PCVOL:
                            case BOXNO.BT_IN_EXTVOL:
                            case BOXNO.BT_OUT_FADER:
                            case BOXNO.BT_OUT_PCVOL:
                            case BOXNO.BT_OUT_EXTVOL:
                            case BOXNO.BT_RECOUT_FRONTVOL:
                            case BOXNO.BT_RECOUT_PCVOL:
                            case BOXNO.BT_RECOUT_EXTVOL:
                                reqData.Command = DataEditCommand.QueryVolume;
                                break;
                            case BOXNO.BT_TONE:
                            case BOXNO.BT_PEQ:
                                reqData.Command = DataEditCommand.QueryFilter;
                                break;
                            case BOXNO.BT_FBS:
                                reqData.Command = DataEditCommand.QueryFBS;
                                break;
                            case BOXNO.BT_MATRIX_MONO:
                                reqData.Command = DataEditCommand.QueryMatrixMono;
                                break;
                            case BOXNO.BT_MATRIX_ST:
                                reqData.Command = DataEditCommand.QueryMatrixStereo;
                                break;
                            case BOXNO.BT_AUTOMUTE_MONO:
                                reqData.Command = DataEditCommand.QueryAutomuteMono;
                                break;
                            case BOXNO.BT_AUTOMUTE_ST:
                                reqData.Command = DataEditCommand.QueryAutomuteStereo;
                                break;
                            case BOXNO.BT_RECOUT_ASSIGN:
                                reqData.Command = DataEditCommand.QueryRecOut;
                                break;
                            case BOXNO.BT_ATT:
                                reqData.Command = DataEditCommand.QueryAtt;
                                break;
                            case BOXNO.BT_ARC:
                                reqData.Command = DataEditCommand.QueryARCFilter;
                                break;
                        }
                    }
                    break;
                case DataEditCommand.UpdateDataParam:
                    {
                        BOXNO box_no = (BOXNO)reqData.Parameter[0];
                        // When the builder returns false, the same box is queued again behind the
                        // current entry. The retry is queued directly, so _CtlUpdateState has no
                        // effect on it.
                        bool ret = targetData.CreateSendEditData(ms, box_no);
                        if (!ret)
                        {
                            this._requestCmdQueue.Enqueue(new EditRequestData(DataEditCommand.UpdateDataParam, box_no));
                            DispatcherForGUI.BeginInvoke(DispatcherPriority.Normal, (Action)OnRequestSendorQuery);
                        }
                        this._CtlUpdateState.Remove(box_no);

                        if (ms.Length > 0)
                        {
                            // Counted with the record length of the requested box, then renamed to
                            // the box-specific update command, as in the query case.
                            retVal = (int)(ms.Length / M864DUnit.GetEditParamLength((BOXNO)reqData.Parameter[0]));
                        }
                        switch (box_no)
                        {
                            case BOXNO.BT_GAIN:
                                reqData.Command = DataEditCommand.UpdateGain;
                                break;
                            case BOXNO.BT_TRIM:
                                reqData.Command = DataEditCommand.UpdateTrim;
                                break;
                            case BOXNO.BT_IN_FADER:
                            case BOXNO.BT_IN_PCVOL:
                            case BOXNO.BT_IN_EXTVOL:
                            case BOXNO.BT_OUT_FADER:
                            case BOXNO.BT_OUT_PCVOL:
                            case BOXNO.BT_OUT_EXTVOL:
                            case BOXNO.BT_RECOUT_FRONTVOL:
                            case BOXNO.BT_RECOUT_PCVOL:
                            case BOXNO.BT_RECOUT_EXTVOL:
                                reqData.Command = DataEditCommand.UpdateVolume;
                                break;
                            case BOXNO.BT_TONE:
                            case BOXNO.BT_PEQ:
                                reqData.Command = DataEditCommand.UpdateFilter;
                                break;
                            case BOXNO.BT_ARC:
                                reqData.Command = DataEditCommand.UpdateARCFilter;
                                break;
                            case BOXNO.BT_FBS:
                                reqData.Command = DataEditCommand.UpdateFBS;
                                break;
                            case BOXNO.BT_MATRIX_MONO:
                                reqData.Command = DataEditCommand.UpdateMatrixMono;
                                break;
                            case BOXNO.BT_MATRIX_ST:
                                reqData.Command = DataEditCommand.UpdateMatrixStereo;
                                break;
                            case BOXNO.BT_AUTOMUTE_MONO:
                                reqData.Command = DataEditCommand.UpdateAutomuteMono;
                                break;
                            case BOXNO.BT_AUTOMUTE_ST:
                                reqData.Command = DataEditCommand.UpdateAutomuteStereo;
                                break;
                            case BOXNO.BT_RECOUT_ASSIGN:
                                reqData.Command = DataEditCommand.UpdateRecOut;
                                break;
                            case BOXNO.BT_ATT:
                                reqData.Command = DataEditCommand.UpdateAtt;
                                break;
                        }
                    }
                    break;
                // targetData must be an M864DUnit here; the "as" cast gives null otherwise. The
                // request is then sent as QueryARCMode.
                case DataEditCommand.QueryDataParamARCMode:
                    (targetData as M864DUnit).CreateARCModeQueryEditData(ms, true);
                    if (ms.Length > 0)
                    {
                        retVal = (int)(ms.Length / 3);
                    }
                    reqData.Command = DataEditCommand.QueryARCMode;
                    break;
                // The update counterpart, counted with the ARC-mode record length and sent as
                // UpdateARCMode.
                case DataEditCommand.UpdateDataParamARCMode:
                    (targetData as M864DUnit).CreateARCModeSendEditData(ms, true);

                    if (ms.Length > 0)
                    {
                        retVal = (int)(ms.Length / M864DUnit.GetARCModeEditParamLength());
                    }
                    reqData.Command = DataEditCommand.UpdateARCMode;
                    break;

                // Log-file requests carry no payload.
                case DataEditCommand.QueryLogFileDataReadyForRecieve:
                case DataEditCommand.NotifyLogFileDataRecieveComplete:
                    retVal = 0;
                    break;
            }

            return retVal;
        }

        private void PrepareFTP()
        {
            // Sets the login that FTPClient uses for the transfers whose completions the OnFTP
            // handlers process.
            FTPClient.User = "ftp";
            FTPClient.Password = "<FTP_PASSWORD>";
        }

        /// <summary>
        /// エラーを通知する。
        /// </summary>
        private void NotifyError()
        {
            // Reports -1 to the parent for whatever was in progress, then returns to SEQUENCECLEAR
            // and forgets the current command.
            switch (_SeqType)
            {
                case SEQUENCETYPE.SEQUENCECLEAR:
                    // With no sequence running, the failure belongs to the last sent single
                    // request. A null _CurrentCommand gives no callback, and neither do commands
                    // missing from the list below, such as status queries or the keep-alive
                    // QueryPCConnection.
                    if (_CurrentCommand != null)
                    {
                        switch (_CurrentCommand.Command)
                        {
                            case DataEditCommand.UpdatePCConnection:
                                _parent.OnUpdatePcConnectionComplete(this, -1);
                                break;
                            case DataEditCommand.ExecuteStaticStore:
                                // Parameter[0] is the one-byte index or preset number the request
                                // was queued with.
                                _parent.OnStoreStaticComplete(this, -1, (byte)_CurrentCommand.Parameter[0]);
                                break;
                            case DataEditCommand.ExecuteStore:
                                _parent.OnStorePresetComplete(this, -1, (byte)_CurrentCommand.Parameter[0]);
                                break;
                            case DataEditCommand.UpdatePresetNo:
                                _parent.OnLoadPresetComplete(this, -1, (byte)_CurrentCommand.Parameter[0]);
                                break;
                            case DataEditCommand.ExecuteChannelOnOff:
                                // Reports the first two parameters: channel area and number for
                                // ExecuteChannelOnOff, and the fixed first byte and channel for
                                // FBS clear and ARC.
                                _parent.OnSetChannelComplete(this, -1, (byte)_CurrentCommand.Parameter[0], (byte)_CurrentCommand.Parameter[1]);
                                break;
                            case DataEditCommand.ExecuteFBSClear:
                                _parent.OnClearFbsComplete(this, -1, (byte)_CurrentCommand.Parameter[0], (byte)_CurrentCommand.Parameter[1]);
                                break;
                            case DataEditCommand.ExecuteARC:
                                _parent.OnArcComplete(this, -1, (byte)_CurrentCommand.Parameter[0], (byte)_CurrentCommand.Parameter[1]);
                                break;
                            case DataEditCommand.ExecuteFrontPanelDetach:
                                _parent.OnSetFrontPanelModeComplete(this, -1);
                                break;
                            case DataEditCommand.ExecuteFrontPanelLock:
                                _parent.OnSetFrontPanelLockComplete(this, -1);
                                break;
                            case DataEditCommand.DisableEdit:
                                _parent.OnSetEditModeComplete(this, -1);
                                break;
                            case DataEditCommand.QueryUnitName:
                                _parent.OnDownloadStaticComplete(this, -1, StaticKindENUM.UnitName);
                                break;
                            case DataEditCommand.QueryControlPortNo:
                                _parent.OnDownloadStaticComplete(this, -1, StaticKindENUM.ControlPortNo);
                                break;
                            case DataEditCommand.QueryPrimaryReference:
                                _parent.OnDownloadStaticComplete(this, -1, StaticKindENUM.PrimaryReference);
                                break;
                            case DataEditCommand.QueryChannelName:
                                _parent.OnDownloadStaticComplete(this, -1, StaticKindENUM.ChannelName);
                                break;
                            case DataEditCommand.QueryPresetInfo:
                                _parent.OnDownloadStaticComplete(this, -1, StaticKindENUM.PresetInfo);
                                break;
                            case DataEditCommand.QueryContactClosureSetting:
                                _parent.OnDownloadStaticComplete(this, -1, StaticKindENUM.ContactClosure);
                                break;
                            case DataEditCommand.QuerySwitchingSourceHost:
                                _parent.OnDownloadStaticComplete(this, -1, StaticKindENUM.SwitchingSourceHost);
                                break;
                            case DataEditCommand.QueryFaderBypassPattern:
                                _parent.OnDownloadStaticComplete(this, -1, StaticKindENUM.FaderBypassPattern);
                                break;
                            case DataEditCommand.QueryLockPattern:
                                _parent.OnDownloadStaticComplete(this, -1, StaticKindENUM.LockPattern);
                                break;
                            case DataEditCommand.QueryUseSecurity:
                                _parent.OnDownloadStaticComplete(this, -1, StaticKindENUM.UserSecurity);
                                break;
                            case DataEditCommand.UpdateUnitName:
                                _parent.OnUploadStaticComplete(this, -1, StaticKindENUM.UnitName);
                                break;
                            case DataEditCommand.UpdateControlPortNo:
                                _parent.OnUploadStaticComplete(this, -1, StaticKindENUM.ControlPortNo);
                                break;
                            case DataEditCommand.UpdatePrimaryReference:
                                _parent.OnUploadStaticComplete(this, -1, StaticKindENUM.PrimaryReference);
                                break;
                            case DataEditCommand.UpdateChannelName:
                                _parent.OnUploadStaticComplete(this, -1, StaticKindENUM.ChannelName);
                                break;
                            case DataEditCommand.UpdatePresetInfo:
                                _parent.OnUploadStaticComplete(this, -1, StaticKindENUM.PresetInfo);
                                break;
                            case DataEditCommand.UpdateContactClosure:
                                _parent.OnUploadStaticComplete(this, -1, StaticKindENUM.ContactClosure);
                                break;
                        }
                    }
                    break;
                case SEQUENCETYPE.CHECKCONNECT:
                    _parent.OnCheckConnectionComplete(this, -1);
                    break;
                case SEQUENCETYPE.CHECKSYNC:
                    _parent.OnCheckSyncComplete(this, -1);
                    break;
                case SEQUENCETYPE.SYNCHRONIZE:
                    // Items still Updating are marked Done before reporting, so the next sync's
                    // Single lookup does not find a leftover Updating item.
                    foreach (var item in DataDynamic.Instance.SyncDataList.Where(item => item.Status == CONNECTSTATUS.Updating))
                    {
                        item.Status = CONNECTSTATUS.Done;
                    }
                    _parent.OnSynchronizeComplete(this, -1, DIRECTION.NONE);
                    break;
                case SEQUENCETYPE.SYNCHRONIZECURRENT:
                    _parent.OnSynchronizeCurrentComplete(this, -1);
                    break;
                case SEQUENCETYPE.SYNCHRONIZESTATUS:
                    _parent.OnSynchronizeStatusComplete(this, -1);
                    break;
                // BACKUP_CURRENT has no case, so it gets no callback but is still reset below.
                case SEQUENCETYPE.BACKUP_FTP:
                    _parent.OnFTPItemBackupComplete(this, -1, DIRECTION.NONE);
                    break;
                case SEQUENCETYPE.LOG_FTP:
                    _parent.OnFTPLogReceiveComplete(this, -1);
                    break;
            }

            SeqType = SEQUENCETYPE.SEQUENCECLEAR;
            _CurrentCommand = null;
        }
        /// <summary>
        /// Closes at once when there is no client or connection, or when the disconnect is not
        /// normal. Otherwise it sends a final UpdatePCConnection(0) and lets the drain event close
        /// the connection.
        /// </summary>
        public override void Disconnect(bool bNormalDisconnect)
        {
            if (TCPClient == null)
            {
                ForceClose();
                return;
            }
            if (!TCPClient.Connected)
            {
                ForceClose();
                return;
            }
            if (!bNormalDisconnect)
            {
                ForceClose();
                return;
            }
            IsDisconnected = true;

            // Subscribed before queueing, so the drain event raised by this send reaches the
            // handler. Frames already queued go out first.
            NotifyPrepareDisconnectCompleteEvent += new EventHandler<NotifyDataEditEventArgs>(OnPrepareDisconnectComplete);
            // The mode is boxed as a byte so that CreateSendEditData's unboxing cast succeeds.
            _requestCmdQueue.Enqueue(new EditRequestData(DataEditCommand.UpdatePCConnection, (byte)0x00));
            DispatcherForGUI.BeginInvoke(DispatcherPriority.Normal, (Action)OnRequestSendorQuery);
            SetDisconnectTimer();
        }
        /// <summary>
        /// On success, tells the parent the edit port is up and starts the keep-alive queries.
        /// </summary>
        protected override void NotifyOnConnect(bool is_success)
        {
            if (is_success)
            {
                if (_parent != null)
                {
                    _parent.OnConnectEditPort(this);
                }
                if (_LiveCheckTimer != null)
                {
                    _LiveCheckTimer.Start((object)Constant.TIMER_KEY_QUERY, Constant.CHECK_ALIVE_INTERVAL);
                }
            }
            else
            {
                // This path requires _parent, which only the public constructor sets.
                _parent.OnErrorEditPort(this);
            }
        }
        /// <summary>
        /// NotifyError runs first, so the in-progress sequence or last request is reported with -1.
        /// Entries still queued are then discarded without callbacks.
        /// </summary>
        protected override void NotifyOnDisconnect()
        {
            NotifyError();
            this._requestCmdQueue.Clear();
            if (this._parent != null)
            {
                _parent.OnDisconnectEditPort(this);
            }
            if (_LiveCheckTimer != null)
            {
                _LiveCheckTimer.Stop((object)Constant.TIMER_KEY_QUERY);
            }
        }

        /// <summary>
        /// Same as a disconnect, and also stops WAITACK so a stale ack wait does not block sends on
        /// a new connection.
        /// </summary>
        protected override void NotifyOnClose()
        {
            NotifyError();
            this._requestCmdQueue.Clear();
            if (_TimeoutTimer != null)
            {
                _TimeoutTimer.Stop((object)(TIMEOUT.WAITACK));
            }
            if (_LiveCheckTimer != null)
            {
                _LiveCheckTimer.Stop((object)Constant.TIMER_KEY_QUERY);
            }
            if (_parent != null)
            {
                _parent.OnCloseEditPort(this);
            }
        }


        // for 動作シーケンス
        public void CheckConnection()
        {
            // Stopping WAITACK first lets the connection query go out even if an earlier frame is
            // still unanswered.
            if (_TimeoutTimer != null)
            {
                _TimeoutTimer.Stop((object)(TIMEOUT.WAITACK));
            }

            SeqType = SEQUENCETYPE.CHECKCONNECT;
            this._requestCmdQueue.Enqueue(new EditRequestData(DataEditCommand.QueryPCConnection));
            DispatcherForGUI.BeginInvoke(DispatcherPriority.Normal, (Action)OnRequestSendorQuery);
        }
        /// <summary>
        /// Resets every sync item to no direction and Checking before asking for the unit's edit
        /// status.
        /// </summary>
        public void CheckSync()
        {
            SeqType = SEQUENCETYPE.CHECKSYNC;
            foreach (var item in DataDynamic.Instance.SyncDataList)
            {
                item.Direction = DIRECTION.NONE;
                item.Status = CONNECTSTATUS.Checking;
            }
            this._requestCmdQueue.Enqueue(new EditRequestData(DataEditCommand.QueryEditStatus));
            DispatcherForGUI.BeginInvoke(DispatcherPriority.Normal, (Action)OnRequestSendorQuery);
        }
        /// <summary>
        /// No pump run is posted here. The notice goes out on the next OnRequestSendorQuery run
        /// posted by another call.
        /// </summary>
        public void SendWriteComplete()
        {
            this._requestCmdQueue.Enqueue(new EditRequestData(DataEditCommand.NotifyStoreDataSaveComplete));
        }

        /// <summary>
        /// Marks syncItem as the one Updating item that the payload builders and FTP handlers look
        /// up. No other item in DataDynamic's list may be Updating, or those lookups throw.
        /// </summary>
        public void SynchronizeRecive(DataSyncInfo syncItem)
        {
            SeqType = SEQUENCETYPE.SYNCHRONIZE;
            syncItem.Status = CONNECTSTATUS.Updating;
            this._requestCmdQueue.Enqueue(new EditRequestData(DataEditCommand.QueryStoreDataReadyForRecieve));
            DispatcherForGUI.BeginInvoke(DispatcherPriority.Normal, (Action)OnRequestSendorQuery);
        }
        /// <summary>
        /// Flags every box of the document's unit for sending; only UpdateGain is queued here.
        /// </summary>
        public void SynchronizeCurrentSend()
        {
            SeqType = SEQUENCETYPE.SYNCHRONIZECURRENT;
            var targetData = M864DDocument.GetDocument().Unit.UnitParamEditData;

            foreach (BOXNO boxNo in DataConst.BOXNOEnumeration())
            {
                targetData.SetAllSendFlag(boxNo);
            }
            this._requestCmdQueue.Enqueue(new EditRequestData(DataEditCommand.UpdateGain));
            DispatcherForGUI.BeginInvoke(DispatcherPriority.Normal, (Action)OnRequestSendorQuery);
        }
        /// <summary>
        /// Flags every box of the document's unit for querying; only QueryGain is queued here.
        /// </summary>
        public void SynchronizeCurrentRecive()
        {
            SeqType = SEQUENCETYPE.SYNCHRONIZECURRENT;
            var targetData = M864DDocument.GetDocument().Unit.UnitParamEditData;

            foreach (BOXNO boxNo in DataConst.BOXNOEnumeration())
            {
                targetData.SetAllQueryFlag(boxNo);
            }
            this._requestCmdQueue.Enqueue(new EditRequestData(DataEditCommand.QueryGain));
            DispatcherForGUI.BeginInvoke(DispatcherPriority.Normal, (Action)OnRequestSendorQuery);
        }
        /// <summary>
        /// Begins the status sequence with the FBS execution status query.
        /// </summary>
        public void CheckSynchronizeStatus()
        {
            SeqType = SEQUENCETYPE.SYNCHRONIZESTATUS;
            this._requestCmdQueue.Enqueue(new EditRequestData(DataEditCommand.QueryFBSExecStatus));
            DispatcherForGUI.BeginInvoke(DispatcherPriority.Normal, (Action)OnRequestSendorQuery);
        }

        /// <summary>
        /// Queues nothing when disconnected or when the box already has a pending update. For
        /// example, two calls for BT_GAIN before the first is built queue one request. For BT_ARC
        /// the ARC-mode update is queued ahead of the filter update.
        /// </summary>
        public void UploadControl(BOXNO box_no)
        {
            if (Connected && this._CtlUpdateState.Add(box_no))
            {
                if (box_no == BOXNO.BT_ARC)
                {
                    this._requestCmdQueue.Enqueue(new EditRequestData(DataEditCommand.UpdateDataParamARCMode, box_no));
                }
                this._requestCmdQueue.Enqueue(new EditRequestData(DataEditCommand.UpdateDataParam, box_no));
                DispatcherForGUI.BeginInvoke(DispatcherPriority.Normal, (Action)OnRequestSendorQuery);
            }
        }
        /// <summary>
        /// Query counterpart of UploadControl, using _CtlQueryState. For BT_ARC the ARC-mode query
        /// goes first.
        /// </summary>
        public void DownloadControl(BOXNO box_no)
        {
            if (Connected && this._CtlQueryState.Add(box_no))
            {
                if (box_no == BOXNO.BT_ARC)
                {
                    this._requestCmdQueue.Enqueue(new EditRequestData(DataEditCommand.QueryDataParamARCMode, box_no));
                }
                this._requestCmdQueue.Enqueue(new EditRequestData(DataEditCommand.QueryDataParam, box_no));
                DispatcherForGUI.BeginInvoke(DispatcherPriority.Normal, (Action)OnRequestSendorQuery);
            }
        }
        /// <summary>
        /// Static and single-request methods do nothing when disconnected and throw
        /// InvalidOperationException while a sequence runs. Unlike UploadControl they do not merge
        /// duplicate requests.
        /// </summary>
        public void UploadStaticUnitName()
        {
            if (Connected)
            {
                if (_SeqType != SEQUENCETYPE.SEQUENCECLEAR)
                {
                    throw new System.InvalidOperationException("通信シーケンスが起動中です");
                }
                this._requestCmdQueue.Enqueue(new EditRequestData(DataEditCommand.UpdateUnitName));
                DispatcherForGUI.BeginInvoke(DispatcherPriority.Normal, (Action)OnRequestSendorQuery);
            }
        }
        public void UploadStaticControlPortNo()
        {
            if (Connected)
            {
                if (_SeqType != SEQUENCETYPE.SEQUENCECLEAR)
                {
                    throw new System.InvalidOperationException("通信シーケンスが起動中です");
                }
                this._requestCmdQueue.Enqueue(new EditRequestData(DataEditCommand.UpdateControlPortNo));
                DispatcherForGUI.BeginInvoke(DispatcherPriority.Normal, (Action)OnRequestSendorQuery);
            }
        }
        public void UploadStaticPrimaryReference()
        {
            if (Connected)
            {
                if (_SeqType != SEQUENCETYPE.SEQUENCECLEAR)
                {
                    throw new System.InvalidOperationException("通信シーケンスが起動中です");
                }
                this._requestCmdQueue.Enqueue(new EditRequestData(DataEditCommand.UpdatePrimaryReference));
                DispatcherForGUI.BeginInvoke(DispatcherPriority.Normal, (Action)OnRequestSendorQuery);
            }
        }
        /// <summary>
        /// target becomes Parameter[0], which the UpdateChannelName case reads as the channel
        /// index.
        /// </summary>
        public void UploadStaticChannelName(byte target)
        {
            if (Connected)
            {
                if (_SeqType != SEQUENCETYPE.SEQUENCECLEAR)
                {
                    throw new System.InvalidOperationException("通信シーケンスが起動中です");
                }
                this._requestCmdQueue.Enqueue(new EditRequestData(DataEditCommand.UpdateChannelName, target));
                DispatcherForGUI.BeginInvoke(DispatcherPriority.Normal, (Action)OnRequestSendorQuery);
            }
        }
        /// <summary>
        /// preset_no becomes Parameter[0] of UpdatePresetInfo.
        /// </summary>
        public void UploadPresetInfo(byte preset_no)
        {
            if (Connected)
            {
                if (_SeqType != SEQUENCETYPE.SEQUENCECLEAR)
                {
                    throw new System.InvalidOperationException("通信シーケンスが起動中です");
                }
                this._requestCmdQueue.Enqueue(new EditRequestData(DataEditCommand.UpdatePresetInfo, preset_no));
                DispatcherForGUI.BeginInvoke(DispatcherPriority.Normal, (Action)OnRequestSendorQuery);
            }
        }
        /// <summary>
        /// type is read as Parameter[0], and all eight entries of that type are sent.
        /// </summary>
        public void UploadStaticContactCloure(byte type, byte ch)
        {
            if (Connected)
            {
                if (_SeqType != SEQUENCETYPE.SEQUENCECLEAR)
                {
                    throw new System.InvalidOperationException("通信シーケンスが起動中です");
                }
                this._requestCmdQueue.Enqueue(new EditRequestData(DataEditCommand.UpdateContactClosure, type, ch));
                DispatcherForGUI.BeginInvoke(DispatcherPriority.Normal, (Action)OnRequestSendorQuery);
            }
        }

        /// <summary>
        /// Static downloads follow the same guards as the uploads; failures reach
        /// OnDownloadStaticComplete with -1.
        /// </summary>
        public void DownloadStaticUnitName()
        {
            if (Connected)
            {
                if (_SeqType != SEQUENCETYPE.SEQUENCECLEAR)
                {
                    throw new System.InvalidOperationException("通信シーケンスが起動中です");
                }
                this._requestCmdQueue.Enqueue(new EditRequestData(DataEditCommand.QueryUnitName));
                DispatcherForGUI.BeginInvoke(DispatcherPriority.Normal, (Action)OnRequestSendorQuery);
            }
        }
        public void DownloadStaticControlPortNo()
        {
            if (Connected)
            {
                if (_SeqType != SEQUENCETYPE.SEQUENCECLEAR)
                {
                    throw new System.InvalidOperationException("通信シーケンスが起動中です");
                }
                this._requestCmdQueue.Enqueue(new EditRequestData(DataEditCommand.QueryControlPortNo));
                DispatcherForGUI.BeginInvoke(DispatcherPriority.Normal, (Action)OnRequestSendorQuery);
            }
        }
        public void DownloadStaticPrimaryReference()
        {
            if (Connected)
            {
                if (_SeqType != SEQUENCETYPE.SEQUENCECLEAR)
                {
                    throw new System.InvalidOperationException("通信シーケンスが起動中です");
                }
                this._requestCmdQueue.Enqueue(new EditRequestData(DataEditCommand.QueryPrimaryReference));
                DispatcherForGUI.BeginInvoke(DispatcherPriority.Normal, (Action)OnRequestSendorQuery);
            }
        }
        /// <summary>
        /// target is sent as a one-byte payload with count 1, which makes a 6-byte frame.
        /// </summary>
        public void DownloadStaticChannelName(byte target)
        {
            if (Connected)
            {
                if (_SeqType != SEQUENCETYPE.SEQUENCECLEAR)
                {
                    throw new System.InvalidOperationException("通信シーケンスが起動中です");
                }
                this._requestCmdQueue.Enqueue(new EditRequestData(DataEditCommand.QueryChannelName, target));
                DispatcherForGUI.BeginInvoke(DispatcherPriority.Normal, (Action)OnRequestSendorQuery);
            }
        }
        public void DownloadStaticPresetInfo(byte preset_no)
        {
            if (Connected)
            {
                if (_SeqType != SEQUENCETYPE.SEQUENCECLEAR)
                {
                    throw new System.InvalidOperationException("通信シーケンスが起動中です");
                }
                this._requestCmdQueue.Enqueue(new EditRequestData(DataEditCommand.QueryPresetInfo, preset_no));
                DispatcherForGUI.BeginInvoke(DispatcherPriority.Normal, (Action)OnRequestSendorQuery);
            }
        }
        /// <summary>
        /// type and ch are sent as a two-byte payload with count 1.
        /// </summary>
        public void DownloadStaticContactCloure(byte type, byte ch)
        {
            if (Connected)
            {
                if (_SeqType != SEQUENCETYPE.SEQUENCECLEAR)
                {
                    throw new System.InvalidOperationException("通信シーケンスが起動中です");
                }
                this._requestCmdQueue.Enqueue(new EditRequestData(DataEditCommand.QueryContactClosureSetting, type, ch));
                DispatcherForGUI.BeginInvoke(DispatcherPriority.Normal, (Action)OnRequestSendorQuery);
            }
        }
        public void DownloadStaticSwitchingSourceHost()
        {
            if (Connected)
            {
                if (_SeqType != SEQUENCETYPE.SEQUENCECLEAR)
                {
                    throw new System.InvalidOperationException("通信シーケンスが起動中です");
                }
                this._requestCmdQueue.Enqueue(new EditRequestData(DataEditCommand.QuerySwitchingSourceHost));
                DispatcherForGUI.BeginInvoke(DispatcherPriority.Normal, (Action)OnRequestSendorQuery);
            }
        }
        /// <summary>
        /// The payload 0,1,2 is supplied by CreateSendEditData, not by this call.
        /// </summary>
        public void DownloadStaticFaderBypassPattern()
        {
            if (Connected)
            {
                if (_SeqType != SEQUENCETYPE.SEQUENCECLEAR)
                {
                    throw new System.InvalidOperationException("通信シーケンスが起動中です");
                }
                this._requestCmdQueue.Enqueue(new EditRequestData(DataEditCommand.QueryFaderBypassPattern));

                DispatcherForGUI.BeginInvoke(DispatcherPriority.Normal, (Action)OnRequestSendorQuery);
            }
        }
        public void DownloadStaticLockPattern()
        {
            if (Connected)
            {
                if (_SeqType != SEQUENCETYPE.SEQUENCECLEAR)
                {
                    throw new System.InvalidOperationException("通信シーケンスが起動中です");
                }
                this._requestCmdQueue.Enqueue(new EditRequestData(DataEditCommand.QueryLockPattern));
                DispatcherForGUI.BeginInvoke(DispatcherPriority.Normal, (Action)OnRequestSendorQuery);
            }
        }
        public void DownloadStaticUserSecurity()
        {
            if (Connected)
            {
                if (_SeqType != SEQUENCETYPE.SEQUENCECLEAR)
                {
                    throw new System.InvalidOperationException("通信シーケンスが起動中です");
                }
                this._requestCmdQueue.Enqueue(new EditRequestData(DataEditCommand.QueryUseSecurity));
                DispatcherForGUI.BeginInvoke(DispatcherPriority.Normal, (Action)OnRequestSendorQuery);
            }
        }
        /// <summary>
        /// A failure is reported through OnUpdatePcConnectionComplete with -1.
        /// </summary>
        public void UpdatePcConnectionMode(byte mode)
        {
            if (Connected)
            {
                if (_SeqType != SEQUENCETYPE.SEQUENCECLEAR)
                {
                    throw new System.InvalidOperationException("通信シーケンスが起動中です");
                }
                this._requestCmdQueue.Enqueue(new EditRequestData(DataEditCommand.UpdatePCConnection, mode));
                DispatcherForGUI.BeginInvoke(DispatcherPriority.Normal, (Action)OnRequestSendorQuery);
            }
        }
        /// <summary>
        /// stamp is boxed as a long, which the ExecuteStaticStore case unboxes as Int64. The frame
        /// is 14 bytes: 4 header bytes, the count byte and 9 payload bytes.
        /// </summary>
        public void StoreStatic(byte index, long stamp)
        {
            if (Connected)
            {
                if (_SeqType != SEQUENCETYPE.SEQUENCECLEAR)
                {
                    throw new System.InvalidOperationException("通信シーケンスが起動中です");
                }
                this._requestCmdQueue.Enqueue(new EditRequestData(DataEditCommand.ExecuteStaticStore, index, stamp));
                DispatcherForGUI.BeginInvoke(DispatcherPriority.Normal, (Action)OnRequestSendorQuery);
            }
        }
        public void StorePreset(byte preset_no, Int64 stamp)
        {
            if (Connected)
            {
                if (_SeqType != SEQUENCETYPE.SEQUENCECLEAR)
                {
                    throw new System.InvalidOperationException("通信シーケンスが起動中です");
                }
                this._requestCmdQueue.Enqueue(new EditRequestData(DataEditCommand.ExecuteStore, preset_no, stamp));
                DispatcherForGUI.BeginInvoke(DispatcherPriority.Normal, (Action)OnRequestSendorQuery);
            }
        }
        /// <summary>
        /// A failure is reported through OnLoadPresetComplete with preset_no.
        /// </summary>
        public void LoadPreset(byte preset_no)
        {
            if (Connected)
            {
                if (_SeqType != SEQUENCETYPE.SEQUENCECLEAR)
                {
                    throw new System.InvalidOperationException("通信シーケンスが起動中です");
                }
                this._requestCmdQueue.Enqueue(new EditRequestData(DataEditCommand.UpdatePresetNo, preset_no));
                DispatcherForGUI.BeginInvoke(DispatcherPriority.Normal, (Action)OnRequestSendorQuery);
            }
        }
        /// <summary>
        /// Payload is ch_area, ch_no, 0, mode with count 1, which makes a 9-byte frame. On failure
        /// NotifyError reports ch_area and ch_no.
        /// </summary>
        public void SetChannelMode(byte ch_area, byte ch_no, byte mode)
        {
            if (Connected)
            {
                if (_SeqType != SEQUENCETYPE.SEQUENCECLEAR)
                {
                    throw new System.InvalidOperationException("通信シーケンスが起動中です");
                }
                this._requestCmdQueue.Enqueue(new EditRequestData(DataEditCommand.ExecuteChannelOnOff, ch_area, ch_no, (byte)0, mode));
                DispatcherForGUI.BeginInvoke(DispatcherPriority.Normal, (Action)OnRequestSendorQuery);
            }
        }
        /// <summary>
        /// The first payload byte is fixed at 0x01, followed by ch, 0 and cmd. A failure reports
        /// 0x01 and ch.
        /// </summary>
        public void ClearFBS(byte ch, byte cmd)
        {
            if (Connected)
            {
                if (_SeqType != SEQUENCETYPE.SEQUENCECLEAR)
                {
                    throw new System.InvalidOperationException("通信シーケンスが起動中です");
                }
                this._requestCmdQueue.Enqueue(new EditRequestData(DataEditCommand.ExecuteFBSClear, (byte)0x01, ch, (byte)0, cmd));
                DispatcherForGUI.BeginInvoke(DispatcherPriority.Normal, (Action)OnRequestSendorQuery);
            }
        }
        /// <summary>
        /// Same layout as ClearFBS with a fixed first byte of 0x03.
        /// </summary>
        public void ExecuteArc(byte ch, byte cmd)
        {
            if (Connected)
            {
                if (_SeqType != SEQUENCETYPE.SEQUENCECLEAR)
                {
                    throw new System.InvalidOperationException("通信シーケンスが起動中です");
                }
                this._requestCmdQueue.Enqueue(new EditRequestData(DataEditCommand.ExecuteARC, (byte)0x03, ch, (byte)0, cmd));
                DispatcherForGUI.BeginInvoke(DispatcherPriority.Normal, (Action)OnRequestSendorQuery);
            }
        }
        /// <summary>
        /// Each mode setter sends one mode byte with count 1, a 6-byte frame.
        /// </summary>
        public void SetFrontPanelStatus(byte mode)
        {
            if (Connected)
            {
                if (_SeqType != SEQUENCETYPE.SEQUENCECLEAR)
                {
                    throw new System.InvalidOperationException("通信シーケンスが起動中です");
                }
                this._requestCmdQueue.Enqueue(new EditRequestData(DataEditCommand.ExecuteFrontPanelDetach, mode));
                DispatcherForGUI.BeginInvoke(DispatcherPriority.Normal, (Action)OnRequestSendorQuery);
            }
        }
        public void SetFrontPanelLockStatus(byte mode)
        {
            if (Connected)
            {
                if (_SeqType != SEQUENCETYPE.SEQUENCECLEAR)
                {
                    throw new System.InvalidOperationException("通信シーケンスが起動中です");
                }
                this._requestCmdQueue.Enqueue(new EditRequestData(DataEditCommand.ExecuteFrontPanelLock, mode));
                DispatcherForGUI.BeginInvoke(DispatcherPriority.Normal, (Action)OnRequestSendorQuery);
            }
        }
        /// <summary>
        /// Sends the DisableEdit command carrying mode; failures go to OnSetEditModeComplete.
        /// </summary>
        public void SetEditMode(byte mode)
        {
            if (Connected)
            {
                if (_SeqType != SEQUENCETYPE.SEQUENCECLEAR)
                {
                    throw new System.InvalidOperationException("通信シーケンスが起動中です");
                }
                this._requestCmdQueue.Enqueue(new EditRequestData(DataEditCommand.DisableEdit, mode));
                DispatcherForGUI.BeginInvoke(DispatcherPriority.Normal, (Action)OnRequestSendorQuery);
            }
        }

        /// <summary>
        /// BackupData must exist, because in BACKUP_FTP the ready query looks for the Updating item
        /// in BackupData's list. syncItem must therefore belong to that list and be its only
        /// Updating item.
        /// </summary>
        public void BackupFTPItemRecive(DataSyncInfo syncItem)
        {
            SeqType = SEQUENCETYPE.BACKUP_FTP;
            syncItem.Status = CONNECTSTATUS.Updating;
            this._requestCmdQueue.Enqueue(new EditRequestData(DataEditCommand.QueryStoreDataReadyForRecieve));
            DispatcherForGUI.BeginInvoke(DispatcherPriority.Normal, (Action)OnRequestSendorQuery);
        }
        /// <summary>
        /// BackupData must already exist. Every item is set to PC-to-unit and Checking before the
        /// edit-status query.
        /// </summary>
        public void SendBackupData()
        {
            SeqType = SEQUENCETYPE.BACKUP_FTP;
            foreach (var item in this.BackupData.SyncDataList)
            {
                item.Direction = DIRECTION.PCtoUNIT;
                item.Status = CONNECTSTATUS.Checking;
            }
            this._requestCmdQueue.Enqueue(new EditRequestData(DataEditCommand.QueryEditStatus));
            DispatcherForGUI.BeginInvoke(DispatcherPriority.Normal, (Action)OnRequestSendorQuery);
        }

        /// <summary>
        /// Reuses an existing BackupData and creates one only when none exists, then marks every
        /// item unit-to-PC and Checking.
        /// </summary>
        public void ReceiveFTPBackupData()
        {
            if (_BackupData == null)
            {
                _BackupData = new BackupDataTemp();
            }
            SeqType = SEQUENCETYPE.BACKUP_FTP;
            foreach (var item in this.BackupData.SyncDataList)
            {
                item.Direction = DIRECTION.UNITtoPC;
                item.Status = CONNECTSTATUS.Checking;
            }
            this._requestCmdQueue.Enqueue(new EditRequestData(DataEditCommand.QueryEditStatus));
            DispatcherForGUI.BeginInvoke(DispatcherPriority.Normal, (Action)OnRequestSendorQuery);
        }
        /// <summary>
        /// Returns the first non-main-unit item whose status is Done, or null when there is none.
        /// </summary>
        public DataSyncInfo GetNextBackupDataSyncInfo()
        {
            return this.BackupData.SyncDataList.Where(item => item.SynItem != SyncItem.MainUnit).Where(item => item.Status == CONNECTSTATUS.Done).FirstOrDefault();
        }
        /// <summary>
        /// The main-unit item becomes Done if any other item is Done, otherwise Failed. For
        /// example, items Failed and Done give Done. Single requires exactly one main-unit item.
        /// </summary>
        public void CheckBackupMainUnitStatus()
        {
            this.BackupData.SyncDataList.Single(item => item.SynItem == SyncItem.MainUnit).Status = (this.BackupData.SyncDataList.Where(item => item.SynItem != SyncItem.MainUnit).Any(item => item.Status == CONNECTSTATUS.Done)) ? CONNECTSTATUS.Done : CONNECTSTATUS.Failed;
        }

        public BackupDataTemp BackupData
        {
            get
            {
                return _BackupData;
            }
        }
        /// <summary>
        /// Drops the reference to the backup copy; the next backup receive creates a new one.
        /// </summary>
        public void DeleteTempFiles()
        {
            this._BackupData = null;
        }

        /// <summary>
        /// BackupData must exist. Its boxes are flagged for querying, and because of BACKUP_CURRENT
        /// the query payloads are built from BackupData.
        /// </summary>
        public void ReceiveCurrentBackupData()
        {
            SeqType = SEQUENCETYPE.BACKUP_CURRENT;
            IUnitParamEditData targetData = this.BackupData;

            foreach (BOXNO boxNo in DataConst.BOXNOEnumeration())
            {
                targetData.SetAllQueryFlag(boxNo);
            }
            this._requestCmdQueue.Enqueue(new EditRequestData(DataEditCommand.QueryGain));
            DispatcherForGUI.BeginInvoke(DispatcherPriority.Normal, (Action)OnRequestSendorQuery);
        }

        /// <summary>
        /// Queues the log-file ready query, a 4-byte frame with no payload.
        /// </summary>
        public void ReceiveLogData()
        {
            SeqType = SEQUENCETYPE.LOG_FTP;
            this._requestCmdQueue.Enqueue(new EditRequestData(DataEditCommand.QueryLogFileDataReadyForRecieve));
            DispatcherForGUI.BeginInvoke(DispatcherPriority.Normal, (Action)OnRequestSendorQuery);
        }

        /// <summary>
        /// Lists the boxes each box query covers, in the same order CreateSendEditData writes them,
        /// and ends with BT_NOUSE.
        /// </summary>
        public static IEnumerable<BOXNO> BoxNoEnumeration(DataEditCommand command)
        {
            switch (command)
            {
                case DataEditCommand.QueryVolume:
                    yield return BOXNO.BT_IN_FADER;
                    yield return BOXNO.BT_IN_PCVOL;
                    yield return BOXNO.BT_IN_EXTVOL;
                    yield return BOXNO.BT_OUT_FADER;
                    yield return BOXNO.BT_OUT_PCVOL;
                    yield return BOXNO.BT_OUT_EXTVOL;
                    yield return BOXNO.BT_RECOUT_FRONTVOL;
                    yield return BOXNO.BT_RECOUT_PCVOL;
                    yield return BOXNO.BT_RECOUT_EXTVOL;
                    break;
                case DataEditCommand.QueryFilter:
                    yield return BOXNO.BT_TONE;
                    yield return BOXNO.BT_PEQ;
                    break;
                case DataEditCommand.QueryTrim:
                    yield return BOXNO.BT_TRIM;
                    break;
                case DataEditCommand.QueryGain:
                    yield return BOXNO.BT_GAIN;
                    break;
                case DataEditCommand.QueryFBS:
                    yield return BOXNO.BT_FBS;
                    break;
                case DataEditCommand.QueryMatrixMono:
                    yield return BOXNO.BT_MATRIX_MONO;
                    break;
                case DataEditCommand.QueryMatrixStereo:
                    yield return BOXNO.BT_MATRIX_ST;
                    break;
                case DataEditCommand.QueryAutomuteMono:
                    yield return BOXNO.BT_AUTOMUTE_MONO;
                    break;
                case DataEditCommand.QueryAutomuteStereo:
                    yield return BOXNO.BT_AUTOMUTE_ST;
                    break;
                case DataEditCommand.QueryRecOut:
                    yield return BOXNO.BT_RECOUT_ASSIGN;
                    break;
                case DataEditCommand.QueryAtt:
                    yield return BOXNO.BT_ATT;
                    break;
                case DataEditCommand.QueryARCFilter:
                    yield return BOXNO.BT_ARC;
                    break;
            }
            // BT_NOUSE comes last in every case, so a command with no match yields only BT_NOUSE.
            yield return BOXNO.BT_NOUSE;
        }
    }
}
