/*
 * ARC status held as byte-array lists: set all, get by CHNO, or get all.
 */
using System.Collections.Generic;

namespace MELDARIA.M864D.Data
{
	public interface IDynamicARCStatus
	{
		void SetARCStatus( List<byte[]>data );
		List<byte[]> GetARCStatus(int CHNO);
		List<byte[]> GetAllARCStatus();
	}
}
