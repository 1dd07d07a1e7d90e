/*
 * Wraps a TOAIPCFG device configuration as a bindable view-model object. Address setters write
 * straight into the wrapped TOAIPCFG and raise change notifications for both the raw property and
 * its matching display-string property, so bound text refreshes along with the value. The display
 * properties format the MAC address, the IP values and the packed version number, and substitute
 * dashes where a value is missing. Status text and the version number live only in this wrapper,
 * not in the configuration.
 */
using System;
using System.Linq.Expressions;
using System.Net;
using System.Net.NetworkInformation;
using System.Net.Sockets;
using System.Windows;
using System.Windows.Threading;
using Livet;
using Livet.Messaging;
using Livet.EventListeners;
using Livet.Messaging.IO;
using Livet.Messaging.Windows;
using MELDARIA.WPFHelper;
using MELDARIA.WPFHelper.Models;
using MELDARIA.MVVMHelper;
using MELDARIA.M864D.Network.Models;

namespace MELDARIA.M864D.Network.Models
{
	//-----------------------------------------------------------------------
	// <summary>
	// IP設定情報を定義するクラス
	// </summary>
	//-----------------------------------------------------------------------
	public class TCPIPSettingInfo : ViewModelBase
	{
        //--------------------------------------------------------------------
        // <summary>
        // IP入力情報へのアクセス用プロパティ
        // </summary>
        //--------------------------------------------------------------------
		public TOAIPCFG meldariaIPCFG { get; private set; }

		/// <summary>
		/// Keeps a reference to the given configuration object; every setter below writes into that
		/// same instance, which TOAIPCFG.CreateWritePacket later reads.
		/// </summary>
		public TCPIPSettingInfo(TOAIPCFG meldariaIPCFG)
		{
			this.meldariaIPCFG = meldariaIPCFG;
		}

		#region プロパティ

		//--------------------------------------------------------------------
		// <summary>
		// MACアドレスへのアクセス用プロパティ
		// </summary>
		//--------------------------------------------------------------------
		public UInt64 MACAddress
		{
			get { return meldariaIPCFG.MACAddress; }
			set
			{
				meldariaIPCFG.MACAddress = value;
				// Both notifications are needed, because MACAddressString has no setter of its own
				// and would otherwise never tell the binding that it changed.
				OnPropertyChanged("MACAddress");
				OnPropertyChanged("MACAddressString");
			}
		}

        //--------------------------------------------------------------------
        // <summary>
        // 表示用MACアドレスへのアクセス用プロパティ
        // </summary>
        //--------------------------------------------------------------------
		public string MACAddressString
		{
            get
            {
                // A MAC of 0 is treated as "unknown" and shown as a dashed placeholder.
                if (MACAddress == 0)
                {
                    return "--:--:--:--:--:--";
                }
                // Prints the low six bytes, most significant first: 0x001122334455 becomes
                // "00:11:22:33:44:55". The top two bytes of the 64-bit value are never shown.
                return String.Format("{0:X02}:{1:X02}:{2:X02}:{3:X02}:{4:X02}:{5:X02}",
                    (MACAddress >> 40) & 0xFF,
                    (MACAddress >> 32) & 0xFF,
                    (MACAddress >> 24) & 0xFF,
                    (MACAddress >> 16) & 0xFF,
                    (MACAddress >> 08) & 0xFF,
                    (MACAddress >> 00) & 0xFF
                );
            }
		}

        //--------------------------------------------------------------------
        // <summary>
        // ホストIPアドレスへのアクセス用プロパティ
        // </summary>
        //--------------------------------------------------------------------
		public IPAddress HostAddress
		{
			get { return meldariaIPCFG.HostAddress; }
			set
			{
				meldariaIPCFG.HostAddress = value;
				OnPropertyChanged("HostAddress");
				OnPropertyChanged("HostAddressString");
			}
		}

        //--------------------------------------------------------------------
        // <summary>
        // 表示用ホストIPアドレスへのアクセス用プロパティ
        // </summary>
        //--------------------------------------------------------------------
		public string HostAddressString
		{
			get { return HostAddress.ToString(); }
		}

        //--------------------------------------------------------------------
        // <summary>
        // サブネットマスクへのアクセス用プロパティ
        // </summary>
        //--------------------------------------------------------------------
		public IPAddress SubnetMask
		{
			get { return meldariaIPCFG.SubnetMask; }
			set
			{
				meldariaIPCFG.SubnetMask = value;
				OnPropertyChanged("SubnetMask");
				OnPropertyChanged("SubnetMaskString");
			}
		}

        //--------------------------------------------------------------------
        // <summary>
        // 表示用サブネットマスクへのアクセス用プロパティ
        // </summary>
        //--------------------------------------------------------------------
		public string SubnetMaskString
		{
            get
            {
                // A missing mask is shown as "-----" instead of an address.
                if (SubnetMask == null)
                {
                    return "-----";
                }
                return SubnetMask.ToString();
            }
		}

        //--------------------------------------------------------------------
        // <summary>
        // デフォルトゲートウェイへのアクセス用プロパティ
        // </summary>
        //--------------------------------------------------------------------
		public IPAddress DefaultGW
		{
			get { return meldariaIPCFG.DefaultGW; }
			set
			{
				meldariaIPCFG.DefaultGW = value;
				OnPropertyChanged("DefaultGW");
				OnPropertyChanged("DefaultGWString");
            }
		}

        //--------------------------------------------------------------------
        // <summary>
        // 表示用デフォルトゲートウェイへのアクセス用プロパティ
        // </summary>
        //--------------------------------------------------------------------
		public string DefaultGWString
		{
			get
			{
				// A missing gateway is shown as "-----" instead of an address.
				if (DefaultGW == null)
				{
					return "-----";
				}
				return DefaultGW.ToString();
			}
		}

        //--------------------------------------------------------------------
        // <summary>
        // システム名へのアクセス用プロパティ
        // </summary>
        //--------------------------------------------------------------------
		public string SystemName
		{
			// Returns the configuration's ModelName, not its SystemName property.
			get { return meldariaIPCFG.ModelName; }
		}

        //--------------------------------------------------------------------
        // <summary>
        // 表示用チェック状態表示用プロパティ
        // </summary>
        //--------------------------------------------------------------------
		String _StatusString;
		/// <summary>
		/// Status text is kept only in this wrapper and is set from outside; it is not part of the
		/// device configuration.
		/// </summary>
		public String StatusString
		{
			get { return _StatusString; }
			set
			{
				_StatusString = value;
				OnPropertyChanged("StatusString");
			}
		}

        //--------------------------------------------------------------------
        // <summary>
        // 自端末のLANカードアドレスへのアクセス用プロパティ
        // </summary>
        //--------------------------------------------------------------------
        public IPAddress NICAddress
		{
			// The local NIC address and mask are read-only and come from the values TOAIPCFG
			// captured when it was built.
			get { return meldariaIPCFG.LocalAddress; }
		}

        //--------------------------------------------------------------------
        // <summary>
        // 自端末のLANカードマスクへのアクセス用プロパティ
        // </summary>
        //--------------------------------------------------------------------
        public IPAddress NICIPv4Mask
		{
			get { return meldariaIPCFG.LocalSubnetMask; }
		}

        //--------------------------------------------------------------------
        // <summary>
        // 広域フラグへのアクセス用プロパティ
        // </summary>
        //--------------------------------------------------------------------
		public bool IsWideArea { get; private set; }

        //--------------------------------------------------------------------
        // <summary>
        // バージョン番号へのアクセス用プロパティ
        // </summary>
        //--------------------------------------------------------------------
        uint _VersionNo;
        /// <summary>
        /// The version number is held here rather than in TOAIPCFG, and setting it also refreshes
        /// VersionNoString.
        /// </summary>
        public uint VersionNo
        {
            get { return _VersionNo; }
            set
            {
                _VersionNo = value;
                OnPropertyChanged("VersionNo");
                OnPropertyChanged("VersionNoString");
            }
        }

        //--------------------------------------------------------------------
        // <summary>
        // 表示用バージョン番号へのアクセス用プロパティ
        // </summary>
        //--------------------------------------------------------------------
        public string VersionNoString
        {
            get
            {
                // Uses the top three bytes and ignores the lowest one: 0x01020300 gives "1.2.3",
                // and so does 0x010203FF.
                uint primary = (_VersionNo >> 24) & 0xFF;
                uint secondary = (_VersionNo >> 16) & 0xFF;
                uint tertiary = (_VersionNo >> 8) & 0xFF;

                return string.Format("{0}.{1}.{2}", primary, secondary, tertiary);
            }
        }
		#endregion
	}
}
