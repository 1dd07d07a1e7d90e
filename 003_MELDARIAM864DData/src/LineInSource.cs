/*
 * Four line-in sources, A, B, C and F, numbered 0 to 3.
 */
namespace MELDARIA.M864D.Data
{
	public enum LineInSource 
	{
		A = 0,
		B = 1,
		C = 2,
		F = 3,
	}
}
