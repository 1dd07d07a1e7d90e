/*
 * Caches one LineSourceInfo per pair of ST1 flag and LineInSource value. The static constructor
 * builds an entry for every source listed by DataConst.LineInSourceEnumeration. The class also
 * converts between those pairs and TARGET numbers. TARGET values are read as six consecutive
 * entries from TARGET.LINE1: the first three are ST1 sources 0–2 and the next three are non-ST1
 * sources 0–2. Lookups with no cached pair return null.
 */
using System;
using System.Collections.Generic;

namespace MELDARIA.M864D.Data
{
    /// <summary>
    /// LineSourceInfoのインスタンスを管理するクラス
    /// </summary>
    [Serializable]
    public sealed class LineSourceInfo
    {
        /// <summary>
        /// LineSourceInfoのインスタンスを管理する辞書型インスタンス
        /// Key1：LineSourceInfoの情報整数値(ST1フラグ<<16 | LineInSource)
        /// Value：LineSourceInfoのインスタンス
        /// </summary>
        private static readonly Dictionary<int, LineSourceInfo> dicLineSrcInfo = new Dictionary<int, LineSourceInfo>();

        /// <summary>
        /// 辞書にインスタンスをセットするラムダ式
        /// </summary>
        private static Action<Boolean> fi = (bST1) =>
        {
            int nTempHashKey;
            foreach (LineInSource nSource in DataConst.LineInSourceEnumeration())
            {
                // The flag goes to bit 16 and the source to the low bits, so ST1 with source 2
                // gives 0x10002; GetLineSourceInfo packs the key the same way.
                nTempHashKey = Convert.ToInt32(bST1) << 16 | Convert.ToInt32(nSource);
                dicLineSrcInfo[nTempHashKey] = new LineSourceInfo(bST1, nSource);
            }
        };

        /// <summary>
        /// 静的コンストラクタ
        /// </summary>
        static LineSourceInfo()
        {
            // Both flag values are registered, with one entry per source for each.
            fi(true);
            fi(false);
        }

        /// <summary>
        /// プライベートコンストラクタ
        /// </summary>
        /// <param name="bST1">ST1フラグ</param>
        /// <param name="nSource">LineInSource</param>
        private LineSourceInfo(Boolean bST1, LineInSource nSource)
        {
            this.IsST1 = bST1;
            this.Source = nSource;
        }

        /// <summary>
        /// ST1フラグ
        /// </summary>
        public Boolean IsST1 { get; private set; }

        /// <summary>
        /// LineInSource
        /// </summary>
        public LineInSource Source { get; private set; }

        /// <summary>
        /// 当クラスのインスタンスを引数から取得するメソッド
        /// </summary>
        /// <param name="bST1">ST1フラグ</param>
        /// <param name="nSource">LineInSource</param>
        /// <returns>LineSourceInfoのインスタンス</returns>
        public static LineSourceInfo GetLineSourceInfo(Boolean bST1, LineInSource nSource)
        {
            int nHashKey = Convert.ToInt32(bST1) << 16 | Convert.ToInt32(nSource);
            if (!dicLineSrcInfo.ContainsKey(nHashKey))
                return null;

            return dicLineSrcInfo[nHashKey];
        }

        /// <summary>
        /// 当クラスのインスタンスを引数から取得するメソッド
        /// </summary>
        /// <param name="nTARGET">TARGEの整数値</param>
        /// <returns>LineSourceInfoのインスタンス</returns>
        public static LineSourceInfo GetLineSourceInfo(int nTARGET)
        {
            // For example, LINE1 + 4 becomes 4; that is not below 3, so ST1 is false, and 4 − 3 =
            // 1 gives source 1.
            nTARGET -= (int)TARGET.LINE1;
            Boolean bST1 = true;
            if (nTARGET < 3)
                bST1 = true;
            else
            {
                bST1 = false;
                nTARGET -= 3;
            }

            // The modulo folds larger offsets back into 0–2, while an offset below LINE1 keeps a
            // negative remainder.
            LineInSource nSource = (LineInSource)(nTARGET % 3);

            return LineSourceInfo.GetLineSourceInfo(bST1, nSource);
        }

        /// <summary>
        /// TARGETの整数値を引数から取得する
        /// </summary>
        /// <param name="nInfo">LineSourceInfoのインスタンス</param>
        /// <returns>TARGETの整数値</returns>
        public static int GetTARGET(LineSourceInfo nInfo)
        {
            // Inverse of GetLineSourceInfo(int): non-ST1 with source 1 gives LINE1 + 4. A null
            // nInfo throws NullReferenceException.
            int nTarget = (int)TARGET.LINE1;
            if (!nInfo.IsST1)
                nTarget += 3;

            nTarget += (int)nInfo.Source;

            return nTarget;
        }

        /// <summary>
        /// LineSourceInfoのインスタンスを返すイテレーター
        /// </summary>
        /// <returns></returns>
        public static IEnumerable<LineSourceInfo> LineSourceInfoEnumeration()
        {
            foreach (LineSourceInfo nInfo in dicLineSrcInfo.Values)
            {
                yield return nInfo;
            }
        }
    }
}
