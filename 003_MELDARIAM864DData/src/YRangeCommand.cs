/*
 * Six commands that step the top, the bottom or YSTEP up or down.
 */
namespace MELDARIA.M864D.Data
{
	public enum YRangeCommand
	{
		INC_TOP = 0,
		DEC_TOP,
		INC_BOTTOM,
		DEC_BOTTOM,
		INC_YSTEP,
		DEC_YSTEP,
	}
}
