/*
 * Holds the view models and WPF pieces behind a channel's fader strip. FaderKindViewModel wraps
 * one FaderKindDataObj, which can be a fader, PC, external or rec-out volume. It turns that
 * object's gain, bypass, grouping and validity into display text, brushes and visibility, and
 * re-raises change notifications for these derived properties whenever the data object reports a
 * change. FrontFaderCtrlViewModel adds visibility that depends on whether the unit is online, plus
 * a level meter, and refreshes them on unit connect-status events. M864DSlider binds its Value
 * two-way to a view model's Gain through FaderGainPosConverter, which maps gain onto a 0–10
 * position through FaderPositionTable and pins low gains to 0. FaderModuleViewModel and
 * FaderSubViewModel build channel labels, total-gain text and per-kind fader view models that are
 * created only when first needed.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Controls.Primitives;
using MELDARIA.M864D.PartsCtrl;
using MELDARIA.M864D.MeterCtrl;
using MELDARIA.M864D.Data;
using Microsoft.Win32;
using MELDARIA.MVVMHelper;
using MELDARIA.WPFHelper;

namespace MELDARIA.M864D.FaderCtrl
{
	/// <summary>
	/// FaderCtrlView.xaml の相互作用ロジック
	/// </summary>
	public partial class FaderCtrlView : UserControl
	{
		public FaderCtrlView()
		{
			this.InitializeComponent();
		}
	}

    /// <summary>
    /// View model for one gain source of a channel. All state lives in the wrapped
    /// FaderKindDataObj: this class reads it, writes Gain, IsBypass and GroupingNo back, and
    /// re-raises change notifications for the properties derived from them.
    /// </summary>
    public class FaderKindViewModel : DataViewModelBase, IChangeSafeSettableViewModel
    {
        private FaderGainIndicatorViewModel _GainIndicatorViewModel = null;
        private GroupingBtnViewModel _GrBtnViewModel = null;
        public FaderKindViewModel(FaderKindDataObj objData)
            : base(objData)
        { }
        /// <summary>
        /// Casts the base class's stored data back to FaderKindDataObj, which every property below
        /// dereferences.
        /// </summary>
        protected FaderKindDataObj DataObj { get { return _data as FaderKindDataObj; } }
        /// <summary>
        /// Hidden rather than Collapsed, so an invalid source keeps its space in the layout.
        /// </summary>
        public System.Windows.Visibility IsValidVisibility
        {
            get
            {
                if (!DataObj.IsValid)
                {
                    return System.Windows.Visibility.Hidden;
                }
                return System.Windows.Visibility.Visible;
            }
        }
        public FaderKind FaderKind { get { return DataObj.FaderKind; } }
        public System.Windows.Media.Brush FaderKindBrush { get { return ColorAttribute.GetFaderKindColorAttribute(FaderKind); } }
        public string FaderKindText { get { return FaderKind.ToStringExt();} }
        public double Gain { get { return DataObj.Gain; } set { DataObj.Gain = value; } }
        /// <summary>
        /// The formatting depends on the fader kind as well as the gain, so both are passed to
        /// M864DStringHelper.
        /// </summary>
        public string GainText { get { return M864DStringHelper.GetFaderGainString(Gain, FaderKind); } }
        /// <summary>
        /// Matches the 0–10 range that M864DSlider sets for its position scale; these are
        /// positions, not gains.
        /// </summary>
        public double MaxGainPos { get { return 10.0; } }
        public double MinGainPos { get { return 0.0; } }
        public virtual string ToolTipText
        {
            get
            {
                // Kept current by the Gain branch of the notification handler below, which raises
                // ToolTipText together with GainText.
                return FaderKindText + " Gain : " + GainText;
            }
        }
        /// <summary>
        /// Created on first access and reused afterwards; the gain indicator shares the same data
        /// object.
        /// </summary>
        public FaderGainIndicatorViewModel GainIndicatorViewModel
        {
            get
            {
                if (_GainIndicatorViewModel == null)
                {
                    _GainIndicatorViewModel = new FaderGainIndicatorViewModel(DataObj);
                }
                return _GainIndicatorViewModel;
            }
        }
        public bool IsBypass { get { return DataObj.IsBypass; } set { DataObj.IsBypass = value; } }
        public string IsBypassText
        {
            get
            {
                if (!IsBypass)
                {
                    return "Bypass Off";
                }
                return "Bypass On";
            }
        }
        /// <summary>
        /// Only the external-volume source shows a bypass control; every other kind gets Hidden.
        /// </summary>
        public System.Windows.Visibility IsBypassVisible
        {
            get
            {
                if (FaderKind== Data.FaderKind.EXT_VOL)
                {
                    return System.Windows.Visibility.Visible;
                }
                return System.Windows.Visibility.Hidden;
            }
        }
        public int GroupingNo
        {
            get { return DataObj.GroupingNo; }
            set { DataObj.GroupingNo = value; }
        }
        public System.Windows.Media.Brush GroupingBrush { get { return ColorAttribute.GetGroupColorAttribute(GroupingNo); } }
        /// <summary>
        /// Group 0 means no group: 0 gives None, and 3 gives Gr 3.
        /// </summary>
        public string GrNoText
        {
            get
            {
                if (GroupingNo == 0)
                {
                    return "None";
                }
                return "Gr " + GroupingNo.ToString();
            }
        }
        /// <summary>
        /// Created on first access and reused afterwards, over the same data object.
        /// </summary>
        public GroupingBtnViewModel GrBtnViewModel
        {
            get
            {
                if (_GrBtnViewModel == null)
                {
                    _GrBtnViewModel = new GroupingBtnViewModel(DataObj);
                }
                return _GrBtnViewModel;
            }
        }
        /// <summary>
        /// The opposite of IsBypassVisible: grouping is shown for every kind except FADER.
        /// </summary>
        public System.Windows.Visibility IsGroupingVisible
        {
            get
            {
                if (FaderKind == Data.FaderKind.FADER)
                {
                    return System.Windows.Visibility.Hidden;
                }
                return System.Windows.Visibility.Visible;
            }
        }
        public bool IsSafeTarget { get { return DataObj.IsSafeTarget; } }

        /// <summary>
        /// Maps each data-object property name to the view-model properties derived from it, so
        /// bindings to text, brushes and visibility refresh. Other names only go through the base
        /// handler. Exceptions are logged and swallowed, so they do not propagate back into the
        /// data object's change event.
        /// </summary>
        public override void DataModel_NotifyPropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            try
            {
                base.DataModel_NotifyPropertyChanged(sender, e);
                if (e.PropertyName == "Gain")
                {
                    OnPropertyChanged("GainText");
                    OnPropertyChanged("ToolTipText");
                }
                if (e.PropertyName == "IsBypass")
                {
                    OnPropertyChanged("IsBypassText");
                }
                if (e.PropertyName == "GroupingNo")
                {
                    OnPropertyChanged("GroupingBrush");
                    OnPropertyChanged("GrNoText");
                }
                if (e.PropertyName == "IsValid")
                {
                    OnPropertyChanged("IsValidVisibility");
                }
            }
            catch (Exception ex)
            {
                LoggingHelper.ErrorLog(ex);
            }
        }
    }

    /// <summary>
    /// Variant used for the main fader of every channel except rec outputs. Some of its properties
    /// also depend on whether the unit is online, which comes from DataDynamic rather than the data
    /// object.
    /// </summary>
    public class FrontFaderCtrlViewModel : FaderKindViewModel
    {
        private MeterViewModel _MeterCtrlViewModel = null;
        public FrontFaderCtrlViewModel(FaderKindDataObj objData)
            : base(objData)
        {
            try
            {
                // Connection changes drive the online-dependent properties through the handler
                // below. A failure here is logged and rethrown, so construction fails.
                DataDynamic.Instance.NotifyUnitConnectStatusChanged += new EventHandler<NotifyUnitConnectStatusEventArgs>(DataDynamic_NotifyUnitConnectStatusChanged);
            }
            catch (Exception ex)
            {
                LoggingHelper.ErrorLog(ex);
                throw ex;
            }
        }

        public bool IsFrontFaderVisible
        {
            get
            {
                if (DataDynamic.IsOnline)
                {
                    return true;
                }
                return false;
            }
        }
        /// <summary>
        /// Only mono inputs show a front meter, and only while the unit is online.
        /// </summary>
        public bool IsFrontMeterVisible
        {
            get
            {
                if (DataObj.ChKind == ChKind.MonoInput && DataDynamic.IsOnline)
                {
                    return true;
                }
                return false;
            }
        }
        /// <summary>
        /// Returns null whenever the meter is not visible. On the first access while it is visible,
        /// the meter view model is built from the channel's level status. It stays cached after
        /// that, so a later visible period reuses it even though the getter returns null while
        /// offline.
        /// </summary>
        public MeterViewModel MeterCtrlViewModel
        {
            get
            {
                if (!IsFrontMeterVisible)
                {
                    return null;
                }
                if (_MeterCtrlViewModel == null)
                {
                    var obj = DataDynamic.Instance.GetLevelStatusObj(DataObj.ChInfo);
                    _MeterCtrlViewModel = new MeterViewModel(obj);
                }
                return _MeterCtrlViewModel;
            }
        }
        /// <summary>
        /// Offline, the gain part of the tooltip reads --- in place of the formatted gain.
        /// </summary>
        public override string ToolTipText
        {
            get
            {
                string strGain = GainText;
                if (!DataDynamic.IsOnline)
                {
                    strGain = "---";
                }
                return FaderKindText + " Gain : " + strGain;
            }
        }

        #region Event

        /// <summary>
        /// Raises every property that reads DataDynamic.IsOnline or depends on one that does, and
        /// also Gain and GainText, so bindings to them read their values again after the connection
        /// state changes.
        /// </summary>
        private void DataDynamic_NotifyUnitConnectStatusChanged(object sender, NotifyUnitConnectStatusEventArgs e)
        {
            try
            {
                OnPropertyChanged("IsFrontFaderVisible");
                OnPropertyChanged("IsFrontMeterVisible");
                OnPropertyChanged("MeterCtrlViewModel");
                OnPropertyChanged("Gain");
                OnPropertyChanged("GainText");
                OnPropertyChanged("ToolTipText");
            }
            catch (Exception ex)
            {
                LoggingHelper.ErrorLog(ex);
            }
        }
        #endregion
    }

    /// <summary>
    /// Vertical slider whose Value is a fader position from 0 to 10, not a gain. It binds itself to
    /// its DataContext's FaderKind and Gain, and its keyboard steps are applied in gain units
    /// through FaderPositionTable.
    /// </summary>
    public class M864DSlider : Slider
    {
        /// <summary>
        /// Registered without metadata, so until the binding supplies a value it holds the enum's
        /// default value.
        /// </summary>
        public static readonly DependencyProperty FaderKindProperty = DependencyProperty.Register("FaderKind", typeof(FaderKind), typeof(M864DSlider));
        public M864DSlider() 
        {
            this.Maximum = 10.0;
            this.Minimum = 0;
            // With a tick every 0.01, dragging snaps Value to multiples of 0.01 of position.
            this.IsSnapToTickEnabled = true;
            this.TickFrequency = 0.01;
            this.Orientation = System.Windows.Controls.Orientation.Vertical;
            this.HorizontalAlignment = System.Windows.HorizontalAlignment.Center;
            // Both bindings are recreated whenever DataContext changes, so a new view model
            // replaces the previous bindings.
            this.DataContextChanged += new DependencyPropertyChangedEventHandler(M864DSlider_DataContextChanged);
            this.MouseDoubleClick += new MouseButtonEventHandler(M864DSlider_MouseDoubleClick);
        }
        public FaderKind FaderKind
        {
            get
            {
                   return (FaderKind)GetValue(FaderKindProperty);
            }
            set
            {
                SetValue(FaderKindProperty, value);
            }
        }
        /// <summary>
        /// The FaderKind binding must be set first. ConverterParameter is a fixed value captured
        /// when the Gain binding is built, not a live binding, so reading FaderKind before its own
        /// binding resolves would pass the previous or default kind to FaderGainPosConverter.
        /// Because Source is set explicitly, both bindings stay attached to this DataContext object
        /// until the handler runs again.
        /// </summary>
        private void M864DSlider_DataContextChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            try
            {
                Binding bindFaderKind = new Binding("FaderKind");
                bindFaderKind.Mode = System.Windows.Data.BindingMode.OneWay;
                bindFaderKind.Source = this.DataContext;
                BindingOperations.SetBinding(this, FaderKindProperty, bindFaderKind);


                Binding bindGain = new Binding("Gain");
                // TwoWay sends slider moves back as a gain: position, then ConvertBack through
                // FaderPositionTable.ToGain, then the view model's Gain setter, then the data
                // object.
                bindGain.Mode = System.Windows.Data.BindingMode.TwoWay;
                bindGain.Converter = new FaderGainPosConverter();
                bindGain.ConverterParameter = FaderKind;
                bindGain.Source = this.DataContext;
                BindingOperations.SetBinding(this, System.Windows.Controls.Primitives.RangeBase.ValueProperty, bindGain);
            }
            catch (Exception ex)
            {
                LoggingHelper.ErrorLog(ex);
                throw ex;
            }       
        }
        private void M864DSlider_MouseDoubleClick(object sender, MouseButtonEventArgs e)
        {
            try
            {
                // Only Ctrl+double-click acts; a plain double-click returns without changing the
                // value.
                if ((System.Windows.Input.Keyboard.Modifiers & ModifierKeys.Control) <= 0)
                {
                    return;
                }
                // Moves to the position for a gain of 0, which flows back through the two-way
                // binding to the view model's Gain.
                this.Value = FaderPositionTable.ToPos(0);
           }
            catch (Exception ex)
            {
                LoggingHelper.ErrorLog(ex);
                throw ex;
            }       
        }
        #region ScrollKey
        /// <summary>
        /// Steps are in gain, not position: the current position is turned into a gain, the step is
        /// added, and the result is turned back into a position. For example, a FADER at a position
        /// worth -10 gain, stepped up by a small step, goes to ToPos(-9.5). Slider's own coercion
        /// keeps the resulting Value within 0–10.
        /// </summary>
        private void ChangeSliderValue(double dStepGain)
        {
            double dGain = FaderPositionTable.ToGain(this.Value);
            dGain += dStepGain;
            this.Value = FaderPositionTable.ToPos(dGain);
        }

        /// <summary>
        /// Large steps are ±5 gain for every fader kind.
        /// </summary>
        protected override void OnIncreaseLarge()
        {
            ChangeSliderValue(5.0);
        }

        protected override void OnDecreaseLarge()
        {
            ChangeSliderValue(-5.0);
        }

        /// <summary>
        /// The small step depends on the kind: 0.5 for FADER and PC_VOL, and 1.0 for EXT_VOL and
        /// every other kind, including RECOUT_VOL.
        /// </summary>
        protected override void OnIncreaseSmall()
        {
            double dStep = 0;
            switch (FaderKind)
            {
                case FaderKind.FADER:
                case FaderKind.PC_VOL:
                    //$BTS 633
		            // Bypassの設定に関係なく、PC/FADER共通で 0.5 に設定しました
                    dStep = 0.5;
                    break;
                case FaderKind.EXT_VOL:
                default:
                    dStep = 1.0;
                    break;
            }
            ChangeSliderValue(dStep);
        }

        protected override void OnDecreaseSmall()
        {
            double dStep = 0;
            switch (FaderKind)
            {
                case FaderKind.FADER:
                case FaderKind.PC_VOL:
                    //$BTS 633
		            // Bypassの設定に関係なく、PC/FADER共通で -0.5 に設定しました
                    dStep = -0.5;
                    break;
                case FaderKind.EXT_VOL:
                default:
                    dStep = -1.0;
                    break;
            }
            ChangeSliderValue(dStep);
        }

        /// <summary>
        /// These empty overrides replace Slider's default jump to Maximum and Minimum, so those
        /// commands leave the value unchanged.
        /// </summary>
        protected override void OnMaximizeValue()
        {
        }

        protected override void OnMinimizeValue()
        {
        }
        #endregion ScrollKey
    }

    /// <summary>
    /// Converts a gain to a slider position for a binding, with a floor below which the position is
    /// pinned to 0.
    /// </summary>
    [System.Windows.Data.ValueConversion(typeof(double), typeof(double))]
    public class FaderGainPosConverter : System.Windows.Data.IValueConverter
    {
        /// <summary>
        /// Gains at or below the kind's floor map straight to 0 without going through the table:
        /// -45 for RECOUT_VOL and -70 for every other kind. For example, -50 gives 0 for a rec-out
        /// volume but ToPos(-50) for a fader.
        /// </summary>
        public static double ToPos(double dGain,FaderKind nFaderKind)
        {
            if (nFaderKind == FaderKind.RECOUT_VOL)
            {
                if (dGain <= -45.0)
                {
                    return 0.0;
                }
            }
            else
            {
                if (dGain <= -70.0)
                {
                    return 0.0;
                }
            }
            return FaderPositionTable.ToPos(dGain);
        }
        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            double dGain = System.Convert.ToDouble(value);
            // With no parameter, PC_VOL is used as the default kind, so the -70 floor applies.
            FaderKind nFaderKind = FaderKind.PC_VOL;
            if (parameter != null)
            {
                nFaderKind = (FaderKind)parameter;
            }
            return ToPos(dGain,nFaderKind);
        }
        /// <summary>
        /// No kind is needed on the way back; the table alone turns the position into a gain,
        /// without a floor.
        /// </summary>
        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            return FaderPositionTable.ToGain((Double)value);
        }
    }

    /// <summary>
    /// Multi-binding form in which the kind comes from a second bound value, so it follows kind
    /// changes, unlike the fixed ConverterParameter used by M864DSlider.
    /// </summary>
    [System.Windows.Data.ValueConversion(typeof(object[]), typeof(double))]
    public class FaderGainPosMultiValueConverter : System.Windows.Data.IMultiValueConverter
    {
        public object Convert(object[] values, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            double dGain = System.Convert.ToDouble(values[0]);
            // values[1] goes through ToInt32 before the enum cast, so it can arrive as the enum,
            // an integer or a numeric string.
            FaderKind nFaderKind = (FaderKind)System.Convert.ToInt32(values[1]);
            return FaderGainPosConverter.ToPos(dGain, nFaderKind);
        }

        public object[] ConvertBack(object value, Type[] targetTypes, object parameter, System.Globalization.CultureInfo culture)
        {
            // Only one-way use is supported; a two-way multi-binding throws here.
            throw new NotSupportedException("Not implemented");
        }
    }

    /// <summary>
    /// Module-level view model for one channel's fader box. It adds the channel label, a colour
    /// brush for the channel kind, its own total-gain display, and view models for the FADER (or
    /// RECOUT_VOL), PC_VOL and EXT_VOL sources that are created on first access.
    /// </summary>
    public class FaderModuleViewModel : FaderBoxViewModel, IContentsViewModel
    {
        private FaderKindViewModel _FaderViewModel = null;
        private FaderKindViewModel _PCFaderViewModel = null;
        private FaderKindViewModel _EXTFaderViewModel = null;
        private FaderChNameViewModel _NameViewModel = null;
        public FaderModuleViewModel(FaderDataObj objData)
            : base(objData)
        {
        }
        protected override void OnDispose(bool bDisposing)
        {
            base.OnDispose(bDisposing);
        }
        /// <summary>
        /// Label by channel kind: mono channels show the number alone, stereo inputs show ST plus
        /// the number, rec outputs show L for channel 0 and R otherwise, and any other kind gives
        /// an empty string.
        /// </summary>
        public override string ViewName
        {
            get 
            {
                switch (DataObj.BoxEntity.ChKind)
                {
                    case ChKind.MonoInput:
                    case ChKind.MonoOutput:
                        return DataObj.BoxEntity.ChInfo.ChNo.ToString();
                    case ChKind.StereoInput:
                        return "ST " + DataObj.BoxEntity.ChInfo.ChNo.ToString();
                    case ChKind.RecOutput:
                        if (DataObj.BoxEntity.ChInfo.Channel != 0)
                        {
                            return "R";
                        }
                        return "L";
                    default: return string.Empty;
                }
            }
        }
        public System.Windows.Media.Brush ChKindBrush { get { return ColorAttribute.GetChKindColorAttribute(DataObj.BoxEntity.ChKind); } }

        /// <summary>
        /// Minus infinity is shown in two cases: a total gain at or below -70, or the data object's
        /// own check. Otherwise the gain is shown with one decimal, so -12.34 gives -12.3 (dB).
        /// Unlike the base version, a switched-off channel still shows its gain, and
        /// TotalGainTextBrush turns black instead.
        /// </summary>
        public override string TotalGainText
        {
            get
            {
                if (TotalGain <= -70.0)
                {
                    return MELDARIA.M864D.Data.Properties.Resources.LEVEL_INFINITY;
                }
                if (DataObj.IsMinusInfinityTotalGain())
                {
                	return MELDARIA.M864D.Data.Properties.Resources.LEVEL_INFINITY;
                }
                return TotalGain.ToString("F1") + " (dB)";
            }
        }
        public override System.Windows.Media.Brush TotalGainTextBrush
        {
            get
            {
                if (!IsChannelOn)
                {
                    return System.Windows.Media.Brushes.Black;
                }
                return System.Windows.Media.Brushes.White;
            }
        }
        /// <summary>
        /// The prefix is added here because this override of TotalGainText has none.
        /// </summary>
        public override string ToolTipText
        {
            get
            {
                return "TotalGain : " + TotalGainText;
            }
        }
        public FaderChNameViewModel NameViewModel
        {
            get
            {
                if (_NameViewModel == null)
                {
                    _NameViewModel = new FaderChNameViewModel(DataObj.BoxEntity.ChInfo);
                }
                return _NameViewModel;
            }
        }
        /// <summary>
        /// Rec outputs have no front fader, so they get a plain view model over RECOUT_VOL. Every
        /// other kind gets the front-fader variant over FADER, with its online and meter handling.
        /// </summary>
        public FaderKindViewModel FaderViewModel
        {
            get
            {
                if (_FaderViewModel == null)
                {
                    if (DataObj.BoxEntity.ChKind != ChKind.RecOutput)
                    {
                        _FaderViewModel = new FrontFaderCtrlViewModel(DataObj.GetSrcDataObj(FaderKind.FADER));
                    }
                    else
                    {
                        _FaderViewModel = new FaderKindViewModel(DataObj.GetSrcDataObj(FaderKind.RECOUT_VOL));
                    }
                }
                return _FaderViewModel;
            }
        }
        public FaderKindViewModel PCFaderViewModel
        {
            get
            {
                if (_PCFaderViewModel == null)
                {
                    _PCFaderViewModel = new FaderKindViewModel(DataObj.GetSrcDataObj(FaderKind.PC_VOL));
                }
                return _PCFaderViewModel;
            }
        }
        public FaderKindViewModel EXTFaderViewModel
        {
            get
            {
                if (_EXTFaderViewModel == null)
                {
                    _EXTFaderViewModel = new FaderKindViewModel(DataObj.GetSrcDataObj(FaderKind.EXT_VOL));
                }
                return _EXTFaderViewModel;
            }
        }
    }

    /// <summary>
    /// Sub-view variant whose label is FADER followed by the channel number, whatever the channel
    /// kind.
    /// </summary>
    public class FaderSubViewModel : FaderModuleViewModel, ISubViewModel
    {
        public FaderSubViewModel(FaderDataObj objData)
            : base(objData)
        {
        }
        protected override void OnDispose(bool bDisposing)
        {
        }
        public override string ViewName
        {
            get
            {
                return "FADER " + DataObj.BoxEntity.ChInfo.ChNo.ToString();
            }
        }
    }

}
