/*
 * Level areas start at 1, so MonoOutput is 4 and no member is 0.
 */
namespace MELDARIA.M864D.Data
{
	public enum LevelArea
	{
		MonoInput = 1,
		StereoInput,
		RecOutput,
		MonoOutput,
	}
}
