/*
 * Holds one maintenance event log entry: the fields Time, EventKind, Contents, Counter and
 * StatusTimeText, plus read-only text properties derived from them. Each setter also raises a
 * notification for its derived text property, so bound views refresh both. An entry is built
 * either from separate values or from the split fields of a CSV row in the order GetCSVRow writes
 * them. ParseLogEventKind turns the written enum name back into the kind.
 */
using System;
using MELDARIA.MVVMHelper;
using MELDARIA.WPFHelper;
using MELDARIA.UsabilityHelper;
using MELDARIA.M864D.Data.Properties;

namespace MELDARIA.M864D.Data
{
    /// <summary>
    /// 保守イベントログデータ。
    /// </summary>
    public class MaintenanceLogDataObj : DataModelBase
    {
        /// <summary>
        /// コンストラクタ。
        /// </summary>
        /// <param name="strRow">イベントログ文字列</param>
        public MaintenanceLogDataObj(string[] strRow)
        {
            try
            {
                // A row with fewer than four fields returns early without an error. Time and
                // Counter stay 0, EventKind keeps its default value, and Contents and
                // StatusTimeText stay null.
                if (strRow.Length < 4)
                {
                    return;
                }

                // Fields follow GetCSVRow's order: time, event kind name, hex contents, counter,
                // then an optional status time. A non-numeric time or counter throws; the
                // exception is logged and rethrown.
                Time = Convert.ToUInt32(strRow[0]);
                EventKind = ParseLogEventKind(strRow[1]);
                Contents = BinaryHelper.FromHexString(strRow[2]);
                Counter = Convert.ToUInt32(strRow[3]);
                // The fifth field is optional, so a four-field row still loads, with an empty
                // status time.
                if (strRow.Length > 4)
                {
                    StatusTimeText = strRow[4];
                }
                else
                {
                    StatusTimeText = string.Empty;
                }
            }
            catch (Exception ex)
            {
                LoggingHelper.ErrorLog(ex);
                throw ex;
            }
        }

        /// <summary>
        /// コンストラクタ。
        /// </summary>
        /// <param name="unTime">電源起動時刻からのシステム時間(秒)</param>
        /// <param name="byteKind">イベント種別</param>
        /// <param name="byteContents">イベント内容</param>
        /// <param name="unCounter">ユニーク番号(メモリインデックス号数)</param>
        /// <param name="strStatusTimeText">ステータス変更日時</param>
        public MaintenanceLogDataObj(uint unTime, byte byteKind, byte[] byteContents, uint unCounter, string strStatusTimeText)
        {
            try
            {
                Time = unTime;
                // The cast keeps any byte value, even one with no named LogEventKind. EventText
                // then returns an empty string for it.
                EventKind = (LogEventKind)byteKind;
                Contents = byteContents;
                Counter = unCounter;
                StatusTimeText = strStatusTimeText;
            }
            catch (Exception ex)
            {
                LoggingHelper.ErrorLog(ex);
                throw ex;
            }
        }

        private uint _Time;
        /// <summary>
        /// 電源起動時刻からのシステム時間(秒)
        /// </summary>
        public uint Time
        {
            get
            {
                return _Time;
            }
            set
            {
                _Time = value;
                OnNotifyPropertyChanged("Time");
                // TimeText is derived from Time, so its change is announced here as well.
                OnNotifyPropertyChanged("TimeText");
            }
        }

        /// <summary>
        /// 電源起動時刻からのシステム時間(秒)
        /// </summary>
        public string TimeText
        {
            get
            {
                // Formats the seconds as a TimeSpan: 3725 gives "01:02:05". From 24 hours a day
                // count appears, so 90000 gives "1.01:00:00".
                return TimeSpan.FromSeconds(Time).ToString();
            }
        }

        private LogEventKind _EventKind;
        /// <summary>
        /// イベント種別
        /// </summary>
        public LogEventKind EventKind
        {
            get
            {
                return _EventKind;
            }
            set
            {
                _EventKind = value;
                OnNotifyPropertyChanged("EventKind");
                // EventText is derived from EventKind, so it is announced together with it.
                OnNotifyPropertyChanged("EventText");
            }
        }

        /// <summary>
        /// イベント種別
        /// </summary>
        public string EventText
        {
            get
            {
                string sEventText = string.Empty;
                // Maps each named kind to its resource text. None and any unnamed value return the
                // empty string.
                switch (EventKind)
                {
                    case LogEventKind.FrontPanelOperation:
                        sEventText = Resources.MEINTENANCE_EVENT_FRONTPANEL;
                        break;
                    case LogEventKind.ContactInput:
                        sEventText = Resources.MEINTENANCE_EVENT_CONTACTIN;
                        break;
                    case LogEventKind.ZMOperation:
                        sEventText = Resources.MEINTENANCE_EVENT_ZMOPERATION;
                        break;
                    case LogEventKind.ExtControlProtocol:
                        sEventText = Resources.MEINTENANCE_EVENT_EXTCTRLPROTOCOL;
                        break;
                    case LogEventKind.ExtControlCommand:
                        sEventText = Resources.MEINTENANCE_EVENT_EXTCTRLCOMMAND;
                        break;
                    case LogEventKind.AutomuteWorking:
                        sEventText = Resources.MEINTENANCE_EVENT_AUTOMUTE;
                        break;
                    case LogEventKind.System:
                        sEventText = Resources.MEINTENANCE_EVENT_SYSTEM;
                        break;
                }
                return sEventText;
            }
        }

        private byte[] _Contents;
        /// <summary>
        /// イベント種別毎のイベント内容
        /// </summary>
        public byte[] Contents
        {
            get
            {
                return _Contents;
            }
            set
            {
                _Contents = value;
                OnNotifyPropertyChanged("Contents");
                // ContentsText depends on Contents, so it is announced here too.
                OnNotifyPropertyChanged("ContentsText");
            }
        }

        /// <summary>
        /// イベント種別毎のイベント内容
        /// </summary>
        public string ContentsText
        {
            get
            {
                // Recomputed on every read from the current kind and bytes, so changing either one
                // changes this text.
                return MaintenanceLogContentsParser.Parsing(EventKind, Contents);
            }
        }

        private uint _Counter;
        /// <summary>
        /// ユニーク番号(メモリインデックス号数)
        /// </summary>
        public uint Counter
        {
            get
            {
                return _Counter;
            }
            set
            {
                _Counter = value;
                OnNotifyPropertyChanged("Counter");
            }
        }

        private string _StatusTimeText;
        /// <summary>
        /// ステータス変更日時
        /// </summary>
        public string StatusTimeText
        {
            get
            {
                return _StatusTimeText;
            }
            set
            {
                _StatusTimeText = value;
                OnNotifyPropertyChanged("StatusTimeText");
            }
        }

        /// <summary>
        /// CSV形式に変換する
        /// </summary>
        /// <returns>CSV形式</returns>
        public string GetCSVRow()
        {
            // Contents is written as hex and EventKind as its enum name, the forms the
            // string-array constructor reads back through FromHexString and ParseLogEventKind.
            // Values are joined with plain commas and are not quoted.
            string sHexValue = BinaryHelper.ToHexString(Contents);
            return string.Format("{0},{1},{2},{3},{4}", Time, EventKind, sHexValue, Counter, StatusTimeText);
        }

        /// <summary>
        /// イベント種別取得
        /// </summary>
        /// <param name="strEvent">イベント</param>
        private static LogEventKind ParseLogEventKind(string strEvent)
        {
            // Compares against the exact, case-sensitive enum member names. Anything else, an
            // empty field included, falls through to None.
            if (strEvent == LogEventKind.FrontPanelOperation.ToString())
            {
                return LogEventKind.FrontPanelOperation;
            }
            else if (strEvent == LogEventKind.ContactInput.ToString())
            {
                return LogEventKind.ContactInput;
            }
            else if (strEvent == LogEventKind.ZMOperation.ToString())
            {
                return LogEventKind.ZMOperation;
            }
            else if (strEvent == LogEventKind.ExtControlProtocol.ToString())
            {
                return LogEventKind.ExtControlProtocol;
            }
            else if (strEvent == LogEventKind.ExtControlCommand.ToString())
            {
                return LogEventKind.ExtControlCommand;
            }
            else if (strEvent == LogEventKind.AutomuteWorking.ToString())
            {
                return LogEventKind.AutomuteWorking;
            }
            else if (strEvent == LogEventKind.System.ToString())
            {
                return LogEventKind.System;
            }
            return LogEventKind.None;
        }
    }
}
