/*
 * ZM models from ZM9011 at 1 to ZM9014 at 4, with None at 0.
 */
namespace MELDARIA.M864D.Data
{
	public enum ZMType
	{
		None = 0,
		ZM9011 = 1,
		ZM9012,
		ZM9013,
		ZM9014,
	}
}
