using System;
using System.Net;
using MELDARIA.WPFHelper;

namespace MELDARIA.M864D.Manager
{
    public abstract partial class DataCommManagerBase
    {
        #region 接続開始
        /// <summary>
        /// TargetIPAddress:PortNo への接続を開始する。結果は NotifyOnConnect で通知する。
        /// 接続中のクライアントがある場合は false。
        /// </summary>
        public bool BeginConnect()
        {
            try
            {
                // Only one client at a time. A second call while one exists returns false without
                // touching it.
                if (_TCPClient != null)
                {
                    return false;
                }
                // Clears bytes left from an earlier connection so they are not parsed as replies
                // on the new one.
                _ReceiveQueue.Clear();
                IsDisconnected = false;
                _TCPClient = new TCPAsyncClient(OnClose);
                _TCPClient.BeginConnect(new IPEndPoint(TargetIPAddress, PortNo), OnConnect);
                return true;
            }
            catch (Exception ex)
            {
                LoggingHelper.ErrorLog(ex);
                // Resets to the disconnected state so a later BeginConnect can try again.
                _TCPClient = null;
                IsDisconnected = true;
                return false;
            }
        }

        /// <summary>
        /// 接続完了時。成功なら受信を開始する。
        /// </summary>
        private void OnConnect(TCPAsyncClient client, bool bSuccess)
        {
            try
            {
                // 古いクライアントからの通知は無視する
                if (_TCPClient != client)
                {
                    return;
                }
                if (bSuccess)
                {
                    // Receive starts before NotifyOnConnect, so listeners see a connection that is
                    // already reading.
                    client.BeginReceive(ReceiveBufferSize, OnReceive);
                }
                else
                {
                    DeleteResource();
                    IsDisconnected = true;
                }
                // Listeners are notified for both success and failure.
                NotifyOnConnect(bSuccess);
            }
            catch (Exception ex)
            {
                LoggingHelper.ErrorLog(ex);
            }
        }
        #endregion
    }
}
