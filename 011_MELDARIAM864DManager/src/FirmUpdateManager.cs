/*
 * Runs a device firmware update as a timer-driven state machine that combines TCP commands with an
 * FTP file transfer. BeginFirmwareUpdate connects, NotifyOnConnect asks for the update mode, and
 * the reply sets UpdateTarget and starts sending the file; when the FTP send completes, a
 * notify-send-data command with check bytes follows. The manager then polls check status and write
 * status once a second, waits for the device to fall silent while it reboots, and reconnects. It
 * finishes when a reconnect finds the device reporting AFTER_CONVERT. _WaitMode, shared by every
 * handler, decides what each timeout and reply does, _ErrorCode keeps the first failure, and Abort
 * and FinalizeTransfer both end in Disconnect(true).
 */
using System;

using System.IO;
using System.Net;
using System.Windows;
using System.Windows.Threading;
using System.Text.RegularExpressions;

using MELDARIA.WPFHelper;
using MELDARIA.UsabilityHelper;

namespace MELDARIA.M864D.Manager
{
    //===================================================
    // ファームウェアアップデートを管理するクラスです。
    //===================================================
    public partial class FirmUpdateManager : DataCommManagerBase
    {
        //===========================================================
        // 内部定数
        //===========================================================

        private const string m_sLoaderData = "loader.bin";
        private const string m_sConverterData = "firmware.bin";
        private const string m_sAppFirmwareData = "firmware.bin";

        //===========================================================
        // イベントレジスタ
        //===========================================================

        public event EventHandler<NotifyFirmUpdateEventArgs> NotifyConnectedEvent;
        /// <summary>
        /// Raised by NotifyOnDisconnect only when no abort was requested; after an abort,
        /// NotifyAbortedEvent is raised in its place.
        /// </summary>
        public event EventHandler<NotifyFirmUpdateEventArgs> NotifyDisconnectedEvent;
        /// <summary>
        /// Raised for each FTP chunk, each poll reply and each phase change; subscribers read
        /// WaitMode, ErrorCode and ProgressHelper from the manager passed as DataTransferState.
        /// </summary>
        public event EventHandler<NotifyFirmUpdateEventArgs> NotifyProgressEvent;
        /// <summary>
        /// Raised from FinalizeTransfer before it disconnects, when ErrorCode is already SUCCESS.
        /// </summary>
        public event EventHandler<NotifyFirmUpdateEventArgs> NotifyCompletedEvent;
        /// <summary>
        /// Raised on a failed first connect, on a reconnect timeout outside Reconnect mode, on a
        /// close outside Reconnect mode, and on a disconnect after Abort.
        /// </summary>
        public event EventHandler<NotifyFirmUpdateEventArgs> NotifyAbortedEvent;

        //===========================================================
        // フィールド
        //===========================================================

        private WAITMODE _WaitMode;
        /// <summary>
        /// Holds the first failure only: every handler overwrites it only while it is still
        /// INPROGRESS, so a later CONNECTRESET cannot hide an earlier BADREPLY. FinalizeTransfer is
        /// the one place that sets it unconditionally, to SUCCESS.
        /// </summary>
        private ERRORCODE _ErrorCode;
        private string _TempPath;
        /// <summary>
        /// Path of a temporary file that is deleted once an FTP send succeeds, then cleared so it
        /// is not deleted twice.
        /// </summary>
        private string _TempFileName;
        /// <summary>
        /// Counts "still busy" poll replies (status 0) in the check and write phases; reset to zero
        /// on entering the check phase and again when checking completes, so the write phase also
        /// counts from zero.
        /// </summary>
        private int _CheckingCount = 0;
        /// <summary>
        /// Set once by Abort so repeated failures disconnect only once; FTP callbacks and
        /// NotifyOnDisconnect also read it to tell an abort from a normal end.
        /// </summary>
        private bool _bAbort;
        /// <summary>
        /// Accumulates the byte counts reported by FTP progress callbacks.
        /// </summary>
        private ProgressHelper _ProgressHelper;

        //===========================================================
        // コンストラクタとデストラクタ
        //===========================================================

        public FirmUpdateManager()
            : base(60000)
        {
            // Any failure here is logged and rethrown, so construction fails as a whole.
            try
            {
                _WaitMode = WAITMODE.Idle;
                _ErrorCode = ERRORCODE.INPROGRESS;
                _TempPath = Path.GetTempPath();
                // Path.GetTempPath already ends with a separator, so this yields a subfolder such
                // as "...\Temp\M864D\" with a trailing backslash ready for file names.
                _TempPath = string.Format(@"{0}M864D\", _TempPath);
                if (!Directory.Exists(_TempPath))
                {
                    Directory.CreateDirectory(_TempPath);
                }

                // Each timeout id is tied to its handler, so a later Start with that id ends in
                // the matching On...Timeout method.
                _TimeoutTimer.RegisterTimer(TIMEOUT.RECONNECT, OnReconnectTimeout);
                _TimeoutTimer.RegisterTimer(TIMEOUT.RECEIVE, OnReceiveTimeout);
                _TimeoutTimer.RegisterTimer(TIMEOUT.REQUEST, OnRequestTimeout);
                _TimeoutTimer.RegisterTimer(TIMEOUT.REBOOT, OnRebootTimeout);
                _TimeoutTimer.RegisterTimer(TIMEOUT.RECONFIRM, OnRecomfirmTimeout);
            }
            catch (Exception e)
            {
                LoggingHelper.ErrorLog(e);
                throw e;
            }
        }

        //===========================================================
        // プロパティ
        //===========================================================

        public WAITMODE WaitMode
        {
            get
            {
                return _WaitMode;
            }
        }

        public ERRORCODE ErrorCode
        {
            get
            {
                return _ErrorCode;
            }
        }

        /// <summary>
        /// Set only from the device's update-mode reply. It picks the converter or application
        /// check text and stage file, and, when a reconnect finds AFTER_CONVERT, it means the
        /// update is finished.
        /// </summary>
        private UPDT_TARGET UpdateTarget
        {
            get;
            set;
        }

        public ProgressHelper ProgressHelper
        {
            get
            {
                return _ProgressHelper;
            }
        }

        //===========================================================
        // FTP Send 完了イベント
        //===========================================================

        private void OnFTPSendResult(object sender, FTPResultEventArgs e)
        {
            try
            {
                // Once an abort has been requested, any FTP result just routes to Abort, which
                // does nothing after its first call.
                if (_bAbort)
                {
                    Abort();
                }
                else
                {
                    if( !e.IsSuccess )
                    {
                        // A WebException whose message contains the passive-mode reply text is
                        // reported as FIREWALLERROR instead of a plain FTPERROR.
                        if (typeof(System.Net.WebException).IsInstanceOfType(e.Error))
                        {
                            var re0 = new Regex(@"227 Entering Passive Mode");
                            var ma0 = re0.Match(e.Error.Message);
                            if (ma0.Success)
                            {
                                _ErrorCode = ERRORCODE.FIREWALLERROR;
                            }
                        }
                        
                        // Only sets FTPERROR when no more specific error, such as FIREWALLERROR
                        // just above, has been recorded.
                        if ( _ErrorCode == ERRORCODE.INPROGRESS )
                        {
                            _ErrorCode = ERRORCODE.FTPERROR;
                        }
                        Abort();
                    }
                    else
                    {
                        if (_TempFileName != null)
                        {
                            File.Delete(_TempFileName);
                            _TempFileName = null;
                        }

                        // A successful file send moves the device to the next step: the
                        // notify-send-data command that carries the check bytes.
                        NotifySendData();
                    }
                }
            }
            catch (Exception ex)
            {
                LoggingHelper.ErrorLog(ex);
            }
        }

        private void OnFTPSendProcess(object sender, FTPProcessEventArgs e)
        {
            try
            {
                if (_bAbort)
                {
                    Abort();
                }
                else
                {
                    if (!e.IsSuccess)
                    {
                        if (_ErrorCode == ERRORCODE.INPROGRESS)
                        {
                            _ErrorCode = ERRORCODE.FTPERROR;
                        }
                        Abort();
                    }
                    else
                    {
                        // Each chunk adds its size to the running total before the progress event,
                        // so subscribers see the updated count.
                        _ProgressHelper.Add(e.DataSize);

                        if (this.NotifyProgressEvent != null)
                        {
                            this.NotifyProgressEvent(this, new NotifyFirmUpdateEventArgs(this));
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                LoggingHelper.ErrorLog(ex);
            }
        }

        //===========================================================
        // タイムアウトイベント処理
        //===========================================================

        private void OnReconnectTimeout(object sender, EventArgs e)
        {
            try
            {
                DispatcherTimer timer = sender as DispatcherTimer;
                if (timer != null)
                {
                    // Each timeout handler stops its own timer through the firing timer's Tag,
                    // making every timeout fire once per Start.
                    _TimeoutTimer.Stop(timer.Tag);

                    DeleteResource();
                    // Outside Reconnect mode, a reconnect timeout is a failed connection; in
                    // Reconnect mode it is the scheduled next attempt, either 3 s after a
                    // post-reboot disconnect or 1 s after a failed reconnect.
                    if (_WaitMode != WAITMODE.Reconnect)
                    {
                        if (_ErrorCode == ERRORCODE.INPROGRESS)
                        {
                            _ErrorCode = ERRORCODE.CONNECTERROR;
                        }

                        if (this.NotifyAbortedEvent != null)
                        {
                            this.NotifyAbortedEvent(this, new NotifyFirmUpdateEventArgs(this));
                        }
                    }
                    else
                    {
                        BeginConnect();
                    }
                }
            }
            catch (Exception ex)
            {
                LoggingHelper.ErrorLog(ex);
            }
        }

        private void OnReceiveTimeout(object sender, EventArgs e)
        {
            try
            {
                DispatcherTimer timer = sender as DispatcherTimer;
                if (timer != null)
                {
                    _TimeoutTimer.Stop(timer.Tag);
                }

                // In Reboot mode, silence is the expected sign that the device has gone down to
                // reboot, so the reboot deadline and keepalive polling stop and the manager drops
                // the link to begin reconnecting.
                if (_WaitMode == WAITMODE.Reboot)
                {
                    _TimeoutTimer.Stop(TIMEOUT.REBOOT);
                    _TimeoutTimer.Stop(TIMEOUT.REQUEST);

                    _WaitMode = WAITMODE.Reconnect;
                    Disconnect(true);
                    if (this.NotifyProgressEvent != null)
                    {
                        this.NotifyProgressEvent(this, new NotifyFirmUpdateEventArgs(this));
                    }
                }
                else
                {
                    // In every other mode, a missing reply is a failure and ends the update with
                    // NOREPLY.
                    if (_ErrorCode == ERRORCODE.INPROGRESS)
                    {
                        _ErrorCode = ERRORCODE.NOREPLY;
                    }

                    Abort();
                }
            }
            catch (Exception ex)
            {
                LoggingHelper.ErrorLog(ex);
            }
        }

        private void OnRequestTimeout(object sender, EventArgs e)
        {
            try
            {
                DispatcherTimer timer = sender as DispatcherTimer;
                if (timer != null)
                {
                    _TimeoutTimer.Stop(timer.Tag);
                }

                // The request timer paces polling: in the check phase it polls check status; after
                // checking completes, or while writing, it polls write status; in every other
                // mode, including Reboot and the wait during file sending, it sends a keepalive.
                switch (_WaitMode)
                {
                    case WAITMODE.QueryCheckStatus:
                        QueryCheckStatus();
                        break;
                    case WAITMODE.CompleteCheckStatus:
                    // CompleteCheckStatus falls through here, so the first poll after checking
                    // completes is a write-status query, and QueryWriteStatus then switches the
                    // mode.
                    case WAITMODE.QueryWriteStatus:
                        QueryWriteStatus();
                        break;
                    default:
                        QueryAlive();
                        break;
                }
            }
            catch (Exception ex)
            {
                LoggingHelper.ErrorLog(ex);
            }
        }

        private void OnRebootTimeout(object sender, EventArgs e)
        {
            try
            {
                DispatcherTimer timer = sender as DispatcherTimer;
                if (timer != null)
                {
                    _TimeoutTimer.Stop(timer.Tag);
                }

                // If the device keeps answering keepalives for the whole 10 s reboot window, the
                // reboot is treated as failed.
                _WaitMode = WAITMODE.Idle;
                if ( _ErrorCode == ERRORCODE.INPROGRESS )
                {
                    _ErrorCode = ERRORCODE.REBOOTERROR;
                }

                Abort();
            }
            catch (Exception ex)
            {
                LoggingHelper.ErrorLog(ex);
            }
        }

        private void OnRecomfirmTimeout(object sender, EventArgs e)
        {
            try
            {
                DispatcherTimer timer = sender as DispatcherTimer;
                if (timer != null)
                {
                    _TimeoutTimer.Stop(timer.Tag);
                }

                // The 120 s window that Done starts for the reconnect has run out without the
                // update being confirmed.
                _WaitMode = WAITMODE.Idle;
                DeleteResource();
                if (_ErrorCode == ERRORCODE.INPROGRESS)
                {
                    _ErrorCode = ERRORCODE.RECONFIRMERROR;
                }

                Abort();
            }
            catch (Exception ex)
            {
                LoggingHelper.ErrorLog(ex);
            }
        }

        //===========================================================
        // メッセージ処理
        //===========================================================

        public void BeginFirmwareUpdate(IPAddress ipaTarget)
        {
            // The address must be set before BeginConnect; the rest of the flow continues in
            // NotifyOnConnect.
            this.TargetIPAddress = ipaTarget;
            BeginConnect();
        }

        //===========================================================
        // 各コマンドの発行処理
        //===========================================================

        private void QueryAlive()
        {
            _TimeoutTimer.Stop(TIMEOUT.REQUEST);
            // During a reboot, a short 3 s reply window lets the device's silence be noticed
            // quickly; otherwise a reply gets 30 s.
            if (_WaitMode != WAITMODE.Reboot)
            {
                _TimeoutTimer.Start(TIMEOUT.RECEIVE, 30 * 1000); // 30秒
            }
            else
            {
                _TimeoutTimer.Start(TIMEOUT.RECEIVE, 3 * 1000); // 3秒
            }

            // S:0x55, R:0x44, DataLength:2[0x00:0x00, CMD:[0x31]]
            byte[] allBuf = FirmUpdateMessageParser.CreateMessage((char)0x55, FirmUpdateCommand.QueryAlive, null);

            TCPClient.BeginSend(allBuf, null);
        }

        //===========================================================
        // ブートローダであるかどうかを問い合わせる
        //===========================================================
        private void QueryUpdateMode()
        {
            _TimeoutTimer.Stop(TIMEOUT.REQUEST);
            _TimeoutTimer.Start(TIMEOUT.RECEIVE, 30*1000); // 30秒

            // A reconnect keeps the Reconnect mode, so OnQueryUpdateMode can tell a post-reboot
            // answer from the first one.
            if (_WaitMode != WAITMODE.Reconnect)
            {
                _WaitMode = WAITMODE.QueryUpdateMode;
            }

            // S:0x55, R:0x44, DataLength:2[0x00:0x00, CMD:[0x34]]
            byte[] allBuf = FirmUpdateMessageParser.CreateMessage((char)0x55, FirmUpdateCommand.QueryUpdateMode, null);

            TCPClient.BeginSend(allBuf, null);
        }

        //===========================================================
        // Send File が完了したことを通知する(開始通知も含む)
        //===========================================================
        private void NotifySendData()
        {
            // Stopping the keepalive timer ends the polling that ran during the file send, so only
            // this command's reply is awaited.
            _TimeoutTimer.Stop(TIMEOUT.REQUEST);
            _TimeoutTimer.Start(TIMEOUT.RECEIVE, 30 * 1000); // 30秒

            _WaitMode = WAITMODE.NotifySendData;

            string strBootloaderCheck = Data.Properties.Resources.loaderfirmwarecheck; ;
            string strConverterCheck = Data.Properties.Resources.converterfirmwarecheck;
            string strApplicationCheck = Data.Properties.Resources.appfirmwarecheck;

            //「Convert Check Text Data」
            byte[] byBootloaderCheck = ConvertCheckTxtToBytes(strBootloaderCheck);
            // The second half of the payload comes from the converter check text in the
            // BEFORE_CONVERT stage and from the application check text otherwise.
            byte[] byOtherCheck = ConvertCheckTxtToBytes((UpdateTarget == UPDT_TARGET.BEFORE_CONVERT ? strConverterCheck : strApplicationCheck));

            //「M-64D Send Inform data」
            byte[] AppData = new byte[20];
            // The 20-byte payload holds the first 10 bootloader check bytes in positions 0 to 9
            // and the first 10 stage check bytes in positions 10 to 19. Each copy needs at least
            // 10 bytes from its check text, otherwise Array.Copy throws.
            Array.Copy(byBootloaderCheck, 0, AppData, 0, 10);
            Array.Copy(byOtherCheck, 0, AppData, 10, 10);

            // S:0x55, R:0x44, DataLength:22[0x00:20, CMD:[0x40], Data:[20]]
            byte[] allBuf = FirmUpdateMessageParser.CreateMessage((char)0x55, FirmUpdateCommand.NotifySendData, AppData);

            TCPClient.BeginSend(allBuf, null);
        }

        //===========================================================
        // Convert Check Text to Byte
        //===========================================================
        private static byte[] ConvertCheckTxtToBytes(string strSrcText)
        {
            byte[] byBootloaderCheck;

            // Only leading and trailing CR and LF are removed; line breaks inside the text stay.
            strSrcText = strSrcText.Trim(new char[] {'\r', '\n'});   //text末端は改行コードとする。
            // Spaces are removed so hex pairs may be written grouped, e.g. "0A 1B\r\n" becomes
            // "0A1B" before conversion.
            strSrcText = strSrcText.Replace(" ", string.Empty);     //半角空白文字除外
            byBootloaderCheck = BinaryEditor.HexStringToBytes(strSrcText); 

            return byBootloaderCheck;
        }

        //===========================================================
        // M-864の Checking 終了を確認する
        //===========================================================
        private void QueryCheckStatus()
        {
            _TimeoutTimer.Stop(TIMEOUT.REQUEST);
            _TimeoutTimer.Start(TIMEOUT.RECEIVE, 30 * 1000); // 30秒

            // S:0x55, R:0x44, DataLength:2[0x00:0x00, CMD:[0x46]]
            byte[] allBuf = FirmUpdateMessageParser.CreateMessage((char)0x55, FirmUpdateCommand.QueryCheckStatus, null);

            TCPClient.BeginSend(allBuf, null);
        }

        //===========================================================
        // M-864の Writeing 終了を確認する
        //===========================================================
        private void QueryWriteStatus()
        {
            _TimeoutTimer.Stop(TIMEOUT.REQUEST);
            _TimeoutTimer.Start(TIMEOUT.RECEIVE, 30 * 1000); // 30秒

            _WaitMode = WAITMODE.QueryWriteStatus;

            // S:0x55, R:0x44, DataLength:2[0x00:0x00, CMD:[0x44]]
            byte[] allBuf = FirmUpdateMessageParser.CreateMessage((char)0x55, FirmUpdateCommand.QueryWriteStatus, null);

            TCPClient.BeginSend(allBuf, null);
        }

        //===========================================================
        // ファイルを開きデータをリターンします。
        //===========================================================

        private byte[] OpenLocalFile(string sFilePath)
        {
            byte[] buff = null;
            try
            {
                // A null path, a missing file or any exception leaves buff null, so callers must
                // check for null.
                if (sFilePath != null && File.Exists(sFilePath))
                {
                    using (FileStream fs = new FileStream(sFilePath, FileMode.Open))
                    {
                        long lLength = fs.Length;
                        buff = new byte[lLength];
                        // Reads the whole file in a single call into a buffer sized from the
                        // stream length; a length beyond the int range throws inside the try and
                        // so also returns null.
                        fs.Read(buff, 0, System.Convert.ToInt32(lLength));
                    }
                }
            }
            catch(Exception )
            {
            }
            return buff;
        }

        //===========================================================
        // レシーブデータを振り分け処理を行います。
        //===========================================================

        private void OnReceiveStatus(FirmUpdateMessageParser mp)
        {
            switch (mp.Command)
            {
                case FirmUpdateCommand.QueryAlive:
                    OnQueryAlive(mp);
                    break;
                case FirmUpdateCommand.QueryUpdateMode:
                    OnQueryUpdateMode(mp);
                    break;
                case FirmUpdateCommand.NotifySendData:
                    OnNotifySendData(mp);
                    break;
                case FirmUpdateCommand.QueryCheckStatus:
                    OnQueryCheckStatus(mp);
                    break;
                case FirmUpdateCommand.QueryWriteStatus:
                    OnQueryWriteStatus(mp);
                    break;
            }
        }

        //===========================================================
        // レシーブデータに対する個別処理を行います。
        //===========================================================

        private void OnQueryAlive(FirmUpdateMessageParser mp)
        {
            _TimeoutTimer.Stop(TIMEOUT.RECEIVE);

            // A keepalive reply must carry no data; any data is a bad reply, and the exception
            // after Abort is caught and logged by NotifyOnReceive.
            if (mp.Data.Length != 0)
            {
                if (_ErrorCode == ERRORCODE.INPROGRESS)
                {
                    _ErrorCode = ERRORCODE.BADREPLY;
                }

                Abort();

                throw new Exception("OnQueryAlive:pm.DataLength != 0");
            }

            // A good keepalive schedules the next one: every 15 s normally, every 1 s during a
            // reboot, so that the device's silence is detected within about 4 s (1 s wait plus the
            // 3 s reply window).
            if (_WaitMode != WAITMODE.Reboot)
            {
                _TimeoutTimer.Start(TIMEOUT.REQUEST, 15 * 1000); // 15秒
            }
            else
            {
                _TimeoutTimer.Start(TIMEOUT.REQUEST, 1000);     // 1秒
            }
        }

        //===========================================================
        // M-864DがBootloaderモードであるか応答を受け取る
        //===========================================================
        private void OnQueryUpdateMode(FirmUpdateMessageParser mp)
        {
            _TimeoutTimer.Stop(TIMEOUT.RECEIVE);

            // The reply must carry exactly one byte, the device's current update target.
            if (mp.Data.Length != 1)
            {
                if (_ErrorCode == ERRORCODE.INPROGRESS)
                {
                    _ErrorCode = ERRORCODE.BADREPLY;
                }

                Abort();

                throw new Exception("OnQueryUpdateMode:pm.DataLength != 1");
            }
            else if (_WaitMode == WAITMODE.Reconnect)
            {
                // After a reboot, a device already in the AFTER_CONVERT stage means the last stage
                // was written, so the update completes; the reconnect and reconfirm timers stop so
                // neither fires later.
                if (UpdateTarget == UPDT_TARGET.AFTER_CONVERT)
                {
                    //アップデートモード確定:アップデート完了
                    _WaitMode = WAITMODE.Done;
                    _TimeoutTimer.Stop(TIMEOUT.RECONFIRM);
                    _TimeoutTimer.Stop(TIMEOUT.RECONNECT);
                    FinalizeTransfer();
                }
                else
                {
                    // After the BEFORE_CONVERT stage reboots, the mode is reset so the block below
                    // reads the new target and sends the next stage.
                    _WaitMode = WAITMODE.QueryUpdateMode;
                }

            }

            if (this.NotifyProgressEvent != null)
            {
                this.NotifyProgressEvent(this, new NotifyFirmUpdateEventArgs(this));
            }

            // Reached on the first connection, or after a reconnect that did not finish the
            // update; in the finishing case the mode is Done and this block is skipped.
            if (_WaitMode == WAITMODE.QueryUpdateMode)
            {
                // Only the two known targets are accepted; any other byte aborts with the error
                // code left unchanged.
                UPDT_TARGET futTyp = (UPDT_TARGET)mp.Data[0];
                switch (futTyp)
                {
                    case UPDT_TARGET.BEFORE_CONVERT:
                    case UPDT_TARGET.AFTER_CONVERT:
                        UpdateTarget = futTyp;
                        break;
                    default:
                        Abort();
                        return;
                }

                // Starts the 15 s keepalive loop that runs while the file is sent; NotifySendData
                // stops it.
                _TimeoutTimer.Start(TIMEOUT.REQUEST, 15 * 1000); // 15秒

                // The loader is offered first; when SendData for it returns false, the stage file
                // matching UpdateTarget is sent instead.
                if (!SendData(UPDTTYPE.UPDT_LORDER))
                {
                    SendData((UpdateTarget == UPDT_TARGET.BEFORE_CONVERT) ? UPDTTYPE.UPDT_CONVERTER : UPDTTYPE.UPDT_FIRMWARE);

                }
            }
        }

        //===========================================================
        // Send File 終了通知/開始通知 に対する応答を受け取る
        //===========================================================
        private void OnNotifySendData(FirmUpdateMessageParser mp)
        {
            _TimeoutTimer.Stop(TIMEOUT.RECEIVE);

            // A reply outside the NotifySendData mode is dropped, and the reply timer has already
            // been stopped.
            if (_WaitMode == WAITMODE.NotifySendData)
            {
                if (mp.Data.Length != 0)
                {
                    if (_ErrorCode == ERRORCODE.INPROGRESS)
                    {
                        _ErrorCode = ERRORCODE.BADREPLY;
                    }

                    Abort();

                    throw new Exception("OnNotifySendData:pm.Length != 0");
                }

                // S:0x55, R:0x44, DataLength:2[0x00:0x00, CMD:[0x40]]
                if (this.NotifyProgressEvent != null)
                {
                    this.NotifyProgressEvent(this, new NotifyFirmUpdateEventArgs(this));
                }

                // Entering the check phase resets the busy counter and polls check status after 1
                // s through OnRequestTimeout.
                _WaitMode = WAITMODE.QueryCheckStatus;
                _CheckingCount = 0;

                _TimeoutTimer.Start(TIMEOUT.REQUEST, 1000);
            }
        }

        //===========================================================
        // M-864DのChecking終了を確認する
        //===========================================================
        private void OnQueryCheckStatus(FirmUpdateMessageParser mp)
        {
            _TimeoutTimer.Stop(TIMEOUT.RECEIVE);

            if (_WaitMode == WAITMODE.QueryCheckStatus)
            {
                if (mp.Data.Length != 1)
                {
                    if (_ErrorCode == ERRORCODE.INPROGRESS)
                    {
                        _ErrorCode = ERRORCODE.BADREPLY;
                    }
                    Abort();
                    throw new Exception("QueryCheckStatus:pm.Length != 1");
                }

                // S:0x55, R:0x44, DataLength:2[0x00:0x00, CMD:[0x46], Data:[1]]
                switch (mp.Data[0])
                {
                    // Status 0 means the device is still checking: count it, report progress and
                    // poll again in 1 s.
                    case 0:
                        _CheckingCount++;
                        if (this.NotifyProgressEvent != null)
                        {
                            this.NotifyProgressEvent(this, new NotifyFirmUpdateEventArgs(this));

                        }

                        _TimeoutTimer.Start(TIMEOUT.REQUEST, 1000);
                        break;
                    // Status 1 means checking is done; the next request timeout polls write status
                    // instead of check status.
                    case 1:
                        _WaitMode = WAITMODE.CompleteCheckStatus;
                        _CheckingCount = 0;

                        if (this.NotifyProgressEvent != null)
                        {
                            this.NotifyProgressEvent(this, new NotifyFirmUpdateEventArgs(this));

                        }
                        _TimeoutTimer.Start(TIMEOUT.REQUEST, 1000);
                        break;
                    // Status 2 means the device rejected the data, so the update ends with
                    // CHECKERROR.
                    case 2:
                        if (_ErrorCode == ERRORCODE.INPROGRESS)
                        {
                            _ErrorCode = ERRORCODE.CHECKERROR;
                        }
                        Abort();
                        break;
                    default:
                        break;
                }
            }
        }

        //===========================================================
        // M-864DのWriteing終了を確認する
        //===========================================================
        private void OnQueryWriteStatus(FirmUpdateMessageParser mp)
        {
            _TimeoutTimer.Stop(TIMEOUT.RECEIVE);

            if (_WaitMode == WAITMODE.QueryWriteStatus)
            {
                if (mp.Data.Length != 1)
                {
                    if (_ErrorCode == ERRORCODE.INPROGRESS)
                    {
                        _ErrorCode = ERRORCODE.BADREPLY;
                    }
                    Abort();
                    throw new Exception("OnQueryWriteStatus:pm.Length != 1");
                }

                switch (mp.Data[0])
                {
                    case 0:
                        _CheckingCount++;
                        if (this.NotifyProgressEvent != null)
                        {
                            this.NotifyProgressEvent(this, new NotifyFirmUpdateEventArgs(this));

                        }

                        _TimeoutTimer.Start(TIMEOUT.REQUEST, 1000);
                        break;
                    case 1:
                        // Write done: in Reboot mode, keepalives go out every second with a 3 s
                        // reply window, and the 10 s reboot timer bounds how long the device may
                        // keep answering before it counts as a failed reboot.
                        _WaitMode = WAITMODE.Reboot;

                        _TimeoutTimer.Start(TIMEOUT.REQUEST, 1000);

                        if (this.NotifyProgressEvent != null)
                        {
                            this.NotifyProgressEvent(this, new NotifyFirmUpdateEventArgs(this));

                        }
                        _TimeoutTimer.Start(TIMEOUT.REBOOT, 10 * 1000); // 10秒
                        break;
                    // Status 2 means the write failed; the update ends with WRITEERROR.
                    case 2:
                        if (_ErrorCode == ERRORCODE.INPROGRESS)
                        {
                            _ErrorCode = ERRORCODE.WRITEERROR;
                        }
                        Abort();
                        break;
                    default:
                        break;
                }
            }
        }

        //===========================================================
        // TCP接続完了通知時の処理(DataCommManagerBaseがコールバックします)
        //===========================================================
        protected override void NotifyOnConnect(bool bSuccess)
        {
            if (bSuccess)
            {
                // Stopping the reconnect timer keeps a pending retry from starting a second
                // connection.
                if (_TimeoutTimer != null)
                {
                    _TimeoutTimer.Stop(TIMEOUT.RECONNECT);
                }

                QueryUpdateMode();

                // Subscribers hear about the first connection only; a reconnect after a reboot
                // raises no connected event.
                if (_WaitMode != WAITMODE.Reconnect && this.NotifyConnectedEvent != null)
                {
                    this.NotifyConnectedEvent(this, new NotifyFirmUpdateEventArgs(this));

                }
            }
            else
            {
                // A failed first connect ends the update with CONNECTERROR through the aborted
                // event, without calling Abort.
                if (_WaitMode != WAITMODE.Reconnect)
                {
                    if (_ErrorCode == ERRORCODE.INPROGRESS)
                    {
                        _ErrorCode = ERRORCODE.CONNECTERROR;
                    }

                    if (this.NotifyAbortedEvent != null)
                    {
                        this.NotifyAbortedEvent(this, new NotifyFirmUpdateEventArgs(this));
                    }
                }
                else
                {
                    // A failed reconnect retries after 1 s through OnReconnectTimeout; the 120 s
                    // reconfirm timer bounds the retries.
                    _TimeoutTimer.Start(TIMEOUT.RECONNECT, 1 * 1000);
                }
            }

        }

        //===========================================================
        // TCP切断完了通知時の処理(DataCommManagerBaseがコールバックします)
        //===========================================================
        protected override void NotifyOnDisconnect()
        {
            // Done runs first so the wait mode and error code it may change are current when the
            // event handlers read them.
            Done();

            if (!_bAbort)
            {
                if (this.NotifyDisconnectedEvent != null)
                {
                    this.NotifyDisconnectedEvent(this, new NotifyFirmUpdateEventArgs(this));

                }
            }
            else if (this.NotifyAbortedEvent != null)
            {
                this.NotifyAbortedEvent(this, new NotifyFirmUpdateEventArgs(this));
            }
        }

        //===========================================================
        // TCPクローズ通知時の処理(DataCommManagerBaseがコールバックします)
        //===========================================================
        protected override void NotifyOnClose()
        {
            Done();

            // In Reconnect mode a close is part of the reboot cycle, and Done has already
            // scheduled the reconnect, so no aborted event is raised.
            if (_WaitMode != WAITMODE.Reconnect)
            {
                if (this.NotifyAbortedEvent != null)
                {
                    this.NotifyAbortedEvent(this, new NotifyFirmUpdateEventArgs(this));
                }
            }
        }

        //===========================================================
        // TCP受信完了通知時の処理(DataCommManagerBaseがコールバックします)
        //===========================================================
        protected override void NotifyOnReceive(FIFOQueue fq)
        {
            try
            {
                // FIFOQueue から受信バッファの全取得
                byte[] fqBuffer = fq.Read(fq.GetCount());

                //「応答メッセージを解析」
                FirmUpdateMessageParser fmup = new FirmUpdateMessageParser(fqBuffer);

                // Only messages whose direction field is 'D' are handled; anything else is dropped
                // silently.
                if (fmup.Direction != 'D')
                {
                    return;
                }

                // 応答メッセージによる各種処理
                OnReceiveStatus(fmup);

                // 受信バッファにまだ残りのデータがある場合は非同期で受信処理を継続する
                if (fq.GetCount() > 0)
                {
                    // If bytes remain in the queue after handling, the rest is processed later on
                    // the dispatcher instead of inside this call.
                    Dispatcher.CurrentDispatcher.BeginInvoke(DispatcherPriority.Normal, new Action<FIFOQueue>(NotifyOnReceiveAsync), fq);
                }
            }
            catch (Exception ex)
            {
                LoggingHelper.ErrorLog(ex);
            }

        }

        //===========================================================
        // 終了処理
        //===========================================================
        protected void Done()
        {
            _TimeoutTimer.Stop(TIMEOUT.RECEIVE);

            // The link dropping in Reboot or Reconnect mode is expected; other modes treat it as a
            // reset unless an error or SUCCESS is already recorded.
            switch (_WaitMode)
            {
                // The device dropped the link while the reboot was still being awaited: stop
                // reboot polling and switch to Reconnect, as OnReceiveTimeout does.
                case WAITMODE.Reboot:


                    _TimeoutTimer.Stop(TIMEOUT.REBOOT);
                    _TimeoutTimer.Stop(TIMEOUT.REQUEST);

                    _WaitMode = WAITMODE.Reconnect;

                    if (this.NotifyProgressEvent != null)
                    {
                        this.NotifyProgressEvent(this, new NotifyFirmUpdateEventArgs(this));
                    }

                    // The first reconnect attempt comes after 3 s, and the whole reconnect must
                    // finish within 120 s or OnRecomfirmTimeout aborts.
                    _TimeoutTimer.Start(TIMEOUT.RECONNECT, 3 * 1000); // 3秒
                    _TimeoutTimer.Start(TIMEOUT.RECONFIRM, 120 * 1000); // 120秒
                    break;
                case WAITMODE.Reconnect:
                    _TimeoutTimer.Start(TIMEOUT.RECONNECT, 3 * 1000); // 3秒
                    _TimeoutTimer.Start(TIMEOUT.RECONFIRM, 120 * 1000); // 120秒
                    break;
                // After FinalizeTransfer the error code is SUCCESS, so this branch neither records
                // CONNECTRESET nor aborts; the same holds when an error is already recorded.
                default:
                    if (_ErrorCode == ERRORCODE.INPROGRESS)
                    {
                        _ErrorCode = ERRORCODE.CONNECTRESET;
                        Abort();
                    }
                    break;
            }
        }

        //===========================================================
        // Abort処理
        //===========================================================
        private void Abort()
        {
            // Keeps Abort safe to call from several failing paths: only the first call
            // disconnects.
            if (!_bAbort)
            {
                _bAbort = true;
                Disconnect(true);
            }
        }

        //===========================================================
        // 処理完了処理
        //===========================================================
        private void FinalizeTransfer()
        {
            // Set before the completed event so its subscribers already read SUCCESS; the later
            // disconnect then finds no INPROGRESS code in Done.
            _ErrorCode = ERRORCODE.SUCCESS;

            if (this.NotifyCompletedEvent != null)
            {
                this.NotifyCompletedEvent(this, new NotifyFirmUpdateEventArgs(this));
            }
            Disconnect(true);
        }
    }

    //=====================================================
    // FirmwareUpdate Command EventArgs
    //=====================================================

    //===========================================================
    // FirmwareUpdateのイベント引数を実装するクラスです。
    //===========================================================
    public class NotifyFirmUpdateEventArgs : System.EventArgs
    {
        /// <summary>
        /// Every event carries the manager itself, so subscribers read the current WaitMode,
        /// ErrorCode and ProgressHelper at the moment the event is raised, not a copy of them.
        /// </summary>
        public NotifyFirmUpdateEventArgs(FirmUpdateManager state)
        {
            this.DataTransferState = state;
        }

        //===========================================================
        // FirmwareUpdateの転送状態を得ます。
        //===========================================================
        public FirmUpdateManager DataTransferState
        {
            get;
            private set;
        }
    }
}
