/*
 * Exposes the document's auto-connect flag as a bindable status, turning the document's
 * AutoConnectChanged event into a PropertyChanged notification for IsStatusOn, so listeners
 * re-read the live value.
 */
using System;
using System.ComponentModel;
using MELDARIA.M864D.Data;

namespace MELDARIA.M864D.Manager
{
    public class AutoConnectStatusDataObj : IStatusNotifyDataObj, INotifyPropertyChanged
    {
        public AutoConnectStatusDataObj()
        {
            M864DDocument.GetDocument().AutoConnectChanged += new EventHandler(StatusDataObj_StatusChanged);
        }

        public bool IsStatusOn
        {
            get { return M864DDocument.GetDocument().AutoConnect; }
        }

        private void StatusDataObj_StatusChanged(object sender, EventArgs e)
        {
            if (PropertyChanged != null)
            {
                // The string must match the property name exactly, or bound listeners won't
                // refresh.
                PropertyChanged(this, new PropertyChangedEventArgs("IsStatusOn"));
            }
        }

        public event PropertyChangedEventHandler PropertyChanged;
    }
}
