/// <summary>
/// MATRIXのバスへの送出レベル調整項目のデータオブジェクト群
/// </summary>
using System;
using MELDARIA.MVVMHelper;
using System.Xml.Serialization;

namespace MELDARIA.M864D.Data
{
	/// <summary>
	/// MATRIXのバスへの送出レベル調整項目のデータオブジェクトの基底クラス
	/// </summary>
	[Serializable()]
	public class MatrixItemDataObj : ErrorCheckDataModelBase, IEncoderCtrlData
	{
		#region フィールド

		/// <summary>
		/// このオブジェクトで記憶しているByte値
		/// </summary>
		sbyte _BUS;
		/// <summary>
		/// このオブジェクトでByte値を送信するDelegate
		/// </summary>
		Action<sbyte> _dlgSetBUSData;

		#endregion

		#region コンストラクタ

		/// <summary>
		/// コンストラクタ
		/// </summary>
		/// <param name="entItem">MATRIX項目番号を記憶したオブジェクト</param>
		/// <param name="byteBus">BUSデータ</param>
		/// <param name="dlgSetBUSData">BUSデータを送信するDelegate</param>
		public MatrixItemDataObj(MatrixItemEntity entItem, sbyte byteBus, Action<sbyte> dlgSetBUSData) {
			// SetData only stores the value and notifies; it neither calls dlgSetBUSData nor
			// raises MatrixItemParameterChanged, so construction sends nothing.
			this.ItemEntity = entItem;
			this.SetData(byteBus);
			this._dlgSetBUSData = dlgSetBUSData;
		}

		#endregion

		#region プロパティ

		/// <summary>
		/// MATRIX項目番号を記憶したオブジェクトを取得します。
		/// </summary>
		public MatrixItemEntity ItemEntity { get; private set; }

		/// <summary>
		/// ONであるかどうかを表すフラグを取得/設定する
		/// </summary>
		public bool IsOn {
			get {
				// _BUS is signed, so the shift is arithmetic and yields 0 or -1; any nonzero
				// result reads as on.
				return Convert.ToBoolean(this._BUS >> 7);
			}
			set {
				sbyte nOnBit = Convert.ToSByte(value);
				sbyte byteFlag = (sbyte)(nOnBit << 7);
				// The 7-bit level is kept, and only bit 7 changes.
				sbyte byteDefinedLevel = (sbyte)(this._BUS & 0x7F);
				this._BUS = (sbyte)(byteFlag | byteDefinedLevel);
				this.OnNotifyPropertyChanged("IsOn");
				this.OnNotifyPropertyChanged("IsPosValueEnable");
				// After each setter change, the new byte goes to the send delegate first and then
				// MatrixItemParameterChanged fires.
				if (this._dlgSetBUSData != null) { this._dlgSetBUSData(this._BUS); }
				if (this.MatrixItemParameterChanged != null) { this.MatrixItemParameterChanged(this, new EventArgs()); }
			}
		}
		/// <summary>
		/// バスへのレベル調整値を取得/設定する
		/// </summary>
		public int Level {
			get {
				byte u = (byte)(this._BUS & 0x7F);
				if (u == 0) return 0;
				// -70 ～ 0 dB
				sbyte v = (sbyte)(0x80 | u);
				return Convert.ToInt32(v);
			}
			set {
				int nValidate;
				// The message is discarded, and only the value clamped to -70 to 0 is stored.
				ValidateLevelValue(value, out nValidate);
				sbyte defLev = Convert.ToSByte(nValidate);
				sbyte byteDefinedLevel = (sbyte)(defLev & 0x7F);
				// Takes bit 7 from the current byte so that the on flag survives a level change.
				sbyte byteFlag = (sbyte)(this._BUS & 0x80);
				this._BUS = Convert.ToSByte(byteFlag | byteDefinedLevel);
				this.OnNotifyPropertyChanged("Level");			// プロパティ変更通知
				this.OnNotifyPropertyChanged("PosValue");		// プロパティ変更通知
				if (this._dlgSetBUSData != null) { this._dlgSetBUSData(this._BUS); }
				if (this.MatrixItemParameterChanged != null) { this.MatrixItemParameterChanged(this, new EventArgs()); }
			}
		}

		/// <summary>
		/// （-70,-54,-48,-42,-36,-30,-24,-18,-12,-6,0）の配列を定義
		/// </summary>
		private static readonly int[] tbLevelTable = { -70, -54, -48, -42, -36, -30, -24, -18, -12, -6, 0 };

		/// <summary>
		/// （0～10）のトリム値を取得/設定する
		/// </summary>
		public int PosValue {
			get {
				int nPosValue = 0;
				// Counts the table entries strictly below Level; e.g. Level -40 passes -70, -54,
				// -48 and -42 and stops at -36, giving 4, and Level 0 gives 10.
				foreach (int nLevel in tbLevelTable) {
					if (this.Level <= nLevel) break;
					nPosValue++;
				}
				return nPosValue;
			}
			set {
				int nPosValue = value;
				// Positions are clamped to 0..10, so indexing tbLevelTable cannot go outside its
				// 11 entries.
				if (nPosValue <= 0) {
					nPosValue = 0;
				} else if (nPosValue > 10) {
					nPosValue = 10;
				}
				this.Level = tbLevelTable[nPosValue];
			}
		}

		/// <summary>
		/// 各トリム値のコントロールのEnable状態（true:有効)
		/// </summary>
		public bool IsPosValueEnable {
			get {
				return this.IsOn;
			}
		}
		#endregion

		#region イベント

		/// <summary>
		/// MatrixItemDataObjで保持しているBUS値が変更された時に通知が発生する
		/// </summary>
		public event EventHandler MatrixItemParameterChanged;
		#endregion
		
		#region メソッド

		/// <summary>
		/// 指定レベルの値を適正値でマスクして返却します。
		/// </summary>
		/// <param name="nValue">レベル値</param>
		/// <param name="nValidateValue">レベル値に存在しない値が指定された場合に
		/// 補正されるレベル値</param>
		/// <returns>不正値が与えられた場合はエラー文字列、
		/// 正常な値を指定された場合はnullを返却</returns>
		public static string ValidateLevelValue(int nValue, out int nValidateValue) {
			nValidateValue = nValue;
			// -70dB ～ 0dB
			int max = 0;
			int min = -70;
			if (nValue < min) {
				nValidateValue = min;
				// Clamping returns a message naming the bound; in-range values return null, with
				// nValidateValue equal to the input.
				return min + "に補正します";
			}

			if (max < nValue) {
				nValidateValue = max;
				return max + "に補正します";
			}
			// 正常な値である
			return null;
		}

		/// <summary>
		/// 入力ポジションをトリム値だけ上げる
		/// </summary>
		public void IncLevel() {
			// Steps one dB through the Level setter, so the value stays within -70 to 0, and each
			// step sends the byte and raises the event.
			this.Level++;
		}

		/// <summary>
		/// 入力ポジションをトリム値だけ下げる
		/// </summary>
		public void DecLevel() {
			this.Level--;
		}

		/// <summary>
		/// 引数で指定されたbyte値を適用します
		/// </summary>
		/// <param name="byteBUS"></param>
		public void SetData(sbyte byteBUS) {
			// Applies a received value without sending it back or raising
			// MatrixItemParameterChanged; IsPosValueEnable is also notified because it follows
			// IsOn.
			this._BUS = byteBUS;
			this.OnNotifyPropertyChanged("IsOn");
			this.OnNotifyPropertyChanged("Level");
			this.OnNotifyPropertyChanged("PosValue");
			this.OnNotifyPropertyChanged("IsPosValueEnable");
		}
		/// <summary>
		/// このオブジェクトで保持しているBUSメンバを取得します
		/// </summary>
		/// <returns></returns>
		public sbyte GetData() { return this._BUS; }
		#endregion
	}

}
