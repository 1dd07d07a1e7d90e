/*
 * Disposable sub view model tied to a BoxEntity and identified by ViewName.
 */
using System;

namespace MELDARIA.M864D.Data
{
    public interface ISubViewModel : IDisposable
    {
        BoxEntity BoxEntity { get; }
        string ViewName { get; }
    }
}
