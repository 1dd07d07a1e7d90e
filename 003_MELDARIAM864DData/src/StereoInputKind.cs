/*
 * Two data-contract stereo inputs, SI1 at 0 and SI2 at 1.
 */
using System.Runtime.Serialization;

namespace MELDARIA.M864D.Data
{
	// DataInMemory.
	[DataContract( Name = "StereoInputKind" )]
	public enum StereoInputKind
	{
		[EnumMember]
		SI1 = 0,
		[EnumMember]
		SI2,
	}
}
