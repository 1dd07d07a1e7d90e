using System;
using System.Net;
using MELDARIA.MVVMHelper;

namespace MELDARIA.M864D.Data
{
    /// <summary>
    /// ユニットのIPアドレス/サブネットマスク/デフォルトゲートウェイ
    /// </summary>
    public class IPSettingDataObj : DataModelBase
    {
        private IPAddress _IPAddress;
        private IPAddress _SubnetMask;
        private IPAddress _DefaultGateway;

        public IPSettingDataObj()
        {
            InitializeData();
        }

        /// <summary>IPアドレス</summary>
        public IPAddress IPAddress
        {
            get { return _IPAddress; }
            set { _IPAddress = value; OnNotifyPropertyChanged("IPAddress"); }
        }

        /// <summary>サブネットマスク</summary>
        public IPAddress SubnetMask
        {
            get { return _SubnetMask; }
            set { _SubnetMask = value; OnNotifyPropertyChanged("SubnetMask"); }
        }

        /// <summary>デフォルトゲートウェイ</summary>
        public IPAddress DefaultGateway
        {
            get { return _DefaultGateway; }
            set { _DefaultGateway = value; OnNotifyPropertyChanged("DefaultGateway"); }
        }

        /// <summary>
        /// 未設定(0.0.0.0)に戻す
        /// </summary>
        public void InitializeData()
        {
            // Goes through the setters, so a reset raises change notification for all three
            // addresses.
            IPAddress = IPAddress.Any;
            SubnetMask = IPAddress.Any;
            DefaultGateway = IPAddress.Any;
        }

        /// <summary>
        /// Static wrappers over MELDARIANetworkHelper. The first octet goes in the high byte.
        /// </summary>
        public static IPAddress UInt32ToIPAddress(UInt32 unAddress)
        {
            return MELDARIANetworkHelper.UInt32ToIPAddress(unAddress);
        }

        public static UInt32 IPAddressToUInt32(IPAddress ipAddress)
        {
            return MELDARIANetworkHelper.IPAddressToUInt32(ipAddress);
        }
    }
}
