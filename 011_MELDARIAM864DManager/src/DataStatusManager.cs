/*
 * Runs the status connection to the unit: it keeps the link alive with query messages, puts
 * incoming status messages back together, and routes each one by its command. Each time the query
 * timer fires, a liveness query is sent. Every query sent starts a wait timer, and that timer
 * closes the TCP client unless a QueryAlive reply stops it first. Incoming bytes go to a
 * DataStatusMessageParser, which is kept across receives until a whole message has arrived.
 * OnReceiveStatus then updates the document, marks unit query flags, or posts the payload to the
 * main window dispatcher. On connect, disconnect and close, the code resets DataDynamic status
 * data, starts or stops both timers, and reports to the owning TcpNetworkManager.
 */
using System;
using System.IO;
using System.Text;
using System.Windows.Threading;
using System.Collections.Generic;

using MELDARIA.WPFHelper;
using MELDARIA.M864D.Data;

namespace MELDARIA.M864D.Manager
{
    public class DataStatusManager : DataCommManagerBase
    {
        /// <summary>
        /// Both values are milliseconds passed to _TimeoutTimer.Start: 15000 ms (15 s) between
        /// queries and 60000 ms (60 s) to wait for a reply. SendLiveCheck sends nothing while the
        /// wait timer runs, so query ticks that fall inside a pending wait are skipped.
        /// </summary>
        private const int CHECK_ALIVE_INTERVAL = 15000;
        private const int CHECK_ALIVE_TIMEOUT = 60000;
        /// <summary>
        /// Keys for the two timers registered on the shared _TimeoutTimer. The same key must be
        /// used for Start, Stop and IsEnabled.
        /// </summary>
        private const int TIMER_KEY_QUERY = 0;
        private const int TIMER_KEY_WAITACK = 1;

        /// <summary>
        /// Null when the parameterless constructor is used, and then every parent notification
        /// below is skipped.
        /// </summary>
        private TcpNetworkManager _parent;
        /// <summary>
        /// Holds a parser that has taken in only part of a message. Null means the next receive
        /// starts a fresh parse.
        /// </summary>
        private DataStatusMessageParser _StatusMessageParser;

        //
        // Constructor
        //
        public DataStatusManager()
            : base(32864)
        {
            _StatusMessageParser = null;
            // Both handlers are registered here, at construction, so they exist before
            // NotifyOnConnect first starts a timer.
            _TimeoutTimer.RegisterTimer(TIMER_KEY_QUERY, OnLiveCheck);
            _TimeoutTimer.RegisterTimer(TIMER_KEY_WAITACK, OnLiveTimeout);
        }

        /// <summary>
        /// Chains to the parameterless constructor, so the timers are registered before the parent
        /// is stored.
        /// </summary>
        public DataStatusManager(TcpNetworkManager parent)
            : this()
        {
            _parent = parent;
        }

        /// <summary>
        /// Query-timer handler. A failure is logged here so that it does not escape the timer
        /// callback.
        /// </summary>
        private void OnLiveCheck(object sender, EventArgs e)
        {
            try
            {
                SendLiveCheck();
            }
            catch (Exception ex)
            {
                LoggingHelper.ErrorLog(ex);
            }
        }
        private void OnLiveTimeout(object sender, EventArgs e)
        {
            try
            {
                // Stopping the wait timer first keeps it from firing again for the same unanswered
                // query.
                _TimeoutTimer.Stop(TIMER_KEY_WAITACK);
                if (TCPClient != null)
                {
                    // A query left unanswered for 60 s is treated as a dead link, so the client is
                    // closed.
                    TCPClient.Close();
                }
            }
            catch (Exception ex)
            {
                LoggingHelper.ErrorLog(ex);
            }
        }

        //
        // Private
        //
        private void SendLiveCheck()
        {
            try
            {
                // Sends only while connected and when no earlier query still awaits its reply.
                // This keeps at most one query outstanding at a time.
                if ((IsDisconnected == false) && ((_TimeoutTimer.IsEnabled(TIMER_KEY_WAITACK) == false)))
                {
                    // The seven bytes are filled by the writes below: one "U" byte, one command
                    // byte, a 16-bit length field, and three single bytes, so 1 + 1 + 2 + 3 = 7.
                    byte[] bin = new byte[7];
                    // A MemoryStream over a fixed array cannot grow. Writing past the seven bytes
                    // would throw, and the catch below would log it and call DeleteResource.
                    using (MemoryStream ms = new MemoryStream(bin))
                    {
                        using (BinaryWriter bw = new BinaryWriter(ms))
                        {
                            bw.Write(Encoding.ASCII.GetBytes("U"));
                            bw.Write(Convert.ToByte(DataStatusCommand.QueryAlive));
                            // The length value 3 counts the three single bytes written after it.
                            // It passes through EndianHelper.Change before it is written.
                            bw.Write(EndianHelper.Change(Convert.ToInt16(3))); //StatusDataObj.length
                            bw.Write(Convert.ToByte(1));
                            bw.Write(Convert.ToByte(1));
                            bw.Write(Convert.ToByte(2));
                            bw.Close();
                        }
                    }
                    // The connection is checked again just before sending. If the client is gone,
                    // the buffer is dropped and no wait timer starts, so no timeout can follow.
                    if ((TCPClient != null) && (TCPClient.Connected == true))
                    {
                        TCPClient.BeginSend(bin, null);
                        // The wait begins only once BeginSend has been called. A QueryAlive reply
                        // stops it in OnReceiveStatus; otherwise OnLiveTimeout closes the client
                        // after 60 s.
                        _TimeoutTimer.Start(TIMER_KEY_WAITACK, CHECK_ALIVE_TIMEOUT);
                    }
                }
            }
            catch (Exception ex)
            {
                // Any failure while building or sending the query is logged, and then
                // DeleteResource is called.
                LoggingHelper.ErrorLog(ex);
                DeleteResource();
            }
        }

        //
        // override
        //
        private void OnReceiveStatus(DataStatusCommand command, List<byte[]> lstData)
        {
            // Commands handled here take one of three routes. Some call the document directly,
            // some post the payload to the UI dispatcher, and some mark unit query flags. Any
            // command not listed is ignored.
            switch (command)
            {
                case DataStatusCommand.QueryAlive:
                    // The reply to the liveness query ends the wait, which lets the next query
                    // tick send again.
                    _TimeoutTimer.Stop(TIMER_KEY_WAITACK);
                    break;
                case DataStatusCommand.ChangePresetNo:
                    {
                        // Both the payload list and its first array are checked for content before
                        // the first byte is read as the preset number. For example, a first array
                        // of {3} calls ChangeMemory(3, false, false, false).
                        if (0 < lstData.Count)
                        {
                            byte[] bin = lstData[0];
                            if (0 < bin.Length)
                            {
                                M864DDocument.GetDocument().ChangeMemory(bin[0], false, false, false);
                            }
                        }
                        break;
                    }
                case DataStatusCommand.StorePresetNo:
                    {
                        if (0 < lstData.Count)
                        {
                            byte[] bin = lstData[0];
                            // The first byte of the first payload array is the preset number
                            // passed to StoreToMemory.
                            M864DDocument.GetDocument().StoreToMemory(bin[0], false);
                        }
                        break;
                    }
                case DataStatusCommand.NotifyFBSClear:
                    {
                        // Status notices are posted to the main window's dispatcher at Normal
                        // priority, so ApplyStatusDataAsync runs on the UI thread after this
                        // method returns. The DataStatusMaster value tells the receiver which kind
                        // of status the payload holds.
                        Action<List<byte[]>, DataStatusMaster> action = DataDynamic.Instance.ApplyStatusDataAsync;
                        System.Windows.Application.Current.MainWindow.Dispatcher.BeginInvoke(DispatcherPriority.Normal, action, lstData, DataStatusMaster.NotifyFBSClear);
                        break;
                    }
                case DataStatusCommand.NotifyARCExecuted:
                    {
                        Action<List<byte[]>, DataStatusMaster> action = DataDynamic.Instance.ApplyStatusDataAsync;
                        System.Windows.Application.Current.MainWindow.Dispatcher.BeginInvoke(DispatcherPriority.Normal, action, lstData, DataStatusMaster.NotifyARCExecuted);
                        break;
                    }
                case DataStatusCommand.LevelStatus:
                    {
                        Action<List<byte[]>, DataStatusMaster> action = DataDynamic.Instance.ApplyStatusDataAsync;
                        System.Windows.Application.Current.MainWindow.Dispatcher.BeginInvoke(DispatcherPriority.Normal, action, lstData, DataStatusMaster.LevelStatus);
                        break;
                    }
                case DataStatusCommand.AutomuteStatus:
                    {
                        Action<List<byte[]>, DataStatusMaster> action = DataDynamic.Instance.ApplyStatusDataAsync;
                        System.Windows.Application.Current.MainWindow.Dispatcher.BeginInvoke(DispatcherPriority.Normal, action, lstData, DataStatusMaster.AutomuteStatus);
                        break;
                    }
                case DataStatusCommand.ContactStatus:
                    {
                        Action<List<byte[]>, DataStatusMaster> action = DataDynamic.Instance.ApplyStatusDataAsync;
                        System.Windows.Application.Current.MainWindow.Dispatcher.BeginInvoke(DispatcherPriority.Normal, action, lstData, DataStatusMaster.ContactStatus);
                        break;
                    }
                case DataStatusCommand.ZMConnectStatus:
                    {
                        Action<List<byte[]>, DataStatusMaster> action = DataDynamic.Instance.ApplyStatusDataAsync;
                        System.Windows.Application.Current.MainWindow.Dispatcher.BeginInvoke(DispatcherPriority.Normal, action, lstData, DataStatusMaster.ZMConnectStatus);
                        break;
                    }
                case DataStatusCommand.ZMFunctionStatus:
                    {
                        Action<List<byte[]>, DataStatusMaster> action = DataDynamic.Instance.ApplyStatusDataAsync;
                        System.Windows.Application.Current.MainWindow.Dispatcher.BeginInvoke(DispatcherPriority.Normal, action, lstData, DataStatusMaster.ZMFunctionStatus);
                        break;
                    }
                case DataStatusCommand.ZMLEDStatus:
                    {
                        Action<List<byte[]>, DataStatusMaster> action = DataDynamic.Instance.ApplyStatusDataAsync;
                        System.Windows.Application.Current.MainWindow.Dispatcher.BeginInvoke(DispatcherPriority.Normal, action, lstData, DataStatusMaster.ZMLEDStatus);
                        break;
                    }
                case DataStatusCommand.FrontPanelLock:
                    {
                        Action<List<byte[]>, DataStatusMaster> action = DataDynamic.Instance.ApplyStatusDataAsync;
                        System.Windows.Application.Current.MainWindow.Dispatcher.BeginInvoke(DispatcherPriority.Normal, action, lstData, DataStatusMaster.FrontPanelLock);
                        break;
                    }
                case DataStatusCommand.FANStatus:
                    {
                        Action<List<byte[]>, DataStatusMaster> action = DataDynamic.Instance.ApplyStatusDataAsync;
                        System.Windows.Application.Current.MainWindow.Dispatcher.BeginInvoke(DispatcherPriority.Normal, action, lstData, DataStatusMaster.FANStatus);
                        break;
                    }
                case DataStatusCommand.RealTimeLog:
                    {
                        // Real-time log data goes to DataLog rather than DataDynamic, but it
                        // follows the same posting route.
                        Action<List<byte[]>, DataStatusMaster> action = DataLog.Instance.ApplyStatusDataAsync;
                        System.Windows.Application.Current.MainWindow.Dispatcher.BeginInvoke(DispatcherPriority.Normal, action, lstData, DataStatusMaster.RealTimeLog);
                        break;
                    }
                case DataStatusCommand.FrontPanelDetachStatus:
                    {
                        Action<List<byte[]>, DataStatusMaster> action = DataDynamic.Instance.ApplyStatusDataAsync;
                        // FrontPanelDetachStatus is tagged with DataStatusMaster.FrontPanelDetach,
                        // a name that differs from the command's.
                        System.Windows.Application.Current.MainWindow.Dispatcher.BeginInvoke(DispatcherPriority.Normal, action, lstData, DataStatusMaster.FrontPanelDetach);
                        break;
                    }
                case DataStatusCommand.ChangeGain:
                    {
                        // Change notices do not apply the payload here. They mark a query flag on
                        // the unit for the affected box type, passing lstData along, and they run
                        // synchronously on the receiving thread.
                        M864DDocument.GetDocument().Unit.SetQueryFlag(BOXNO.BT_GAIN, lstData);
                        break;
                    }
                case DataStatusCommand.ChangeTrim:
                    {
                        M864DDocument.GetDocument().Unit.SetQueryFlag(BOXNO.BT_TRIM, lstData);
                        break;
                    }
                case DataStatusCommand.ChangeVolume:
                    {
                        // One ChangeVolume message marks nine box types: the input, output and
                        // rec-out volume kinds. All nine get the same lstData.
                        M864DDocument.GetDocument().Unit.SetQueryFlag(BOXNO.BT_IN_FADER, lstData);
                        M864DDocument.GetDocument().Unit.SetQueryFlag(BOXNO.BT_IN_PCVOL, lstData);
                        M864DDocument.GetDocument().Unit.SetQueryFlag(BOXNO.BT_IN_EXTVOL, lstData);
                        M864DDocument.GetDocument().Unit.SetQueryFlag(BOXNO.BT_OUT_FADER, lstData);
                        M864DDocument.GetDocument().Unit.SetQueryFlag(BOXNO.BT_OUT_PCVOL, lstData);
                        M864DDocument.GetDocument().Unit.SetQueryFlag(BOXNO.BT_OUT_EXTVOL, lstData);
                        M864DDocument.GetDocument().Unit.SetQueryFlag(BOXNO.BT_RECOUT_FRONTVOL, lstData);
                        M864DDocument.GetDocument().Unit.SetQueryFlag(BOXNO.BT_RECOUT_PCVOL, lstData);
                        M864DDocument.GetDocument().Unit.SetQueryFlag(BOXNO.BT_RECOUT_EXTVOL, lstData);
                        break;
                    }
                case DataStatusCommand.ChangeFilter:
                    {
                        // A filter change marks both the tone boxes and the PEQ boxes.
                        M864DDocument.GetDocument().Unit.SetQueryFlag(BOXNO.BT_TONE, lstData);
                        M864DDocument.GetDocument().Unit.SetQueryFlag(BOXNO.BT_PEQ, lstData);
                        break;
                    }
                case DataStatusCommand.ChangeFBS:
                    {
                        M864DDocument.GetDocument().Unit.SetQueryFlag(BOXNO.BT_FBS, lstData);
                        break;
                    }
                case DataStatusCommand.ChangeARCMode:
                    {
                        // ARC mode changes use a separate unit method that takes no BOXNO.
                        M864DDocument.GetDocument().Unit.SetARCModeQueryFlag(lstData);
                        break;
                    }
                case DataStatusCommand.ChangeMatrixMono:
                    {
                        M864DDocument.GetDocument().Unit.SetQueryFlag(BOXNO.BT_MATRIX_MONO, lstData);
                        break;
                    }
                case DataStatusCommand.ChangeMatrixStereo:
                    {
                        M864DDocument.GetDocument().Unit.SetQueryFlag(BOXNO.BT_MATRIX_ST, lstData);
                        break;
                    }
                case DataStatusCommand.ChangeAutomuteMono:
                    {
                        M864DDocument.GetDocument().Unit.SetQueryFlag(BOXNO.BT_AUTOMUTE_MONO, lstData);
                        break;
                    }
                case DataStatusCommand.ChangeAutomuteStereo:
                    {
                        M864DDocument.GetDocument().Unit.SetQueryFlag(BOXNO.BT_AUTOMUTE_ST, lstData);
                        break;
                    }
                case DataStatusCommand.ChangeRecOut:
                    {
                        M864DDocument.GetDocument().Unit.SetQueryFlag(BOXNO.BT_RECOUT_ASSIGN, lstData);
                        break;
                    }
                case DataStatusCommand.ChangeChannelOnOff:
                    {
                        // Channel on/off is posted to the UI dispatcher like a status notice, not
                        // flagged like the other changes.
                        Action<List<byte[]>, DataStatusMaster> action = DataDynamic.Instance.ApplyStatusDataAsync;
                        System.Windows.Application.Current.MainWindow.Dispatcher.BeginInvoke(DispatcherPriority.Normal, action, lstData, DataStatusMaster.ChannelOnOff);
                        break;
                    }
                case DataStatusCommand.ChangeATT:
                    {
                        M864DDocument.GetDocument().Unit.SetQueryFlag(BOXNO.BT_ATT, lstData);
                        break;
                    }
                case DataStatusCommand.ChangeARCFilter:
                    {
                        M864DDocument.GetDocument().Unit.SetQueryFlag(BOXNO.BT_ARC, lstData);
                        break;
                    }
            }
        }

        //
        // Extract functions
        //
        protected override void NotifyOnConnect(bool is_success)
        {
            // A failed connect does nothing here, so no timers start.
            if (is_success)
            {
                if (_TimeoutTimer != null)
                {
                    // A wait left over from an earlier connection would make SendLiveCheck skip
                    // its send, so it is stopped before the first query.
                    _TimeoutTimer.Stop(TIMER_KEY_WAITACK);
                }
                if (_parent != null)
                {
                    // The parent is told the status port is up before any query is sent.
                    _parent.OnConnectStatusPort(this);
                }
                if (_TimeoutTimer != null)
                {
                    // The query timer is started, and one check is sent at once instead of waiting
                    // 15 s for the first tick.
                    _TimeoutTimer.Start(TIMER_KEY_QUERY, CHECK_ALIVE_INTERVAL);
                    SendLiveCheck();
                }
            }
        }
        protected override void NotifyOnDisconnect()
        {
            // On disconnect, the status data is reset first and the parent is notified, and only
            // then are both timers stopped.
            DataDynamic.Instance.ResetStatusData();
            if (_parent != null)
            {
                _parent.OnDisconnectStatusPort(this);
            }
            if (_TimeoutTimer != null)
            {
                _TimeoutTimer.Stop(TIMER_KEY_WAITACK);
            }
            if (_TimeoutTimer != null)
            {
                _TimeoutTimer.Stop(TIMER_KEY_QUERY);
            }
        }

        protected override void NotifyOnClose()
        {
            // On close, the steps are the same as on disconnect, but the parent is notified last,
            // after both timers have stopped.
            DataDynamic.Instance.ResetStatusData();
            if (_TimeoutTimer != null)
            {
                _TimeoutTimer.Stop(TIMER_KEY_WAITACK);
            }
            if (_TimeoutTimer != null)
            {
                _TimeoutTimer.Stop(TIMER_KEY_QUERY);
            }
            if (_parent != null)
            {
                _parent.OnCloseStatusPort(this);
            }
        }

        protected override void NotifyOnReceive(FIFOQueue fq)
        {
            // A parser kept from an earlier receive resumes its partly parsed message. Otherwise a
            // new parser is created.
            DataStatusMessageParser msgItem = _StatusMessageParser;
            if (msgItem == null)
            {
                msgItem = new DataStatusMessageParser();
            }

            // Parsing returns true only when a whole message is available. On false, the parser
            // and its partial state are kept for the next call.
            if (msgItem.Parsing(fq))
            {
                // The kept parser is cleared before the message is handled, so the next bytes
                // start a new message.
                _StatusMessageParser = null;
                OnReceiveStatus(msgItem.Command, msgItem.Data);
                // If bytes for further messages remain in the queue, they are handled in a later
                // call posted to the current thread's dispatcher, rather than in a loop here. Each
                // call handles one message.
                if (fq.GetCount() > 0)
                {
                    Action<FIFOQueue> action = NotifyOnReceiveAsync;
                    Dispatcher.CurrentDispatcher.BeginInvoke(DispatcherPriority.Normal, action, fq);
                }
            }
            else
            {
                _StatusMessageParser = msgItem;
            }
        }
    }
}
