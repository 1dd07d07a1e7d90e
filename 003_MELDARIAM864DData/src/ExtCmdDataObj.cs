/*
 * Stores one external command: a target value, a send interval and a 12-byte stream, on top of the
 * 20-character name handled by NameDataObj. The same fields move through binary Read/Write, CSV
 * ReadCSV/WriteCSV, PasteAllParameters and Clone, and each time the name part is handled by the
 * base class. Read, Write, InitializeData and Clone hide the base versions with new, so the body
 * that runs depends on the static type of the reference.
 */
using System;
using System.Xml.Serialization;
using System.IO;
using MELDARIA.WPFHelper;
using MELDARIA.UsabilityHelper;

namespace MELDARIA.M864D.Data
{
	/// <summary>
	/// 個別コマンドに対応するデータオブジェクト
	/// </summary>
	public class ExtCmdDataObj : NameDataObj, IStaticData, IConfigDialogData, ICloneable, IReadWriteCSVData
	{
		#region フィールド

		private uint _TARGET;
		private uint _INTERVAL;
		private byte[] _CMDSTREAM = new byte[12];

		#endregion

		#region コンストラクタ

		/// <summary>
		/// コンストラクタ
		/// </summary>
		/// <param name="nCmdNo">個別コマンド番号</param>
		public ExtCmdDataObj(int nCmdNo) {
			try {
				this.CmdNo = nCmdNo;
				this.InitializeData();
			} catch (Exception e) {
				LoggingHelper.ErrorLog(e);
				throw e;
			}
		}
		/// <summary>
		/// Private copy path used by Clone: the name goes through the base constructor, and the
		/// stream is copied into a new array so the clone does not share bytes with org.
		/// </summary>
		private ExtCmdDataObj(ExtCmdDataObj org)
			: base(org.NameText) {

			try {
				this.CmdNo = org.CmdNo;
				this.Target = org._TARGET;
				this.Interval = org._INTERVAL;
				byte[] aryTemp = new byte[12];
				for (int i = 0; i < this._CMDSTREAM.Length; i++) {
					aryTemp[i] = org._CMDSTREAM[i];
				}
				this.StreamData = aryTemp;
			} catch (Exception ex) {
				LoggingHelper.ErrorLog(ex);
				throw ex;
			}
		}

		#endregion

		#region プロパティ

		/// <summary>
		/// 個別コマンド番号
		/// </summary>
		public int CmdNo { get; private set; }
		/// <summary>
		/// TAGET (プロパティ変更通知付き)
		/// </summary>
		public uint Target {
			get { return _TARGET; }
			set {
				_TARGET = value;
				this.OnNotifyPropertyChanged("Target");
			}
		}
		/// <summary>
		/// STREAM送出間隔 (プロパティ変更通知付き)
		/// </summary>
		public uint Interval {
			get { return _INTERVAL; }
			set {
				_INTERVAL = value;
				this.OnNotifyPropertyChanged("Interval");
			}
		}
		/// <summary>
		/// STREAM データ (プロパティ変更通知付き)
		/// </summary>
		public byte[] StreamData {
			get { return _CMDSTREAM; }
			set {
				_CMDSTREAM = value;
				this.OnNotifyPropertyChanged("StreamData");
			}
		}
		#endregion

		#region メソッド

		#region ファイル操作

		public new void Read(Stream ms, uint nFileVersion) {
			BinaryReader br = new BinaryReader(ms);
			// The binary layout is the name first, then Target and Interval as 32-bit values, then
			// the 12 stream bytes, in the same order Write produces.
			base.Read(ms, nFileVersion);	// 名称情報 (上位クラスで処理)
				this.Target = br.ReadUInt32();
				this.Interval = br.ReadUInt32();
				byte[] aryTemp = new byte[12];
				for (int i = 0; i < this._CMDSTREAM.Length; i++) {
					aryTemp[i] = br.ReadByte();
				}
				this.StreamData = aryTemp;
		}

		/// <summary>
		/// このオブジェクトのインスタンスをバイナリデータを書き込みます
		/// </summary>
		/// <param name="ms">書き込み先のStreamオブジェクト</param>
		public new void Write(Stream ms) {
			BinaryWriter bw = new BinaryWriter(ms);
			base.Write(ms);	// 名称情報 (上位クラスで処理)
			bw.Write(this._TARGET);
			bw.Write(this._INTERVAL);
			foreach (byte unit in this._CMDSTREAM) {
				bw.Write(unit);
			}
		}

		#endregion

		#region 値の初期化
		/// <summary>
		/// 内部に保持している値を初期化します
		/// </summary>
		public new void InitializeData() {
			// The defaults are target 0, interval 100 and an all-zero stream; the fields are set
			// directly, and the change notifications are raised once at the end.
			base.InitializeData();
			this._TARGET = 0;
			this._INTERVAL = 100;
			for (int i = 0; i < this._CMDSTREAM.Length; i++) {
				this._CMDSTREAM[i] = 0;
			}
			this.OnNotifyPropertyChanged("Target");
			this.OnNotifyPropertyChanged("Interval");
			this.OnNotifyPropertyChanged("StreamData");
		}
		#endregion

		#region Pasteパラメータメソッド
		/// <summary>
		/// 引数で指定されたデータをコピーして格納します
		/// </summary>
		/// <param name="objConfigData">コピー元データ</param>
		public override void PasteAllParameters(IConfigDialogData objConfigData) {
			// Target, Interval and the stream are written to fields, so no notification is raised
			// for them; only the base call, which sets Name, notifies.
			if (objConfigData is ExtCmdDataObj) {
				this._TARGET = (objConfigData as ExtCmdDataObj)._TARGET;
				this._INTERVAL = (objConfigData as ExtCmdDataObj)._INTERVAL;
				byte[] baCOPY = new byte[12];
				for (int i = 0; i < (objConfigData as ExtCmdDataObj)._CMDSTREAM.Length; i++) {
					baCOPY[i] = (objConfigData as ExtCmdDataObj)._CMDSTREAM[i];
				}
				this._CMDSTREAM = baCOPY;
				base.PasteAllParameters(objConfigData);
			}
		}
		#endregion

		#region ICloneable メンバ
		/// <summary>
		/// このオブジェクトの複製を返します。
		/// </summary>
		/// <returns></returns>
		public new object Clone() {
			return new ExtCmdDataObj(this);
		}
		#endregion

		#region IReadWriteCSVData メンバ

		public void ReadCSV(string[] csvRow) {
			// Column 0 holds the record tag and column 1 the command number; column 1 is not read
			// back, so CmdNo keeps its constructor value.
			this.Target = Convert.ToUInt32(csvRow[2]);
			this.Interval = Convert.ToUInt32(csvRow[3]);
			Array.Clear(this.StreamData, 0, this.StreamData.Length);	// 0でクリア
			byte[] baTemp = BinaryHelper.FromHexString(csvRow[4]);
			// The stream is cleared first, so a shorter hex string leaves trailing zeros; a hex
			// string that decodes to more than 12 bytes makes Array.Copy throw.
			Array.Copy(baTemp,this.StreamData,baTemp.Length);
			this.OnNotifyPropertyChanged("StreamData");
			this.NameText = String.Copy(csvRow[5]);
		}

		public void WriteCSV(StreamWriter sw) {
			// The row layout is C, CmdNo, Target, Interval, hex stream and name, ended by CR LF;
			// ReadCSV reads columns 2 to 5 of this layout.
			sw.Write("C");
			sw.Write(",");
			sw.Write(this.CmdNo);
			sw.Write(",");
			sw.Write(this.Target);
			sw.Write(",");
			sw.Write(this.Interval);
			sw.Write(",");
			sw.Write(BinaryHelper.ToHexString(this.StreamData));
			sw.Write(",");
			sw.Write(this.NameText);
			sw.Write("\r\n");
		}

		#endregion

		#endregion
	}
}
