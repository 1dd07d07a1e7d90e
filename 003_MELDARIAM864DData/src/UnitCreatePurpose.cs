/*
 * Why a unit is created: New, Open or BulkReceive, numbered 0 to 2.
 */
namespace MELDARIA.M864D.Data
{
    public enum UnitCreatePurpose 
    {
        New, Open, BulkReceive,
    }
}
