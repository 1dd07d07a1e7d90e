/*
 * ZM switch status as byte-array lists: set, read by RMNO, or read whole.
 */
using System.Collections.Generic;

namespace MELDARIA.M864D.Data
{
	public interface IDynamicZMSwitchStatus
	{
		void SetZMSwitchStatus(List<byte[]> data);
		List<byte[]> GetZMSwitchStatus(int RMNO);		
		List<byte[]> GetAllZMSwitchStatus();
	}
}
