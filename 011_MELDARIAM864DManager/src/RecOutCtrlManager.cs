/*
 * Lazily creates and caches a box view model and a section view model, each from the
 * MatrixRecOutChDataObj passed to the base constructor.
 */
using MELDARIA.M864D.Data;
using MELDARIA.M864D.MatrixCtrl;
using MELDARIA.WPFHelper;

namespace MELDARIA.M864D.Manager
{
    public class RecOutCtrlManager : SignalProcessingViewManagerBase
    {
        public RecOutCtrlManager(MatrixRecOutChDataObj objData)
            : base(objData)
        {
        }

        public override IBoxViewModel BoxViewModel
        {
            get
            {
                if (_BoxViewModel == null)
                {
                    // The stored data object is cast back with as, so a data object of another
                    // type would reach the view model as null.
                    _BoxViewModel = new RecOutBoxViewModel(_objData as MatrixRecOutChDataObj);
                }
                return _BoxViewModel;
            }
        }

        public override ISubViewModel SubViewModel
        {
            get
            {
                if (_SubViewModel == null)
                {
                    _SubViewModel = new RecOutSectionViewModel(_objData as MatrixRecOutChDataObj);
                }
                return _SubViewModel;
            }
        }
    }
}
