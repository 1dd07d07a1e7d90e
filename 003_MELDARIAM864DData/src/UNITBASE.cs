using System.Runtime.Serialization;
using System;

namespace MELDARIA.M864D.Data
{
	/// <summary>
	/// Members serialize by name through the DataContract, so renaming one changes stored data.
	/// </summary>
	[DataContract( Name = "UNITBASE" )]
	public enum UNITBASE
	{
		[EnumMember]
		UNITNAME = 0, // SPM = 0x8658 with SPS/SPF.
		[EnumMember]
		CTRLPORTNO, // 0x865A, under SPM, SPF a part of UPFIX_DATA.	0 or 30024 or 30025
		[EnumMember]
		PRIMARY_REFERENCE,  // under SPF a part of UPIX_DATA.	0 or 1 or 2 or 3	
		[EnumMember]
		SWITCHING_SOURCEHOST,	// under SPF a part of UPIX_DATA.	0 or 1
		[EnumMember]
		FADER_BYPASS,	// ~ 8662 single with SPM/SPF.
		[EnumMember]
		PC_BYPASS,		// 8663.
		[EnumMember]
		EXT_BYPASS,		// 8664.

		/// <summary>
		/// LOCK is 7 and USERSECURITY is 8; the numbers in their comments are not enum values.
		/// </summary>
		[EnumMember]
		LOCK,			// 99, Must treat within "Memory.mem", begin at RECORD_NO = 99?
		[EnumMember]
		USERSECURITY,	// NB_C_REG values are written to the unit and then become the new values. 	
						// NOTE1!!! Special case: In fact this is NOT PhantomSecurity item.
	}
}
