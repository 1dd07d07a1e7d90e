/*
 * Dynamic data that can reset its status data.
 */
namespace MELDARIA.M864D.Data
{
	public interface IDynamicData
	{
		void ResetStatusData();
	}
}
