/*
 * Computes a 16-bit CRC with generator 0x1021, most significant bit first, using a 256-entry
 * lookup table that the static constructor builds once. Both methods fold bytes in the same way:
 * the high byte of the running value is XORed with the data byte and used as a table index.
 * CalcCrc16 starts from 0xFFFF and returns the complement of the result. AddCrc16 continues from a
 * value the caller supplies, and it returns the complement only when given null data, so chunks
 * can be fed in turn and the running value finished with a null call.
 */
using System;

namespace MELDARIA.WPFHelper
{
    /// <summary>
    /// Crc16
    /// </summary>
    public class Crc16
    {
        #region static
        
        /// <summary>
        /// CRC の生成多項式
        /// </summary>
        private const ushort CRCPOLY1 = 0x1021;

        /// <summary>
        /// CRC の事前計算用テーブル。(CRC-CCITT)
        /// </summary>
        private static UInt16[] tbCrc;

        /// <summary>
        /// 静的コンストラクタ
        /// </summary>
        static Crc16()
        {
            tbCrc = new UInt16[256];
            ushort i, k;

            for (i = 0; i < tbCrc.Length; i++)
            {
                // Each table index is placed in the high byte and shifted through eight steps; an
                // int is used so the bit pushed past 16 is kept until the mask at the end.
                int wCrc = (i << 8);

                for (k = 0; k < 8; k++)
                {
                    // Worked example for index 1: 0x0100 shifts to 0x8000 after seven steps, and
                    // the eighth gives 0x10000 ^ 0x1021, which masks to 0x1021.
                    if ((wCrc & 0x8000) != 0)
                    {
                        wCrc = (wCrc << 1) ^ CRCPOLY1;
                    }
                    else
                    {
                        wCrc <<= 1;
                    }
                }
                tbCrc[i] = Convert.ToUInt16(wCrc & 0x0ffff);
            }
        }

        /// <summary>
        /// CRC-CCITT (0xFFFF) を算出する。
        /// </summary>
        /// <param name="wCrc16">途中までのCRC値</param>
        /// <param name="aryData">データ</param>
        /// <returns>Crc16値</returns>
        public static UInt16 AddCrc16(UInt16 wCrc16, byte[] aryData)
        {
            if (aryData == null)
            {
                // With null data the running value is only complemented, for example 0x1234
                // becomes 0xEDCB.
                return Convert.ToUInt16((~wCrc16 & 0x0ffff));
            }

            foreach (byte data in aryData)
            {
                // New value = (crc << 8) ^ table[(crc >> 8) ^ byte]; the 0xFFFF mask keeps the int
                // result inside ushort range so Convert.ToUInt16 does not throw OverflowException.
                wCrc16 = Convert.ToUInt16(((wCrc16 << 8) ^ tbCrc[((wCrc16 >> 8) ^ data) & 0x0ff]) & 0x0ffff);
            }
            return wCrc16;
        }

        /// <summary>
        /// CRC-CCITT (0xFFFF) を算出する。
        /// </summary>
        /// <param name="aryData">データ</param>
        /// <returns>Crc16値</returns>
        public static UInt16 CalcCrc16(byte[] aryData)
        {
            UInt16 wCrc16 = 0xffff;

            // Unlike AddCrc16 there is no null check, so a null array throws when enumerated.
            foreach (byte data in aryData)
            {
                wCrc16 = Convert.ToUInt16(((wCrc16 << 8) ^ tbCrc[((wCrc16 >> 8) ^ data) & 0x0ff]) & 0x0ffff);
            }
            return Convert.ToUInt16(~wCrc16 & 0x0ffff);
        }

        #endregion
    }
}
