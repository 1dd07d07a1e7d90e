/*
 * Keeps a fixed table of the valid CHAREA, PARAMETER and BOXNO combinations, with one shared
 * instance per combination, filled once by the static constructor through the ff helper.
 * GetDataAddressInfo packs the three values into the same integer key that ff uses and returns the
 * stored instance. When the combination is not registered it returns the shared ciNoAssign
 * instance (CHAREA.NONE, PARAMETER.GAIN, BOXNO.BT_NOUSE), so callers never receive null.
 * DataAddressInfoEnumeration lists only the registered entries and never the fallback.
 */
using System;
using System.Collections.Generic;

namespace MELDARIA.M864D.Data
{
    /// <summary>
    /// DB値のアドレス取得用のクラス
    /// </summary>
    public class DataAddressInfo
    {
        /// <summary>
        /// CHAREA、PARAMETER、BOXNOが全て未設定の状態を表すクラス
        /// </summary>
        private static readonly DataAddressInfo ciNoAssign = new DataAddressInfo(CHAREA.NONE, PARAMETER.GAIN, BOXNO.BT_NOUSE);

        /// <summary>
        /// CHAREA、PARAMETER、BOXNOの組み合わせから検索する、辞書型インスタンス
        /// </summary>
        private static readonly Dictionary<int, DataAddressInfo> dicDataAddressInfo = new Dictionary<int, DataAddressInfo>();

        /// <summary>
        /// DataAddressInfoクラスインスタンスを、CHAREA、PARAMETER、BOXNOと紐づける
        /// </summary>
        private static Action<CHAREA, PARAMETER, BOXNO> ff = (nCHAREA, nPARAMETER, nBOXNO) =>
            {
                // CHAREA takes bits 24 and up, PARAMETER bits 16–23 and BOXNO the low 16 bits; for
                // example, 2, 3 and 5 give 0x02030005. A PARAMETER above 255 or a BOXNO above
                // 65535 would overlap the next field. The indexer overwrites, so registering the
                // same combination twice keeps one entry.
                int nHashKey = Convert.ToInt32(nCHAREA) << 24 | Convert.ToInt32(nPARAMETER) << 16 | Convert.ToInt32(nBOXNO);
                dicDataAddressInfo[nHashKey] = new DataAddressInfo(nCHAREA, nPARAMETER, nBOXNO);
            };

        // ===============================================================================
        // コンストラクタ宣言
        // ===============================================================================
        /// <summary>
        /// CHAREA、PARAMETER、BOXNOから自身を生成するコンストラクタ
        /// </summary>
        /// <param name="nCHAREA">CHAREAの値</param>
        /// <param name="nPARAMETER">PARAMETERの値</param>
        /// <param name="nBOXNO">BOXNOの値</param>
        private DataAddressInfo(CHAREA nCHAREA, PARAMETER nPARAMETER, BOXNO nBOXNO)
        {
            // Private, so instances exist only as table entries and as the fallback.
            this.CHAREA = nCHAREA;
            this.PARAMETER = nPARAMETER;
            this.BOXNO = nBOXNO;
        }

        // ===============================================================================
        // 静的メソッド宣言
        // ===============================================================================
        /// <summary>
        /// 静的コンストラクタ
        /// </summary>
        static DataAddressInfo()
        {
            // The static field initializers, including the dictionary and ff, run in textual order
            // before this body, so ff is ready here. The same BOXNO may appear under several areas
            // or parameters, such as BT_ATT for OUTPUT and RECOUT, or BT_ARC with both ARCFILTER
            // and ARCMODE; each combination is its own key.
            ff(CHAREA.MONO_INPUT, PARAMETER.GAIN, BOXNO.BT_GAIN);
            ff(CHAREA.MONO_INPUT, PARAMETER.VOLUME, BOXNO.BT_IN_FADER);
            ff(CHAREA.MONO_INPUT, PARAMETER.VOLUME, BOXNO.BT_IN_PCVOL);
            ff(CHAREA.MONO_INPUT, PARAMETER.VOLUME, BOXNO.BT_IN_EXTVOL);
            ff(CHAREA.ST_INPUT, PARAMETER.TRIM, BOXNO.BT_TRIM);
            ff(CHAREA.ST_INPUT, PARAMETER.VOLUME, BOXNO.BT_IN_FADER);
            ff(CHAREA.ST_INPUT, PARAMETER.VOLUME, BOXNO.BT_IN_PCVOL);
            ff(CHAREA.ST_INPUT, PARAMETER.VOLUME, BOXNO.BT_IN_EXTVOL);
            ff(CHAREA.MONO_INPUT, PARAMETER.FILTER, BOXNO.BT_TONE);
            ff(CHAREA.ST_INPUT, PARAMETER.FILTER, BOXNO.BT_TONE);
            ff(CHAREA.MONO_INPUT, PARAMETER.FBS, BOXNO.BT_FBS);
            ff(CHAREA.OUTPUT, PARAMETER.FILTER, BOXNO.BT_PEQ);
            ff(CHAREA.MO_MATRIX_AUTOMUTE, PARAMETER.MATRIXMONO, BOXNO.BT_MATRIX_MONO);
            ff(CHAREA.MO_MATRIX_AUTOMUTE, PARAMETER.AUTOMUTEMONO, BOXNO.BT_AUTOMUTE_MONO);
            ff(CHAREA.ST_MATRIX_AUTOMUTE, PARAMETER.MATRIXST, BOXNO.BT_MATRIX_ST);
            ff(CHAREA.ST_MATRIX_AUTOMUTE, PARAMETER.AUTOMUTEST, BOXNO.BT_AUTOMUTE_ST);
            ff(CHAREA.RECOUT, PARAMETER.RECOUTASSIGN, BOXNO.BT_RECOUT_ASSIGN);
            ff(CHAREA.OUTPUT, PARAMETER.VOLUME, BOXNO.BT_OUT_FADER);
            ff(CHAREA.OUTPUT, PARAMETER.VOLUME, BOXNO.BT_OUT_PCVOL);
            ff(CHAREA.OUTPUT, PARAMETER.VOLUME, BOXNO.BT_OUT_EXTVOL);
            ff(CHAREA.OUTPUT, PARAMETER.ATT, BOXNO.BT_ATT);
            ff(CHAREA.RECOUT, PARAMETER.VOLUME, BOXNO.BT_RECOUT_FRONTVOL);
            ff(CHAREA.RECOUT, PARAMETER.VOLUME, BOXNO.BT_RECOUT_PCVOL);
            ff(CHAREA.RECOUT, PARAMETER.VOLUME, BOXNO.BT_RECOUT_EXTVOL);
            ff(CHAREA.RECOUT, PARAMETER.ATT, BOXNO.BT_ATT);
            ff(CHAREA.OUTPUT, PARAMETER.ARCFILTER, BOXNO.BT_ARC);
            ff(CHAREA.OUTPUT, PARAMETER.ARCMODE, BOXNO.BT_ARC);
        }

        // ===============================================================================
        // 公開プロパティ宣言
        // ===============================================================================
        /// <summary>
        /// CHAREA
        /// </summary>
        public CHAREA CHAREA { get; private set; }

        /// <summary>
        /// PARAMETER
        /// </summary>
        public PARAMETER PARAMETER { get; private set; }

        /// <summary>
        /// BOXNO
        /// </summary>
        public BOXNO BOXNO { get; private set; }

        // ===============================================================================
        // 公開メソッド宣言
        // ===============================================================================
        /// <summary>
        /// CHAREA、PARAMETER、BOXNOから、DataAddressInfoクラスのインスタンスを取得するメソッド
        /// </summary>
        /// <param name="nCHAREA">CHAREA</param>
        /// <param name="nPARAMETER">PARAMETER</param>
        /// <param name="nBOXNO">BOXNO</param>
        /// <returns>DataAddressInfoクラスのインスタンス</returns>
        public static DataAddressInfo GetDataAddressInfo(CHAREA nCHAREA, PARAMETER nPARAMETER, BOXNO nBOXNO)
        {
            // Must pack the key exactly as ff does, or registered combinations would not be found.
            int nHashKey = Convert.ToInt32(nCHAREA) << 24 | Convert.ToInt32(nPARAMETER) << 16 | Convert.ToInt32(nBOXNO);
            if (!dicDataAddressInfo.ContainsKey(nHashKey))
            {
                // Unregistered combinations get the fallback, whose CHAREA is NONE, instead of
                // null.
                return ciNoAssign;
            }

            return dicDataAddressInfo[nHashKey];
        }

        /// <summary>
        /// DataAddressInfoクラスのインスタンスを返すイテレーター
        /// </summary>
        /// <returns></returns>
        public static IEnumerable<DataAddressInfo> DataAddressInfoEnumeration()
        {
            // Yields the dictionary values lazily; Dictionary does not document its enumeration
            // order, so callers should not rely on registration order.
            foreach (DataAddressInfo nInfo in dicDataAddressInfo.Values)
            {
                yield return nInfo;
            }
        }
    }
}
