/*
 * Holds one device's IP configuration, either parsed from a received configuration buffer or
 * filled with defaults for a host address entered by hand. The parsing constructor reads fixed
 * byte offsets, including big-endian MAC and port fields. It also looks up the local NIC that owns
 * the given local address to get that NIC's subnet mask, then decides IsEnable from a
 * subnet-compatibility check. CreateWritePacket packs the editable fields back into a 93-byte
 * outgoing buffer with its own field layout. The DefaultGW getter hides gateways whose host bits
 * are zero, and that filtered value is what both CheckNetwork and the write packet see.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Linq.Expressions;
using System.Net;
using System.Net.NetworkInformation;
using System.Net.Sockets;
using System.Text;
using System.Windows;
using System.Windows.Threading;
using Livet;
using Livet.Commands;
using Livet.Messaging;
using Livet.EventListeners;
using Livet.Messaging.IO;
using Livet.Messaging.Windows;
using MELDARIA.WPFHelper;
using MELDARIA.WPFHelper.Properties;
using MELDARIA.M864D.Network.Properties;
using MELDARIA.M864D.Network.ViewModels;
using MELDARIA.M864D.Manager;
using MELDARIA.MVVMHelper;
using MELDARIA.WPFHelper.Models;
using MELDARIA.M864D.Network.Common;

namespace MELDARIA.M864D.Network.Models
{
    //-----------------------------------------------------------------------
    // <summary>
    // IP入力情報を定義するクラス
    // </summary>
    //-----------------------------------------------------------------------
    public class TOAIPCFG
    {
        //--------------------------------------------------------------------
        // <summary>
        // デフォルトゲートウェイ
        // </summary>
        //--------------------------------------------------------------------
        private IPAddress m_ipaDefaultGW;

        //--------------------------------------------------------------------
        // <summary>
        // Local Address Information を取得(GetNetworkInterfaces API)
        // </summary>
        //--------------------------------------------------------------------
        private UnicastIPAddressInformation GetUnicastIPAddressInformation(IPAddress ipAddress)
        {
            // When no Ethernet or Wi-Fi interface carries ipAddress, GetLocalNICInfo returns null
            // and this dereference throws; inside the parsing constructor that surfaces as the
            // received-data error.
            NetworkInterface ni = GetLocalNICInfo(ipAddress);
            UnicastIPAddressInformationCollection addrs = ni.GetIPProperties().UnicastAddresses;

            // Returns the IPv4 entry equal to ipAddress, or null if the interface has none.
            return addrs.FirstOrDefault(ip => ip.Address.AddressFamily == AddressFamily.InterNetwork && ip.Address.Equals(ipAddress));
        }

        //--------------------------------------------------------------------
        // <summary>
        // ローカルネットワーク情報を取得(GetNetworkInterfaces API)
        // </summary>
        //--------------------------------------------------------------------
        private NetworkInterface GetLocalNICInfo(IPAddress ipAddress)
        {
            // Only Ethernet and IEEE 802.11 wireless interfaces are searched; loopback, tunnel and
            // other interface types are skipped.
            IEnumerable<NetworkInterface> nicCollection = NetworkInterface.GetAllNetworkInterfaces().Where(item => item.NetworkInterfaceType == NetworkInterfaceType.Ethernet || item.NetworkInterfaceType == NetworkInterfaceType.Wireless80211);

            foreach (NetworkInterface ni in nicCollection)
            {
                UnicastIPAddressInformationCollection addrs = ni.GetIPProperties().UnicastAddresses;
                foreach (UnicastIPAddressInformation address in addrs)
                {
                    // The first interface with a matching IPv4 unicast address wins.
                    if (address.Address.AddressFamily == AddressFamily.InterNetwork && address.Address.Equals(ipAddress))
                    {
                        return ni;
                    }
                }
            }

            return null;
        }

        //--------------------------------------------------------------------
        // <summary>
        // サブネットチェック
        // </summary>
        // 通信相手が、ローカル端末と同じサブネットかチェックする
        // 通信相手のサブネットマスクでネットワークが異なり、
        // ゲートウェイが設定されている場合も不可とする
        //-------------------------------------------------------------------- 
        private bool CheckNetwork()
        {
            //NIC未検出時は何もしない
            if (LocalAddress == null)
                return true;

            // All five addresses become numbers via IPSettingDlg.GetValueOfIPAddress, so the masks
            // can be applied with bitwise AND; DefaultGW here is the filtered getter value.
            long host = MELDARIA.WPFHelper.IPSettingDlg.GetValueOfIPAddress(HostAddress);
            long sub = MELDARIA.WPFHelper.IPSettingDlg.GetValueOfIPAddress(SubnetMask);
            long gw = MELDARIA.WPFHelper.IPSettingDlg.GetValueOfIPAddress(DefaultGW);

            long localhost = MELDARIA.WPFHelper.IPSettingDlg.GetValueOfIPAddress(LocalAddress);
            long localsub = MELDARIA.WPFHelper.IPSettingDlg.GetValueOfIPAddress(LocalSubnetMask);
            //チェック
            if ((host & localsub) != (localhost & localsub))
            {
                //ローカル端末と異なるネットワークアドレスだった
                return false;
            }

            if ((host & sub) != (localhost & sub) && gw != 0)
            {
                //通信相手のサブネットではローカル端末と異なるネットワークアドレスで、ゲートウェイを持っている
                return false;
            }

            return true;
        }


        //--------------------------------------------------------------------
        // <summary>
        // プロパティ構築
        // </summary>
        // <param name="aryBuffer"></param>
        //--------------------------------------------------------------------
        public TOAIPCFG(IPAddress ipaLocal, byte[] aryBuffer)
        {
            // Any failure while parsing is logged and replaced by a generic Exception carrying the
            // received-data-incorrect message; the original exception is not attached.
            try
            {
                // ローカルアドレス
                LocalAddress = ipaLocal;
                // The local subnet mask comes from the NIC that owns ipaLocal, so ipaLocal must be
                // an IPv4 address assigned to a local Ethernet or Wi-Fi interface.
                UnicastIPAddressInformation unicastAddrInfo = GetUnicastIPAddressInformation(ipaLocal);
                LocalSubnetMask = unicastAddrInfo.IPv4Mask;

                // 書込許可/禁止
                WriteProtected = (aryBuffer[7] == 0) ? false : true;

                // MAC Address
				Byte[] aryTmp = new Byte[8];
				// Bytes 8 to 13 land in positions 2 to 7 of an 8-byte array, so the top two bytes
				// of the resulting 64-bit value stay zero.
				Array.Copy(aryBuffer, 8, aryTmp, 2, 6);
                if (BitConverter.IsLittleEndian)
                {
                    // The wire order is most significant byte first, so on little-endian hosts the
                    // array is reversed before ToUInt64.
                    Array.Reverse(aryTmp);
                }
                // For example, wire bytes 00 11 22 33 44 55 give 0x001122334455.
                MACAddress = BitConverter.ToUInt64(aryTmp, 0);

                // DHCP Mode
                switch (aryBuffer[14])
                {
					// Byte 14 values 0 to 3 map to the four DHCPMODE members; any other value
					// falls back to DHCP_UNSUP.
					case 0:
						DHCPMode = DHCPMODE.DHCP_UNSUP;
						break;

					case 1:
						DHCPMode = DHCPMODE.DHCP_OFF;
						break;

					case 2:
						DHCPMode = DHCPMODE.DHCP_ON_1;
						break;

					case 3:
						DHCPMode = DHCPMODE.DHCP_ON_2;
						break;

					default:
						DHCPMode = DHCPMODE.DHCP_UNSUP;
						break;
				}
				// Host IP Address
				Byte[] aryIPaddr = new Byte[4];
				// IPv4 fields follow as 4-byte groups: host at 15, mask at 19, gateway at 23,
				// primary DNS at 28 and secondary DNS at 32, with the DNS-enabled flag in byte 27.
				Array.Copy(aryBuffer, 15, aryIPaddr, 0, 4);
                HostAddress = new IPAddress(aryIPaddr);

                // Subnet Mask
                Array.Copy(aryBuffer, 19, aryIPaddr, 0, 4);
                SubnetMask = new IPAddress(aryIPaddr);

                // Default Gateway
                Array.Copy(aryBuffer, 23, aryIPaddr, 0, 4);
                // The raw gateway is stored as received; the DefaultGW getter applies the
                // host-bits filter whenever the value is read.
                DefaultGW = new IPAddress(aryIPaddr);

                // DNS Enable
                DNSEnabled = (aryBuffer[27] == 0) ? false : true;

                // DNS Primary
                Array.Copy(aryBuffer, 28, aryIPaddr, 0, 4);
				DNSPri = new IPAddress(aryIPaddr);

				// DNS Secondary
                Array.Copy(aryBuffer, 32, aryIPaddr, 0, 4);
				DNSSec = new IPAddress(aryIPaddr);

                // WEB Port
                if (BitConverter.IsLittleEndian)
                {
                    // The port is big-endian on the wire, so bytes 00 50 become 80; on
                    // little-endian hosts these two bytes are swapped in place inside the caller's
                    // buffer.
                    Array.Reverse(aryBuffer, 36, 2);
                }
                WEBPort = BitConverter.ToUInt16(aryBuffer, 36);

                // Model Name
                ModelName = Encoding.UTF8.GetString(aryBuffer, 38, 32).TrimEnd('\0');

				// Name
                Name = Encoding.UTF8.GetString(aryBuffer, 70, 32).TrimEnd('\0');

                // System Name
                SystemName = Encoding.UTF8.GetString(aryBuffer, 102, 32).TrimEnd('\0');

                // Fields after the port are three 32-byte UTF-8 text fields (model name at 38,
                // name at 70, system name at 102) with trailing NULs trimmed, so the buffer must
                // be at least 134 bytes long.
                IsUpdated = false;

                // The entry is usable only if it shares a network with the local NIC and the
                // host/mask pair passes IPConfig.CheckIPAddress; if no local address was set,
                // CheckNetwork alone passes.
                IsEnable = CheckNetwork() && IPConfig.CheckIPAddress(HostAddress, SubnetMask);
            }
            catch (Exception error)
            {
                LoggingHelper.ErrorLog(error);
                // A short buffer, a buffer that is not valid in these offsets, or a missing local
                // NIC all end up here.
                throw new Exception(MELDARIA.WPFHelper.Properties.Resources.MES_RECEIVEDDATA_INCORRECT + "\n");
            }
        }

        //--------------------------------------------------------------------
        // <summary>
        // 初期値を設定
        // </summary>
        // <param name="argIPHostAddress"></param>
        //--------------------------------------------------------------------
        public TOAIPCFG(IPAddress argIPHostAddress)
        {
            // Builds an entry for a manually entered host address; the NIC, DNS, port and name
            // fields are left unset.
            HostAddress = argIPHostAddress;
            SubnetMask = IPAddress.Any;
            DefaultGW = IPAddress.Any;
            //装置の型番が表示されるように設定
            ModelName = "M-864D";
			IsUpdated = false;
			// Hand-entered entries skip the subnet check and are always enabled.
			IsEnable = true;
		}

        //--------------------------------------------------------------------
        // <summary>
        // ローカルアドレスへのアクセス用プロパティ
        // </summary>
        //--------------------------------------------------------------------
        public IPAddress LocalAddress { get; private set; }

        //--------------------------------------------------------------------
        // <summary>
        // ローカルデバイスのサブネットマスクへのアクセス用プロパティ
        // </summary>
        //--------------------------------------------------------------------
        public IPAddress LocalSubnetMask { get; private set; }

        //--------------------------------------------------------------------
        // <summary>
        // 書込許可へのアクセス用プロパティ
        // </summary>
        //--------------------------------------------------------------------
        public bool WriteProtected { get; private set; }

        //--------------------------------------------------------------------
        // <summary>
        // DHCPモードへのアクセス用プロパティ
        // </summary>
        //--------------------------------------------------------------------
        public DHCPMODE DHCPMode { get; private set; }

        //--------------------------------------------------------------------
        // <summary>
        // MACアドレスへのアクセス用プロパティ
        // </summary>
        //--------------------------------------------------------------------
        public UInt64 MACAddress { get; set; }

        //--------------------------------------------------------------------
        // <summary>
        // ホストIPアドレスへのアクセス用プロパティ
        // </summary>
        //--------------------------------------------------------------------
        public IPAddress HostAddress { get; set; }

        //--------------------------------------------------------------------
        // <summary>
        // サブネットマスクへのアクセス用プロパティ
        // </summary>
        //--------------------------------------------------------------------
        public IPAddress SubnetMask { get; set; }

        //--------------------------------------------------------------------
        // <summary>
        // デフォルトゲートウェイへのアクセス用プロパティ
        // </summary>
        //--------------------------------------------------------------------
        public IPAddress DefaultGW
        {
            get
            {
                // Both addresses are read as raw 32-bit values; byte order does not matter here
                // because only bitwise AND and NOT follow.
                uint subnetVal = BitConverter.ToUInt32(SubnetMask.GetAddressBytes(), 0);
                uint gwVal = BitConverter.ToUInt32(m_ipaDefaultGW.GetAddressBytes(), 0);

                if ((gwVal & ~subnetVal) == 0)
                {
                    return IPAddress.Any;
                }
                return m_ipaDefaultGW;
            }
            set
            {
                m_ipaDefaultGW = value;
            }
        }

        //--------------------------------------------------------------------
        // <summary>
        // DNSの有効/無効へのアクセス用プロパティ
        // </summary>
        //--------------------------------------------------------------------
        public bool DNSEnabled { get; private set; }

        //--------------------------------------------------------------------
        // <summary>
        // DNSプライマリへのアクセス用プロパティ
        // </summary>
        //--------------------------------------------------------------------
        public IPAddress DNSPri { get; private set; }

        //--------------------------------------------------------------------
        // <summary>
        // DNSセカンダリへのアクセス用プロパティ
        // </summary>
        //--------------------------------------------------------------------
        public IPAddress DNSSec { get; private set; }

        //--------------------------------------------------------------------
        // <summary>
        // WEBポートへのアクセス用プロパティ
        // </summary>
        //--------------------------------------------------------------------
        public UInt16 WEBPort { get; private set; }

        //--------------------------------------------------------------------
        // <summary>
        // 品名へのアクセス用プロパティ
        // </summary>
        //--------------------------------------------------------------------
        public string ModelName { get; set; }

        //--------------------------------------------------------------------
        // <summary>
        // 名前へのアクセス用プロパティ
        // </summary>
        //--------------------------------------------------------------------
        public string Name { get; private set; }

        //--------------------------------------------------------------------
        // <summary>
        // システム名へのアクセス用プロパティ
        // </summary>
        //--------------------------------------------------------------------
        public string SystemName { get; private set; }

        //--------------------------------------------------------------------
        // <summary>
        // 更新フラグ
        // </summary>
        //--------------------------------------------------------------------
        public bool IsUpdated { get; set; }

        //--------------------------------------------------------------------
        // <summary>
        // 有効無効フラグ
        // </summary>
        //--------------------------------------------------------------------
        public bool IsEnable { get; private set; }
        
        //--------------------------------------------------------------------
        // <summary>
        // 送信用バッファ作成
        // </summary>
        // <returns></returns>
        //--------------------------------------------------------------------
        public Byte[] CreateWritePacket()
        {
            // The outgoing layout is: MAC at 0-5, DHCP mode at 6, host at 7, mask at 11, gateway
            // at 15, primary DNS at 19, secondary DNS at 23, port at 27-28, name at 29 and system
            // name at 61. Unused bytes stay zero from the new array.
            Byte[] aryBuffer = new Byte[93];

            #region Address
            // MACアドレスセット
            Byte[] macAddr = BitConverter.GetBytes(MACAddress);
            if (BitConverter.IsLittleEndian)
            {
                Array.Reverse(macAddr);
            }
            // After reversal the low six bytes of the MAC sit at indexes 2 to 7, so 0x001122334455
            // is written as 00 11 22 33 44 55.
            Array.Copy(macAddr, 2, aryBuffer, 0, 6);

			// DHCPモードセット
			aryBuffer[6] = Convert.ToByte(DHCPMode);

			// Hostアドレスセット
			Array.Copy(HostAddress.GetAddressBytes(), 0, aryBuffer, 7, 4);

            // サブネットマスクセット
            Array.Copy(SubnetMask.GetAddressBytes(), 0, aryBuffer, 11, 4);

            // デフォルトゲートウェイセット
            Array.Copy(DefaultGW.GetAddressBytes(), 0, aryBuffer, 15, 4);

            // DNSプライマリセット
            Array.Copy(DNSPri.GetAddressBytes(), 0, aryBuffer, 19, 4);

            // DNSセカンダリセット
            Array.Copy(DNSSec.GetAddressBytes(), 0, aryBuffer, 23, 4);

            // WEBポートセット
            Byte[] webPort = BitConverter.GetBytes(WEBPort);
            // The port is written big-endian, the same order it was read in, so port 80 is written
            // as 00 50.
            if (BitConverter.IsLittleEndian)
            {
                Array.Reverse(webPort);
            }
            Array.Copy(webPort, 0, aryBuffer, 27, 2);

            // 名前セット
            Byte[] name = Encoding.UTF8.GetBytes(Name);
            // Name and system name are copied without a terminator; the zero bytes after them in
            // the 32-byte slots act as padding.
            Array.Copy(name, 0, aryBuffer, 29, name.Length);

            // システム名セット
            Byte[] systemname = Encoding.UTF8.GetBytes(SystemName);
            Array.Copy(systemname, 0, aryBuffer, 61, systemname.Length);
            #endregion

            // Holds the filtered DefaultGW, so a gateway with zero host bits is sent as 0.0.0.0.
            return aryBuffer;
        }
    }
}
