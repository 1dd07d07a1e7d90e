/*
 * Holds one TCP client connection to a device and turns its events into calls on abstract
 * notification methods that subclasses implement. Received bytes are written into one receive
 * queue, and that whole queue is handed to NotifyOnReceive for the subclass to consume. Disconnect
 * marks the manager as disconnected and asks the client to disconnect, starting a five-second
 * timer that then calls ForceClose; if the client is not connected, it closes at once. Closing
 * releases the queue, the timer and the client, then reports either a disconnect or a close
 * depending on IsDisconnected.
 */
using System;
using System.Net;
using MELDARIA.WPFHelper;
using System.Windows.Threading;

namespace MELDARIA.M864D.Manager
{
    public abstract partial class DataCommManagerBase
    {
        protected const int DATA_PACKET_MAX_SIZE = 1024;

        /// <summary>
        /// Eight maximum-size packets: 1024 * 8 = 8192 bytes, which is also the capacity given to
        /// the receive queue.
        /// </summary>
        protected const int DATA_RECEIVE_BUFFER_SIZE = DATA_PACKET_MAX_SIZE * 8;

        protected const int DATA_PACKET_HEADER_SIZE = 4;
        private TCPAsyncClient _TCPClient; // 클라이언트 객체

        #region 이벤트 통지 핸들러 메서드
        protected abstract void NotifyOnConnect(bool bSuccess);
        protected abstract void NotifyOnDisconnect();
        protected abstract void NotifyOnClose();
        protected abstract void NotifyOnReceive(FIFOQueue fq);
        /// <summary>
        /// Lives for the whole manager, so bytes from successive receives stay here until the
        /// subclass reads them or DeleteResource clears it.
        /// </summary>
        private FIFOQueue _ReceiveQueue = new FIFOQueue(DATA_RECEIVE_BUFFER_SIZE);

        protected TimerHelper _TimeoutTimer = new TimerHelper();

        /// <summary>
        /// Uses timer id 1 for the disconnect timeout; SetDisconnectTimer starts it and
        /// DeleteResource stops it.
        /// </summary>
        protected TimerHelper _TimeoutDisconnectTimer = new TimerHelper();
        #endregion

        #region 생성자, 소멸자
        public DataCommManagerBase(int nPortNo)
            : base()
        {
            try
            {
                // Starts as disconnected, so a close before any connection reports
                // NotifyOnDisconnect.
                IsDisconnected = true;
                PortNo = nPortNo;
                
            }
            catch (Exception ex)
            {
                LoggingHelper.ErrorLog(ex);
                throw ex;
            }
        }       

        /// <summary>
        /// 내부 데이터에 대한 자원을 해제한다.
        /// </summary>
        protected virtual void DeleteResource()
        {
            try
            {
                // Stopping timer 1 here keeps a pending disconnect timeout from firing after the
                // resources are released. Nulling the client afterwards makes NewConnectionReady
                // true. Errors are only logged, so a close always continues to the notification.
                _ReceiveQueue.Clear();

                if (_TimeoutDisconnectTimer != null)
                {
                    _TimeoutDisconnectTimer.Stop(1);
                }

                if (_TCPClient != null)
                {
                    // TCPClient 객체를 닫는다.
                    // TCPClient 객체 접속이 종관되지 않은 경우
                    // 접속을 강제로 종료하도록 한다
                    _TCPClient.Close();
                    _TCPClient = null;
                }
            }
            catch (Exception ex)
			{
                LoggingHelper.ErrorLog(ex);
			}
        }
        #endregion

        public bool Connected
        {
            get
            {
                if (_TCPClient == null)
                {
                    return false;
                }
                return _TCPClient.Connected;
            }
        }
        /// <summary>
        /// True only when no client object exists, that is, before the first connection or after
        /// OnClose has released it. A client that is connected or still closing blocks a new
        /// connection.
        /// </summary>
        public bool NewConnectionReady
        {
            get
            {
                return _TCPClient == null;
            }
        }

        public System.Net.IPAddress TargetIPAddress { get; set; }

        // 디바이스의 포트 번호
        public int PortNo { get; private set; }

        public bool IsDisconnected { get; protected set; }

     

        protected TCPAsyncClient TCPClient
        {
            get { return _TCPClient; }
        }
      

        /// <summary>
        /// 데이터 받기 버퍼 크기를 돌려준다
        /// </summary>
        public int ReceiveBufferSize
        {
            get { return DATA_RECEIVE_BUFFER_SIZE; }
        }

        protected Dispatcher DispatcherForGUI
        {
            // Dispatcher.CurrentDispatcher returns the dispatcher of the calling thread, creating
            // one if needed, so this is the GUI dispatcher only when read on the GUI thread.
            get { return Dispatcher.CurrentDispatcher; }
        }
        #region	접속 종료시 이벤트 핸들러 메서드
        /// <summary>
        /// 접속 종료 시 이벤트를 처리한다
        /// </summary>
        /// <param name="sender">이벤트 발생 개체</param>
        /// <param name="e">이벤트 추가 데이터</param>
        protected virtual void OnDisconnectTimeout(object sender, EventArgs e)
        {
            try
            {
                ForceClose();
            }
            catch (Exception ex)
            {
                LoggingHelper.ErrorLog(ex);
            }
        }

        /// <summary>
        /// 네트워크 연결을 종료한다. Normal Disconnect시
        /// </summary>
        public virtual void Disconnect(bool bNormalDisconnect)
        {
            // A live connection is closed gracefully and the timer guards the wait. Without a live
            // connection, there is nothing to wait for, so the close runs right away.
            if (_TCPClient != null && _TCPClient.Connected)
            {
                // Set before the disconnect so that OnClose reports NotifyOnDisconnect rather than
                // NotifyOnClose.
                IsDisconnected = true;
                _TCPClient.Disconnect();

                SetDisconnectTimer();
            }
            else
            {
                ForceClose();
            }
        }

        protected void ForceClose()
        {
            OnClose(_TCPClient);
        }

        #region TCPClient 객체 이벤트 핸들러 메서드

        /// <summary>
        /// 접속이 종료되면 DataComm 객체를 반환한다.
        /// </summary>
        /// <param name="client">이벤트 발생 개체</param>
        private void OnClose(MELDARIA.WPFHelper.TCPAsyncClient client)
        {
            
            // 같은 객체와 Close 해야할 경우
            try
            {
                // Acts only when the event comes from the current client, so a close from an older
                // client object does not tear down a newer connection.
                if (_TCPClient == client)
                {
                    // 데이터에 관련된 자원을 해제한다.
                    DeleteResource();

                    //UI에 이벤트 알림
                    if (IsDisconnected)
                    {
                        NotifyOnDisconnect();
                    }
                    else
                    {
                        NotifyOnClose();
                    }
                }

            }
            catch (Exception ex)
            {
                LoggingHelper.ErrorLog(ex);
            }
			finally
			{
                // Disconnect over
                IsDisconnected = true;
            }
        }

        protected void SetDisconnectTimer()
        {
            if (_TimeoutDisconnectTimer != null)
            {
                // Registers and starts the timer only if it is not already running, so repeated
                // Disconnect calls do not restart the 5000 ms countdown.
                if (_TimeoutDisconnectTimer.IsEnabled(1) == false)
                {
                    _TimeoutDisconnectTimer.RegisterTimer(
                        1, OnDisconnectTimeout);
                    _TimeoutDisconnectTimer.Start(1, 5000);
                }
            }
        }

       

        /// <summary>
        /// 데이터를 수신할 때 호출됨
        /// </summary>
        /// <param name="client">이벤트 발생 개체</param>
        /// <param name="aryReceiveData">송신측에서 보낸 데이터</param>
        private void OnReceive(MELDARIA.WPFHelper.TCPAsyncClient client,
            byte[] aryReceiveData)
        {
            try
            {
                // A failure while storing the data or inside the subclass handler is logged and
                // then closes the connection.
                _ReceiveQueue.Write(aryReceiveData);
                NotifyOnReceive(_ReceiveQueue);
            }
            catch (Exception ex)
            {
                LoggingHelper.ErrorLog(ex);

                ForceClose();
            }
        }
        #endregion

        /// <summary>
        /// Calls NotifyOnReceive synchronously on the calling thread. Unlike OnReceive, an
        /// exception here is only logged and the connection stays open.
        /// </summary>
        protected void NotifyOnReceiveAsync(FIFOQueue fq)
        {
            try
            {
                
                NotifyOnReceive(fq);
            }
            catch (Exception ex)
            {
                LoggingHelper.ErrorLog(ex);
            }
        }
        #endregion
    }
}
