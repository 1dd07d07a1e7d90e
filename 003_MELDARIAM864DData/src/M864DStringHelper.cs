/*
 * Builds display strings for fader gains and channel labels; GetChInfoString joins the kind text
 * and the number text with a space.
 */
using MELDARIA.M864D.Data.Properties;

namespace MELDARIA.M864D.Data
{
	public static class M864DStringHelper
	{
		public static string GetFaderGainString(double dGain, FaderKind nFaderKind)
		{
			// Rec out shows infinity at its own floor of -45 dB, and every fader kind shows it at
			// -70 dB; any other gain gets one decimal, so 6 gives "6.0".
			if(nFaderKind == FaderKind.RECOUT_VOL && dGain == DataDef.RECVOL_MIN)
				return Resources.LEVEL_INFINITY;
			if (dGain == -70.0)
				return Resources.LEVEL_INFINITY;

			return dGain.ToString("F1");
		}

		public static string GetChKindString(ChKind nChKind)
		{
			switch (nChKind)
			{
				case ChKind.MonoInput:
					return "Mono In";
				case ChKind.StereoInput:
					return "Stereo In";
				case ChKind.MonoOutput:
					return "Mono Out";
				case ChKind.RecOutput:
					return "Rec Out";
				default:
					return string.Empty;
			}
		}

		public static string GetChNoString(ChannelInfo nChInfo)
		{
			string strNo = string.Empty;
			switch (nChInfo.ChKind)
			{
				case ChKind.MonoInput:
				case ChKind.StereoInput:
				case ChKind.MonoOutput:
					strNo = nChInfo.ChNo.ToString();
					break;

				case ChKind.RecOutput:
					// Rec out uses Channel rather than ChNo: 0 gives "L", and any other value
					// gives "R".
					strNo = nChInfo.Channel == 0 ? "L" : "R";
					break;
			}

			return strNo;
		}

		public static string GetChInfoString(ChannelInfo nChInfo)
		{
			string strKind = GetChKindString(nChInfo.ChKind);
			string strNo = GetChNoString(nChInfo);
			// Kinds not handled in either helper give empty parts, so Matrix yields a single
			// space.
			return strKind + " " + strNo;
		}
	}
}
