/*
 * Backs the display of one contact terminal, input or output, chosen by a flag and a terminal
 * number given at construction. The base class receives the live status object from DataDynamic,
 * while the terminal's settings object comes from DataStatic and is kept in DataObj. Changes
 * become WPF notifications for derived properties: a ContactStatus change raises StatusBrush, and
 * a FunctionText change on the settings object raises InfoText. Constructor errors are logged and
 * rethrown; errors in the two change handlers are logged and swallowed.
 */
using System;
using System.ComponentModel;
using System.Windows.Media;
using MELDARIA.M864D.Data;
using MELDARIA.MVVMHelper;
using MELDARIA.WPFHelper;

namespace MELDARIA.M864D.MonitorView {
    /// <summary>
    /// 接点モジュールビューハンドラ
    /// </summary>
    public class ContactModuleViewModel : DataViewModelBase {
        #region プライベートプロパティ
        /// <summary>
        /// Set once in the constructor; true selects the output side both for the settings lookup
        /// and for the terminal number colour.
        /// </summary>
        private bool IsOutput {
            get;
            set;
        }
        #endregion

        #region 公開プロパティ
        public int TerminalNo {
            get;
            private set;
        }
        public ContactTerminalStatusObj StatusObj {
            get {
                // An as cast of the base class's _data, so this is null when that object is not a
                // ContactTerminalStatusObj, and StatusBrush then throws.
                return _data as ContactTerminalStatusObj;
            }
        }
        public Brush StatusBrush {
            get {
                // Convert.ToBoolean maps the status to on or off; for a numeric status any nonzero
                // value is on and zero is off.
                return ColorAttribute.GetStatusOnOffColorAttribute(Convert.ToBoolean(StatusObj.ContactStatus));
            }
        }
        /// <summary>
        /// 接点入力の設定情報
        /// </summary>
        private ContactTerminalDataObjBase DataObj {
            get;
            set;
        }
        /// <summary>
        /// 機能情報
        /// </summary>
        public string InfoText {
            // The function name comes first, then extra fields that depend on the function. For
            // example, IF_ChannelOnOff with position "P" and selection "S" gives "<function> (P S)". Functions
            // not listed below show the name alone.
            get {
                string strInfo = string.Empty;
                strInfo += DataObj.FunctionText;
                switch (DataObj.Function) {
                    case ContactFunction.IF_ChannelOnOff:
                    case ContactFunction.IF_EXTVolumeUpDown:
                    case ContactFunction.OF_ChannelOnOff:
                    case ContactFunction.OF_FaderTally:
                        strInfo += string.Format(" ({0} {1})", DataObj.PositionText, DataObj.SelectionText);
                        break;
                    case ContactFunction.IF_STLineSourceSelect:
                    case ContactFunction.OF_STLineSourceSelect:
                        strInfo += string.Format(" ({0} {1})", DataObj.SelectionText, DataObj.ParameterText);
                        break;
                    case ContactFunction.IF_PresetMemoryLoad:
                    case ContactFunction.IF_RemoteCommand:
                    case ContactFunction.OF_PresetMemoryLoad:
                    case ContactFunction.OF_ContactThroughOut:
                    case ContactFunction.OF_RemoteSwitchedOut:
                        strInfo += string.Format(" {0}", DataObj.ParameterText);
                        break;
                    case ContactFunction.OF_Break:
                    case ContactFunction.OF_Make:
                        strInfo += string.Format(" {0}", DataObj.ControlText);
                        break;
                    default:
                        break;
                }
                return strInfo;
            }
        }
        /// <summary>
        /// 接点番号の色
        /// </summary>
        public Brush ContactNoBrush {
            get {
                // The only input is IsOutput, which is set once in the constructor, so no change
                // notification is raised for this property.
                return ColorAttribute.GetContactInOutColorAttribute(IsOutput);
            }
        }
        #endregion

        #region コンストラクタ
        /// <summary>
        /// コンストラクタ
        /// </summary>
        /// <param name="bOutput">入出力フラグ</param>
        /// <param name="nTerminalNo">接点番号</param>
        public ContactModuleViewModel(bool bOutput,int nTerminalNo)
            : base(DataDynamic.Instance.GetContactTerminalStatusObj(bOutput,nTerminalNo)) {
            try {
                IsOutput = bOutput;
                TerminalNo = nTerminalNo;
                // IsOutput and TerminalNo must be assigned before this lookup, which picks the
                // input or output contact settings and then the terminal within them.
                DataObj = DataStatic.Instance.GetContactDataObj(IsOutput).GetTerminalDataObj(TerminalNo);
                // Subscribing ties InfoText to edits of the terminal's function setting through
                // DataObj_PropertyChanged.
                DataObj.PropertyChanged += new PropertyChangedEventHandler(DataObj_PropertyChanged);
            }catch(Exception ex) {
                LoggingHelper.ErrorLog(ex);
                throw ex;
            }
        }
        #endregion

        #region ステータス変更時のイベント補足
        public override void DataModel_NotifyPropertyChanged(object sender, PropertyChangedEventArgs e) {
            try {
                // StatusBrush is derived from ContactStatus, so it is announced here before the
                // event is passed on to the base handler.
                if (e.PropertyName == "ContactStatus") {
                    // ステータスによる背景色の変更
                    OnPropertyChanged("StatusBrush");
                }
                base.DataModel_NotifyPropertyChanged(sender, e);
            }catch(Exception ex) {
                LoggingHelper.ErrorLog(ex);
            }
        }
        #endregion

        private void DataObj_PropertyChanged(object sender, PropertyChangedEventArgs e) {
            try {
                // Only FunctionText triggers a refresh of InfoText; a change to the position,
                // selection, parameter or control text alone raises nothing here.
                if (e.PropertyName == "FunctionText") {
                    OnPropertyChanged("InfoText");
                }
            }catch(Exception ex) {
                LoggingHelper.ErrorLog(ex);
            }
        }
    }
}
