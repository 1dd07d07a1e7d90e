/*
 * Creates the meter box view model lazily on first access and caches it in the base class field.
 * The stereo or mono variant is chosen by the box entity's channel kind at that moment.
 */
using MELDARIA.M864D.Data;
using MELDARIA.M864D.MeterCtrl;

namespace MELDARIA.M864D.Manager
{
    public class MeterCtrlManager : MeterViewManagerBase
    {
        public MeterCtrlManager(BoxEntity entBox)
            : base(entBox)
        {
        }

        private bool IsStereo => (BoxEntity.ChKind == ChKind.StereoInput);

        public override IBoxViewModel BoxViewModel
        {
            get
            {
                // ChKind is checked only on this first access, so a later change to the entity's
                // kind does not swap the cached view model.
                if (_BoxViewModel == null)
                {
                    if (IsStereo)
                    {
                        _BoxViewModel = new StereoMeterBoxViewModel(BoxEntity);
                    }
                    else
                    {
                        _BoxViewModel = new MonoMeterBoxViewModel(BoxEntity);
                    }
                }
                return _BoxViewModel;
            }
        }
    }
}
