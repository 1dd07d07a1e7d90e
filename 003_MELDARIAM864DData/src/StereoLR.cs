/*
 * Left and right stereo sides, ST_L at 0 and ST_R at 1.
 */
using System.Runtime.Serialization;

namespace MELDARIA.M864D.Data
{
	// DataInMemory.
	[DataContract( Name = "StereoLR" )]
	public enum StereoLR 
	{
		[EnumMember]
		ST_L = 0,
		[EnumMember]
		ST_R,
	}
}
