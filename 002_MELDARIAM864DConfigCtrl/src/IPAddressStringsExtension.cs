using System;
using System.Net;

namespace MELDARIA.M864D.ConfigCtrl
{
    /// <summary>
    /// IPアドレス文字列(4オクテット)の変換
    /// </summary>
    public static class IPAddressStringsExtension
    {
        /// <summary>
        /// 4つのオクテット文字列から IPAddress を作る。不正な場合は null
        /// </summary>
        public static IPAddress ConvertToIPAddress(this string[] aryOctets)
        {
            if (aryOctets == null || aryOctets.Length != 4)
                return null;

            byte[] aryAddress = new byte[4];
            for (int i = 0; i < 4; i++)
            {
                // Any octet that is not a number from 0 to 255, such as "256", makes the whole
                // result null.
                if (!Byte.TryParse(aryOctets[i], out aryAddress[i]))
                    return null;
            }
            return new IPAddress(aryAddress);
        }
    }
}
