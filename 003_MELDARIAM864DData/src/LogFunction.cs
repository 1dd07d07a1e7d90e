/*
 * Twelve log function kinds, from LOWCUT at 0 to LOCK at 11.
 */
namespace MELDARIA.M864D.Data
{
    public enum LogFunction
    {
        LOWCUT,
        FBS,
        MONO,
        TONE,
        GAIN,
        TRIM,
        ARC,
        RECOUT,
        ASSIGN,
        FADER,
        PRESET,
        LOCK,
    }
}
