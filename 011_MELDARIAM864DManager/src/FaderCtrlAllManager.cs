/*
 * Offers fader control's contents view model through a property that returns the backing field as
 * it stands; the constructor leaves that field at its initial null.
 */
using MELDARIA.M864D.Data;
using MELDARIA.M864D.FaderCtrl;

namespace MELDARIA.M864D.Manager
{
    public class FaderCtrlAllManager
    {
        private IContentsViewModel _ContentsViewModel = null;

        public FaderCtrlAllManager(SPDataObjBase objData)
        {
        }

        public IContentsViewModel ContentsViewModel
        {
            get
            {
                return _ContentsViewModel;
            }
        }
    }
}
