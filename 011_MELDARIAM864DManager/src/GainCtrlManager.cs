/*
 * Supplies the gain view models for a GainDataObj, creating each one on first read and caching it
 * in fields inherited from the base class. The box view gets a GainBoxViewModel. The sub and
 * contents views each get their own GainContentsViewModel over the same data object, so the two
 * properties never return the same instance.
 */
using MELDARIA.M864D.GainCtrl;
using MELDARIA.M864D.Data;
using MELDARIA.WPFHelper;

namespace MELDARIA.M864D.Manager
{
	public class GainCtrlManager:SignalProcessingViewManagerBase
	{
        public GainCtrlManager(GainDataObj objData)
            : base(objData)
        {
        }

        public override IBoxViewModel BoxViewModel
        {
            get
            {
                if (_BoxViewModel == null)
                {
                    _BoxViewModel = new GainBoxViewModel(_objData as GainDataObj);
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
                    _SubViewModel
                            = new GainContentsViewModel(_objData as GainDataObj);
                }
                return _SubViewModel;
            }
        }

        public override IContentsViewModel ContentsViewModel
        {
            get
            {
                if (_ContentsViewModel == null)
                {
                    _ContentsViewModel
                              = new GainContentsViewModel(_objData as GainDataObj);
                }
                return _ContentsViewModel;
            }
        }
    }
}
