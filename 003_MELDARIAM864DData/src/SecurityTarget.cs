/*
 * Data-contract security targets: Grouping 0, Store 1, Config 2 and ChangeSafe 3.
 */
using System.Runtime.Serialization;

namespace MELDARIA.M864D.Data
{
	[DataContract( Name = "SecurityTarget" )]
	public enum SecurityTarget
	{
		[EnumMember]
		Grouping = 0,
		[EnumMember]
		Store,
		[EnumMember]
		Config,
		[EnumMember]
		ChangeSafe,
	}
}
