/*
 * Wraps a TCP socket whose connect, receive and send calls complete on socket threads. Their
 * results reach caller-supplied delegates queued on the dispatcher captured at construction. A
 * client either connects itself through BeginConnect, which creates a fresh IPv4 socket, or wraps
 * an already accepted socket. BeginReceive starts a loop that reposts itself after each chunk
 * until the peer closes or an error occurs; Close then shuts the socket down and queues
 * ProcessClose.
 */
using System;
using System.Windows;
using System.Windows.Threading;

using System.Net;
using System.Net.Sockets;
using System.Diagnostics;

namespace MELDARIA.WPFHelper
{
	public class TCPAsyncClient:IDisposable
	{
		#region Declare Member Valiables
		private Socket m_sock;
		private Dispatcher m_dspCallback;

		private bool m_bDisposed = false;
		#endregion
		#region Constructor/Destructor

		public TCPAsyncClient(Action<TCPAsyncClient> dlgProcessClose)
		{
			try
			{
				m_dspCallback = Dispatcher.CurrentDispatcher;
				ProcessClose = dlgProcessClose;
			}
			catch (Exception ex)
			{
				LoggingHelper.ErrorLog(ex);
				throw ex;
			}
		}

		public TCPAsyncClient(Dispatcher dspCallback, Socket sock, Action<TCPAsyncClient> dlgProcessClose)
		{
			try
			{
				m_dspCallback = dspCallback;
				m_sock = sock;
				ProcessClose = dlgProcessClose;
				// Recording the remote port here makes PortNo nonzero, so a later Close on an
				// accepted socket raises ProcessClose.
				IPEndPoint ip = (IPEndPoint)sock.RemoteEndPoint;
				PortNo = ip.Port;
			}
			catch (Exception ex)
			{
				LoggingHelper.ErrorLog(ex);
				throw ex;
			}
		}

		~TCPAsyncClient()
		{
			this.Dispose();
		}

		public void Dispose()
		{
			if (m_bDisposed == false)
			{
				// The flag is set before closing, so a second Dispose or the finalizer does
				// nothing.
				m_bDisposed = true;
				if (m_sock != null)
				{
					this.Close();
				}
				GC.SuppressFinalize(this);
			}
		}
		#endregion

		#region Public Property
		public bool Connected
		{
			get
			{
				if (m_sock != null)
				{
					return m_sock.Connected;
				}
				return false;
			}
		}

		public int PortNo { get; private set; }
		public Action<TCPAsyncClient, bool> ProcessConnect { get; private set; }
		public Action<TCPAsyncClient, byte[]> ProcessReceive { get; private set; }
		public Action<TCPAsyncClient> ProcessSend { get; private set; }
		public Action<TCPAsyncClient> ProcessClose { get; private set; }
		#endregion

		#region Private Method
		protected void OnConnect(IAsyncResult ar)
		{
			TCPAsyncClient sender = this;
			Socket client = null;
			bool bConnect = false;
			try
			{
				client = ar.AsyncState as Socket;
				// A connection is ended here only when it completed. Otherwise the finally block
				// closes the socket, clearing m_sock if it is still current, and ProcessConnect is
				// told false.
				if (client.Connected == true)
				{
					client.EndConnect(ar);
					IPEndPoint ip = (IPEndPoint)client.RemoteEndPoint;
					this.PortNo = ip.Port;

					bConnect = true;
				}
			}
			catch (Exception ex)
			{
				LoggingHelper.ErrorLog(ex);
			}
			finally
			{
				if (!bConnect)
				{
					if (m_sock == client)
					{
						m_sock.Close();
						m_sock = null;
					}
					else if (client != null)
					{
						client.Close();
					}
				}

				if (this.ProcessConnect != null)
				{
					m_dspCallback.BeginInvoke(DispatcherPriority.Normal, this.ProcessConnect, sender, bConnect);
				}
			}
		}

		private void OnReceive(IAsyncResult ar)
		{
			try
			{
				SockState state = ar.AsyncState as SockState;
				Socket client = state.GetSocket();

				if (client.Connected == false)
				{
					this.Close();
					return;
				}

				int nCount = client.EndReceive(ar);
				if (nCount > 0)
				{
					// A fresh array sized to the byte count is handed out because the receive
					// buffer is reused by the next BeginReceive.
					byte[] readBuffer = new byte[nCount];
					Array.Copy(state.GetBuffer(), 0, readBuffer, 0, nCount);

					// The handler is queued before the next receive is posted, so chunks reach it in
					// the order they arrived.
					if (this.ProcessReceive != null)
					{
						m_dspCallback.BeginInvoke(DispatcherPriority.Normal, this.ProcessReceive, this, readBuffer);
					}

					client.BeginReceive(state.GetBuffer(), 0, state.GetBufferSize(), SocketFlags.None, new AsyncCallback(this.OnReceive), state);
				}
				else
				{
					// A zero-byte read means the peer closed its side. Close is used when this is
					// still the current socket, so ProcessClose fires for it.
					if (m_sock == client)
					{
						this.Close();
					}
					else
					{
						client.Close();
					}
				}
			}
			catch (SocketException se)
			{
				this.Close();
				SocketError errorCode = se.SocketErrorCode;
			}
			catch (Exception ex)
			{
				this.Close();
				LoggingHelper.ErrorLog(ex);
			}
		}

		private void OnSend(IAsyncResult ar)
		{
			try
			{
				Socket client = ar.AsyncState as Socket;
				if (client.Connected == false)
				{
					this.Close();
					return;
				}

				client.EndSend(ar);
				if (this.ProcessSend != null)
				{
					m_dspCallback.BeginInvoke(DispatcherPriority.Normal, this.ProcessSend, this);
				}
			}
			catch (SocketException se)
			{
				// A reset connection is not logged, and send errors do not close the socket.
				if (se.SocketErrorCode != System.Net.Sockets.SocketError.ConnectionReset)
				{
					LoggingHelper.ErrorLog(se);
				}
			}
			catch (Exception ex)
			{
				LoggingHelper.ErrorLog(ex);
			}
		}
		#endregion

		#region Public Method

		public void Close()
		{
			try
			{
				if (m_sock != null)
				{
					// m_sock is cleared before closing, so a repeated Close finds nothing to
					// close.
					Socket sock = m_sock;
					m_sock = null;
					if (sock.Connected)
					{
						sock.Shutdown(SocketShutdown.Both);
					}

					// A socket whose connect is still pending is closed too; only a client that has
					// connected raises ProcessClose.
					sock.Close();
					if (this.PortNo > 0)
					{
						if (this.ProcessClose != null)
						{
							m_dspCallback.BeginInvoke(DispatcherPriority.Normal, this.ProcessClose, this);
						}
					}
				}
			}
			catch (Exception ex)
			{
				LoggingHelper.ErrorLog(ex);
			}
		}

		public void Disconnect()
		{
			if (m_sock != null)
			{
				if (m_sock.Connected == true)
				{
					// Shutting down only the send side signals end of data, while the receive loop
					// keeps reading until the peer closes, which then triggers Close.
					m_sock.Shutdown(SocketShutdown.Send);
				}
				else
				{
					this.Close();
				}
			}
		}

		public IAsyncResult BeginConnect(string sHostAddress, int nPortNo, Action<TCPAsyncClient, bool> dlgProcessConnect)
		{
			if (m_sock != null)
			{
				this.Close();
			}

			// Any previous socket is closed first, which may queue ProcessClose for it. The
			// delegate is stored before connecting so OnConnect can report to it.
			this.ProcessConnect = dlgProcessConnect;
			m_sock = new Socket(AddressFamily.InterNetwork, SocketType.Stream, ProtocolType.Tcp);
			return m_sock.BeginConnect(sHostAddress, nPortNo, new AsyncCallback(this.OnConnect), m_sock);
		}

		public IAsyncResult BeginConnect(IPEndPoint ipEndPoint, Action<TCPAsyncClient, bool> dlgProcessConnect)
		{
			if (m_sock != null)
			{
				this.Close();
			}

			this.ProcessConnect = dlgProcessConnect;
			m_sock = new Socket(AddressFamily.InterNetwork, SocketType.Stream, ProtocolType.Tcp);
			return m_sock.BeginConnect(ipEndPoint, new AsyncCallback(this.OnConnect), m_sock);
		}

		public IAsyncResult BeginReceive(int nReceiveBufferSize, Action<TCPAsyncClient, byte[]> dlgProcessReceive)
		{
			this.ProcessReceive = dlgProcessReceive;
			// m_sock must already be set by a connect or by the accepting constructor. The same
			// SockState buffer is reused for every chunk.
			SockState state = new SockState(m_sock, nReceiveBufferSize);
			return m_sock.BeginReceive(state.GetBuffer(), 0, state.GetBufferSize(), SocketFlags.None, new AsyncCallback(this.OnReceive), state);
		}

		public IAsyncResult BeginSend(byte[] buffer, Action<TCPAsyncClient> dlgProcessSend)
		{
			// Returns null when not connected.
			if (this.Connected == true)
			{
				this.ProcessSend = dlgProcessSend;
				if (m_sock != null)
				{
					return m_sock.BeginSend(buffer, 0, buffer.Length, SocketFlags.None, new AsyncCallback(this.OnSend), m_sock);
				}
			}
			return null;
		}
		#endregion

		#region static method
		public static void DeleteArpCache(string sTargetAddress)
		{
			try
			{
				IPAddress targetAddress;
				// Only "*" or a parsed IP address reaches the arp command line, and runas asks
				// Windows to start it elevated.
				if (sTargetAddress != "*" && !IPAddress.TryParse(sTargetAddress, out targetAddress))
				{
					Trace.TraceError("DeleteArpCache:{0}", "invalid address");
					return;
				}

				ProcessStartInfo startInfo = new ProcessStartInfo
												{
													FileName = "arp",
													Arguments = string.Format("-d {0}", sTargetAddress),
													Verb = "runas",
													CreateNoWindow = false,
													UseShellExecute = true
												};
				Process.Start(startInfo);
			}
			catch (Exception ex)
			{
				Trace.TraceError("DeleteArpCache:{0}", ex.Message);
			}
		}
		#endregion
	}
}
