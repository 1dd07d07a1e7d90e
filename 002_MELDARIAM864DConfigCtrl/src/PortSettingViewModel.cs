/*
 * View model that edits the port number of the auxiliary control device as text. The constructor
 * fills SingleValueString from PortNo. Each time that string is set, it announces itself and
 * MeterPortNoText, then runs CanOKExecute so the error state follows every edit. Validation has
 * two stages. ValidateStringValue requires non-empty text that parses as an int. Then
 * PortDataObj.ValidatePortNoValue checks the range and outputs the value to store. OKExecute runs
 * the same stages and writes the result to PortNo. CanOKExecute sets or clears the
 * SingleValueString error and reports OK as available only when offline and the base reports no
 * error.
 */
using System;
using System.Windows;

using MELDARIA.MVVMHelper;
using MELDARIA.WPFHelper;

using MELDARIA.M864D.Data;

namespace MELDARIA.M864D.ConfigCtrl
{
    /// <summary>
    /// 補助コントロール装置ポートの設定ViewModel
    /// </summary>
    public class PortSettingViewModel
        : ErrorCheckDataViewModelBase, ISettingViewModel
    {
        /// <summary>
        /// Value文字列
        /// </summary>
        private string _strValue = string.Empty;

        /// <summary>
        /// コンストラクタ
        /// </summary>
        public PortSettingViewModel()
            : base(DataStatic.Instance.GetPortDataObj())
        {
            try
            {
                // This goes through the property setter, so the starting value is already
                // validated and any error is already recorded when the dialog opens.
                this.SingleValueString = this.DataObj.PortNo.ToString();
            }
            catch (Exception ex)
            {
                LoggingHelper.ErrorLog(ex);
                throw ex;
            }
        }
        #region プロパティ

        /// <summary>
        /// ポートDataObj
        /// </summary>
        public PortDataObj DataObj
        {
            get { return this._data as PortDataObj; }
        }

        #region Setting Item

        /// <summary>
        /// View名の取得
        /// </summary>
        public string ViewName
        {
            get { return Properties.Resources.PORT_TITLE; }
        }

        /// <summary>
        /// 値文字列プロパティ
        /// </summary>
        public string SingleValueString
        {
            get { return this._strValue; }
            set
            {
                this._strValue = value;
                this.OnPropertyChanged("SingleValueString");

                // 装置ポートの読替プロパティを更新
                this.OnPropertyChanged("MeterPortNoText");

                // The return value is ignored. The call is made only to set or clear the error on
                // SingleValueString.
                this.CanOKExecute();
            }
        }

        /// <summary>
        /// 装置ポート読替文字列プロパティ
        /// </summary>
        public string MeterPortNoText
        {
            get
            {
                // Empty text shows nothing. Text that parses shows the value plus one, so "0"
                // becomes "1" and "5" becomes "6". Text that does not parse, such as "x", shows
                // "---".
                if ((string.IsNullOrEmpty(this._strValue)))
                {
                    return string.Empty;
                }

                int tmpValue = 0;
                if ((int.TryParse(this._strValue, out tmpValue)))
                {
                    return (tmpValue + 1).ToString();
                }
                else
                {
                    return "---";
                }
            }
        }

        #endregion

        #endregion

        #region メソッド

        #region ISettingViewModelメソッド

        /// <summary>
        /// SingleValue用数値取得
        /// </summary>
        /// <param name="nValue"></param>
        protected virtual string ValidateStringValue(out int nValue)
        {
            // Returns null when the text parses; otherwise it returns a message. For empty text,
            // nValue stays -1. For text that does not parse, TryParse has already set nValue to 0.
            string retMsg = null;
            nValue = -1;

            // テキストボックスからint値取得
            if (string.IsNullOrEmpty(this._strValue))
            {
                retMsg = "値が入力されていません。";
            }
            else if (!(int.TryParse(this._strValue, out nValue)))
            {
                retMsg = "有効な値が入力されていません。";
            }
            return (retMsg);
        }

        /// <summary>
        /// 値域チェック処理
        /// </summary>
        /// <param name="nValue"></param>
        /// <param name="nValidateValue"></param>
        /// <returns></returns>
        protected string GetValidateMessage(int nValue, out int nValidateValue)
        {
            // The range rule lives in PortDataObj. Whatever it writes to nValidateValue comes back
            // here together with any message.
            return PortDataObj.ValidatePortNoValue(nValue, out nValidateValue);
        }

        /// <summary>
        /// 値設定
        /// </summary>
        /// <param name="nValidateValue"></param>
        protected void SetValidateValue(int nValidateValue)
        {
            // 値を設定
            this.DataObj.PortNo = nValidateValue;
        }

        /// <summary>
        /// OKコマンド実行
        /// </summary>
        public void OKExecute()
        {
            int nValue;
            // When the text is empty or does not parse, OK does nothing and PortNo keeps its old
            // value.
            string e = ValidateStringValue(out nValue);
            if (string.IsNullOrEmpty(e))
            {
                int nValidateValue;
                e = GetValidateMessage(nValue, out nValidateValue);

                // After the range check, nValidateValue is stored below whether or not a message
                // came back. Only the error state depends on the message.
                if (string.IsNullOrEmpty(e))
                {
                    // エラークリア
                    ClearError("SingleValueString");
                }
                else
                {
                    // エラー設定
                    SetError("SingleValueString", e);
                }

                // 値を設定
                SetValidateValue(nValidateValue);
            }
        }

        /// <summary>
        /// OK押下可能なら真
        /// </summary>
        /// <returns></returns>
        public bool CanOKExecute()
        {
            // While online, OK is refused before validation runs, so the error state is not
            // updated then.
            if (DataDynamic.IsOnline)
            {
                return false;
            }

            int nValue;
            string e = ValidateStringValue(out nValue);
            // A parse failure and a range failure both end in SetError on SingleValueString. Only
            // a value that passes both stages clears it.
            if (string.IsNullOrEmpty(e))
            {
                int nValidateValue;
                e = GetValidateMessage(nValue, out nValidateValue);

                if (string.IsNullOrEmpty(e))
                {
                    // エラークリア
                    ClearError("SingleValueString");
                }
                else
                {
                    // エラー設定
                    SetError("SingleValueString", e);
                }
            }
            else
            {
                // エラー設定
                SetError("SingleValueString", e);
            }

            // Returns true only if the base class reports no error after the updates above.
            return (!(this.HasError));
        }

        #endregion

        #endregion
    }
}
