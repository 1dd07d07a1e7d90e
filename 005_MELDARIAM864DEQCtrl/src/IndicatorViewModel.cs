using System;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Windows;
using MELDARIA.M864D.Data;
using MELDARIA.MVVMHelper;
using MELDARIA.WPFHelper;

namespace MELDARIA.M864D.EQCtrl
{
    /// <summary>
    /// グラフの軸目盛の数値表示。横は周波数、縦はレベル
    /// </summary>
    public class IndicatorViewModel : DataViewModelBase
    {
        /// <summary>目盛の文字と、グラフ内での位置</summary>
        public class IndicatorItem
        {
            public IndicatorItem(string strText, Point pt)
            {
                Text = strText;
                X = pt.X;
                Y = pt.Y;
            }
            public string Text { get; private set; }
            public double X { get; private set; }
            public double Y { get; private set; }
        }

        private ObservableCollection<IndicatorItem> _Items = new ObservableCollection<IndicatorItem>();
        /// <summary>
        /// Both stay 0 until SetGraphSize is called, so items built before that all sit in a
        /// zero-size rectangle.
        /// </summary>
        private double _dWidth;
        private double _dHeight;

        public IndicatorViewModel(GraphMinMaxMode nMode, GraphMinMaxDataObj objData)
            : base(objData)
        {
            Mode = nMode;
        }

        public GraphMinMaxMode Mode { get; private set; }

        private GraphMinMaxDataObj DataObj { get { return _data as GraphMinMaxDataObj; } }

        public ObservableCollection<IndicatorItem> Items
        {
            get { return _Items; }
        }

        public void SetGraphSize(double dWidth, double dHeight)
        {
            _dWidth = dWidth;
            _dHeight = dHeight;
            // Positions depend on the graph size, so every resize rebuilds all items.
            RefreshItems();
        }

        public override void DataModel_NotifyPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            try
            {
                base.DataModel_NotifyPropertyChanged(sender, e);
                // Only range and step changes move or relabel the ticks. Other property changes
                // are ignored.
                if (e.PropertyName == "Horz" || e.PropertyName == "Vert" || e.PropertyName == "StepY")
                {
                    RefreshItems();
                }
            }
            catch (Exception ex)
            {
                // Errors are logged and not rethrown, so a failed refresh leaves the previous
                // items cleared or partly rebuilt.
                LoggingHelper.ErrorLog(ex);
            }
        }

        private void RefreshItems()
        {
            // The list is rebuilt from scratch each time, never updated in place.
            _Items.Clear();
            Rect rectGraph = new Rect(0, 0, _dWidth, _dHeight);
            Range horz = DataObj.Horz;
            Range vert = DataObj.Vert;

            if (Mode == GraphMinMaxMode.HORIZONTAL)
            {
                foreach (double dFreq in EQFunc.GetFreqGridGuide(horz.dMin, horz.dMax))
                {
                    // Horizontal labels sit at the bottom edge (vert.dMin) at each frequency grid
                    // position.
                    Point pt = EQFunc.GetGraphPoint(dFreq, vert.dMin, horz.dMin, horz.dMax, vert.dMin, vert.dMax, rectGraph);
                    _Items.Add(new IndicatorItem(EQStringHelper.GetFreqTextWithoutKilo(dFreq), pt));
                }
            }
            else
            {
                // 目盛線と同じく 0 から StepY おきに、範囲の両端を含めて並べる
                double dStep = DataObj.StepY;
                // Rounds up to the first multiple of the step inside the range. For example, dMin
                // -25 with step 10 gives ceiling(-2.5) = -2, so the first tick is -20; dMin -30
                // gives -30.
                double dPos = Math.Ceiling(vert.dMin / dStep) * dStep;
                for (; dPos <= vert.dMax; dPos += dStep)
                {
                    // Vertical labels sit at the left edge (horz.dMin). F0 prints them with no
                    // decimals.
                    Point pt = EQFunc.GetGraphPoint(horz.dMin, dPos, horz.dMin, horz.dMax, vert.dMin, vert.dMax, rectGraph);
                    _Items.Add(new IndicatorItem(string.Format("{0:F0}", dPos), pt));
                }
            }
            // Raised once after the rebuild so views re-read the whole collection.
            OnPropertyChanged("Items");
        }
    }
}
