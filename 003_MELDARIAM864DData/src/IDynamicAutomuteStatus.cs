/*
 * Automute status held as byte-array lists, read back by STCHNO and BUSNO or in full.
 */
using System.Collections.Generic;

namespace MELDARIA.M864D.Data
{
	public interface IDynamicAutomuteStatus
	{
		void SetAutomuteStatus( List<byte[]> lstData );
		List<byte[]> GetAutomuteStatus(int STCHNO, int BUSNO);
		List<byte[]> GetAllAutomuteStatus();
	}
}
