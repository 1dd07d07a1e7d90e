/*
 * Enumerates DHCP modes: unsupported, off with a fixed address, or one of two on modes.
 */
using System.Windows;
using System.Windows.Controls;

using MELDARIA.M864D.Manager;

using MELDARIA.WPFHelper;
using MELDARIA.MVVMHelper;
namespace MELDARIA.M864D.Network.Models
{
    public enum DHCPMODE
    {
        DHCP_UNSUP,	//!< DHCP非サポート

        DHCP_OFF,	//!< DHCP使用しない(IPアドレス固定)

        DHCP_ON_1,	//!< DHCP使用するモード1

        DHCP_ON_2,	//!< DHCP使用するモード2
    }
}
