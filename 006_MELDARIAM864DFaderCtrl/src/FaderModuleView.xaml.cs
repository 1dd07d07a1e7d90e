/*
 * Holds the popup view model for typing a fader gain and the base view model for a channel's fader
 * box. FaderGainSingleValueDlgViewModel parses the entered text and checks it against the fader
 * kind through FaderKindDataObj.ValidateGainValue. It then writes the result to the data object's
 * Gain and closes the popup through the supplied callback. FaderBoxViewModel exposes the channel's
 * total gain, its on/off and protection state, per-source view models created on first access, an
 * active flag tracked from DataDynamic, and clipboard copy and paste of the box data. Both classes
 * pass data-object property changes on to the derived text and state properties that the views
 * bind to.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Controls.Primitives;
using MELDARIA.M864D.PartsCtrl;
using MELDARIA.M864D.MeterCtrl;
using MELDARIA.M864D.Data;
using Microsoft.Win32;
using MELDARIA.MVVMHelper;
using System.ComponentModel;
using MELDARIA.WPFHelper;
using System.Windows.Threading;

namespace MELDARIA.M864D.FaderCtrl
{
	/// <summary>
	/// FaderModuleView.xaml の相互作用ロジック
	/// </summary>
	public partial class FaderModuleView : UserControl
	{
        public FaderModuleView()
		{
			this.InitializeComponent();
		}
	}

    /// <summary>
    /// The base class receives Gain as the value name and dB as the unit, along with the
    /// popup-close callback.
    /// </summary>
    public class FaderGainSingleValueDlgViewModel : MELDARIA.M864D.PartsCtrl.SingleValueViewModelBase
    {
        public FaderGainSingleValueDlgViewModel(MELDARIA.M864D.Data.FaderKindDataObj objData, Action dlgPopupClose)
            : base(objData, "Gain", "dB",dlgPopupClose)
		{
        }
        private FaderKindDataObj DataObj { get { return _data as FaderKindDataObj; } }
        /// <summary>
        /// Bounds shown to the user: 10 at the top; -45 at the bottom for rec-out volume and -70
        /// otherwise. These are the same floors at which FaderGainPosConverter pins the position to
        /// 0.
        /// </summary>
        public override string MaxValueString { get { return 10.0.ToString(); } }
        public override string MinValueString
        {
            get
            {
                if (DataObj.FaderKind == FaderKind.RECOUT_VOL)
                {
                    return (-45.0).ToString();
                }
                return (-70.0).ToString();
            }
        }
        /// <summary>
        /// Returns an error message, empty or null when the value is valid, and passes back through
        /// dValidateValue the value to store. The rules for each kind live in FaderKindDataObj.
        /// </summary>
        protected override string GetValidateMessage(double dValue,out double dValidateValue)
        {
            return FaderKindDataObj.ValidateGainValue(DataObj.FaderKind,dValue,out dValidateValue);
        }
        protected override void SetValidateValue(double dValidateValue)
        {
            DataObj.Gain = dValidateValue;
        }
        public override void RefreshOldValueString()
        {
            this.SingleValueString = DataObj.Gain.ToString();
        }
        /// <summary>
        /// The text is parsed first, then range-checked. After a successful parse, the validated
        /// value is written even when the range check reports a message. The close callback runs in
        /// every case, including a failed parse, and in that case the dialog closes without
        /// writing.
        /// </summary>
        protected override void OKExecute()
        {
            double dValue = 0;
            string strErrorMessage = ValidateStringValue(out dValue);
            if (string.IsNullOrEmpty(strErrorMessage))
            {
                double dValidateValue = 0;
                strErrorMessage = GetValidateMessage(dValue, out dValidateValue);
                if (string.IsNullOrEmpty(strErrorMessage))
                {
                    ClearError("SingleValueString");
                }
                else
                {
                    SetError("SingleValueString", strErrorMessage);
                }
                SetValidateValue(dValidateValue);
            }
            if (_dlgPopupClose!=null)
            {
                _dlgPopupClose();
            }
        }
        /// <summary>
        /// Runs the same two checks as OKExecute to keep the error on SingleValueString current,
        /// but writes no value; whether OK is enabled follows HasError.
        /// </summary>
        protected override bool CanOKExecute()
        {
            string strError = string.Empty;
            double dValue = 0;
            strError = ValidateStringValue(out dValue);
            if (string.IsNullOrEmpty(strError))
            {
                double dValidateValue = 0;
                strError = GetValidateMessage(dValue, out dValidateValue);
                if (string.IsNullOrEmpty(strError))
                {
                    ClearError("SingleValueString");
                }
                else
                {
                    SetError("SingleValueString", strError);
                }
            }
            return !HasError;
        }
    }

    /// <summary>
    /// Base view model for a channel's fader box, wrapping a FaderDataObj.
    /// </summary>
    public class FaderBoxViewModel : DataViewModelBase, IBoxViewModel, IActiveExpressionViewModel, IChangeSafeSettableViewModel
    {
        private FaderKindViewModel _vmSrc_Fader = null;
        private FaderKindViewModel _vmSrc_PC = null;
        private FaderKindViewModel _vmSrc_EXT = null;
        private System.Windows.Input.ICommand _BoxSelectCmd = null;
        public FaderBoxViewModel(FaderDataObj objData)
            : base(objData)
        {
            try
            {
                // ActiveObj is looked up from DataDynamic on every access. This subscription and
                // the finalizer's removal each use whatever object the lookup returns at that
                // time.
                this.ActiveObj.PropertyChanged += new System.ComponentModel.PropertyChangedEventHandler(objActive_PropertyChanged);
            }
            catch (Exception ex)
            {
                LoggingHelper.ErrorLog(ex);
                throw ex;
            }
        }
        /// <summary>
        /// Delegates compare equal by target and method, so a new delegate over the same handler
        /// removes the earlier subscription.
        /// </summary>
        ~FaderBoxViewModel()
        {
            if ((this.ActiveObj != null))
            {
                this.ActiveObj.PropertyChanged -= new System.ComponentModel.PropertyChangedEventHandler(objActive_PropertyChanged);
            }
        }
        public virtual string ViewName { get { return "FADER"; } }
        protected FaderDataObj DataObj { get { return _data as FaderDataObj; } }
        public BoxEntity BoxEntity { get { return DataObj.BoxEntity; } }
        /// <summary>
        /// Rec outputs get RECOUT_VOL in a plain view model, and every other kind gets FADER in the
        /// front-fader variant. The view model is created once and cached.
        /// </summary>
        public FaderKindViewModel FaderSource
        {
            get
            {
                if (_vmSrc_Fader == null)
                {
                    if (DataObj.BoxEntity.ChKind != ChKind.RecOutput)
                    {
                        _vmSrc_Fader = new FrontFaderCtrlViewModel(DataObj.GetSrcDataObj(FaderKind.FADER));
                    }
                    else
                    {
                        _vmSrc_Fader = new FaderKindViewModel(DataObj.GetSrcDataObj(FaderKind.RECOUT_VOL));
                    }
                }
                return _vmSrc_Fader;
            }
        }
        public FaderKindViewModel PCSource
        {
            get
            {
                if (_vmSrc_PC == null)
                {
                    _vmSrc_PC = new FaderKindViewModel(DataObj.GetSrcDataObj(FaderKind.PC_VOL));
                }
                return _vmSrc_PC;
            }
        }
        public FaderKindViewModel EXTSource
        {
            get
            {
                if (_vmSrc_EXT == null)
                {
                    _vmSrc_EXT = new FaderKindViewModel(DataObj.GetSrcDataObj(FaderKind.EXT_VOL));
                }
                return _vmSrc_EXT;
            }
        }
        public double TotalGain { get { return DataObj.TotalGain; } }
        /// <summary>
        /// The checks run in order: OFF when the channel is off; then minus infinity when the total
        /// gain is at or below -70 or the data object says so; otherwise the gain with one decimal
        /// and a TotalGain prefix.
        /// </summary>
        public virtual string TotalGainText
        {
            get
            {
                if (!IsChannelOn)
                {
                    return "OFF";
                }
                if (TotalGain <= -70.0)
                {
                    return MELDARIA.M864D.Data.Properties.Resources.LEVEL_INFINITY;
                }
                if (DataObj.IsMinusInfinityTotalGain())
                {
                	return MELDARIA.M864D.Data.Properties.Resources.LEVEL_INFINITY;
                }
                return "TotalGain : " + TotalGain.ToString("F1") + " (dB)";
            }
        }
        public virtual System.Windows.Media.Brush TotalGainTextBrush
        {
            get
            {
                return System.Windows.Media.Brushes.White;
            }
        }
        public bool IsChannelOn { get { return DataObj.IsChannelOn; } set { DataObj.IsChannelOn = value; } }
        public string IsChannelOnText
        {
            get
            {
                if (!DataObj.IsChannelOn)
                {
                    return "OFF";
                }
                return "ON";
            }
        }
        public double MaxGainPos { get { return 10.0; } }
        public double MinGainPos { get { return 0.0; } }
        /// <summary>
        /// A switched-off channel reports 0.0 dB here rather than OFF. Otherwise the text returned
        /// already carries the TotalGain prefix.
        /// </summary>
        public virtual string ToolTipText
        {
            get
            {
                if (!IsChannelOn)
                {
                    return "TotalGain : 0.0 (dB)";
                }
                return TotalGainText;
            }
        }
        public ProtectionLevel ProtectionLevel { get { return (_data as FaderDataObj).ProtectionLevel; } set { (_data as FaderDataObj).ProtectionLevel = value; } }
        public bool IsEnabledCtrl { get { return !IsProtected; } }
        public bool IsProtected{ get { return DataObj.IsProtected; } }
        /// <summary>
        /// Created on first access and bound to this view model.
        /// </summary>
        public System.Windows.Input.ICommand BoxSelectCmd { get { if (_BoxSelectCmd == null) _BoxSelectCmd = new BoxSelectCommand(this); return _BoxSelectCmd; } }
        public ActiveExpressionObj ActiveObj { get { return DataDynamic.Instance.GetActiveDataObj(DataObj.BoxEntity); } }
        public bool IsActive { get { return this.ActiveObj.IsActive; } }
        /// <summary>
        /// Each data property name fans out to the derived properties that read it. IsChannelOn is
        /// re-raised under its own name as well as through the texts and the brush.
        /// </summary>
        public override void DataModel_NotifyPropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            base.DataModel_NotifyPropertyChanged(sender, e);
            if (e.PropertyName == "TotalGain")
            {
                this.OnPropertyChanged("TotalGainText");
                this.OnPropertyChanged("TotalGainTextBrush");
                this.OnPropertyChanged("ToolTipText");
            }
            if (e.PropertyName == "IsChannelOn")
            {
                this.OnPropertyChanged("IsChannelOn");
                this.OnPropertyChanged("IsChannelOnText");
                this.OnPropertyChanged("TotalGainText");
                this.OnPropertyChanged("TotalGainTextBrush");
                this.OnPropertyChanged("ToolTipText");
            }
            if (e.PropertyName == "ProtectionLevel")
            {
                this.OnPropertyChanged("IsProtected");
                this.OnPropertyChanged("IsEnabledCtrl");
            }
        }
        /// <summary>
        /// Only the IsActive change of the active-state object is passed on; errors are logged, not
        /// rethrown.
        /// </summary>
        public virtual void objActive_PropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            try
            {
                if (string.Equals(e.PropertyName, "IsActive"))
                {
                    OnPropertyChanged("IsActive");
                }
            }
            catch (Exception ex)
            {
                LoggingHelper.ErrorLog(ex);
            }
        }
        #region ICopyPasteViewModel メンバ
        public BoxType BoxType { get { return BoxEntity.BoxType; } }

        public Func<System.Windows.IDataObject, bool> IsEnablePasteFunc { get { return IsEnablePaste; } }

        public Func<Object> SerializeDataFunc { get { return SerializeData; } }

        public Action<Object> PasteDataAction { get { return PasteBoxData; } }
        /// <summary>
        /// Returns the wrapped data object reference itself as the clipboard payload.
        /// </summary>
        public Object SerializeData()
        {
            return _data;
        }

        /// <summary>
        /// Data objects that do not implement ICopyPasteData ignore paste and clear.
        /// </summary>
        public void PasteBoxData(Object objClipBoardData)
        {
            if (_data is ICopyPasteData)
            {
                (_data as ICopyPasteData).PasteData(objClipBoardData);
            }
        }
        public void ClearBoxData()
        {
            if (_data is ICopyPasteData)
            {
                (_data as ICopyPasteData).ClearData();
            }
        }

        /// <summary>
        /// Paste is allowed only on an unprotected box, and only when the clipboard holds the
        /// format registered for this box type.
        /// </summary>
        public bool IsEnablePaste(System.Windows.IDataObject objData)
        {
            if (IsProtected)
            {
                return false;
            }
            if (!objData.GetDataPresent(DataConst.GetBoxDataFormats(BoxType)))
            {
                return false;
            }
            return true;
        }
        #endregion
        #region IChangeSafeSettableViewModel メンバ

        /// <summary>
        /// Fader boxes are never safe targets, unlike FaderKindViewModel, which asks its data
        /// object.
        /// </summary>
        public bool IsSafeTarget
        {
            get { return false; }
        }

        #endregion
    }


}
