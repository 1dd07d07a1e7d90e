/// <summary>
/// LINE SRCのゲイン調整項目のデータオブジェクト
/// </summary>
using System;
using MELDARIA.MVVMHelper;
using System.Xml.Serialization;
using MELDARIA.WPFHelper;

namespace MELDARIA.M864D.Data
{
	/// <summary>
	/// LINE SRCのゲイン調整項目のデータオブジェクト
	/// </summary>
	[Serializable()]
	public class LineSourceDataObj : ErrorCheckDataModelBase, IEncoderCtrlData
	{
		#region フィールド
		/// <summary>
		/// このオブジェクトで記憶しているByte値
		/// </summary>
		byte _GAINSELECT;

		/// <summary>
		/// 送出信号送信デリゲート
		/// </summary>
		[NonSerialized]
		Action _dlgRaiseSendFlag;
		#endregion

		#region コンストラクタ

		/// <summary>
		/// The delegate is called after each IsOn or Trim change made through the setters, but not
		/// by SetData. The subscription relays name changes from the shared name object.
		/// </summary>
		public LineSourceDataObj(LineSourceInfo infoSrc,Action dlgRaiseSendFlag) {
			try {
				this.LineSrcInfo = infoSrc;
				this._dlgRaiseSendFlag = dlgRaiseSendFlag;
				this.SrcNameObj.PropertyChanged += new System.ComponentModel.PropertyChangedEventHandler(this.SrcNameObj_PropertyChanged);
			} catch (Exception e) {
				LoggingHelper.ErrorLog(e);
				throw e;
			}
		}

		/// <summary>
		/// デストラクタ
		/// </summary>
		~LineSourceDataObj() {
				// The -= with a new delegate still removes the handler, because delegates compare
				// equal by target and method.
				if (this.SrcNameObj != null) {
					this.SrcNameObj.PropertyChanged -= new System.ComponentModel.PropertyChangedEventHandler(this.SrcNameObj_PropertyChanged);
				}
			}

		#endregion

		#region プロパティ

		/// <summary>
		/// LineSourceInfoオブジェクトを取得します。
		/// </summary>
		public LineSourceInfo LineSrcInfo { get; private set; }
		/// <summary>
		/// 名称のNameDataObjを取得します
		/// </summary>
		public NameDataObj SrcNameObj {
			get {
				// The name object is fetched from DataStatic.Instance on every access rather than
				// cached, so this object holds no reference of its own to it.
				return DataStatic.Instance.GetLineSrcNameObj(this.LineSrcInfo, false);
			}
		}
		/// <summary>
		/// 送信元の名称
		/// SrcNameObjの文字列がString型で外から見える
		/// </summary>
		public string NameText {
			get { return this.SrcNameObj.NameText; }
			set { this.SrcNameObj.NameText = value; }
		}
		/// <summary>
		/// ONであるかどうかを表すフラグを取得/設定する
		/// プロパティ変更通知付き
		/// </summary>
		public bool IsOn {
			get {
				// Bit 7 of GAIN SELECT is the on flag, and bits 0–6 hold the trim in 7-bit form.
				return Convert.ToBoolean(this._GAINSELECT >> 7);
			}
			set {
				byte byteFlag = Convert.ToByte(value);
				byte gainFlag = (byte)(byteFlag << 7);
				// Keeps the current 7-bit trim and replaces only bit 7.
				byte byteDefinedTrim = (byte)(this.Trim & 0x7F);
				byte defFlgTrim = (byte)(gainFlag | byteDefinedTrim);
				this._GAINSELECT = Convert.ToByte(defFlgTrim);
				this.OnNotifyPropertyChanged("IsOn");
				this.OnNotifyPropertyChanged("IsPosValueEnable");
				if (this._dlgRaiseSendFlag != null) { this._dlgRaiseSendFlag(); }
			}
		}
		/// <summary>
		/// IN線レベルトリム値を取得/設定する
		/// プロパティ変更通知付き
		/// </summary>
		public int Trim {
			get {
				// The 7-bit field is sign-extended by forcing bit 7 on; e.g. stored 0x49 becomes
				// sbyte 0xC9 = -55, and 0 stays 0.
				byte byteTrim = (byte)(this._GAINSELECT & 0x7F);
				if (byteTrim == 0) {
					return 0;
				} else {
					sbyte sByteTrim = (sbyte)(0x80 | byteTrim);
					return (int)sByteTrim;
				}
			}
			set {
				int nValidate;
				// The returned message is ignored and only the clamped value is used, so the
				// stored trim always lies within -55 to 0.
				ValidateTrimValue(value, out nValidate);
				// E.g. -55 is 0xFFFFFFC9 as an int; masking gives 0x49, which the getter turns
				// back into -55.
				byte byteDefinedTrim = (byte)(nValidate & 0x7F);
				byte byteFlag = Convert.ToByte(this.IsOn);
				byte byteIsOn = (byte)(byteFlag << 7);
				byte byteDefinedLevel = (byte)(byteIsOn | byteDefinedTrim);
				this._GAINSELECT = Convert.ToByte(byteDefinedLevel);
				this.OnNotifyPropertyChanged("Trim");			// プロパティ変更通知
				this.OnNotifyPropertyChanged("PosValue");		// プロパティ変更通知
				if (this._dlgRaiseSendFlag != null) { this._dlgRaiseSendFlag(); }
			}
		}

		/// <summary>
		/// （－55,－49,－43,－37,－31,－25,－19,－13,－7,－1,0）の配列を定義
		/// </summary>
		private static readonly int[] tbTrimTable = { -55, -49, -43, -37, -31, -25, -19, -13, -7, -1, 0 };

		/// <summary>
		/// （0～10）のトリム値を取得/設定する
		/// </summary>
		public int PosValue {
			get {
				int nPosValue = 0;
				// Counts the table entries strictly below Trim; e.g. Trim -40 passes -55, -49 and
				// -43 and stops at -37, giving 3, and Trim 0 gives 10.
				foreach (int nTrim in tbTrimTable) {
					if (this.Trim <= nTrim) break;
					nPosValue++;
				}
				return nPosValue;
			}
			set {
				int nPosValue = value;
				if (nPosValue <= 0) {
					nPosValue = 0;
				} else if (nPosValue > 10) {
					nPosValue = 10;
				}
				this.Trim = tbTrimTable[nPosValue];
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

		private void SrcNameObj_PropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e) {
			try {
				// Only NameText changes are relayed; other property changes of the name object do
				// not reach this object's listeners.
				if (e.PropertyName == "NameText") {
					this.OnNotifyPropertyChanged("NameText");
				}
			} catch (Exception ex) {
				LoggingHelper.ErrorLog(ex);
			}
		}
		#endregion

		#region メソッド

		/// <summary>
		/// 指定レベルの値を適正値でマスクして返却します。
		/// </summary>
		/// <param name="nValue">トリム値</param>
		/// <param name="nValidateValue">トリム値に存在しない値が指定された場合に
		/// 補正されるトリム値</param>
		/// <returns>不正値が与えられた場合はエラー文字列、
		/// 正常な値を指定された場合はnullを返却</returns>
		public static string ValidateTrimValue(int nValue, out int nValidateValue) {
			nValidateValue = nValue;
			// -55dB ～ 0dB
			int max = 0;
			int min = -55;
			if (nValue < min) {
				nValidateValue = min;
				// Out-of-range values are clamped to the nearest bound and a message is returned;
				// in-range values pass through unchanged, and null is returned.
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
		/// IN線レベルをトリム値だけ上げる
		/// </summary>
		public void IncTrim() {
			// Goes through the Trim setter, so an increment at 0 is clamped back to 0, and in the
			// same way a decrement at -55 stays at -55.
			this.Trim++;
		}

		/// <summary>
		/// IN線レベルをトリム値だけ下げる
		/// </summary>
		public void DecTrim() {
			this.Trim--;
		}

		/// <summary>
		/// 引数で指定されたbyte値を適用します
		/// </summary>
		/// <param name="byteGAINSELECT"></param>
		public void SetData(byte byteGAINSELECT) {
			// Used to apply a received value: it raises notifications but does not call the send
			// delegate.
			this._GAINSELECT = byteGAINSELECT;
			this.OnNotifyPropertyChanged("IsOn");
			this.OnNotifyPropertyChanged("IsPosValueEnable");
			this.OnNotifyPropertyChanged("Trim");
			this.OnNotifyPropertyChanged("PosValue");
		}
		/// <summary>
		/// このオブジェクトで保持しているGAIN SELECTメンバを取得します
		/// </summary>
		/// <returns></returns>
		public byte GetData() { return this._GAINSELECT; }
		#endregion

		#region static メソッド

		/// <summary>
		/// ONを表すbit値とTrim値からGAIN SELECTパラメータ値を生成して返却します。
		/// </summary>
		/// <param name="byteIsOn"></param>
		/// <param name="byteTrim"></param>
		/// <returns></returns>
		public static byte ConvetToGAINSELECTData(byte byteIsOn, byte byteTrim) {
			// E.g. byteIsOn 1 and byteTrim 0xC9 give 0x80 | 0x49 = 0xC9, because the trim is
			// masked to 7 bits first.
			byte byteStatus = (byte)(byteIsOn << 7);
			byteTrim &= 0x7F;
			return Convert.ToByte(byteStatus | byteTrim);
		}
		#endregion
	}
}
