using System;
using System.ComponentModel;

namespace MELDARIA.M864D.Data
{
    // status data is Unit & Memory.
    public interface IStatusNotifyDataObj : INotifyPropertyChanged
    {
        /// <summary>
        /// IsStatusOn is read-only, so changes reach the view only through PropertyChanged.
        /// </summary>
        bool IsStatusOn { get; }
    }
}
