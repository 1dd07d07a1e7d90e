/*
 * Builds a LevelMonitorViewModel that looks up meter boxes through the given SPVViewAssistant.
 * With a null assistant no view model is created and MainViewModel returns null.
 */
using System;
using MELDARIA.M864D.Data;
using MELDARIA.M864D.MonitorView;
using MELDARIA.WPFHelper;

namespace MELDARIA.M864D.Manager
{
    public class LevelMonitorViewManager : IMainViewManager
    {
        private LevelMonitorViewModel _MainViewModel = null;

        public LevelMonitorViewManager(SPVViewAssistant assSPV)
        {
            try
            {
                if (assSPV != null)
                {
                    // The lambda captures assSPV, so each lookup happens when the view model calls
                    // it. A result that is not a MeterBoxViewModelBase becomes null through the as
                    // cast.
                    _MainViewModel = new LevelMonitorViewModel(nInfo => assSPV.GetSPVBoxViewModel(nInfo, BoxType.METER) as MeterBoxViewModelBase);
                }
            }
            catch (Exception ex)
            {
                LoggingHelper.ErrorLog(ex);
                throw ex; // rethrow
            }
        }
        public IMainViewModel MainViewModel
        {
            get
            {
                return _MainViewModel;
            }
        }
    }
}
