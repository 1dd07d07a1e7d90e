/*
 * Channel names as byte-array lists: set, fetch by TARGET, or fetch all.
 */
using System.Collections.Generic;

namespace MELDARIA.M864D.Data
{
	public interface IStaticChannelName
	{
		void SetChannelName(List<byte[]> lstData);
		List<byte[]> GetChannelName(int TARGET);
		List<byte[]> GetAllChannelName();
	}
}
