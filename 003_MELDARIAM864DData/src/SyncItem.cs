/*
 * Sync targets are ordered as the main unit, sixteen presets, then eight statics. MainUnit is 0,
 * so PresetN equals N and StaticN equals 16 plus N; for example, Static3 is 19.
 */
namespace MELDARIA.M864D.Data
{
    public enum SyncItem
    {
        MainUnit,
        Preset1,
        Preset2,
        Preset3,
        Preset4,
        Preset5,
        Preset6,
        Preset7,
        Preset8,
        Preset9,
        Preset10,
        Preset11,
        Preset12,
        Preset13,
        Preset14,
        Preset15,
        Preset16,
        Static1,
        Static2,
        Static3,
        Static4,
        Static5,
        Static6,
        Static7,
        Static8,
    }
}
