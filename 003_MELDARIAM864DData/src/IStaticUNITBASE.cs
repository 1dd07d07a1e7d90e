/*
 * Stores and returns byte-array lists for one UNITBASE item at a time.
 */
using System.Collections.Generic;

namespace MELDARIA.M864D.Data
{
	public interface IStaticUNITBASE
	{
		void SetUNITBASE(List<byte[]> data, UNITBASE nUnitBase);
		List<byte[]> GetUNITBASE(UNITBASE nUnitBase);
	}
}
