/*
 * Event arguments carrying one EQPointDataObj, set in the constructor and read-only afterward.
 */
using System;

namespace MELDARIA.M864D.Data
{
    public class NotifyActiveEQPointChangedEventArgs : EventArgs
    {
        public NotifyActiveEQPointChangedEventArgs(EQPointDataObj objData)
        {
            this.DataObj = objData;
        }
        public EQPointDataObj DataObj { get; private set; }
    }
}
