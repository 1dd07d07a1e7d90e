/*
 * Draws a rotary encoder whose ring of LED paths shows a bound position and enable flag, and turns
 * mouse input into operation commands on an EncoderCtrlViewModel. On each DataContext change the
 * view binds LEDPos and IsOn to the context's PosValue and IsPosValueEnable. It also registers
 * with the Messenger to answer capture, layout-root and center-point requests, which the view
 * model sends during an operation. The static _TurningView marks the view being dragged, so other
 * views sharing its view model stay silent until the drag ends. When the view model raises
 * RequestUnload, the view drops its bindings and its DataContext.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Shapes;
using System.Windows.Data;
using System.Windows.Input;

using MELDARIA.WPFHelper;
using MELDARIA.UsabilityHelper;
using MELDARIA.M864D.Data;

namespace MELDARIA.M864D.EncoderCtrl
{
    /// <summary>
    /// EncoderCtrlView.xaml の相互作用ロジック
    /// </summary>
    public partial class EncoderCtrlView
    {
        #region Declarations

        /// <summary>
        /// Registered without metadata or a change callback, so a binding that writes this property
        /// does not redraw the LEDs by itself; the TargetUpdated handler covers that case.
        /// </summary>
        public static readonly DependencyProperty LEDPosProperty =
                                    DependencyProperty.Register("LEDPos", typeof(int), typeof(EncoderCtrlView));
        public static readonly DependencyProperty IsOnProperty =
                                    DependencyProperty.Register("IsOn", typeof(bool), typeof(EncoderCtrlView));

        /// <summary>
        /// 回されているビュー。同じビューモデルを持つ他のビューは、その間キャプチャせず、レイアウトや中心を答えない
        /// </summary>
        private static EncoderCtrlView _TurningView;

        /// <summary>
        /// True when no view is turning, when this view is the one turning, or when the turning
        /// view has a different DataContext. Only views that share the turning view's view model
        /// are silenced.
        /// </summary>
        private bool IsAnswering
        {
            get { return _TurningView == null || _TurningView == this || _TurningView.DataContext != this.DataContext; }
        }

        #endregion //Declarations

        #region Constructor

        public EncoderCtrlView()
        {
            try
            {
                InitializeComponent();
                this.DataContextChanged += new DependencyPropertyChangedEventHandler(EncoderCtrlView_DataContextChanged);
                // Bindings write through SetValue and bypass the CLR setters below, so this event
                // is what redraws the LEDs when the view model's values change.
                this.TargetUpdated += new EventHandler<DataTransferEventArgs>(EncoderCtrlView_TargetUpdated);
            }
            catch (Exception ex)
            {
                MELDARIA.WPFHelper.LoggingHelper.ErrorLog(ex);
                throw ex;
            }
        }

        #endregion //Constructor

        #region Methods

        /// <summary>
        /// The setter, and the redraw in it, only runs when code assigns LEDPos directly. Because
        /// the binding is TwoWay, such an assignment is also pushed back to the view model's
        /// PosValue.
        /// </summary>
        public int LEDPos
        {
            get
            {
                return (int)GetValue(LEDPosProperty);
            }
            set
            {
                SetValue(LEDPosProperty, value);
                DrawEncoderLED();
            }
        }

        public bool IsOn
        {
            get
            {
                return (bool)GetValue(IsOnProperty);
            }
            set
            {
                SetValue(IsOnProperty, value);
                DrawEncoderLED();
            }
        }

        /// <summary>
        /// Rebuilds both bindings with the new context as their explicit Source, so a null context
        /// leaves bindings with a null source.
        /// </summary>
        public void EncoderCtrlView_DataContextChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            try
            {
                //コンテキストが切り替わったのでバインディング設定
                Binding binding1 = new Binding("PosValue");
                binding1.Mode = BindingMode.TwoWay;
                // Needed so that a value arriving from the source raises TargetUpdated, which
                // triggers DrawEncoderLED.
                binding1.NotifyOnTargetUpdated = true;
                binding1.Source = this.DataContext;
                BindingOperations.SetBinding(this, EncoderCtrlView.LEDPosProperty, binding1);
                //コンテキストが切り替わったのでバインディング設定
                Binding binding2 = new Binding("IsPosValueEnable");
                binding2.Mode = BindingMode.OneWay;
                binding2.NotifyOnTargetUpdated = true;
                binding2.Source = this.DataContext;
                BindingOperations.SetBinding(this, EncoderCtrlView.IsOnProperty, binding2);
                // Only an EncoderCtrlViewModel can request unloading. Other context types still
                // get the bindings and the message registrations.
                if (this.DataContext is EncoderCtrlViewModel)
                {
                    (this.DataContext as EncoderCtrlViewModel).RequestUnload += EncoderCtrlView_RequestUnload;
                }

                //ViewModelからの要求メッセージを登録
                Messenger.Instance.Register<CaptureTouchMessage>(this, (msg) => DoCaptureTouch(msg));
                // Each handler below first checks IsAnswering, so with several views registered
                // only the appropriate one replies.
                Messenger.Instance.Register<GetLayoutRootMessage>(this, (msg) => GetLayoutRoot(msg));
                Messenger.Instance.Register<GetCenterPointMessage>(this, (msg) => GetCenterPoint(msg));
            }
            catch (Exception ex)
            {
                MELDARIA.WPFHelper.LoggingHelper.ErrorLog(ex);
            }
        }

        /// <summary>
        /// Raised from the view model's OnDispose. It unhooks the redraw handler and the unload
        /// subscription, then detaches the bindings so the disposed view model is no longer read or
        /// written.
        /// </summary>
        void EncoderCtrlView_RequestUnload(object sender, EventArgs e)
        {
            try
            {
                //イベント解除
                this.TargetUpdated -= new EventHandler<DataTransferEventArgs>(EncoderCtrlView_TargetUpdated);
                if (this.DataContext is EncoderCtrlViewModel)
                {
                    (this.DataContext as EncoderCtrlViewModel).RequestUnload -= EncoderCtrlView_RequestUnload;
                }

                // Cleared before the DataContext is reset, so the bindings no longer transfer
                // values once the context is gone.
                BindingOperations.ClearBinding(this, EncoderCtrlView.LEDPosProperty);
                BindingOperations.ClearBinding(this, EncoderCtrlView.IsOnProperty);
                this.DataContext = null;
            }
            catch (Exception ex)
            {
                MELDARIA.WPFHelper.LoggingHelper.ErrorLog(ex);
            }
        }

        void EncoderCtrlView_TargetUpdated(object sender, DataTransferEventArgs e)
        {
            try
            {
                // TargetUpdated bubbles for every bound property on this element, so only the two
                // LED properties trigger a redraw.
                if (e.Property.Name == EncoderCtrlView.LEDPosProperty.Name || e.Property.Name == EncoderCtrlView.IsOnProperty.Name)
                {
                    DrawEncoderLED();
                }
            }
            catch (Exception ex)
            {
                MELDARIA.WPFHelper.LoggingHelper.ErrorLog(ex);
            }
        }

        /// <summary>
        /// Numbers the canvas children from 1 in child order and lights those numbered up to
        /// LEDPos. For example, with 10 paths and LEDPos 3, paths 1 to 3 get EnableON when IsOn is
        /// true and DisableON when it is false, and paths 4 to 10 get OFF. A LEDPos of 0 or less
        /// leaves every path OFF.
        /// </summary>
        private void DrawEncoderLED()
        {
            int nLEDNum = 0;
            LEDState lsState;

            // The foreach casts each child to Path, so every child of m_LEDCanvas has to be a
            // Path.
            foreach (Path path in this.m_LEDCanvas.Children)
            {
                nLEDNum++;
                lsState = LEDState.OFF;

                // IsOn only selects the lit colour. The number of lit LEDs depends on LEDPos
                // alone.
                if (this.IsOn == true)
                {
                    //ON
                    if (nLEDNum <= this.LEDPos)
                    {
                        lsState = LEDState.EnableON;
                    }
                    else
                    {
                        lsState = LEDState.OFF;
                    }
                }
                else
                {
                    //OFF
                    if (nLEDNum <= this.LEDPos)
                    {
                        lsState = LEDState.DisableON;
                    }
                    else
                    {
                        lsState = LEDState.OFF;
                    }
                }

                // The colour for each state comes from ColorAttribute, so changing the palette
                // needs no change here.
                path.Fill = ColorAttribute.GetLEDStateColorAttribute(lsState);
            }

        }

        /// <summary>
        /// Captures the input device when bRelease is false and releases it when true, so the moves
        /// that follow keep reaching this view even after the pointer leaves it.
        /// </summary>
        private void DoCaptureTouch(CaptureTouchMessage msg)
        {
            if (!IsAnswering) return;
            // The args can be touch or mouse args. Touch is tested first, and args of any other
            // type are ignored.
            TouchEventArgs te = msg.Args as TouchEventArgs;
            MouseEventArgs me = msg.Args as MouseEventArgs;

            if (msg.bRelease == false)
            {
                if (te != null)
                {
                    this.CaptureTouch(te.TouchDevice);
                }
                else if (me != null)
                {
                    this.CaptureMouse();
                }
            }
            else
            {
                if (te != null)
                {
                    // Releases only a capture this view holds, so a release never takes a capture
                    // away from another element.
                    if (te.TouchDevice.Captured == this)
                    {
                        this.ReleaseTouchCapture(te.TouchDevice);
                    }
                }
                else if (me != null)
                {
                    if (me.MouseDevice.Captured == this)
                    {
                        this.ReleaseMouseCapture();
                    }
                }
            }
        }

        /// <summary>
        /// マウスの押下/移動/解放を操作コマンド(Begin/Now/End、メインウィンドウ基準の位置)にして渡す
        /// </summary>
        private void EncoderCtrlView_Mouse(object sender, MouseEventArgs e)
        {
            EncoderCtrlViewModel vm = this.DataContext as EncoderCtrlViewModel;
            if (vm == null) return;
            MouseButtonEventArgs be = e as MouseButtonEventArgs;
            // A button event with the button pressed starts an operation and one with the button
            // released ends it. A plain MouseEventArgs, such as from a move, continues it.
            OperationKind kind = (be == null) ? OperationKind.Now : (be.ButtonState == MouseButtonState.Pressed ? OperationKind.Begin : OperationKind.End);
            // Set before executing the command, so the capture, layout-root and center-point
            // requests sent while Begin runs are answered by this view only.
            if (kind == OperationKind.Begin) _TurningView = this;
            vm.OpeCommand.Execute(new OperationCommandParam(e, kind, InputDeviceHelper.GetDevicePointRelativeToMainWindow(e)));
            // Cleared after End has executed, so the release request sent during End is still
            // answered by this view.
            if (kind == OperationKind.End && _TurningView == this) _TurningView = null;
        }

        /// <summary>
        /// 親のレイアウトを取得
        /// </summary>
        /// <param name="msg"></param>
        private void GetLayoutRoot(GetLayoutRootMessage msg)
        {
            if (!IsAnswering) return;
            // Hands back m_LayoutRoot through the callback. The view model uses it as the
            // coordinate space for its guide and pointer circles.
            msg.actResult(this.m_LayoutRoot);
        }

        /// <summary>
        /// 座標系上の円の中心を取得
        /// </summary>
        /// <param name="msg"></param>
        private void GetCenterPoint(GetCenterPointMessage msg)
        {
            if (!IsAnswering) return;

            // The midpoint of m_InnerCircle in its own coordinates, taken from its rendered size.
            Point ptCenter = new Point(m_InnerCircle.ActualWidth / 2, m_InnerCircle.ActualHeight / 2);

            // Mapped through the screen, so it also works when the view sits in another window.
            msg.actResult(Application.Current.MainWindow.PointFromScreen(m_InnerCircle.PointToScreen(ptCenter)));
        }
        #endregion //Methods

    }
}
