using MELDARIA.M864D.Data;

namespace MELDARIA.M864D.MatrixCtrl
{
    /// <summary>
    /// RecOut アサイン部の BUS 1 つ分の ViewModel
    /// </summary>
    public class RecOutPartsViewModel : MatrixOnOffMoonViewModel
    {
        public RecOutPartsViewModel(MatrixOnOffDataObj objData)
            : base(objData)
        {
        }
    }
}
