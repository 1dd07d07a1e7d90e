/*
 * Wraps a graph window view model and passes coordinate conversions and graph-rectangle queries on
 * to it, adding one hit test of its own. Callers get value-to-pixel and pixel-to-value mapping
 * without holding the view model directly.
 */
using System;

using System.Windows;
using MELDARIA.M864D.Data;
using MELDARIA.MVVMHelper;
using MELDARIA.WPFHelper;

namespace MELDARIA.M864D.EQCtrl
{
    public class GraphWndManager
    {
        //Constructor
        public GraphWndManager(GraphWndViewModelBase vmWnd)
        {
            try
            {
                GraphWndViewModel = vmWnd;
            }
            catch (Exception ex)
            {
                LoggingHelper.ErrorLog(ex);
                throw ex;
            }
        }


        //Property

        public GraphWndViewModelBase GraphWndViewModel { get; private set; }


        //Func

        public Point GetGraphPointRelativeToMainWindow(double dPosX, double dPosY)
        {
            return GraphWndViewModel.GetGraphPointRelativeToMainWindow(dPosX, dPosY);
        }
        public Point GetGraphPointRelativeToGraph(double dPosX, double dPosY)
        {
            return GraphWndViewModel.GetGraphPointRelativeToGraph(dPosX, dPosY);
        }

        public void GetXYPosRelativeToMainWindow(ref double dX, ref double dY, Point point)
        {
            GraphWndViewModel.GetPosRelativeToMainWindow(ref dX, ref dY, point);
        }

        public bool IsInRelativeToGraph(Point ptEQ, double dRadius)
        {
            // A point counts as inside when X and Y are not negative and, less the radius, are
            // below the graph's width and height; only the far edges are widened. With width 400
            // and radius 10, X 405 passes (395 < 400), while X 410 and X -1 fail.
            if (ptEQ.X >= 0 && ptEQ.X - dRadius < GraphWndViewModel.GetGraphWidth()
                && ptEQ.Y >= 0 && ptEQ.Y - dRadius < GraphWndViewModel.GetGraphHeight())
            { return true; }
            return false;
        }
        public Point GetGraphLocation()
        {
            return GraphWndViewModel.GetGraphLocation();
        }

        public Rect GetGraphRect()
        {
            return GraphWndViewModel.GetGraphRect();
        }
    }
}
