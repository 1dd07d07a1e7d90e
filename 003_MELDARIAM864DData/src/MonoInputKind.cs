/*
 * Eight mono inputs, MI1 to MI8, as data-contract members numbered from 0, so each value is its
 * input number minus one. For example, MI5 is 4.
 */
using System.Runtime.Serialization;

namespace MELDARIA.M864D.Data
{
	// DataInMemory.
	[DataContract( Name = "MonoInputKind" )]
	public enum MonoInputKind
	{
		[EnumMember]
		MI1 = 0,
		[EnumMember]
		MI2,
		[EnumMember]
		MI3,
		[EnumMember]
		MI4,
		[EnumMember]
		MI5,
		[EnumMember]
		MI6,
		[EnumMember]
		MI7,
		[EnumMember]
		MI8,
	}
}
