/*
 * Two fan states: Error is 0 and Normal is 1.
 */
namespace MELDARIA.M864D.Data
{
    public enum FanState
    {
        Error = 0,
        Normal = 1,
    }
}
