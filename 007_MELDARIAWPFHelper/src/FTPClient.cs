/*
 * Runs one asynchronous FTP operation per instance through FtpWebRequest: SIZE, MDTM, a RETR
 * download into memory, or a STOR upload from a caller's stream. Each static entry point builds an
 * instance, starts the operation and returns the request's Abort so the caller can cancel it.
 * Starting an operation arms timer 1 with 20000. The first network callback stops that timer, and
 * if the timer fires first OnTimeout aborts the request and reports failure. The field m_req
 * serves as the "still running" marker: every callback returns early once it is null, and
 * DeleteResource clears it after success, failure or timeout. Results and upload progress are
 * posted to the Dispatcher captured at construction, so the callbacks run on that thread rather
 * than on network threads.
 */
using System;
using System.Net;
using System.Windows.Threading;
using System.IO;

namespace MELDARIA.WPFHelper
{
    /// <summary>
    /// The constructor is private, so instances only come from the static methods below.
    /// </summary>
    public class FTPClient : IDisposable
    {
        #region フィールド

        #region static

        // フィールド
        public static string User { get; set; }
        /// <summary>
        /// Shared by every instance and read when an instance is created, so changing them affects
        /// only requests created afterwards.
        /// </summary>
        public static string Password { get; set; }

        #endregion

        /// <summary>
        /// The pending request; null means the operation has finished, failed or timed out, and any
        /// callback that arrives afterwards does nothing.
        /// </summary>
        FtpWebRequest m_req;

        // WPFのDispatcher
        Dispatcher m_dspWPF;
        /// <summary>
        /// Receives the final outcome, always posted through m_dspWPF.
        /// </summary>
        Action<object, FTPResultEventArgs> m_dlgResultCallback;
        /// <summary>
        /// Set only by the progress overload of UploadFile; WriteCallback checks it for null before
        /// posting.
        /// </summary>
        Action<object, FTPProcessEventArgs> m_dlgProcessCallback;

        /// <summary>
        /// Chunk buffer allocated when a transfer starts and reused for every read or write.
        /// </summary>
        byte[] m_bDataBuff;
        /// <summary>
        /// Collects downloaded chunks until the response stream reports end of data.
        /// </summary>
        MemoryStream m_msRequest;

        Stream m_stUpload;
        /// <summary>
        /// Byte count of the chunk currently being written, reported as progress once that write
        /// completes.
        /// </summary>
        int m_nWriteSize;

        #endregion

        #region メソッド

        #region static

        /// <summary>
        /// ファイルサイズの取得
        /// </summary>
        public static Action GetFileSize(string sRequestUri, Action<object, FTPResultEventArgs> dlgResultFileSize, bool bKeepAlive)
        {
            FTPClient ftpCli = new FTPClient(sRequestUri, bKeepAlive);
            ftpCli.BeginGetResponse("SIZE", dlgResultFileSize);

            // This Abort goes to the request directly, not through OnTimeout, so a pending
            // callback sees the cancellation as an exception and reports it from its catch block.
            return ftpCli.m_req.Abort;
        }

        /// <summary>
        /// タイムスタンプの取得
        /// </summary>
        public static Action GetDateTimestamp(string sRequestUri, Action<object, FTPResultEventArgs> dlgResultDateTimestamp, bool bKeepAlive)
        {
            FTPClient ftpCli = new FTPClient(sRequestUri, bKeepAlive);
            ftpCli.BeginGetResponse("MDTM", dlgResultDateTimestamp);

            return ftpCli.m_req.Abort;
        }

        /// <summary>
        /// ファイルの取得
        /// </summary>
        public static Action DownloadFile(string sRequestUri, Action<object, FTPResultEventArgs> dlgResultDownloadFile, bool bKeepAlive)
        {
            FTPClient ftpCli = new FTPClient(sRequestUri, bKeepAlive);
            ftpCli.BeginGetResponse("RETR", dlgResultDownloadFile);

            return ftpCli.m_req.Abort;
        }

        /// <summary>
        /// ファイルのアップロード
        /// </summary>
        public static Action UploadFile(string sRequestUri, Stream stUpload, Action<object, FTPResultEventArgs> dlgResultUploadFile, bool bKeepAlive)
        {
            FTPClient ftpCli = new FTPClient(sRequestUri, bKeepAlive);
            ftpCli.UploadFile(stUpload, dlgResultUploadFile);

            return ftpCli.m_req.Abort;
        }

        /// <summary>
        /// ファイルのアップロード
        /// </summary>
        public static Action UploadFile(string sRequestUri, Stream stUpload, Action<object, FTPResultEventArgs> dlgResultUploadFile, Action<object, FTPProcessEventArgs> dlgProcessUploadFile, bool bKeepAlive)
        {
            FTPClient ftpCli = new FTPClient(sRequestUri, bKeepAlive);
            ftpCli.UploadFile(stUpload, dlgResultUploadFile, dlgProcessUploadFile);

            return ftpCli.m_req.Abort;
        }

        #endregion

        // タイマー
        TimerHelper m_thTimeout = new TimerHelper();

        /// <summary>
        /// コンストラクタ
        /// </summary>
        FTPClient(string sRequestUri, bool bKeepAlive)
        {
            try
            {
                // Results are posted to the dispatcher of whichever thread calls the static
                // methods, so that thread needs a running dispatcher loop for the callbacks to
                // run.
                m_dspWPF = Dispatcher.CurrentDispatcher;
                // Registers timer 1 only; each operation starts it just before issuing its
                // request.
                m_thTimeout.RegisterTimer(1, OnTimeout);

                // WebRequest.Create chooses the request type from the URI scheme, so a URI that is
                // not ftp produces another type, the cast below yields null and the constructor
                // throws.
                WebRequest wr = WebRequest.Create(sRequestUri);

                if (wr == null)
                {
                    throw new Exception("Error");
                }

                FtpWebRequest fr = wr as FtpWebRequest;

                if (fr == null)
                {
                    throw new Exception("Error");
                }

                m_req = fr;

                m_req.Credentials = new NetworkCredential(User, Password);
                // A null proxy makes the request connect directly instead of through the system
                // proxy.
                m_req.Proxy = null;
                m_req.KeepAlive = bKeepAlive;
            }
            catch (Exception exc)
            {
                LoggingHelper.ErrorLog(exc);
                // The static entry point receives the rethrown exception, so no instance and no
                // Abort delegate reach the caller.
                throw exc;
            }
        }

        /// <summary>
        /// Supplies the default credentials that every instance uses until a caller assigns User or
        /// Password.
        /// </summary>
        static FTPClient()
        {
            User = "ftp";
            Password = "<PASSWORD>";
        }

        /// <summary>
        /// The finalizer and Dispose share DeleteResource, which null-checks each field, so running
        /// it again after a callback already cleaned up does nothing more.
        /// </summary>
        ~FTPClient()
        {
            Dispose();
        }

        public void Dispose()
        {
            DeleteResource();
            GC.SuppressFinalize(this);
        }

        void DeleteResource()
        {
            // Stops and releases the timeout timer; nulling it lets later cleanup calls skip this
            // block.
            if (m_thTimeout != null)
            {
                m_thTimeout.Stop(1);
                m_thTimeout.Close();
                m_thTimeout = null;
            }

            if (m_req != null)
            {
                // Only drops the reference without aborting, which is what makes later callbacks
                // return early.
                m_req = null;
            }
        }

        void OnTimeout(object sender, EventArgs e)
        {
            // Kept in a local so RequestUri can still be read for the result after the field is
            // cleared.
            FtpWebRequest req = m_req;
            try
            {
                // m_req is cleared before Abort, so callbacks that arrive afterwards return
                // without reporting.
                m_req = null;
                req.Abort();
                
                // The upload source is closed here because no upload callback will run to close
                // it.
                if (m_stUpload != null)
                {
                    m_stUpload.Close();
                }

                // A timeout reports IsSuccess false with Error left null, which separates it from
                // exception failures that carry Error.
                m_dspWPF.BeginInvoke(DispatcherPriority.Normal, m_dlgResultCallback, this, new FTPResultEventArgs(req.RequestUri, false));
            }
            catch (Exception exc)
            {
                LoggingHelper.ErrorLog(exc);
                m_dspWPF.BeginInvoke(DispatcherPriority.Normal, m_dlgResultCallback, this, new FTPResultEventArgs(req.RequestUri, exc));
            }
            finally
            {
                DeleteResource();
            }
        }

        /// <summary>
        /// BeginGetResponseのコールバック
        /// </summary>
        void ResponseCallback(IAsyncResult ar)
        {
            try
            {
                // 非同期レスポンスを送ったreqは消えているか
                if (m_req == null)
                {
                    // 戻る
                    return;
                }

                // タイムアウトを停止
                m_thTimeout.Stop(1);

                // EndGetResponse throws on server or network failure, and the catch block then
                // reports the exception.
                FtpWebResponse res = m_req.EndGetResponse(ar) as FtpWebResponse;

                if (res == null)
                {
                    return;
                }

                // 送ったのはファイルサイズの情報？
                if (m_req.Method == "SIZE")
                {
                    // The SIZE reply's length arrives in ContentLength, so that is passed as the
                    // file size.
                    m_dspWPF.BeginInvoke(DispatcherPriority.Normal, m_dlgResultCallback, this, new FTPResultEventArgs(m_req.RequestUri, true, res.ContentLength));
                    res.Close();
                    DeleteResource();
                }
                // 送ったのはファイルのタイムスタンプの情報？
                else if (m_req.Method == "MDTM")
                {
                    m_dspWPF.BeginInvoke(DispatcherPriority.Normal, m_dlgResultCallback, this, new FTPResultEventArgs(m_req.RequestUri, true, res.LastModified));
                    res.Close();
                    DeleteResource();
                }
                // 送ったのはファイルのダウンロード？
                else if (m_req.Method == "RETR")
                {
                    // For RETR the response stays open; its stream is read chunk by chunk in
                    // ReadCallback, which gets the stream back as the async state.
                    m_bDataBuff = new byte[0x16D0];
                    m_msRequest = new MemoryStream();

                    // 戻ってきたデータを読み込みます。
                    Stream st = res.GetResponseStream();
                    st.BeginRead(m_bDataBuff, 0, m_bDataBuff.Length, ReadCallback, st);
                }
            }
            catch (Exception exc)
            {
                LoggingHelper.ErrorLog(exc);
                m_dspWPF.BeginInvoke(DispatcherPriority.Normal, m_dlgResultCallback, this, new FTPResultEventArgs(m_req.RequestUri, exc));
                DeleteResource();
            }
        }

        /// <summary>
        /// BeginReadのコールバック
        /// </summary>
        void ReadCallback(IAsyncResult ar)
        {
            try
            {
                // 非同期レスポンスを送ったreqは消えているか
                if (m_req == null)
                {
                    // 戻る
                    return;
                }

                // タイムアウトを停止
                m_thTimeout.Stop(1);

                Stream st = ar.AsyncState as Stream;

                // EndRead returns 0 at end of data; a positive count is appended and the next read
                // is started from inside the callback, chaining reads without a loop.
                int nBuffReadSize = st.EndRead(ar);

                if (nBuffReadSize > 0)
                {
                    m_msRequest.Write(m_bDataBuff, 0, nBuffReadSize);
                    st.BeginRead(m_bDataBuff, 0, m_bDataBuff.Length, ReadCallback, st);
                }
                else
                {
                    st.Close();

                    // MemoryStreamを作成
                    MemoryStream msResult = new MemoryStream();

                    // 受けたデータをmsResultに書き込み先頭位置へ
                    m_msRequest.WriteTo(msResult);
                    msResult.Seek(0, SeekOrigin.Begin);

                    // The accumulating stream is closed and released, leaving msResult, rewound to
                    // position 0, as the only copy handed to the receiver.
                    m_msRequest.Close();
                    m_msRequest = null;
                    m_bDataBuff = null;

                    // The arguments, including m_req.RequestUri, are evaluated before
                    // DeleteResource clears m_req, which is why the result is posted first.
                    m_dspWPF.BeginInvoke(DispatcherPriority.Normal, m_dlgResultCallback, this, new FTPResultEventArgs(m_req.RequestUri, true, msResult));
                    DeleteResource();
                }
            }
            catch (Exception exc)
            {
                LoggingHelper.ErrorLog(exc);
                m_dspWPF.BeginInvoke(DispatcherPriority.Normal, m_dlgResultCallback, this, new FTPResultEventArgs(m_req.RequestUri, exc));
                DeleteResource();
            }
        }

        /// <summary>
        /// GetRequestStreamのコールバック
        /// </summary>
        void RequestStreamCallback(IAsyncResult ar)
        {
            try
            {
                // 非同期リクエストを送ったreqは消えているか
                if (m_req == null)
                {
                    // 戻る
                    return;
                }

                // タイムアウトを停止
                m_thTimeout.Stop(1);

                // The first chunk is read synchronously from the caller's stream; Read may return
                // fewer bytes than asked, and 0 means the source is exhausted.
                Stream rs = m_req.EndGetRequestStream(ar);

                m_bDataBuff = new byte[0x16D0];

                m_nWriteSize = m_stUpload.Read(m_bDataBuff, 0, m_bDataBuff.Length);

                // 送る総サイズが0より大きい
                if (m_nWriteSize > 0)
                {
                    rs.BeginWrite(m_bDataBuff, 0, m_nWriteSize, WriteCallback, rs);
                }
                else
                {
                    // An empty source ends here: both streams are closed and success is posted
                    // without reading the server's reply.
                    rs.Close();
                    m_stUpload.Close();
                    m_bDataBuff = null;

                    m_dspWPF.BeginInvoke(DispatcherPriority.Normal, m_dlgResultCallback, this, new FTPResultEventArgs(m_req.RequestUri, true));
                    DeleteResource();
                }
            }
            catch (Exception exc)
            {
                LoggingHelper.ErrorLog(exc);
                // On failure the caller's stream is closed as well, before the error is posted.
                m_stUpload.Close();
                m_dspWPF.BeginInvoke(DispatcherPriority.Normal, m_dlgResultCallback, this, new FTPResultEventArgs(m_req.RequestUri, exc));
                DeleteResource();
            }
        }

        /// <summary>
        /// BeginWriteのコールバック
        /// </summary>
        void WriteCallback(IAsyncResult ar)
        {
            try
            {
                // 非同期リクエストを送ったreqは消えているか
                if (m_req == null)
                {
                    // 戻る
                    return;
                }

                Stream st = ar.AsyncState as Stream;

                // 非同期書き込み完了
                st.EndWrite(ar);

                // Each progress event carries only the size of the chunk just written, not a
                // running total, so a listener has to add them up.
                if (m_dspWPF != null && m_dlgProcessCallback != null)
                {
                    m_dspWPF.BeginInvoke(DispatcherPriority.Normal, m_dlgProcessCallback, this, new FTPProcessEventArgs(m_req.RequestUri, true, m_nWriteSize));
                }

                m_nWriteSize = m_stUpload.Read(m_bDataBuff, 0, m_bDataBuff.Length);

                // 送る総サイズが0より大きい
                if (m_nWriteSize > 0)
                {
                    // The next chunk is written from inside this callback, so writes chain one at
                    // a time with the buffer reused.
                    st.BeginWrite(m_bDataBuff, 0, m_nWriteSize, WriteCallback, st);
                }
                else
                {
                    st.Close();
                    m_stUpload.Close();
                    m_bDataBuff = null;

                    // Once the request stream is closed, GetResponse waits synchronously on this
                    // callback thread for the server's completion reply, which is then closed
                    // without being inspected.
                    FtpWebResponse wr = m_req.GetResponse() as FtpWebResponse;

                    if (wr != null)
                    {
                        wr.Close();
                    }

                    m_dspWPF.BeginInvoke(DispatcherPriority.Normal, m_dlgResultCallback, this, new FTPResultEventArgs(m_req.RequestUri, true));

                    DeleteResource();
                }
            }
            catch (Exception exc)
            {
                LoggingHelper.ErrorLog(exc);
                m_stUpload.Close();
                m_dspWPF.BeginInvoke(DispatcherPriority.Normal, m_dlgResultCallback, this, new FTPResultEventArgs(m_req.RequestUri, exc));
                DeleteResource();
            }
        }

        /// <summary>
        /// 受信処理の開始
        /// </summary>
        void BeginGetResponse(string sMethod, Action<object, FTPResultEventArgs> dlgCallback)
        {
            // リクエストを発行
            m_req.Method = sMethod;
            // Method has to be set before the request starts, so it is assigned before
            // BeginGetResponse.
            m_dlgResultCallback = dlgCallback;

            // タイムアウトを開始
            m_thTimeout.Start(1, 20000);

            // No async state is passed because the callbacks read everything from the instance
            // fields.
            m_req.BeginGetResponse(ResponseCallback, null);
        }

        /// <summary>
        /// ファイルのアップロード
        /// </summary>
        void UploadFile(Stream stUpload, Action<object, FTPResultEventArgs> dlgResultUploadFile)
        {
            m_req.Method = "STOR";

            m_stUpload = stUpload;
            m_dlgResultCallback = dlgResultUploadFile;

            // タイムアウトを開始
            m_thTimeout.Start(1, 20000);

            // Uploads begin by obtaining the request stream; the server's response is only fetched
            // in WriteCallback after the last chunk.
            m_req.BeginGetRequestStream(RequestStreamCallback, null);
        }

        /// <summary>
        /// ファイルのアップロード
        /// </summary>
        void UploadFile(Stream stUpload, Action<object, FTPResultEventArgs> dlgResultUploadFile, Action<object, FTPProcessEventArgs> dlgProcessUploadFile)
        {
            m_req.Method = "STOR";

            m_stUpload = stUpload;
            m_dlgResultCallback = dlgResultUploadFile;
            // The only difference from the other overload is this progress delegate, which makes
            // WriteCallback post a progress event after each chunk.
            m_dlgProcessCallback = dlgProcessUploadFile;

            // タイムアウトを開始
            m_thTimeout.Start(1, 20000);

            m_req.BeginGetRequestStream(RequestStreamCallback, null);
        }

        #endregion
    }
}
