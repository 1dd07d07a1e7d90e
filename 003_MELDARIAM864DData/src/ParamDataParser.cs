/*
 * Converts device parameters between big-endian byte arrays and numbers, and packs a one-bit flag
 * into bit 7 of a byte beside a seven-bit value. Example: ParseFilterFREQ(1000) on a little-endian
 * host gives {0x00, 0x00, 0x03, 0xE8}, which the array overload reads back as 1000. All members
 * are static.
 */
using System;
using System.Linq;
using System.Text;


using MELDARIA.WPFHelper;

namespace MELDARIA.M864D.Data
{
    /// <summary>
    /// M864Dで独自の定義のあるパラメータをパースするクラスです。
    /// </summary>
    public class ParamDataParser
    {
        public ParamDataParser()
        {
        }

        /// <summary>
        /// byte[]から音量小数点型へのパース
        /// </summary>
        /// <param name="aryVol"></param>
        /// <returns></returns>
        public static Int16 ParseVOLUME(byte[] aryVol)
        {
            // On little-endian hosts the caller's array is reversed in place and stays reversed.
            // Only the first two bytes are read: {0xFF, 0x38} gives 0xFF38, which is -200.
            if (BitConverter.IsLittleEndian)
            {
                Array.Reverse(aryVol);
            }
            return BitConverter.ToInt16(aryVol, 0);
        }

        /// <summary>
        /// 音量小数点型から2バイトへのパース
        /// </summary>
        /// <param name="nData"></param>
        /// <returns></returns>
        public static byte[] ParseVOLUME(Int16 nData)
        {
            // Swaps the host-order bytes, giving big-endian on a little-endian host: 258 (0x0102)
            // becomes {0x01, 0x02}.
            var aryData = BitConverter.GetBytes(nData);
            return (new byte[] { aryData[1], aryData[0] });
        }

        /// <summary>
        /// フィルター形式、バイパスのパース
        /// xxxx|xxx   |xxxx|xxx
        /// Fill|Filter|Bypa|Bypa
        /// </summary>
        /// <param name="aryTypeBypass"></param>
        /// <returns></returns>
        public static byte ParseFILTERTYPE_BYPASS(byte[] aryTypeBypass)
        {
            // Expects two bytes. After the reversal, index 0 (the last input byte) is the type and
            // index 1 the bypass. For example {0x05, 0x01} yields type 1 and bypass 5, which
            // combine to 0x85.
            if (BitConverter.IsLittleEndian)
            {
                Array.Reverse(aryTypeBypass);
            }
            
            var byteType = aryTypeBypass[0];
            var byteBypass = aryTypeBypass[1];

            // Only bit 0 of the type survives the shift and byte cast, and the bypass is ORed in
            // unmasked.
            var byteDummy1 = (byte)(byteType << 7);     // byteType bit0→byte bit7
            return (byte)(byteDummy1 | byteBypass);     // Final bの合成
        }

        /// <summary>
        /// フィルター形式、バイパスのパース
        /// xxxx|xxx   |xxxx|xxx
        /// Fill|Filter|Bypa|Bypa
        /// </summary>
        /// <param name="byteData"></param>
        /// <returns>byteBypass、byteTypeの順で返却</returns>
        public static byte[] ParseFILTERTYPE_BYPASS(byte byteData)
        {
            // 0x85 gives {0x05, 0x01}, the order the array overload accepts on a little-endian
            // host.
            var byteBypass = Convert.ToByte(byteData & 0x7F);       // 0111_1111でAND
            var byteType = Convert.ToByte(byteData >> 7);           // byte bit7→byteType bit0

            return (new byte[] {byteBypass, byteType});
        }

        /// <summary>
        /// Filter周波数のパース
        /// </summary>
        /// <param name="aryFreq"></param>
        /// <returns></returns>
        public static uint ParseFilterFREQ(byte[] aryFreq)
        {
            // Same in-place reversal; the first four bytes are read as a big-endian unsigned
            // value.
            if (BitConverter.IsLittleEndian)
            {
                Array.Reverse(aryFreq);
            }
            return BitConverter.ToUInt32(aryFreq, 0);
        }

        /// <summary>
        /// Filter周波数のパース
        /// </summary>
        /// <param name="unData"></param>
        /// <returns></returns>
        public static byte[] ParseFilterFREQ(uint unData)
        {
            var aryData = BitConverter.GetBytes(unData);
            return (new byte[] { aryData[3], aryData[2], aryData[1], aryData[0] });
        }

        /// <summary>
        /// Filterゲインのパース
        /// </summary>
        /// <param name="aryGain"></param>
        /// <returns></returns>
        public static Int16 ParseFilterGAIN(byte[] aryGain)
        {
            if (BitConverter.IsLittleEndian)
            {
                Array.Reverse(aryGain);
            }
            return BitConverter.ToInt16(aryGain, 0);
        }

        /// <summary>
        /// Filterゲインのパース
        /// </summary>
        /// <param name="nData"></param>
        /// <returns></returns>
        public static byte[] ParseFilterGAIN(Int16 nData)
        {
            var aryData = BitConverter.GetBytes(nData);
            return (new byte[] { aryData[1], aryData[0] });
        }

        /// <summary>
        /// ATTENUATIONBUSのビットパース
        /// </summary>
        public static sbyte ParseATTENUATIONBUS(byte byteONOFF, byte byteATTENUATION)
        {
            // Bit 0 of byteONOFF goes to bit 7 above the low seven bits of byteATTENUATION. On 1
            // with attenuation 0x0A gives 0x8A, which is -118 as an sbyte.
            var byteDummy1 = (byte)(byteONOFF << 7);    // byteONOFF bit0→byte bit7
            byteATTENUATION &= 0x7F;                    // byteATTENUATIONの不要部分を消す:0111_1111でAND
            return (sbyte)(byteDummy1 | byteATTENUATION);   // Final bの合成
        }
        
        public static byte ParseATTENUATIONBUS_ONOFF(sbyte sbyteATTENUATIONBUS)
        {
            // The sbyte is sign-extended, but the 0x80 mask keeps only bit 7, so the result is 0
            // or 1: -118 gives 1.
            return Convert.ToByte((sbyteATTENUATIONBUS & 0x80) >> 7);       // ATTENUATIONBUS bit7→byte bit0
        }

        public static sbyte ParseATTENUATIONBUS_ATTENUATION(sbyte sbyteATTENUATIONBUS)
        {
            // The result always has bit 7 set and so is negative: both 0x8A and 0x0A give 0x8A
            // (-118).
            byte byteATTENUATION = (byte)(sbyteATTENUATIONBUS & 0x7F);   // ATTENUATIONBUSのbit7を外す
            return (sbyte)(0x80 | byteATTENUATION);                 // 0x80を付加
        }
    }
}
