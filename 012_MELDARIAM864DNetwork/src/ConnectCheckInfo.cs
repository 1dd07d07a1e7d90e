/*
 * Holds one probed device address and its connection status, which starts as Searching. Version is
 * derived from the status rather than stored: it is null while searching or not found, and
 * otherwise the first entry of the shared firmware version data, which does not depend on this
 * instance's address.
 */
using System;
using System.Net;

namespace MELDARIA.M864D.Network
{
    public enum ConnectingStatus
    {
        Searching,
        OK,
        NotFound,
        OlderVersion,
        NewerVersion,
    }
}

namespace MELDARIA.M864D.Network.Models
{
    public class ConnectCheckInfo : MVVMHelper.DataModelBase
    {
        public ConnectCheckInfo(IPAddress ip)
        {
            this.IPAddress = ip;
            this.Status = ConnectingStatus.Searching;
        }

        public IPAddress IPAddress { get; private set; }
        public byte[] Version
        {
            get
            {
                switch (this.Status)
                {
                    case ConnectingStatus.Searching:
                    case ConnectingStatus.NotFound:
                        return null;
                    case ConnectingStatus.OK:
                    // OlderVersion and NewerVersion also fall here, so they report the firmware
                    // version too.
                    default:
                        return Data.DataDynamic.VersionData.GetFirmVersion()[0];
                }
            }
        }

        ConnectingStatus _status;

        public ConnectingStatus Status
        {
            get
            {
                return this._status;
            }
            set
            {
                this._status = value;
                // Version depends on Status, so both notifications are raised; without the second,
                // bindings to Version would keep a stale value.
                this.OnNotifyPropertyChanged("Status");
                this.OnNotifyPropertyChanged("Version");
            }
        }
    }
}
