using System;
using System.Net;
using Livet;
using Livet.Messaging.Windows;
using MELDARIA.WPFHelper.Models;
using MELDARIA.M864D.Network.Common;
using Res = MELDARIA.M864D.Network.Properties.Resources;

namespace MELDARIA.M864D.Network.ViewModels
{
    /// <summary>
    /// ユニット追加ダイアログ（IPSettingDlg）のビューモデル
    /// 入力されたアドレスをUnitAddressとして返す
    /// </summary>
    public class AddUnitViewModel : ViewModel, IValidationInfo
    {
        string _hostAddress;
        ViewCommand _okCommand;

        //--------------------------------------------------------------------
        // <summary>
        // 追加するユニットのアドレス（OKで確定）
        // </summary>
        //--------------------------------------------------------------------
        public IPAddress UnitAddress { get; private set; }

        //--------------------------------------------------------------------
        // <summary>
        // IP設定項目の表示（追加時はホストアドレスのみ）
        // </summary>
        //--------------------------------------------------------------------
        public bool IsIPSetting { get { return false; } }

        public string HostAddress
        {
            get { return _hostAddress; }
            set
            {
                _hostAddress = value;
                RaisePropertyChanged(() => HostAddress);
                // Each edit re-evaluates whether OK is enabled.
                OKCommand.RaiseCanExecuteChanged();
            }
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
        // 初期値を設定
        // </summary>
        //--------------------------------------------------------------------
        public void ResetValue()
        {
            // Cleared so a dialog closed without OK leaves UnitAddress null.
            UnitAddress = null;
            HostAddress = string.Empty;
        }

        void OK()
        {
            // Runs only when OK is enabled, that is after HostAddress has passed OnValidate.
            UnitAddress = IPAddress.Parse(HostAddress);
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
            // Null or an empty Error string means the input is valid.
            get { return !string.IsNullOrEmpty(this.Error); }
        }

        public string OnValidate(string propertyName)
        {
            // Checked with a null mask, while the IP setting dialog checks the host against the
            // entered subnet mask.
            if (propertyName == "HostAddress" && !IPConfig.CheckIPAddress(IPConfig.ParseIPv4(HostAddress), null))
                return Res.IP_MES_INVALIDADDRESS;
            return null;
        }
        #endregion
    }
}
