/*
 * ZM LED status as byte-array lists: set, read by RMNO, or read whole.
 */
using System.Collections.Generic;

namespace MELDARIA.M864D.Data
{
	public interface IDynamicZMLEDStatus
	{
		void SetZMLEDStatus(List<byte[]> data);
		List<byte[]> GetZMLEDStatus(int RMNO);
		List<byte[]> GetAllZMLEDStatus();
	}
}
