/*
 * Three LED states, OFF 0, EnableON 1 and DisableON 2, serialized under the contract name LedState
 * rather than LEDState.
 */
using System.Runtime.Serialization;

namespace MELDARIA.M864D.Data
{
	[DataContract( Name = "LedState" )]
	public enum LEDState
	{
		[EnumMember]
		OFF = 0,			//	00
		[EnumMember]
		EnableON,		//	01
		[EnumMember]
		DisableON,		//	02	
	}
}
