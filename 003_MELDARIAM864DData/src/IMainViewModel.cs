namespace MELDARIA.M864D.Data
{
    /// <summary>
    /// メインビューに表示するビューモデルのインターフェイス
    /// </summary>
    public interface IMainViewModel
    {
    }
}
