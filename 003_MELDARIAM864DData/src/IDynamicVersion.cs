/*
 * Stores version data from byte-array lists and returns the firmware version entries.
 */
using System.Collections.Generic;

namespace MELDARIA.M864D.Data
{
	public interface IDynamicVersion
	{
		void SetVersion(List<byte[]> data);
		List<byte[]> GetFirmVersion();
	}
}
