/*
 * ZM states: NoUse 0, Normal 1 and Error 2, unlike FanState, where Error is 0.
 */
namespace MELDARIA.M864D.Data
{
	public enum ZMState
	{
		NoUse = 0,
		Normal = 1,
		Error = 2,
	}
}
