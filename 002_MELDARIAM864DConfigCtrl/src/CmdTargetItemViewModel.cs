/*
 * Wraps an ExtCmdTargetDataObj for a WPF view, showing its IP address as four octet text fields
 * and its port number as text, and checks each edit before writing it back to the data object. The
 * octet strings live in a private array: LoadIPAddressData fills it from the stored UInt32, and
 * SetIPAddressData writes it back after an edit is accepted. Validation messages are kept per
 * property name in _errors, and the IDataErrorInfo members merge them with the data object's own
 * errors. Change notices from the data object reload the octets and refresh the port text.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using MELDARIA.M864D.Data;

namespace MELDARIA.M864D.ConfigCtrl
{
    public class CmdTargetItemViewModel : MVVMHelper.DataViewModelBase, IDataErrorInfo
    {
        /// <summary>
        /// Four octet strings, seeded from IPAddress.Any; the constructor overwrites them at once
        /// through LoadIPAddressData.
        /// </summary>
        private string[] _ipAddressStrings = (from ip in System.Net.IPAddress.Any.GetAddressBytes() select ip.ToString()).ToArray();
        /// <summary>
        /// Holds the last port text typed, valid or not; the PortNoText getter reads the data
        /// object instead, so this field only feeds validation.
        /// </summary>
        private string _PortNoText = string.Empty;
        /// <summary>
        /// Maps a property name to its validation message; any entry makes HasError true.
        /// </summary>
        private Dictionary<String, String> _errors = new Dictionary<String, String>();

        public CmdTargetItemViewModel(ExtCmdTargetDataObj objData) : base(objData)
        {
            try
            {
                this.LoadIPAddressData();
            }
            catch (Exception exp)
            {
                WPFHelper.LoggingHelper.ErrorLog(exp);
                // The failure is logged and then passed on, so construction does not finish with
                // unloaded octets.
                throw exp;
            }
        }

        private ExtCmdTargetDataObj DataObj
        {
            get { return _data as ExtCmdTargetDataObj; }
        }

        public int TargetNo
        {
            get { return this.DataObj.TargetNo; }
        }

        public String NameText
        {
            get { return this.DataObj.NameText; }
            set { this.DataObj.NameText = value; }
        }

        public String IpAddress1
        {
            get { return this._ipAddressStrings[0]; }
            set
            {
                // An unchanged value returns early, with no notification and no revalidation.
                if (this._ipAddressStrings[0] == value) return;
                this._ipAddressStrings[0] = value;
                this.OnPropertyChanged("IpAddress1");
                // The address is written back only when no error is recorded for any property, so
                // an invalid port or another bad octet also holds back this octet.
                if (this.IsEnableIPAddressItemText("IpAddress1",this.IpAddress1))
                    this.SetIPAddressData();
            }
        }

        public String IpAddress2
        {
            get { return this._ipAddressStrings[1]; }
            set
            {
                if (this._ipAddressStrings[1] == value) return;
                this._ipAddressStrings[1] = value;
                this.OnPropertyChanged("IpAddress2");
                if (this.IsEnableIPAddressItemText("IpAddress2",this.IpAddress2))
                    this.SetIPAddressData();
            }
        }

        public String IpAddress3
        {
            get { return this._ipAddressStrings[2]; }
            set
            {
                if (this._ipAddressStrings[2] == value) return;
                this._ipAddressStrings[2] = value;
                this.OnPropertyChanged("IpAddress3");
                if (this.IsEnableIPAddressItemText("IpAddress3",this.IpAddress3))
                    this.SetIPAddressData();
            }
        }

        public String IpAddress4
        {
            get { return this._ipAddressStrings[3]; }
            set
            {
                if (this._ipAddressStrings[3] == value) return;
                this._ipAddressStrings[3] = value;
                this.OnPropertyChanged("IpAddress4");
                if(this.IsEnableIPAddressItemText("IpAddress4",this.IpAddress4))
                    this.SetIPAddressData();
            }
        }

        public String IPAddressText
        {
            // Built from the stored UInt32, so it shows only values that passed validation, not
            // the text being typed.
            get{ return DataObj.IPAddress.UInt32ToIPAddress().ToString(); }
        }

        public String PortNoText
        {
            get { return this.DataObj.PortNo.ToString(); }
            set
            {
                // The raw text is stored first because ValidatePortNoTextValue reads this field,
                // not the setter's argument.
                _PortNoText = value;
                if(this.IsEnablePortNoText())
                {
                    // Validation has already confirmed that the text parses as a UInt32 and passes
                    // the range check.
                    UInt32 unValue = Convert.ToUInt32(value);
                    this.DataObj.PortNo = unValue;
                    this.SetIPAddressData();
                }
                // Raised even when the text is rejected; the getter then reports the stored port,
                // not the rejected text.
                this.OnPropertyChanged("PortNoText");
            }
        }

        public override void DataModel_NotifyPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            try
            {
                // An IPAddress change on the data object reloads all four octet strings and raises
                // their notifications.
                if (e.PropertyName == "IPAddress")
                    this.LoadIPAddressData();
                if (e.PropertyName == "PortNo")
                    this.OnPropertyChanged("PortNoText");
                base.DataModel_NotifyPropertyChanged(sender, e);
            }
            catch (Exception exp)
            {
                WPFHelper.LoggingHelper.ErrorLog(exp);
            }
        }

        public Boolean IsEnableIPAddressItemText(String strIPAddressItemName, String strIPAddressItem)
        {
            var unValue = (UInt32)0;
            var strMessage = this.ValidateIPAddressItemTextValue(strIPAddressItem, out unValue);
            if (String.IsNullOrEmpty(strMessage))
                this.ClearError(strIPAddressItemName);
            else
                this.SetError(strIPAddressItemName, strMessage);
            // Returns whether any error remains, not only this octet's error.
            return !this.HasError;
        }

        protected String ValidateIPAddressItemTextValue(String strIPAddressItem, out UInt32 unValue)
        {
            unValue = 0;
            String strMessage = null;
            // Example: "" gives the no-input message, "-1" or "abc" fail TryParse and give the
            // effective-value message, and "300" parses but exceeds 0xff, which gives "0 - 255".
            if (String.IsNullOrEmpty(strIPAddressItem))
            {
                strMessage = Data.Properties.Resources.MES_ERROR_VALUE_NOINPUT;
            }
            else if (!UInt32.TryParse(strIPAddressItem, out unValue))
            {
                strMessage = Data.Properties.Resources.MES_ERROR_EFFECTIVEVALUE_NOINPUT;
            }
            else if (unValue < 0 || unValue > 0xff)
            {
                strMessage = "0 - 255";
            }
            return strMessage;
        }

        public Boolean IsEnablePortNoText()
        {
            var unValue = (UInt32)0;
            var strMessage = this.ValidatePortNoTextValue(out unValue);
            if (String.IsNullOrEmpty(strMessage))
            {
                var unValidateValue = (UInt32)0;
                // Format checks passed, so the range rule from
                // ExtCmdTargetDataObj.ValidatePortNoValue decides; its out value is not used here.
                strMessage = this.GetValidatePortNoMessage(unValue, out unValidateValue);
                if (String.IsNullOrEmpty(strMessage))
                    this.ClearError("PortNoText");
                else
                    this.SetError("PortNoText", strMessage);
            }
            else
                this.SetError("PortNoText", strMessage);
            // Like the octet check, this reflects errors on every property.
            return !this.HasError;
        }

        protected String ValidatePortNoTextValue(out UInt32 unValue)
        {
            unValue = 0;
            String strMessage = null;
            if (String.IsNullOrEmpty(this._PortNoText))
            {
                strMessage = Data.Properties.Resources.MES_ERROR_VALUE_NOINPUT;
            }
            else if (!UInt32.TryParse(this._PortNoText, out unValue))
            {
                strMessage = Data.Properties.Resources.MES_ERROR_EFFECTIVEVALUE_NOINPUT;
            }
            return strMessage;
        }

        protected String GetValidatePortNoMessage(UInt32 unValue, out UInt32 unValidateValue)
        {
            return Data.ExtCmdTargetDataObj.ValidatePortNoValue(unValue, out unValidateValue);
        }

        private void LoadIPAddressData()
        {
             // BitConverter uses machine byte order; reversing it on little-endian machines puts
             // the most significant byte first. Example: 0xC0A80001 gives bytes C0, A8, 00, 01, so
             // IpAddress1 to IpAddress4 become "192", "168", "0", "1".
             Byte[] arrByte = BitConverter.GetBytes(this.DataObj.IPAddress);
            if (BitConverter.IsLittleEndian)
                Array.Reverse(arrByte);
            for (int i = 0; i < 4; i++)
                this._ipAddressStrings[i] = arrByte[i].ToString();
            // IPAddressText is raised too, since it is derived from the same stored value.
            this.OnPropertyChanged("IpAddress1");
            this.OnPropertyChanged("IpAddress2");
            this.OnPropertyChanged("IpAddress3");
            this.OnPropertyChanged("IpAddress4");
            this.OnPropertyChanged("IPAddressText");
        }

        private void SetIPAddressData()
        {
            var ipAddress = this._ipAddressStrings.ConvertToIPAddress();
            // When the octet strings do not convert to an address, IPAddress.Any is stored
            // instead.
            if (ipAddress == null)
                ipAddress = System.Net.IPAddress.Any;
            this.DataObj.IPAddress = ipAddress.IPAddressToUInt32();
        }

        //*****************************************************************************
        //
        // IDataErrorInfoの実装用メソッド
        //
        //*****************************************************************************
        public String Error
        {
            get
            {
                // Each non-null view-model message goes on its own line, followed by the data
                // object's error when it is not empty.
                var builderError = new System.Text.StringBuilder();
                foreach (var item in this._errors)
                {
                    if (item.Value != null)
                        builderError.AppendLine(item.Value);
                }
                String strDataError = this.DataObj.Error;
                if(!String.IsNullOrEmpty(strDataError))
                    builderError.AppendLine(strDataError);
                return builderError.ToString();
            }
        }

        public String this[String columnName]
        {
            get
            {
                String strValue = null;
                // A view-model message takes priority; a missing or empty one falls back to the
                // data object's indexer.
                this._errors.TryGetValue(columnName, out strValue);
                if(String.IsNullOrEmpty(strValue))
                    strValue = this.DataObj[columnName];
                return strValue;
            }
        }

        protected void SetError(String propertyName, String errorMessage)
        {
            // The indexer replaces any earlier message for the same property, and HasError is
            // raised even when the message is unchanged.
            this._errors[propertyName] = errorMessage;
            this.OnPropertyChanged("HasError");
        }

        protected void ClearError(String propertyName)
        {
            // HasError is raised only when an entry was actually removed.
            if (this._errors.ContainsKey(propertyName))
            {
                this._errors.Remove(propertyName);
                this.OnPropertyChanged("HasError");
            }
        }

        protected void ClearErrors()
        {
            // Removes every message and raises HasError even when the dictionary was already
            // empty.
            this._errors.Clear();
            this.OnPropertyChanged("HasError");
        }

        public Boolean HasError
        {
            // Counts only view-model messages; errors reported by the data object do not make this
            // true.
            get { return this._errors.Count != 0; }
        }
    }
}
