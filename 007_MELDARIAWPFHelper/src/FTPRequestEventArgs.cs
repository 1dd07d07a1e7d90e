/*
 * Carries FTPClient outcomes to UI callbacks. FTPResultEventArgs describes one finished operation,
 * and which payload property is filled depends on the constructor used; the others keep their
 * defaults (null stream, zero size, DateTime.MinValue). FTPProcessEventArgs describes one written
 * upload chunk.
 */
using System;
using System.IO;

namespace MELDARIA.WPFHelper
{
    #region 受信イベント

    /// <summary>
    /// FTPで受け取ったデータを格納するクラス
    /// </summary>
    public class FTPResultEventArgs : EventArgs
    {
        /// <summary>
        /// Used for completed uploads and, with false and no Error, for timeouts.
        /// </summary>
        public FTPResultEventArgs(Uri uriRequest, bool bSuccess)
        {
            RequestUri = uriRequest;
            IsSuccess = bSuccess;
        }

        /// <summary>
        /// The download stream is passed already rewound to its start.
        /// </summary>
        public FTPResultEventArgs(Uri uriRequest, bool bSuccess, MemoryStream ms)
        {
            RequestUri = uriRequest;
            IsSuccess = bSuccess;
            ReceivedStream = ms;
        }

        /// <summary>
        /// Holds the length returned by a SIZE request.
        /// </summary>
        public FTPResultEventArgs(Uri uriRequest, bool bSuccess, long nFileSize)
        {
            RequestUri = uriRequest;
            IsSuccess = bSuccess;
            FileSize = nFileSize;
        }

        /// <summary>
        /// Holds the LastModified value returned by an MDTM request.
        /// </summary>
        public FTPResultEventArgs(Uri uriRequest, bool bSuccess, DateTime ts)
        {
            RequestUri = uriRequest;
            IsSuccess = bSuccess;
            TimeStamp = ts;
        }

        /// <summary>
        /// Always marks failure, so Error is non-null only on this path.
        /// </summary>
        public FTPResultEventArgs(Uri uriRequest, Exception error)
        {
            RequestUri = uriRequest;
            IsSuccess = false;
            Error = error;
        }

        /// <summary>
        /// リクエストしたソース
        /// </summary>
        public Uri RequestUri { get; private set; }

        /// <summary>
        /// 成功か
        /// </summary>
        public bool IsSuccess { get; private set; }

        /// <summary>
        /// エラー情報。ただしIsSuccess=trueのときはnull
        /// </summary>
        public Exception Error { get; private set; }

        /// <summary>
        /// 受信ストリーム
        /// </summary>
        public MemoryStream ReceivedStream { get; private set; }

        /// <summary>
        /// ファイルサイズ
        /// </summary>
        public long FileSize { get; private set; }

        /// <summary>
        /// 最終更新時間
        /// </summary>
        public DateTime TimeStamp { get; private set; }
    }

    #endregion

    #region 送信イベント

    /// <summary>
    /// FTPでの送信の進捗を格納するクラス
    /// </summary>
    public class FTPProcessEventArgs : EventArgs
    {
        /// <summary>
        /// DataSize is the byte count of the single chunk just written, not the cumulative amount.
        /// </summary>
        public FTPProcessEventArgs(Uri uriRequest, bool bSuccess, int nDataSize)
        {
            RequestUri = uriRequest;
            IsSuccess = bSuccess;
            DataSize = nDataSize;
        }

        /// <summary>
        /// リクエストしたソース
        /// </summary>
        public Uri RequestUri { get; private set; }

        /// <summary>
        /// 成功か
        /// </summary>
        public bool IsSuccess { get; private set; }

        /// <summary>
        /// 送信したデータ量
        /// </summary>
        public int DataSize { get; private set; }
    }

    #endregion
}
