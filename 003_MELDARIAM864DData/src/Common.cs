/*
 * Defines the enumerations the data layer shares for device connection and synchronization status,
 * transfer direction, external remote state, edit-end results, channel areas and kinds, contact
 * functions, box types, and ARC and FBS status values. None of them carries behavior or state.
 * Most members have explicit numbers, so any code that casts stored or received integers to these
 * types depends on those exact values staying as they are.
 */
namespace MELDARIA.M864D.Data
{
    /// <summary>
    /// 機器接続状態
    /// </summary>
    public enum ConnectState
    {
        /// <summary>
        /// Zero is Offline, so a default-initialized ConnectState reads as offline until it is set.
        /// </summary>
        Offline = 0,
        Online = 1,
    }

    /// <summary>
    /// 機器接続状態
    /// </summary>
    public enum ConnectingCommStatus
    {
        Searching = 0,
        OK = 1,
        NotFound = 2,
        DiffID = 3,
        UndefIP = 4,
        OlderVersion = 5,
        NewerVersion = 6
    }

    /// <summary>
    /// 接続時のデータ照合状態
    /// </summary>
    public enum CONNECTSTATUS
    {
        /// <summary>
        /// Checking through Done take 0 to 4, and DISCONNECT (5) and Failed (6) come after Done, so
        /// a higher number does not mean further progress.
        /// </summary>
        Checking = 0,
        Different = 1,
        OK = 2,
        Updating = 3,
        Done = 4,
        DISCONNECT = 5,  // 未接続
        Failed = 6,      // 失敗
    }

    /// <summary>
    /// データ転送方向
    /// </summary>
    public enum DIRECTION
    {
        NONE = 0,
        PCtoUNIT = 1,
        UNITtoPC = 2,
    }

    /// <summary>
    /// 外部リモート状態
    /// </summary>
    public enum ExternalRemoteState
    {
        UNREMOTE = 0,
        REMOTE = 1,
    }

    /// <summary>
    /// 編集終了時の結果
    /// </summary>
    public enum EditEndResult
    {
        Store = 0,
        Trash = 1,
        Nocare = 2,
        Cancel = 3,
    }

    /// <summary>
    /// エリア名
    /// </summary>
    public enum CHAREA
    {
        NONE = 0,

        /// <summary>
        /// These numbers differ from ChKind: here 3 is OUTPUT while ChKind 3 is Matrix, so a value
        /// cannot be cast directly between the two enums.
        /// </summary>
        MONO_INPUT = 1,
        ST_INPUT = 2,
        OUTPUT = 3,
        MO_MATRIX_AUTOMUTE = 4,
        ST_MATRIX_AUTOMUTE = 5,
        RECOUT = 6,
    }

    /// <summary>
    /// チャンネル種別
    /// </summary>
    public enum ChKind
    {
        None = 0,
        MonoInput = 1,
        StereoInput = 2,
        Matrix = 3,
        MonoOutput = 4,
        RecOutput = 5,
    }

    /// <summary>
    /// コンタクトファンクション
    /// </summary>
    public enum ContactFunction
    {
        None = 0,
        /// <summary>
        /// Members with the IF_ prefix take 1 to 5 and those with the OF_ prefix take 6 to 13, and
        /// each range is contiguous.
        /// </summary>
        IF_ChannelOnOff = 1,
        IF_EXTVolumeUpDown = 2,
        IF_STLineSourceSelect = 3,
        IF_PresetMemoryLoad = 4,
        IF_RemoteCommand = 5,
        OF_Break = 6,
        OF_Make = 7,
        OF_ChannelOnOff = 8,
        OF_STLineSourceSelect = 9,
        OF_PresetMemoryLoad = 10,
        OF_ContactThroughOut = 11,
        OF_RemoteSwitchedOut = 12,
        OF_FaderTally = 13,
    }

    /// <summary>
    /// ボックスタイプ
    /// </summary>
    public enum BOXNO
    {
        /// <summary>
        /// BOXNO and BoxType number the same kinds differently. For example, trim is 5 here but 2
        /// in BoxType, so converting between them needs an explicit mapping rather than a cast.
        /// </summary>
        BT_NOUSE = 0,
        BT_GAIN = 1,             // 感度調整
        BT_IN_FADER = 2,         // 入力フェーダー
        BT_IN_PCVOL = 3,         // PCボリューム
        BT_IN_EXTVOL = 4,        // 外部ボリューム
        BT_TRIM = 5,             // トリム
        BT_TONE = 6,             // トーン
        BT_FBS = 7,              // ハウリングキャンセラー
        BT_MATRIX_MONO = 8,      // モノラルルーティング
        BT_MATRIX_ST = 9,        // ステレオルーティング
        BT_AUTOMUTE_MONO = 10,   // モノオートミュート
        BT_AUTOMUTE_ST = 11,     // ステレオオートミュート
        BT_PEQ = 12,             // ＰＥＱ
        BT_ARC = 13,             // ARC
        BT_OUT_FADER = 14,       // 出力フェーダー
        BT_OUT_PCVOL = 15,       // PCボリューム
        BT_OUT_EXTVOL = 16,      // 外部ボリューム
        BT_RECOUT_ASSIGN = 17,   // 記録出力アサイン
        BT_RECOUT_FRONTVOL = 18, // 記録出力フロントボリューム
        BT_RECOUT_PCVOL = 19,    // 記録出力ＰＣボリューム
        BT_RECOUT_EXTVOL = 20,   // 記録出力外部ボリューム
        BT_ATT = 21,             // アッテネータ
    }

    /// <summary>
    /// ボックスタイプ
    /// </summary>
    public enum BoxType
    {
        NONE = 0,       // なし
        GAIN = 1,       // 感度調整
        TRIM = 2,       // トリム
        FADER = 3,      // フェーダー
        TONE = 4,       // トーン
        FBS = 5,        // ハウリングキャンセラー
        AUTOMUTE = 6,   // オートミュート
        MATRIX = 7,     // マトリクス
        PEQ = 8,        // ｐ－ＥＱ
        ARC = 9,        // Auto Room Correction
        ATT = 10,       // アッテネーター
        METER = 11,     // メーター
        /// <summary>
        /// Members from here on have no explicit value and continue from METER, so IFLicence is 12,
        /// IFStatus 13, DeviceHwDate 14 and DeviceIpAddr 15. Inserting a member above them shifts
        /// these numbers.
        /// </summary>
        IFLicence,      // ポップアップで画面いっぱいに表示する Box (PopupSubViewModel)
        IFStatus,
        DeviceHwDate,
        DeviceIpAddr,
    }

    /// <summary>
    /// ﾃﾞｰﾀ同期種類
    /// </summary>
    public enum DataSyncType
    {
        /// <summary>
        /// These are numbered implicitly from 0, so Connect is 0 and SyncGlobalUnitData is 3.
        /// </summary>
        Connect,
        BulkTx,
        BulkRx,
        SyncGlobalUnitData
    }

    #region DataSync関連
    /// <summary>
    /// データ同期ステータス
    /// </summary>
    public enum DataSyncStatus
    {
        Prepared,
        Completed,
        Aborted
    }

    #endregion

    #region ARC==========
    /// <summary>
    /// ARCパラメータ種別列挙型
    /// </summary>
    public enum ARCParamKind
    {
        StartFreq = 0,  //測定開始周波数
        StopFreq = 1,   //測定終了周波数
        SweepTime = 2   //ｽｲｰﾌﾟﾀｲﾑ
    }

    /// <summary>
    /// ARC補正結果ステータス
    /// </summary>
    public enum ARC_ERROR
    {
        /// <summary>
        /// These are numbered implicitly, so None is 0 and a default ARC_ERROR means no error.
        /// </summary>
        None,
        NoAssign,
        NoInput,
        Noise,
    }

    /// <summary>
    /// ARCステータス
    /// </summary>
    public enum ARC_STATUS
    {
        Idle = 0,
        Verification = 1,
        Ready = 2,
        Mesurement_Exec = 3,
        Stop = 4,
        Complete = 5,
        Error = 6,
        Reset = 7,
        Clear = 8,
    }

    public enum ARC_AdjustStatus
    {
        /// <summary>
        /// Init (0) is distinct from None (1), so a default-initialized value reads as Init rather
        /// than None.
        /// </summary>
        Init = 0,
        None = 1,
        Manual = 2,
        Default = 3,
        Aggressive = 4,
        Subtle = 5,
    }

    #endregion

    #region FBS===========
    /// <summary>
    /// FBS用クリア通知ステータス
    /// </summary>
    public enum FBS_CLEARSTATUS
    {
        /// <summary>
        /// Done is 0 and ClearDynamic is 1, following declaration order.
        /// </summary>
        Done,
        ClearDynamic
    }
    #endregion
}
