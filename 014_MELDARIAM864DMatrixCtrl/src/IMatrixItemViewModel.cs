namespace MELDARIA.M864D.MatrixCtrl
{
    /// <summary>
    /// MATRIX 一覧表示のセル ViewModel (グリッド上の配置)
    /// </summary>
    public interface IMatrixItemViewModel
    {
        int Col { get; }
        int Row { get; }
        int ColSpan { get; }
        int RowSpan { get; }
    }
}
