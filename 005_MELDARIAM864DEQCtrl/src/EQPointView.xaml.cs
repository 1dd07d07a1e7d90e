/*
 * Turns pointer input on an EQ point into operations for its view model, and provides the capture
 * bookkeeping those operations use. EQPointView forwards left-button down, move and up on
 * LayoutRoot to the view model's OpeCommand as Begin, Now and End, passing itself as the
 * IInputEventManager. On Begin it first has the enclosing graph window recompute its graph
 * rectangle. A cursor query starts a one-shot 200 ms timer, which sends a Release operation if the
 * pointer is still over the control. InputEventManager captures and releases mouse or touch on a
 * canvas and mirrors the device and down point into the ActionPointManager singleton.
 */
namespace MELDARIA.M864D.EQCtrl
{
    using System;
    using System.Collections.Generic;
    using System.Windows;
    using System.Windows.Controls;
    using System.Windows.Ink;
    using System.Windows.Input;
    using System.Windows.Media.Animation;
    using MELDARIA.WPFHelper;

    /// <summary>
    /// EQPointView.xaml の相互作用ロジック
    /// </summary>
    public partial class EQPointView : UserControl, IInputEventManager
    {
        /// <summary>
        /// Wraps LayoutRoot for capture handling and is exposed through the InputEventManager
        /// property.
        /// </summary>
        private InputEventManager _IEManager;

        public EQPointView()
        {
            this.InitializeComponent();
            this.QueryCursor += new QueryCursorEventHandler(this.QueryCursorEventHandler);

            // Must come after InitializeComponent, which is what assigns the named LayoutRoot
            // element.
            _IEManager = new InputEventManager(this.LayoutRoot);

            // ポイントのドラッグ: 押下 / 移動 / 離す を OpeCommand へ
            this.LayoutRoot.MouseLeftButtonDown += (s, e) => Operate(e, MELDARIA.UsabilityHelper.OperationKind.Begin);
            // Moves are forwarded whether or not a button is down; no filtering happens here.
            this.LayoutRoot.MouseMove += (s, e) => Operate(e, MELDARIA.UsabilityHelper.OperationKind.Now);
            this.LayoutRoot.MouseLeftButtonUp += (s, e) => Operate(e, MELDARIA.UsabilityHelper.OperationKind.End);
        }

        private void Operate(InputEventArgs e, MELDARIA.UsabilityHelper.OperationKind kind)
        {
            // 同じグラフを別のビューも表示するので、ドラッグ開始時にこのポイントのあるグラフの矩形を取り直す
            if (kind == MELDARIA.UsabilityHelper.OperationKind.Begin)
            {
                // Walks up the visual tree until it finds an EQWndView or passes the root. In the
                // latter case objParent ends up null.
                DependencyObject objParent = System.Windows.Media.VisualTreeHelper.GetParent(this);
                while (objParent != null && !(objParent is EQWndView))
                    objParent = System.Windows.Media.VisualTreeHelper.GetParent(objParent);
                EQWndView viewWnd = objParent as EQWndView;
                // The graph rectangle is refreshed only when such an ancestor exists and its
                // DataContext is a GraphWndViewModelBase. Otherwise the operation continues
                // without the refresh.
                if (viewWnd != null && viewWnd.DataContext is GraphWndViewModelBase)
                    ((GraphWndViewModelBase)viewWnd.DataContext).SetGraphRectCmd.Execute(viewWnd.m_GraphWnd);
            }
            EQPointViewModel vm = this.DataContext as EQPointViewModel;
            // Input is dropped when DataContext is not an EQPointViewModel. Otherwise the view
            // itself travels in the parameter as the IInputEventManager.
            if (vm != null)
                vm.OpeCommand.Execute(new InputEventOperationCommandParam(e, kind, this));
        }


        public InputEventManager InputEventManager
        {
            get
            {
                return _IEManager;
            }
        }

        private void QueryCursorEventHandler(object sender, QueryCursorEventArgs e)
        {
            try
            {
                // A new timer is created on every cursor query, so several can be pending at once.
                // Each one stops itself on its first tick.
                System.Windows.Threading.DispatcherTimer focusTimer = new System.Windows.Threading.DispatcherTimer();
                focusTimer.Tick += new EventHandler(OnFocusTimeout);
                focusTimer.Interval = new TimeSpan(0, 0, 0, 0, 200);
                focusTimer.Start();
            }
            catch (Exception exc)
            {
                LoggingHelper.ErrorLog(exc);
            }
        }

        private void OnFocusTimeout(object sender, EventArgs e)
        {
            try
            {
                System.Windows.Threading.DispatcherTimer timer = sender as System.Windows.Threading.DispatcherTimer;
                timer.Stop();

                // Pointer position in this control's coordinates. The checks accept 0 up to but
                // excluding ActualWidth and ActualHeight, so with a width of 40 an X of 40 counts
                // as outside and nothing is sent.
                Point p = Mouse.GetPosition(this);
                if (p.X < 0 || p.X >= this.ActualWidth)
                {
                    return;
                }
                if (p.Y < 0 || p.Y >= this.ActualHeight)
                {
                    return;
                }

                EQPointViewModel vm = this.DataContext as EQPointViewModel;
                if (vm != null)
                {
                    // 相対操作解除
                    InputEventOperationCommandParam param = new InputEventOperationCommandParam(null, MELDARIA.UsabilityHelper.OperationKind.Release, this);
                    // The Release parameter carries null Args, so OpeCommand receives a parameter
                    // with no event.
                    vm.OpeCommand.Execute(param);
                }
            }
            catch (Exception exc)
            {
                LoggingHelper.ErrorLog(exc);
            }
        }

    }

    /// <summary>
    /// DoCapture and ReleaseCapture bracket a drag for one device. DoCapture captures and records;
    /// ReleaseCapture undoes both, but only if this canvas still holds the capture.
    /// </summary>
    public class InputEventManager
    {
        public InputEventManager(Canvas _canvas)
        {
            this.LayoutRoot = _canvas;
        }

        public Canvas LayoutRoot { get; private set; }

        public void DoCapture(System.Windows.Input.InputEventArgs Args)
        {
            System.Windows.Input.InputEventArgs arg = Args;
            // Touch is tested before mouse. Input that is neither is not captured, but it is still
            // recorded below.
            System.Windows.Input.TouchEventArgs t_args = Args as System.Windows.Input.TouchEventArgs;
            System.Windows.Input.MouseEventArgs m_args = Args as System.Windows.Input.MouseEventArgs;
            if (t_args != null)
            {
                this.LayoutRoot.CaptureTouch(t_args.TouchDevice);
            }
            else if (m_args != null)
            {
                this.LayoutRoot.CaptureMouse();
            }

            ActionPointManager.Instance.m_dicInputFE[arg.Device] = LayoutRoot;
            ActionPointManager.Instance.SetDeviceDownPointRelativeToMainWindow(Args);
            // Stored in LayoutRoot coordinates and reset to (0,0) on release.
            DeviceDownPointRelativeToThis = MELDARIA.UsabilityHelper.InputDeviceHelper.GetDevicePointRelativeToElement(Args, LayoutRoot);
        }

        public void ReleaseCapture(System.Windows.Input.InputEventArgs Args)
        {
            System.Windows.Input.InputEventArgs arg = Args;
            System.Windows.Input.TouchEventArgs t_args = Args as System.Windows.Input.TouchEventArgs;
            System.Windows.Input.MouseEventArgs m_args = Args as System.Windows.Input.MouseEventArgs;

            bool bReleased = false;
            if (t_args != null)
            {
                // Releasing is skipped when another element holds the capture. That also leaves
                // the shared device and down-point records untouched.
                if (t_args.TouchDevice.Captured == LayoutRoot)
                {
                    this.LayoutRoot.ReleaseTouchCapture(t_args.TouchDevice);
                    bReleased = true;
                }
            }
            else if (m_args != null)
            {   
                if (m_args.MouseDevice.Captured == LayoutRoot)
                {
                    this.LayoutRoot.ReleaseMouseCapture();
                    bReleased = true;
                }
            }

            if (bReleased)
            {
                if (ActionPointManager.Instance.m_dicInputFE.ContainsKey(arg.Device))
                {
                    ActionPointManager.Instance.m_dicInputFE.Remove(arg.Device);
                }
                ActionPointManager.Instance.ClearDeviceDownPoint();
                DeviceDownPointRelativeToThis = new Point();
            }
        }

        /// <summary>
        /// For touch it asks the device which element it captured; for mouse it asks the canvas.
        /// Null or other input types give false.
        /// </summary>
        public bool IsCaptured(System.Windows.Input.InputEventArgs Args)
        {
            System.Windows.Input.TouchEventArgs t_args = Args as System.Windows.Input.TouchEventArgs;
            System.Windows.Input.MouseEventArgs m_args = Args as System.Windows.Input.MouseEventArgs;

            if (t_args != null)
            {
                return t_args.TouchDevice.Captured == LayoutRoot;
            }
            else if (m_args != null)
            {
                return this.LayoutRoot.IsMouseCaptured;
            }
            return false;
        }

        public Point DeviceDownPointRelativeToThis { get; private set; }

        public Point CenterPoint
        {
            get
            {
                // Recomputed on each read from the current layout size. For example, 120 by 80
                // gives (60, 40), and before layout both sizes are 0.
                return new Point(
                    this.LayoutRoot.ActualWidth / 2,
                    this.LayoutRoot.ActualHeight / 2);
            }
        }
    }
}
