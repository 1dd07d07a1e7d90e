/*
 * View models for one lit cross point in the matrix grid. The base class takes its column from the
 * cell's bus, writes on/off through the shared data object, and leaves the row and the circle
 * brush to subclasses. The mono subclass also watches four auto-mute status objects, one per
 * stereo side channel for this cell's bus. When any of them reports a trigger for this channel, it
 * re-raises the brush so the circle flashes. Change notifications are the only link to the view,
 * so every input that affects EllipseBrush must end in an EllipseBrush notification.
 */
using System.ComponentModel;
using System.Windows;
using System.Windows.Media;
using MELDARIA.M864D.Data;
using MELDARIA.MVVMHelper;

namespace MELDARIA.M864D.MatrixCtrl
{
    public abstract class MatrixBoxCrossPointViewModelBase : DataViewModelBase, IMatrixBoxCrossPointViewModel
    {
        public MatrixBoxCrossPointViewModelBase(MatrixItemDataObj objData)
            : base(objData)
        {
        }


        /// <summary>
        /// Typed view of the data held by the base class, re-cast on every access; all of this
        /// class's members read and write through it.
        /// </summary>
        protected MatrixItemDataObj DataObj
        {
            get { return _data as MatrixItemDataObj; }
        }


        public string BusKindText
        {
            get { return DataObj.ItemEntity.BusKind.ToString(); }
        }

        public bool IsOn
        {
            get { return DataObj.IsOn; }
            // The setter also raises EllipseBrush because every subclass brush depends on IsOn;
            // without that call the circle would keep showing the old state.
            set
            {
                DataObj.IsOn = value;
                this.OnPropertyChanged("IsOn");
                this.OnPropertyChanged("EllipseBrush");
            }
        }

        public abstract Brush EllipseBrush
        {
            get;
        }

        /// <summary>
        /// The column is the bus enum's underlying value as it stands, with no offset added.
        /// </summary>
        public int Col
        {
            get { return (int)DataObj.ItemEntity.BusKind; }
        }

        public abstract int Row
        {
            get;
        }

        public Thickness EllipseMargin
        {
            get
            {
                return new Thickness(0.0);
            }
        }


        /// <summary>
        /// Covers IsOn changes that arrive through the data object rather than through the setter,
        /// so the brush still refreshes in that case.
        /// </summary>
        public override void DataModel_NotifyPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            base.DataModel_NotifyPropertyChanged(sender, e);
            if (e.PropertyName == "IsOn")
            {
                this.OnPropertyChanged("EllipseBrush");
            }
        }
    }

    public class MatrixBoxCrossPointViewModel : MatrixBoxCrossPointViewModelBase
    {
        /// <summary>
        /// Shared by every instance of this class and created on first need in EllipseBrush, so all
        /// triggered cells flash in step with one animation.
        /// </summary>
        private static SolidColorBrush _FlashBrush = null;
        public MatrixBoxCrossPointViewModel(MatrixItemDataObj objData)
            : base(objData)
        {
            // All four status objects are fetched and subscribed before the constructor returns,
            // and IsTriggerActive reads them without null checks; a failure here is logged and
            // rethrown, so construction fails.
            try
            {
                StatusObjST1_L = DataDynamic.Instance.GetAutoMuteStatusObj(StereoChNo.ST1_L, DataObj.ItemEntity.BusKind);
                StatusObjST1_L.PropertyChanged += new PropertyChangedEventHandler(StatusObj_PropertyChanged);

                StatusObjST1_R = DataDynamic.Instance.GetAutoMuteStatusObj(StereoChNo.ST1_R, DataObj.ItemEntity.BusKind);
                StatusObjST1_R.PropertyChanged += new PropertyChangedEventHandler(StatusObj_PropertyChanged);

                StatusObjST2_L = DataDynamic.Instance.GetAutoMuteStatusObj(StereoChNo.ST2_L, DataObj.ItemEntity.BusKind);
                StatusObjST2_L.PropertyChanged += new PropertyChangedEventHandler(StatusObj_PropertyChanged);

                StatusObjST2_R = DataDynamic.Instance.GetAutoMuteStatusObj(StereoChNo.ST2_R, DataObj.ItemEntity.BusKind);
                StatusObjST2_R.PropertyChanged += new PropertyChangedEventHandler(StatusObj_PropertyChanged);
            }
            catch (System.Exception ex)
            {
                WPFHelper.LoggingHelper.ErrorLog(ex);
                throw ex;
            }
        }

        /// <summary>
        /// Name of the status property that signals a trigger for this row's channel: ChNo 3 gives
        /// "IsMI3Trigger". StatusObj_PropertyChanged compares incoming names against it.
        /// </summary>
        private string TriggerString
        {
            get
            {
                return string.Format("IsMI{0}Trigger", DataObj.ItemEntity.InfoRow.ChNo);
            }
        }



        public AutoMuteStatusObj StatusObjST1_L
        {
            get;
            private set;
        }

        public AutoMuteStatusObj StatusObjST1_R
        {
            get;
            private set;
        }

        public AutoMuteStatusObj StatusObjST2_L
        {
            get;
            private set;
        }

        public AutoMuteStatusObj StatusObjST2_R
        {
            get;
            private set;
        }

        private bool IsTriggerActive
        {
            get
            {
                // True when any of the four status objects reports a trigger for this channel
                // number; evaluation stops at the first true.
                if (StatusObjST1_L.GetTriggerStatus(DataObj.ItemEntity.InfoRow.ChNo) ||
                    StatusObjST1_R.GetTriggerStatus(DataObj.ItemEntity.InfoRow.ChNo) ||
                    StatusObjST2_L.GetTriggerStatus(DataObj.ItemEntity.InfoRow.ChNo) ||
                    StatusObjST2_R.GetTriggerStatus(DataObj.ItemEntity.InfoRow.ChNo))
                {
                    return true;
                }

                return false;
            }
        }

        /// <summary>
        /// Three outcomes: off gives Transparent, on without a trigger gives the mono input colour,
        /// and on with a trigger gives the shared flashing brush.
        /// </summary>
        public override Brush EllipseBrush
        {
            get
            {
                if (IsOn)
                {
                    if (IsTriggerActive)
                    {
                        // The brush and its animation are built once; later calls return the brush
                        // with its animation already running.
                        if (_FlashBrush == null)
                        {
                            _FlashBrush = new SolidColorBrush(Colors.Blue);
                            // 320 ms per direction: TimeSpan ticks are 100 ns, so 320 * 10000 =
                            // 3,200,000 ticks. With AutoReverse, one full blue to dark blue and
                            // back cycle takes 640 ms and repeats forever.
                            int iDuration = 320;
                            System.Windows.Media.Animation.ColorAnimation objColorAnimation = new System.Windows.Media.Animation.ColorAnimation(Colors.Blue, Color.FromArgb(0xFF, 0x00, 0x00, 0x8D), new Duration(new System.TimeSpan((long)(iDuration * 10000))));
                            objColorAnimation.AutoReverse = true;
                            objColorAnimation.RepeatBehavior = System.Windows.Media.Animation.RepeatBehavior.Forever;
                            _FlashBrush.BeginAnimation(SolidColorBrush.ColorProperty, objColorAnimation);
                        }
                        return _FlashBrush;
                    }

                    return ColorAttribute.GetChKindColorAttribute(ChKind.MonoInput);
                }
                else
                {
                    return System.Windows.Media.Brushes.Transparent;
                }
            }
        }

        /// <summary>
        /// The row is the channel's Channel value cast to int, not its ChNo.
        /// </summary>
        public override int Row
        {
            get
            {
                ChannelInfo ci = DataObj.ItemEntity.InfoRow;
                return (int)ci.Channel;
            }
        }



        /// <summary>
        /// One handler serves all four status objects. It ignores trigger names for other channels.
        /// Exceptions are logged and not rethrown, so they don't reach the object raising the
        /// event.
        /// </summary>
        private void StatusObj_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            try
            {
                if (e.PropertyName == TriggerString)
                {
                    this.OnPropertyChanged("IsTriggerActive");
                    this.OnPropertyChanged("EllipseBrush");
                }
            }
            catch (System.Exception ex)
            {
                WPFHelper.LoggingHelper.ErrorLog(ex);
            }
        }
    }
}
