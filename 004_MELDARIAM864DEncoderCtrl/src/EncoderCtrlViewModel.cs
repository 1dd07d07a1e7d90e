/*
 * Drives the encoder view: it exposes the data object's position and enable flag and turns Begin,
 * Now and End commands into a circular-drag change of PosValue. Begin records the starting value
 * and pointer, asks the view to capture input and shows the guide. Each Now computes the new value
 * from the pointer's movement around the circle's center, and End hides the guide and releases
 * capture. The view model does not hold view references; it asks for the layout root, center point
 * and capture through Messenger messages whose callbacks the answering view invokes. The guide and
 * pointer circle geometry is computed on each read and refreshed by raising property-change
 * notifications.
 */
using System;
using System.Windows.Input;
using System.Windows;
using System.Windows.Media;

using MELDARIA.WPFHelper;
using MELDARIA.MVVMHelper;
using MELDARIA.M864D.Data;
using MELDARIA.UsabilityHelper;


namespace MELDARIA.M864D.EncoderCtrl
{
    public class EncoderCtrlViewModel : DataViewModelBase
    {
        #region Declarations

        private Visibility _GuideVisible = Visibility.Collapsed;
        private ICommand _opeCommand = null;
        /// <summary>
        /// Passed unchanged to ChangeValueHelper.GetChangeValue_MoveCircle on every move.
        /// </summary>
        protected readonly double _CountUpWeight = 27.0;
        /// <summary>
        /// Pointer position at Begin as supplied in the command parameter. Each move is measured
        /// against it.
        /// </summary>
        private Point _DeviceDownPoint;
        /// <summary>
        /// Latest pointer position relative to the main window. It is recomputed on Begin and on
        /// each move, and DevicePoint maps it into the layout root.
        /// </summary>
        private Point _OriginalDevicePoint;

        #endregion //Declarations

        #region Constructor

        public EncoderCtrlViewModel(IEncoderCtrlData objData) : base(objData as DataModelBase)
        {
            
        }

        #endregion //Constructor

        #region Methods
        /// <summary>
        /// Raises RequestUnload before base disposal, so attached views can drop their bindings
        /// while this object is still usable. This only happens on the first call and only for an
        /// explicit dispose.
        /// </summary>
        protected override void OnDispose(bool bDisposing)
        {
            if (this._IsDisposed == false)
            {
                if (bDisposing == true)
                {
                    if (RequestUnload != null)
                    {
                        RequestUnload(this, EventArgs.Empty);
                    }
                    _opeCommand = null;
                }
            }
            base.OnDispose(bDisposing);
        }

        protected IEncoderCtrlData DataObj
        {
            get { return this._data as IEncoderCtrlData; }
        }

        /// <summary>
        /// Passes straight through to the data object with no range checking, so any int the drag
        /// produces is stored.
        /// </summary>
        public int PosValue
        {
            get
            {
                return this.DataObj.PosValue;
            }
            set
            {
                this.DataObj.PosValue = value;
            }
        }
        public bool IsPosValueEnable
        {
            get
            {
                return this.DataObj.IsPosValueEnable;
            }
        }

        /// <summary>
        /// Orange while an operation is in progress (guide visible) and gray otherwise. The
        /// GuideVisible setter raises the change notification for this property.
        /// </summary>
        public Brush InnerCircleBrush
        {
            get
            {
                if (GuideVisible == Visibility.Visible)
                {
                    return Brushes.Orange;
                }
                return Brushes.Gray;
            }
        }

        #region ICommand

        //---------------------------------------------------
        public ICommand OpeCommand
        {
            get
            {
                // Created on first read. OnDispose clears it, so a read after disposal creates a
                // new one.
                if (this._opeCommand == null)
                {
                    this._opeCommand = new OperationCommand(this);
                }
                return this._opeCommand;
            }
        }
        //---------------------------------------------------

        //---------------------------------------------------
        // Private Class

        private class OperationCommand : ICommand
        {
            private EncoderCtrlViewModel _viewModel;
            public OperationCommand(EncoderCtrlViewModel viewModel)
            {
                _viewModel = viewModel;
            }

            public bool CanExecute(object parameter)
            {
                // Always executable, so CanExecuteChanged is never needed to enable the command.
                return true; ;
            }

            public event EventHandler CanExecuteChanged;

            public void Execute(object parameter)
            {
                // A parameter that is not an OperationCommandParam, including null, is ignored.
                OperationCommandParam param = parameter as OperationCommandParam;
                if (param != null)
                {
                    _viewModel.DoOperation(param);
                }
            }

            private void OnCanExecuteChanged()
            {
                if (this.CanExecuteChanged != null)
                {
                    this.CanExecuteChanged(this, EventArgs.Empty);
                }
            }
        }
        //---------------------------------------------------
        #endregion //ICommand

        public int BeforePosValue { get; private set; }
        public int PreUpDownCount
        {
            get
            {
                // The change made so far in the current drag. For example, with BeforePosValue 10
                // and PosValue 13 the result is 3, and it is 0 right after Begin.
                return this.PosValue - this.BeforePosValue;
            }
        }

        public Visibility GuideVisible
        {
            get
            {
                return _GuideVisible;
            }
            // Private, so only Begin and End change it. It also raises the change for
            // InnerCircleBrush, because that brush is derived from this value.
            private set
            {
                _GuideVisible = value;
                OnPropertyChanged("GuideVisible");
                OnPropertyChanged("InnerCircleBrush");

                if (NotifyIsActiveChangedEvent != null)
                {
                    // Listeners receive true when the guide becomes visible and false when it is
                    // collapsed.
                    NotifyIsActiveChangedEvent(this, new NotifyIsActiveChangedEventArgs(GuideVisible == Visibility.Visible ? true : false));
                }
            }
        }

        /// <summary>
        /// Asks the answering view for the layout root, then for the circle center in main-window
        /// coordinates. The center is mapped through screen coordinates into the layout root's
        /// space. It relies on a view having invoked both callbacks by the time Send returns; if no
        /// view answers, elementLayoutRoot stays null.
        /// </summary>
        public Point CenterPoint
        {
            get
            {
                //座標系上の円の中心を取得

                //親のレイアウトを取得
                UIElement elementLayoutRoot = null;
                Action<UIElement> actRoot = new Action<UIElement>(
                    (ele) =>
                    {
                        elementLayoutRoot = ele;
                    }
                );
                Messenger.Instance.Send<GetLayoutRootMessage>(this, new GetLayoutRootMessage(this, actRoot));

                Point ptCenter = new Point();
                Action<Point> actPoint = new Action<Point>(
                    (pt) =>
                    {
                        ptCenter = pt;
                    }
                );

                Messenger.Instance.Send<GetCenterPointMessage>(this, new GetCenterPointMessage(this, actPoint));

                return elementLayoutRoot.PointFromScreen(Application.Current.MainWindow.PointToScreen(ptCenter));
            }
        }
        #region Device Point

        /// <summary>
        /// The latest pointer position mapped from main-window coordinates into the layout root's
        /// space, through the screen.
        /// </summary>
        public Point DevicePoint
        {
            get
            {
                UIElement elementLayoutRoot = null;
                Action<UIElement> actRoot = new Action<UIElement>(
                    (ele) =>
                    {
                        elementLayoutRoot = ele;
                    }
                );
                Messenger.Instance.Send<GetLayoutRootMessage>(this, new GetLayoutRootMessage(this, actRoot));

                return elementLayoutRoot.PointFromScreen(Application.Current.MainWindow.PointToScreen(this._OriginalDevicePoint));
            }
        }

        #endregion //Device Point

        #region Guide Circle

        /// <summary>
        /// Distance from the circle center to the pointer, so the guide circle passes through the
        /// pointer. For example, with the center at (100,100) and the pointer at (130,140), the
        /// radius is sqrt(900 + 1600) = 50.
        /// </summary>
        public double GuideCircleR
        {
            get
            {
                Point ptDevice = this.DevicePoint;

                return Math.Sqrt(Math.Pow(ptDevice.X - this.CenterPoint.X, 2) + Math.Pow(this.DevicePoint.Y - this.CenterPoint.Y, 2));
            }
        }

        public double GuideCircleDiameter
        {
            get
            {
                return this.GuideCircleR * 2;
            }
        }

        /// <summary>
        /// Offsets the guide circle's top-left corner by the radius, so the circle is centered on
        /// CenterPoint. With center (100,100) and radius 50, the translation is (50,50).
        /// </summary>
        public TranslateTransform GuideCircleTransform
        {
            get
            {
                Point ptCetner = this.CenterPoint;

                return new TranslateTransform(ptCetner.X - this.GuideCircleR, this.CenterPoint.Y - this.GuideCircleR);
            }
        }

        #endregion //Guide Circle

        #region Pointer Circle

        public double PointerCircleDiameter
        {
            get
            {
                return 30;
            }
        }

        /// <summary>
        /// Centers the fixed 30-unit pointer circle on the pointer. A pointer at (130,140) gives a
        /// translation of (115,125).
        /// </summary>
        public TranslateTransform PointerCircleTransform
        {
            get
            {
                Point ptDevice = this.DevicePoint;

                return new TranslateTransform(ptDevice.X - this.PointerCircleDiameter / 2, this.DevicePoint.Y - this.PointerCircleDiameter / 2);
            }
        }
        #endregion //Pointer Circle

        //START ControlView交信用イベント
        public event EventHandler<NotifyIsActiveChangedEventArgs> NotifyIsActiveChangedEvent;
        public event EventHandler RequestUnload;
        //END 

        public void DoOperation(OperationCommandParam param)
        {
            // Kinds other than Begin, Now and End do nothing.
            switch (param.OperationKind)
            {
                case OperationKind.Begin:
                    this.BeginOperation(param);
                    break;
                case OperationKind.End:
                    this.EndOperation(param);
                    break;
                case OperationKind.Now:
                    this.NowOperation(param);
                    break;
                default:
                    break;
            }
        }
        
        #region private Method

        /// <summary>
        /// 開始
        /// </summary>
        /// <param name="param"></param>
        private void BeginOperation(OperationCommandParam param)
        {
            // Recorded first, so PreUpDownCount starts at 0 and every later move is measured from
            // this value.
            this.BeforePosValue = this.PosValue;

            //タッチキャプチャ
            Messenger.Instance.Send<CaptureTouchMessage>(this, new CaptureTouchMessage(this, param.Args, false));

            this._DeviceDownPoint = param.ptDevice;
            this._OriginalDevicePoint = UsabilityHelper.InputDeviceHelper.GetDevicePointRelativeToMainWindow(param.Args);

            // Raised before the guide is shown, so the circle geometry is already current when it
            // appears.
            this.RefreshTouchShapeObject();

            // Shown last. A visible guide is what lets NowOperation change the value.
            this.GuideVisible = Visibility.Visible;
        }

        /// <summary>
        /// 終了
        /// </summary>
        /// <param name="param"></param>
        private void EndOperation(OperationCommandParam param)
        {
            // Hidden before capture is released, so any later Now command is ignored.
            this.GuideVisible = Visibility.Collapsed;

            //タッチキャプチャ解除
            Messenger.Instance.Send<CaptureTouchMessage>(this, new CaptureTouchMessage(this, param.Args, true));
        }

        /// <summary>
        /// 実行
        /// </summary>
        /// <param name="param"></param>
        private void NowOperation(OperationCommandParam param)
        {

            // Moves outside a Begin/End pair do nothing.
            if (this.GuideVisible == Visibility.Visible)
            {
                //座標系上の円の中心を取得
                Point ptCenter = new Point();
                Action<Point> actPoint = new Action<Point>(
                    (pt) =>
                    {
                        ptCenter = pt;
                    }
                );

                // The center is kept in main-window coordinates, the same space as param.ptDevice
                // and _DeviceDownPoint, which are what the helper receives.
                Messenger.Instance.Send<GetCenterPointMessage>(this, new GetCenterPointMessage(this, actPoint));

                this._OriginalDevicePoint = UsabilityHelper.InputDeviceHelper.GetDevicePointRelativeToMainWindow(param.Args);
                
                this.RefreshTouchShapeObject();

                int nValue = ChangeValueHelper.GetChangeValue_MoveCircle(_DeviceDownPoint, param.ptDevice, ptCenter, this.PreUpDownCount, _CountUpWeight);

                // The helper's result is applied as an offset from the value at Begin, not from
                // the previous move.
                this.PosValue = this.BeforePosValue + nValue;
            }
        }

        private void RefreshTouchShapeObject()
        {
            // These properties have no backing fields and are recomputed on each read, so raising
            // the notifications is the only way bound shapes pick up a new pointer or center.
            OnPropertyChanged("DevicePoint");
            OnPropertyChanged("CenterPoint");
            OnPropertyChanged("GuideCircleR");
            OnPropertyChanged("GuideCircleDiameter");
            OnPropertyChanged("GuideCircleTransform");
            OnPropertyChanged("PointerCircleTransform");
        }
        #endregion //private Method

        #endregion //Methods

    }

    /// <summary>
    /// キャプチャタッチ用メッセージ
    /// </summary>
    public class CaptureTouchMessage : ViewModelMessage
    {
        /// <summary>
        /// bRelease false asks the answering view to capture the device in e, and true asks it to
        /// release that device.
        /// </summary>
        public CaptureTouchMessage(object sender, InputEventArgs e, bool bRelease) : base(sender)
        {
            this.Args = e;
            this.bRelease = bRelease;
        }

        public InputEventArgs Args{get; private set;}
        public bool bRelease { get; private set; }
    }

    /// <summary>
    /// GetLayoutRootMessage
    /// </summary>
    public class GetLayoutRootMessage : ViewModelMessage
    {
        public GetLayoutRootMessage(object sender, Action<UIElement> actResult)
            : base(sender)
        {
            // The answering view invokes this callback with its layout root element.
            this.actResult = actResult;
        }

        public Action<UIElement> actResult { get; private set; }
    }

    /// <summary>
    /// GetCenterPointMessage
    /// </summary>
    public class GetCenterPointMessage : ViewModelMessage
    {
        public GetCenterPointMessage(object sender, Action<Point> actResult)
            : base(sender)
        {
            // The answering view invokes this callback with the circle center in main-window
            // coordinates.
            this.actResult = actResult;
        }

        public Action<Point> actResult { get; private set; }
    }
}
