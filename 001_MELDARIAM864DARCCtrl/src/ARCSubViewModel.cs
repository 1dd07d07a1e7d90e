using MELDARIA.M864D.Data;
using MELDARIA.M864D.EQCtrl;

namespace MELDARIA.M864D.ARCCtrl
{
    /// <summary>
    /// ARC のサブビュー
    /// </summary>
    public class ARCSubViewModel : ARCCtrlViewModel, ISubViewModel
    {
        /// <summary>
        /// The base constructor takes the graph range first and the ARC data second, the reverse of
        /// this constructor's order.
        /// </summary>
        public ARCSubViewModel(ARCDataObj objData, GraphMinMaxDataObj objGraphMinMax, GraphLineInfoDataObj objGraphLineInfo)
            : base(objGraphMinMax, objData, objGraphLineInfo)
        {
        }

        public BoxEntity BoxEntity { get { return ARCDataObj.BoxEntity; } }

        public string ViewName { get { return "ARC " + BoxEntity.ChInfo.ChNo.ToString(); } }
    }
}
