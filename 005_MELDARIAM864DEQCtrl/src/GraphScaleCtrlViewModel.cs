/*
 * View model for one graph scale spinner. Its orientation (horizontal frequency axis or vertical
 * axis) and its scale mode (MAX, MIN or STEP) decide which value of a GraphMinMaxDataObj it shows
 * and how it steps that value through the data object's range commands. The value shown is always
 * read fresh through ScaleViewModel.GetScaleValue with the same orientation and mode, so it
 * follows whatever the data object holds. SpinMinMax maps mode and direction to an XRangeCommand
 * or YRangeCommand. A value dialog view model for direct entry is built on first read.
 */
using System;

using System.ComponentModel;
using System.Windows.Controls;
using MELDARIA.MVVMHelper;
using MELDARIA.M864D.Data;
using MELDARIA.M864D.PartsCtrl;
using MELDARIA.WPFHelper;

namespace MELDARIA.M864D.EQCtrl
{
    public class GraphScaleCtrlViewModel : UpDownValueCtrlViewModelBase
    {
        //Constructor
        public GraphScaleCtrlViewModel(GraphMinMaxDataObj objData,
                                        Orientation nOrientationMode,
                                        ScaleMinMaxMode nScaleMode)
            : base(objData)
        {
            try
            {
                OrientationMode = nOrientationMode;
                ScaleMode = nScaleMode;


                // OldValue uses the same lookup as UpDownValue. It is fed the constructor
                // arguments, which the two properties were just set from.
                OldValue = ScaleViewModel.GetScaleValue(objData, nOrientationMode, nScaleMode);

            }
            catch (Exception ex)
            {
                LoggingHelper.ErrorLog(ex);
                throw ex;
            }
        }


        //Property

        private Orientation OrientationMode { get; set; }
        private ScaleMinMaxMode ScaleMode { get; set; }
        private GraphMinMaxDataObj GraphDataObj
        {
            get { return DataObj as GraphMinMaxDataObj; }
        }

        //Displayed value
        public override double UpDownValue
        {
            get
            {
                return ScaleViewModel.GetScaleValue(GraphDataObj, OrientationMode, ScaleMode);
            }
        }

        //string
        public override string UpDownValueText
        {
            get
            {
                // Horizontal values under 100 are shown as a whole number, e.g. 63.4 as "63", and
                // from 100 up the frequency helper formats them. Vertical values are always a
                // rounded whole number, e.g. -12.4 as "-12".
                if (OrientationMode == Orientation.Horizontal)
                {
                    if (UpDownValue < 100)
                    {
                        return string.Format("{0:F0}", UpDownValue);
                    }
                    else
                    {
                        return EQStringHelper.GetFreqText(UpDownValue);
                    }
                }
                else
                {
                    return string.Format("{0:F0}", UpDownValue);
                }
            }
        }

        public override SingleValueViewModelBase ValueViewModel
        {
            get
            {
                if (_ValueViewModel == null)
                {
                    // The dialog gets the same data object, orientation and mode, plus
                    // ValueBtnExecute as its callback.
                    _ValueViewModel = new ScaleSingleValueDlgViewModel(GraphDataObj, OrientationMode, ScaleMode,
                                                                        ValueBtnExecute);
                }
                return _ValueViewModel;
            }
        }


        //Notify

        public override void DataModel_NotifyPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            base.DataModel_NotifyPropertyChanged(sender, e);
            // Horz, Vert and StepY hold every value the three modes can show, so a change to any
            // of them refreshes both the value and the text.
            if (e.PropertyName == "Horz" ||
                e.PropertyName == "Vert" ||
                e.PropertyName == "StepY")
            {
                OnPropertyChanged("UpDownValue");
                OnPropertyChanged("UpDownValueText");
            }
        }


        //Spin

        protected override void IncValue()
        {
            SpinMinMax(true);
        }

        protected override void DecValue()
        {
            SpinMinMax(false);
        }

        //value state
        public override bool SpinUpCanExecute()
        {
            // No limit is checked here, so the spin buttons and the value button stay enabled in
            // every mode.
            return true;
        }
        public override bool ValueBtnCanExecute()
        {
            return true;
        }
        public override bool SpinDownCanExecute()
        {
            return true;
        }

        private void SpinMinMax(bool bUp)
        {
            // Both commands start with placeholder values. MAX and MIN overwrite both, while STEP
            // sets only the Y command, which is the only one it uses.
            XRangeCommand nXCmd = XRangeCommand.INC_FREQ_MIN;
            YRangeCommand nYCmd = YRangeCommand.INC_TOP;
            switch (ScaleMode)
            {
                case ScaleMinMaxMode.MAX:
                    if (bUp)
                    {
                        nXCmd = XRangeCommand.INC_FREQ_MAX;
                        nYCmd = YRangeCommand.INC_TOP;
                    }
                    else
                    {
                        nXCmd = XRangeCommand.DEC_FREQ_MAX;
                        nYCmd = YRangeCommand.DEC_TOP;
                    }
                    break;
                case ScaleMinMaxMode.MIN:
                    if (bUp)
                    {
                        nXCmd = XRangeCommand.INC_FREQ_MIN;
                        nYCmd = YRangeCommand.INC_BOTTOM;
                    }
                    else
                    {
                        nXCmd = XRangeCommand.DEC_FREQ_MIN;
                        nYCmd = YRangeCommand.DEC_BOTTOM;
                    }
                    break;
                case ScaleMinMaxMode.STEP:
                default:
                    if (bUp)
                    {
                        nYCmd = YRangeCommand.INC_YSTEP;
                    }
                    else
                    {
                        nYCmd = YRangeCommand.DEC_YSTEP;
                    }
                    break;
            }

            // MAX and MIN go to FuncXRange on a horizontal scale and to FuncYRange on a vertical
            // one. STEP always goes to FuncYStep, whatever the orientation. For example, MIN with
            // bUp false on a vertical scale sends DEC_BOTTOM.
            if (ScaleMode != ScaleMinMaxMode.STEP)
            {
                if (OrientationMode == Orientation.Horizontal)
                {
                    GraphDataObj.FuncXRange(nXCmd);
                }
                else
                {
                    GraphDataObj.FuncYRange(nYCmd);
                }
            }
            else
            {
                GraphDataObj.FuncYStep(nYCmd);
            }
            // Only UpDownValue is raised here. The text follows when the data object reports Horz,
            // Vert or StepY through DataModel_NotifyPropertyChanged.
            OnPropertyChanged("UpDownValue");
        }
    }
}
