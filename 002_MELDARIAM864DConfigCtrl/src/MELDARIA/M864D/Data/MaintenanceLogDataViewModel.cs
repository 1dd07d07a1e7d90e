/*
 * Presents one MaintenanceLogDataObj row for display. Most properties pass the data object's
 * values through, EventType exposes the event kind as an int, and two flags classify the row.
 * IsSEND marks the direction of protocol log rows from the start of the contents text.
 * IsSystemStartup marks system rows whose contents equal the startup event's text. A change of
 * EventKind reported by the data object re-raises the three derived properties.
 */
using System.ComponentModel;
using MELDARIA.MVVMHelper;

namespace MELDARIA.M864D.Data
{
    /// <summary>
    /// メンテナンスログデータ一行分のViewModel
    /// </summary>
    public class MaintenanceLogDataViewModel : DataViewModelBase
    {
        #region コンストラクタ
        public MaintenanceLogDataViewModel(MaintenanceLogDataObj objData)
            : base(objData)
        { }
        #endregion

        #region 外部公開用
        /// <summary>
        /// DataObject
        /// </summary>
        private MaintenanceLogDataObj DataObj
        {
            get
            {
                // Null when the base data is not a MaintenanceLogDataObj; the properties below
                // then throw.
                return _data as MaintenanceLogDataObj;
            }
        }

        /// <summary>
        /// 時間
        /// </summary>
        public string TimeText
        {
            get
            {
                return DataObj.TimeText;
            }
        }

        /// <summary>
        /// イベント種別コードを返します。
        /// </summary>
        public int EventType
        {
            get
            {
                return (int)DataObj.EventKind;
            }
        }

        /// <summary>
        /// イベント
        /// </summary>
        public string EventText
        {
            get
            {
                return DataObj.EventText;
            }
        }

        /// <summary>
        /// 内容
        /// </summary>
        public string ContentsText
        {
            get
            {
                return DataObj.ContentsText;
            }
        }

        /// <summary>
        /// カウンタ
        /// </summary>
        public uint Counter
        {
            get
            {
                return DataObj.Counter;
            }
        }


        /// <summary>
        /// 状態の変化時間
        /// </summary>
        public string StatusTimeText
        {
            get
            {
                return DataObj.StatusTimeText;
            }
        }
        /// <summary>
        /// 送信、受信時ににtrue/false
        /// </summary>
        public bool? IsSEND
        {
            get
            {
                // 通信ログで送受信の表示
                if (DataObj.EventKind == LogEventKind.ExtControlProtocol)
                {
                    // Only ExtControlProtocol rows are classified. Contents starting with "SEND"
                    // give true and "RECV" give false. Anything else, including text shorter than
                    // four characters, gives null, and the comparison is case-sensitive; e.g.
                    // "RECV ..." yields false.
                    if(ContentsText.Length >= 4)
                    {
                        string cm = ContentsText.Substring(0, 4);
                        if (cm == "SEND")
                            return true;
                        else if (cm == "RECV")
                            return false;
                    }
                }
                // Rows of any other kind always give null, so a view can treat null as neither
                // sent nor received.
                return null;        
            }
        }

        /// <summary>
        /// システム起動フラグ
        /// </summary>
        public bool IsSystemStartup
        {
            // The whole contents text must equal the string produced by ToStringExt for
            // System_Startup; a prefix or extra text does not match.
            get
            {
                // システムイベントの場合
                if (DataObj.EventKind == LogEventKind.System)
                {
                    // 起動イベントの場合
                    if (ContentsText == LogSystemEvent.System_Startup.ToStringExt())
                        return true;
                }
                return false;
            }

        }
        #endregion

        #region データ更新イベント
        /// <summary>
        /// データ更新のイベント
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        public override void DataModel_NotifyPropertyChanged(object sender, 
                                                            PropertyChangedEventArgs e)
        {
            // 上位
            base.DataModel_NotifyPropertyChanged(sender, e);

            // 該当するもののみ処理対象とする
            if (e.PropertyName == "EventKind")
            {
                // 種別表示を更新
                OnPropertyChanged("EventType");

                // 送受信色表示を更新
                OnPropertyChanged("IsSEND");

                // フラグ更新
                OnPropertyChanged("IsSystemStartup");
            }
        }
        #endregion
    }
}
