/*
 * Data-contract local state, where LOCAL is 0 and UNLOCAL is 1.
 */
using System.Runtime.Serialization;

namespace MELDARIA.M864D.Data
{
	[DataContract( Name = "LocalState" )]
	public enum LocalState
	{
		[EnumMember]
		LOCAL = 0,  	//	L_OFF
		[EnumMember]
		UNLOCAL,		//	L_ON	
	}
}
