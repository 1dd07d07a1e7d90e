/*
 * Pastes or clears EQ point data. Pasting takes a source and a grouping flag.
 */
namespace MELDARIA.M864D.Data
{
	public interface ICopyPasteEQPointData
	{
		void PasteEQPointData( ICopyPasteEQPointData objSrcPointData, bool bGroupingAction );
		void ClearData();
	}
}
