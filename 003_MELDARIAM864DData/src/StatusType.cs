namespace MELDARIA.M864D.Data
{
    // status data is Unit & Memory.
    public enum StatusType
    {
        /// <summary>
        /// Unit is 0 and the default; Memory is 1.
        /// </summary>
        Unit, Memory,
    }
}
