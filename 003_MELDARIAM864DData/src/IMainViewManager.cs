/*
 * Gives access to the main view model.
 */
namespace MELDARIA.M864D.Data
{
	public interface IMainViewManager
	{
		IMainViewModel MainViewModel { get; }
	}
}
