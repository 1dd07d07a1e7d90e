/*
 * Reverses the byte order of 16-, 32- and 64-bit integers, signed and unsigned, through
 * IPAddress.HostToNetworkOrder, which swaps bytes only on a little-endian host.
 */
using System;

namespace MELDARIA.WPFHelper
{
	public class EndianHelper
	{
		//Int16 <--> short
		public static short Change(short nValue)
		{
			return System.Net.IPAddress.HostToNetworkOrder(nValue);
		}

		//UInt16 <--> ushort
		public static ushort Change(ushort nValue)
		{
			// Widening puts the two bytes in the low half, and the four-byte swap moves them
			// reversed into the high half: 0x1234 becomes 0x34120000, and the shift gives 0x3412.
			Int32 nTemp = Convert.ToInt32(nValue);
			nTemp = System.Net.IPAddress.HostToNetworkOrder(nTemp);
			return Convert.ToUInt16((nTemp >> 16) & 0x0000ffff);
		}

		//Int32 <--> int
		public static int Change(int nValue)
		{
			return System.Net.IPAddress.HostToNetworkOrder(nValue);
		}

		//UInt32 <--> uint
		public static uint Change(uint nValue)
		{
			Int64 nTemp = Convert.ToInt64(nValue);
			nTemp = System.Net.IPAddress.HostToNetworkOrder(nTemp);
			// The mask clears the sign bits that the arithmetic shift copies in when the swapped
			// top byte is 0x80 or more, as with 0x12345678 becoming 0x78563412.
			return Convert.ToUInt32((nTemp >> 32) & 0x00000000FFFFFFFF);
		}

		//Int64 <--> long
		public static long Change(long nValue)
		{
			return System.Net.IPAddress.HostToNetworkOrder(nValue);
		}
	}
}
