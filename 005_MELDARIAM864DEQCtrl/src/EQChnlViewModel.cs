/*
 * Builds the drawable amplitude curve for one channel of a graph and exposes it, with its clip,
 * color and visibility, for binding. Each FreqRespChanged event from the FqQuals object calls
 * UpdateGraphPathData. That method gets points from GetGraphCurve, which asks FqQuals for the
 * curve and maps it through the graph window manager's coordinate conversion, then joins them into
 * a single polyline PathGeometry. Setting GraphPathData also signals GraphClip, which is
 * recomputed from the current graph rectangle. A data-object change to IsLineHidden is passed on
 * as IsLineVisible.
 */
using System;
using System.ComponentModel;
using System.Windows;
using System.Windows.Media;
using MELDARIA.M864D.Data;
using MELDARIA.MVVMHelper;
using MELDARIA.WPFHelper;

namespace MELDARIA.M864D.EQCtrl
{
    public class EQChnlViewModel : DataViewModelBase
    {
        
        #region 생성자 / 소멸자

        public EQChnlViewModel(GraphLineInfoDataObj objData, FqQuals objFqQualsData, GraphWndManager manGraphWnd)
            : base(objData)
        {
            try
            {
                this.FqQualsDataObj = objFqQualsData;

                // Every frequency-response change on this shared object rebuilds the curve through
                // FqQuals_FreqRespChanged.
                this.FqQualsDataObj.FreqRespChanged += this.FqQuals_FreqRespChanged;

                this.GraphWndManager = manGraphWnd;
            }
            catch (Exception ex)
            { LoggingHelper.ErrorLog(ex); throw ex; }
        }

        #endregion

        #region 프라퍼티

        public FqQuals FqQualsDataObj { get; private set; }

        PathGeometry _pgGraph;

        GraphWndManager GraphWndManager { get; set; }
        public GraphLineInfoDataObj DataObj { get { return _data as GraphLineInfoDataObj; } }

        public PathGeometry GraphPathData
        {
            get { return _pgGraph; }
            // GraphClip is raised too because it is recomputed from the graph rectangle on each
            // read, so bound clips refresh whenever a new curve arrives.
            private set
            {
                _pgGraph = value;
                OnPropertyChanged("GraphPathData");
                OnPropertyChanged("GraphClip");
            }
        }

        public RectangleGeometry GraphClip
        {
            get
            {
                Rect rtGraph = this.GraphWndManager.GetGraphRect();
                // Only the size is kept. For example, a graph rect at (40,20) sized 600x300 gives
                // a clip of (0,0,600,300), matching curve points that are already relative to the
                // graph.
                rtGraph = new Rect(0, 0, rtGraph.Width, rtGraph.Height); // 위치는 고려할 필요 없음(이미 나옴)
                return new RectangleGeometry(rtGraph);
            }
        }
        public bool IsLineVisible { get { return !DataObj.IsLineHidden; } }
        public bool IsLineBypass { get { return DataObj.IsLineBypass; } }

        public virtual Brush LineColorBrush { get { return ColorAttribute.GetChannelColorAttribute(DataObj.Channel); } }

        public Double GraphPathThickness { get { return 3; } }

        #endregion

        #region 메서드
        public override void DataModel_NotifyPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            try
            {
                base.DataModel_NotifyPropertyChanged(sender, e);

                // IsLineVisible is the negation of IsLineHidden, so bindings on it must be told
                // separately.
                if (e.PropertyName == "IsLineHidden")
                {
                    OnPropertyChanged("IsLineVisible");
                }
            }
            catch (Exception ex) { LoggingHelper.ErrorLog(ex); }
        }

        void FqQuals_FreqRespChanged(object sender, EventArgs e)
        {
            // Failures are logged and not rethrown, so they do not reach the code raising
            // FreqRespChanged.
            try
            {
                UpdateGraphPathData();
            }
            catch (Exception ex)
            { LoggingHelper.ErrorLog(ex); }
        }

        public void UpdateGraphPathData()
        {
            Point[] arrPoint = GetGraphCurve();
            // A null or empty array leaves the previous GraphPathData in place.
            if (arrPoint != null && arrPoint.Length > 0)
            {
                PathFigure pgr = new PathFigure();
                pgr.StartPoint = arrPoint[0];

                PathSegmentCollection pscColl = new PathSegmentCollection();
                // Starts at 1 because the first point is the figure's start. For example, 3 points
                // give a start point and 2 LineSegments, and a single point gives a figure with no
                // segments.
                for (Int32 nIdx = 1; nIdx < arrPoint.Length; nIdx++)
                {
                    LineSegment ls = new LineSegment();
                    ls.Point = arrPoint[nIdx];
                    pscColl.Add(ls);
                }

                pgr.Segments = pscColl;

                PathFigureCollection pfcColl = new PathFigureCollection();
                pfcColl.Add(pgr);

                this.GraphPathData = new PathGeometry(pfcColl);
            }
        }

        Point[] GetGraphCurve()
        {
            // The manager's conversion method is passed as a delegate, and the flag is true when
            // the line is not bypassed.
            if(this.FqQualsDataObj != null)
                return this.FqQualsDataObj.GetAmplitudeCurve(this.GraphWndManager.GetGraphPointRelativeToGraph
                    , !this.IsLineBypass);
            return null;

        }
        #endregion
    }
}
