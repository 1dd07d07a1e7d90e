/*
 * Hosts the EQ control view and lets the user drag a selected point view, shown as a translucent
 * preview window that follows the cursor. A Select routed event from an EQSelPointView records
 * that view as DragSource, and a left press on m_SelPart records the start position. A mouse move
 * past the system drag threshold with the button still held then runs StartDragWindow, which shows
 * the preview and blocks in DragDrop.DoDragDrop until the drop ends. Releasing the mouse on
 * m_SelPart clears both the start point and DragSource, so each drag needs a fresh select and
 * press.
 */
using System;
using System.Collections.Generic;
using System.Windows.Controls;
using System.Windows;
using System.Windows.Input;
using System.Windows.Threading;

using MELDARIA.WPFHelper;
using System.Windows.Media;
using System.Windows.Shapes;

namespace MELDARIA.M864D.EQCtrl
{
    /// <summary>
    /// Interaction logic for EQCtrlView.xaml
    /// </summary>
    public partial class EQCtrlView : UserControl
    {
        /// <summary>
        /// Every entry in this map is attached to this control in the constructor, so adding a pair
        /// here is enough to listen for another routed event raised from inside the view.
        /// </summary>
        private Dictionary<RoutedEvent, Delegate> m_dicHandler = new Dictionary<RoutedEvent, Delegate>();

        public EQCtrlView()
        {
            try
            {
                InitializeComponent();

                // Press and release are watched only on m_SelPart, while movement is watched on
                // the whole control so tracking continues once the pointer leaves that part.
                m_SelPart.PreviewMouseLeftButtonDown += Window_PreviewMouseLeftButtonDown;
                this.PreviewMouseMove += Window_PreviewMouseMove;
                m_SelPart.PreviewMouseUp += Window_PreviewMouseUp;

                m_dicHandler[EQSelPointView.EQSelPointViewSelectEvent] = new RoutedEventHandler(EQSelPointView_Select);
                foreach(KeyValuePair<RoutedEvent, Delegate> kvp in m_dicHandler)
                {
                    this.AddHandler(kvp.Key, kvp.Value);
                }
            }
            catch (Exception excp)
            {
                LoggingHelper.ErrorLog(excp);
                throw excp;
            }
        }

        private void EQSelPointView_Select(object sender, RoutedEventArgs e)
        {
            try
            {
                // Only selections whose original source is an EQSelPointView become the drag
                // source; others are ignored.
                EQSelPointView view = e.OriginalSource as EQSelPointView;
                if(view != null)
                {
                    DragSource = view;
                }
            }
            catch (Exception excp)
            {
                LoggingHelper.ErrorLog(excp);
            }

        }
        #region Drag & Drop Implementation
        private FrameworkElement _dragSource;
        public FrameworkElement DragSource
        {
            get { return _dragSource; }
            private set { _dragSource = value; }
        }

        public FrameworkElement DragTarget
        {
            get { return null; }
        }

        private Point _startPoint;
        private bool _IsDragging;

        private void Window_PreviewMouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            // save start point for drag & drop
            ContentPresenter selectableContent = sender as ContentPresenter;
            if(selectableContent != null)
            {
                EQSelPartViewModel vmSelPart = selectableContent.Content as EQSelPartViewModel;
                if(vmSelPart != null && vmSelPart != null)
                {
                    // The position is taken relative to the root, the same reference the move
                    // handler uses, so the two can be subtracted.
                    _startPoint = e.GetPosition(null);
                }
            }
        }

        void Window_PreviewMouseMove(object sender, MouseEventArgs e)
        {
            // A default Point (0,0) means no press has been recorded, and IsDragging blocks
            // re-entry while DoDragDrop is already running.
            if (_startPoint != new Point() && e.LeftButton == MouseButtonState.Pressed && !IsDragging)
            {
                EQCtrlView view = e.Source as EQCtrlView;
                if(view != null)
                {
                    // Drag & Drop
                    if (_startPoint != new Point())
                    {
                        // get the current mouse position
                        Point mousePos = e.GetPosition(null);
                        // get the dragging amount
                        Vector diff = mousePos - _startPoint;

                        // test drag distance
                        if (Math.Abs(diff.X) > SystemParameters.MinimumHorizontalDragDistance ||
                            Math.Abs(diff.Y) > SystemParameters.MinimumVerticalDragDistance)
                        {
                            // This is reached only when either axis moved beyond the system
                            // minimum drag distance. For example, with a minimum of 4, a move of 3
                            // across and 5 down qualifies through the vertical test. If no point
                            // was selected, DragSource is null and StartDragWindow returns at
                            // once.
                            StartDragWindow(DragSource);
                        }
                    }
                }
            }
        }

        void Window_PreviewMouseUp(object sender, MouseButtonEventArgs e)
        {
            // Resetting the start point and dropping the selection means a later move cannot start
            // a drag without a new press and select.
            _startPoint = new Point();
            DragSource = null;
        }

        void DragSource_GiveFeedback(object sender, GiveFeedbackEventArgs e)
        {
            // Turning off the default drag cursors leaves the translucent window as the only
            // visual feedback.
            e.UseDefaultCursors = false;
            e.Handled = true;
        }

        // Handles the QueryContinueDrag event.
        void DragSource_QueryContinueDrag(object sender, QueryContinueDragEventArgs e)
        {
            // QueryContinueDrag fires repeatedly while the drag runs, so repositioning here makes
            // the preview follow the cursor.
            UpdateWindowLocation();
        }

        private void StartDragWindow(FrameworkElement element)
        {
            if (element == null)
                return;

            // prep the windows
            this.GiveFeedback += new GiveFeedbackEventHandler(DragSource_GiveFeedback);
            // These handlers are attached only for the length of this drag and removed after
            // DoDragDrop returns. Removing them with a new delegate to the same method and target
            // matches the one that was added.
            this.QueryContinueDrag += new QueryContinueDragEventHandler(DragSource_QueryContinueDrag);

            this.IsDragging = true;
            this.CreateDragDropWindow(element);
            // The payload is only a Text entry holding 1; what the user sees during the drag is
            // the preview window, not this data.
            DataObject data = new DataObject(DataFormats.Text, 1);

            // Show window
            _dragdropWindow.Show();
            // DoDragDrop blocks until the drop finishes or is cancelled, which is why the window
            // is destroyed and IsDragging cleared right after it.
            DragDrop.DoDragDrop(this, data, DragDropEffects.Move);
            DestroyDragDropWindow();

            this.IsDragging = false;

            this.GiveFeedback -= new GiveFeedbackEventHandler(DragSource_GiveFeedback);
            this.QueryContinueDrag -= new QueryContinueDragEventHandler(DragSource_QueryContinueDrag);
        }

        /// <summary>
        /// Create a translucent window showing the dragged element.
        /// </summary>
        /// <param name="dragElement"></param>
        private void CreateDragDropWindow(System.Windows.Media.Visual dragElement)
        {
            _dragdropWindow = new Window();
            _dragdropWindow.WindowStyle = WindowStyle.None;
            _dragdropWindow.AllowsTransparency = true;
            _dragdropWindow.AllowDrop = false;
            _dragdropWindow.Background = null;
            _dragdropWindow.IsHitTestVisible = false;
            _dragdropWindow.SizeToContent = SizeToContent.WidthAndHeight;
            _dragdropWindow.Topmost = true;
            _dragdropWindow.ShowInTaskbar = false;
            _dragdropWindow.Owner = Application.Current.MainWindow;

            _dragdropWindow.SourceInitialized += (sender, args) =>
            {
                PresentationSource pSource = PresentationSource.FromVisual(_dragdropWindow);
                IntPtr hWnd = ((System.Windows.Interop.HwndSource)pSource).Handle;

                int exStyle = Win32.GetWindowLong(hWnd, Win32.GWL_EXSTYLE);
                // Adds the layered and transparent extended styles to the preview's native window.
                // In Win32 this lets mouse hit-testing pass through to whatever lies underneath,
                // so the preview never catches input itself.
                Win32.SetWindowLong(hWnd, Win32.GWL_EXSTYLE, exStyle | Win32.WS_EX_LAYERED | Win32.WS_EX_TRANSPARENT);
            };



            Rectangle rect = new Rectangle();
            // The element is cast to FrameworkElement to read its ActualWidth and ActualHeight.
            // StartDragWindow only passes a FrameworkElement, and the VisualBrush paints a live
            // copy of it at half opacity.
            rect.Width = ((FrameworkElement)dragElement).ActualWidth;
            rect.Height = ((FrameworkElement)dragElement).ActualHeight;
            rect.Fill = new VisualBrush(dragElement);
            rect.Opacity = 0.5;

            _dragdropWindow.Content = rect;

            // This places the window before it is shown. Until layout runs, its actual size can
            // still be zero, and QueryContinueDrag corrects the position afterwards.
            UpdateWindowLocation();
        }

        /// <summary>
        /// Close the DragDrop Window.
        /// </summary>
        private void DestroyDragDropWindow()
        {
            if (_dragdropWindow != null)
            {
                _dragdropWindow.Close();
                _dragdropWindow = null;
            }
        }

        /// <summary>
        /// Moves the DragDrop window to the cursor position.
        /// </summary>
        private void UpdateWindowLocation()
        {
            if (_dragdropWindow != null)
            {
                Win32.POINT w32Mouse;
                if (!Win32.GetCursorPos(out w32Mouse))
                    return;

                // Centres the window on the cursor: with the cursor at (500, 300) and a 100-by-40
                // window, Left becomes 450 and Top becomes 280. If GetCursorPos fails, the window
                // stays where it was.
                _dragdropWindow.Left = w32Mouse.X - (_dragdropWindow.ActualWidth / 2);
                _dragdropWindow.Top = w32Mouse.Y - (_dragdropWindow.ActualHeight / 2);
            }
        }

        /// <summary>
        /// The Window to be drawn during a drag and drop operation.
        /// </summary>
        private Window _dragdropWindow;
        #endregion // Drag & Drop Implementation

        public bool IsDragging
        {
            get { return _IsDragging; }
            set { _IsDragging = value; }
        }
    }
}
