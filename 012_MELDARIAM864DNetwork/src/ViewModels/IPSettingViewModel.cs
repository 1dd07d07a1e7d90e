using System;
using System.Net;
using Livet;
using Livet.Messaging.Windows;
using MELDARIA.WPFHelper.Models;
using MELDARIA.M864D.Network.Common;
using MELDARIA.M864D.Network.Models;
using Res = MELDARIA.M864D.Network.Properties.Resources;

namespace MELDARIA.M864D.Network.ViewModels
{
    /// <summary>
    /// ユニットのIP設定変更ダイアログ（IPSettingDlg）のビューモデル
    /// OKで対象ユニットの設定を書き換え、送信待ち（IsUpdated）にする
    /// </summary>
    public class IPSettingViewModel : ViewModel, IValidationInfo
    {
        TOAIPCFG _unit;
        string _hostAddress;
        string _subnetMask;
        string _defaultGW;
        bool _isEditGWEnabled;
        ViewCommand _okCommand;

        public bool IsIPSetting { get { return true; } }

        public string HostAddress
        {
            get { return _hostAddress; }
            set { _hostAddress = value; RaisePropertyChanged(() => HostAddress); OKCommand.RaiseCanExecuteChanged(); }
        }

        public string SubnetMask
        {
            get { return _subnetMask; }
            // Also raises HostAddress, because host validation depends on the mask.
            set { _subnetMask = value; RaisePropertyChanged(() => SubnetMask); RaisePropertyChanged(() => HostAddress); OKCommand.RaiseCanExecuteChanged(); }
        }

        public string DefaultGW
        {
            get { return _defaultGW; }
            set { _defaultGW = value; RaisePropertyChanged(() => DefaultGW); OKCommand.RaiseCanExecuteChanged(); }
        }

        //--------------------------------------------------------------------
        // <summary>
        // デフォルトゲートウェイを編集するか
        // </summary>
        //--------------------------------------------------------------------
        public bool IsEditGWEnabled
        {
            get { return _isEditGWEnabled; }
            // Also raises DefaultGW, because the gateway is validated only while editing is
            // enabled.
            set { _isEditGWEnabled = value; RaisePropertyChanged(() => IsEditGWEnabled); RaisePropertyChanged(() => DefaultGW); OKCommand.RaiseCanExecuteChanged(); }
        }

        public ViewCommand OKCommand
        {
            get
            {
                if (_okCommand == null)
                    _okCommand = new ViewCommand(this.OK, () => !this.HasError);
                return _okCommand;
            }
        }

        //--------------------------------------------------------------------
        // <summary>
        // 対象ユニットの現在値を設定
        // </summary>
        //--------------------------------------------------------------------
        public void ResetValue(TOAIPCFG unit)
        {
            // Must be called before OK, which writes into this unit object.
            _unit = unit;
            HostAddress = unit.HostAddress.ToString();
            SubnetMask = unit.SubnetMask.ToString();
            DefaultGW = unit.DefaultGW.ToString();
            // Starts disabled, so the unit's gateway is kept unless the user turns editing on.
            IsEditGWEnabled = false;
        }

        void OK()
        {
            // Writes directly into the unit passed to ResetValue.
            _unit.HostAddress = IPConfig.ParseIPv4(HostAddress);
            _unit.SubnetMask = IPConfig.ParseIPv4(SubnetMask);
            // With editing off, the unit keeps its old gateway even if the text was changed.
            if (IsEditGWEnabled)
                _unit.DefaultGW = IPConfig.ParseIPv4(DefaultGW);
            // 送信待ち
            _unit.IsUpdated = true;
            this.Messenger.RaiseAsync(new WindowActionMessage(WindowAction.Close, "Close"));
        }

        #region IValidationInfo
        public string this[string columnName]
        {
            get { return this.GetPropertyError(columnName); }
        }

        public string Error
        {
            get { return this.GetError(); }
        }

        public bool HasError
        {
            get { return !string.IsNullOrEmpty(this.Error); }
        }

        public string OnValidate(string propertyName)
        {
            // Parsed once for every property. It is null when the text does not parse, and the
            // host check then gets a null mask.
            IPAddress mask = IPConfig.ParseIPv4(SubnetMask);
            switch (propertyName)
            {
                case "HostAddress":
                    if (!IPConfig.CheckIPAddress(IPConfig.ParseIPv4(HostAddress), mask))
                        return Res.IP_MES_INVALIDADDRESS;
                    break;
                case "SubnetMask":
                    if (mask == null)
                        return Res.IP_MES_INVALIDADDRESS;
                    break;
                case "DefaultGW":
                    // An invalid gateway text blocks OK only while gateway editing is enabled.
                    if (IsEditGWEnabled && IPConfig.ParseIPv4(DefaultGW) == null)
                        return Res.IP_MES_INVALIDADDRESS;
                    break;
            }
            return null;
        }
        #endregion
    }
}
