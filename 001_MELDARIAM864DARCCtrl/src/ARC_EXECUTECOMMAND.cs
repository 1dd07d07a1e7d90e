/*
 * Names the ARC execution commands, numbered from zero starting with Normal.
 */
namespace MELDARIA.M864D.ARCCtrl
{
    /// <summary>
    /// <para>EXECCMD</para>
    /// </summary>
    public enum ARC_EXECUTECOMMAND
    {
        Normal = 0,
        StartARC,
        CancelARC,
        StartTest,
        CancelTest,
        InitializeARC
    }
}
