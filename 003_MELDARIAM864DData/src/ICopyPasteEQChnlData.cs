/*
 * Pastes EQ channel data from a source object, with a grouping-action flag.
 */
namespace MELDARIA.M864D.Data
{
	public interface ICopyPasteEQChnlData
	{
		void PasteEQChnlData( ICopyPasteEQChnlData objSrcChnlData, bool bGroupingAction );
	}
}
