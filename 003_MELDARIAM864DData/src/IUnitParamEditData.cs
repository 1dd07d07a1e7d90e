/*
 * Unit-level edit traffic per BOXNO. Query and send messages are written into a MemoryStream and
 * both builders return a bool. Replies are applied as byte-array lists, and query or send flags
 * are set from a list or for everything.
 */
using System.Collections.Generic;
using System.IO;

namespace MELDARIA.M864D.Data
{
	public interface IUnitParamEditData
	{
		// Set data.
		bool CreateQueryEditData( MemoryStream ms, BOXNO nBoxNo );
		void ApplyEditData( BOXNO nBoxNo, List<byte[]> lstData );
		bool CreateSendEditData( MemoryStream ms, BOXNO nBoxNo );
		void SetQueryFlag( BOXNO nBoxNo, List<byte[]> lstData );
		void SetAllQueryFlag( BOXNO nBoxNo );
		void SetAllSendFlag( BOXNO nBoxNo );
	}
}
