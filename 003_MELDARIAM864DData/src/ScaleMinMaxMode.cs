/*
 * Selects a scale's MAX, MIN or STEP, numbered 0 to 2.
 */
namespace MELDARIA.M864D.Data
{
    public enum ScaleMinMaxMode
    {
        MAX,
        MIN,
        STEP,
    }
}
