using MELDARIA.M864D.Data.Properties;

namespace MELDARIA.M864D.Data
{
	/// <summary>
	/// ZMTypeに対して処理を拡張するクラス
	/// </summary>
	public static class ZMTypeEnumExtension
	{
		/// <summary>
		/// ユーザインターフェース用の文字列表現を返却 (ZM設定画面の形式名と同じ)
		/// </summary>
		public static string ToStringExt(this ZMType e)
		{
			switch (e)
			{
				// None uses a fixed literal, not a resource. Unlisted types fall back to the enum
				// member name.
				case ZMType.None: return "None";
				case ZMType.ZM9011: return Resources.ZM_9011;
				case ZMType.ZM9012: return Resources.ZM_9012;
				case ZMType.ZM9013: return Resources.ZM_9013;
				case ZMType.ZM9014: return Resources.ZM_9014;
				default:
					return e.ToString();
			}
		}
	}
}
