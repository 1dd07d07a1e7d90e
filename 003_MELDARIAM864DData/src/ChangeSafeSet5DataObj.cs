/*
 * Holds one change-safe set as four byte-wide flag groups packed into the 32-bit _SAFESET value
 * held by the base class: stereo input A in bits 0–7, stereo input B in bits 8–15, rec out L in
 * bits 16–23 and rec out R in bits 24–31. AttatchFlags sets all four groups and packs them with
 * UpdateFlags. NotifyUpdateFlags does the reverse and unpacks _SAFESET into the properties. IsSafe
 * answers per box and channel by testing the matching group.
 */
using System;
using System.Xml.Serialization;

namespace MELDARIA.M864D.Data
{
	public class ChangeSafeSet5DataObj : ChangeSafeSafeSetDataObjBase
	{
		public ChangeSafeSet5DataObj(ChangeSafeLayer nLayer)
			: base(nLayer, ChangeSafeSet.Set5) {
		}

		/// <summary>
		/// The setters are private, so the groups change only through AttatchFlags or when
		/// NotifyUpdateFlags unpacks _SAFESET.
		/// </summary>
		public ChangeSafeSetStereoInputBusFlags STInFlagA { get; private set; }
		public ChangeSafeSetStereoInputBusFlags STInFlagB { get; private set; }
		public ChangeSafeSetRecOutputBusFlags RECOutFlagL { get; private set; }
		public ChangeSafeSetRecOutputBusFlags RECOutFlagR { get; private set; }

		#region フラグ操作の実装
				/// <summary>
		/// プロパティ変更イベントハンドラを登録して呼び出します。
		/// </summary>
		/// <param name="nSTInFlagA">整合性を保つSTereoInputMix-A1のフラグ</param>
		/// <param name="nSTInFlagB">整合性を保つSTereoInputMix-B4のフラグ</param>
		/// <param name="nRECOutFlagL">整合性を保つRECOutMixのフラグ（左）</param>
		/// <param name="nRECOutFlagR">整合性を保つRECOutMixのフラグ（右）</param>
		public void AttatchFlags(ChangeSafeSetStereoInputBusFlags nSTInFlagA, ChangeSafeSetStereoInputBusFlags nSTInFlagB, ChangeSafeSetRecOutputBusFlags nRECOutFlagL, ChangeSafeSetRecOutputBusFlags nRECOutFlagR) {
			this.STInFlagA = nSTInFlagA;
			this.STInFlagB = nSTInFlagB;
			this.RECOutFlagL = nRECOutFlagL;
			this.RECOutFlagR = nRECOutFlagR;

			// Packing right after assignment keeps _SAFESET in step with the four properties;
			// without it the base would still hold the old packed value.
			this.UpdateFlags();	// 整合性を保つ
		}

		/// <summary>
		/// 整合性を保つフラグを更新します。
		/// </summary>
		protected override void NotifyUpdateFlags() {
			// Each group is shifted down and masked to one byte; e.g. _SAFESET 0x00010300 gives A
			// = 0x00, B = 0x03, L = 0x01 and R = 0x00.
			this.STInFlagA = (ChangeSafeSetStereoInputBusFlags)((byte)(this._SAFESET & 0xFF));              // BIT 0～7
			this.STInFlagB = (ChangeSafeSetStereoInputBusFlags)((byte)((this._SAFESET >> 8) & 0xFF));    // BIT 8～15
			this.RECOutFlagL = (ChangeSafeSetRecOutputBusFlags)((byte)((this._SAFESET >> 16) & 0xFF));   // BIT 16～23
			this.RECOutFlagR = (ChangeSafeSetRecOutputBusFlags)((byte)((this._SAFESET >> 24) & 0xFF));    // BIT 24～31
		}
		/// <summary>
		/// 個別のフラグから整合性を保つフラグを生成し、更新します。
		/// </summary>
		protected override void UpdateFlags() {
			uint nTemp1 = (byte)this.STInFlagA;                 // BIT 0～7
			uint nTemp2 = ((uint)(byte)this.STInFlagB) << 8;    // BIT 8～15
			uint nTemp3 = ((uint)(byte)this.RECOutFlagL) << 16; // BIT 16～23
			uint nTemp4 = ((uint)(byte)this.RECOutFlagR) << 24; // BIT 24～31

			// The same four byte groups are OR'd back into their places, so packing and unpacking
			// round-trip exactly.
			this._SAFESET = nTemp1 | nTemp2 | nTemp3 | nTemp4;
		}
		#endregion

		#region IsSafe実装
		/// <summary>
		/// 引数に与えた条件に合ったフラグがtrueであるか返します。
		/// </summary>
		/// <param name="nBoxNo">ボックスの種類</param>
		/// <param name="nChNo">チャンネル番号</param>
		/// <returns></returns>
		public override bool IsSafe(BOXNO nBoxNo, int nChNo) {
			// A group counts as safe when any bit in its byte is set; any other box type, or a
			// channel other than 1 or 2, falls through to false.
			switch (nBoxNo) {
				case BOXNO.BT_MATRIX_ST:
					switch (nChNo) {
						case 1:
							// Stereo InputMix A1
							return Convert.ToBoolean(this.STInFlagA);
						case 2:
							// Stereo InputMix B4
							return Convert.ToBoolean(this.STInFlagB);
					}
					break;
				case BOXNO.BT_RECOUT_ASSIGN:
					switch (nChNo) {
						case 1:
							// Rec Out Mix (L)
							return Convert.ToBoolean(this.RECOutFlagL);
						case 2:
							// Rec Out Mix (R)
							return Convert.ToBoolean(this.RECOutFlagR);
					}
					break;
			}
			return false;
		}
		#endregion
	}

}
