/*
 * Runs one asynchronous device connection check on the TcpNetworkManager and reports a result code
 * once through a caller-supplied callback. BeginCheckConnection stores the callback, subscribes to
 * manager events, prepares the address and opens the edit port. A connect event then starts the
 * manager's connection check, whose completion code is passed on unchanged. Disconnects, port
 * errors and local failures end the sequence with -1. The callback field doubles as the busy flag,
 * so only one sequence runs per instance, and it is cleared before the callback runs.
 */
using System;
using System.Net;

using MELDARIA.M864D.Manager;
using MELDARIA.WPFHelper;

namespace MELDARIA.M864D.Network.Models
{
    public class ConnectCheckHelper
    {
        /// <summary>
        /// Code reported for failures found here rather than taken from a manager event.
        /// </summary>
        private const int RESULT_FAILED = -1;

        readonly TcpNetworkManager _tcpManager;	//!< TCPマネージャー
        /// <summary>
        /// Non-null while a sequence runs; read and written only under lock(this).
        /// </summary>
        Action<int> _completeCallback;	// 完了通知用デリゲート
        /// <summary>
        /// Handlers are created once and kept in fields so that -= removes the same delegate
        /// instances that += added; a new lambda would not match.
        /// </summary>
        readonly EventHandler<NotifyDataEditEventArgs> _connectCompleteProc;
        readonly EventHandler<NotifyDataEditEventArgs> _connectErrorProc;
        readonly EventHandler<NotifyTransactionEventArgs> _checkConnectCompleteProc; 

        /// <summary>
        /// コンストラクター
        /// </summary>
        public ConnectCheckHelper()
        {
            try
            {
                this._tcpManager = TcpNetworkManager.GetInstance();
                this._connectCompleteProc = (x, y) => { this.OnConnectComplete(true); };
                this._connectErrorProc = (x, y) => { this.OnConnectComplete(false); };
                this._checkConnectCompleteProc = (x, y) => { this.OnCheckConnectComplete(y.ResultCode); };
            }
            catch(Exception ex)
            {
                LoggingHelper.ErrorLog(ex);
                throw ex;
            }
        }
        /// <summary>
        /// デバイス接続待機シーケンス開始
        /// </summary>
        /// <param name="ip"></param>
        /// <param name="onComplete"></param>
        public void BeginCheckConnection(IPAddress ip, Action<int> onComplete)
        {
            if (ip == null)
            {
                throw new ArgumentNullException("ip");
            }
            if (onComplete == null)
            {
                throw new ArgumentNullException("onComplete");
            }

            // Checking and storing under one lock keeps two concurrent callers from both starting
            // a sequence.
            lock (this)
            {
                if (this._completeCallback != null)
                {
                    throw new InvalidOperationException("他のシーケンスが実行中です。");
                }
                this._completeCallback = onComplete;
            }

            try
            {
                // Handlers are attached before the port is opened so an event raised right away is
                // not missed.
                this._tcpManager.NotifyCheckConnectComplete += this._checkConnectCompleteProc;
                this._tcpManager.NotifyConnectEditPort += this._connectCompleteProc;
                this._tcpManager.NotifyDisconnectEditPort += this._connectErrorProc;
                this._tcpManager.NotifyErrorEditPort += this._connectErrorProc;
                this._tcpManager.Prepare(ip);
                if (!this._tcpManager.BeginOpenEditPort())
                {
                    throw new ApplicationException("リアルタイム制御通信、接続異常");
                }
            }
            catch
            {
                // Any failure to start is reported through the callback with -1 instead of being
                // thrown, so the callback can run before this method returns.
                this.OnCheckConnectComplete(RESULT_FAILED);
            }
        }
        /// <summary>
        /// 接続待機強制終了
        /// </summary>
        public void TerminateCheckConnect()
        {
            try
            {
                lock (this)
                {
                    // Clearing first means an event already in flight finds no callback and
                    // reports nothing.
                    this._completeCallback = null;
                }
                // Exceptions while detaching are swallowed by the empty catch, so termination does
                // not throw.
                this._tcpManager.NotifyCheckConnectComplete -= this._checkConnectCompleteProc;
                this._tcpManager.NotifyConnectEditPort -= this._connectCompleteProc;
                this._tcpManager.NotifyDisconnectEditPort -= this._connectErrorProc;
                this._tcpManager.NotifyErrorEditPort -= this._connectErrorProc;
            }
            catch
            {
            }
        }
        /// <summary>
        /// 強制終了
        /// </summary>
        public void Terminate()
        {
            this.TerminateCheckConnect();
            // Unlike TerminateCheckConnect, this also terminates the manager.
            this._tcpManager.Terminate();
        }
        /// <summary>
        /// リアルタイム制御接続確認イベント
        /// </summary>
        /// <param name="isSuccess"></param>
        private void OnConnectComplete(bool isSuccess)
        {
            try
            {
                // False comes from the disconnect and error events; both paths end the sequence
                // with -1.
                if (!isSuccess)
                {
                    throw new ApplicationException("リアルタイム制御通信、接続異常");
                }
                // Second stage, started only after the edit port has opened; its result arrives
                // through the NotifyCheckConnectComplete handler.
                if (!this._tcpManager.BeginCheckConnection())
                {
                    throw new ApplicationException("接続待機シーケンス異常");
                }
            }
            catch
            {
                this.OnCheckConnectComplete(RESULT_FAILED);
            }
        }
        /// <summary>
        /// m864D接続確認イベント
        /// </summary>
        /// <param name="result"></param>
        private void OnCheckConnectComplete(int result)
        {
            // Taking and clearing the callback under the lock makes it run at most once, even when
            // both disconnect and error fire or a result follows a failure.
            Action<int> callback = null;
            lock (this)
            {
                callback = this._completeCallback;
                this._completeCallback = null;
            }
            // Detaching before the callback runs means a new sequence started from inside the
            // callback keeps its own subscriptions.
            this.TerminateCheckConnect();
            
            if (callback != null)
            {
                callback(result);
            }
        }
    }
}
