/*
 * Stores one external-control target's IP address and port for the configuration dialog. The
 * address is held as a 32-bit value with the first octet in the high byte. The port is clamped to
 * 1025–65535 whenever it goes through its setter. The object round-trips through a binary stream
 * (name first, then address, then port) and through one CSV row. It also supplies WPF validation
 * through IDataErrorInfo, backed by a dictionary of per-property messages.
 */
using System;
using System.Net;
using System.ComponentModel;
using System.Collections.Generic;
using System.IO;
using System.Text;
using MELDARIA.MVVMHelper;
using MELDARIA.WPFHelper;

namespace MELDARIA.M864D.Data
{
    
    /// <summary>
    /// 外部制御ターゲットデータオブジェクトクラス
    /// </summary>
    public class ExtCmdTargetDataObj : NameDataObj, IStaticData, IConfigDialogData, ICloneable, IDataErrorInfo, IReadWriteCSVData
    {
        #region フィールド

        /// <summary> IPアドレス </summary>
        private UInt32 _IPADDRESS;
        /// <summary> ポート番号 </summary>
        private UInt32 _PORTNO;

        /// <summary> エラー用辞書 </summary>
        private Dictionary<String, String> _errors = new Dictionary<String, String>();

        #endregion フィールド

        #region コンストラクタ
        /// <summary> コンストラクタ </summary>
        public ExtCmdTargetDataObj (Int32 nTargetNo)
            : base()
        {
            try
            {
                TargetNo = nTargetNo;
                // Defaults are applied at construction, so a new target starts with address 0 and
                // port 1025 before anything is read.
                InitializeData();
            }
            catch (Exception exp)
            {
                MELDARIA.WPFHelper.LoggingHelper.ErrorLog(exp);
                throw exp;
            }
        }
        /// <summary> コピーコンストラクタ</summary>
        private ExtCmdTargetDataObj(ExtCmdTargetDataObj org)
            : base(org.NameText)
        {
            try
            {
                TargetNo = org.TargetNo;
                // Assigns through the setters, so the copy raises change notifications and clamps
                // the port again.
                IPAddress = org._IPADDRESS;
                PortNo    = org._PORTNO;
            }
            catch (Exception exp)
            {
                MELDARIA.WPFHelper.LoggingHelper.ErrorLog(exp);
                throw exp;
            }
        }
        #endregion コンストラクタ

        #region プロパティ

        /// <summary> ターゲット番号 </summary>
        public Int32 TargetNo { get; private set; }


        /// <summary> IPアドレス</summary>
        public UInt32 IPAddress
        {
            get { return _IPADDRESS; }
            set
            {
                _IPADDRESS = value;
                OnNotifyPropertyChanged("IPAddress");
            }
        }
        
        /// <summary> ポート番号 </summary>
        public UInt32 PortNo
        {
            get { return _PORTNO; }
            set
            {
                UInt32 unValue;
                // The returned message is discarded; only the clamped value is kept. For example,
                // 80 becomes 1025 and 70000 becomes 65535, while 8080 is stored as is.
                ValidatePortNoValue(value, out unValue);
                _PORTNO = unValue;
                OnNotifyPropertyChanged("PortNo");
            }
        }
        
        #endregion プロパティ

        #region メソッド
        /// <summary> 入力値をチェックし OutのパラメータにCHECK済みの値を返す </summary>
        /// <param name="unValue">入力値</param>
        /// <param name="unValidateValue">チェック済み値</param>
        /// <returns>エラーメッセージ</returns>
        public static String ValidatePortNoValue(UInt32 unValue, out UInt32 unValidateValue)
        {
            // The out value starts as the input, and the method returns null when the value is in
            // range.
            unValidateValue = unValue;

            // ポート番号:1025 - 65535
            // 範囲外の値を入力してきたら MaxかMin
            UInt32 unPortMax = 65535;
            UInt32 unPortMin = 1025;

            if (unValue < unPortMin)
            {
                unValidateValue = unPortMin;
                return "Min : " + unPortMin.ToString();
            }
            else if (unPortMax < unValue)
            {
                unValidateValue = unPortMax;
                return "Max : " + unPortMax.ToString();
            }

            return null;
        }
        /// <summary> ストリームからパラメータを読み込む </summary>
        public void Read(Stream ms, UInt32 nFileVersion)
        {
            BinaryReader br = new BinaryReader(ms);
            // The name is read first via the base class, then 4 bytes of address and 4 of port,
            // mirroring Write. The reader is not disposed, so the caller's stream stays open.
            base.Read(ms, nFileVersion);
            IPAddress        = br.ReadUInt32();
            // A stored port outside the range is clamped on load.
            PortNo           = br.ReadUInt32();
        }
        /// <summary> ストリームにパラメータを書きこむ </summary>
        public void Write(Stream ms)
        {
            BinaryWriter bw = new BinaryWriter(ms);
            base.Write(ms);
            // Raw fields are written little-endian by BinaryWriter, in the same order Read
            // expects.
            bw.Write(_IPADDRESS);
            bw.Write(_PORTNO);
        }

        /// <summary> 初期化 </summary>
        public void InitializeData()
        {
            base.InitializeData();
            _IPADDRESS = 0x00000000;
            // 0x401 is 1025, the lowest port the validator accepts.
            _PORTNO    = 0x00000401;

            OnNotifyPropertyChanged("IPAddress");
            OnNotifyPropertyChanged("PortNo");
        }
        /// <summary> 情報の貼り付けを行う </summary>
        public override void PasteAllParameters(IConfigDialogData objConfigData)
        {
            // Data of any other type is ignored, leaving this object unchanged.
            if (objConfigData is ExtCmdTargetDataObj)
            {
                // Fields are assigned directly, so no IPAddress or PortNo notification is raised,
                // and the port is not re-validated.
                _IPADDRESS  = (objConfigData as ExtCmdTargetDataObj)._IPADDRESS;
                _PORTNO     = (objConfigData as ExtCmdTargetDataObj)._PORTNO;
                base.PasteAllParameters(objConfigData);
            }
        }
        /// <summary> クローンを作成する </summary>
        public object Clone()
        {
            return new ExtCmdTargetDataObj(this);
        }
        #endregion メソッド

        #region IDataErrorInfo メンバ

        /// <summary> Error </summary>
        public string Error
        {
            get 
            {
                // Joins every non-null message, one per line, and yields an empty string when
                // there are none.
                StringBuilder stb = new StringBuilder();

                foreach (KeyValuePair<String, String> kv in _errors)
                {
                    if (kv.Value != null)
                    {
                        stb.AppendLine(kv.Value);
                    }
                }

                return stb.ToString(); ;
            }
        }

        /// <summary> Name で指定されたエラーを返す </summary>
        /// <param name="columnName">プロパティ名</param>
        /// <returns></returns>
        public string this[string columnName]
        {
            get { 
                // dictにプロパティ名をキーにエラーメッセージを返す

                String strError = null;

                // A property with no entry leaves strError null, which WPF treats as valid.
                _errors.TryGetValue(columnName, out strError);

                return strError;
            }
        }

        /// <summary> エラーを報告する。</summary>
        /// <param name="propertyName">プロパティ名</param>
        /// <param name="errorMessage">エラーメッセージ</param>
        protected void SetDataError(String propertyName, String errorMessage)
        {
            // Storing a null message still adds an entry, so HasDataError becomes true even though
            // Error omits that message.
            _errors[propertyName] = errorMessage;
            OnNotifyPropertyChanged("HasDataError");
        }
        /// <summary> エラーを報告を取り消し、正常に修正する </summary>
        /// <param name="propertyName">プロパティ名</param>
        protected void ClearDataError(String propertyName)
        {
            if (_errors.ContainsKey(propertyName))
            {
                _errors.Remove(propertyName);
                OnNotifyPropertyChanged("HasDataError");
            }
        }

        /// <summary> エラーを報告を取り消し、正常に修すべて正する </summary>
        protected void ClearDataErrors()
        {
            _errors.Clear();
            OnNotifyPropertyChanged("HasDataError");
        }

        /// <summary> Errorからのエラーが存在するか判定する </summary>
        /// <returns>true:エラー有り false:なし</returns>
        public bool HasDataError
        {
            // Counts entries, not non-null messages.
            get { return (_errors.Count == 0) ? false : true; }
        }
       
        #endregion

        #region IReadWriteCSVData メンバ
        /// <summary> CSV から OBJ読込み</summary>
        /// <param name="csvRow"> CSVファイルの１行分の文字列配列 </param>
        public void ReadCSV(String[] csvRow)
        {
            // csvRow[0] : 書式IDの文字列
            // csvRow[1] : "T": ExCmdTargetなので固定でT

            // csvRow[2] : IPAddress
            IPAddress ip;
            // Unparsable text falls back to the loopback address rather than failing.
            if (!System.Net.IPAddress.TryParse(csvRow[2], out ip))
            {
                ip = System.Net.IPAddress.Parse("127.0.0.1");
            }
            byte[] b = ip.GetAddressBytes();
            if (BitConverter.IsLittleEndian)
            {
                Array.Reverse(b);
            }
            IPAddress = BitConverter.ToUInt32(b, 0);

            // csvRow[3] : PortNO
            PortNo = Convert.ToUInt32(csvRow[3]);

            // csvRow[4] : Name(引用符は外部で除去)
            this.NameText = String.Copy(csvRow[4]);

        }
        /// <summary> OBJ から CSV書き出し</summary>
        /// <param name="sw"> StreamWriter </param>
        public void WriteCSV(StreamWriter sw)
        {
            // Writes the fields T, target number, dotted address, port and name, ending with CRLF.
            // The name is written as is.
            sw.Write("T");
            sw.Write(",");
            sw.Write(TargetNo);
            sw.Write(",");

            // Converts the packed value back to an address so it can be written in dotted form.
            IPAddress ip = MELDARIANetworkHelper.UInt32ToIPAddress(this.IPAddress);
            sw.Write(ip.ToString());

            sw.Write(",");
            sw.Write(PortNo);
            sw.Write(",");
            sw.Write(NameText);
            sw.Write("\r\n");
        }
        #endregion
    }
}
