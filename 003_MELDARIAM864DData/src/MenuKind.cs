/*
 * Eleven setting and maintenance menu kinds, from ContactInputSetting at 0 to Maintenance at 10.
 */
namespace MELDARIA.M864D.Data
{
	public enum MenuKind
	{
		ContactInputSetting,
		ContactOutputSetting,
		ZMSetting,
		PortSetting,
		ExtCmdSetting,		
		UnitNameSetting,
		FaderSetting,
		LockSetting,
		PresetSetting,
		ChangeSafeSetting,
		Maintenance,
	}
}
