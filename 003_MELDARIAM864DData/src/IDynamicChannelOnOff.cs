/*
 * Channel on/off status as byte-array lists, looked up by CHAREA and CHNO or all at once.
 */
using System.Collections.Generic;

namespace MELDARIA.M864D.Data
{
	public interface IDynamicChannelOnOff
	{
		void SetChannelOnOff(List<byte[]>data);
		List<byte[]> GetChannelOnOff(int CHAREA, int CHNO);
		List<byte[]> GetAllChannelOnOff();
	}
}
