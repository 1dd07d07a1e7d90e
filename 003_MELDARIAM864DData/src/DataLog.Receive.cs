using System;
using System.Collections.Generic;
using MELDARIA.WPFHelper;

namespace MELDARIA.M864D.Data
{
    /// <summary>
    /// 保守イベントログの受信(ステータスポートのリアルタイムログ、ＦＴＰのログファイル)
    /// </summary>
    public partial class DataLog
    {
        // ログ１件：システム時間(4Byte) + イベント種別(1Byte) + イベント内容 + ユニーク番号(4Byte)
        private const int LOG_HEADER_SIZE = 5;
        /// <summary>
        /// A record must hold at least the 5-byte header and this 4-byte counter. Anything shorter
        /// than 9 bytes is rejected in CreateLogDataObj.
        /// </summary>
        private const int LOG_COUNTER_SIZE = 4;
        // ログファイル内のログ１件のサイズ
        private const int LOG_FILE_RECORD_SIZE = 32;

        /// <summary>
        /// 受信済みのログを消去する
        /// </summary>
        public void Initialize()
        {
            this.RealTimeLogs = new List<MaintenanceLogDataObj>();
            if (NotifyRefreshRealTimeLogView != null)
            {
                NotifyRefreshRealTimeLogView(this, EventArgs.Empty);
            }
        }

        /// <summary>
        /// ステータスポートで受信したリアルタイムログを追加する
        /// </summary>
        public void ApplyStatusDataAsync(List<byte[]> lstData, DataStatusMaster nKind)
        {
            // Exceptions are only logged. Logs added before the failing packet stay in
            // RealTimeLogs, and their events have already been raised.
            try
            {
                if (nKind != DataStatusMaster.RealTimeLog)
                {
                    return;
                }
                // All packets in one batch share this receive time.
                string strStatusTime = DateTime.Now.ToString();
                foreach (byte[] aryData in lstData)
                {
                    MaintenanceLogDataObj objLog = CreateLogDataObj(aryData, 0, aryData.Length, strStatusTime);
                    if (objLog == null)
                    {
                        continue;
                    }
                    this.RealTimeLogs.Add(objLog);
                    if (NotifyRealTimeLogDataUpdated != null)
                    {
                        NotifyRealTimeLogDataUpdated(this, new NotifyRealTimeLogDataUpdatedEventArgs(objLog));
                    }
                }
            }
            catch (Exception ex)
            {
                LoggingHelper.ErrorLog(ex);
            }
        }

        /// <summary>
        /// ＦＴＰで受信したログファイルをリアルタイムログとして設定する
        /// </summary>
        public void ApplyRecievedFTPData(byte[] aryData)
        {
            List<MaintenanceLogDataObj> lstLogs = new List<MaintenanceLogDataObj>();
            // Only whole 32-byte records are read and trailing bytes are ignored. For example, a
            // 100-byte file yields records at 0, 32 and 64, and the last 4 bytes are dropped.
            for (int nPos = 0; nPos + LOG_FILE_RECORD_SIZE <= aryData.Length; nPos += LOG_FILE_RECORD_SIZE)
            {
                // File records have no receive time, so the status time is empty.
                MaintenanceLogDataObj objLog = CreateLogDataObj(aryData, nPos, LOG_FILE_RECORD_SIZE, string.Empty);
                if (objLog != null)
                {
                    lstLogs.Add(objLog);
                }
            }
            // The list is replaced rather than appended to, so the refresh event below is needed
            // for views to pick up the new instance.
            this.RealTimeLogs = lstLogs;
            if (NotifyRefreshRealTimeLogView != null)
            {
                NotifyRefreshRealTimeLogView(this, EventArgs.Empty);
            }
        }

        /// <summary>
        /// ログ１件を解析する。種別が0(未使用)または長さ不足ならnull
        /// </summary>
        private static MaintenanceLogDataObj CreateLogDataObj(byte[] aryData, int nPos, int nLength, string strStatusTime)
        {
            // The length test comes first so that a short packet returns null before offset 4 is
            // indexed. An event type of 0 marks an unused slot.
            if (nLength < LOG_HEADER_SIZE + LOG_COUNTER_SIZE || aryData[nPos + 4] == 0)
            {
                return null;
            }
            uint unTime = EndianHelper.Change(BitConverter.ToUInt32(aryData, nPos));
            // The content is the record minus the header and counter. For a 32-byte file record
            // that is 23 bytes.
            byte[] aryContents = new byte[nLength - LOG_HEADER_SIZE - LOG_COUNTER_SIZE];
            Array.Copy(aryData, nPos + LOG_HEADER_SIZE, aryContents, 0, aryContents.Length);
            uint unCounter = EndianHelper.Change(BitConverter.ToUInt32(aryData, nPos + nLength - LOG_COUNTER_SIZE));
            return new MaintenanceLogDataObj(unTime, aryData[nPos + 4], aryContents, unCounter, strStatusTime);
        }
    }
}
