/*
 * Popup menu that takes a selected index and reports whether selection is allowed.
 */
namespace MELDARIA.M864D.Data
{
	public interface IPopupMenuViewModel
	{
        void SetIndex(int nIndex);
        bool CanSelectMenu();
    }
}
