/*
 * Change-notifying box data that is tied to a BoxEntity and has a settable ProtectionLevel.
 */
using System.ComponentModel;

namespace MELDARIA.M864D.Data
{
    public interface IBoxDataObjBase : INotifyPropertyChanged
    {
        BoxEntity BoxEntity { get; }
        ProtectionLevel ProtectionLevel { get; set; }
        bool IsProtected { get; }
    }
}
