/*
 * Holds an IPv4 address as four editable text fields, starting from a given IPAddress and title.
 * Each field setter raises its own change and IsSettingOK. Reading IsSettingOK runs CheckEntries,
 * which validates the four texts and, when they form a valid address, replaces Address and raises
 * its change. Address therefore follows the edits only when IsSettingOK is read, for example by a
 * binding or by a caller checking it before using Address. The static IsValidEntry overloads parse
 * one field and test it against a range.
 */
using System;
using System.Net;
using System.Windows;

namespace MELDARIA.M864D.ConfigCtrl
{
    /// <summary>
    /// IPアドレスセット用のViewModel
    /// </summary>
    public class IPAddressViewModel : MELDARIA.MVVMHelper.ViewModelBase
    {
        #region フィールド
        /// <summary>
        /// 各Entry用の文字列
        /// </summary>
        private string _Entry1Text;

        /// <summary>
        /// 各Entry用の文字列
        /// </summary>
        private string _Entry2Text;

        /// <summary>
        /// 各Entry用の文字列
        /// </summary>
        private string _Entry3Text;

        /// <summary>
        /// 各Entry用の文字列
        /// </summary>
        private string _Entry4Text;
        #endregion

        #region プロパティ
        #region コンストラクタ

        /// <summary>
        /// 標準コンストラクタ
        /// </summary>
        /// <param name="strTitle"></param>
        /// <param name="ipAddress"></param>
        public IPAddressViewModel(string strTitle, IPAddress ipAddress)
        {
            // A null ipAddress fails at GetAddressBytes; the exception is logged and rethrown.
            try
            {
                this.TitleText = strTitle;
                this.Address = ipAddress;

                byte[] bAddress = Address.GetAddressBytes();

                // Backing fields are written directly, so the setters' IsSettingOK notification
                // does not run here; the four field notifications are raised explicitly below.
                this._Entry1Text = bAddress[0].ToString();
                this._Entry2Text = bAddress[1].ToString();
                this._Entry3Text = bAddress[2].ToString();
                this._Entry4Text = bAddress[3].ToString();

                OnPropertyChanged("Entry1Text");
                OnPropertyChanged("Entry2Text");
                OnPropertyChanged("Entry3Text");
                OnPropertyChanged("Entry4Text");
            }
            catch (Exception exp)
            {
                WPFHelper.LoggingHelper.ErrorLog(exp);
                throw exp;
            }
            return;
        }
        #endregion


        #region 参照用IPアドレスのプロパティ

        /// <summary>
        /// 表示タイトル文字列
        /// </summary>
        public string TitleText { get; private set; }

        /// <summary>
        /// 表示用のIPアドレス
        /// </summary>
        public IPAddress Address { get; private set; }
        #endregion

        #region 設定用IPアドレスのプロパティ

        /// <summary>
        /// 編集可能であることを示すフラグ
        /// </summary>
        public bool IsEnableEdit { get { return true; } }

        /// <summary>
        /// 有効な設定していると判断したかどうか返す
        /// （汎用処理用）
        /// </summary>
        public bool IsSettingOK
        {
            get
            {
                // The array is rebuilt on each read, so the check always sees the current field
                // texts.
                string[] strAry = new string[]{this.Entry1Text, this.Entry2Text, 
                                                this.Entry3Text, this.Entry4Text };
                return CheckEntries(strAry);
            }
        }

        /// <summary>
        /// アドレス欄1設定用
        /// </summary>
        public string Entry1Text
        {
            get { return _Entry1Text; }
            // Raising IsSettingOK with each edit makes a bound view re-read it, which also
            // refreshes Address when the new text completes a valid address.
            set 
            { 
                _Entry1Text = value;

                OnPropertyChanged("Entry1Text");
                OnPropertyChanged("IsSettingOK");
            }
        }

        /// <summary>
        /// アドレス欄2設定用
        /// </summary>
        public string Entry2Text
        {
            get { return _Entry2Text; }
            set
            {
                _Entry2Text = value;

                OnPropertyChanged("Entry2Text");
                OnPropertyChanged("IsSettingOK");
            }
        }

        /// <summary>
        /// アドレス欄3設定用
        /// </summary>
        public string Entry3Text
        {
            get { return _Entry3Text; }
            set
            {
                _Entry3Text = value;

                OnPropertyChanged("Entry3Text");
                OnPropertyChanged("IsSettingOK");
            }
        }

        /// <summary>
        /// アドレス欄4設定用
        /// </summary>
        public string Entry4Text
        {
            get { return _Entry4Text; }
            set
            {
                _Entry4Text = value;

                OnPropertyChanged("Entry4Text");
                OnPropertyChanged("IsSettingOK");
            }
        }
        #endregion // 設定用IPアドレスのプロパティ
        #endregion

        #region IPアドレスパーツチェック

        /// <summary>
        /// 範囲IPアドレス編集チェック
        /// </summary>
        /// <param name="aryEntries"></param>
        /// <returns></returns>
        private bool CheckEntries(string[] aryEntries)
        {
            // Any exception, such as a null field text, is logged and reported as invalid rather
            // than thrown.
            try
            {
                bool b = true;

                // 1. 数字欄が変かどうかをエントリ毎に探す
                foreach (string text in aryEntries)
                {
                    bool bFlag = true;
                    int nResult;

                    // Checks stop at the first failing field. An empty field fails. An entry whose
                    // text matches the first field's text must lie in 0 to 223 and must not be
                    // 127, so 224 and 127 fail there while 223 passes. Every other entry must lie
                    // in 0 to 255.
                    if (text.Length < 1)
                    {
                        bFlag = false; // 空欄ならFalse計上
                    }
                    else if (text == aryEntries[0])
                    {
                        // 先頭の場合のIPAddressとしての要件チェック
                        if (!IsValidEntry(text, 0, 223, out nResult))
                        {
                            bFlag = false;
                        }
                        else if (nResult == 127)
                        {
                            bFlag = false;
                        }
                    }
                    else if (!IsValidEntry(text, 0, 255, out nResult))
                    {
                        bFlag = false;
                    }

                    if (!bFlag)
                    {
                        b = false; // 間違いがあったら全フラグへFalse計上
                        break;
                    }
                }

                // 2. 計算値不良の時はアドレスは作成しない
                if (b)
                {
                    // 数値たちからアドレス文字に
                    string sRslt = string.Format("{0}.{1}.{2}.{3}",
                        aryEntries[0], aryEntries[1], aryEntries[2], aryEntries[3]);

                    // アドレスとして取得実施
                    IPAddress addrResult = null;
                    // The joined texts are parsed as an address; only a successful parse replaces
                    // Address, so an invalid edit leaves the last valid Address in place.
                    if (IPAddress.TryParse(sRslt, out addrResult))
                    {
                        if (null != addrResult)
                        {
                            this.Address = IPAddress.Parse(sRslt);
                            OnPropertyChanged("Address");

                            return true;
                        }
                    }
                }

                // 不正なアドレス
                return false;
            }
            catch (Exception exp)
            {
                WPFHelper.LoggingHelper.ErrorLog(exp);
                return false;
            }
        }

        /// <summary>
        /// 0～255の範囲でエントリを検査
        /// </summary>
        /// <param name="sEntry"></param>
        /// <param name="nResult"></param>
        /// <returns></returns>
        public static bool IsValidEntry(string sEntry, out int nResult)
        {
            // Shortcut for the full 0 to 255 range.
            return IsValidEntry(sEntry, 0, 255, out nResult);
        }

        /// <summary>
        /// 指定範囲でエントリを検査
        /// </summary>
        /// <param name="sEntry"></param>
        /// <param name="nMin"></param>
        /// <param name="nMax"></param>
        /// <param name="nResult"></param>
        public static bool IsValidEntry(string sEntry, int nMin, int nMax, out int nResult)
        {
            // Text that does not parse as an int fails. Text that parses but is out of range also
            // fails with nResult still set, e.g. "300" against 0 to 255 returns false with nResult
            // 300.
            if (int.TryParse(sEntry, out nResult))
            {
                if (nResult >= nMin && nResult <= nMax)
                {
                    return true;
                }
            }
            return false;
        }

        #endregion
    }
}
