namespace MELDARIA.M864D.Data
{
    /// <summary>
    /// FqQuals.Add/Sub に渡す係数の種別 (EQCoef.Apply: 0 フィルタ、1 レベル、2 ディレイ)
    /// </summary>
    public enum eFILTER
    {
        AllPassDelay = 2,
    }
}
