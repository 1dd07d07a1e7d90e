/*
 * Provides lazy sequences for loops over channels, memories, ZM IDs, enum members and parameter
 * numbers, as the second part of DataConst. Count-based sequences take their limits from DataConst
 * constants or from GetMaxChannel. Changing a constant or a GetMaxChannel case therefore changes
 * how many items every loop built on these sequences visits. Each method is an iterator: its body
 * runs only when the result is enumerated, and runs again on each new enumeration.
 */
using System.Collections.Generic;
namespace MELDARIA.M864D.Data
{
    // 列挙型や定数値から、ループ処理で使用できるようにEnumuratorを生成する
    public partial class DataConst
    {
        /// <summary>
        /// 指定数分の列挙子を取得する静的関数。
        /// </summary>
        /// <param name="nNo">列挙する数</param>
        /// <returns>列挙子(1から指定数分)</returns>
        public static IEnumerable<int> NoEnumeration(int nNo)
        {
            // Yields 1 through nNo. Zero or a negative nNo yields nothing.
            for (int nNumber = 1; nNumber <= nNo; nNumber++)
            {
                yield return nNumber;
            }
            yield break;
        }

        /// <summary>
        /// 指定チャンネル種別分の列挙子を取得する静的関数。0起算
        /// </summary>
        /// <param name="nChKind">チャンネル種別</param>
        /// <returns>列挙子(0から指定数分)</returns>
        public static IEnumerable<int> MaxChannelEnumeration(ChKind nChKind)
        {
            // Counts from 0: MonoInput yields 0–7, StereoInput 0–1, Matrix only 0. GetMaxChannel
            // is called again on every loop test, but for a given kind it always returns the same
            // constant.
            for (int nIndex = 0; nIndex < GetMaxChannel(nChKind); nIndex++)
            {
                yield return nIndex;
            }
            yield break;
        }

        /// <summary>
        /// 指定レベルエリア分の列挙子を取得する静的関数。0起算
        /// </summary>
        /// <param name="levelArea">レベルエリア</param>
        /// <returns>列挙子(0から指定数分)</returns>
        public static IEnumerable<int> MaxChannelEnumeration(LevelArea levelArea)
        {
            // Stereo input yields 0–3 here, not the 0–1 of the ChKind overload. Areas without a
            // case yield nothing.
            for (int nIndex = 0; nIndex < GetMaxChannel(levelArea); nIndex++)
            {
                yield return nIndex;
            }
            yield break;
        }

        /// <summary>
        /// 指定チャンネル種別分の列挙子を取得する静的関数。1起算
        /// </summary>
        /// <param name="nChKind">チャンネル種別</param>
        /// <returns>列挙子(1から指定数分)</returns>
        public static IEnumerable<int> MaxChNoEnumeration(ChKind nChKind)
        {
            // The counterpart of the ChKind version that counts from 1, so MonoOutput yields 1–4
            // and RecOutput 1–2.
            for (int nNumber = 1; nNumber <= GetMaxChannel(nChKind); nNumber++)
            {
                yield return nNumber;
            }
            yield break;
        }

        /// <summary>
        /// メモリの列挙子を取得する静的関数。
        /// </summary>
        /// <returns>列挙子(1から指定数分)</returns>
        public static IEnumerable<int> MemoryNoEnumeration()
        {
            // Memory numbers 1–16, from M_MAXMEMORY.
            for (int nNumber = 1; nNumber <= M_MAXMEMORY; nNumber++)
            {
                yield return nNumber;
            }
            yield break;
        }

        /// <summary>
        /// 静的コマンドファイルの列挙子を取得する静的関数。
        /// </summary>
        /// <returns>列挙子(1から指定数分)</returns>
        public static IEnumerable<int> StaticNoEnumeration()
        {
            // Static command file numbers 1–8, from M_STATIC_FILENUM.
            for (int nNumber = 1; nNumber <= M_STATIC_FILENUM; nNumber++)
            {
                yield return nNumber;
            }
            yield break;
        }

        /// <summary>
        /// ZM搬ID番号の列挙子を取得する静的関数。
        /// </summary>
        /// <returns>列挙子(1から指定数分)</returns>
        public static IEnumerable<int> ZMIDNoEnumeration()
        {
            // ZM IDs 1 through M_ZM_TOTAL (8 + 8 = 16). ZMAllRecognizeStatusObj creates one status
            // object per value in this order, so its list index is the ID minus one.
            for (int nNumber = 1; nNumber <= M_ZM_TOTAL; nNumber++)
            {
                yield return nNumber;
            }
            yield break;
        }

        /// <summary>
        /// ZM型ボタンID番号の列挙子を取得する静的関数。
        /// </summary>
        /// <returns>列挙子(1から指定数分)</returns>
        public static IEnumerable<int> ZMFuncNoEnumeration()
        {
            // Numbers 1–9, from M_ZM_FUNC.
            for (int nNumber = 1; nNumber <= M_ZM_FUNC; nNumber++)
            {
                yield return nNumber;
            }
            yield break;
        }

        /// <summary>
        /// ZM-VOLUME搬LED-ID番号の列挙子を取得する静的関数。
        /// </summary>
        /// <returns>列挙子(9から15まで)</returns>
        public static IEnumerable<int> ZMVolumeLEDNoEnumeration()
        {
            // Starts at 9 and stops at M_ZM_TOTAL − 1 = 15, giving 7 numbers, the same count as
            // M_ZM_VOLUME_LEDCOUNT.
            for (int nNumber = 9; nNumber <= M_ZM_TOTAL - 1; nNumber++)
            {
                yield return nNumber;
            }
            yield break;
        }

        /// <summary>
        /// ZM-LED-ID番号の列挙子を取得する静的関数。
        /// </summary>
        /// <returns>列挙子(1から指定数分)</returns>
        public static IEnumerable<int> ZMLEDNoEnumeration()
        {
            // The upper bound is M_ZM_TOTAL − 1, so this yields 1–15 and never 16, unlike
            // ZMIDNoEnumeration.
            for (int nNumber = 1; nNumber <= M_ZM_TOTAL - 1; nNumber++)
            {
                yield return nNumber;
            }
            yield break;
        }

        /// <summary>
        /// ZMボタンID番号の列挙子を取得する静的関数。
        /// </summary>
        /// <returns>列挙子(1から指定数分)</returns>
        public static IEnumerable<int> ZMBtnNoEnumeration()
        {
            // Numbers 1–8, from M_ZM_BUTTON_MAX.
            for (int nNumber = 1; nNumber <= M_ZM_BUTTON_MAX; nNumber++)
            {
                yield return nNumber;
            }
            yield break;
        }

        /// <summary>
        /// 指定長さ分の列挙子を取得する静的関数。0起算
        /// </summary>
        /// <param name="nMaxItemCount">指定数</param>
        /// <returns>列挙子(0から指定数分)</returns>
        public static IEnumerable<int> ItemIndexEnumeration(int nMaxItemCount)
        {
            // Yields 0 to nMaxItemCount − 1. Zero or a negative count yields nothing.
            for (int nIndex = 0; nIndex < nMaxItemCount; nIndex++)
            {
                yield return nIndex;
            }
            yield break;
        }

        /// <summary>
        /// チャンネル種別の列挙子を取得する静的関数。
        /// </summary>
        /// <returns>列挙子</returns>
        public static IEnumerable<ChKind> ChKindEnumeration()
        {
            // Yields all five channel kinds in a fixed order. Unlike FlowChKindEnumeration, this
            // list includes Matrix.
            yield return ChKind.MonoInput;
            yield return ChKind.StereoInput;
            yield return ChKind.Matrix;
            yield return ChKind.MonoOutput;
            yield return ChKind.RecOutput;
            yield break;
        }

        /// <summary>
        /// ブロック図表示チャンネル種別の列挙子を取得する静的関数。
        /// </summary>
        /// <returns>列挙子</returns>
        public static IEnumerable<ChKind> FlowChKindEnumeration()
        {
            // Same order as ChKindEnumeration, with Matrix left out.
            yield return ChKind.MonoInput;
            yield return ChKind.StereoInput;
            yield return ChKind.MonoOutput;
            yield return ChKind.RecOutput;
            yield break;
        }

        /// <summary>
        /// 入力系チャンネル種別の列挙子を取得する静的関数。
        /// </summary>
        /// <returns>列挙子</returns>
        public static IEnumerable<ChKind> InputChKindEnumeration()
        {
            // These are the two kinds for which IsInputChKind returns true.
            yield return ChKind.MonoInput;
            yield return ChKind.StereoInput;
            yield break;
        }

        /// <summary>
        /// 出力系チャンネル種別の列挙子を取得する静的関数。
        /// </summary>
        /// <returns>列挙子</returns>
        public static IEnumerable<ChKind> OutputChKindEnumeration()
        {
            // Matrix belongs to neither the input list nor this output list.
            yield return ChKind.MonoOutput;
            yield return ChKind.RecOutput;
            yield break;
        }

        /// <summary>
        /// バスの列挙子を取得する静的関数。
        /// </summary>
        /// <returns>列挙子</returns>
        public static IEnumerable<BusKind> BusKindEnumeration()
        {
            // Four buses. The stereo list below takes only the first two.
            yield return BusKind.Bus1;
            yield return BusKind.Bus2;
            yield return BusKind.Bus3;
            yield return BusKind.Bus4;
            yield break;
        }

        /// <summary>
        /// ステレオバスの列挙子を取得する静的関数。
        /// </summary>
        /// <returns>列挙子</returns>
        public static IEnumerable<BusKind> StereoBusKindEnumeration()
        {
            yield return BusKind.Bus1;
            yield return BusKind.Bus2;
            yield break;
        }

        /// <summary>
        /// ステレオ出力チャンネル番号の列挙子を取得する静的関数。
        /// </summary>
        /// <returns>列挙子</returns>
        public static IEnumerable<StereoChNo> StereoChNoEnumeration()
        {
            // Left and right of each of the two stereo channels, with L before R.
            yield return StereoChNo.ST1_L;
            yield return StereoChNo.ST1_R;
            yield return StereoChNo.ST2_L;
            yield return StereoChNo.ST2_R;
            yield break;
        }

        /// <summary>
        /// LINE-IN入力元を指す列挙子を取得する静的関数。
        /// </summary>
        /// <returns>列挙子</returns>
        public static IEnumerable<LineInSource> LineInSourceEnumeration()
        {
            // Three sources, the same count as M_ST_LINESRC.
            yield return LineInSource.A;
            yield return LineInSource.B;
            yield return LineInSource.C;
            yield break;
        }

        /// <summary>
        /// フェーダー種別の列挙子を取得する静的関数。
        /// </summary>
        /// <returns>列挙子</returns>
        public static IEnumerable<FaderKind> FaderKindEnumeration()
        {
            // Four fader kinds. GetFaderMaxGroupingNo returns 0 for FADER on every channel kind.
            yield return FaderKind.FADER;
            yield return FaderKind.RECOUT_VOL;
            yield return FaderKind.PC_VOL;
            yield return FaderKind.EXT_VOL;
            yield break;
        }

        /// <summary>
        /// データパラメタのBoxType種別の列挙子を取得する静的関数。
        /// </summary>
        /// <returns>列挙子</returns>
        public static IEnumerable<BoxType> DataParamBoxTypeEnumeration()
        {
            // The ten box types that GetBoxDataFormats maps to a data class. NONE is left out.
            yield return BoxType.GAIN;
            yield return BoxType.TRIM;
            yield return BoxType.FADER;
            yield return BoxType.TONE;
            yield return BoxType.FBS;
            yield return BoxType.AUTOMUTE;
            yield return BoxType.MATRIX;
            yield return BoxType.PEQ;
            yield return BoxType.ARC;
            yield return BoxType.ATT;
            yield break;
        }

        /// <summary>
        /// BOXNOの列挙子を取得する静的関数。
        /// </summary>
        /// <returns>列挙子</returns>
        public static IEnumerable<BOXNO> BOXNOEnumeration()
        {
            // All 21 box numbers that GetRelatedBoxType maps to a type other than NONE. BT_NOUSE
            // is left out.
            yield return BOXNO.BT_GAIN;
            yield return BOXNO.BT_IN_FADER;
            yield return BOXNO.BT_IN_PCVOL;
            yield return BOXNO.BT_IN_EXTVOL;
            yield return BOXNO.BT_TRIM;
            yield return BOXNO.BT_TONE;
            yield return BOXNO.BT_FBS;
            yield return BOXNO.BT_MATRIX_MONO;
            yield return BOXNO.BT_MATRIX_ST;
            yield return BOXNO.BT_AUTOMUTE_MONO;
            yield return BOXNO.BT_AUTOMUTE_ST;
            yield return BOXNO.BT_PEQ;
            yield return BOXNO.BT_ARC;
            yield return BOXNO.BT_OUT_FADER;
            yield return BOXNO.BT_OUT_PCVOL;
            yield return BOXNO.BT_OUT_EXTVOL;
            yield return BOXNO.BT_RECOUT_ASSIGN;
            yield return BOXNO.BT_RECOUT_FRONTVOL;
            yield return BOXNO.BT_RECOUT_PCVOL;
            yield return BOXNO.BT_RECOUT_EXTVOL;
            yield return BOXNO.BT_ATT;
            yield break;
        }

        /// <summary>
        /// チェンジセーフ層指定の列挙子を取得する静的関数。
        /// </summary>
        /// <returns>列挙子</returns>
        public static IEnumerable<ChangeSafeLayer> ChangeSafeLayerEnumeration()
        {
            // Layers 1–4 in ascending order.
            yield return ChangeSafeLayer.Layer1;
            yield return ChangeSafeLayer.Layer2;
            yield return ChangeSafeLayer.Layer3;
            yield return ChangeSafeLayer.Layer4;
            yield break;
        }

        /// <summary>
        /// チェンジセーフセット切替指定の列挙子を取得する静的関数。
        /// </summary>
        /// <returns>列挙子</returns>
        public static IEnumerable<ChangeSafeSet> ChangeSafeSetEnumeration()
        {
            // Sets 1–5 in ascending order.
            yield return ChangeSafeSet.Set1;
            yield return ChangeSafeSet.Set2;
            yield return ChangeSafeSet.Set3;
            yield return ChangeSafeSet.Set4;
            yield return ChangeSafeSet.Set5;
            yield break;
        }

        /// <summary>
        /// セキュリティ対象処理の列挙子を取得する静的関数。
        /// </summary>
        /// <returns>列挙子</returns>
        public static IEnumerable<SecurityTarget> SecurityTargetEnumeration()
        {
            yield return SecurityTarget.Grouping;
            yield return SecurityTarget.Store;
            yield return SecurityTarget.Config;
            yield return SecurityTarget.ChangeSafe;
            yield break;
        }

        /// <summary>
        /// 拡張コマンドパラメータ番号の列挙子を取得する静的関数。
        /// </summary>
        /// <param name="nTargetNo">ターゲット番号</param>
        /// <returns>列挙子(1から指定数分)</returns>
        public static IEnumerable<int> ExtCmdParamNoEnumeration(int nTargetNo)
        {
            // Only target numbers 1–6 are accepted; any other number yields nothing. Each target
            // gets a block of M_EXTCMDPARAM_DATASIZE_USE = 20 numbers starting at 1 + 20 × (target
            // − 1). Target 1 gives 1–20 and target 3 gives 41–60. Target 6 ends at 120, equal to
            // M_EXTCMD_PARAMNUM.
            if ((1 <= nTargetNo) && (nTargetNo <= 6))
            {
                int nNumberBegin = 1 + M_EXTCMDPARAM_DATASIZE_USE * (nTargetNo - 1);
                int nNumberEnd = nNumberBegin + M_EXTCMDPARAM_DATASIZE_USE;
                // nNumberEnd is exclusive, so each block holds exactly 20 numbers and neighbouring
                // blocks don't overlap.
                for (int nNumber = nNumberBegin; nNumber < nNumberEnd; nNumber++)
                {
                    yield return nNumber;
                }
            }
            yield break;
        }
    }
}
