/*
 * Stores a name as a fixed array of 20 UTF-16 code units. NameText converts between that array and
 * a string by truncating or padding with '\0', and trims trailing '\0' on the way back. The array
 * is what binary Read/Write, the NAME messages built by StaticDataParser, paste and clone all work
 * on. Every path that replaces or refills the array raises notifications for both Name and
 * NameText, so views bound to either form refresh.
 */
using System;
using System.Collections.Generic;
using System.IO;
using MELDARIA.WPFHelper;
using System.Xml.Serialization;
using MELDARIA.MVVMHelper;

namespace MELDARIA.M864D.Data
{
	/// <summary>
	/// 20文字の名称を持つデータオブジェクトの基底クラス
	/// </summary>
	[Serializable()]
	public class NameDataObj : DataModelBase, IStaticData, IConfigDialogData, ICloneable
	{
		#region フィールド

		/// <summary>
		/// Read and InitializeData refill this array in place, while the Name setter and
		/// ApplyEditData replace it, so a caller that kept the array from Name sees the refills but
		/// not the replacements.
		/// </summary>
		private ushort[] _unName = new ushort[20];

		#endregion

		#region コンストラクタ

		/// <summary>
		/// コンストラクタ
		/// </summary>
		public NameDataObj() {
		}
		/// <summary>
		/// コンストラクタ
		/// </summary>
		/// <param name="strName">20文字以内に収めた文字列</param>
		public NameDataObj(String strName) {
			try {
				this.NameText = strName;
			} catch (Exception ex) {
				LoggingHelper.ErrorLog(ex);
				throw ex;
			}
		}
		/// <summary>
		/// Copies through NameText, so the clone gets a new array rebuilt from the string.
		/// </summary>
		private NameDataObj(NameDataObj org) {
			try {
				this.NameText = org.NameText;
			} catch (Exception ex) {
				LoggingHelper.ErrorLog(ex);
				throw ex;
			}
		}
		#endregion

		#region プロパティ
		/// <summary>
		/// 記憶している20文字以下のushort配列
		/// プロパティ変更通知付き
		/// </summary>
		public ushort[] Name {
			get { return _unName; }
			set {
				_unName = value;
				this.OnNotifyPropertyChanged("Name");
				this.OnNotifyPropertyChanged("NameText");
			}
		}
		/// <summary>
		/// 記憶している20文字以下の文字列
		/// プロパティ変更通知付き
		/// </summary>
		public String NameText {
			get { return GetNameString(this.Name); }
			set { this.Name = GetNameArray(value); }
		}
		#endregion

		#region メソッド

		// 静的メソッド
		#region String→ushort配列に変換

		/// <summary>
		/// stringからushort配列に変換します
		/// </summary>
		/// <param name="sName">変換元文字列</param>
		/// <returns>変換されたushort配列</returns>
		public static ushort[] GetNameArray(string sName) {
			char[] chDmy = new char[20];
			// Names longer than 20 characters are cut to 20, and shorter ones are padded with
			// '\0'; e.g. "MIC" gives 'M','I','C' followed by 17 zeros. A null string throws
			// NullReferenceException.
			char[] chTemp = sName.ToCharArray(0, (sName.Length <= 20 ? sName.Length : 20));
			chTemp.CopyTo(chDmy, 0);
			ushort[] unTemp = new ushort[20];
			for (int i = 0; i < unTemp.Length; i++) {
				unTemp[i] = chDmy[i];
			}
			return unTemp;
		}

		#endregion

		#region ushort配列をstringに変換

		/// <summary>
		/// ushort配列から文字列に変換します
		/// </summary>
		/// <param name="aryTextBuffer">変換元ushort配列</param>
		/// <returns>変換されたstring</returns>
		public static string GetNameString(ushort[] aryTextBuffer) {
			char[] aryTemp = new char[20];
			// The input must not exceed 20 elements, or the write to aryTemp goes out of range;
			// trailing '\0' is removed by TrimEnd, but a '\0' inside the name is kept.
			for (int i = 0; i < aryTextBuffer.Length; i++) {
				aryTemp[i] = Convert.ToChar(aryTextBuffer[i]);
			}
			string strName = new string(aryTemp);
			return strName.TrimEnd('\0');	// 末尾の'\0'を除去
		}
		#endregion

		// インスタンスメソッド
		#region ファイル操作
		public void Read(Stream ms, uint nFileVersion) {
			BinaryReader br = new BinaryReader(ms);
			for (int i = 0; i < this._unName.Length; i++) {
				// BinaryReader reads little-endian, so each unit takes 2 bytes and the name
				// occupies 40 bytes, the same layout Write produces.
				this._unName[i] = br.ReadUInt16();
			}
			this.OnNotifyPropertyChanged("Name");
			this.OnNotifyPropertyChanged("NameText");
		}

		/// <summary>
		/// このオブジェクトのインスタンスをバイナリデータを書き込みます
		/// </summary>
		/// <param name="ms">書き込み先のStreamオブジェクト</param>
		public void Write(Stream ms) {
			BinaryWriter bw = new BinaryWriter(ms);
			foreach (ushort unit in this._unName) {
				bw.Write(unit);
			}
		}

		#endregion

		#region 値の初期化
		/// <summary>
		/// 内部に保持している値を初期化します
		/// </summary>
		public virtual void InitializeData() {
			for (int i = 0; i < this._unName.Length; i++) {
				_unName[i] = 0;	// '\0'
			}
			this.OnNotifyPropertyChanged("Name");
			this.OnNotifyPropertyChanged("NameText");
		}
		#endregion

		#region SYSTEMBUSのデータ管理
		/// <summary>
		/// 本体に送信するNAMEパラメータ設定信号を生成して返します
		/// </summary>
		/// <returns>byte[]のList</returns>
		public List<byte[]> CreateSendEditData() {
			List<byte[]> lstData = new List<byte[]>();
			byte[] baData = StaticDataParser.ParseNAME(this._unName);
			lstData.Add(baData);
			return lstData;
		}
		/// <summary>
		/// 本体に送信するNAMEパラメータ設定信号を生成して返します
		/// </summary>
		/// <param name="TAGET">TAGET</param>
		/// <returns></returns>
		public List<byte[]> CreateSendEditData(int TAGET) {
			List<byte[]> lstData = new List<byte[]>();
			// The command layout is TAGET in byte 0 followed by the parsed name from byte 1; a
			// TAGET outside 0–255 makes Convert.ToByte throw OverflowException.
			byte[] baCmdGetNAME = new byte[41];
			byte[] baNAME = StaticDataParser.ParseNAME(this._unName);
			baCmdGetNAME[0] = Convert.ToByte(TAGET);
			Array.Copy(baNAME, 0, baCmdGetNAME, 1, baNAME.Length);
			lstData.Add(baCmdGetNAME);
			return lstData;
		}
		/// <summary>
		/// 本体に送信するNAMEパラメータ設定信号を生成して返します
		/// </summary>
		/// <returns></returns>
		public byte[] CreateSendEditDataArray() {
			return StaticDataParser.ParseNAME(this._unName);
		}
		/// <summary>
		/// 本体から受信したNAMEパラメータ設定信号を反映させ、
		/// 画面への通知を発生させます
		/// </summary>
		/// <param name="data">byte[]のList</param>
		public void ApplyEditData(List<byte[]> data) {
			_unName = StaticDataParser.ParseNAME(data);
			this.OnNotifyPropertyChanged("Name");
			this.OnNotifyPropertyChanged("NameText");
		}

		/// <summary>
		/// 本体から受信したNAMEパラメータ設定信号を反映させ、
		/// 画面への通知を発生させます
		/// </summary>
		/// <param name="aryData">本体からのデータ</param>
		public void ApplyEditData(byte[] aryData) {
			_unName = StaticDataParser.ParseNAME(aryData);
			this.OnNotifyPropertyChanged("Name");
			this.OnNotifyPropertyChanged("NameText");
		}
		#endregion

		#region Pasteパラメータメソッド
		/// <summary>
		/// 引数で指定されたデータをコピーして格納します
		/// </summary>
		/// <param name="objConfigData">コピー元データ</param>
		public virtual void PasteAllParameters(IConfigDialogData objConfigData) {
			// Any other IConfigDialogData type is ignored and leaves the name unchanged.
			if (objConfigData is NameDataObj) {
				NameDataObj objData = objConfigData as NameDataObj;
				// Copies the source array, so a later in-place edit of one does not affect the other.
				this.Name = (objData.Name == null ? null : (ushort[])objData.Name.Clone());
			}
		}
		#endregion

		#region ICloneable メンバ
		/// <summary>
		/// このオブジェクトの複製を返します。
		/// </summary>
		/// <returns></returns>
		public object Clone() {
			return new NameDataObj(this);
		}
		#endregion

		#endregion
	}
}
