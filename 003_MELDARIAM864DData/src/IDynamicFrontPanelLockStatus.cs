/*
 * Accepts front panel lock status as a list of byte arrays.
 */
using System.Collections.Generic;

namespace MELDARIA.M864D.Data
{
	public interface IDynamicFrontPanelLockStatus
	{
		void SetFrontPanelLockStatus(List<byte[]> data);
	}
}
