/*
 * Event argument types that carry a DataEditManager with a result code and the item the result
 * concerns (box, static kind, preset number, or channel area and number), or a progress
 * percentage. Every property has a private setter that only the constructor assigns, so an
 * argument object does not change once created.
 */
using System;
using MELDARIA.WPFHelper;
using MELDARIA.M864D.Data;

namespace MELDARIA.M864D.Manager
{
	/// <summary>
	/// DataEditManager.EventNotifyControl イベント引数。データ変更ハンドルの引数
	/// </summary>
	public class NotifyControlEventArgs : EventArgs
	{
		public NotifyControlEventArgs(DataEditManager state, int result, BOXNO box_no)
		{
			DataEditState = state;
			ResultCode = result;
			BoxNo = box_no;
		}
		public DataEditManager DataEditState { get; private set; }
		public int ResultCode { get; private set; }
		public BOXNO BoxNo { get; private set; }
	}
	/// <summary>
	/// DataEditManager.EventNotifyStatic イベント引数。データ変更ハンドルの引数
	/// </summary>
	public class NotifyStaticEventArgs : EventArgs
	{
		public NotifyStaticEventArgs(DataEditManager state, int result, StaticKindENUM static_Kind)
		{
			DataEditState = state;
			ResultCode = result;
			StaticKind = static_Kind;
		}
		public DataEditManager DataEditState { get; private set; }
		public int ResultCode { get; private set; }
		public StaticKindENUM StaticKind { get; private set; }
	}
	/// <summary>
	/// DataEditManager.EventNotifyPreset イベント引数。データ変更ハンドルの引数
	/// </summary>
	public class NotifyPresetEventArgs : EventArgs
	{
		public NotifyPresetEventArgs(DataEditManager state, int result, byte no)
		{
			DataEditState = state;
			ResultCode = result;
			No = no;
		}
		public DataEditManager DataEditState { get; private set; }
		public int ResultCode { get; private set; }
		public byte No { get; private set; }
	}
	/// <summary>
	/// DataEditManager.EventNotifyChannel イベント引数。データ変更ハンドルの引数
	/// </summary>
	public class NotifyChannelEventArgs : EventArgs
	{
		/// <summary>
		/// Takes the area before the number, although the properties are declared with Area before
		/// No and assigned in the other order.
		/// </summary>
		public NotifyChannelEventArgs(DataEditManager state, int result, byte ch_area, byte ch_no)
		{
			DataEditState = state;
			ResultCode = result;
			No = ch_no;
			Area = ch_area;
		}
		public DataEditManager DataEditState { get; private set; }
		public int ResultCode { get; private set; }
		public byte Area { get; private set; }
		public byte No { get; private set; }
	}
	/// <summary>
	/// DataEditManager.EventProgressState イベント引数。データ変更ハンドルの引数
	/// </summary>
	public class NotifyProgressStateEventArgs : EventArgs
	{
		/// <summary>
		/// Carries a percentage with the manager and no result code.
		/// </summary>
		public NotifyProgressStateEventArgs(DataEditManager state, int nPercent)
		{
			DataEditState = state;
			Percent = nPercent;
		}
		public DataEditManager DataEditState { get; private set; }
		public int Percent { get; private set; }
	}
}
