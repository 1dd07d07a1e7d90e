/*
 * Receives contact status as a list of byte arrays. No getter is declared.
 */
using System.Collections.Generic;

namespace MELDARIA.M864D.Data
{
	public interface IDynamicContactStatus
	{
		void SetContactStatus(List<byte[]>data);
	}
}
