/*
 * Accepts front panel separate status as a list of byte arrays.
 */
using System.Collections.Generic;

namespace MELDARIA.M864D.Data
{
	public interface IDynamicFrontPanelSeparateStatus
	{
		void SetFrontPanelSeparateStatus(List<byte[]> data);
	}
}
