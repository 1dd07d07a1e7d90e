using System.Net.Sockets;

namespace MELDARIA.WPFHelper
{
    /// <summary>
    /// 非同期受信の状態（ソケットと受信バッファ）
    /// </summary>
    public class SockState
    {
        private readonly Socket m_sock;
        private readonly byte[] m_bBuffer;

        /// <summary>
        /// The buffer is allocated once here. GetBuffer always returns that same array, so each
        /// receive overwrites the previous data.
        /// </summary>
        public SockState(Socket sock, int nBufferSize)
        {
            m_sock = sock;
            m_bBuffer = new byte[nBufferSize];
        }

        public Socket GetSocket() { return m_sock; }

        public byte[] GetBuffer() { return m_bBuffer; }

        public int GetBufferSize() { return m_bBuffer.Length; }
    }
}
