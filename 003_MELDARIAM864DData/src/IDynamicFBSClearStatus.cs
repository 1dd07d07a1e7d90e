/*
 * FBS clear status as byte-array lists: set, get by CHNO, or get all.
 */
using System.Collections.Generic;

namespace MELDARIA.M864D.Data
{
	public interface IDynamicFBSClearStatus
	{
		void SetFBSClearStatus(List<byte[]>data);
		List<byte[]> GetFBSClearStatus(int CHNO);
		List<byte[]> GetAllFBSClearStatus();
	}
}
