/*
 * Declares outcome values for a connection check and a version comparison.
 */
namespace MELDARIA.M864D.Network.ViewModels
{
    public enum ConnectCheckResult
    {
        Cancel,
        Configure,
        OK,
    }

    public enum VersionComparison
    {
        Supported,
        Older,
        Newer,
    }
}
