/*
 * Three Q display modes, with QValueDecimal at 0.
 */
namespace MELDARIA.M864D.Data
{
	public enum QDispMode
	{
		QValueDecimal = 0,
		OctBandFraction,
		OctBandDecimal,
	}
}
