/*
 * Adapts one EQ point data object for the panel view: display text and state for the filter
 * number, kind and on/off switch, a command that steps the filter type, a command that toggles the
 * filter, and child view models for frequency, gain and Q. Every read goes through ActiveDataObj,
 * so missing data or data of another type yields defaults instead of exceptions in the getters.
 * Model PropertyChanged events arrive in DataModel_NotifyPropertyChanged, which re-raises the
 * dependent display properties so bindings refresh.
 */
namespace MELDARIA.M864D.EQCtrl
{
    using System;
    using System.ComponentModel;
    using System.Windows.Input;
    using MELDARIA.M864D.Data;
    using MELDARIA.MVVMHelper;
    using MELDARIA.WPFHelper;

    public class EQPanelViewModel : DataViewModelBase
    {
        /// <summary>
        /// Casts the base class's data to EQPointDataObj. It returns null both when no data is set
        /// and when the data is of another type, so callers must null-check it.
        /// </summary>
        private EQPointDataObj ActiveDataObj
        {
            get
            {
                if (this._data != null)
                {
                    return this._data as EQPointDataObj;
                }
                return null;
            }
        }

        public string FilterNoText
        {
            get { return EQStringHelper.GetFilterNoText(this.ActiveDataObj); }
        }

        public FILTERKIND FilterKind
        {
            get 
            {
                if (this.ActiveDataObj != null)
                {
                    return this.ActiveDataObj.FilterKind;
                }
                return FILTERKIND.Thru;
            }
        }

        public string FilterKindText
        {
            get { return EQStringHelper.GetFilterKindText(this.ActiveDataObj); }
        }

        public bool IsFilterOn
        {
            get 
            {
                if (this.ActiveDataObj != null && this.ActiveDataObj.IsFilterOn)
                {
                    return true;
                }
                return false;
            }
        }

        public string FilterOnOffText
        {
            get
            {
                return EQStringHelper.GetFilterOnOffText(this.ActiveDataObj);
            }
        }

        private ICommand _TypeBtnCommand;
        /// <summary>
        /// Built once on first read and cached, so bindings always get the same command instance.
        /// Enablement comes from TypeBtnCanExecute.
        /// </summary>
        public ICommand TypeBtnCmd
        {
            get 
            {
                if (this._TypeBtnCommand == null)
                {
                    this._TypeBtnCommand = new DelegateCommand(this.TypeBtnExecute, this.TypeBtnCanExecute);
                }
                return this._TypeBtnCommand;
            }
        }

        private ICommand _FilterOnOffBtnCommand;
        /// <summary>
        /// Uses the same lazy caching as TypeBtnCmd. The toggle is only enabled for editable points
        /// whose filter kind is not Thru.
        /// </summary>
        public ICommand FilterOnOffBtnCmd
        {
            get
            {
                if (this._FilterOnOffBtnCommand == null)
                {
                    this._FilterOnOffBtnCommand = new DelegateCommand(this.FilterOnOffBtnExecute, this.FilterOnOffBtnCanExecute);
                }
                return this._FilterOnOffBtnCommand;
            }
        }

        public EQPanelViewModel(EQPointDataObj objActiveData)
            : base(objActiveData)
        {
        }

        protected override void OnDispose(bool bDisposing)
        {
            base.OnDispose(bDisposing);
        }

        private EQFreqCtrlViewModel _EQFreqCtrl;
        /// <summary>
        /// Created on first read from whatever ActiveDataObj returns at that moment, possibly null,
        /// and reused afterwards. EQGainCtrl and EQQCtrl below work the same way.
        /// </summary>
        public EQFreqCtrlViewModel EQFreqCtrl
        {
            get 
            {
                if (this._EQFreqCtrl == null)
                {
                    this._EQFreqCtrl = new EQFreqCtrlViewModel(this.ActiveDataObj);
                }
                return this._EQFreqCtrl;
            }
        }

        private EQGainCtrlViewModel _EQGainCtrl;
        public EQGainCtrlViewModel EQGainCtrl
        {
            get 
            {
                if (this._EQGainCtrl == null)
                {
                    this._EQGainCtrl = new EQGainCtrlViewModel(this.ActiveDataObj);
                }
                return this._EQGainCtrl;
            }
        }

        private EQQCtrlViewModel _EQQCtrl;
        public EQQCtrlViewModel EQQCtrl
        {
            get
            {
                if (this._EQQCtrl == null)
                {
                    this._EQQCtrl = new EQQCtrlViewModel(this.ActiveDataObj);
                }
                return this._EQQCtrl;
            }
        }

        /// <summary>
        /// Runs the base handling first, then maps model property names to the view-model
        /// properties derived from them. A FilterKind change refreshes FilterKindText, and an
        /// IsFilterOn change refreshes both IsFilterOn and FilterOnOffText. Exceptions are logged
        /// and swallowed, so they do not reach the code raising the model event.
        /// </summary>
        public override void DataModel_NotifyPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            try
            {
                base.DataModel_NotifyPropertyChanged(sender, e);
                if (e.PropertyName == "FilterKind")
                {
                    this.OnPropertyChanged("FilterKindText");
                }
                if (e.PropertyName == "IsFilterOn")
                {
                    this.OnPropertyChanged("IsFilterOn");
                    this.OnPropertyChanged("FilterOnOffText");
                }
            }
            catch (Exception exc)
            {
                LoggingHelper.ErrorLog(exc);
            }
        }

        #region TypeButton

        private void TypeBtnExecute()
        {
            // Steps the model's FilterType by one. Its can-execute check requires a non-null,
            // editable data object.
            this.ActiveDataObj.FilterType++;
        }

        private bool TypeBtnCanExecute()
        {
            if (this.ActiveDataObj != null && this.ActiveDataObj.IsEnableEdit)
            {
                return true;
            }
            return false;
        }
        #endregion TypeButton

        #region FilterOnOffButton

        private void FilterOnOffBtnExecute()
        {
            // The flip is done by the model. If the model then raises PropertyChanged for
            // IsFilterOn, DataModel_NotifyPropertyChanged refreshes the on/off text.
            this.ActiveDataObj.ReverseFilterOnOff();
        }

        private bool FilterOnOffBtnCanExecute()
        {
            // The button stays disabled for Thru filters, as well as for missing or non-editable
            // data.
            if (this.ActiveDataObj != null && this.ActiveDataObj.IsEnableEdit
                && this.ActiveDataObj.FilterKind != FILTERKIND.Thru)
            {
                return true;
            }
            return false;
        }
        #endregion FilterOnOffButton


    }
}
