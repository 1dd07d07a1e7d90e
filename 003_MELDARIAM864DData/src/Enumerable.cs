namespace MELDARIA.M864D.Data
{
    #region FILTERKIND
    /// <summary>
    /// フィルタ特性
    /// </summary>
    public enum FILTERKIND
    {
        [LabeledEnum("Through")]
        Thru = 0,		//スルー

        [LabeledEnum("PEQ")]
        PEQ = 1,		//Bell

        [LabeledEnum("HPF (6 dB)")]
        HPF6 = 2,		//ローカット 6dB/oct

        [LabeledEnum("LPF (6 dB)")]
        LPF6 = 3,		//ハイカット 6dB/oct

        [LabeledEnum("HPF (12 dB)")]
        HPF12 = 4,		//ローカット 12dB/oct

        [LabeledEnum("LPF (12 dB)")]
        LPF12 = 5,		//ハイカット 12dB/oct

        [LabeledEnum("Low Shelving")]
        LoAttBst = 6,	//ローShelving

        [LabeledEnum("High Shelving")]
        HiAttBst = 7,		//ハイShelving

        [LabeledEnum("All Pass")]
        APF = 8,		//all pass

        [LabeledEnum("Notch")]
        Notch = 9,		//ノッチ

        [LabeledEnum("Horn EQ")]
        HornEQ = 10,		//Horn EQ

        [LabeledEnum("Gain")]
        Gain = 11,     //Gain

        [LabeledEnum("Delay")]
        Delay = 12,    //Delay
    }
    #endregion

    /// <summary>
    /// M864D静的情報参照型 列挙型
    /// </summary>
    public enum DataStaticMaster
    {
        UnitName,		// ユニット名
        ControlPortNo,  // 制御ポート番号
        PrimaryReference,   // プライマリ基準信号
        ChannelName,        // チャンネル名
        PresetInfo,         // プリセット情報
        ContactClosure,     // 外部コントロール
        SwitchingSourceHost,    // 切換える音源の指定
        FaderBypassPattern, // フェーダーバイパスパターン
        LockPattern,    // ロックパターン
        UserSecurity,   // ユーザーセキュリティ 
    }

    /// <summary>
    /// M864D該変情報参照型　列挙型
    /// </summary>
    public enum DataParamMaster
    {
        GAIN,       // ゲイン 
        VOLUME,     // ボリューム 
        TRIM,       // トリム 
        FILTER,     // フィルタ 
        FBS,        // FBS 
        MATRIX_MONO,    // モノマトリクス 
        MATRIX_ST,      // ステレオマトリクス 
        AUTOMUTE_MONO,  // モノオートミュート 
        AUTOMUTE_ST,    // ステレオオートミュート
        ARCMODE,        // ARC
        RECASSIGN,      // アサイン
        ATT,            // アッテネーター
        ARCFILTER,      // ARCフィルタ
    }

    /// <summary>
    /// M864D 動的情報参照型　列挙型
    /// </summary>
    public enum DataStatusMaster
    {
        ChangePresetNo = 1,		// プリセット番号
        StorePresetNo = 2,		// プリセット番号
        NotifyFBSClear = 3,		// FBSクリア
        NotifyARCExecuted = 4,	// ARC
        LevelStatus = 5,		// レベル情報
        AutomuteStatus = 6,		// オートミュート
        ContactStatus = 7,		// コンタクトクロージャ
        ZMConnectStatus = 8,        // ZMコネクト状態
        ZMFunctionStatus = 9,        // ZMファンクション状態
        ZMLEDStatus = 10,        // ZM LED状態
        FrontPanelLock = 11,    // フロントパネルロック
        FANStatus = 12,         // FANの情報
        RealTimeLog = 13, 	// リアルタイムログの情報
        FrontPanelDetach = 14, // フロントパネルデタッチ

        /// <summary>
        /// This gap is deliberate; the value 27 is not sequential with the ones above it.
        /// </summary>
        ChannelOnOff=27,		// チャンネルのON/OFF状態
    }

    /// <summary>
    /// ボックスサイズ　列挙型
    /// </summary>
    public enum BoxSize
    {
        Normal = 0, // 通常のサイズ
        Wide = 1,   // 横長
        Long = 2,   // 縦長
        /// <summary>
        /// Takes the value 3, following Long.
        /// </summary>
        Matrix
    }

    /// <summary>
    /// バスタイプ　列挙型
    /// </summary>
    public enum BusKind
    {
        Bus1 = 0,
        Bus2 = 1,
        Bus3 = 2,
        Bus4 = 3
    }
}
