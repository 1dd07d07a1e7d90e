/*
 * Setting view with a name, an OK action and the check that enables OK.
 */
namespace MELDARIA.M864D.Data
{
	public interface ISettingViewModel
	{
		string ViewName { get; }
		void OKExecute();
		bool CanOKExecute();
	}
}
