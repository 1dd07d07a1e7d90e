/*
 * Contact closure data as byte-array lists, looked up by INOUT and CHNO or fetched all at once.
 */
using System.Collections.Generic;

namespace MELDARIA.M864D.Data
{
	public interface IStaticContactClosure
	{
		void SetContactClosure(List<byte[]>data);
		List<byte[]> GetContactClosure(int INOUT, int CHNO);
		List<byte[]> GetAllContactClosure();
	}
}
