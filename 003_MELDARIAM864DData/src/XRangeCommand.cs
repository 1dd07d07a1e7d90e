/*
 * Four commands that raise or lower the minimum or maximum frequency, numbered 0 to 3.
 */
namespace MELDARIA.M864D.Data
{
	public enum XRangeCommand
	{
		INC_FREQ_MIN = 0,
		DEC_FREQ_MIN,
		INC_FREQ_MAX,
		DEC_FREQ_MAX,
	}
}
