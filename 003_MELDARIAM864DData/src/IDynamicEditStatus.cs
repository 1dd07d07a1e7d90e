/*
 * Takes edit status as byte-array lists and reports it back as one boolean.
 */
using System.Collections.Generic;

namespace MELDARIA.M864D.Data
{
	public interface IDynamicEditStatus
	{
		void SetEditStatus(List<byte[]> data);
		bool GetEditStatus();
	}
}
