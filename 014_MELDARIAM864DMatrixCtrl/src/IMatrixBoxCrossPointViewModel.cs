using System.Windows.Media;

namespace MELDARIA.M864D.MatrixCtrl
{
    /// <summary>
    /// MATRIX Box のクロスポイント(ON/OFF 表示)の ViewModel
    /// </summary>
    public interface IMatrixBoxCrossPointViewModel
    {
        bool IsOn { get; set; }
        Brush EllipseBrush { get; }
        int Col { get; }
        int Row { get; }
    }
}
