/*
 * Seven managed view kinds, from MainWindow at 0 to MaintenanceWindow at 6.
 */
namespace MELDARIA.M864D.Data
{
    public enum ManagedViewKind
    {
        MainWindow,
        Contents,
        PopupSub,

        LevelMonitor,
        ContactMonitor,
        RemoteMonitor,
        MaintenanceWindow,
    }
}
