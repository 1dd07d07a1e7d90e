/*
 * Names four fader kinds. FADER is 0 and the rest count up to 3.
 */
namespace MELDARIA.M864D.Data
{
    public enum FaderKind
    {
        FADER = 0,
        RECOUT_VOL,		//0017
        PC_VOL,			//0020
        EXT_VOL,		//0023
    }
}
