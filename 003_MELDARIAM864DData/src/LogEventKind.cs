/*
 * Log event categories from None through System. None is first, at 0.
 */
namespace MELDARIA.M864D.Data
{
    public enum LogEventKind
    {
        None,
        FrontPanelOperation,
        ContactInput,
        ZMOperation,
        ExtControlProtocol,
        ExtControlCommand,
        AutomuteWorking,
        System,
    }
}
