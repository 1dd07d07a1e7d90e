/*
 * Accepts ZM connect status as a list of byte arrays.
 */
using System.Collections.Generic;

namespace MELDARIA.M864D.Data
{
	public interface IDynamicZMConnectStatus
	{
		void SetZMConnectStatus(List<byte[]> data);
	}
}
