using MELDARIA.M864D.Data;
using MELDARIA.M864D.EQCtrl;

namespace MELDARIA.M864D.PEQCtrl
{
    /// <summary>
    /// PEQ ポイント 1 つ分のパネル（タイプ、ON/OFF、周波数、ゲイン、Q）
    /// </summary>
    public class PEQPanelViewModel : EQPanelViewModel
    {
        public PEQPanelViewModel(EQPointDataObj objData)
            : base(objData)
        {
        }

        /// <summary>
        /// Typed access to the base data object. It is null if that object is not an
        /// EQPointDataObj.
        /// </summary>
        public EQPointDataObj EQDataObj
        {
            get { return _data as EQPointDataObj; }
        }
    }
}
