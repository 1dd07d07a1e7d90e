/*
 * Five main view kinds, with Flow first at 0.
 */
namespace MELDARIA.M864D.Data
{
    public enum MainViewKind
    {
        Flow,
        Operation,
        LevelMonitor,
        ContactMonitor,
        RemoteMonitor,
    }
}
