/*
 * Keeps one status object per contact terminal in a single list. The constructor appends the input
 * terminals first and the output terminals after them, and both lookup and bulk update depend on
 * that order. GetStatusObj finds an entry by its position, ApplyStatusData copies a received byte
 * array onto the entries in list order, and ResetStatusData zeroes every entry.
 */
using System;
using System.Collections.Generic;
using MELDARIA.WPFHelper;

namespace MELDARIA.M864D.Data
{
	/// <summary>
	/// 全部の接点入出力器のインスタンスを持つデータオブジェクト
	/// </summary>
	public class ContactStatusObj:IDynamicData
	{
		#region フィールド

		/// <summary>
		/// 接点入出力器のステータス用データオブジェクトのリスト
		/// </summary>
		private List<ContactTerminalStatusObj> _lstStatusObj = new List<ContactTerminalStatusObj>();

		#endregion

		#region コンストラクタ

		/// <summary>
		/// ConcactStatusObjオブジェクトのコンストラクタ
		/// </summary>
		public ContactStatusObj() {
			try {
				foreach (int nTerminalNo in DataConst.NoEnumeration(8)) {
					ContactTerminalStatusObj objStatus = new ContactTerminalStatusObj(false, nTerminalNo);
					this._lstStatusObj.Add(objStatus);
				}
				foreach (int nTerminalNo in DataConst.NoEnumeration(8)) {
					ContactTerminalStatusObj objStatus = new ContactTerminalStatusObj(true, nTerminalNo);
					this._lstStatusObj.Add(objStatus);
				}
			} catch (Exception ex) {
				LoggingHelper.ErrorLog(ex);
				throw ex;
			}
		}

		#endregion

		#region メソッド

		/// <summary>
		/// 接点入出力器のステータス用データオブジェクトを
		/// 入力区分と端子番号で検索して返却する
		/// </summary>
		/// <param name="bOutput">入出力区分</param>
		/// <param name="nTerminalNo">端子番号</param>
		/// <returns>接点入出力器のステータス用データオブジェクト</returns>
		public ContactTerminalStatusObj GetStatusObj(bool bOutput, int nTerminalNo) {
			int ntmp = nTerminalNo;
			if (bOutput) {
				// Outputs sit after the inputs, and terminal numbers are 1-based and shifted by 8
				// for outputs; e.g. output terminal 3 maps to index 10.
				ntmp += 8;
			}
			ContactTerminalStatusObj tmp;
			tmp = this._lstStatusObj[ntmp - 1];
			if (tmp != null) {
				return tmp;
			} else {
				return null;
			}
		}

		/// <summary>
		/// 引数のbyte配列から、内部のステータスデータを更新します
		/// </summary>
		/// <param name="aryData">更新情報のbyte配列</param>
		public void ApplyStatusData(byte[] aryData) {
			// aryData needs at least one byte per entry, with byte i going to entry i; a shorter
			// array throws IndexOutOfRangeException, and extra bytes are ignored.
			int no = 0;
			foreach (ContactTerminalStatusObj obj in this._lstStatusObj) {
				obj.ContactStatus = aryData[no];
				no++;
			}
		}

		/// <summary>
		/// 内部のステータスデータを未接続状態にします
		/// </summary>
		public void ResetStatusData() {
			foreach (ContactTerminalStatusObj obj in this._lstStatusObj) {
				obj.ContactStatus = 0;
			}
		}
		#endregion
	}
}
