/*
 * Time stamps per AREA, set from byte-array lists or from a long, with a uint counter per AREA.
 */
using System.Collections.Generic;

namespace MELDARIA.M864D.Data
{
	public interface IDynamicTimeStamp
	{
		void SetTimeStamp(List<byte[]> data);
		void SetTimeStamp(long data, int AREA);
		long GetTimeStamp(int AREA);
		uint GetCounter(int AREA);
	}
}
