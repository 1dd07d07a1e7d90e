/*
 * Two ZM ports, A at 0 and B at 1.
 */
namespace MELDARIA.M864D.Data
{
	public enum ZMPort
	{
		A = 0,
		B = 1,
	}
}
