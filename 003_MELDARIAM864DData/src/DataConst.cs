/*
 * Gathers the M864D limits, port numbers and parameter-map layout as constants, plus static
 * helpers that map channel kinds, level areas, box numbers and ZM models to counts and types. Each
 * PDSP value is the previous PDSP value plus the previous SDSP size: PDSP_MI_FADER 0x80 = 0 +
 * SDSP_GAIN 0x80, and the chain ends at PDSP_RESERVE 0xFB8, inside M_PRESET_PARAMSIZE 4096. Apart
 * from the reserve, each SDSP size is the gap to the next ADSP value times that block's CDSP size.
 * For FBS, (0x7E − 0x46) × 0x10 = 0x380. The static constructor sets FileVersion and
 * SupportedVersionOfM864D before any helper reads them.
 */
using System;
using System.Text;
using System.IO;
using MELDARIA.WPFHelper;

namespace MELDARIA.M864D.Data
{
    // M864Dでサポートするデータ構成や付随した情報を保持する静的なクラスです。
    public partial class DataConst
    {
        /// <summary>Mono入力チャンネル最大数</summary>
        public const int M_MO_INPUT = 8;

        /// <summary>Mono出力最大数</summary>
        public const int M_MO_OUTPUT = 4;

        /// <summary>マトリクス最大数</summary>
        public const int M_MATRIX = 1;

        /// <summary>STラインチャンネル最大数</summary>
        public const int M_ST_INPUT_S = 2;

        /// <summary>STマイクチャンネル最大数</summary>
        public const int M_ST_INPUT_M = 4;

        /// <summary>STレコード出力最大数</summary>
        public const int M_ST_RECOUT = 2;

        /// <summary>STライン出力最大数</summary>
        public const int M_ST_LINESRC = 3;

        /// <summary>メモリ数</summary>
        public const int M_MAXMEMORY = 16;

        /// <summary>接点入力最大数</summary>
        public const int M_CONTACTCLOSURE_INPUT = 8;

        /// <summary>接点出力数</summary>
        public const int M_CONTACTCLOSURE_OUTPUT = 8;

        /// <summary>拡張コマンドリミットデータサイズ</summary>
        public const int M_EXTCMDPARAM_DATASIZE = 56;

        /// <summary>拡張コマンドリミットデータサイズ利用値</summary>
        public const int M_EXTCMDPARAM_DATASIZE_USE = 20;

        /// <summary>拡張コマンドターゲット最大数</summary>
        public const int M_EXTCMD_TARGETNUM = 4;

        /// <summary>拡張コマンド数</summary>
        public const int M_EXTCMD_CMDNUM = 32;

        /// <summary>拡張コマンドパラメータ数</summary>
        public const int M_EXTCMD_PARAMNUM = 120;

        /// <summary>拡張コマンドコマンドストリーム数</summary>
        public const int M_EXTCMD_CMDSTREAMNUM = 12;

        /// <summary>ZM用LEDステータス数（A）</summary>
        public const int M_ZM_A = 8;

        /// <summary>ZM用LEDステータス数（B）</summary>
        public const int M_ZM_B = 8;

        /// <summary>ZM用LEDステータス総数</summary>
        public const int M_ZM_TOTAL = M_ZM_A + M_ZM_B;

        /// <summary>ZM用LEDステータスボタン種数（PRE/POST,MUTEｘ2,RTN9~12ｘ2,GRPｘ2）</summary>
        public const int M_ZM_BUTTON_MAX = 8;

        /// <summary>ZM用LEDステータスVOL種数</summary>
        public const int M_ZM_VOLUME_MAX = 1;

        /// <summary>ZM用LEDステータスZM用ボタン種数（FUNC1~3ｘ2,MUTE,PAGE,SCENE</summary>
        public const int M_ZM_FUNC = 9;

        /// <summary>ZM用LEDステータスZM用ボタン種のLED数</summary>
        public const int M_ZM_BUTTON_LEDCOUNT = 1;

        /// <summary>ZM用LEDステータスZM用Volume種のLED数(RTN3~11,GRP9,10)</summary>
        public const int M_ZM_VOLUME_LEDCOUNT = 7;

        /// <summary>名称の最大サイズ</summary>
        public const int M_NAMESIZE = 20;

        /// <summary>パスコードの最大サイズ</summary>
        public const int M_PASSCODESIZE = 16;

        /// <summary>編集保護機能用のポート番号</summary>
        public const int M_TCPPORT_SYNCEDIT = 31864;

        /// <summary>状態機能用のポート番号</summary>
        public const int M_TCPPORT_STATUS = 32864;

        /// <summary>ファームウェア更新機能用のポート番号</summary>
        public const int M_TCPPORT_FIRMWAREUPDATE = 60000;

        /// <summary>ターゲットに対して名称デフォルト設定の種数</summary>
        public const int M_CHNAME_TARGET = 22;

        /// <summary>保守イベントログログの最大記録数</summary>
        public const int M_LOG_MAXCOUNT = 2000;

        /// <summary>保守イベントログのデータサイズ</summary>
        public const int M_LOG_DATASIZE = 32;

        /// <summary>静的コマンドファイル最大サイズ</summary>
        public const int M_STATIC_FILESIZE = 4096;

        /// <summary>静的コマンドファイル最大数</summary>
        public const int M_STATIC_FILENUM = 8;


        /* ↓以下プロテクトに順序が乗っているので変更注意↓ */
        // ADSP（プロセッサ設定値）各ブロックのアドレス
        /// ゲイン設定
        public const int ADSP_GAIN = 0x00;

        /// MonoIn入力フェーダー設定
        public const int ADSP_MI_FADER = 0x08;

        /// MonoIn CPU音量設定
        public const int ADSP_MI_PCVOL = 0x10;

        /// MonoIn Ext音量設定
        public const int ADSP_MI_EXTVOL = 0x18;

        /// トリム設定
        public const int ADSP_TRIM = 0x20;

        /// StereoIn入力フェーダー設定
        public const int ADSP_SI_FADER = 0x22;

        /// StereoIn CPU音量設定
        public const int ADSP_SI_PCVOL = 0x24;

        /// StereoIn Ext音量設定
        public const int ADSP_SI_EXTVOL = 0x26;

        /// トーン設定
        public const int ADSP_TONE = 0x28;

        /// FBS設定
        public const int ADSP_FBS = 0x46;

        /// PEQ設定
        public const int ADSP_PEQ = 0x7e;

        /// Matrix設定（Mono）
        public const int ADSP_MATRIX_MONO = 0x92;

        /// AutoMute設定（Mono）
        public const int ADSP_AUTOMUTE_MONO = 0x9A;

        /// Matrix設定（St）
        public const int ADSP_MATRIX_ST = 0xA2;

        /// AutoMute設定（St）
        public const int ADSP_AUTOMUTE_ST = 0xA4;

        /// RecOutアサイン設定
        public const int ADSP_RECOUT_ASSIGN = 0xA8;

        /// MonoOut入力フェーダー設定
        public const int ADSP_MO_FADER = 0xAA;

        /// MonoOut CPU音量設定
        public const int ADSP_MO_PCVOL = 0xAE;

        /// MonoOut Ext音量設定
        public const int ADSP_MO_EXTVOL = 0xB2;

        /// MonoOut出力減衰設定
        public const int ADSP_MO_ATT = 0xB6;

        /// RecOut メインレベル設定
        public const int ADSP_RECOUT_FRONTVOL = 0xBA;

        /// RecOut CPU音量設定
        public const int ADSP_RECOUT_PCVOL = 0xBC;

        /// RecOut Ext音量設定
        public const int ADSP_RECOUT_EXTVOL = 0xBE;

        /// RecOut出力減衰設定
        public const int ADSP_RO_ATT = 0xC0;

        /// ARC-Filter設定
        public const int ADSP_ARC_FILTER = 0xC2;

        /// ARC-Mode設定
        public const int ADSP_ARC_MODE = 0xF2;

        /// リザーブ要素予約
        public const int ADSP_RESERVE = 0xF6;

        /* ↑ここまでプロテクトに順序が乗っているので変更注意（変えるとソースコード中のStereoIn入力フェーダー設定の参照箇所も変えなければならない）↑ */

        /// プリセットメモリパラメータサイズ
        public const int M_PRESET_PARAMSIZE = 4096;

        /// プリセットメモリデバイス情報サイズ
        public const int M_PRESET_DEVICE_INFO_SIZE = 12;


        // CDSP（クライアントデータセット）各ブロックのデータサイズ
        /// ゲイン設定
        public const int CDSP_GAIN = 0x10;

        /// フェーダー設定
        public const int CDSP_VOLUME = 0x0C;

        /// トリム設定
        public const int CDSP_TRIM = 0x0C;

        /// フィルタ設定
        public const int CDSP_FILTER = 0x10;

        /// FBS設定
        public const int CDSP_FBS = 0x10;

        /// Matrix設定（Mono）
        public const int CDSP_MATRIX_MONO = 0x0C;

        /// AutoMute設定（Mono）
        public const int CDSP_AUTOMUTE_MONO = 0x0C;

        /// Matrix設定（St）
        public const int CDSP_MATRIX_ST = 0x10;

        /// AutoMute設定（St）
        public const int CDSP_AUTOMUTE_ST = 0x10;

        /// RecOutアサイン設定
        public const int CDSP_RECOUT_ASSIGN = 0x0C;

        /// 出力減衰設定
        public const int CDSP_ATT = 0x0C;

        /// ARC-Filter設定
        public const int CDSP_ARC_FILTER = 0x18;

        /// ARC-Mode設定
        public const int CDSP_ARC_MODE = 0x10;


        // SDSP（スレーブ側プロセッサ設定マップ）各ブロックのデータサイズ
        /// ゲイン設定
        public const int SDSP_GAIN = 0x80;

        /// MonoIn入力フェーダー設定
        public const int SDSP_MI_FADER = 0x60;

        /// MonoIn CPU音量設定
        public const int SDSP_MI_PCVOL = 0x60;

        /// MonoIn Ext音量設定
        public const int SDSP_MI_EXTVOL = 0x60;

        /// トリム設定
        public const int SDSP_TRIM = 0x18;

        /// StereoIn入力フェーダー設定
        public const int SDSP_SI_FADER = 0x18;

        /// StereoIn CPU音量設定
        public const int SDSP_SI_PCVOL = 0x18;

        /// StereoIn Ext音量設定
        public const int SDSP_SI_EXTVOL = 0x18;

        /// トーン設定
        public const int SDSP_TONE = 0x1E0;

        /// FBS設定
        public const int SDSP_FBS = 0x380;

        /// PEQ設定
        public const int SDSP_PEQ = 0x140;

        /// Matrix設定（Mono）
        public const int SDSP_MATRIX_MONO = 0x60;

        /// AutoMute設定（Mono）
        public const int SDSP_AUTOMUTE_MONO = 0x60;

        /// Matrix設定（St）
        public const int SDSP_MATRIX_ST = 0x20;

        /// AutoMute設定（St）
        public const int SDSP_AUTOMUTE_ST = 0x40;

        /// RecOutアサイン設定
        public const int SDSP_RECOUT_ASSIGN = 0x18;

        /// MonoOut入力フェーダー設定
        public const int SDSP_MO_FADER = 0x30;

        /// MonoOut CPU音量設定
        public const int SDSP_MO_PCVOL = 0x30;

        /// MonoOut Ext音量設定
        public const int SDSP_MO_EXTVOL = 0x30;

        /// MonoOut出力減衰設定
        public const int SDSP_MO_ATT = 0x30;

        /// RecOut メインレベル設定
        public const int SDSP_RECOUT_FRONTVOL = 0x18;

        /// RecOut CPU音量設定
        public const int SDSP_RECOUT_PCVOL = 0x18;

        /// RecOut Ext音量設定
        public const int SDSP_RECOUT_EXTVOL = 0x18;

        /// RecOut出力減衰設定
        public const int SDSP_RO_ATT = 0x18;

        /// ARC-Filter設定
        public const int SDSP_ARC_FILTER = 0x480;

        /// ARC-Mode設定
        public const int SDSP_ARC_MODE = 0x40;

        /// リザーブ要素予約
        public const int SDSP_RESERVE = 0x00;


        // PDSP（プリセットデータマップ）各ブロックのデータサイズ
        /// ゲイン設定
        public const int PDSP_GAIN = 0x00;

        /// MonoIn入力フェーダー設定
        public const int PDSP_MI_FADER = 0x80;

        /// MonoIn CPU音量設定
        public const int PDSP_MI_PCVOL = 0xE0;

        /// MonoIn Ext音量設定
        public const int PDSP_MI_EXTVOL = 0x140;

        /// トリム設定
        public const int PDSP_TRIM = 0x1A0;

        /// StereoIn入力フェーダー設定
        public const int PDSP_SI_FADER = 0x1B8;

        /// StereoIn CPU音量設定
        public const int PDSP_SI_PCVOL = 0x1D0;

        /// StereoIn Ext音量設定
        public const int PDSP_SI_EXTVOL = 0x1E8;

        /// トーン設定
        public const int PDSP_TONE = 0x200;

        /// FBS設定
        public const int PDSP_FBS = 0x3E0;

        /// PEQ設定
        public const int PDSP_PEQ = 0x760;

        /// Matrix設定（Mono）
        public const int PDSP_MATRIX_MONO = 0x8A0;

        /// AutoMute設定（Mono）
        public const int PDSP_AUTOMUTE_MONO = 0x900;

        /// Matrix設定（St）
        public const int PDSP_MATRIX_ST = 0x960;

        /// AutoMute設定（St）
        public const int PDSP_AUTOMUTE_ST = 0x980;

        /// RecOutアサイン設定
        public const int PDSP_RECOUT_ASSIGN = 0x9C0;

        /// MonoOut入力フェーダー設定
        public const int PDSP_MO_FADER = 0x9D8;

        /// MonoOut CPU音量設定
        public const int PDSP_MO_PCVOL = 0xA08;

        /// MonoOut Ext音量設定
        public const int PDSP_MO_EXTVOL = 0xA38;

        /// MonoOut出力減衰設定
        public const int PDSP_MO_ATT = 0xA68;

        /// RecOut メインレベル設定
        public const int PDSP_RECOUT_FRONTVOL = 0xA98;

        /// RecOut CPU音量設定
        public const int PDSP_RECOUT_PCVOL = 0xAB0;

        /// RecOut Ext音量設定
        public const int PDSP_RECOUT_EXTVOL = 0xAC8;

        /// RecOut出力減衰設定
        public const int PDSP_RO_ATT = 0xAE0;

        /// ARC-Filter設定
        public const int PDSP_ARC_FILTER = 0xAF8;

        /// ARC-Mode設定
        public const int PDSP_ARC_MODE = 0xF78;

        /// リザーブ要素予約
        public const int PDSP_RESERVE = 0xFB8;



        /* ↓以下外部機器DLLパレットで直接参照しているので変更注意↓ */
        /// <summary>ドキュメントID文字列</summary>
        public const string g_sTypeName = "DocM864D";

        /// <summary>編集データの「オプション設定」の列挙子IDセクション名</summary>
        public static readonly byte[] g_szTypeName = Encoding.ASCII.GetBytes(g_sTypeName);

        /* ↑ここまで外部機器DLLパレットで直接参照しているので変更注意↑ */

        /// <summary>ドキュメント設定保存部のセクション名。</summary>
        public const string g_sKeyNameForSettings = "DocumentSettings";

        /// <summary>ドキュメント設定保存部の選択部のセクション名</summary>
        public const string g_sKeyNameForSettingsFolder = "LastSelectedFolderName";

        /// <summary>アプリケーション名</summary>
        public static readonly string g_sAppNameForSettings;


        /// <summary>GUIファイルバージョン</summary>
        private const uint g_nFileVersion = 0x00000007;

        /// <summary>M864D対応ファームウェア「M864D v2.4.0.0」</summary>
        private const uint g_nSupportedVersionOfM864D = 0x02040000;

        /// <summary>TAB切替のアクセスキー文字列リスト</summary>
        public static readonly string[] tbNoAccessKeyText = new string[]
        {"_0","_1","_2","_3","_4","_5","_6","_7","_8","_9",
            "10(_A)","11(_B)","12(_C)","13(_D)","14(_E)","15(_F)","16(_G)","17(_H)","18(_I)","19(_J)",
            "20(_K)","21(_L)","22(_M)","23(_N)","24(_O)","25(_P)","26(_Q)","27(_R)","28(_S)","29(_T)",
            "30(_U)","31(_V)","32(_W)","33(_X)","34(_Y)","35(_Z)"};


        /// <summary>GUIファイルバージョン</summary>
        public static uint FileVersion { get; private set; }

        /// <summary>M864D対応ファームウェア</summary>
        public static uint SupportedVersionOfM864D { get; private set; }


        /// <summary>
        /// 静的クラスコンストラクタ。
        /// </summary>
        static DataConst()
        {
            // アプリケーション名
            g_sAppNameForSettings = Path.GetFileNameWithoutExtension(ProfileHelper.GetAppPath());

            // デバッグ用の設定値を取得する。
            string sBuff = string.Empty;
            sBuff = ProfileHelper.GetProfileString(g_sAppNameForSettings, "DEBUG", "FILEVERSION", "");
            if (0 < sBuff.Length)
            {
                FileVersion = VersionConv(sBuff);
            }
            else
            {
                // With no entry, the built-in file version 0x00000007 applies.
                FileVersion = g_nFileVersion;
            }

            // FIRMVERSION works the same way: "2.4" gives 0x02040000, which is the built-in value.
            // Only the public SupportedVersionOfM864D changes; GetSupportedFileVersion still
            // compares against the private constant.
            sBuff = ProfileHelper.GetProfileString(g_sAppNameForSettings, "DEBUG", "FIRMVERSION", "");
            if (0 < sBuff.Length)
            {
                SupportedVersionOfM864D = VersionConv(sBuff);
            }
            else
            {
                // With no entry, the private constant is copied unchanged.
                SupportedVersionOfM864D = g_nSupportedVersionOfM864D;
            }
        }

        /// <summary>
        /// チャンネル種別から、チャンネル数を取得する静的関数。
        /// </summary>
        /// <param name="nChKind">チャンネル種別</param>
        /// <returns>チャンネル数</returns>
        public static int GetMaxChannel(ChKind nChKind)
        {
            // StereoInput returns M_ST_INPUT_S (2) here, while the LevelArea overload returns
            // M_ST_INPUT_M (4) for stereo input. Matrix gives 1.
            switch (nChKind)
            {
                case ChKind.MonoInput:
                    return M_MO_INPUT;
                case ChKind.StereoInput:
                    return M_ST_INPUT_S;
                case ChKind.Matrix:
                    return M_MATRIX;
                case ChKind.MonoOutput:
                    return M_MO_OUTPUT;
                case ChKind.RecOutput:
                    return M_ST_RECOUT;
            }
            // Kinds without a case give 0, which makes MaxChannelEnumeration and
            // MaxChNoEnumeration yield nothing for them.
            return 0;
        }

        /// <summary>
        /// レベルエリアから、チャンネル数を取得する静的関数。
        /// </summary>
        /// <param name="levelArea">レベルエリア</param>
        /// <returns>チャンネル数</returns>
        public static int GetMaxChannel(LevelArea levelArea)
        {
            // StereoInput gives 4 here, not the 2 of the ChKind overload, so a loop over stereo
            // meters and a loop over stereo channels run a different number of times. LevelArea
            // has no Matrix case.
            switch (levelArea)
            {
                case LevelArea.MonoInput:
                    return M_MO_INPUT;
                case LevelArea.StereoInput:
                    return M_ST_INPUT_M;
                case LevelArea.RecOutput:
                    return M_ST_RECOUT;
                case LevelArea.MonoOutput:
                    return M_MO_OUTPUT;
            }
            // Areas without a case give 0.
            return 0;
        }

        /// <summary>
        /// チャンネル種別が入力系かどうか判定する
        /// </summary>
        /// <param name="nChKind">チャンネル種別</param>
        /// <returns>入力系の場合true</returns>
        public static bool IsInputChKind(ChKind nChKind)
        {
            // Only MonoInput and StereoInput count as input. Matrix, MonoOutput and RecOutput all
            // fall through to false.
            switch (nChKind)
            {
                case ChKind.MonoInput:
                case ChKind.StereoInput:
                    return true;
            }
            return false;
        }

        /// <summary>
        /// チャンネル種別がステレオ系かどうか判定する
        /// </summary>
        /// <param name="nChKind">チャンネル種別</param>
        /// <returns>ステレオ系の場合true</returns>
        public static bool IsStereoChKind(ChKind nChKind)
        {
            // StereoInput and RecOutput are the stereo kinds. RecOutput is an output yet stereo,
            // so IsStereoChKind and IsInputChKind select different sets.
            if ((nChKind == ChKind.StereoInput) || (nChKind == ChKind.RecOutput))
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// BoxTypeが大きさの違う入れ物かどうか判定する
        /// </summary>
        /// <param name="nBoxType">BOXタイプ</param>
        /// <returns>BoxTypeが大きさの違う入れ物の場合true</returns>
        public static bool IsLargeBox(BoxType nBoxType)
        {
            // GAIN, TRIM and FADER are the only types reported as large. Every other type, NONE
            // included, gives false.
            switch (nBoxType)
            {
                case BoxType.GAIN:
                case BoxType.TRIM:
                case BoxType.FADER:
                    return true;
            }
            return false;
        }

        /// <summary>
        /// チャンネル種別とフェーダ種別から、グループ番号の最大値を取得する静的関数。
        /// </summary>
        /// <param name="nChKind">チャンネル種別</param>
        /// <param name="nFaderKind">フェーダ種別</param>
        /// <returns>グループ番号の最大値</returns>
        public static int GetFaderMaxGroupingNo(ChKind nChKind, FaderKind nFaderKind)
        {
            // Inputs allow group numbers up to 10 for PC_VOL and EXT_VOL. Outputs allow
            // M_ZM_VOLUME_MAX (1) for RECOUT_VOL and M_MO_OUTPUT + M_ST_RECOUT = 4 + 2 = 6 for
            // PC_VOL and EXT_VOL. Any other pairing returns 0, for example FADER on any kind,
            // RECOUT_VOL on an input, or anything on Matrix.
            switch (nChKind)
            {
                case ChKind.MonoInput:
                case ChKind.StereoInput:
                    switch (nFaderKind)
                    {
                        case FaderKind.PC_VOL:
                        case FaderKind.EXT_VOL:
                            return 10;
                    }
                    // Fader kinds not handled for inputs break out to the shared return of 0.
                    break;
                case ChKind.MonoOutput:
                case ChKind.RecOutput:
                    switch (nFaderKind)
                    {
                        case FaderKind.RECOUT_VOL:
                            return M_ZM_VOLUME_MAX;
                        case FaderKind.PC_VOL:
                        case FaderKind.EXT_VOL:
                            return M_MO_OUTPUT + M_ST_RECOUT;
                    }
                    break;
            }
            return 0;
        }

        /// <summary>
        /// ZM形式からZMボタン数を取得する静的関数。
        /// </summary>
        /// <param name="nZMType">ZM形式</param>
        /// <returns>ZMボタン数</returns>
        public static int GetZMButtonNum(ZMType nZMType)
        {
            // ZM9011 and ZM9014 have 4 buttons and ZM9013 has 8. Any other model, ZM9012 included,
            // gets 0.
            switch (nZMType)
            {
                case ZMType.ZM9011:
                case ZMType.ZM9014:
                    return 4;
                case ZMType.ZM9013:
                    return 8;
            }
            return 0;
        }

        /// <summary>
        /// ZM形式にZMボリュームがあるか判定する静的関数。
        /// </summary>
        /// <param name="nZMType">ZM形式</param>
        /// <returns>ZM9013(ZMボリュームなし)ならfalse</returns>
        public static bool DoesZMVolumeHave(ZMType nZMType)
        {
            // Only ZM9012 and ZM9014 report a volume. ZM9013 and every model without a case,
            // ZM9011 included, reach default and return false.
            switch (nZMType)
            {
                case ZMType.ZM9012:
                case ZMType.ZM9014:
                    return true;
                case ZMType.ZM9013:
                default:
                    return false;
            }
        }

        /// <summary>
        /// チャンネル種別から、レベルエリアを取得する静的関数。
        /// </summary>
        /// <param name="nChKind">チャンネル種別</param>
        /// <returns>レベルエリア</returns>
        public static LevelArea GetRelationLevelArea(ChKind nChKind)
        {
            // Matrix has no level area of its own, so Matrix and any kind without a case fall back
            // to LevelArea.MonoInput. The result alone doesn't distinguish that fallback from a
            // real MonoInput.
            switch (nChKind)
            {
                case ChKind.MonoInput:
                    return LevelArea.MonoInput;
                case ChKind.StereoInput:
                    return LevelArea.StereoInput;
                case ChKind.MonoOutput:
                    return LevelArea.MonoOutput;
                case ChKind.RecOutput:
                    return LevelArea.RecOutput;
            }
            return LevelArea.MonoInput;
        }

        /// <summary>
        /// BoxTypeからドラッグ＆ドロップ用のデータフォーマットを取得する静的関数。
        /// </summary>
        /// <param name="nType">ボックス種別</param>
        /// <returns>データフォーマット</returns>
        public static string GetBoxDataFormats(BoxType nType)
        {
            // Chooses the data class for the box type. The ten types handled are the same ten that
            // DataParamBoxTypeEnumeration yields.
            string sDataFormats = string.Empty;
            switch (nType)
            {
                case BoxType.GAIN:
                    sDataFormats = typeof(GainDataObj).FullName;
                    break;
                case BoxType.TRIM:
                    sDataFormats = typeof(TrimDataObj).FullName;
                    break;
                case BoxType.FADER:
                    sDataFormats = typeof(FaderDataObj).FullName;
                    break;
                case BoxType.TONE:
                    sDataFormats = typeof(ToneChnlDataObj).FullName;
                    break;
                case BoxType.FBS:
                    sDataFormats = typeof(FBSChnlDataObj).FullName;
                    break;
                case BoxType.AUTOMUTE:
                    sDataFormats = typeof(AutoMuteDataObj).FullName;
                    break;
                case BoxType.MATRIX:
                    sDataFormats = typeof(MatrixDataObj).FullName;
                    break;
                case BoxType.PEQ:
                    sDataFormats = typeof(PEQChnlDataObj).FullName;
                    break;
                case BoxType.ARC:
                    sDataFormats = typeof(ARCDataObj).FullName;
                    break;
                case BoxType.ATT:
                    sDataFormats = typeof(ATTDataObj).FullName;
                    break;
            }

            // FileVersion is appended in decimal, so with the default 7 the GAIN format name ends
            // in "GainDataObj7". A format name built under another FileVersion never equals this
            // one. NONE and types without a case return the empty string.
            if (sDataFormats != string.Empty)
            {
                return sDataFormats + FileVersion;
            }

            return string.Empty;
        }

        /// <summary>
        /// BoxNoからBoxType（ギミック種別）を取得する。
        /// </summary>
        /// <param name="nBoxNo">ボックス番号</param>
        /// <returns>ギミック種別</returns>
        public static BoxType GetRelatedBoxType(BOXNO nBoxNo)
        {
            // BT_NOUSE and numbers without a case map to NONE. All nine volume-style box numbers
            // share FADER, and BT_RECOUT_ASSIGN shares MATRIX with both matrix boxes, so several
            // box numbers share one data class and one drag format.
            switch (nBoxNo)
            {
                case BOXNO.BT_NOUSE:
                    return BoxType.NONE;
                case BOXNO.BT_GAIN:
                    return BoxType.GAIN;
                case BOXNO.BT_IN_FADER:
                case BOXNO.BT_IN_PCVOL:
                case BOXNO.BT_IN_EXTVOL:
                case BOXNO.BT_OUT_FADER:
                case BOXNO.BT_OUT_PCVOL:
                case BOXNO.BT_OUT_EXTVOL:
                case BOXNO.BT_RECOUT_FRONTVOL:
                case BOXNO.BT_RECOUT_PCVOL:
                case BOXNO.BT_RECOUT_EXTVOL:
                    return BoxType.FADER;
                case BOXNO.BT_TRIM:
                    return BoxType.TRIM;
                case BOXNO.BT_TONE:
                    return BoxType.TONE;
                case BOXNO.BT_FBS:
                    return BoxType.FBS;
                case BOXNO.BT_MATRIX_MONO:
                case BOXNO.BT_MATRIX_ST:
                case BOXNO.BT_RECOUT_ASSIGN:
                    return BoxType.MATRIX;
                case BOXNO.BT_AUTOMUTE_MONO:
                case BOXNO.BT_AUTOMUTE_ST:
                    return BoxType.AUTOMUTE;
                case BOXNO.BT_PEQ:
                    return BoxType.PEQ;
                case BOXNO.BT_ARC:
                    return BoxType.ARC;
                case BOXNO.BT_ATT:
                    return BoxType.ATT;
            }
            return BoxType.NONE;
        }

        /// <summary>
        /// 数値ベースでファームバージョンを変換する静的関数。
        /// </summary>
        /// <param name="sVersion">変換元文字列</param>
        /// <returns>変換後数値</returns>
        private static uint VersionConv(string sVersion)
        {
            // Empty parts are dropped, so "2..4" reads the same as "2.4".
            string[] sVersionData = sVersion.Split(new char[] { '.' },
                StringSplitOptions.RemoveEmptyEntries);

            uint unVersion = 0;
            for (int byteCounter = 0; byteCounter < 4; byteCounter++)
            {
                if (byteCounter < sVersionData.Length)
                {
                    // ファームウェアバージョンの下位8ビットにバージョン文字列を変換した数を入れてそれをシフト
                    unVersion |= Convert.ToUInt32(sVersionData[byteCounter]) << (8 * (4 - (byteCounter + 1)));
                }
            }

            return unVersion;
        }

        /// <summary>
        /// ファームバージョンから編集ファイルのバージョンを取得する静的関数。
        /// </summary>
        /// <param name="unFirmVersion">ファームバージョン</param>
        /// <returns>編集ファイルのバージョン</returns>
        public static uint GetSupportedFileVersion(uint unFirmVersion)
        {
            // The result starts as the current FileVersion, which is what firmware at or above the
            // private constant 0x02040000 receives. The checks run in ascending order, so the
            // first bound the firmware falls under decides the result.
            uint unRetVersion = DataConst.FileVersion;

            // Firmware up to and including 0x01000012 maps to file version 1. This bound is
            // inclusive, while every later bound is exclusive.
            if (unFirmVersion <= 0x01000012)
            {
                unRetVersion = 1;
            }
            else if (unFirmVersion < 0x02000000)
            {
                // Firmware from 0x01000013 up to, but not including, 0x02000000 gives 2.
                unRetVersion = 2;
            }
            else if (unFirmVersion < 0x02010000)
            {
                // Each of these branches covers one 0x00010000-wide step: from 0x02000000 to below
                // 0x02010000 gives 3, and the next two steps give 4 and 5.
                unRetVersion = 3;
            }
            else if (unFirmVersion < 0x02020000)
            {
                unRetVersion = 4;
            }
            else if (unFirmVersion < 0x02030000)
            {
                unRetVersion = 5;
            }
            else if (unFirmVersion < DataConst.g_nSupportedVersionOfM864D)
            {
                // Firmware from 0x02030000 to below the private constant 0x02040000 gives 6, so
                // 0x02030005 → 6. The bound is the constant, not SupportedVersionOfM864D, so a
                // FIRMVERSION profile entry does not move it.
                unRetVersion = 6;
            }
            // Firmware 0x02040000 or 0x02050000 returns FileVersion, which is 7 unless the profile
            // overrides it.
            return unRetVersion;
        }
    }
}
