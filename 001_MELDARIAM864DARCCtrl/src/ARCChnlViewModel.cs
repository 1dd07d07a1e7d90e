using System.Windows.Media;
using MELDARIA.M864D.Data;
using MELDARIA.M864D.EQCtrl;

namespace MELDARIA.M864D.ARCCtrl
{
    /// <summary>
    /// ARC 補正前（INIT 係数）の特性線
    /// </summary>
    public class ARCChnlViewModel : EQChnlViewModel
    {
        public ARCChnlViewModel(GraphLineInfoDataObj objData, FqQuals objFqQualsData, GraphWndManager manGraphWnd)
            : base(objData, objFqQualsData, manGraphWnd)
        {
        }

        /// <summary>
        /// Overrides the base line color so the pre-correction (INIT coefficient) curve always
        /// draws in gray.
        /// </summary>
        public override Brush LineColorBrush { get { return Brushes.Gray; } }
    }
}
