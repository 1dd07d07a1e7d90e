/*
 * Maps between positions 0 to 240 and a fixed ascending table of 241 LCF frequencies from 20 to
 * 20000, which the static constructor builds once. ToFreq turns a position into a frequency and
 * ToPos does the reverse; both clamp out-of-range input to the table ends.
 */
using System;
using System.Net.Sockets;
using System.Windows;
using System.Windows.Threading;
using System.Windows.Controls;

using MELDARIA.WPFHelper;


namespace MELDARIA.M864D.Data
{
    /// <summary>
    /// LCF周波数マップクラスです。
    /// </summary>
    public class LCFFrequencyPositionTable
    {

        /// <summary>
        /// Must equal the length of the array CreateTable builds: 24 rows of ten plus one, 241 in
        /// all. Both lookups index up to TABLE_SIZE - 1.
        /// </summary>
        private static readonly int TABLE_SIZE;
        private static double[] LCFFREQTable;
        /// <summary>
        /// Sets the size before building the table; both happen once, before the first use of
        /// either lookup.
        /// </summary>
        static LCFFrequencyPositionTable()
        {
            TABLE_SIZE = 241;
            CreateTable();
        }

        /// <summary>
        /// Clamps before indexing: -5 gives 20, 300 gives 20000, and 136 gives 1000.
        /// </summary>
        public static double ToFreq(int nPos)
        {
            if (nPos < 0)
                nPos = 0;
            else if (nPos > (TABLE_SIZE - 1))
                nPos = (TABLE_SIZE - 1);

            return LCFFREQTable[nPos];
        }
        /// <summary>
        /// Returns the first position whose frequency is at or above dFreq, so values between
        /// entries round up: 1000 gives 136 and 1010 gives 137 (1030). Values at or below 20 give
        /// 0, and values at or above 20000 give 240.
        /// </summary>
        public static int ToPos(double dFreq)
        {
            if (dFreq <= LCFFREQTable[0])
                return 0;
            if (dFreq >= LCFFREQTable[TABLE_SIZE-1])
                return Convert.ToInt32(TABLE_SIZE - 1);

            // Linear scan over the ascending table. A NaN input fails every comparison and falls
            // through to 0.
            for (int i = 0; i < TABLE_SIZE; i++)
            { 
                if (LCFFREQTable[i] >= dFreq)
                    return Convert.ToInt32(i);
            }
            return 0;
        }
        /// <summary>
        /// Entries must stay ascending, because ToPos takes the first entry at or above the target.
        /// </summary>
        private static void CreateTable()
        {
            //-------------------------------------------------
            // LCF周波数マップテーブル
            LCFFREQTable = new double[]{
               20D,    20.6,   21.2,   21.8,   22.4,   23D,    23.6,   24.3,   25D,    25.8,
               26.5,   27.2,   28D,    29D,    30D,    30.7,   31.5,   32.5,   33.5,   34.5,
               35.5,   36.5,   37.5,   38.7,   40D,    41.2,   42.5,   43.7,   45D,    46.2,
               47.5,   48.7,   50D,    51.5,   53D,    54.5,   56D,    58D,    60D,    61.5,
               63D,    65D,    67D,    69D,    71D,    73D,    75D,    77.5,   80D,    82.5,
               85D,    87.5,   90D,    92.5,   95D,    97.5,   100D,   103D,   106D,   109D,
               112D,   115D,   118D,   122D,   125D,   128D,   132D,   136D,   140D,   145D,
               150D,   155D,   160D,   165D,   170D,   175D,   180D,   185D,   190D,   195D,
               200D,   206D,   212D,   218D,   224D,   230D,   236D,   243D,   250D,   258D,
               265D,   272D,   280D,   290D,   300D,   307D,   315D,   325D,   335D,   345D,
               355D,   365D,   375D,   387D,   400D,   412D,   425D,   437D,   450D,   462D,
               475D,   487D,   500D,   515D,   530D,   545D,   560D,   580D,   600D,   615D,
               630D,   650D,   670D,   690D,   710D,   730D,   750D,   775D,   800D,   825D,
               850D,   875D,   900D,   925D,   950D,   975D,   1000D,  1030D,  1060D,  1090D,
               1120D,  1150D,  1180D,  1220D,  1250D,  1280D,  1320D,  1360D,  1400D,  1450D,
               1500D,  1550D,  1600D,  1650D,  1700D,  1750D,  1800D,  1850D,  1900D,  1950D,
               2000D,  2060D,  2120D,  2180D,  2240D,  2300D,  2360D,  2430D,  2500D,  2580D,
               2650D,  2720D,  2800D,  2900D,  3000D,  3070D,  3150D,  3250D,  3350D,  3450D,
               3550D,  3650D,  3750D,  3870D,  4000D,  4120D,  4250D,  4370D,  4500D,  4620D,
               4750D,  4870D,  5000D,  5150D,  5300D,  5450D,  5600D,  5800D,  6000D,  6150D,
               6300D,  6500D,  6700D,  6900D,  7100D,  7300D,  7500D,  7750D,  8000D,  8250D,
               8500D,  8750D,  9000D,  9250D,  9500D,  9750D,  10000D, 10300D, 10600D, 10900D,
               11200D, 11500D, 11800D, 12200D, 12500D, 12800D, 13200D, 13600D, 14000D, 14500D,
               15000D, 15500D, 16000D, 16500D, 17000D, 17500D, 18000D, 18500D, 19000D, 19500D,
               20000D};
        }
    }
}
