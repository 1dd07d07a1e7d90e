/*
 * Stereo channel numbers start at 1, from ST1_L at 1 up to ST2_R at 4.
 */
namespace MELDARIA.M864D.Data
{
	public enum StereoChNo
	{
		ST1_L = 1,
		ST1_R,
		ST2_L,
		ST2_R,
	}
}
