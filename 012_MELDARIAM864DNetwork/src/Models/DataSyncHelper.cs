/*
 * Drives three asynchronous operations on the TcpNetworkManager, each reporting an int result once
 * through a callback: a sync check, a full synchronize, and a current synchronize that chains into
 * a status check and then opens the status port. Every Begin method first claims the single
 * callback slot, so only one operation runs per instance at a time. Each stage attaches its
 * handler and starts the manager call. On completion it detaches that handler, then either starts
 * the next stage or reports. Local failures report -1, and codes from manager events are passed
 * through unchanged.
 */
using System;

using MELDARIA.M864D.Manager;
using MELDARIA.WPFHelper;

namespace MELDARIA.M864D.Network.Models
{
    class DataSyncHelper
    {
        /// <summary>
        /// A zero code from a manager event lets a chain continue; a successful status-port connect
        /// also reports it.
        /// </summary>
        private const int RESULT_SUCCESS = 0;
        private const int RESULT_FAILED = -1;

        readonly TcpNetworkManager _tcpManager;	//!< TCPマネージャー
        /// <summary>
        /// Non-null while an operation is running, including across chained stages; only touched
        /// under lock(this).
        /// </summary>
        Action<int> _completeCallback;	// 完了通知用デリゲート
        /// <summary>
        /// Kept in fields so that -= removes the same delegate instances that += added.
        /// </summary>
        readonly EventHandler<NotifyTransactionEventArgs> _checkSyncCompleteProc;
        readonly EventHandler<NotifyTransactionEventArgs> _syncCompleteProc;
        readonly EventHandler<NotifyTransactionEventArgs> _syncCurrentCompleteProc;
        readonly EventHandler<NotifyTransactionEventArgs> _syncStatusCompleteProc;
        /// <summary>
        /// Connect handlers use a different event-args type and carry no result code, so they pass
        /// a bool instead.
        /// </summary>
        readonly EventHandler<NotifyDataStatusEventArgs> _connectCompleteProc;
        readonly EventHandler<NotifyDataStatusEventArgs> _connectErrorProc;

        /// <summary>
        /// コンストラクター
        /// </summary>
        public DataSyncHelper()
        {
            try
            {
                this._tcpManager = TcpNetworkManager.GetInstance();
                this._checkSyncCompleteProc = (x, y) => { this.OnCheckSyncComplete(y.ResultCode); };
                this._syncCompleteProc = (x, y) => { this.OnSyncComplete(y.ResultCode); };
                this._syncCurrentCompleteProc = (x, y) => { this.OnSyncCurrentComplete(y.ResultCode); };
                this._syncStatusCompleteProc = (x, y) => { this.OnSyncStatusComplete(y.ResultCode); };
                this._connectCompleteProc = (x, y) => { this.OnConnectComplete(true); };
                this._connectErrorProc = (x, y) => { this.OnConnectComplete(false); };
            }
            catch (Exception ex)
            {
                LoggingHelper.ErrorLog(ex);
                throw ex;
            }
        }
        /// <summary>
        /// 強制終了
        /// </summary>
        /// <param name="closeConnection">true:切断, false:切断しない</param>
        public void TerminateSync(bool closeConnection)
        {
            try
            {
                lock (this)
                {
                    // Cleared first, so events still in flight reach CallbackProc with nothing to
                    // call.
                    this._completeCallback = null;
                }
                // Detaches every handler, whichever stage is active.
                this._tcpManager.NotifyCheckSyncComplete -= this._checkSyncCompleteProc;
                this._tcpManager.NotifySynchronizeComplete -= this._syncCompleteProc;
                this._tcpManager.NotifySynchronizeCurrentComplete -= this._syncCurrentCompleteProc;
                this._tcpManager.NotifySynchronizeStatusComplete -= this._syncStatusCompleteProc;
                this._tcpManager.NotifyConnectStatusPort -= this._connectCompleteProc;
                this._tcpManager.NotifyDisconnectStatusPort -= this._connectErrorProc;
                this._tcpManager.NotifyCloseStatusPort -= this._connectErrorProc;
                // The manager is terminated too only when closeConnection is true.
                if (closeConnection)
                {
                    this._tcpManager.Terminate();
                }
            }
            catch
            {
            }
        }
        /// <summary>
        /// 完了通知用デリゲート設定
        /// </summary>
        /// <param name="onComplete"></param>
        private void SetCallback(Action<int> onComplete)
        {
            // Both checks throw before any handler is attached, leaving the helper unchanged.
            if (onComplete == null)
            {
                throw new ArgumentNullException("onComplete");
            }

            lock (this)
            {
                if (this._completeCallback != null)
                {
                    throw new InvalidOperationException("他のシーケンスが実行中です。");
                }
                this._completeCallback = onComplete;
            }
        }
        /// <summary>
        /// 完了通知を実行
        /// </summary>
        /// <param name="result"></param>
        private void CallbackProc(int result)
        {
            // Take-and-clear under the lock makes each operation's callback run at most once, even
            // if a failure and a late event both arrive. Handlers are not detached here; each
            // stage handler detaches its own before calling this.
            Action<int> proc = null;
            lock (this)
            {
                proc = this._completeCallback;
                this._completeCallback = null;
            }
            if (proc != null)
            {
                proc(result);
            }
        }
        /// <summary>
        /// m864D接続確認
        /// </summary>
        /// <param name="onComplete">完了通知用デリゲート</param>
        public void BeginCheckSync(Action<int> onComplete)
        {
            // SetCallback sits outside the try, so its ArgumentNullException or
            // InvalidOperationException reaches the caller instead of the callback.
            this.SetCallback(onComplete);
            try
            {
                // Attached before the manager call so a completion raised during the call is
                // handled.
                this._tcpManager.NotifyCheckSyncComplete += this._checkSyncCompleteProc;
                if (!this._tcpManager.BeginCheckSync())
                {
                    throw new ApplicationException("接続確認シーケンス異常");
                }
            }
            catch (Exception ex)
            {
                LoggingHelper.ErrorLog(ex);
                // A failed start goes through the normal completion path, which detaches the
                // handler and reports -1, possibly before this method returns.
                this.OnCheckSyncComplete(RESULT_FAILED);
            }
        }
        /// <summary>
        /// 通信イベント
        /// </summary>
        /// <param name="result"></param>
        private void OnCheckSyncComplete(int result)
        {
            // Detaching first means a repeated completion event is not handled again.
            this._tcpManager.NotifyCheckSyncComplete -= this._checkSyncCompleteProc;
            this.CallbackProc(result);
        }
        /// <summary>
        /// データ同期コマンド送信
        /// </summary>
        /// <param name="onComplete">完了通知用デリゲート</param>
        public void BeginSync(Action<int> onComplete)
        {
            this.SetCallback(onComplete);
            try
            {
                this._tcpManager.NotifySynchronizeComplete += this._syncCompleteProc;
                if (!this._tcpManager.BeginSynchronize())
                {
                    throw new ApplicationException("同期シーケンス異常");
                }
            }
            catch (Exception ex)
            {
                LoggingHelper.ErrorLog(ex);
                // Same failure path as BeginCheckSync: detach, then report -1.
                this.OnSyncComplete(RESULT_FAILED);
            }
        }
        /// <summary>
        /// 通信イベント
        /// </summary>
        /// <param name="result"></param>
        private void OnSyncComplete(int result)
        {
            this._tcpManager.NotifySynchronizeComplete -= this._syncCompleteProc;
            this.CallbackProc(result);
        }
        /// <summary>
        /// カレント同期コマンド送信
        /// </summary>
        /// <param name="onComplete">完了通知用デリゲート</param>
        public void BeginAfterSync(Action<int> onComplete)
        {
            // Starts a three-stage chain: current synchronize, then status check, then status-port
            // open. The callback fires at the end or at the first failing stage.
            this.SetCallback(onComplete);
            try
            {
                this._tcpManager.NotifySynchronizeCurrentComplete += this._syncCurrentCompleteProc;
                if (!this._tcpManager.BeginSynchronizeCurrent())
                {
                    throw new ApplicationException("カレント同期シーケンス異常");
                }
            }
            catch (Exception ex)
            {
                LoggingHelper.ErrorLog(ex);
                this.OnSyncCurrentComplete(RESULT_FAILED);
            }
        }
        /// <summary>
        /// 通信イベント
        /// </summary>
        /// <param name="result"></param>
        private void OnSyncCurrentComplete(int result)
        {
            this._tcpManager.NotifySynchronizeCurrentComplete -= this._syncCurrentCompleteProc;
            // Example: result 0 moves on to the status check, while a result such as 3 goes to the
            // callback unchanged and ends the chain.
            if (result == RESULT_SUCCESS)
            {
                try
                {
                    // The callback slot stays claimed between stages, so no other operation can
                    // start mid-chain.
                    this._tcpManager.NotifySynchronizeStatusComplete += this._syncStatusCompleteProc;
                    if (!this._tcpManager.BeginCheckSynchronizeStatus())
                    {
                        throw new ApplicationException("同期確認シーケンス異常");
                    }
                }
                catch (Exception ex)
                {
                    LoggingHelper.ErrorLog(ex);
                    // Routed through OnSyncStatusComplete, which reports -1 because it is not
                    // zero.
                    this.OnSyncStatusComplete(RESULT_FAILED);
                }
            }
            else
            {
                this.CallbackProc(result);
            }
        }
        /// <summary>
        /// 通信イベント
        /// </summary>
        /// <param name="result"></param>
        private void OnSyncStatusComplete(int result)
        {
            this._tcpManager.NotifySynchronizeStatusComplete -= this._syncStatusCompleteProc;
            // Only a zero status result goes on to open the status port.
            if (result == RESULT_SUCCESS)
            {
                try
                {
                    // Disconnect and close both count as failure; whichever event arrives first
                    // reports the result.
                    this._tcpManager.NotifyConnectStatusPort += this._connectCompleteProc;
                    this._tcpManager.NotifyDisconnectStatusPort += this._connectErrorProc;
                    this._tcpManager.NotifyCloseStatusPort += this._connectErrorProc;
                    if (!this._tcpManager.BeginOpenStatusPort())
                    {
                        throw new ApplicationException("ステータス通信、接続異常");
                    }
                }
                catch (Exception ex)
                {
                    LoggingHelper.ErrorLog(ex);
                    // Routed through OnConnectComplete so all three port handlers are detached
                    // before -1 is reported.
                    this.OnConnectComplete(false);
                }
            }
            else
            {
                this.CallbackProc(result);
            }
        }
        /// <summary>
        /// 通信イベント
        /// </summary>
        /// <param name="isSuccess"></param>
        private void OnConnectComplete(bool isSuccess)
        {
            // All three are detached on any outcome, so a later close after a connect is not
            // handled.
            this._tcpManager.NotifyConnectStatusPort -= this._connectCompleteProc;
            this._tcpManager.NotifyDisconnectStatusPort -= this._connectErrorProc;
            this._tcpManager.NotifyCloseStatusPort -= this._connectErrorProc;
            // Success maps to 0, and any disconnect, close or failed open maps to -1.
            if (isSuccess)
            {
                this.CallbackProc(RESULT_SUCCESS);
            }
            else
            {
                this.CallbackProc(RESULT_FAILED);
            }
        }
    }
}
