/*
 * Eight graph kinds, numbered from Amplitude at 0 through GuideSPL at 7.
 */
namespace MELDARIA.M864D.Data
{
	public enum GraphTypeMode
	{
		Amplitude = 0,
		Phase,
		GroupDelay,
		Tone,
		FBS,
		PEQ,
		ARC,
		GuideSPL,
	}
}
