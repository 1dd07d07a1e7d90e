/*
 * Three graph min/max modes (horizontal, vertical or both), numbered from 0.
 */
namespace MELDARIA.M864D.Data
{
    public enum GraphMinMaxMode
    {
        HORIZONTAL,
        VERTICAL,
        BOTH,
    }
}
