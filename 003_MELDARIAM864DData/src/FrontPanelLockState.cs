/*
 * Front panel lock states, where UNLOCK is 0 and LOCK is 1.
 */
namespace MELDARIA.M864D.Data
{
    public enum FrontPanelLockState
    {
        UNLOCK = 0,
        LOCK,
    }
}
