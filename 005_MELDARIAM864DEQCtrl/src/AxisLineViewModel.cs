using MELDARIA.MVVMHelper;

namespace MELDARIA.M864D.EQCtrl
{
    /// <summary>
    /// グラフの目盛線 1 本。Pos はデータ上の位置（レベル または 周波数）、X / Y は線の始点の画面座標
    /// </summary>
    public class AxisLineViewModel : DataViewModelBase
    {
        private double _X;
        private double _Y;

        public AxisLineViewModel(AxisLineDataObj objData, double dPos)
            : base(objData)
        {
            Pos = dPos;
        }

        public AxisLineDataObj DataObj { get { return _data as AxisLineDataObj; } }

        public double Pos { get; private set; }

        /// <summary>
        /// Only a horizontal line at position 0 counts as the zero line; a vertical line at 0 does
        /// not.
        /// </summary>
        public bool IsZeroLine { get { return !DataObj.IsVerticalLine && Pos == 0; } }

        /// <summary>
        /// Endpoints are read from the data object on each access.
        /// </summary>
        public double X1 { get { return DataObj.X1; } }
        public double Y1 { get { return DataObj.Y1; } }
        public double X2 { get { return DataObj.X2; } }
        public double Y2 { get { return DataObj.Y2; } }

        public double X
        {
            get { return _X; }
            private set { _X = value; OnPropertyChanged("X"); }
        }

        public double Y
        {
            get { return _Y; }
            private set { _Y = value; OnPropertyChanged("Y"); }
        }

        /// <summary>
        /// 線の長さと始点を置き直す
        /// </summary>
        public void RecalcLine(double dLength, double dX, double dY)
        {
            // The data object recomputes the endpoints from the length. Only the start point is
            // stored here.
            DataObj.Recalc(dLength);
            X = dX;
            Y = dY;
        }
    }
}
