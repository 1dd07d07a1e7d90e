/*
 * Extension methods turn the ChKind, FaderKind, ConnectState, FanState and ZMState enums into
 * display text. ChKind has three forms: a spaced label, the same label with an underscore before
 * one letter as an access key, and a label with no spaces. Each method switches on the value and
 * falls back to the enum's own ToString name for any value not listed, so unlisted members still
 * show a name. ZMState text comes from the Resources strings, while the rest are fixed English
 * literals.
 */
using MELDARIA.M864D.Data.Properties;
using MELDARIA.M864D.Data;

namespace MELDARIA.M864D.Data
{
	/// <summary>
	/// ChKindに対して処理を拡張するクラス
	/// </summary>
	public static class ChKindEnumExtension
	{		
		/// <summary>
		/// SelectedChannelに応じて文字列表現を返却
		/// </summary>
		/// <returns></returns>
		public static string ToStringExt(this ChKind e)
		{
			switch (e)
			{
				case ChKind.None: return "None";
				case ChKind.MonoInput: return "Mono In";
				case ChKind.StereoInput: return "Stereo In";
				case ChKind.Matrix: return "Matrix";
				case ChKind.MonoOutput: return "Mono Out";
				case ChKind.RecOutput: return "Rec Out";
				default:
					return e.ToString();
			}
		}

		/// <summary>
		/// SelectedChannelに応じて文字列表現を返却(アクセスキー付き)
		/// </summary>
		/// <returns></returns>
		public static string ToStringExtWithAccessKey(this ChKind e)
		{
			// The underscore precedes the access-key letter, and each kind gets a distinct letter:
			// N, I, S, M, O and R.
			switch (e)
			{
				case ChKind.None: return "_None";
				case ChKind.MonoInput: return "Mono _In";
				case ChKind.StereoInput: return "_Stereo In";
				case ChKind.Matrix: return "_Matrix";
				case ChKind.MonoOutput: return "Mono _Out";
				case ChKind.RecOutput: return "_Rec Out";
				default:
					return e.ToString();
			}
		}

		/// <summary>
		/// SelectedChannelに応じて文字列表現を返却(短縮形)
		/// </summary>
		/// <returns></returns>
		public static string ToStringExtShort(this ChKind e)
		{
			// Short forms drop the space, for example MonoInput gives "MonoIn"; None and Matrix
			// match ToStringExt.
			switch (e)
			{
				case ChKind.None: return "None";
				case ChKind.MonoInput: return "MonoIn";
				case ChKind.StereoInput: return "StereoIn";
				case ChKind.Matrix: return "Matrix";
				case ChKind.MonoOutput: return "MonoOut";
				case ChKind.RecOutput: return "RecOut";
				default:
					return e.ToString();
			}
		}
	}

	/// <summary>
	/// FaderKindに対して処理を拡張するクラス
	/// </summary>
	public static class FaderKindEnumExtension
	{
		/// <summary>
		/// ユーザインターフェース用の文字列表現を返却
		/// </summary>
		/// <returns></returns>
		public static string ToStringExt(this FaderKind e)
		{
			switch (e)
			{
				// FADER is shown as "FRONT" rather than its name, and PC_VOL and EXT_VOL drop the
				// VOL suffix.
				case FaderKind.FADER: return "FRONT";
				case FaderKind.PC_VOL: return "PC";
				case FaderKind.EXT_VOL: return "EXT";
				case FaderKind.RECOUT_VOL: return "REC OUT";
				default:
					return e.ToString();
			}
		}
	}

	/// <summary>
	/// ConnectStateに対して処理を拡張するクラス
	/// </summary>
	public static class ConnectStateKindEnumExtension
	{
		/// <summary>
		/// ユーザインターフェース用の文字列表現を返却
		/// </summary>
		/// <returns></returns>
		public static string ToStringExt(this ConnectState e)
		{
			switch (e)
			{
				// Both connection states are shown in upper case.
				case ConnectState.Offline: return "OFFLINE";
				case ConnectState.Online: return "ONLINE";
				default:
					return e.ToString();
			}
		}
	}

	/// <summary>
	/// FanStateに対して処理を拡張するクラス
	/// </summary>
	public static class FanStateKindEnumExtension
	{
		/// <summary>
		/// ユーザインターフェース用の文字列表現を返却
		/// </summary>
		/// <returns></returns>
		public static string ToStringExt(this FanState e)
		{
			switch (e)
			{
				// Error and Normal map to "FAN ERROR" and "FAN OK".
				case FanState.Error: return "FAN ERROR";
				case FanState.Normal: return "FAN OK";
				default:
					return e.ToString();
			}
		}
	}

	/// <summary>
	/// ZMStateに対して処理を拡張するクラス
	/// </summary>
	public static class ZMStateKindEnumExtension
	{
		/// <summary>
		/// ユーザインターフェース用の文字列表現を返却
		/// </summary>
		/// <returns></returns>
		public static string ToStringExt(this ZMState e)
		{
			switch (e)
			{
				// These labels are read from the Resources strings, so they follow whatever
				// resource set is loaded.
				case ZMState.NoUse: return Resources.ZM_STATE_NOUSE;
				case ZMState.Normal: return Resources.ZM_STATE_NORMAL;
				case ZMState.Error: return Resources.ZM_STATE_ERROR;
				default:
					return e.ToString();
			}
		}
	}
}
