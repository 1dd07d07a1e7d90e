/*
 * Builds a ContactMonitorViewModel once, in the constructor, and hands it out through the
 * IMainViewManager property. If construction fails, the error is logged and rethrown, so no
 * manager is created.
 */
using System;
using MELDARIA.M864D.Data;
using MELDARIA.M864D.MonitorView;
using MELDARIA.WPFHelper;

namespace MELDARIA.M864D.Manager
{
    public class ContactMonitorViewManager : IMainViewManager
    {
        private ContactMonitorViewModel _MainViewModel = null;

        public ContactMonitorViewManager()
        {
            try
            {
                _MainViewModel = new ContactMonitorViewModel();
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
