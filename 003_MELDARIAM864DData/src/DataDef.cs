namespace MELDARIA.M864D.Data
{
    /// <summary>
    /// 定数定義クラス
    /// </summary>
    public class DataDef
    {
        //プリセットメモリー
        public const uint PRESETMEMORY_FADETIME_MAX = 100;     //フェードタイム(最大値)
        public const uint PRESETMEMORY_FADETIME_MIN = 0;       //フェードタイム(最小値)
        public const uint PRESETMEMORY_FADETIME_DEFAULT = 0;   //フェードタイム初期値
        /// <summary>
        /// With step 5 between 0 and 100 the fade time has 21 selectable values.
        /// </summary>
        public const uint PRESETMEMORY_FADETIME_STEP = 5;      //フェードタイムステップ数

		//詳細設定(接続状態?)
		public const int PORTNO_DEFAULT = 3000;				//ポート番号(初期値)
		/// <summary>
		/// The port range runs from 3000 up to 49151, the top of the registered port range, keeping
		/// clear of dynamic ports.
		/// </summary>
		public const int PORTNO_MAX = 49151;				//ポート番号(最大値)
		public const int PORTNO_MIN = 3000;					//ポート番号(最小値)

        //ユニット
        public const uint UNITCONFIG_PRIMARY_REFERENCE = 0;	//同期基準
		public const uint UNITCONFIG_LOCKOFF_DEFAULT = 0;	//ロック無し(fallse)

        //入力モジュール
        //・GAIN
		public const int GAIN_PADOFF_MAX = 60;   //プラグインゲイン(最大値;dB)
		/// <summary>
		/// The PAD-off range 15 to 60 dB and the PAD-on range 0 to 18 dB are separate scales;
		/// switching PAD must move the gain into the range of the new mode.
		/// </summary>
		public const int GAIN_PADOFF_MIN = 15;   //プラグインゲイン(最小値dB)
        public const int GAIN_PADOFF_DEFAULT = 15;  //プラグインゲイン(初期値;dB)

        public const int GAIN_PADON_MAX = 18;    //PAD 有効時ゲイン(最大値;dB)
        public const int GAIN_PADON_MIN = 0;     //PAD 有効時ゲイン(最小値;dB)
        public const int GAIN_PADON_DEFAULT = 0;    //PAD 有効時ゲイン(初期値;dB)

        public const int GAIN_STEP = 1;          //GAINステップ値

		public const bool LCF_DEFAULT = false;		//Lo-Cut(falseで表示はOFF)
        public const int LCF_FREQ_MAX = 20000;   //Lo-Cut(最大値)
        public const int LCF_FREQ_MIN = 20;      //Lo-Cut(最小値)
        /// <summary>
        /// The Lo-Cut frequency from 20 to 20000 Hz is set through a position index from 0 to 240
        /// in steps of 1, not directly in Hz.
        /// </summary>
        public const int LCF_FREQ_POS_MAX = 240; //Lo-Cut(最大値ポジション値)
        public const int LCF_FREQ_POS_MIN = 0;   //Lo-Cut(最小値ポジション値)
        public const int LCF_FREQ_POS_DEFAULT = 56;// Lo-Cut(初期値)

        public const int LCF_FREQ_POS_STEP = 1;// Lo-Cut(ポジションステップ値)


        //ステレオ入力
        //・INPUT MODE
		public const LineMode ST_INPUTMODE_DEFAULT = LineMode.MixAll;//INPUT MODE(初期設定値)
		public const bool ST_SOURCE_ON_DEFAULT = true;		//フェーダーオンオフ(初期値:ON)

        //・TRIM
        public const int TRIM_MAX = 0;		//TRIM (最大値dB)
        public const int TRIM_MIN = -55;		//TRIM (最小値dB)
        public const int TRIM_DEFAULT = 0;		//TRIM (初期値dB)
        public const int TRIM_STEP = 1;		//TRIM (ステップ値)

		//・FADER
		//ステレオIN(フェーダー、PC,EXT)
		public const double FADER_MAX = 10;		//fader(最大値;dB)
		/// <summary>
		/// -70 dB is the bottom of the fader scale and is shown as infinity by
		/// M864DStringHelper.GetFaderGainString.
		/// </summary>
		public const double FADER_MIN = -70;		//fader(最小値:dB)
		public const double FADER_DEFAULT = 0;		//fader(初期値:dB)
		public const double FADER_STEP = 0.5;		//fader(ステップ値)

		//モノアウト(フェーダー)
		public const double FADER_POS_MAX = 10;	//fader(ポジション値(最大値dB))
		public const double FADER_POS_MIN = 0;	//fader(ポジション値(最小値dB))
		public const double FADER_POS_STEP = 0.01;	//fader(ポジションステップ)

		//・出力アッテネーター
        public const double RECVOL_MAX = 10;              //出力アッテネーター(最大値)
        /// <summary>
        /// The REC output bottom of -45 dB is likewise shown as infinity for the REC OUT fader.
        /// </summary>
        public const double RECVOL_MIN = -45;             //出力アッテネーター(最小値)
        public const double RECVOL_DEFAULT = 0;            //出力アッテネーター(初期値)
        public const double RECVOL_STEP = 1;               //出力アッテネーター(ステップ値)

		//外部アッテネーター
		public const double EXTVOL_STEP = 1;				//外部アッテネーター(ステップ値)

		//AUTO MUTE

		public const bool AUTOMUTE_ENABLE = false;  //AUTOMUTE状態(ONOFF)

        public const int AUTOMUTE_START_THRESH_DEFAULT = -40;  //AUTOMUTE START(GUI操作による初期値)
        public const int AUTOMUTE_START_THRESH_MAX = 24;       //AUTOMUTE START(最大値)
        public const int AUTOMUTE_START_THRESH_MIN = -69;      //AUTOMUTE START(最小値)
        public const int AUTOMUTE_START_THRESH_STEP = 1;       //AUTOMUTE START(ステップ値)

        /// <summary>
        /// The stop threshold sits 12 dB below the start threshold; a start of -40 gives a stop of
        /// -52.
        /// </summary>
        public const int AUTOMUTE_STOP_THRESH_WIDTH = -12;     //AUTOMUTE STOP(STARTの-12dB)

        public const int AUTOMUTE_REDUCTION_LEVEL_DEFAULT = -30;//AUTOMUTE LEVEL(GUI操作による初期値)
        public const int AUTOMUTE_REDUCTION_LEVEL_MAX = -3;    //AUTOMUTE表示値上限値
        public const int AUTOMUTE_REDUCTION_LEVEL_MIN = -60;   //AUTOMUTE表示値下限値
        /// <summary>
        /// With step 3 from -60 to -3 the reduction level has 20 values and the default of -30 lies
        /// on that grid.
        /// </summary>
        public const int AUTOMUTE_REDUCTION_LEVEL_STEP = 3;    //AUTOMUTE LEVEL(ステップ値)

        public const int AUTOMUTE_HOLDTIME_DEFAULT = 2;		//AUTOMUTE HOLD(GUI操作による初期値)
        public const int AUTOMUTE_HOLDTIME_MAX = 10;		//AUTOMUTE HOLD(表示値上限値)
        public const int AUTOMUTE_HOLDTIME_MIN = 1;			//AUTOMUTE HOLD(表示値下限値)
        public const int AUTOMUTE_HOLDTIME_STEP = 1;		//AUTOMUTE HOLD(ステップ値)


        //Tone

        public const int TONE_EQ_NUM = 3;			//TONEのバンド数

        //PEQ

        public const int PEQ_EQ_NUM = 5;			//PEQのバンド数

        //FBSEQZ

        public const int FBS_EQ_NUM = 7;          //FBSバンド数

        //ARC

        public const int ARC_EQ_NUM = 12;			//ARCバンド数

		// フィルタータイプ
		public const int FILTER_FILTERTYPE_BYPASS = 0;		//BYPASS
		public const int FILTER_QINDEX = 80;				//QINDEX
		public const int FILTER_GAIN = 0;					//GAIN
		public const int FILTER_FREQ = 10000000;            //FREQ

        //FBSEQZ

        public const int FBS_MODE_GUARD = 0;      // フィルタータイプ


        //Matrix
        /// <summary>
        /// Opend状態を表します。
        /// </summary>
        public const sbyte MATRIX_BUS_DEFAULT = -128;		//ODD OPENED(初期化時のOPEN状態値)
        
        public const int MATRIX_LEVEL_DEFAULT = 0;          //MATRIXミキサーレベル値(初期値)

        public const int MATRIX_LEVEL_MAX = 0;              //MATRIXミキサーレベル値(最大値)

        public const int MATRIX_LEVEL_MIN = -70;            //MATRIXミキサーレベル値(最小値)

        
        public const int MATRIX_LEVEL_STEP = 1;             //MATRIXミキサーレベル値(ステップ値)

		//フェーダー
        public const int ATT_DEFAULT = 0;                 //ATT(初期値)
        public const int ATT_MAX = 0;                     //ATT(最大値)
        public const int ATT_MIN = -42;                   //ATT(最小値)
        /// <summary>
        /// The REC output attenuator stops at -36 instead of -42; both limits are multiples of the
        /// 6 dB step.
        /// </summary>
        public const int ATT_MIN_RECOUT = -36;			//ATT(録音出力の-36dBで止まる)
        public const int ATT_STEP = 6;                    //ATT(ステップ値)

        /// <summary>
		/// デフォルト値
		/// </summary>
		public static readonly ushort[] tbInitARCFREQ = new ushort[] {	100, 125, 160, 200, 250,
																		315, 400, 500, 630, 800,
																		1000, 1250};

		public const byte ARCMODE_STARTFREQ_DEFAULT = 7;	//ARC演算開始帯域(初期値)
		/// <summary>
		/// Start is capped at 29 and stop starts at 1 so that a start below the stop is always
		/// possible.
		/// </summary>
		public const byte ARCMODE_STARTFREQ_MAX = 29;	//ARC演算開始帯域(最大値)
		public const byte ARCMODE_STARTFREQ_MIN = 0;	//ARC演算開始帯域(最小値)

		public const byte ARCMODE_STOPFREQ_DEFAULT = 24;	//ARC演算停止帯域(初期値)
		public const byte ARCMODE_STOPFREQ_MAX = 30;	//ARC演算停止帯域(最大値)
		public const byte ARCMODE_STOPFREQ_MIN = 1;	//ARC演算停止帯域(最小値)

		public const byte ARCMODE_SWEEPTIME_DEFAULT = 10;	//アンビエントノイズ収集にかける時間(単位は秒)(初期値)
		public const byte ARCMODE_SWEEPTIME_MAX = 60;	//アンビエントノイズ収集にかける時間(単位は秒)(最大値)
		public const byte ARCMODE_SWEEPTIME_MIN = 1;	//アンビエントノイズ収集にかける時間(単位は秒)(最小値)

		public const byte ARCMODE_ADJUSTSTATUS_DEFAULT = 0;		//アンビエントノイズ収集実行時のステータス(初期値)

		public const short ARCMODE_OUTPUTLEVEL_DEFAULT = 0;	//ARC出力レベル
		public const short ARCMODE_OUTPUTLEVEL_MAX = 24;	//ARC出力レベル(最大値)
		public const short ARCMODE_OUTPUTLEVEL_MIN = -24;	//ARC出力レベル(最小値)

		public const short ARCMODE_ADJUSTLEVEL_DEFAULT = 0;	//アンビエントノイズ収集実行

		public const short ARCMODE_ADJUSTLEVEL_MAX = 24;	//オートアジャストレベル(最大値)

		public const short ARCMODE_ADJUSTLEVEL_MIN = -24;	//オートアジャストレベル(最小値)

    }
}
