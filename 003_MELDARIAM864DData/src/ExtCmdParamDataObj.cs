/*
 * Holds one external command parameter: a number, a name from NameDataObj, a 56-byte data buffer
 * and a length value. It moves that parameter between memory, a binary stream, CSV rows and
 * clipboard paste. Read and Write keep the same order (base name data, then a 32-bit length, then
 * 56 raw bytes), so a written record reads back unchanged. The buffer is always 56 bytes: the
 * setter, clone and paste build a new array of that size. InitializeData and ReadCSV instead edit
 * the existing array in place and raise the ParamData notification themselves.
 */
namespace MELDARIA.M864D.Data
{
    #region using

    using MELDARIA.UsabilityHelper;
    using MELDARIA.WPFHelper;
    using System;
    using System.Collections.Generic;
    using System.IO;

    #endregion

    #region 外部コマンドパラメータデータクラス
    /// <summary>
    /// 外部コマンドパラメータデータクラス
    /// </summary>
    public class ExtCmdParamDataObj : NameDataObj, IStaticData, IConfigDialogData, ICloneable, IReadWriteCSVData
    {
        #region 宣言

        /// <summary>
        /// 受信データサイズと現在有効なデータサイズ
        /// </summary>
        private uint _LENGTH;

        /// <summary>
        ///受信データ(56Byte)
        /// </summary>
        private Byte[] _DATA = new Byte[56];

        #endregion

        #region プロパティ

        /// <summary>
        /// パラメータ番号
        /// </summary>
        public int ParamNo { get; private set; }

        #region パラメータデータプロパティ

        /// パラメータデータプロパティ
        public byte[] ParamData
        {
            get
            {
                // The getter returns the live buffer, so a caller writing into it changes the
                // stored data without any notification. After such edits, call
                // NotifiParamDataChanged.
                return this._DATA;
            }
            set
            {
                // Copies into a fresh 56-byte array and zero-pads shorter input: a 3-byte value
                // gives those 3 bytes followed by 53 zeros. Input longer than 56 bytes throws
                // IndexOutOfRangeException, and null throws NullReferenceException.
                byte[] aryData = new Byte[56];
                for (int nCount = 0; nCount < value.Length; nCount++)
                {
                    aryData[nCount] = value[nCount];
                }
                this._DATA = aryData;
                this.OnNotifyPropertyChanged("ParamData");
            }
        }

        #endregion

        #region パラメータレングスプロパティ

        /// パラメータレングスプロパティ
        public uint ParamLength
        {
            get
            {
                return this._LENGTH;
            }
            set
            {
                // The length is stored as given, and nothing ties it to the buffer, so a value
                // above 56 is kept.
                this._LENGTH = value;
                this.OnNotifyPropertyChanged("ParamLength");
            }
        }

        #endregion

        #endregion

        #region コンストラクタ
        /// <summary>
        /// 初期化を行うコンストラクタ。
        /// </summary>
        /// <param name="nParamNo">パラメータ番号</param>
        public ExtCmdParamDataObj(int nParamNo)
        {
            try
            {
                this.ParamNo = nParamNo;

                // データを初期化する。
                this.InitializeData();
            }
            catch (Exception stEX)
            {
                LoggingHelper.ErrorLog(stEX);
                // Logs the exception and rethrows it, so a failed construction still reaches the
                // caller.
                throw stEX;
            }
        }
        /// <summary>
        /// Cloneメソッドが呼ばれたときにオブジェクトコピーに使用するコンストラクタ
        /// </summary>
        /// <param name="org">元データ</param>
        private ExtCmdParamDataObj(ExtCmdParamDataObj org)
        {
            try
            {
                this.ParamNo = org.ParamNo;
                this.NameText = org.NameText;
                this._LENGTH = org._LENGTH;
                byte[] aryData = new Byte[56];
                for (int nCount = 0; nCount < this._DATA.Length; nCount++)
                {
                    aryData[nCount] = org._DATA[nCount];
                }
                // Going through the ParamData setter copies the bytes into the clone's own array.
                // The clone and the original therefore never share a buffer.
                this.ParamData = aryData;
            }
            catch (Exception stEX)
            {
                LoggingHelper.ErrorLog(stEX);
                throw stEX;
            }
        }
        #endregion

        #region string型をbyte[]型に変換するメソッド
        /// <summary>
        /// string型をbyte[]型に変換する
        /// </summary>
        /// <param name="sData">変換するstring変数</param>
        /// <returns>56byte</returns>
        public static Byte[] GetDataArray(string sData)
        {
            // 56文字で定義する
            char[] aryChar = new char[56];

            // Takes at most the first 56 characters, and the rest of aryChar stays '\0', so
            // shorter text becomes zero-padded bytes. For example, "AB" gives 65, 66 and then 54
            // zeros.
            char[] chrText1 = sData.ToCharArray(0, sData.Length <= 56 ? sData.Length : 56);
            chrText1.CopyTo(aryChar, 0);
            Byte[] aryData = new Byte[56];
            for (int nCount = 0; nCount < aryData.Length; nCount++)
            {
                // Convert.ToByte on a char throws OverflowException for any character above 255,
                // so only single-byte characters convert.
                aryData[nCount] = Convert.ToByte(aryChar[nCount]);
            }
            return aryData;
        }
        #endregion

        #region byte[]型をstring型に変換するメソッド
        /// <summary>
        /// 受信データからbyte[]型をstring型に変換する
        /// </summary>
        /// <param name="aryTextBuffer">受信データ(56Byte)</param>
        /// <returns>変換する文字列</returns>
        public static string GetDataString(byte[] aryTextBuffer)
        {
            // 56文字で定義する
            char[] aryChar = new char[56];

            // 56文字をaryCharに分解する
            for (int nCount = 0; nCount < aryTextBuffer.Length; nCount++)
            {
                // Each byte becomes the char with the same code, and a buffer longer than 56 bytes
                // throws IndexOutOfRangeException. Only trailing zeros are trimmed afterwards, so
                // the bytes 65, 0, 66, 0 give "A\0B" with the middle zero kept.
                aryChar[nCount] = Convert.ToChar(aryTextBuffer[nCount]);
            }

            // stringになおす
            string sText = new String(aryChar);

            // TrimEndというメソッドで文字列の配列の終わりにくっついている文字を除去できる
            return sText.TrimEnd('\0');
        }
        #endregion

        #region NotifiParamDataChangedメソッド
        /// <summary>
        /// パラメータデータの変更を通知する。
        /// </summary>
        public void NotifiParamDataChanged()
        {
            // UI等にパラメータデータの変更を通知する。
            this.OnNotifyPropertyChanged("ParamData");
        }
        #endregion

        #region バイナリデータを取得するメソッド
        /// <summary>
        /// バイナリデータを取得する
        /// </summary>
        /// <param name="ms">UnitDataのバイナリデータ格納元のストリーム</param>
        /// <param name="nFileVersion">ファイルバージョン</param>
        public void Read(Stream ms, uint nFileVersion)
        {
            // バイナリ読み込みストリームを作る
            BinaryReader br = new BinaryReader(ms);

            // 基本パラメータを読み込む
            base.Read(ms, nFileVersion);

            // 外部コマンドパラメータの読み込み
            this._LENGTH = br.ReadUInt32();
            // The read order (base data, 32-bit length, then 56 bytes) must match Write. The
            // length is stored without change notification, while the ParamData assignment at the
            // end notifies.
            byte[] nbuf = new byte[56];

            for (int nCount = 0; nCount < this._DATA.Length; nCount++)
            {
                // A stream that ends early makes ReadByte throw EndOfStreamException. ParamData is
                // then left as it was, but _LENGTH has already been overwritten.
                nbuf[nCount] = br.ReadByte();     // データ1Byte受信
            }

            this.ParamData = nbuf;
        }
        #endregion

        #region バイナリデータを保存するメソッド
        /// <summary>
        /// バイナリデータを保存する
        /// </summary>
        /// <param name="ms">UnitData.Write()でのバイナリデータの出力先となるmemorystream</param>
        public void Write(Stream ms)
        {
            // The writer is never disposed or closed here, so the caller's stream stays open for
            // the records that follow.
            BinaryWriter bw = new BinaryWriter(ms);

            base.Write(ms);

            // 外部コマンドパラメータの保存
            bw.Write(this._LENGTH);
            // Each byte is written individually: 56 in all after the 4-byte little-endian length
            // from BinaryWriter, giving 60 bytes after the base data.
            foreach (Byte nDataBuf in this._DATA)
            {
                bw.Write((nDataBuf));
            }
        }
        #endregion

        #region InitializeDataメソッド

        /// <summary>
        /// データを初期化する
        /// </summary>
        public void InitializeData()
        {
            // 親クラスの初期化処理を呼び出す。
            base.InitializeData();

            // データを初期化する。
            this._LENGTH = 0;
            // Zeroes the existing array in place, so references handed out earlier by the
            // ParamData getter see the cleared data.
            for (int nCount = 0; nCount < this._DATA.Length; nCount++)
            {
                this._DATA[nCount] = 0;
            }

            // 通知
            this.OnNotifyPropertyChanged("ParamLength");
            this.OnNotifyPropertyChanged("ParamData");
        }
        #endregion

        #region PasteAllParametersメソッド

        /// <summary>
        /// 現在のパラメータへペーストを行う
        /// </summary>
        /// <param name="objConfigData">IConfigDialogDataを実装したオブジェクト</param>
        public override void PasteAllParameters(IConfigDialogData objConfigData)
        {
            // Anything other than an ExtCmdParamDataObj is ignored entirely, including the base
            // paste. ParamNo is not copied, so the target keeps its own number; only the length,
            // the data and whatever the base copies move across.
            if (objConfigData is ExtCmdParamDataObj)
            {
                this._LENGTH = (objConfigData as ExtCmdParamDataObj)._LENGTH;
                byte[] aryData = new Byte[56];
                for (int nCount = 0; nCount < (objConfigData as ExtCmdParamDataObj)._DATA.Length; nCount++)
                {
                    aryData[nCount] = (objConfigData as ExtCmdParamDataObj)._DATA[nCount];
                }
                // The new array replaces the field directly. This method itself raises no
                // ParamData or ParamLength notification.
                this._DATA = aryData;
                // 親クラスの処理を呼び出す。
                base.PasteAllParameters(objConfigData);
            }
        }
        #endregion

        #region Cloneメソッド

        /// <summary>
        /// インスタンスの複製を返す
        /// </summary>
        /// <returns>複製したオブジェクト</returns>
        public object Clone()
        {
            return new ExtCmdParamDataObj(this);
        }

        #endregion

        #region ReadCSVメソッド

        /// <summary>
        /// ExternalCmdParamDataObjのCSV読み込み処理
        /// </summary>
        /// <param name="csvRow">CSVの行データ</param>
        public void ReadCSV(string[] csvRow)
        {
            // The row layout matches WriteCSV: index 2 is the hex data, 3 the length and 4 the
            // name. Index 1, the parameter number, is not read back. The buffer is cleared and
            // filled in place, which is why the notification follows by hand.
            System.Array.Clear(this.ParamData, 0, this.ParamData.Length);
            byte[] param = BinaryHelper.FromHexString(csvRow[2]);
            // Hex data longer than 56 bytes makes Array.Copy throw ArgumentException. Shorter data
            // leaves the zeroed tail.
            System.Array.Copy(param, this.ParamData, param.Length);
            this.OnNotifyPropertyChanged("ParamData");
            this.ParamLength = Convert.ToUInt32(csvRow[3]);
            this.NameText = string.Copy(csvRow[4]);
        }
        #endregion

        #region WriteCSVメソッド
        /// <summary>
        /// ExternalCmdParamDataObjのCSV出力処理
        /// </summary>
        /// <param name="sw">Streamwriter</param>
        public void WriteCSV(StreamWriter sw)
        {
            // Writes one line: P, the parameter number, the hex of all 56 bytes, the length and
            // the name, separated by commas and ended with CRLF. The name is written as it stands.
            sw.Write("P");
            sw.Write(",");
            sw.Write(this.ParamNo);
            sw.Write(",");
            sw.Write(BinaryHelper.ToHexString(this.ParamData));
            sw.Write(",");
            sw.Write(this.ParamLength);
            sw.Write(",");
            sw.Write(this.NameText);
            sw.Write("\r\n");
        }
        #endregion
    }
    #endregion
}
