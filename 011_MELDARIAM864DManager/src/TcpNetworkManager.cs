/*
 * Coordinates two TCP connections to one unit: a status channel handled by DataStatusManager and
 * an edit channel handled by DataEditManager, both behind one process-wide instance returned by
 * GetInstance. Callers store the unit address with Prepare, open the ports with
 * BeginOpenStatusPort and BeginOpenEditPort, then start operations through Begin* methods that
 * forward to the edit manager and return false when the instance is disposed or the forwarded call
 * throws. The managers report back through the On* methods, which raise the matching Notify* event
 * with this instance as sender and log any exception a subscriber throws. The constructor
 * subscribes to change events on DataDynamic, DataStatic and DataParam, so edits in those models
 * start transfers without a direct call. Full synchronization and FTP backup are multi-step runs:
 * each completion callback dispatches the next pending item, and a code-1 completion ends the run.
 */
using System;
using System.Linq;

using System.Net;
using System.Net.Sockets;

using MELDARIA.WPFHelper;

using MELDARIA.M864D.Data;
using MELDARIA.M864D.Manager;

namespace MELDARIA.M864D.Manager
{
    /// <summary>
    /// Singleton front end for the unit's network traffic. The parameterless constructor has no
    /// access modifier, so it is private and GetInstance is the only way to get an instance.
    /// Outgoing requests go through the edit manager's methods, and results come back on the public
    /// On* callbacks.
    /// </summary>
    public class TcpNetworkManager : IDisposable
    {
        #region Events

        /// <summary>
        /// Status-port lifecycle events. Their payload wraps the sender after an "as
        /// DataStatusManager" cast, so a sender of any other type arrives as null.
        /// </summary>
        public event EventHandler<NotifyDataStatusEventArgs> NotifyConnectStatusPort = null;
        public event EventHandler<NotifyDataStatusEventArgs> NotifyDisconnectStatusPort = null;
        public event EventHandler<NotifyDataStatusEventArgs> NotifyCloseStatusPort = null;

        /// <summary>
        /// Edit-port lifecycle events, raised from the edit manager's callbacks. The sender is cast
        /// with "as DataEditManager".
        /// </summary>
        public event EventHandler<NotifyDataEditEventArgs> NotifyConnectEditPort = null;
        public event EventHandler<NotifyDataEditEventArgs> NotifyDisconnectEditPort = null;
        public event EventHandler<NotifyDataEditEventArgs> NotifyCloseEditPort = null;
        public event EventHandler<NotifyDataEditEventArgs> NotifyErrorEditPort = null;

        /// <summary>
        /// Results of the connection check and the sync-state check. The sync check also refreshes
        /// the MainUnit entry of DataDynamic.SyncDataList before this event is raised.
        /// </summary>
        public event EventHandler<NotifyTransactionEventArgs> NotifyCheckConnectComplete = null;
        public event EventHandler<NotifyTransactionEventArgs> NotifyCheckSyncComplete = null;

        /// <summary>
        /// NotifySynchronizeComplete is raised once per full synchronization, only from the code-1
        /// branch of OnSynchronizeComplete, and it always carries result code 0.
        /// </summary>
        public event EventHandler<NotifyTransactionEventArgs> NotifySynchronizeComplete = null;
        public event EventHandler<NotifyTransactionEventArgs> NotifySynchronizeCurrentComplete = null;
        public event EventHandler<NotifyTransactionEventArgs> NotifySynchronizeStatusComplete = null;
        public event EventHandler<NotifyTransactionEventArgs> NotifyUpdateFwComplete = null;

        /// <summary>
        /// Completion of a control-box upload or download. The box number is passed through so
        /// subscribers can tell the boxes apart.
        /// </summary>
        public event EventHandler<NotifyControlEventArgs> NotifyUploadControlComplete = null;
        public event EventHandler<NotifyControlEventArgs> NotifyDownloadControlComplete = null;

        public event EventHandler<NotifyStaticEventArgs> NotifyUploadStaticComplete = null;
        public event EventHandler<NotifyStaticEventArgs> NotifyDownloadStaticComplete = null;

        public event EventHandler<NotifyTransactionEventArgs> NotifyUpdatePcConnectionComplete = null;

        /// <summary>
        /// Preset and static store/load completions carry the area or preset number the request
        /// used.
        /// </summary>
        public event EventHandler<NotifyPresetEventArgs> NotifyStoreStaticComplete = null;
        public event EventHandler<NotifyPresetEventArgs> NotifyStorePresetComplete = null;
        public event EventHandler<NotifyPresetEventArgs> NotifyLoadPresetComplete = null;

        /// <summary>
        /// Channel operation completions carry the channel area (0 for FBS and ARC, which the
        /// payload does not distinguish) and the channel number as bytes.
        /// </summary>
        public event EventHandler<NotifyChannelEventArgs> NotifySetChannelComplete = null;
        public event EventHandler<NotifyChannelEventArgs> NotifyClearFbsComplete = null;
        public event EventHandler<NotifyChannelEventArgs> NotifyArcComplete = null;

        public event EventHandler<NotifyTransactionEventArgs> NotifySetFrontPanelModeComplete = null;
        public event EventHandler<NotifyTransactionEventArgs> NotifySetFrontPanelLockComplete = null;
        public event EventHandler<NotifyTransactionEventArgs> NotifySetEditModeComplete = null;
        public event EventHandler<NotifyTransactionEventArgs> NotifySendBulkComplete = null;
        public event EventHandler<NotifyTransactionEventArgs> NotifyReceiveBulkComplete = null;

        /// <summary>
        /// Raised when an FTP backup run finishes. It carries code 0 after
        /// EditCommProc.CheckBackupMainUnitStatus has run.
        /// </summary>
        public event EventHandler<NotifyTransactionEventArgs> NotifyFTPBackupReceiveComplete = null;

        public event EventHandler<NotifyTransactionEventArgs> NotifyCurrentBackupReceiveComplete = null;
        /// <summary>
        /// Progress percentages for backup runs. FTP backups report SyncItem value times 3, plus
        /// 100 when sending. A current-backup completion always reports 100.
        /// </summary>
        public event EventHandler<NotifyProgressStateEventArgs> NotifyReceiveBackupProgressState = null;

        /// <summary>
        /// Raised after every SynchronizeCurrent completion, whatever its result code, immediately
        /// after NotifySynchronizeCurrentComplete.
        /// </summary>
        public event EventHandler<EventArgs> NotifyDownloadDataComplete = null;

        #endregion

        #region Events.Invoke

        /// <summary>
        /// Called when the status connection is up. After disposal it does nothing, which is the
        /// same early return every On* handler here uses except the two current-backup handlers.
        /// </summary>
        public void OnConnectStatusPort(Object sender)
        {
            if (IsAlreadyDisposed)
                return;

            if (NotifyConnectStatusPort != null)
            {
                try
                {
                    // A subscriber exception is logged and swallowed, so the manager's callback
                    // path continues. Delegates later in the invocation list are skipped once one
                    // throws.
                    NotifyConnectStatusPort(this, new NotifyDataStatusEventArgs(sender as DataStatusManager));
                }
                catch (Exception ex)
                {
                    LoggingHelper.ErrorLog(ex);
                }
            }
        }
        public void OnDisconnectStatusPort(Object sender)
        {
            if (IsAlreadyDisposed)
                return;

            if (NotifyDisconnectStatusPort != null)
            {
                try
                {
                    NotifyDisconnectStatusPort(this, new NotifyDataStatusEventArgs(sender as DataStatusManager));
                }
                catch (Exception ex)
                {
                    LoggingHelper.ErrorLog(ex);
                }
            }
        }
        public void OnCloseStatusPort(Object sender)
        {
            if (IsAlreadyDisposed)
                return;

            if (NotifyCloseStatusPort != null)
            {
                try
                {
                    NotifyCloseStatusPort(this, new NotifyDataStatusEventArgs(sender as DataStatusManager));
                }
                catch (Exception ex)
                {
                    LoggingHelper.ErrorLog(ex);
                }
            }
        }

        /// <summary>
        /// Runs when the edit connection is established. DataParam's send flags are reset before
        /// subscribers are told the edit port is up.
        /// </summary>
        public void OnConnectEditPort(Object sender)
        {
            if (IsAlreadyDisposed)
                return;

            var param = DataParam.Instance;
            if (param != null)
            {
                // The reset happens even when nobody is subscribed and the connection is about to
                // be dropped below.
                param.ResetAllSendFlag();
            }

            if (NotifyConnectEditPort != null)
            {
                try
                {
                    NotifyConnectEditPort(this, new NotifyDataEditEventArgs(sender as DataEditManager));
                }
                catch (Exception ex)
                {
                    LoggingHelper.ErrorLog(ex);
                }
            }
            else
            {
                // With no subscriber for the edit-port connect event, the new connection is closed
                // at once. A caller must subscribe to NotifyConnectEditPort before
                // BeginOpenEditPort, or the edit port never stays open.
                EditCommProc.Disconnect(true);
            }
        }
        public void OnDisconnectEditPort(Object sender)
        {
            if (IsAlreadyDisposed)
                return;

            if (NotifyDisconnectEditPort != null)
            {
                try
                {
                    NotifyDisconnectEditPort(this, new NotifyDataEditEventArgs(sender as DataEditManager));
                }
                catch (Exception ex)
                {
                    LoggingHelper.ErrorLog(ex);
                }
            }
        }
        /// <summary>
        /// When the edit port closes, a still-connected status port is disconnected too. That
        /// happens before subscribers are notified, so handlers already see both ports down.
        /// </summary>
        public void OnCloseEditPort(Object sender)
        {
            if (IsAlreadyDisposed)
                return;

            if ((StatusCommProc != null) && StatusCommProc.Connected)
            {
                // This passes false, while CloseStatusPort passes true for the same call.
                StatusCommProc.Disconnect(false);
            }

            if (NotifyCloseEditPort != null)
            {
                try
                {
                    NotifyCloseEditPort(this, new NotifyDataEditEventArgs(sender as DataEditManager));
                }
                catch (Exception ex)
                {
                    LoggingHelper.ErrorLog(ex);
                }
            }
        }
        /// <summary>
        /// Error on the edit port. It only forwards to subscribers and does not disconnect anything
        /// itself.
        /// </summary>
        public void OnErrorEditPort(Object sender)
        {
            if (IsAlreadyDisposed)
                return;

            if (NotifyErrorEditPort != null)
            {
                try
                {
                    NotifyErrorEditPort(this, new NotifyDataEditEventArgs(sender as DataEditManager));
                }
                catch (Exception ex) 
                {
                    LoggingHelper.ErrorLog(ex);
                }
            }
        }

        /// <summary>
        /// Result of EditCommProc.CheckConnection, started by BeginCheckConnection. The result code
        /// is forwarded unchanged.
        /// </summary>
        public void OnCheckConnectionComplete(Object sender, Int32 resultCode) 
        {
            if (IsAlreadyDisposed)
                return;

            if (NotifyCheckConnectComplete != null)
            {
                try
                {
                    NotifyCheckConnectComplete(this, new NotifyTransactionEventArgs(sender as DataEditManager, resultCode));
                }
                catch (Exception ex)
                {
                    LoggingHelper.ErrorLog(ex);
                }
            }
        }
        /// <summary>
        /// On success, sets the aggregate MainUnit entry before notifying. Any non-zero result
        /// leaves SyncDataList untouched.
        /// </summary>
        public void OnCheckSyncComplete(Object sender, Int32 resultCode)
        {
            if (IsAlreadyDisposed)
                return;

            if (resultCode == 0)
            {
                // The Any test here scans the whole list, MainUnit included. For example, MainUnit
                // OK and Preset2 Different gives Different, and all entries OK gives OK. Single
                // throws when there is not exactly one MainUnit entry, and that exception is
                // outside the try, so it reaches the caller.
                DataDynamic.Instance.SyncDataList.Single(item => item.SynItem == SyncItem.MainUnit).Status = DataDynamic.Instance.SyncDataList.Any(item => item.Status == CONNECTSTATUS.Different) ? CONNECTSTATUS.Different : CONNECTSTATUS.OK;
            }

            if (NotifyCheckSyncComplete != null)
            {
                try
                {
                    NotifyCheckSyncComplete(this, new NotifyTransactionEventArgs(sender as DataEditManager, resultCode));
                }
                catch (Exception ex)
                {
                    LoggingHelper.ErrorLog(ex);
                }
            }
        }
        /// <summary>
        /// Set by SynchronizeNext when a PC-to-unit item's SyncItem value equals
        /// DataStatic.CurrentMemoryNo, and reset by BeginSynchronize. BeginSynchronizeCurrent reads
        /// it to decide whether the current preset must be reloaded from the unit.
        /// </summary>
        bool m_needCurrentPresetLoad = false;
        /// <summary>
        /// Drives a full synchronization one item at a time. Code 0 means one item finished: the
        /// next Different item is dispatched, or the run is closed when none remain. Code 1 means
        /// the whole run finished. Any other code raises nothing and leaves m_disableStaticBindSync
        /// set.
        /// </summary>
        public void OnSynchronizeComplete(Object sender, Int32 resultCode,DIRECTION diretion)
        {
            if (IsAlreadyDisposed)
                return;

            if (resultCode == 0)
            {
                // When SynchronizeNext dispatches another item, this call ends. That item's
                // completion re-enters here with code 0.
                if (SynchronizeNext())
                    return;

                if (diretion == DIRECTION.PCtoUNIT)
                {
                    // After the last PC-to-unit item the unit is told the write is complete. This
                    // method does not raise code 1 on this path, so the run ends only when code 1
                    // arrives from elsewhere.
                    SendWriteComplete();
                }
                else
                {
                    // A unit-to-PC run has nothing to commit on the unit, so it closes itself by
                    // recursing with code 1. The direction argument is not read on that branch.
                    OnSynchronizeComplete(sender, 1, DIRECTION.PCtoUNIT);
                }
            }
            else if (resultCode == 1)
            {
                // The flag reset and the status update sit inside the subscriber check. With no
                // subscriber for NotifySynchronizeComplete, static changes stay muted after the
                // run.
                if (NotifySynchronizeComplete != null)
                {
                    try
                    {
                        m_disableStaticBindSync = false;
                        // MainUnit becomes Different if any other entry still differs, otherwise
                        // Done. For example, Preset3 still Different gives Different. Unlike
                        // OnCheckSyncComplete, MainUnit's own status is excluded from the test.
                        DataDynamic.Instance.SyncDataList.Single(item => item.SynItem == SyncItem.MainUnit).Status = DataDynamic.Instance.SyncDataList.Where(item => item.SynItem != SyncItem.MainUnit).Any(item => item.Status == CONNECTSTATUS.Different) ? CONNECTSTATUS.Different : CONNECTSTATUS.Done;
                        // The run is reported as success (code 0), even though this branch is
                        // entered with code 1.
                        NotifySynchronizeComplete(this, new NotifyTransactionEventArgs(sender as DataEditManager, 0));
                    }
                    catch (Exception ex)
                    {
                        LoggingHelper.ErrorLog(ex);
                    }
                }
            }
            
        }
        /// <summary>
        /// True from BeginSynchronize until a code-1 completion, or until BeginSynchronize finds
        /// nothing to dispatch. While it is set,
        /// BeginDataStaticSendFlagUpdated and BeginStoreStatic return true without sending
        /// anything. Changes raised in that span are dropped, not queued.
        /// </summary>
        bool m_disableStaticBindSync = false;
        /// <summary>
        /// Set by BeginSynchronizeCurrent just before it loads the current preset. The next
        /// OnLoadPresetComplete consumes and clears it, and that completion then continues
        /// SynchronizeCurrent instead of raising NotifyLoadPresetComplete.
        /// </summary>
        bool isLoadingPresetForSynchronizeCurrent = false;
        /// <summary>
        /// Ends a SynchronizeCurrent operation. Both events fire in order for any result code, so a
        /// download-complete subscriber also runs after failures.
        /// </summary>
        public void OnSynchronizeCurrentComplete(Object sender, Int32 resultCode)
        {
            if (IsAlreadyDisposed)
                return;

            if (NotifySynchronizeCurrentComplete != null)
            {
                try
                {
                    NotifySynchronizeCurrentComplete(this, new NotifyTransactionEventArgs(sender as DataEditManager, resultCode));
                }
                catch (Exception ex)
                {
                    LoggingHelper.ErrorLog(ex);
                }
            }

            {
                if (NotifyDownloadDataComplete != null)
                {
                    try
                    {
                        NotifyDownloadDataComplete(this, new EventArgs());
                    }
                    catch (Exception ex)
                    {
                        LoggingHelper.ErrorLog(ex);
                    }
                }
            }
        }
        /// <summary>
        /// Result of EditCommProc.CheckSynchronizeStatus, forwarded with its code.
        /// </summary>
        public void OnSynchronizeStatusComplete(Object sender, Int32 resultCode)
        {
            if (IsAlreadyDisposed)
                return;

            if (NotifySynchronizeStatusComplete != null) 
            {
                try
                {
                    NotifySynchronizeStatusComplete(this, new NotifyTransactionEventArgs(sender as DataEditManager, resultCode));
                }
                catch (Exception ex)
                {
                    LoggingHelper.ErrorLog(ex);
                }
            }
        }
        /// <summary>
        /// Firmware update result, forwarded with its code. This class has no Begin method that
        /// starts it.
        /// </summary>
        public void OnUpdateFwComplete(Object sender, Int32 resultCode)
        {
            if (IsAlreadyDisposed)
                return;

            if (NotifyUpdateFwComplete != null) 
            {
                try
                {
                    NotifyUpdateFwComplete(this, new NotifyTransactionEventArgs(sender as DataEditManager, resultCode));
                }
                catch (Exception ex)
                {
                    LoggingHelper.ErrorLog(ex);
                }
            }
        }

        /// <summary>
        /// Completion of UploadControl for one box, started by BeginUploadControl, often through
        /// DataParam.SendFlagUpdated.
        /// </summary>
        public void OnUploadControlComplete(Object sender, Int32 resultCode, BOXNO boxNo)
        {
            if (IsAlreadyDisposed)
                return;

            if (NotifyUploadControlComplete != null)
            {
                try
                {
                    NotifyUploadControlComplete(this, new NotifyControlEventArgs(sender as DataEditManager, resultCode, boxNo));
                }
                catch (Exception ex)
                {
                    LoggingHelper.ErrorLog(ex);
                }
            }
        }
        /// <summary>
        /// Completion of DownloadControl for one box, started by BeginDownloadControl, often
        /// through DataParam.QueryFlagUpdated.
        /// </summary>
        public void OnDownloadControlComplete(Object sender, Int32 resultCode, BOXNO boxNo) 
        {
            if (IsAlreadyDisposed)
                return;

            if (NotifyDownloadControlComplete != null)
            {
                try
                {
                    NotifyDownloadControlComplete(this, new NotifyControlEventArgs(sender as DataEditManager, resultCode, boxNo));
                }
                catch (Exception ex)
                {
                    LoggingHelper.ErrorLog(ex);
                }
            }
        }

        /// <summary>
        /// Completion of one static-data upload. The kind tells subscribers which upload finished,
        /// because several can be started by BeginDataStaticSendFlagUpdated.
        /// </summary>
        public void OnUploadStaticComplete(Object sender, Int32 resultCode, StaticKindENUM kind)
        {
            if (IsAlreadyDisposed)
                return;

            if (NotifyUploadStaticComplete != null)
            {
                try
                {
                    NotifyUploadStaticComplete(this, new NotifyStaticEventArgs(sender as DataEditManager, resultCode, kind));
                }
                catch (Exception ex)
                {
                    LoggingHelper.ErrorLog(ex);
                }
            }
        }
        /// <summary>
        /// Completion of one static-data download started through BeginDataStaticQueryFlagUpdated
        /// or a BeginDownloadStatic* method.
        /// </summary>
        public void OnDownloadStaticComplete(Object sender, Int32 resultCode, StaticKindENUM kind)
        {
            if (IsAlreadyDisposed)
                return;

            if (NotifyDownloadStaticComplete != null)
            {
                try
                {
                    NotifyDownloadStaticComplete(this, new NotifyStaticEventArgs(sender as DataEditManager, resultCode, kind));
                }
                catch (Exception ex)
                {
                    LoggingHelper.ErrorLog(ex);
                }
            }
        }

        /// <summary>
        /// Result of UpdatePcConnectionMode, forwarded with its code.
        /// </summary>
        public void OnUpdatePcConnectionComplete(Object sender, Int32 resultCode)
        {
            if (IsAlreadyDisposed)
                return;

            if (NotifyUpdatePcConnectionComplete != null)
            {
                try
                {
                    NotifyUpdatePcConnectionComplete(this, new NotifyTransactionEventArgs(sender as DataEditManager, resultCode));
                }
                catch (Exception ex)
                {
                    LoggingHelper.ErrorLog(ex);
                }
            }
        }

        /// <summary>
        /// Completion of StoreStatic. The byte is the index that BeginStoreStatic received, which
        /// the TimeStampChanged subscription fills from the event's AREA.
        /// </summary>
        public void OnStoreStaticComplete(Object sender, Int32 resultCode, Byte no)
        {
            if (IsAlreadyDisposed)
                return;

            if (NotifyStoreStaticComplete != null)
            {
                try
                {
                    NotifyStoreStaticComplete(this, new NotifyPresetEventArgs(sender as DataEditManager, resultCode, no));
                }
                catch (Exception ex)
                {
                    LoggingHelper.ErrorLog(ex);
                }
            }
        }
        /// <summary>
        /// Completion of StorePreset. The byte is the preset number, which the DataParam.Stored
        /// subscription fills from the event's AREA.
        /// </summary>
        public void OnStorePresetComplete(Object sender, Int32 resultCode, Byte no) 
        {
            if (IsAlreadyDisposed)
                return;

            if (NotifyStorePresetComplete != null)
            {
                try
                {
                    NotifyStorePresetComplete(this, new NotifyPresetEventArgs(sender as DataEditManager, resultCode, no));
                }
                catch (Exception ex)
                {
                    LoggingHelper.ErrorLog(ex);
                }
            }
        }
        /// <summary>
        /// Serves two callers. While isLoadingPresetForSynchronizeCurrent is set, the load is one
        /// step of SynchronizeCurrent and NotifyLoadPresetComplete is not raised. Otherwise it is
        /// an ordinary preset load and subscribers are notified.
        /// </summary>
        public void OnLoadPresetComplete(Object sender, Int32 resultCode, Byte no) 
        {
            if (IsAlreadyDisposed)
                return;

            if (isLoadingPresetForSynchronizeCurrent)
            {
                // Continues SynchronizeCurrent by sending the current data only after a successful
                // load, and only when the PC is editing or change-safe mode is on. For example,
                // code 0 with IsEditing false and change-safe on sends, then turns IsEditing on.
                // Code 0 with both off ends the operation without sending.
                if (resultCode == 0 && (DataParam.Instance.IsEditing || DataStatic.Instance.IsChangeSafeEnabled))
                {
                    EditCommProc.SynchronizeCurrentSend();
                    if (DataParam.Instance.IsEditing == false)
                        DataParam.Instance.IsEditing = true;
                }
                else
                {
                    // Any failed load, or a load with nothing to send, ends SynchronizeCurrent
                    // here with the load's own result code.
                    OnSynchronizeCurrentComplete(sender, resultCode);
                }
                // The flag is cleared after either branch, so only the first load completion after
                // BeginSynchronizeCurrent is treated as part of it.
                isLoadingPresetForSynchronizeCurrent = false;
                return;
            }
            

            if (NotifyLoadPresetComplete != null) 
            {
                try
                {
                    NotifyLoadPresetComplete(this, new NotifyPresetEventArgs(sender as DataEditManager, resultCode, no));
                }
                catch (Exception ex)
                {
                    LoggingHelper.ErrorLog(ex);
                }
            }
        }

        /// <summary>
        /// Completion of SetChannelMode. The area and channel number come back unchanged for
        /// matching against the request.
        /// </summary>
        public void OnSetChannelComplete(Object sender, Int32 resultCode, Byte area, Byte no)
        {
            if (IsAlreadyDisposed)
                return;

            if (NotifySetChannelComplete != null) 
            {
                try
                {
                    NotifySetChannelComplete(this, new NotifyChannelEventArgs(sender as DataEditManager, resultCode, area, no));
                }
                catch (Exception ex)
                {
                    LoggingHelper.ErrorLog(ex);
                }
            }
        }
        /// <summary>
        /// Completion of ClearFBS. Area 0 is used for the payload because FBS requests carry only a
        /// channel number.
        /// </summary>
        public void OnClearFbsComplete(Object sender, Int32 resultCode, Byte area, Byte no) 
        {
            if (IsAlreadyDisposed)
                return;

            if (NotifyClearFbsComplete != null) 
            {
                try
                {
                    NotifyClearFbsComplete(this, new NotifyChannelEventArgs(sender as DataEditManager, resultCode, area, no));
                }
                catch (Exception ex)
                {
                    LoggingHelper.ErrorLog(ex);
                }
            }
        }
        /// <summary>
        /// Completion of ExecuteArc, with the same payload layout as the FBS event.
        /// </summary>
        public void OnArcComplete(Object sender, Int32 resultCode, Byte area, Byte no) 
        {
            if (IsAlreadyDisposed)
                return;

            if (NotifyArcComplete != null) 
            {
                try
                {
                    NotifyArcComplete(this, new NotifyChannelEventArgs(sender as DataEditManager, resultCode, area, no));
                }
                catch (Exception ex)
                {
                    LoggingHelper.ErrorLog(ex);
                }
            }
        }

        /// <summary>
        /// Result of SetFrontPanelStatus, started by BeginSetFrontPanelStatus or a
        /// FrontPanelSeparateRequested event.
        /// </summary>
        public void OnSetFrontPanelModeComplete(Object sender, Int32 resultCode)
        {
            if (IsAlreadyDisposed)
                return;

            if (NotifySetFrontPanelModeComplete != null) 
            {
                try
                {
                    NotifySetFrontPanelModeComplete(this, new NotifyTransactionEventArgs(sender as DataEditManager, resultCode));
                }
                catch (Exception ex)
                {
                    LoggingHelper.ErrorLog(ex);
                }
            }
        }
        /// <summary>
        /// Result of SetFrontPanelLockStatus, started by BeginSetFrontPanelLockStatus or a
        /// FrontPanelLockRequested event.
        /// </summary>
        public void OnSetFrontPanelLockComplete(Object sender, Int32 resultCode)
        {
            if (IsAlreadyDisposed)
                return;

            if (NotifySetFrontPanelLockComplete != null) 
            {
                try
                {
                    NotifySetFrontPanelLockComplete(this, new NotifyTransactionEventArgs(sender as DataEditManager, resultCode));
                }
                catch (Exception ex)
                {
                    LoggingHelper.ErrorLog(ex);
                }
            }
        }
        /// <summary>
        /// Result of SetEditMode, started by BeginSetEditMode or an EditModeRequested event.
        /// </summary>
        public void OnSetEditModeComplete(Object sender, Int32 resultCode) 
        {
            if (IsAlreadyDisposed)
                return;

            if (NotifySetEditModeComplete != null) 
            {
                try
                {
                    NotifySetEditModeComplete(this, new NotifyTransactionEventArgs(sender as DataEditManager, resultCode));
                }
                catch (Exception ex)
                {
                    LoggingHelper.ErrorLog(ex);
                }
            }
        }
        /// <summary>
        /// Bulk transfers report only a result code.
        /// </summary>
        public void OnSendBulkComplete(Object sender, Int32 resultCode)
        {
            if (IsAlreadyDisposed)
                return;

            if (NotifySendBulkComplete != null)
            {
                try
                {
                    NotifySendBulkComplete(this, new NotifyTransactionEventArgs(sender as DataEditManager, resultCode));
                }
                catch (Exception ex)
                {
                    LoggingHelper.ErrorLog(ex);
                }
            }
        }
        public void OnReceiveBulkComplete(Object sender, Int32 resultCode)
        {
            if (IsAlreadyDisposed)
                return;

            if (NotifyReceiveBulkComplete != null)
            {
                try
                {
                    NotifyReceiveBulkComplete(this, new NotifyTransactionEventArgs(sender as DataEditManager, resultCode));
                }
                catch (Exception ex)
                {
                    LoggingHelper.ErrorLog(ex);
                }
            }
        }

        /// <summary>
        /// Drives an FTP backup run with the same shape as OnSynchronizeComplete, except that items
        /// come from EditCommProc.GetNextBackupDataSyncInfo instead of SyncDataList. Code 0
        /// dispatches the next item or closes the run. Code 1 finishes it. Other codes are ignored.
        /// </summary>
        public void OnFTPItemBackupComplete(Object sender, Int32 resultCode, DIRECTION diretion)
        {
            if (IsAlreadyDisposed)
                return;

            if (resultCode == 0)
            {
                if (BackupFTPItemNext())
                {
                    // After the next item is dispatched, the edit manager is asked again for the
                    // next info, and that answer sets the progress figure. Whether it names the
                    // item just sent or the one after depends on GetNextBackupDataSyncInfo.
                    var info = EditCommProc.GetNextBackupDataSyncInfo();
                    if (info != null)
                    {
                        if (NotifyReceiveBackupProgressState != null)
                        {
                            // Progress is the item's SyncItem value times 3, offset by 100 for
                            // sending. For example, an item whose value is 5 reports 15 when
                            // receiving and 115 when sending. Subscriber exceptions here are not
                            // caught and reach the caller.
                            Int32 tempPercent = (((Int32)info.SynItem) * 3);
                            if (diretion == DIRECTION.PCtoUNIT) 
                            {
                                tempPercent += 100;
                            }

                            NotifyReceiveBackupProgressState(this, new NotifyProgressStateEventArgs(sender as DataEditManager, tempPercent));
                        }
                    }

                    return;
                }

                if (diretion == DIRECTION.PCtoUNIT)
                {
                    // A PC-to-unit backup ends with a write-complete message. As in
                    // OnSynchronizeComplete, this path does not raise code 1 itself.
                    SendWriteComplete();
                }
                else
                {
                    // A unit-to-PC backup closes itself by recursing with code 1.
                    OnFTPItemBackupComplete(sender, 1, DIRECTION.PCtoUNIT);
                }
            }
            else if (resultCode == 1)
            {
                if (NotifyFTPBackupReceiveComplete != null)
                {
                    try
                    {
                        // Refreshes the backup's MainUnit status before subscribers hear of the
                        // finished run. This call and the event are skipped entirely when nobody
                        // subscribes.
                        EditCommProc.CheckBackupMainUnitStatus();

                        NotifyFTPBackupReceiveComplete(this, new NotifyTransactionEventArgs(sender as DataEditManager, 0));
                    }
                    catch (Exception ex)
                    {
                        LoggingHelper.ErrorLog(ex);
                    }
                }
            }
        }

        /// <summary>
        /// Forwards the edit manager's percentage unchanged. There is no disposal check or try
        /// block, so a throwing subscriber reaches the caller.
        /// </summary>
        public void OnCurrentBackupProgressState(Object sender, Int32 nPercent)
        {
            if (NotifyReceiveBackupProgressState != null)
                NotifyReceiveBackupProgressState(this, new NotifyProgressStateEventArgs(sender as DataEditManager, nPercent));
        }
        /// <summary>
        /// Always reports 100 percent and success code 0, whatever resultCode holds. Neither event
        /// is guarded by the disposal flag or a try block.
        /// </summary>
        public void OnCurrentBackupComplete(Object sender, Int32 resultCode)
        {
            if (NotifyReceiveBackupProgressState != null)
                NotifyReceiveBackupProgressState(this, new NotifyProgressStateEventArgs(sender as DataEditManager, 100));
            if (NotifyCurrentBackupReceiveComplete != null)
                NotifyCurrentBackupReceiveComplete(this, new NotifyTransactionEventArgs(sender as DataEditManager, 0));
        }

        public void OnFTPLogReceiveComplete(Object sender, Int32 resultCode)
        {
            if (IsAlreadyDisposed)
                return;

            if (resultCode == -1)
                return;
        }
        #endregion

        #region constructors
        /// <summary>
        /// Builds both connection managers with this instance as their callback target, then hooks
        /// the model singletons so their requests become network calls. The managers are created
        /// first because every handler forwards to EditCommProc. On failure the exception is logged
        /// and rethrown, so GetInstance leaves _unique null and the next call tries again.
        /// </summary>
        TcpNetworkManager()
        {
            try
            {
                _isDisposed = false;

                StatusCommProc = new DataStatusManager(this);
                EditCommProc = new DataEditManager(this);

                var dataDynamic = DataDynamic.Instance;
                if (dataDynamic != null)
                {
                    // Each lambda captures this instance. The model singletons therefore keep it
                    // reachable for as long as they hold the handlers.
                    dataDynamic.ChannelOnOffRequested += (sender, e) =>
                        {
                            // Area, channel and on/off value are narrowed to bytes. Values above
                            // 255 would wrap.
                            BeginSetChannelMode((Byte)e.CHAREA, (Byte)e.CHNO, (Byte)e.CHANNELON);
                        };

                    dataDynamic.FBSClearRequested += (sender, e) =>
                    {
            
                        // FBS clear requests always send command 1. Only the channel is taken from
                        // the event.
                        BeginClearFBS((Byte)e.CHNO, 1);
                    };

                    dataDynamic.ARCExecuteRequested += (sender, e) =>
                    {
                        // ARC requests pass both the channel and the event's command through as
                        // bytes.
                        BeginArc((Byte)e.CHNO, (Byte)e.COMMAND);
                    };

                    dataDynamic.FrontPanelSeparateRequested += (sender, e) =>
                    {
                        BeginSetFrontPanelStatus((Byte)e.STATUS);
                    };

                    dataDynamic.FrontPanelLockRequested += (sender, e) =>
                    {
                        BeginSetFrontPanelLockStatus((Byte)e.LOCKSTATUS);
                    };

                    dataDynamic.EditModeRequested += (sender, e) =>
                    {
                        BeginSetEditMode((Byte)e.COMMAND);
                    };
                }

                var dataStatic = DataStatic.Instance;
                if (dataStatic != null)
                {
                    

                    // Static send flags go through BeginDataStaticSendFlagUpdated, which drops
                    // them while a full synchronization is running.
                    dataStatic.SendFlagUpdated += (sender, e) =>
                    {
                        //send static with flag
                        BeginDataStaticSendFlagUpdated(e.Master, e.Param1, e.Param2);
                    };

                    // Static query flags are never muted, so downloads still start during
                    // synchronization.
                    dataStatic.QueryFlagUpdated += (sender, e) =>
                    {
                        BeginDataStaticQueryFlagUpdated(e.Master, e.Param1, e.Param2);
                    };
                }

                var dataParam = DataParam.Instance;
                if (dataParam != null)
                {
                    // Control-box send and query flags map one-to-one to UploadControl and
                    // DownloadControl for that box.
                    dataParam.SendFlagUpdated += (sender, e) =>
                    {
                        BeginUploadControl(e.BoxNo);
                    };

                    dataParam.QueryFlagUpdated += (sender, e) =>
                    {
                        BeginDownloadControl(e.BoxNo);
                    };
                }

                // These events are static members of DataStatic and DataParam, so they are
                // subscribed even when an Instance lookup above returned null.
                DataStatic.SendMemoryNo += (sender, e) =>
                {
                    // Selecting a memory number loads that preset on the unit. The completion
                    // arrives in OnLoadPresetComplete.
                    BeginLoadPreset((Byte)e.PRESETNO);
                };

                DataStatic.TimeStampChanged += (sender, e) =>
                {
                    // Timestamp changes store static data on the unit, but BeginStoreStatic skips
                    // them while a full synchronization is running.
                    BeginStoreStatic((Byte)e.AREA, e.LastUpdate);
                };

                DataParam.Stored += (sender, e) =>
                {
                    // Stored presets are always sent. BeginStorePreset has no synchronization
                    // mute.
                    BeginStorePreset((Byte)e.AREA, e.LastUpdate);
                };

                #region null 선언(Coding Rule 준수)

                // No subscriber can exist yet, because the instance has not been returned from
                // GetInstance, so these assignments leave every event empty.
                NotifyConnectStatusPort = null;
                NotifyDisconnectStatusPort = null;
                NotifyCloseStatusPort = null;

                NotifyConnectEditPort = null;
                NotifyDisconnectEditPort = null;
                NotifyCloseEditPort = null;
                NotifyErrorEditPort = null;

                NotifyCheckConnectComplete = null;
                NotifyCheckSyncComplete = null;

                NotifySynchronizeComplete = null;
                NotifySynchronizeCurrentComplete = null;
                NotifySynchronizeStatusComplete = null;
                NotifyUpdateFwComplete = null;

                NotifyUploadControlComplete = null;
                NotifyDownloadControlComplete = null;

                NotifyUploadStaticComplete = null;
                NotifyDownloadStaticComplete = null;

                NotifyUpdatePcConnectionComplete = null;

                NotifyStoreStaticComplete = null;
                NotifyStorePresetComplete = null;
                NotifyLoadPresetComplete = null;

                NotifySetChannelComplete = null;
                NotifyClearFbsComplete = null;
                NotifyArcComplete = null;

                NotifySetFrontPanelModeComplete = null;
                NotifySetEditModeComplete = null;

                NotifySendBulkComplete = null;
                NotifyReceiveBulkComplete = null;
                #endregion

            }
            catch (Exception ex)
            {
                LoggingHelper.ErrorLog(ex);
                throw ex;
            }
        }

        /// <summary>
        /// Volatile so the unlocked first null test in GetInstance sees a fully constructed
        /// instance published by another thread.
        /// </summary>
        private static volatile TcpNetworkManager _unique = null;
        /// <summary>
        /// Guards construction in GetInstance so only one thread runs the constructor.
        /// </summary>
        static readonly object _lock = new object(); 

        /// <summary>
        /// Calls Dispose(false), which touches no managed objects and only sets the disposed flag.
        /// </summary>
        ~TcpNetworkManager()
        {
            Dispose(false);
        }
        #endregion

        #region properties

        private bool _isDisposed;
        /// <summary>
        /// Checked first by most public methods. After disposal, Begin* methods return false and
        /// On* handlers do nothing.
        /// </summary>
        public bool IsAlreadyDisposed { get { return _isDisposed; } }

        /// <summary>
        /// Set by Prepare and copied into each manager when its port is opened. While it is null,
        /// both open methods return false.
        /// </summary>
        private IPAddress _unitAddress;

        /// <summary>
        /// Both managers are created in the constructor and set to null only by Dispose(true). Code
        /// before disposal can therefore rely on them being present.
        /// </summary>
        public DataStatusManager StatusCommProc { get; private set; }
        public DataEditManager EditCommProc { get; private set; }

        /// <summary>
        /// True while either connection is anything other than disconnected, including states that
        /// are still connecting. After Dispose both managers are null, so this is false.
        /// </summary>
        public Boolean IsWorking
        {
            get
            {
                if (StatusCommProc != null && StatusCommProc.IsDisconnected == false)
                    return true;

                if (EditCommProc != null && EditCommProc.IsDisconnected == false)
                    return true;

                return false;
            }
        }
        #endregion

        #region Internal methods

        /// <summary>
        /// Picks the first non-MainUnit entry still Different, in list order, and sends or receives
        /// it according to that entry's own Direction. It returns true when a request was
        /// dispatched, and false when nothing differs or an exception was logged. It does not
        /// change the entry's status, so the edit manager must update it or the same entry is
        /// picked again.
        /// </summary>
        bool SynchronizeNext()
        {
            try
            {
                var info = DataDynamic.Instance.SyncDataList.FirstOrDefault(item => item.SynItem != SyncItem.MainUnit && item.Status == CONNECTSTATUS.Different);
                if (info == null)
                    return false;

                if (info.Direction == DIRECTION.PCtoUNIT)
                {
                    // The SyncItem's integer value is compared with the current memory number. For
                    // example, sending an item with value 4 while CurrentMemoryNo is 4 marks the
                    // current preset for reload in BeginSynchronizeCurrent.
                    if ((Int32)info.SynItem == DataStatic.CurrentMemoryNo)
                        m_needCurrentPresetLoad = true;

                    EditCommProc.SynchronizeSend(info);
                }
                else
                {
                    EditCommProc.SynchronizeRecive(info);
                }

                return true;
            }
            catch (Exception ex)
            {
                LoggingHelper.ErrorLog(ex);
                return false;
            }
        }

        /// <summary>
        /// Wraps EditCommProc.SendWriteComplete. It returns false only when that call throws, and
        /// the synchronization and backup runs ignore the return value.
        /// </summary>
        bool SendWriteComplete()
        {
            try
            {
                EditCommProc.SendWriteComplete();

                return true;
            }
            catch (Exception ex)
            {
                LoggingHelper.ErrorLog(ex);
                return false;
            }
        }
        /// <summary>
        /// Backup counterpart of SynchronizeNext. The edit manager supplies the next item, and a
        /// null item ends the run. Exceptions are logged and reported as false, which the caller
        /// treats as "no more items".
        /// </summary>
        bool BackupFTPItemNext()
        {
            try
            {
                var info = EditCommProc.GetNextBackupDataSyncInfo();
                if (info == null)
                    return false;

                if (info.Direction == DIRECTION.PCtoUNIT)
                {
                    EditCommProc.BackupFTPItemSend(info);
                }
                else
                {
                    EditCommProc.BackupFTPItemRecive(info);
                }

                return true;
            }
            catch (Exception ex)
            {
                LoggingHelper.ErrorLog(ex);
                return false;
            }
        }
        #endregion
        
        #region public methods

        /// <summary>
        /// Only stores the address. It takes effect the next time a port is opened, and ports
        /// already open keep their old target.
        /// </summary>
        public void Prepare(IPAddress unit_ip)
        {
            if (IsAlreadyDisposed)
                return;

            _unitAddress = unit_ip;
        }
        /// <summary>
        /// Closes both ports with Disconnect(true). Dispose relies on this running before the
        /// disposed flag is set.
        /// </summary>
        public void Terminate()
        {
            if (IsAlreadyDisposed)
                return;

            if (StatusCommProc != null)
            {
                CloseStatusPort();
            }

            if (EditCommProc != null)
            {
                CloseEditPort();
            }
        }

        /// <summary>
        /// Copies the stored address into the status manager and starts an asynchronous connect.
        /// The return value is BeginConnect's, and the connection outcome arrives later through
        /// OnConnectStatusPort.
        /// </summary>
        public Boolean BeginOpenStatusPort() 
        {
            if (IsAlreadyDisposed)
                return false;

            if (_unitAddress == null || StatusCommProc == null)
                return false;

            StatusCommProc.TargetIPAddress = _unitAddress;

            return StatusCommProc.BeginConnect();
        }

        /// <summary>
        /// A user-requested close of the status port. OnCloseEditPort closes it too, but with false
        /// instead.
        /// </summary>
        public void CloseStatusPort()
        {
            if (IsAlreadyDisposed)
                return;

            if (StatusCommProc == null)
                return;

            StatusCommProc.Disconnect(true);
        }

        /// <summary>
        /// Starts the edit connection the same way. A subscriber must already be attached to
        /// NotifyConnectEditPort, or OnConnectEditPort drops the connection.
        /// </summary>
        public Boolean BeginOpenEditPort() 
        {
            if (IsAlreadyDisposed)
                return false;

            if (_unitAddress == null || EditCommProc == null)
                return false;

            EditCommProc.TargetIPAddress = _unitAddress;

            return EditCommProc.BeginConnect();
        }
        /// <summary>
        /// Closes the edit connection with Disconnect(true). Close and error callbacks then arrive
        /// through the edit-port handlers.
        /// </summary>
        public void CloseEditPort() 
        {
            if (IsAlreadyDisposed)
                return;

            if (EditCommProc == null)
                return;

            EditCommProc.Disconnect(true);
        }

        /// <summary>
        /// EditCommProc is not null-checked here. It is null only after Dispose(true), which the
        /// disposal guard already stops, and a NullReferenceException would be logged as false
        /// anyway.
        /// </summary>
        public Boolean BeginCheckConnection() 
        {
            if (IsAlreadyDisposed)
                return false;

            try
            {
                EditCommProc.CheckConnection();
                return true;
            }
            catch (Exception ex)
            {
                LoggingHelper.ErrorLog(ex);
                return false;
            }
        }
        /// <summary>
        /// Starts EditCommProc.CheckSync. The answer arrives in OnCheckSyncComplete, which
        /// refreshes the MainUnit status.
        /// </summary>
        public Boolean BeginCheckSync()
        {
            if (IsAlreadyDisposed)
                return false;

            try
            {
                EditCommProc.CheckSync();
                return true;
            }
            catch (Exception ex)
            {
                LoggingHelper.ErrorLog(ex);
                return false;
            }
        }

        /// <summary>
        /// Starts a full synchronization. Static uploads and static stores are muted first, so data
        /// arriving from the unit is not echoed back. When nothing differs, or SynchronizeNext
        /// fails, the mute is lifted and false is returned without any completion event. Callers
        /// must treat false as the end of the attempt.
        /// </summary>
        public Boolean BeginSynchronize() 
        {
            if (IsAlreadyDisposed)
                return false;

            if (EditCommProc == null)
                return false;

            m_disableStaticBindSync = true;
            // Cleared for each run so only items sent in this run can force the current preset
            // reload.
            m_needCurrentPresetLoad = false;
            
            if (SynchronizeNext())
                return true;

            m_disableStaticBindSync = false;
            return false;
        }

        /// <summary>
        /// Synchronizes the currently selected preset. It either loads that preset on the unit and
        /// then sends the PC's data, or switches the document to the unit's preset and receives.
        /// The direction comes from the MainUnit entry. Every path ends in
        /// OnSynchronizeCurrentComplete, sometimes synchronously before this returns true.
        /// </summary>
        public Boolean BeginSynchronizeCurrent()
        {
            if (IsAlreadyDisposed)
                return false;

            try
            {
                // Reads the unit's current preset number and edit state from DataDynamic.
                // isSynchronized is true when the PC's current memory number matches the unit's
                // preset.
                int presetInUnit = DataDynamic.PresetNoData.GetPresetNo();
                Boolean isEditing = DataDynamic.EditStatusData.GetEditStatus();
                Boolean isSynchronized = (DataStatic.CurrentMemoryNo == presetInUnit);

                DIRECTION direction = DataDynamic.Instance.SyncDataList.Single(item => item.SynItem == SyncItem.MainUnit).Direction;
                // Selects Preset1 through Preset16 by enum order, which assumes those members are
                // contiguous in SyncItem.
                var selectedSync = DataDynamic.Instance.SyncDataList.Where(item => item.SynItem >= SyncItem.Preset1 && item.SynItem <= SyncItem.Preset16);
                Boolean isSyncCompleted = selectedSync.All(item => item.Status == CONNECTSTATUS.OK);
                // isChanged only decides the branch when direction is unit-to-PC, because
                // PC-to-unit takes the send branch anyway. For example, local editing, all 16
                // presets OK and the unit not editing gives true and sends. The same case with the
                // unit editing gives false and receives.
                Boolean isChanged = (DataParam.Instance.IsEditing && ((isSyncCompleted&& !isEditing) || direction == DIRECTION.PCtoUNIT)) ;
                
                // The send branch marks the coming load completion as part of SynchronizeCurrent
                // before any load is requested, so OnLoadPresetComplete routes it correctly.
                if (isChanged || direction == DIRECTION.PCtoUNIT)
                {
                    isLoadingPresetForSynchronizeCurrent = true;
                    
                    if (DataStatic.Instance.IsChangeSafeEnabled)
                    {
                        //Size3Comp 업데이트가 LoadPreset.OnProcess_Complete 시점에 진행됨으로, SynchronizeCurrentUpdate는 그 후에 진행되어야함. 따라서 LoadPreset을 호출함.
                        EditCommProc.LoadPreset((Byte)DataStatic.CurrentMemoryNo); 
                    }
                    else if (isEditing || !isSynchronized || m_needCurrentPresetLoad)
                    {
                        // The preset is reloaded on the unit when the unit is editing, holds a
                        // different preset, or had the current preset written during the last full
                        // synchronization.
                        EditCommProc.LoadPreset((Byte)DataStatic.CurrentMemoryNo);
                    }
                    else//only param dynmaic data are compared with M864 internal
                    {
                        // Skips the unit load and enters the continuation directly with success.
                        // Change-safe mode is off on this path, so data is sent only if
                        // DataParam.IsEditing is true. Otherwise the operation completes with code
                        // 0 at once.
                        OnLoadPresetComplete(EditCommProc, (Int32)0, (Byte)DataStatic.CurrentMemoryNo);
                    }
                    
                }
                else // receive...
                {
                    if (!isSynchronized || !isEditing)
                    {
                        // Moves the document to the unit's preset when the two differ, or when the
                        // unit is not editing, before any data is received.
                        M864DDocument.GetDocument().ChangeMemory(presetInUnit, false, false, false);
                    }
                    // Data is received only when the unit is editing or change-safe mode is on.
                    if(isEditing || DataStatic.Instance.IsChangeSafeEnabled)
                       EditCommProc.SynchronizeCurrentRecive();
                    else //Else가 발생하면 OnDownloadDataCompoleted 함수를 호출해 ViewModel의 자료가 업데이트 되도록 함.
                        OnSynchronizeCurrentComplete(EditCommProc, (Int32)0);
                }
                
                return true;
            }
            catch (Exception ex)
            {
                LoggingHelper.ErrorLog(ex);
                return false;
            }
        }

        /// <summary>
        /// Starts EditCommProc.CheckSynchronizeStatus. Its result comes back through
        /// OnSynchronizeStatusComplete.
        /// </summary>
        public Boolean BeginCheckSynchronizeStatus() {
            if (IsAlreadyDisposed)
                return false;

            try
            {
                EditCommProc.CheckSynchronizeStatus();
                return true;
            }
            catch (Exception ex)
            {
                LoggingHelper.ErrorLog(ex);
                return false;
            }
        }

        /// <summary>
        /// Reached directly or from DataParam.SendFlagUpdated. Unlike static uploads, control
        /// uploads are not muted during a full synchronization.
        /// </summary>
        public Boolean BeginUploadControl(BOXNO box_no) 
        {
            if (IsAlreadyDisposed)
                return false;

            try
            {
                EditCommProc.UploadControl(box_no);
                return true;
            }
            catch (Exception ex)
            {
                LoggingHelper.ErrorLog(ex);
                return false;
            }
        }
        /// <summary>
        /// Reached directly or from DataParam.QueryFlagUpdated. The result arrives through
        /// OnDownloadControlComplete.
        /// </summary>
        public Boolean BeginDownloadControl(BOXNO box_no) 
        {
            if (IsAlreadyDisposed)
                return false;

            try
            {
                EditCommProc.DownloadControl(box_no);
                return true;
            }
            catch (Exception ex)
            {
                LoggingHelper.ErrorLog(ex);
                return false;
            }
        }

        /// <summary>
        /// Routes a static-data send flag to the matching upload. While a full synchronization is
        /// running, it returns true and sends nothing, and the change is not kept for later.
        /// </summary>
        public Boolean BeginDataStaticSendFlagUpdated(DataStaticMaster Type, Byte Param1, Byte Param2)
        {
            if (IsAlreadyDisposed)
                return false;

            if (m_disableStaticBindSync)
                return true;

            try
            {
                // Param1 is the channel for ChannelName, the preset number for PresetInfo, and the
                // contact type for ContactClosure, with Param2 as its channel. Kinds not listed,
                // such as LockPattern, return true with no transfer.
                switch (Type)
                {
                    case DataStaticMaster.UnitName:
                        BeginUploadStaticUnitName();
                        break;
                    case DataStaticMaster.ControlPortNo:
                        BeginUploadStaticControlPortNo();
                        break;
                    case DataStaticMaster.PrimaryReference:
                        BeginUploadStaticPrimaryReference();
                        break;
                    case DataStaticMaster.ChannelName:
                        BeginUploadStaticChannelName(Param1);
                        break;
                    case DataStaticMaster.PresetInfo:
                        BeginUploadPresetInfo(Param1);
                        break;
                    case DataStaticMaster.ContactClosure:
                        BeginUploadStaticContactCloure(Param1, Param2);
                        break;
                }

                return true;
            }
            catch (Exception ex)
            {
                LoggingHelper.ErrorLog(ex);
                return false;
            }
        }
        /// <summary>
        /// Routes a static-data query flag to the matching download. It is never muted and covers
        /// ten kinds, four of them with no upload counterpart. An unlisted kind returns true
        /// without a request.
        /// </summary>
        public Boolean BeginDataStaticQueryFlagUpdated(DataStaticMaster Type, Byte Param1, Byte Param2)
        {
            if (IsAlreadyDisposed)
                return false;

            try
            {
                switch (Type)
                {
                    case DataStaticMaster.UnitName:
                        BeginDownloadStaticUnitName();
                        break;
                    case DataStaticMaster.ControlPortNo:
                        BeginDownloadStaticControlPortNo();
                        break;
                    case DataStaticMaster.PrimaryReference:
                        BeginDownloadStaticPrimaryReference();
                        break;
                    case DataStaticMaster.ChannelName:
                        BeginDownloadStaticChannelName(Param1);
                        break;
                    case DataStaticMaster.PresetInfo:
                        BeginDownloadStaticPresetInfo(Param1);
                        break;
                    case DataStaticMaster.ContactClosure:
                        BeginDownloadStaticContactCloure(Param1, Param2);
                        break;
                    case DataStaticMaster.SwitchingSourceHost:
                        BeginDownloadStaticSwitchingSourceHost();
                        break;
                    case DataStaticMaster.FaderBypassPattern:
                        BeginDownloadStaticFaderBypassPattern();
                        break;
                    case DataStaticMaster.LockPattern:
                        BeginDownloadStaticLockPattern();
                        break;
                    case DataStaticMaster.UserSecurity:
                        BeginDownloadStaticUserSecurity();
                        break;
                }

                return true;
            }
            catch (Exception ex)
            {
                LoggingHelper.ErrorLog(ex);
                return false;
            }
        }


        /// <summary>
        /// Forwards the unit-name upload. Unlike its siblings, it returns true after the try block,
        /// which gives the same result.
        /// </summary>
        public Boolean BeginUploadStaticUnitName()
        {
            if (IsAlreadyDisposed)
                return false;

            try
            {
                EditCommProc.UploadStaticUnitName();
            }
            catch (Exception ex)
            {
                LoggingHelper.ErrorLog(ex);
                return false;
            }

            return true;
        }
        public Boolean BeginUploadStaticControlPortNo()
        {
            if (IsAlreadyDisposed)
                return false;

            try
            {
                EditCommProc.UploadStaticControlPortNo();
                return true;
            }
            catch (Exception ex)
            {
                LoggingHelper.ErrorLog(ex);
                return false;
            }
        }
        public Boolean BeginUploadStaticPrimaryReference()
        {
            if (IsAlreadyDisposed)
                return false;

            try
            {
                EditCommProc.UploadStaticPrimaryReference();
                return true;
            }
            catch (Exception ex)
            {
                LoggingHelper.ErrorLog(ex);
                return false;
            }
        }
        /// <summary>
        /// The target byte is the channel index taken from Param1 of the static send flag.
        /// </summary>
        public Boolean BeginUploadStaticChannelName(Byte target)
        {
            if (IsAlreadyDisposed)
                return false;

            try
            {
                EditCommProc.UploadStaticChannelName(target);
                return true;
            }
            catch (Exception ex)
            {
                LoggingHelper.ErrorLog(ex);
                return false;
            }
        }
        /// <summary>
        /// The preset number comes from Param1 of the static send flag.
        /// </summary>
        public Boolean BeginUploadPresetInfo(Byte preset_no)
        {
            if (IsAlreadyDisposed)
                return false;

            try
            {
                EditCommProc.UploadPresetInfo(preset_no);
                return true;
            }
            catch (Exception ex)
            {
                LoggingHelper.ErrorLog(ex);
                return false;
            }
        }
        /// <summary>
        /// Contact-closure uploads take the closure type and channel from Param1 and Param2.
        /// </summary>
        public Boolean BeginUploadStaticContactCloure(Byte type, Byte ch)
        {
            if (IsAlreadyDisposed)
                return false;

            try
            {
                EditCommProc.UploadStaticContactCloure(type, ch);
                return true;
            }
            catch (Exception ex)
            {
                LoggingHelper.ErrorLog(ex);
                return false;
            }
        }

        public Boolean BeginDownloadStaticUnitName()
        {
            if (IsAlreadyDisposed)
                return false;

            try
            {
                EditCommProc.DownloadStaticUnitName();
                return true;
            }
            catch (Exception ex)
            {
                LoggingHelper.ErrorLog(ex);
                return false;
            }
        }
        public Boolean BeginDownloadStaticControlPortNo()
        {
            if (IsAlreadyDisposed)
                return false;

            try
            {
                EditCommProc.DownloadStaticControlPortNo();
                return true;
            }
            catch (Exception ex)
            {
                LoggingHelper.ErrorLog(ex);
                return false;
            }
        }
        public Boolean BeginDownloadStaticPrimaryReference()
        {
            if (IsAlreadyDisposed)
                return false;

            try
            {
                EditCommProc.DownloadStaticPrimaryReference();
                return true;
            }
            catch (Exception ex)
            {
                LoggingHelper.ErrorLog(ex);
                return false;
            }
        }
        /// <summary>
        /// The target byte is the channel index taken from Param1 of the static query flag.
        /// </summary>
        public Boolean BeginDownloadStaticChannelName(Byte target)
        {
            if (IsAlreadyDisposed)
                return false;

            try
            {
                EditCommProc.DownloadStaticChannelName(target);
                return true;
            }
            catch (Exception ex)
            {
                LoggingHelper.ErrorLog(ex);
                return false;
            }
        }
        public Boolean BeginDownloadStaticPresetInfo(Byte preset_no)
        {
            if (IsAlreadyDisposed)
                return false;

            try
            {
                EditCommProc.DownloadStaticPresetInfo(preset_no);
                return true;
            }
            catch (Exception ex)
            {
                LoggingHelper.ErrorLog(ex);
                return false;
            }
        }
        /// <summary>
        /// Contact-closure downloads take the same type and channel pair as uploads.
        /// </summary>
        public Boolean BeginDownloadStaticContactCloure(Byte type, Byte ch)
        {
            if (IsAlreadyDisposed)
                return false;

            try
            {
                EditCommProc.DownloadStaticContactCloure(type, ch);
                return true;
            }
            catch (Exception ex)
            {
                LoggingHelper.ErrorLog(ex);
                return false;
            }
        }
        /// <summary>
        /// This and the three downloads below are reachable through query flags only. No upload
        /// path exists for them in this class.
        /// </summary>
        public Boolean BeginDownloadStaticSwitchingSourceHost()
        {
            if (IsAlreadyDisposed)
                return false;

            try
            {
                EditCommProc.DownloadStaticSwitchingSourceHost();
                return true;
            }
            catch (Exception ex)
            {
                LoggingHelper.ErrorLog(ex);
                return false;
            }
        }
        public Boolean BeginDownloadStaticFaderBypassPattern()
        {
            if (IsAlreadyDisposed)
                return false;

            try
            {
                EditCommProc.DownloadStaticFaderBypassPattern();
                return true;
            }
            catch (Exception ex)
            {
                LoggingHelper.ErrorLog(ex);
                return false;
            }
        }
        public Boolean BeginDownloadStaticLockPattern()
        {
            if (IsAlreadyDisposed)
                return false;

            try
            {
                EditCommProc.DownloadStaticLockPattern();
                return true;
            }
            catch (Exception ex)
            {
                LoggingHelper.ErrorLog(ex);
                return false;
            }
        }
        public Boolean BeginDownloadStaticUserSecurity()
        {
            if (IsAlreadyDisposed)
                return false;

            try
            {
                EditCommProc.DownloadStaticUserSecurity();
                return true;
            }
            catch (Exception ex)
            {
                LoggingHelper.ErrorLog(ex);
                return false;
            }
        }

        /// <summary>
        /// The mode byte is passed unchanged to the edit manager. The result comes back through
        /// OnUpdatePcConnectionComplete.
        /// </summary>
        public Boolean BeginUpdatePcConnectionMode(Byte mode) 
        {
            if (IsAlreadyDisposed)
                return false;

            try
            {
                EditCommProc.UpdatePcConnectionMode(mode);
                return true;
            }
            catch (Exception ex)
            {
                LoggingHelper.ErrorLog(ex);
                return false;
            }
        }

        /// <summary>
        /// Stores static data for one index with its timestamp. Like static uploads, it returns
        /// true without sending while a full synchronization is running.
        /// </summary>
        public Boolean BeginStoreStatic(Byte index, Int64 stamp)
        {
            if (IsAlreadyDisposed)
                return false;

            if (m_disableStaticBindSync == true)
                return true;

            try
            {
                EditCommProc.StoreStatic(index, stamp);
                return true;
            }
            catch (Exception ex)
            {
                LoggingHelper.ErrorLog(ex);
                return false;
            }
        }
        /// <summary>
        /// Stores a preset with the timestamp supplied by DataParam.Stored. It is not muted during
        /// synchronization.
        /// </summary>
        public Boolean BeginStorePreset(Byte preset_no, Int64 stamp)
        {
            if (IsAlreadyDisposed)
                return false;

            try
            {
                EditCommProc.StorePreset(preset_no, stamp);
                return true;
            }
            catch (Exception ex)
            {
                LoggingHelper.ErrorLog(ex);
                return false;
            }
        }
        /// <summary>
        /// The completion goes to OnLoadPresetComplete. If a SynchronizeCurrent load is still
        /// pending, that handler consumes this completion as the SynchronizeCurrent step, and
        /// NotifyLoadPresetComplete is not raised for it.
        /// </summary>
        public Boolean BeginLoadPreset(Byte preset_no)
        {
            if (IsAlreadyDisposed)
                return false;

            try
            {
                EditCommProc.LoadPreset(preset_no);
                return true;
            }
            catch (Exception ex)
            {
                LoggingHelper.ErrorLog(ex);
                return false;
            }
        }

        /// <summary>
        /// Area, channel and mode are sent as given. The result comes back in OnSetChannelComplete
        /// with the area and channel repeated.
        /// </summary>
        public Boolean BeginSetChannelMode(Byte ch_area, Byte ch_no, Byte mode)
        {
            if (IsAlreadyDisposed)
                return false;

            try
            {
                EditCommProc.SetChannelMode(ch_area, ch_no, mode);
                return true;
            }
            catch (Exception ex)
            {
                LoggingHelper.ErrorLog(ex);
                return false;
            }
        }
        /// <summary>
        /// The cmd argument is free here, but the FBSClearRequested subscription always passes 1.
        /// </summary>
        public Boolean BeginClearFBS(Byte ch, Byte cmd)
        {
            if (IsAlreadyDisposed)
                return false;

            try
            {
                EditCommProc.ClearFBS(ch, cmd);
                return true;
            }
            catch (Exception ex)
            {
                LoggingHelper.ErrorLog(ex);
                return false;
            }
        }
        /// <summary>
        /// Reached from ARCExecuteRequested with the event's command byte, or directly.
        /// </summary>
        public Boolean BeginArc(Byte ch, Byte cmd)
        {
            if (IsAlreadyDisposed)
                return false;

            try
            {
                EditCommProc.ExecuteArc(ch, cmd);
                return true;
            }
            catch (Exception ex)
            {
                LoggingHelper.ErrorLog(ex);
                return false;
            }
        }

        /// <summary>
        /// The mode byte comes from FrontPanelSeparateRequested's STATUS when triggered by the
        /// model.
        /// </summary>
        public Boolean BeginSetFrontPanelStatus(Byte mode)
        {
            if (IsAlreadyDisposed)
                return false;

            try
            {
                EditCommProc.SetFrontPanelStatus(mode);
                return true;
            }
            catch (Exception ex)
            {
                LoggingHelper.ErrorLog(ex);
                return false;
            }
        }
        /// <summary>
        /// The mode byte comes from FrontPanelLockRequested's LOCKSTATUS when triggered by the
        /// model.
        /// </summary>
        public Boolean BeginSetFrontPanelLockStatus(Byte mode)
        {
            if (IsAlreadyDisposed)
                return false;

            try
            {
                EditCommProc.SetFrontPanelLockStatus(mode);
                return true;
            }
            catch (Exception ex)
            {
                LoggingHelper.ErrorLog(ex);
                return false;
            }
        }
        /// <summary>
        /// The mode byte comes from EditModeRequested's COMMAND when triggered by the model.
        /// </summary>
        public Boolean BeginSetEditMode(Byte mode)
        {
            if (IsAlreadyDisposed)
                return false;

            try
            {
                EditCommProc.SetEditMode(mode);
                return true;
            }
            catch (Exception ex)
            {
                LoggingHelper.ErrorLog(ex);
                return false;
            }
        }

        /// <summary>
        /// Starts a bulk send. The result arrives in OnSendBulkComplete.
        /// </summary>
        public Boolean BeginSendBulk()
        {
            if (IsAlreadyDisposed)
                return false;

            try
            {
                EditCommProc.SendBulk();
                return true;
            }
            catch (Exception ex)
            {
                LoggingHelper.ErrorLog(ex);
                return false;
            }
        }
        /// <summary>
        /// Starts a bulk receive. The result arrives in OnReceiveBulkComplete.
        /// </summary>
        public Boolean BeginReceiveBulk()
        {
            if (IsAlreadyDisposed)
                return false;

            try
            {
                EditCommProc.ReceiveBulk();
                return true;
            }
            catch (Exception ex)
            {
                LoggingHelper.ErrorLog(ex);
                return false;
            }
        }

        /// <summary>
        /// Starts a backup send through EditCommProc.SendBackupData.
        /// </summary>
        public Boolean BeginSendBackup()
        {
            if (IsAlreadyDisposed)
                return false;

            try
            {
                EditCommProc.SendBackupData();
                return true;
            }
            catch (Exception ex)
            {
                LoggingHelper.ErrorLog(ex);
                return false;
            }
        }
        /// <summary>
        /// Starts an FTP backup receive. Progress and completion for FTP backups are handled by
        /// OnFTPItemBackupComplete.
        /// </summary>
        public Boolean BeginReceiveBackup()
        {
            if (IsAlreadyDisposed)
                return false;

            try
            {
                EditCommProc.ReceiveFTPBackupData();
                return true;
            }
            catch (Exception ex)
            {
                LoggingHelper.ErrorLog(ex);
                return false;
            }
        }


        /// <summary>
        /// Starts a log-file download through EditCommProc.ReceiveLogData.
        /// </summary>
        public Boolean BeginReceiveLogFile()
        {
            if (IsAlreadyDisposed)
                return false;

            try
            {
                EditCommProc.ReceiveLogData();
                return true;
            }
            catch (Exception ex)
            {
                LoggingHelper.ErrorLog(ex);
                return false;
            }
        }

        #endregion

        #region IDisposable

        /// <summary>
        /// Runs the full cleanup and suppresses the finalizer, so Dispose(false) does not run again
        /// later.
        /// </summary>
        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// Cleans up once: a second call finds _isDisposed set and returns. Managed cleanup runs
        /// only when called from Dispose, not from the finalizer. The flag is set last, because
        /// Terminate checks IsAlreadyDisposed and would skip closing the ports if it were set
        /// first.
        /// </summary>
        void Dispose(Boolean disposing)
        {
            if (!_isDisposed)
            {
                if (disposing)
                {
                    // Dispose managed resources.

                    var dataDynamic = DataDynamic.Instance;
                    dataDynamic.FBSClearRequested -= (sender, e) =>
                    {

                        BeginClearFBS((Byte)e.CHNO, 1);
                    };

                    dataDynamic.ARCExecuteRequested -= (sender, e) =>
                    {
                        BeginArc((Byte)e.CHNO, 1);
                    };

                    dataDynamic.FrontPanelSeparateRequested -= (sender, e) =>
                    {
                        BeginSetFrontPanelStatus((Byte)e.STATUS);
                    };

                    dataDynamic.FrontPanelLockRequested -= (sender, e) =>
                    {
                        BeginSetFrontPanelLockStatus((Byte)e.LOCKSTATUS);
                    };

                    dataDynamic.EditModeRequested -= (sender, e) =>
                    {
                        BeginSetEditMode((Byte)e.COMMAND);
                    };

                    var dataStatic = DataStatic.Instance;
                    if (dataStatic != null)
                    {
                        dataStatic.SendFlagUpdated -= (sender, e) =>
                        {
                            BeginDataStaticSendFlagUpdated(e.Master, e.Param1, e.Param2);
                        };

                        dataStatic.QueryFlagUpdated -= (sender, e) =>
                        {
                            BeginDataStaticQueryFlagUpdated(e.Master, e.Param1, e.Param2);
                        };
                    }

                    var dataParam = DataParam.Instance;
                    if (dataParam != null)
                    {
                        dataParam.SendFlagUpdated -= (sender, e) =>
                        {
                            BeginUploadControl(e.BoxNo);
                        };

                        dataParam.QueryFlagUpdated -= (sender, e) =>
                        {
                            BeginDownloadControl(e.BoxNo);
                        };
                    }

                    // Ports are closed while the managers still exist. Terminate calls through
                    // them, so the nulling below must come after it.
                    Terminate();

                    // With both managers null, IsWorking reports false and the open methods would
                    // return false.
                    StatusCommProc = null;
                    EditCommProc = null;

                    _unitAddress = null;

                    // Drops every subscriber so the disposed instance no longer keeps UI handlers
                    // alive.
                    NotifyConnectStatusPort = null;
                    NotifyDisconnectStatusPort = null;
                    NotifyCloseStatusPort = null;

                    NotifyConnectEditPort = null;
                    NotifyDisconnectEditPort = null;
                    NotifyCloseEditPort = null;
                    NotifyErrorEditPort = null;

                    NotifyCheckConnectComplete = null;
                    NotifyCheckSyncComplete = null;

                    NotifySynchronizeComplete = null;
                    NotifySynchronizeCurrentComplete = null;
                    NotifySynchronizeStatusComplete = null;
                    NotifyUpdateFwComplete = null;

                    NotifyUploadControlComplete = null;
                    NotifyDownloadControlComplete = null;

                    NotifyUploadStaticComplete = null;
                    NotifyDownloadStaticComplete = null;

                    NotifyUpdatePcConnectionComplete = null;

                    NotifyStoreStaticComplete = null;
                    NotifyStorePresetComplete = null;
                    NotifyLoadPresetComplete = null;

                    NotifySetChannelComplete = null;
                    NotifyClearFbsComplete = null;
                    NotifyArcComplete = null;

                    NotifySetFrontPanelModeComplete = null;
                    NotifySetEditModeComplete = null;

                    NotifySendBulkComplete = null;
                    NotifyReceiveBulkComplete = null;
                }

                _isDisposed = true;
            }
        }

        /// <summary>
        /// Double-checked locking: the unlocked test avoids the lock once the instance exists, and
        /// the second test inside the lock stops two threads from both constructing. Dispose does
        /// not clear _unique, so later calls return the same disposed instance, whose methods then
        /// do nothing or return false.
        /// </summary>
        public static TcpNetworkManager GetInstance()
        {
            if (_unique == null)
            {
                lock (_lock)
                {
                    if (_unique == null)
                        _unique = new TcpNetworkManager();
                }
            }

            return (_unique);
        }
        #endregion
    }
}
