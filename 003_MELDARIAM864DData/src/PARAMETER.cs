using System.Runtime.Serialization;
using System;

namespace MELDARIA.M864D.Data
{
	// Use isSendFlag table. RECORD_No can use instead of the following value..
	[DataContract( Name = "PARAMETER" )]
	public enum PARAMETER
	{		
		/// <summary>
		/// GAIN is 0 and the rest follow implicitly, so ATT is 10 and ARCMODE is 12.
		/// </summary>
		[EnumMember]
		GAIN = 0,       // risk value 96 ( Array map size ) 
		[EnumMember]
		VOLUME,         // CH1 / CH2 / ST1 / ST2 / RECOUT / PC /EXT / MONITOR HOST / AUTO MUTE MONO / AUTO MUTE ST / SETTING / LINE VOL MIX / LINE VOL SELECT
		[EnumMember]
		TRIM,			// CH1 / CH2 / ST1 / ST2 / MIX
		[EnumMember]
		FILTER,			// CH1 / CH2 / ST1 / ST2
		[EnumMember]
		FBS,			// CH1 / CH2 / ST1 / ST2
		[EnumMember]
		MATRIXMONO,		// CH1 / CH2
		[EnumMember]
		MATRIXST,		// ST1 / ST2
		[EnumMember]
		AUTOMUTEMONO,	// 0x8676
		[EnumMember]
		AUTOMUTEST,		// 0x8688
		[EnumMember]
		RECOUTASSIGN,	// 0x86F2
		[EnumMember]
		ATT,			// 0x871a
		/// <summary>
		/// Inserting a member earlier shifts ARCFILTER and ARCMODE to new values.
		/// </summary>
		[EnumMember]
		ARCFILTER,		// RMNO = 9.ARCFILTER in static data. 1752.
		[EnumMember]
		ARCMODE,		// RMNO = 10.ARCMODE in stacic data. 1791.		
	}
}
