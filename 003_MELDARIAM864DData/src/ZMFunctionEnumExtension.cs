using MELDARIA.M864D.Data.Properties;

namespace MELDARIA.M864D.Data
{
	/// <summary>
	/// ZMFunctionに対して処理を拡張するクラス
	/// </summary>
	public static class ZMFunctionEnumExtension
	{
		/// <summary>
		/// ユーザインターフェース用の文字列表現を返却 (機能メニューと同じ表記)
		/// </summary>
		public static string ToStringExt(this ZMFunction e)
		{
			switch (e)
			{
				case ZMFunction.None: return Resources.CF_None;
				case ZMFunction.ChannelOnOff: return Resources.CF_ChannelOnOff;
				case ZMFunction.EXTVolumeUpDown: return Resources.ZM_EXTVolumeUpDown;
				case ZMFunction.STLineSourceSelect: return Resources.CF_STLineSourceSelect;
				case ZMFunction.MatrixAssign: return Resources.ZM_MATRIX_ASSIGN;
				case ZMFunction.MatrixGain: return Resources.ZM_MATRIX_GAIN;
				case ZMFunction.PresetMemoryLoad: return Resources.CF_PresetMemoryLoad;
				case ZMFunction.ContactClosureOutput: return Resources.CF_RemoteSwitchedOut;
				case ZMFunction.RemoteCommand: return Resources.CF_RemoteCommand;
				// The channel-select and crosspoint-select variants reuse their base label and
				// differ only by the " CS" suffix.
				case ZMFunction.EXTVolumeUpDown_ChannelSelect: return Resources.ZM_EXTVolumeUpDown + " CS";
				case ZMFunction.MatrixGain_CrosspointSelect: return Resources.ZM_MATRIX_GAIN + " CS";
				// Unlisted values fall back to the enum member name instead of throwing.
				default:
					return e.ToString();
			}
		}
	}
}
