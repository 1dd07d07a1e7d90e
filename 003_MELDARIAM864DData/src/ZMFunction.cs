/*
 * Data-contract ZM functions, from None at 0 to MatrixGain_CrosspointSelect at 10. The underscore
 * variants come after RemoteCommand, so EXTVolumeUpDown_ChannelSelect is 9 rather than sitting
 * next to EXTVolumeUpDown at 2.
 */
using System.Runtime.Serialization;

namespace MELDARIA.M864D.Data
{
	[DataContract( Name = "ZMFunction" )]
	public enum ZMFunction
	{
		[EnumMember]
		None = 0,
		[EnumMember]
		ChannelOnOff,
		[EnumMember]
		EXTVolumeUpDown,
		[EnumMember]
		STLineSourceSelect,
		[EnumMember]
		MatrixAssign,
		[EnumMember]
		MatrixGain,
		[EnumMember]
		PresetMemoryLoad,
		[EnumMember]
		ContactClosureOutput,
		[EnumMember]
		RemoteCommand,
		[EnumMember]
		EXTVolumeUpDown_ChannelSelect,
		[EnumMember]
		MatrixGain_CrosspointSelect,
	}
}
