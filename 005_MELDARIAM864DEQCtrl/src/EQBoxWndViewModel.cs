/*
 * Turns one EQ channel's frequency response into a small WPF PathGeometry polyline and keeps it
 * current. The constructor subscribes to the channel's FreqRespChanged event and builds the path
 * once. Each later change rebuilds it through UpdateGraphPathData, which asks FqQuals for an
 * amplitude curve mapped by ToGraphPoint into a fixed 45-by-45 area. Visibility, bypass and colour
 * are read straight through from the line info and channel objects for binding.
 */
using System;
using System.Windows;
using System.Windows.Threading;
using System.ComponentModel;
using System.Windows.Media;

using MELDARIA.MVVMHelper;
using MELDARIA.WPFHelper;
using MELDARIA.M864D.Data;


namespace MELDARIA.M864D.EQCtrl
{
    public class EQBoxWndViewModel : DataViewModelBase
    {
        private System.Windows.Media.PathGeometry _pgGraph;

        public EQBoxWndViewModel(EQChnlDataObj objChnlData, GraphLineInfoDataObj objGraphLineInfo )
            : base(objChnlData)
        {
            try
            {
                // FqQuals is dereferenced here without a null check, so it must exist when the
                // view model is built; any failure is logged and rethrown to the caller.
                ChnlDataObj.FqQuals.FreqRespChanged += new EventHandler(FqQuals_FreqRespChanged);
                GraphLineInfoObj = objGraphLineInfo;

                UpdateGraphPathData();
            }
            catch (Exception excp)
            {
                LoggingHelper.ErrorLog(excp);
                throw excp;
            }
        }

        public EQChnlDataObj ChnlDataObj
        {
            get { return _data as EQChnlDataObj; }
        }

        public GraphLineInfoDataObj GraphLineInfoObj
        {
            get;
            private set;
        }

        /// <summary>Converts the graph points of the channel to the screen points.</summary>
        public PathGeometry GraphPathData
        {
            get { return _pgGraph; }
            private set
            {
                _pgGraph = value;

                // GraphClip is raised together with GraphPathData so any binding that depends on
                // the path geometry re-reads it too.
                OnPropertyChanged("GraphPathData");
                OnPropertyChanged("GraphClip");
            }
        }

        public bool IsLineVisible
        {
            get { return !GraphLineInfoObj.IsLineHidden; }
        }

        public bool IsLineBypass
        {
            get { return GraphLineInfoObj.IsLineBypass; }
        }

        public Brush LineColorBrush
        {
            get { return ColorAttribute.GetChannelColorAttribute(ChnlDataObj.BoxEntity.Channel); }
        }

        public override void DataModel_NotifyPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            try 
            { 
                base.DataModel_NotifyPropertyChanged(sender, e);

                // IsLineVisible is derived as the inverse of IsLineHidden and has no notification
                // of its own, so the one change is mapped to the other here.
                if (e.PropertyName == "IsLineHidden")
                {
                    OnPropertyChanged("IsLineVisible");
                }
            }
            catch (Exception excp)
            {
                LoggingHelper.ErrorLog(excp);
            }
        }

        void FqQuals_FreqRespChanged(object sender, EventArgs e)
        {
            try
            {
                UpdateGraphPathData();
            }
            catch (Exception excp)
            {
                LoggingHelper.ErrorLog(excp);
            }
        }

        /// <summary>
        /// Builds one polyline: the first curve point becomes the figure's start and each following
        /// point a LineSegment, so three points give a start plus two segments. A null or empty
        /// curve leaves the previous geometry in place.
        /// </summary>
        public void UpdateGraphPathData()
        {
            Point[] curvePoints = GetGraphCurve();

            if (curvePoints != null && curvePoints.Length > 0)
            {
                PathFigure pf = new PathFigure();
                pf.StartPoint = curvePoints[0];

                // get the rest of the lines
                PathSegmentCollection pscLines = new PathSegmentCollection();
                for (int i = 1; i < curvePoints.Length; i++)
                {
                    LineSegment ls = new LineSegment();
                    ls.Point = curvePoints[i];
                    pscLines.Add(ls);
                }

                pf.Segments = pscLines;

                PathFigureCollection pathFigureCollection = new PathFigureCollection();
                pathFigureCollection.Add(pf);

                // set the graph path
                GraphPathData = new PathGeometry(pathFigureCollection);
            }
        }

        public Point ToGraphPoint(double dPosX, double dPosY)
        {
            // Maps a curve position into a 45-by-45 rectangle using fixed range constants, so the
            // result does not depend on the view's actual size.
            return EQFunc.GetGraphPoint(dPosX, dPosY
            , 20, 20000
            , -15, 15
            , new Rect(0, 0, 45, 45)
            );
        }

        private Point[] GetGraphCurve()
        {
            if(ChnlDataObj.FqQuals != null)
            {
                // ToGraphPoint is handed over as the converter for each curve point, and the
                // bypass flag is inverted before being passed on.
                return ChnlDataObj.FqQuals.GetAmplitudeCurve(ToGraphPoint, !IsLineBypass);
            }

            // Null means there is no curve, which UpdateGraphPathData treats as nothing to draw.
            return null;
        }
    }
}
