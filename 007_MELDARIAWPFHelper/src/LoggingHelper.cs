using System;
using System.IO;

namespace MELDARIA.WPFHelper
{
    /// <summary>
    /// エラーログ出力
    /// ログはユーザーのアプリケーションデータフォルダーの ErrorLog.txt に追記する。
    /// </summary>
    public static class LoggingHelper
    {
        #region Fields
        private const string g_szLogFileName = "ErrorLog.txt";
        private static readonly object g_objLock = new object();
        #endregion

        #region Properties
        /// <summary>
        /// ログファイルのパス
        /// </summary>
        public static string LogFilePath
        {
            get
            {
                // The path is rebuilt on every call under LocalApplicationData and the company
                // folder.
                string sDir = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), ProfileHelper.CompanyName);
                return Path.Combine(sDir, g_szLogFileName);
            }
        }
        #endregion

        #region Methods
        /// <summary>
        /// 例外をログに書き込む
        /// </summary>
        public static void ErrorLog(this Exception ex)
        {
            // This is an extension method, so it can be called on a null reference, and that
            // writes nothing.
            if (ex == null)
            {
                return;
            }
            WriteLogWithTime(ex.ToString());
        }

        /// <summary>
        /// 時刻付きでログに書き込む
        /// </summary>
        public static void WriteLogWithTime(string sMessage)
        {
            try
            {
                // The lock keeps concurrent appends from interleaving and keeps SaveLog from
                // copying a half-written file.
                lock (g_objLock)
                {
                    string sPath = LogFilePath;
                    // Creates the folder on first use. This does nothing if it already exists.
                    Directory.CreateDirectory(Path.GetDirectoryName(sPath));
                    // Each entry is one line with a local timestamp to milliseconds.
                    File.AppendAllText(sPath, string.Format("{0:yyyy/MM/dd HH:mm:ss.fff} {1}{2}", DateTime.Now, sMessage, Environment.NewLine));
                }
            }
            catch (IOException) { }
            catch (UnauthorizedAccessException) { }
        }

        /// <summary>
        /// ログファイルを指定フォルダーへ退避する
        /// </summary>
        public static void SaveLog(string sFolder)
        {
            // Shares the lock with WriteLogWithTime. Unlike that method, IO errors here propagate
            // to the caller. An existing file in the target folder is overwritten.
            lock (g_objLock)
            {
                if (File.Exists(LogFilePath))
                {
                    File.Copy(LogFilePath, Path.Combine(sFolder, g_szLogFileName), true);
                }
            }
        }
        #endregion
    }
}
