/*
 * View model for one cross point of a stereo input channel, shown as a left or right cell for each
 * bus. It looks up one auto-mute status object from the channel, the side and the cell's bus, and
 * makes the circle flash red while that object reports IsWorking. In stereo mode, the Bus1 cell on
 * the right side and the Bus2 cell on the left side are drawn transparent.
 * StereoChDataObj_PropertyChanged switches between stereo and mono mode and refreshes the brush.
 */
using System.ComponentModel;
using System.Windows;
using System.Windows.Media;
using MELDARIA.M864D.Data;
using MELDARIA.MVVMHelper;

namespace MELDARIA.M864D.MatrixCtrl
{
    public class MatrixBoxStereoCrossPointViewModel : MatrixBoxCrossPointViewModelBase
    {
        /// <summary>
        /// Separate from the mono cross point's brush, so stereo cells flash red in step with each
        /// other and independently of mono ones.
        /// </summary>
        private static SolidColorBrush _FlashBrush = null;

        public MatrixBoxStereoCrossPointViewModel(MatrixItemDataObj objData, StereoLR nLR, bool bMono)
            : base(objData)
        {
            try
            {
                // LR must be set before the status lookup because StChNo is computed from it.
                LR = nLR;
                IsMono = bMono;
                StatusObj = DataDynamic.Instance.GetAutoMuteStatusObj(StChNo, DataObj.ItemEntity.BusKind);
                StatusObj.PropertyChanged += new PropertyChangedEventHandler(StatusObj_PropertyChanged);
            }
            catch (System.Exception ex)
            {
                WPFHelper.LoggingHelper.ErrorLog(ex);
                throw ex;
            }
        }

        private StereoLR LR
        {
            get
            {
                return mLR;
            }
            set
            {
                mLR = value;
            }
        }
        private StereoLR mLR;

        /// <summary>
        /// Combines channel index and side: Channel * 2 + LR + 1. For example, Channel 1 with an LR
        /// value of 0 gives 3.
        /// </summary>
        private StereoChNo StChNo
        {
            get
            {
                return (StereoChNo)(DataObj.ItemEntity.InfoRow.Channel * 2 + (int)LR + 1);
            }
        }

        private bool IsMono
        {
            get
            {
                return mbMono;
            }
            set
            {
                mbMono = value;
            }
        }
        private bool mbMono;

        public AutoMuteStatusObj StatusObj
        {
            get;
            private set;
        }

        public bool IsWorking
        {
            get { return StatusObj.IsWorking; }
        }

        public override Brush EllipseBrush
        {
            get
            {
                // The hidden side check comes first, so those cells stay transparent even while on
                // and working; in mono mode both sides can show.
                if (IsMono == false)
                {
                    if ((DataObj.ItemEntity.BusKind == BusKind.Bus1 && LR == StereoLR.ST_R) ||
                        (DataObj.ItemEntity.BusKind == BusKind.Bus2 && LR == StereoLR.ST_L))
                    {
                        return System.Windows.Media.Brushes.Transparent;
                    }
                }
                if (IsOn)
                {
                    if (IsWorking)
                    {
                        if (_FlashBrush == null)
                        {
                            _FlashBrush = new SolidColorBrush(Colors.Red);
                            int iDuration = 320;
                            // Red to dark red over 320 ms (3,200,000 ticks of 100 ns), reversing
                            // and repeating forever.
                            System.Windows.Media.Animation.ColorAnimation objColorAnimation = new System.Windows.Media.Animation.ColorAnimation(Colors.Red, Color.FromArgb(0xFF, 0x8D, 0x00, 0x00), new Duration(new System.TimeSpan((long)(iDuration * 10000))));
                            objColorAnimation.AutoReverse = true;
                            objColorAnimation.RepeatBehavior = System.Windows.Media.Animation.RepeatBehavior.Forever;
                            _FlashBrush.BeginAnimation(SolidColorBrush.ColorProperty, objColorAnimation);
                        }
                        return _FlashBrush;
                    }
                    return ColorAttribute.GetChKindColorAttribute(ChKind.StereoInput);
                }
                return System.Windows.Media.Brushes.Transparent;
            }
        }

        /// <summary>
        /// Stereo rows follow the first 8 rows; for example, StChNo 3 gives row 11.
        /// </summary>
        public override int Row
        {
            get
            {
                return 8 + (int)StChNo;
            }
        }

        /// <summary>
        /// Only IsWorking affects the brush; other status changes are ignored, and exceptions are
        /// logged, not rethrown.
        /// </summary>
        private void StatusObj_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            try
            {
                if (e.PropertyName == "IsWorking")
                {
                    this.OnPropertyChanged("EllipseBrush");
                }
            }
            catch (System.Exception ex)
            {
                WPFHelper.LoggingHelper.ErrorLog(ex);
            }
        }

        /// <summary>
        /// Takes the mono flag from the event and re-raises EllipseBrush so the hidden side of the
        /// pair appears or disappears.
        /// </summary>
        public void StereoChDataObj_PropertyChanged(object sender, NotifyMatrixStereoIsMonoChangedEventArgs e)
        {
            try
            {
                IsMono = e.IsMono;
                {
                    OnPropertyChanged("EllipseBrush");
                }
            }
            catch (System.Exception ex)
            {
                WPFHelper.LoggingHelper.ErrorLog(ex);
            }
        }
    }
}
