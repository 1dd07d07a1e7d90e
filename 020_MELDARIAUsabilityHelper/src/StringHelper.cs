using System;

namespace MELDARIA.UsabilityHelper
{
    /// <summary>
    /// 表示用文字列の編集
    /// </summary>
    public static class StringHelper
    {
        /// <summary>
        /// 正の値に "+" を付けた文字列(例 6 → "+6"、0 → "0"、-6 → "-6")
        /// </summary>
        public static string ToStringPlus(int nValue)
        {
            // Zero and negative values get no prefix. Negatives already carry "-" from ToString.
            if (nValue > 0)
            {
                return "+" + nValue.ToString();
            }
            return nValue.ToString();
        }
    }
}
