/*
 * Immutable menu entry holding a header, an index and a flag, all fixed at construction.
 */
namespace MELDARIA.M864D.EQCtrl
{
    class QMenuElement
    {
        public readonly string Header;
        public readonly int QIndex;
        public readonly bool TopMenu;
        /// <summary>
        /// Arguments are stored as given, so a null header or negative index is kept.
        /// </summary>
        public QMenuElement(string sHeader, int nQIndex, bool bTopMenu)
        {
            Header = sHeader;
            QIndex = nQIndex;
            TopMenu = bTopMenu;
        }

    }
}
