using System.Runtime.Serialization;

namespace MELDARIA.M864D.Data
{
	/// <summary>
	/// Values rise from None = 0 to High = 3; default(ProtectionLevel) is None.
	/// </summary>
	[DataContract( Name = "ProtectionLevel" )]
	public enum ProtectionLevel
	{
		[EnumMember]
		None = 0,	// contains no protection.
		[EnumMember]
		Low,		// RECORD_NO in "File/UnitParam.mem_hft" During Phantom(contained in sponsor model).
		[EnumMember]
		Mid,		// RECORD_NO in all file during Phantom(currently only for M864D SPM/SPF).
		[EnumMember]
		High,		// non regist RECORD_NO in all file.
	}
}
