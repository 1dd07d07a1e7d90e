/*
 * Builds the view model for a single-channel meter box. The constructor fetches the shared level
 * object for the box's ChInfo once, logs any failure and rethrows it.
 */
using System;
using MELDARIA.M864D.Data;
using MELDARIA.WPFHelper;

namespace MELDARIA.M864D.MeterCtrl
{
    public class MonoMeterBoxViewModel : MeterBoxViewModelBase
    {
        public LevelStatusObj _DataObj;
        
        public MonoMeterBoxViewModel(BoxEntity entBox)
            : base(entBox)
        {
            try
            {
                // Runs after the base constructor has received entBox.
                _DataObj = DataDynamic.Instance.GetLevelStatusObj(entBox.ChInfo);
            }
            catch (Exception ex)
            {
                LoggingHelper.ErrorLog(ex);
                throw ex;
            }
        }

        public string ViewName { get { return "MonoMeter"; } }
        public LevelStatusObj DataObj { get { return _DataObj; } }
    }
}
