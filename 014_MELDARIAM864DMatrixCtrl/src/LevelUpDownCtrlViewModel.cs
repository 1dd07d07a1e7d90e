using System.ComponentModel;
using MELDARIA.M864D.Data;
using MELDARIA.M864D.PartsCtrl;
using MELDARIA.WPFHelper;

namespace MELDARIA.M864D.MatrixCtrl
{
    /// <summary>
    /// MATRIX クロスポイントの送出レベル(-70～0dB)を 1dB ずつ上げ下げする ViewModel
    /// </summary>
    public class LevelUpDownCtrlViewModel : UpDownCtrlViewModelBase
    {
        public LevelUpDownCtrlViewModel(MatrixItemDataObj objData)
            : base(objData)
        {
            // The level at construction is kept as the starting value.
            OldValue = UpDownValue;
        }

        private MatrixItemDataObj ItemDataObj
        {
            get { return _data as MatrixItemDataObj; }
        }

        public override double UpDownValue
        {
            get { return ItemDataObj.Level; }
        }

        protected override void IncValue()
        {
            ItemDataObj.IncLevel();
        }

        protected override void DecValue()
        {
            ItemDataObj.DecLevel();
        }

        public override bool SpinUpCanExecute()
        {
            // Up is allowed only below 0 dB and down only above -70 dB. At -70 only up is enabled,
            // and at 0 only down.
            return ItemDataObj.Level < 0;
        }

        public override bool SpinDownCanExecute()
        {
            return ItemDataObj.Level > -70;
        }

        public override void DataModel_NotifyPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            try
            {
                base.DataModel_NotifyPropertyChanged(sender, e);
                if (e.PropertyName == "Level")
                {
                    // UpDownValue reads Level directly and has no setter, so a Level change must
                    // raise both the value and its text.
                    OnPropertyChanged("UpDownValue");
                    OnPropertyChanged("UpDownValueText");
                }
            }
            catch (System.Exception ex)
            {
                LoggingHelper.ErrorLog(ex);
            }
        }
    }
}
