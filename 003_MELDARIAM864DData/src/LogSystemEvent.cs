/*
 * System log events: startup, reset, PC connect and disconnect, and LOCAL on and off.
 */
namespace MELDARIA.M864D.Data
{
    public enum LogSystemEvent
    {
        System_Startup,
        System_Reset,
        PC_Connected,
        PC_Disconnected,
        LOCAL_ON,
        LOCAL_OFF,
    }
}
