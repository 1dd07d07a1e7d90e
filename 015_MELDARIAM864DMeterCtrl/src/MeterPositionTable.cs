/*
 * Both methods return their argument unchanged, narrowed to short. Out-of-range values throw
 * OverflowException.
 */
using System;

namespace MELDARIA.M864D.MeterCtrl
{
    public class MeterPositionTable
    {
        static public short ToGain(int nPos)
        {
            return Convert.ToInt16(nPos);
        }

        static public short ToPos(int nGain)
        {
            return Convert.ToInt16(nGain);
        }
    }
}
