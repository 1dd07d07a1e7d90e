/*
 * Adds nothing to the point-info base view model; it only passes the EQ point through.
 */
using MELDARIA.M864D.Data;

namespace MELDARIA.M864D.EQCtrl
{
    public class EQDragModePopupViewModel : EQPointInfoViewModelBase
    {
        public EQDragModePopupViewModel(EQPointDataObj eqObject) : base(eqObject)
        {
        }
    }
}
