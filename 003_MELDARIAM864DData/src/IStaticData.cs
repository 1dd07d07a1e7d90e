/*
 * Static data that is read from a stream with a file version, written back, or initialized.
 */
using System.IO;

namespace MELDARIA.M864D.Data
{
	public interface IStaticData
	{
		void Read( Stream ms, uint nFileVersion );
		void Write( Stream ms );
		void InitializeData();
	}
}
