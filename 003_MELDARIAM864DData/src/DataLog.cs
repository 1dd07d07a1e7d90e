using System;
using System.Collections.Generic;
using System.IO;
using Microsoft.Win32;
using MELDARIA.WPFHelper;

namespace MELDARIA.M864D.Data
{
    /// <summary>
    /// 保守イベントログ(リアルタイムログ、ログファイル)の保持
    /// </summary>
    public partial class DataLog
    {
        /// <summary>
        /// This is an eagerly created singleton. The constructor is private, so Instance is the
        /// only instance.
        /// </summary>
        private static readonly DataLog _Instance = new DataLog();

        /// <summary>
        /// インスタンス
        /// </summary>
        public static DataLog Instance { get { return _Instance; } }

        private DataLog()
        {
            // Both lists start empty. Shown code only ever assigns new lists, so they are not null
            // after construction.
            this.RealTimeLogs = new List<MaintenanceLogDataObj>();
            this.CSVFileLogs = new List<MaintenanceLogDataObj>();
        }

        /// <summary>
        /// リアルタイムログビューのリフレッシュ要求
        /// </summary>
        public event EventHandler NotifyRefreshRealTimeLogView;

        /// <summary>
        /// リアルタイムログデータ更新通知
        /// </summary>
        public event EventHandler<NotifyRealTimeLogDataUpdatedEventArgs> NotifyRealTimeLogDataUpdated;

        /// <summary>
        /// 受信したリアルタイムログ
        /// </summary>
        public List<MaintenanceLogDataObj> RealTimeLogs { get; private set; }

        /// <summary>
        /// ログファイルから読み出したログ
        /// </summary>
        public List<MaintenanceLogDataObj> CSVFileLogs { get; private set; }

        /// <summary>
        /// リアルタイムログをCSVファイルに保存
        /// </summary>
        public void SaveRealTimeDataFile()
        {
            SaveFileDialog sfd = new SaveFileDialog();
            sfd.Title = "Save Log Data";
            sfd.DefaultExt = "*.csv";
            sfd.Filter = "CSV(*.csv)|*.csv";
            // ShowDialog returns bool?, so cancel and null both skip the save.
            if (sfd.ShowDialog() == true)
            {
                // Disposing the writer also closes the stream from OpenFile. Each log becomes one
                // CSV row, in list order.
                using (StreamWriter sw = new StreamWriter(sfd.OpenFile()))
                {
                    foreach (MaintenanceLogDataObj objLog in this.RealTimeLogs)
                    {
                        sw.WriteLine(objLog.GetCSVRow());
                    }
                }
            }
        }

        /// <summary>
        /// CSVログファイルを読み出す
        /// </summary>
        /// <returns>読み出したらTrue</returns>
        public bool OpenDataFile()
        {
            OpenFileDialog ofd = new OpenFileDialog();
            ofd.Title = "Open Log Data";
            ofd.DefaultExt = "*.csv";
            ofd.Filter = "CSV(*.csv)|*.csv";
            if (ofd.ShowDialog() != true)
            {
                return false;
            }

            List<MaintenanceLogDataObj> lstLogs = new List<MaintenanceLogDataObj>();
            using (StreamReader sr = new StreamReader(ofd.OpenFile()))
            {
                string strLine;
                while ((strLine = sr.ReadLine()) != null)
                {
                    // Blank lines are skipped. Other lines are split on every comma, with no quote
                    // handling.
                    if (strLine.Length == 0) continue;
                    lstLogs.Add(new MaintenanceLogDataObj(strLine.Split(',')));
                }
            }
            // The previous CSVFileLogs is replaced only after the whole file is read. An exception
            // while reading leaves it unchanged.
            this.CSVFileLogs = lstLogs;
            // Unlike the real-time logs, no refresh event is raised here.
            return true;
        }
    }
}
