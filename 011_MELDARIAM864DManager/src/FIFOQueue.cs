using System;

namespace MELDARIA.M864D.Manager
{
    /// <summary>
    /// 受信データを貯める固定長のバイトキュー（リングバッファ）。
    /// 書き込んだ順に読み出す。容量を超える書き込み、残量を超える読み出しは例外。
    /// </summary>
    public class FIFOQueue
    {
        #region フィールド
        private readonly byte[] _Buffer;
        private int _Head;      // 次に読む位置
        private int _Count;     // 貯まっているバイト数
        #endregion

        #region コンストラクタ
        public FIFOQueue(int nSize)
        {
            _Buffer = new byte[nSize];
            Clear();
        }
        #endregion

        #region メソッド
        /// <summary>
        /// 貯まっているバイト数を返す
        /// </summary>
        public int GetCount()
        {
            return _Count;
        }

        /// <summary>
        /// 末尾に追加する
        /// </summary>
        public void Write(byte[] aryData)
        {
            // The check is against free space, so a write never overwrites unread bytes. A
            // zero-length write passes and changes nothing.
            if (aryData.Length > _Buffer.Length - _Count)
            {
                throw new InvalidOperationException("FIFOQueue overflow");
            }
            // The tail wraps around the end of the buffer. With size 8, head 6 and count 3,
            // writing starts at index 1.
            int nTail = (_Head + _Count) % _Buffer.Length;
            for (int i = 0; i < aryData.Length; i++)
            {
                _Buffer[(nTail + i) % _Buffer.Length] = aryData[i];
            }
            _Count += aryData.Length;
        }

        /// <summary>
        /// 先頭から nLength バイトを取り出す
        /// </summary>
        public byte[] Read(int nLength)
        {
            if (nLength < 0 || nLength > _Count)
            {
                throw new InvalidOperationException("FIFOQueue underflow");
            }
            byte[] aryData = new byte[nLength];
            for (int i = 0; i < nLength; i++)
            {
                aryData[i] = _Buffer[(_Head + i) % _Buffer.Length];
            }
            // The head wraps the same way. The bytes read stay in the buffer but are no longer
            // counted.
            _Head = (_Head + nLength) % _Buffer.Length;
            _Count -= nLength;
            return aryData;
        }

        /// <summary>
        /// 空にする
        /// </summary>
        public void Clear()
        {
            // Only the indices are reset. Old bytes remain until later writes overwrite them.
            _Head = 0;
            _Count = 0;
        }
        #endregion
    }
}
