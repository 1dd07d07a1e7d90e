/*
 * Reads itself from one already-split CSV row and writes CSV to a StreamWriter.
 */
using System.IO;

namespace MELDARIA.M864D.Data
{
	public interface IReadWriteCSVData
	{		
		void ReadCSV(string[] csvRow);		
		void WriteCSV(StreamWriter sw);
	}
}
