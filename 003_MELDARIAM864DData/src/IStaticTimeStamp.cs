/*
 * Per-AREA long time stamp with a uint counter. There is no list-based setter.
 */
namespace MELDARIA.M864D.Data
{
	public interface IStaticTimeStamp
	{
		void SetTimeStamp(long data, int AREA);
		long GetTimeStamp(int AREA);
		uint GetCounter(int AREA);
	}
}
