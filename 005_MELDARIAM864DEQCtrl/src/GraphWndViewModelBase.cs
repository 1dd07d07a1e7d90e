/*
 * Abstract base view model for a graph window. It keeps the graph area's rectangle in main-window
 * coordinates, builds grid line view models from the data object's ranges, and exposes scale and
 * indicator view models built on first read. Grid lines are made in two steps: Create* builds one
 * line per grid value, and Layout* maps each value to pixels with the current rectangle. Any data
 * change recreates all lines and lays them out again, while a new rectangle from SetGraphRectCmd
 * only lays them out again and resizes the indicators. Both paths then call UpdateGraph for
 * derived classes.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Collections.ObjectModel;
using System.Windows.Controls;
using System.Windows.Input;
using MELDARIA.M864D.Data;
using MELDARIA.MVVMHelper;
using MELDARIA.WPFHelper;
using System.Windows;

namespace MELDARIA.M864D.EQCtrl
{
    public abstract class GraphWndViewModelBase : DataViewModelBase
    {
        //Contructor
        public GraphWndViewModelBase(GraphMinMaxDataObj objData)
            : base(objData)
        {
            try
            {
                // The rectangle is still the default zero-size Rect at this point. Lines are
                // created here but laid out at zero size until the view runs SetGraphRectCmd.
                RefreshGraphLines(true);
            }
            catch (Exception ex)
            {
                LoggingHelper.ErrorLog(ex);
                throw ex;
            }

        }


        //property
        private GraphMinMaxDataObj DataObj
        {
            get { return _data as GraphMinMaxDataObj; }
        }
        public ObservableCollection<AxisLineViewModel> LineViewModels
        {
            get
            {
                // The combined list is rebuilt on every read into the same collection, horizontal
                // lines first, then vertical.
                _LineViewModels.Clear();
                foreach (var objLine in _HorizontalLineViewModels)
                {
                    _LineViewModels.Add(objLine);
                }
                foreach (var objLine in _VerticalLineViewModels)
                {
                    _LineViewModels.Add(objLine);
                }
                return _LineViewModels;
            }
        }

        public ICommand SetGraphRectCmd
        {
            get
            {
                if (_SetGraphRectCommand == null)
                {
                    _SetGraphRectCommand = new SetGraphRectCommand(this);
                }
                return _SetGraphRectCommand;
            }
        }
        public ScaleViewModel XMaxScaleViewModel
        {
            get
            {
                if (_XMaxScaleViewModel == null)
                {
                    // While scaling is disabled nothing is cached and null is returned, so the
                    // check repeats on later reads.
                    if (DataObj.IsEnableScale == true)
                    {
                        _XMaxScaleViewModel = new ScaleViewModel(
                            DataObj, Orientation.Horizontal, ScaleMinMaxMode.MAX);
                    }
                }
                return _XMaxScaleViewModel;
            }
        }

        public ScaleViewModel XMinScaleViewModel
        {
            get
            {
                if (_XMinScaleViewModel == null)
                {
                    if (DataObj.IsEnableScale == true)
                    {
                        _XMinScaleViewModel = new ScaleViewModel(
                            DataObj, Orientation.Horizontal, ScaleMinMaxMode.MIN);
                    }
                }
                return _XMinScaleViewModel;
            }
        }

        public ScaleViewModel YMaxScaleViewModel
        {
            get
            {
                // && binds tighter than ||, so the Y scales are also built for GuideSPL graphs
                // when scaling is disabled.
                if ((_YMaxScaleViewModel == null) && (DataObj.IsEnableScale == true) ||
                    _YMaxScaleViewModel == null && DataObj.GraphType == GraphTypeMode.GuideSPL)
                {
                    _YMaxScaleViewModel = new ScaleViewModel(
                        DataObj, Orientation.Vertical, ScaleMinMaxMode.MAX);
                }
                return _YMaxScaleViewModel;
            }
        }

        public ScaleViewModel YMinScaleViewModel
        {
            get
            {
                if ((_YMinScaleViewModel == null) && (DataObj.IsEnableScale == true) ||
                     _YMinScaleViewModel == null && DataObj.GraphType == GraphTypeMode.GuideSPL)
                {
                    _YMinScaleViewModel = new ScaleViewModel(
                        DataObj, Orientation.Vertical, ScaleMinMaxMode.MIN);
                }
                return _YMinScaleViewModel;
            }
        }
        public IndicatorViewModel YIndViewModel
        {
            get
            {
                if (_YIndViewModel == null)
                {
                    _YIndViewModel = new IndicatorViewModel(GraphMinMaxMode.VERTICAL, DataObj);
                }
                return _YIndViewModel;
            }
        }

        public IndicatorViewModel XIndViewModel
        {
            get
            {
                if (_XIndViewModel == null)
                {
                    _XIndViewModel = new IndicatorViewModel(GraphMinMaxMode.HORIZONTAL, DataObj);
                }
                return _XIndViewModel;
            }
        }

        //Notify

        public override void DataModel_NotifyPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            try
            {
                base.DataModel_NotifyPropertyChanged(sender, e);
                // A change to any data property, whatever its name, recreates all grid lines and
                // redraws. Exceptions are logged and not rethrown.
                RefreshGraphLines(true);
                UpdateGraph();
            }
            catch (Exception ex)
            {
                LoggingHelper.ErrorLog(ex);
            }
        }

        private void RefreshGraphLines(bool bRecreate)
        {
            // Lines must be recreated when ranges or step may have changed. When only the
            // rectangle changed, layout alone is enough.
            if (bRecreate == true)
            {
                CreateHorizontalGrid();
                CreateVerticalGrid();
            }
            LayoutHorizontalGrid();
            LayoutVerticalGrid();
            // Raising LineViewModels makes the view read the getter again, which rebuilds the
            // combined list.
            OnPropertyChanged("LineViewModels");
        }

        public Point GetGraphPointRelativeToMainWindow(double dPosX, double dPosY)
        {
            // Maps a pair of data values to a pixel point in the stored rectangle, so the result
            // includes the graph's offset within the main window.
            return EQFunc.GetGraphPoint(dPosX, dPosY, DataObj.Horz.dMin, DataObj.Horz.dMax,
                                            DataObj.Vert.dMin, DataObj.Vert.dMax, _rectGraph);
        }
        public Point GetGraphPointRelativeToGraph(double dPosX, double dPosY)
        {
            // Same mapping, but against a rectangle of the same size at origin 0,0, which gives
            // pixels inside the graph itself.
            return EQFunc.GetGraphPoint(dPosX, dPosY, DataObj.Horz.dMin, DataObj.Horz.dMax,
                                            DataObj.Vert.dMin, DataObj.Vert.dMax, new Rect(0, 0, GetGraphWidth(), GetGraphHeight()));
        }

        public void GetPosRelativeToMainWindow(ref double dX, ref double dY, Point point)
        {
            // Fills dX and dY from a point, using the same ranges and the stored main-window
            // rectangle.
            EQFunc.GetPos(ref dX, ref dY, point, DataObj.Horz.dMin, DataObj.Horz.dMax,
                                    DataObj.Vert.dMin, DataObj.Vert.dMax, _rectGraph);
        }


        //Graph Horizontal Gird
        private void CreateHorizontalGrid()
        {
            if (_HorizontalLineViewModels != null)
            {
                _HorizontalLineViewModels.Clear();
            }
            double dPos;

            // Lines sit at multiples of StepY counted from 0. The first loop walks down from 0
            // while above Vert.dMin and keeps values below Vert.dMax; the second walks up from 0
            // while below Vert.dMax and keeps values above Vert.dMin. StepY must be positive for
            // the loops to end. For Vert -40..-5 and StepY 10, the first loop keeps -10, -20 and
            // -30 (0 is not below -5), and the second does not run.
            double dGridGuideStep = DataObj.StepY;
            double dYMax = DataObj.Vert.dMax >= 0 ? 0 : DataObj.Vert.dMax;
            //下開始
            dYMax -= dGridGuideStep;
            for (dPos = 0; DataObj.Vert.dMin < dPos; dPos -= dGridGuideStep)
            {
                const bool CISVERTICAL = false;
                if (dPos < DataObj.Vert.dMax)
                {
                    AxisLineViewModel objLine
                        = new AxisLineViewModel(new AxisLineDataObj(CISVERTICAL, GetGraphWidth()), dPos);
                    _HorizontalLineViewModels.Add(objLine);
                }
            }

            //上開始
            dYMax = DataObj.Vert.dMin <= 0 ? 0 : DataObj.Vert.dMin;
            dYMax += dGridGuideStep;
            for (dPos = 0; DataObj.Vert.dMax > dPos; dPos += dGridGuideStep)
            {
                const bool CISVERTICAL = false;
                if (dPos > DataObj.Vert.dMin)
                {
                    AxisLineViewModel objLine
                        = new AxisLineViewModel(new AxisLineDataObj(CISVERTICAL, GetGraphWidth()), dPos);
                    _HorizontalLineViewModels.Add(objLine);
                }
            }

            if (DataObj.Vert.dMax > 0 && DataObj.Vert.dMin < 0)
            {
                const bool CISVERTICAL = false;
                dPos = 0;
                AxisLineViewModel objLine =
                    new AxisLineViewModel(new AxisLineDataObj(CISVERTICAL, GetGraphWidth()), dPos);
                _HorizontalLineViewModels.Add(objLine);
            }
        }

        private void LayoutHorizontalGrid()
        {
            foreach (var objLine in _HorizontalLineViewModels)
            {
                double dVerticalPos = objLine.Pos;
                // Only the Y of the mapped point is used: the line starts at pixel x 0 at the
                // height of its value and runs the full graph width.
                var objStartPoint = GetGraphPointRelativeToGraph(0, dVerticalPos);
                objLine.RecalcLine(GetGraphWidth(), 0, objStartPoint.Y);
            }
        }

        //Vertical Grid
        private void CreateVerticalGrid()
        {
            if (_VerticalLineViewModels != null)
            {
                _VerticalLineViewModels.Clear();
            }

            // Vertical line positions come from EQFunc's frequency guide list for the current Horz
            // range. Each line gets the graph height as its length.
            List<double> dblGridGuide = EQFunc.GetFreqGridGuide(DataObj.Horz.dMin, DataObj.Horz.dMax);
            foreach (var dblPos in dblGridGuide)
            {
                var dPos = (double)dblPos;
                var objLine = new AxisLineViewModel(new AxisLineDataObj(true, GetGraphHeight()), dPos);
                _VerticalLineViewModels.Add(objLine);
            }
        }

        private void LayoutVerticalGrid()
        {
            foreach (var objLine in _VerticalLineViewModels)
            {
                double dHorizontalPos = objLine.Pos;
                // Only the X of the mapped point is used: the line starts at the top (y 0) and
                // runs the full graph height.
                var objStartPoint = GetGraphPointRelativeToGraph(dHorizontalPos, 0);
                objLine.RecalcLine(GetGraphHeight(), objStartPoint.X, 0);

            }
        }

        /// <summary>
        /// Hook for derived classes, called after a data change and after the graph rectangle
        /// changes. The base does nothing.
        /// </summary>
        protected virtual void UpdateGraph()
        {
        }

        /// <summary>
        /// Command the view runs with the graph's Grid as parameter to report where the graph area
        /// sits.
        /// </summary>
        private class SetGraphRectCommand : ICommand
        {
            public SetGraphRectCommand(GraphWndViewModelBase viewModel)
            {
                _viewModel = viewModel;
            }

            #region ICommand Members

            public bool CanExecute(object parameter)
            {
                return true;
            }

            public event EventHandler CanExecuteChanged;

            public void Execute(object parameter)
            {
                var grid = parameter as Grid;
                if (grid != null)
                {
                    // Converts the grid's top-left corner from screen to main-window coordinates
                    // and pairs it with the grid's rendered size. A parameter that is not a Grid
                    // is ignored.
                    Point ptTranslated = Application.Current.MainWindow.PointFromScreen(grid.PointToScreen(new Point(0, 0)));
                    Rect rectGraph = new Rect(ptTranslated, new Size(grid.ActualWidth, grid.ActualHeight));
                    _viewModel.SetGraphRect(rectGraph);
                }
            }

            private void OnCanExecuteChanged()
            {
                if (CanExecuteChanged != null)
                {
                    CanExecuteChanged.Invoke(this, EventArgs.Empty);
                }
            }

            #endregion

            private GraphWndViewModelBase _viewModel;
        }

        private void SetGraphRect(Rect rectGraph)
        {
            // The rectangle is stored first because GetGraphWidth and GetGraphHeight, which the
            // indicators and the layout below use, read it.
            _rectGraph = rectGraph;

            YIndViewModel.SetGraphSize(GetGraphWidth(), GetGraphHeight());
            XIndViewModel.SetGraphSize(GetGraphWidth(), GetGraphHeight());

            // Layout only: the grid values do not depend on the rectangle, so the existing lines
            // are kept and just mapped to pixels again.
            RefreshGraphLines(false);
            UpdateGraph();
        }

        public double GetGraphWidth()
        {
            return _rectGraph.Width;
        }
        public double GetGraphHeight()
        {
            return _rectGraph.Height;
        }

        public Rect GetGraphRect()
        {
            return _rectGraph;
        }

        public Point GetGraphLocation()
        {
            return _rectGraph.Location;
        }

        //filed
        private ObservableCollection<AxisLineViewModel> _LineViewModels = new ObservableCollection<AxisLineViewModel>();
        /// <summary>
        /// Lists for each axis; LineViewModels merges them on each read.
        /// </summary>
        private ObservableCollection<AxisLineViewModel> _HorizontalLineViewModels
            = new ObservableCollection<AxisLineViewModel>();
        private ObservableCollection<AxisLineViewModel> _VerticalLineViewModels
            = new ObservableCollection<AxisLineViewModel>();

        /// <summary>
        /// Graph area in main-window coordinates, zero-size until SetGraphRect runs.
        /// </summary>
        private Rect _rectGraph;
        private ICommand _SetGraphRectCommand;
        private ScaleViewModel _XMaxScaleViewModel;
        private ScaleViewModel _XMinScaleViewModel;
        private ScaleViewModel _YMaxScaleViewModel;
        private ScaleViewModel _YMinScaleViewModel;
        private IndicatorViewModel _YIndViewModel;
        private IndicatorViewModel _XIndViewModel;
    }
}
