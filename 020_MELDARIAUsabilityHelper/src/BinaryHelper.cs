using System;
using System.Text;

namespace MELDARIA.UsabilityHelper
{
    /// <summary>
    /// バイト列と区切りなし16進文字列(CSV保存用、例 "0A1BFF")の相互変換
    /// </summary>
    public static class BinaryHelper
    {
        public static string ToHexString(byte[] aryData)
        {
            // Each byte takes two uppercase hex digits, e.g. {0x0A, 0xFF} gives "0AFF"; an empty
            // array gives "".
            StringBuilder sb = new StringBuilder(aryData.Length * 2);
            foreach (byte b in aryData)
            {
                sb.Append(b.ToString("X2"));
            }
            return sb.ToString();
        }

        /// <summary>
        /// 前後の空白は無視する。桁数が奇数または16進以外の文字は FormatException
        /// </summary>
        public static byte[] FromHexString(string sHex)
        {
            sHex = sHex.Trim();
            // The length is checked after trimming, so surrounding spaces do not affect it.
            if (sHex.Length % 2 != 0)
            {
                throw new FormatException("16進文字列の桁数が奇数です");
            }
            byte[] aryData = new byte[sHex.Length / 2];
            for (int i = 0; i < aryData.Length; i++)
            {
                // Convert.ToByte with base 16 throws FormatException when a pair contains a
                // non-hex character.
                aryData[i] = Convert.ToByte(sHex.Substring(i * 2, 2), 16);
            }
            return aryData;
        }
    }
}
