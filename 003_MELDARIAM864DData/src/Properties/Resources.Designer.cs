namespace MELDARIA.M864D.Data.Properties {
    /// <summary>
    ///   厳密に型指定されたリソース クラスなどを検索するために使用されます。
    /// </summary>
    // このクラスは StronglyTypedResourceBuilder クラスが ResGen
    // または Visual Studio のようなツールを使用して自動生成されました。
    // メンバーを追加または削除するには、.ResX ファイルを編集して、/str オプションを指定して
    // ResGen を実行し直すか、または VS プロジェクトをビルドし直します。
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Resources.Tools.StronglyTypedResourceBuilder", "4.0.0.0")]
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
    public class Resources {
        
        private static global::System.Resources.ResourceManager resourceMan;
        
        private static global::System.Globalization.CultureInfo resourceCulture;
        
        [global::System.Diagnostics.CodeAnalysis.SuppressMessageAttribute("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode")]
        internal Resources() {
        }
        
        /// <summary>
        ///   このクラスで使用されているキャッシュされた ResourceManager インスタンスを返します。
        /// </summary>
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        public static global::System.Resources.ResourceManager ResourceManager {
            get {
                if (object.ReferenceEquals(resourceMan, null)) {
                    global::System.Resources.ResourceManager temp = new global::System.Resources.ResourceManager("MELDARIA.M864D.Data.Properties.Resources", typeof(Resources).Assembly);
                    resourceMan = temp;
                }
                return resourceMan;
            }
        }
        
        /// <summary>
        ///   厳密に型指定されたこのリソース クラスを使用して、すべての resource lookup に対し、
        ///   現在のスレッドの CurrentUICulture プロパティをオーバーライドします。
        /// </summary>
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        public static global::System.Globalization.CultureInfo Culture {
            get {
                return resourceCulture;
            }
            set {
                resourceCulture = value;
            }
        }
        
        public static byte[] appfirmware {
            get {
                object obj = ResourceManager.GetObject("appfirmware", resourceCulture);
                return ((byte[])(obj));
            }
        }
        
        public static string appfirmwarecheck {
            get {
                return ResourceManager.GetString("appfirmwarecheck", resourceCulture);
            }
        }
        
        public static string ARC_ADJ_AGGRESSIVE {
            get {
                return ResourceManager.GetString("ARC_ADJ_AGGRESSIVE", resourceCulture);
            }
        }
        
        public static string ARC_ADJ_NORMAL {
            get {
                return ResourceManager.GetString("ARC_ADJ_NORMAL", resourceCulture);
            }
        }
        
        public static string ARC_ADJ_SUBTLE {
            get {
                return ResourceManager.GetString("ARC_ADJ_SUBTLE", resourceCulture);
            }
        }
        
        public static string ARC_MEAS_INITIALIZE {
            get {
                return ResourceManager.GetString("ARC_MEAS_INITIALIZE", resourceCulture);
            }
        }
        
        public static string ARC_MEAS_MEASURE {
            get {
                return ResourceManager.GetString("ARC_MEAS_MEASURE", resourceCulture);
            }
        }
        
        public static string ARC_MEAS_START {
            get {
                return ResourceManager.GetString("ARC_MEAS_START", resourceCulture);
            }
        }
        
        public static string ARC_MEAS_STOP {
            get {
                return ResourceManager.GetString("ARC_MEAS_STOP", resourceCulture);
            }
        }
        
        public static string ARC_MEAS_TESTSOUND {
            get {
                return ResourceManager.GetString("ARC_MEAS_TESTSOUND", resourceCulture);
            }
        }
        
        public static string ARC_MESSAGE_0_IDLE {
            get {
                return ResourceManager.GetString("ARC_MESSAGE_0_IDLE", resourceCulture);
            }
        }
        
        public static string ARC_MESSAGE_1_VERIFICATION {
            get {
                return ResourceManager.GetString("ARC_MESSAGE_1_VERIFICATION", resourceCulture);
            }
        }
        
        public static string ARC_MESSAGE_2_READY {
            get {
                return ResourceManager.GetString("ARC_MESSAGE_2_READY", resourceCulture);
            }
        }
        
        public static string ARC_MESSAGE_3_MEASUREMENT_EXEC {
            get {
                return ResourceManager.GetString("ARC_MESSAGE_3_MEASUREMENT_EXEC", resourceCulture);
            }
        }
        
        public static string ARC_MESSAGE_4_STOP {
            get {
                return ResourceManager.GetString("ARC_MESSAGE_4_STOP", resourceCulture);
            }
        }
        
        public static string ARC_MESSAGE_5_COMPLETE {
            get {
                return ResourceManager.GetString("ARC_MESSAGE_5_COMPLETE", resourceCulture);
            }
        }
        
        public static string ARC_MESSAGE_6_ERROR {
            get {
                return ResourceManager.GetString("ARC_MESSAGE_6_ERROR", resourceCulture);
            }
        }
        
        public static string ARC_MESSAGE_7_RESET {
            get {
                return ResourceManager.GetString("ARC_MESSAGE_7_RESET", resourceCulture);
            }
        }
        
        public static string ARC_MESSAGE_8_CLEAR {
            get {
                return ResourceManager.GetString("ARC_MESSAGE_8_CLEAR", resourceCulture);
            }
        }
        
        public static string ARC_MESSAGE_9_LOCK {
            get {
                return ResourceManager.GetString("ARC_MESSAGE_9_LOCK", resourceCulture);
            }
        }
        
        public static string ARC_MESSAGE_ERROR_NOASSIGN {
            get {
                return ResourceManager.GetString("ARC_MESSAGE_ERROR_NOASSIGN", resourceCulture);
            }
        }
        
        public static string ARC_MESSAGE_ERROR_NOINPUT {
            get {
                return ResourceManager.GetString("ARC_MESSAGE_ERROR_NOINPUT", resourceCulture);
            }
        }
        
        public static string ARC_MESSAGE_ERROR_NOISE {
            get {
                return ResourceManager.GetString("ARC_MESSAGE_ERROR_NOISE", resourceCulture);
            }
        }
        
        public static string ARC_PANEL_ALL {
            get {
                return ResourceManager.GetString("ARC_PANEL_ALL", resourceCulture);
            }
        }
        
        public static string ARC_PANEL_MEASUREMENT {
            get {
                return ResourceManager.GetString("ARC_PANEL_MEASUREMENT", resourceCulture);
            }
        }
        
        public static string ARC_PANEL_SINGLE {
            get {
                return ResourceManager.GetString("ARC_PANEL_SINGLE", resourceCulture);
            }
        }
        
        public static string ARC_PARAM_OUTPUTLEVELADJUST {
            get {
                return ResourceManager.GetString("ARC_PARAM_OUTPUTLEVELADJUST", resourceCulture);
            }
        }
        
        public static string ARC_PARAM_STARTFREQ {
            get {
                return ResourceManager.GetString("ARC_PARAM_STARTFREQ", resourceCulture);
            }
        }
        
        public static string ARC_PARAM_STOPFREQ {
            get {
                return ResourceManager.GetString("ARC_PARAM_STOPFREQ", resourceCulture);
            }
        }
        
        public static string ARC_PARAM_SWEEPTIME {
            get {
                return ResourceManager.GetString("ARC_PARAM_SWEEPTIME", resourceCulture);
            }
        }
        
        public static string ARC_ToolTip_INITIALIZE {
            get {
                return ResourceManager.GetString("ARC_ToolTip_INITIALIZE", resourceCulture);
            }
        }
        
        public static string ARC_ToolTip_MATRIXASSIGN {
            get {
                return ResourceManager.GetString("ARC_ToolTip_MATRIXASSIGN", resourceCulture);
            }
        }
        
        public static string ARC_TT_AGGRESSIVE {
            get {
                return ResourceManager.GetString("ARC_TT_AGGRESSIVE", resourceCulture);
            }
        }
        
        public static string ARC_TT_NORMAL {
            get {
                return ResourceManager.GetString("ARC_TT_NORMAL", resourceCulture);
            }
        }
        
        public static string ARC_TT_SUBTLE {
            get {
                return ResourceManager.GetString("ARC_TT_SUBTLE", resourceCulture);
            }
        }
        
        public static string C_Latch {
            get {
                return ResourceManager.GetString("C_Latch", resourceCulture);
            }
        }
        
        public static string C_Latch_ {
            get {
                return ResourceManager.GetString("C_Latch_", resourceCulture);
            }
        }
        
        public static string C_Make {
            get {
                return ResourceManager.GetString("C_Make", resourceCulture);
            }
        }
        
        public static string C_Make_ {
            get {
                return ResourceManager.GetString("C_Make_", resourceCulture);
            }
        }
        
        public static string C_Momentary {
            get {
                return ResourceManager.GetString("C_Momentary", resourceCulture);
            }
        }
        
        public static string C_Momentary_ {
            get {
                return ResourceManager.GetString("C_Momentary_", resourceCulture);
            }
        }
        
        public static string C_Pulse {
            get {
                return ResourceManager.GetString("C_Pulse", resourceCulture);
            }
        }
        
        public static string C_Pulse_ {
            get {
                return ResourceManager.GetString("C_Pulse_", resourceCulture);
            }
        }
        
        public static string CF_Break {
            get {
                return ResourceManager.GetString("CF_Break", resourceCulture);
            }
        }
        
        public static string CF_Break_ {
            get {
                return ResourceManager.GetString("CF_Break_", resourceCulture);
            }
        }
        
        public static string CF_ChannelOnOff {
            get {
                return ResourceManager.GetString("CF_ChannelOnOff", resourceCulture);
            }
        }
        
        public static string CF_ChannelOnOff_ {
            get {
                return ResourceManager.GetString("CF_ChannelOnOff_", resourceCulture);
            }
        }
        
        public static string CF_ContactThroughOut {
            get {
                return ResourceManager.GetString("CF_ContactThroughOut", resourceCulture);
            }
        }
        
        public static string CF_ContactThroughOut_ {
            get {
                return ResourceManager.GetString("CF_ContactThroughOut_", resourceCulture);
            }
        }
        
        public static string CF_EXTVolumeDown {
            get {
                return ResourceManager.GetString("CF_EXTVolumeDown", resourceCulture);
            }
        }
        
        public static string CF_EXTVolumeUp {
            get {
                return ResourceManager.GetString("CF_EXTVolumeUp", resourceCulture);
            }
        }
        
        public static string CF_EXTVolumeUpDown {
            get {
                return ResourceManager.GetString("CF_EXTVolumeUpDown", resourceCulture);
            }
        }
        
        public static string CF_EXTVolumeUpDown_ {
            get {
                return ResourceManager.GetString("CF_EXTVolumeUpDown_", resourceCulture);
            }
        }
        
        public static string CF_FaderTally {
            get {
                return ResourceManager.GetString("CF_FaderTally", resourceCulture);
            }
        }
        
        public static string CF_FaderTally_ {
            get {
                return ResourceManager.GetString("CF_FaderTally_", resourceCulture);
            }
        }
        
        public static string CF_Make {
            get {
                return ResourceManager.GetString("CF_Make", resourceCulture);
            }
        }
        
        public static string CF_Make_ {
            get {
                return ResourceManager.GetString("CF_Make_", resourceCulture);
            }
        }
        
        public static string CF_None {
            get {
                return ResourceManager.GetString("CF_None", resourceCulture);
            }
        }
        
        public static string CF_None_ {
            get {
                return ResourceManager.GetString("CF_None_", resourceCulture);
            }
        }
        
        public static string CF_PresetMemoryLoad {
            get {
                return ResourceManager.GetString("CF_PresetMemoryLoad", resourceCulture);
            }
        }
        
        public static string CF_PresetMemoryLoad_ {
            get {
                return ResourceManager.GetString("CF_PresetMemoryLoad_", resourceCulture);
            }
        }
        
        public static string CF_RemoteCommand {
            get {
                return ResourceManager.GetString("CF_RemoteCommand", resourceCulture);
            }
        }
        
        public static string CF_RemoteCommand_ {
            get {
                return ResourceManager.GetString("CF_RemoteCommand_", resourceCulture);
            }
        }
        
        public static string CF_RemoteSwitchedOut {
            get {
                return ResourceManager.GetString("CF_RemoteSwitchedOut", resourceCulture);
            }
        }
        
        public static string CF_RemoteSwitchedOut_ {
            get {
                return ResourceManager.GetString("CF_RemoteSwitchedOut_", resourceCulture);
            }
        }
        
        public static string CF_STLineSourceSelect {
            get {
                return ResourceManager.GetString("CF_STLineSourceSelect", resourceCulture);
            }
        }
        
        public static string CF_STLineSourceSelect_ {
            get {
                return ResourceManager.GetString("CF_STLineSourceSelect_", resourceCulture);
            }
        }
        
        public static string CONFIG_PRESET_SETTING {
            get {
                return ResourceManager.GetString("CONFIG_PRESET_SETTING", resourceCulture);
            }
        }
        
        public static string CONFIG_TAB {
            get {
                return ResourceManager.GetString("CONFIG_TAB", resourceCulture);
            }
        }
        
        public static string CONFIG_UNIT {
            get {
                return ResourceManager.GetString("CONFIG_UNIT", resourceCulture);
            }
        }
        
        public static string CONFIG_UNIT_FADER {
            get {
                return ResourceManager.GetString("CONFIG_UNIT_FADER", resourceCulture);
            }
        }
        
        public static string CONFIG_UNIT_LOCK {
            get {
                return ResourceManager.GetString("CONFIG_UNIT_LOCK", resourceCulture);
            }
        }
        
        public static string CONFIG_UNIT_NAME {
            get {
                return ResourceManager.GetString("CONFIG_UNIT_NAME", resourceCulture);
            }
        }
        
        public static byte[] converterfirmware {
            get {
                object obj = ResourceManager.GetObject("converterfirmware", resourceCulture);
                return ((byte[])(obj));
            }
        }
        
        public static string converterfirmwarecheck {
            get {
                return ResourceManager.GetString("converterfirmwarecheck", resourceCulture);
            }
        }
        
        public static string DIALOG_CANCEL {
            get {
                return ResourceManager.GetString("DIALOG_CANCEL", resourceCulture);
            }
        }
        
        public static string DIALOG_MAXVALUE_TITLE {
            get {
                return ResourceManager.GetString("DIALOG_MAXVALUE_TITLE", resourceCulture);
            }
        }
        
        public static string DIALOG_MES_LOCAL_UNLOCAL {
            get {
                return ResourceManager.GetString("DIALOG_MES_LOCAL_UNLOCAL", resourceCulture);
            }
        }
        
        public static string DIALOG_MES_LOCK_UNLOCK {
            get {
                return ResourceManager.GetString("DIALOG_MES_LOCK_UNLOCK", resourceCulture);
            }
        }
        
        public static string DIALOG_MES_UNLOCAL_LOCAL {
            get {
                return ResourceManager.GetString("DIALOG_MES_UNLOCAL_LOCAL", resourceCulture);
            }
        }
        
        public static string DIALOG_MES_UNLOCK_LOCK {
            get {
                return ResourceManager.GetString("DIALOG_MES_UNLOCK_LOCK", resourceCulture);
            }
        }
        
        public static string DIALOG_MINVALUE_TITLE {
            get {
                return ResourceManager.GetString("DIALOG_MINVALUE_TITLE", resourceCulture);
            }
        }
        
        public static string DIALOG_OK {
            get {
                return ResourceManager.GetString("DIALOG_OK", resourceCulture);
            }
        }
        
        public static string DOC_MES_AREYOUSURE_Q {
            get {
                return ResourceManager.GetString("DOC_MES_AREYOUSURE_Q", resourceCulture);
            }
        }
        
        public static string DOC_MES_DATAEDITING {
            get {
                return ResourceManager.GetString("DOC_MES_DATAEDITING", resourceCulture);
            }
        }
        
        public static string DOC_MES_FAILED_FILEOPEN {
            get {
                return ResourceManager.GetString("DOC_MES_FAILED_FILEOPEN", resourceCulture);
            }
        }
        
        public static string DOC_MES_IFNOSTORE {
            get {
                return ResourceManager.GetString("DOC_MES_IFNOSTORE", resourceCulture);
            }
        }
        
        public static string DOC_MES_NOTSUPPORTED_FILE {
            get {
                return ResourceManager.GetString("DOC_MES_NOTSUPPORTED_FILE", resourceCulture);
            }
        }
        
        public static string DOC_MES_NOTSUPPORTED_FILEVERSION {
            get {
                return ResourceManager.GetString("DOC_MES_NOTSUPPORTED_FILEVERSION", resourceCulture);
            }
        }
        
        public static string DOC_MES_SAVE_CHANGES_Q {
            get {
                return ResourceManager.GetString("DOC_MES_SAVE_CHANGES_Q", resourceCulture);
            }
        }
        
        public static string DOC_MES_STOREMEMORY {
            get {
                return ResourceManager.GetString("DOC_MES_STOREMEMORY", resourceCulture);
            }
        }
        
        public static string DOC_MES_STOREMEMORY_Q {
            get {
                return ResourceManager.GetString("DOC_MES_STOREMEMORY_Q", resourceCulture);
            }
        }
        
        public static string DOC_MES_TRASH_EDITINGDATA {
            get {
                return ResourceManager.GetString("DOC_MES_TRASH_EDITINGDATA", resourceCulture);
            }
        }
        
        public static string DOC_MES_WITHOUT_CHANGESAFE {
            get {
                return ResourceManager.GetString("DOC_MES_WITHOUT_CHANGESAFE", resourceCulture);
            }
        }
        
        public static string EDITEND_CLICK {
            get {
                return ResourceManager.GetString("EDITEND_CLICK", resourceCulture);
            }
        }
        
        public static string EDITEND_DISCONNECT {
            get {
                return ResourceManager.GetString("EDITEND_DISCONNECT", resourceCulture);
            }
        }
        
        public static string EDITEND_NOCARE {
            get {
                return ResourceManager.GetString("EDITEND_NOCARE", resourceCulture);
            }
        }
        
        public static string EDITEND_STORE {
            get {
                return ResourceManager.GetString("EDITEND_STORE", resourceCulture);
            }
        }
        
        public static string EDITEND_TRASH {
            get {
                return ResourceManager.GetString("EDITEND_TRASH", resourceCulture);
            }
        }
        
        public static string EQ_OPTION_LOCK {
            get {
                return ResourceManager.GetString("EQ_OPTION_LOCK", resourceCulture);
            }
        }
        
        public static string EQ_OPTION_RESOLUTION {
            get {
                return ResourceManager.GetString("EQ_OPTION_RESOLUTION", resourceCulture);
            }
        }
        
        public static string EQ_OPTION_VIEW {
            get {
                return ResourceManager.GetString("EQ_OPTION_VIEW", resourceCulture);
            }
        }
        
        public static string FILE_EXTENTION {
            get {
                return ResourceManager.GetString("FILE_EXTENTION", resourceCulture);
            }
        }
        
        public static string GROUPING_TITLE {
            get {
                return ResourceManager.GetString("GROUPING_TITLE", resourceCulture);
            }
        }
        
        public static string HOME_EDIT {
            get {
                return ResourceManager.GetString("HOME_EDIT", resourceCulture);
            }
        }
        
        public static string HOME_EDIT_CLEAR {
            get {
                return ResourceManager.GetString("HOME_EDIT_CLEAR", resourceCulture);
            }
        }
        
        public static string HOME_EDIT_COPY {
            get {
                return ResourceManager.GetString("HOME_EDIT_COPY", resourceCulture);
            }
        }
        
        public static string HOME_EDIT_CUT {
            get {
                return ResourceManager.GetString("HOME_EDIT_CUT", resourceCulture);
            }
        }
        
        public static string HOME_EDIT_PASTE {
            get {
                return ResourceManager.GetString("HOME_EDIT_PASTE", resourceCulture);
            }
        }
        
        public static string HOME_EDIT_PROTECT {
            get {
                return ResourceManager.GetString("HOME_EDIT_PROTECT", resourceCulture);
            }
        }
        
        public static string HOME_FILE {
            get {
                return ResourceManager.GetString("HOME_FILE", resourceCulture);
            }
        }
        
        public static string HOME_FILE_SAVE {
            get {
                return ResourceManager.GetString("HOME_FILE_SAVE", resourceCulture);
            }
        }
        
        public static string HOME_TAB {
            get {
                return ResourceManager.GetString("HOME_TAB", resourceCulture);
            }
        }
        
        public static string INITIAL_OPE_CONNECT {
            get {
                return ResourceManager.GetString("INITIAL_OPE_CONNECT", resourceCulture);
            }
        }
        
        public static string INITIAL_OPE_NEW {
            get {
                return ResourceManager.GetString("INITIAL_OPE_NEW", resourceCulture);
            }
        }
        
        public static string INITIAL_OPE_OPEN {
            get {
                return ResourceManager.GetString("INITIAL_OPE_OPEN", resourceCulture);
            }
        }
        
        public static string INITIAL_OPE_TITLE {
            get {
                return ResourceManager.GetString("INITIAL_OPE_TITLE", resourceCulture);
            }
        }
        
        public static string LEVEL_INFINITY {
            get {
                return ResourceManager.GetString("LEVEL_INFINITY", resourceCulture);
            }
        }
        
        public static string loaderfirmwarecheck {
            get {
                return ResourceManager.GetString("loaderfirmwarecheck", resourceCulture);
            }
        }
        
        public static string Logon_Administrator {
            get {
                return ResourceManager.GetString("Logon_Administrator", resourceCulture);
            }
        }
        
        public static string Logon_Operator {
            get {
                return ResourceManager.GetString("Logon_Operator", resourceCulture);
            }
        }
        
        public static System.Drawing.Bitmap M_864D_Splash {
            get {
                object obj = ResourceManager.GetObject("M_864D_Splash", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        public static string M_BOXPROTECT {
            get {
                return ResourceManager.GetString("M_BOXPROTECT", resourceCulture);
            }
        }
        
        public static string M_BP_High {
            get {
                return ResourceManager.GetString("M_BP_High", resourceCulture);
            }
        }
        
        public static string M_BP_Low {
            get {
                return ResourceManager.GetString("M_BP_Low", resourceCulture);
            }
        }
        
        public static string M_BP_Mid {
            get {
                return ResourceManager.GetString("M_BP_Mid", resourceCulture);
            }
        }
        
        public static string M_BP_Off {
            get {
                return ResourceManager.GetString("M_BP_Off", resourceCulture);
            }
        }
        
        public static string MEINTENANCE_EVENT_AUTOMUTE {
            get {
                return ResourceManager.GetString("MEINTENANCE_EVENT_AUTOMUTE", resourceCulture);
            }
        }
        
        public static string MEINTENANCE_EVENT_CONTACTIN {
            get {
                return ResourceManager.GetString("MEINTENANCE_EVENT_CONTACTIN", resourceCulture);
            }
        }
        
        public static string MEINTENANCE_EVENT_EXTCTRLCOMMAND {
            get {
                return ResourceManager.GetString("MEINTENANCE_EVENT_EXTCTRLCOMMAND", resourceCulture);
            }
        }
        
        public static string MEINTENANCE_EVENT_EXTCTRLPROTOCOL {
            get {
                return ResourceManager.GetString("MEINTENANCE_EVENT_EXTCTRLPROTOCOL", resourceCulture);
            }
        }
        
        public static string MEINTENANCE_EVENT_FRONTPANEL {
            get {
                return ResourceManager.GetString("MEINTENANCE_EVENT_FRONTPANEL", resourceCulture);
            }
        }
        
        public static string MEINTENANCE_EVENT_SYSTEM {
            get {
                return ResourceManager.GetString("MEINTENANCE_EVENT_SYSTEM", resourceCulture);
            }
        }
        
        public static string MEINTENANCE_EVENT_ZMOPERATION {
            get {
                return ResourceManager.GetString("MEINTENANCE_EVENT_ZMOPERATION", resourceCulture);
            }
        }
        
        public static string MENU_APP_EXIT {
            get {
                return ResourceManager.GetString("MENU_APP_EXIT", resourceCulture);
            }
        }
        
        public static string MENU_APP_VERSION {
            get {
                return ResourceManager.GetString("MENU_APP_VERSION", resourceCulture);
            }
        }
        
        public static string MENU_APP_VERSION_TITLE {
            get {
                return ResourceManager.GetString("MENU_APP_VERSION_TITLE", resourceCulture);
            }
        }
        
        public static string MENU_FILE_CLOSE {
            get {
                return ResourceManager.GetString("MENU_FILE_CLOSE", resourceCulture);
            }
        }
        
        public static string MENU_FILE_NEW {
            get {
                return ResourceManager.GetString("MENU_FILE_NEW", resourceCulture);
            }
        }
        
        public static string MENU_FILE_OPEN {
            get {
                return ResourceManager.GetString("MENU_FILE_OPEN", resourceCulture);
            }
        }
        
        public static string MENU_FILE_SAVE {
            get {
                return ResourceManager.GetString("MENU_FILE_SAVE", resourceCulture);
            }
        }
        
        public static string MENU_FILE_SAVEAS {
            get {
                return ResourceManager.GetString("MENU_FILE_SAVEAS", resourceCulture);
            }
        }
        
        public static string MES_CREATINGUNIT {
            get {
                return ResourceManager.GetString("MES_CREATINGUNIT", resourceCulture);
            }
        }
        
        public static string MES_DISCONNECTING {
            get {
                return ResourceManager.GetString("MES_DISCONNECTING", resourceCulture);
            }
        }
        
        public static string MES_ERROR_EFFECTIVEVALUE_NOINPUT {
            get {
                return ResourceManager.GetString("MES_ERROR_EFFECTIVEVALUE_NOINPUT", resourceCulture);
            }
        }
        
        public static string MES_ERROR_VALUE_NOINPUT {
            get {
                return ResourceManager.GetString("MES_ERROR_VALUE_NOINPUT", resourceCulture);
            }
        }
        
        public static string MES_ONLINE_DISABLE {
            get {
                return ResourceManager.GetString("MES_ONLINE_DISABLE", resourceCulture);
            }
        }
        
        public static string MES_PREPARATION {
            get {
                return ResourceManager.GetString("MES_PREPARATION", resourceCulture);
            }
        }
        
        public static string MES_READINGFILE {
            get {
                return ResourceManager.GetString("MES_READINGFILE", resourceCulture);
            }
        }
        
        public static string MES_READONLYFILE {
            get {
                return ResourceManager.GetString("MES_READONLYFILE", resourceCulture);
            }
        }
        
        public static string MES_SAVINGFILE {
            get {
                return ResourceManager.GetString("MES_SAVINGFILE", resourceCulture);
            }
        }
        
        public static string MES_SETTING_DISABLE {
            get {
                return ResourceManager.GetString("MES_SETTING_DISABLE", resourceCulture);
            }
        }
        
        public static string NETWORK_AUTOCONNECT {
            get {
                return ResourceManager.GetString("NETWORK_AUTOCONNECT", resourceCulture);
            }
        }
        
        public static string NETWORK_CONNECT {
            get {
                return ResourceManager.GetString("NETWORK_CONNECT", resourceCulture);
            }
        }
        
        public static string NETWORK_CONNECTIONSETTING {
            get {
                return ResourceManager.GetString("NETWORK_CONNECTIONSETTING", resourceCulture);
            }
        }
        
        public static string NETWORK_DISCONNECT {
            get {
                return ResourceManager.GetString("NETWORK_DISCONNECT", resourceCulture);
            }
        }
        
        public static string NETWORK_MES_CONNECTIONCLOSED {
            get {
                return ResourceManager.GetString("NETWORK_MES_CONNECTIONCLOSED", resourceCulture);
            }
        }
        
        public static string NETWORK_MES_RECONNECT_Q {
            get {
                return ResourceManager.GetString("NETWORK_MES_RECONNECT_Q", resourceCulture);
            }
        }
        
        public static string NETWORK_NETWORK {
            get {
                return ResourceManager.GetString("NETWORK_NETWORK", resourceCulture);
            }
        }
        
        public static string NETWORK_OPTION {
            get {
                return ResourceManager.GetString("NETWORK_OPTION", resourceCulture);
            }
        }
        
        public static string NETWORK_SETTING {
            get {
                return ResourceManager.GetString("NETWORK_SETTING", resourceCulture);
            }
        }
        
        public static string NETWORK_TAB {
            get {
                return ResourceManager.GetString("NETWORK_TAB", resourceCulture);
            }
        }
        
        public static string OPTION_CHANGESAFE {
            get {
                return ResourceManager.GetString("OPTION_CHANGESAFE", resourceCulture);
            }
        }
        
        public static string OPTION_MAINTENANCE {
            get {
                return ResourceManager.GetString("OPTION_MAINTENANCE", resourceCulture);
            }
        }
        
        public static string OPTION_SECURITYSETTING {
            get {
                return ResourceManager.GetString("OPTION_SECURITYSETTING", resourceCulture);
            }
        }
        
        public static string OPTION_SETTING {
            get {
                return ResourceManager.GetString("OPTION_SETTING", resourceCulture);
            }
        }
        
        public static string OPTION_TAB {
            get {
                return ResourceManager.GetString("OPTION_TAB", resourceCulture);
            }
        }
        
        public static string PRODUCT_NAME {
            get {
                return ResourceManager.GetString("PRODUCT_NAME", resourceCulture);
            }
        }
        
        public static string PRODUCT_NAME_SHORT {
            get {
                return ResourceManager.GetString("PRODUCT_NAME_SHORT", resourceCulture);
            }
        }
        
        public static string REMOTE_CONTACT {
            get {
                return ResourceManager.GetString("REMOTE_CONTACT", resourceCulture);
            }
        }
        
        public static string REMOTE_CONTACT_INPUT {
            get {
                return ResourceManager.GetString("REMOTE_CONTACT_INPUT", resourceCulture);
            }
        }
        
        public static string REMOTE_CONTACT_OUTPUT {
            get {
                return ResourceManager.GetString("REMOTE_CONTACT_OUTPUT", resourceCulture);
            }
        }
        
        public static string REMOTE_EXT {
            get {
                return ResourceManager.GetString("REMOTE_EXT", resourceCulture);
            }
        }
        
        public static string REMOTE_EXT_PORT {
            get {
                return ResourceManager.GetString("REMOTE_EXT_PORT", resourceCulture);
            }
        }
        
        public static string REMOTE_EXT_SETTING {
            get {
                return ResourceManager.GetString("REMOTE_EXT_SETTING", resourceCulture);
            }
        }
        
        public static string REMOTE_TAB {
            get {
                return ResourceManager.GetString("REMOTE_TAB", resourceCulture);
            }
        }
        
        public static string REMOTE_ZM {
            get {
                return ResourceManager.GetString("REMOTE_ZM", resourceCulture);
            }
        }
        
        public static string REMOTE_ZM_SETTING {
            get {
                return ResourceManager.GetString("REMOTE_ZM_SETTING", resourceCulture);
            }
        }
        
        public static string UNITSTATUS_Connect {
            get {
                return ResourceManager.GetString("UNITSTATUS_Connect", resourceCulture);
            }
        }
        
        public static string UNITSTATUS_Fan {
            get {
                return ResourceManager.GetString("UNITSTATUS_Fan", resourceCulture);
            }
        }
        
        public static string UNITSTATUS_Local {
            get {
                return ResourceManager.GetString("UNITSTATUS_Local", resourceCulture);
            }
        }
        
        public static string UNITSTATUS_Lock {
            get {
                return ResourceManager.GetString("UNITSTATUS_Lock", resourceCulture);
            }
        }
        
        public static string UNITSTATUS_Remote {
            get {
                return ResourceManager.GetString("UNITSTATUS_Remote", resourceCulture);
            }
        }
        
        public static string UNITSTATUS_ZM {
            get {
                return ResourceManager.GetString("UNITSTATUS_ZM", resourceCulture);
            }
        }
        
        public static string VIEW_CONTENTSVIEW {
            get {
                return ResourceManager.GetString("VIEW_CONTENTSVIEW", resourceCulture);
            }
        }
        
        public static string VIEW_CONTENTSVIEW_VISIBLE {
            get {
                return ResourceManager.GetString("VIEW_CONTENTSVIEW_VISIBLE", resourceCulture);
            }
        }
        
        public static string VIEW_FLOWVIEW {
            get {
                return ResourceManager.GetString("VIEW_FLOWVIEW", resourceCulture);
            }
        }
        
        public static string VIEW_FLOWVIEW_POPUPENABLE {
            get {
                return ResourceManager.GetString("VIEW_FLOWVIEW_POPUPENABLE", resourceCulture);
            }
        }
        
        public static string VIEW_MONITORVIEW {
            get {
                return ResourceManager.GetString("VIEW_MONITORVIEW", resourceCulture);
            }
        }
        
        public static string VIEW_MONITORVIEW_CONTACT {
            get {
                return ResourceManager.GetString("VIEW_MONITORVIEW_CONTACT", resourceCulture);
            }
        }
        
        public static string VIEW_MONITORVIEW_LEVEL {
            get {
                return ResourceManager.GetString("VIEW_MONITORVIEW_LEVEL", resourceCulture);
            }
        }
        
        public static string VIEW_MONITORVIEW_REMOTE {
            get {
                return ResourceManager.GetString("VIEW_MONITORVIEW_REMOTE", resourceCulture);
            }
        }
        
        public static string VIEW_TAB {
            get {
                return ResourceManager.GetString("VIEW_TAB", resourceCulture);
            }
        }
        
        public static string ZM_9011 {
            get {
                return ResourceManager.GetString("ZM_9011", resourceCulture);
            }
        }
        
        public static string ZM_9012 {
            get {
                return ResourceManager.GetString("ZM_9012", resourceCulture);
            }
        }
        
        public static string ZM_9013 {
            get {
                return ResourceManager.GetString("ZM_9013", resourceCulture);
            }
        }
        
        public static string ZM_9014 {
            get {
                return ResourceManager.GetString("ZM_9014", resourceCulture);
            }
        }
        
        public static string ZM_EXTVolumeUpDown {
            get {
                return ResourceManager.GetString("ZM_EXTVolumeUpDown", resourceCulture);
            }
        }
        
        public static string ZM_EXTVolumeUpDown_ {
            get {
                return ResourceManager.GetString("ZM_EXTVolumeUpDown_", resourceCulture);
            }
        }
        
        public static string ZM_GETCONNECTION {
            get {
                return ResourceManager.GetString("ZM_GETCONNECTION", resourceCulture);
            }
        }
        
        public static string ZM_MATRIX_ASSIGN {
            get {
                return ResourceManager.GetString("ZM_MATRIX_ASSIGN", resourceCulture);
            }
        }
        
        public static string ZM_MATRIX_ASSIGN_ {
            get {
                return ResourceManager.GetString("ZM_MATRIX_ASSIGN_", resourceCulture);
            }
        }
        
        public static string ZM_MATRIX_GAIN {
            get {
                return ResourceManager.GetString("ZM_MATRIX_GAIN", resourceCulture);
            }
        }
        
        public static string ZM_MATRIX_GAIN_ {
            get {
                return ResourceManager.GetString("ZM_MATRIX_GAIN_", resourceCulture);
            }
        }
        
        public static string ZM_MATRIX_GAIN_Down {
            get {
                return ResourceManager.GetString("ZM_MATRIX_GAIN_Down", resourceCulture);
            }
        }
        
        public static string ZM_MATRIX_GAIN_Up {
            get {
                return ResourceManager.GetString("ZM_MATRIX_GAIN_Up", resourceCulture);
            }
        }
        
        public static string ZM_Recognized {
            get {
                return ResourceManager.GetString("ZM_Recognized", resourceCulture);
            }
        }
        
        public static string ZM_STATE_ERROR {
            get {
                return ResourceManager.GetString("ZM_STATE_ERROR", resourceCulture);
            }
        }
        
        public static string ZM_STATE_NORMAL {
            get {
                return ResourceManager.GetString("ZM_STATE_NORMAL", resourceCulture);
            }
        }
        
        public static string ZM_STATE_NOUSE {
            get {
                return ResourceManager.GetString("ZM_STATE_NOUSE", resourceCulture);
            }
        }
    }
}
