/*
 * Declares a handler delegate taking a sender and NotifyChildPopupIsOpenChangedEventArgs.
 */
using System.Windows;
using System.Windows.Controls;

namespace MELDARIA.M864D.Data
{
    public delegate void ChildPopupIsOpenChangedEventHandler(object sender, NotifyChildPopupIsOpenChangedEventArgs e);
}
