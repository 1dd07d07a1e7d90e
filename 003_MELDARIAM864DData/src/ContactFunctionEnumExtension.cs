using MELDARIA.M864D.Data.Properties;

namespace MELDARIA.M864D.Data
{
	/// <summary>
	/// ContactFunctionに対して処理を拡張するクラス
	/// </summary>
	public static class ContactFunctionEnumExtension
	{
		/// <summary>
		/// ユーザインターフェース用の文字列表現を返却
		/// </summary>
		/// <returns></returns>
		public static string ToStringExt(this ContactFunction e)
		{
			switch (e)
			{
				case ContactFunction.None: return Resources.CF_None;
				// The IF and OF variants of a function share one display string.
				case ContactFunction.IF_ChannelOnOff:
				case ContactFunction.OF_ChannelOnOff: return Resources.CF_ChannelOnOff;
				case ContactFunction.IF_EXTVolumeUpDown: return Resources.CF_EXTVolumeUpDown;
				case ContactFunction.IF_STLineSourceSelect:
				case ContactFunction.OF_STLineSourceSelect: return Resources.CF_STLineSourceSelect;
				case ContactFunction.IF_PresetMemoryLoad:
				case ContactFunction.OF_PresetMemoryLoad: return Resources.CF_PresetMemoryLoad;
				case ContactFunction.IF_RemoteCommand: return Resources.CF_RemoteCommand;
				case ContactFunction.OF_Break: return Resources.CF_Break;
				case ContactFunction.OF_Make: return Resources.CF_Make;
				case ContactFunction.OF_ContactThroughOut: return Resources.CF_ContactThroughOut;
				case ContactFunction.OF_RemoteSwitchedOut: return Resources.CF_RemoteSwitchedOut;
				case ContactFunction.OF_FaderTally: return Resources.CF_FaderTally;
				// A value without a case shows its enum name.
				default:
					return e.ToString();
			}
		}
	}
}
