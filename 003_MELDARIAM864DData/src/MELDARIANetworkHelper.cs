using System;
using System.Net;

namespace MELDARIA.M864D.Data
{
    /// <summary>
    /// IPアドレスと UInt32 (a.b.c.d を上位バイトから a,b,c,d) の相互変換
    /// </summary>
    public static class MELDARIANetworkHelper
    {
        public static IPAddress UInt32ToIPAddress(this UInt32 unAddress)
        {
            // The byte casts keep the low 8 bits of each shift. Example: 0xC0A80001 gives
            // C0,A8,00,01, which is 192.168.0.1.
            return new IPAddress(new byte[] {
                (byte)(unAddress >> 24), (byte)(unAddress >> 16), (byte)(unAddress >> 8), (byte)unAddress });
        }

        public static UInt32 IPAddressToUInt32(this IPAddress ipAddress)
        {
            byte[] aryAddress = ipAddress.GetAddressBytes();
            // Only the first four address bytes are used.
            return (UInt32)aryAddress[0] << 24 | (UInt32)aryAddress[1] << 16 | (UInt32)aryAddress[2] << 8 | aryAddress[3];
        }
    }
}
