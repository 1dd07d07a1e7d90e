/*
 * Exposes the ChildPopupIsOpenChanged event for changes in a child popup's open state.
 */
namespace MELDARIA.M864D.Data
{
    public interface INotifyChildPopupIsOpenChanged
    {
        event ChildPopupIsOpenChangedEventHandler ChildPopupIsOpenChanged;
    }
}
