/*
 * Copy-paste contract with protection state, paste from an object, clear, and a paste check on
 * clipboard data.
 */
using System.Windows;

namespace MELDARIA.M864D.Data
{
	public interface ICopyPasteData
	{
		bool		IsProtected { get; }
		ProtectionLevel		ProtectionLevel { get; set; }

		void PasteData(object objData);
		void ClearData();
		bool IsEnablePaste(IDataObject objData);		
	}
}
