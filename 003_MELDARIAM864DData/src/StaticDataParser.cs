/*
 * Converts a name between a 40-byte buffer and 20 16-bit values, passing each value through
 * EndianHelper.Change in both directions.
 */
namespace MELDARIA.M864D.Data
{
    #region using
    using System;
    using System.Collections.Generic;
    using System.Text;
    using MELDARIA.WPFHelper;
    #endregion

    /// <summary>
    /// IStaticDataをパースするクラス
    /// </summary>
    public class StaticDataParser
    {
        /// <summary>
        /// NAMEをパースする
        /// </summary>
        /// <param name="aryData">buffer</param>
        /// <returns>パースしたデータ</returns>
        public static ushort[] ParseNAME(byte[] aryData)
        {
            ushort[] ushortName = new ushort[20];

            for (int nCount = 0; nCount < ushortName.Length; nCount++)
            {
                // The nth value is read from bytes 2n and 2n+1. An array shorter than 40 bytes
                // makes BitConverter throw, and bytes past 40 are ignored.
                ushortName[nCount] = EndianHelper.Change(BitConverter.ToUInt16(aryData, nCount * 2));
            }

            return ushortName;
        }

        /// <summary>
        /// NAMEをパースする
        /// </summary>
        /// <param name="aryData">buffer</param>
        /// <returns>パースしたデータ</returns>
        public static byte[] ParseNAME(ushort[] aryData)
        {
            // The result is always 40 bytes. Fewer than 20 input values leave a zero tail, while
            // more than 20 overrun this array and throw.
            byte[] byteName = new byte[40];

            for (int nCount = 0; nCount < aryData.Length; nCount++)
            {
                ushort u = EndianHelper.Change(aryData[nCount]);
                byte[] ary = BitConverter.GetBytes(u);
                byteName[nCount * 2] = ary[0];
                byteName[(nCount * 2) + 1] = ary[1];
            }

            return byteName;
        }

        /// <summary>
        /// NAMEをパースする
        /// </summary>
        /// <param name="data">buffer</param>
        /// <returns>パースしたデータ</returns>
        public static ushort[] ParseNAME(List<byte[]> data)
        {
            // Only the first buffer in the list is parsed, and an empty list throws.
            byte[] aryData = data[0];

            return StaticDataParser.ParseNAME(aryData);
        }
    }
}
