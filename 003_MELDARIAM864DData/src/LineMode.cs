/*
 * Line mode, where MixAll is 0 and Select is 1.
 */
namespace MELDARIA.M864D.Data
{
	public enum LineMode
	{
		MixAll = 0,
		Select = 1,
	}
}
