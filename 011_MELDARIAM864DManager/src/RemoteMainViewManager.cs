/*
 * Creates one RemoteMonitorViewModel in the constructor, logging and rethrowing any failure, and
 * returns that same instance from MainViewModel on every read.
 */
using System;

using MELDARIA.M864D.MonitorView;
using MELDARIA.M864D.Data;
using MELDARIA.WPFHelper;

namespace MELDARIA.M864D.Manager
{
    public class RemoteMainViewManager 
        : IMainViewManager
    {
        private RemoteMonitorViewModel _MainViewModel;

        public RemoteMainViewManager()
        {
            try
            {
                _MainViewModel = new RemoteMonitorViewModel();
            }
            catch (Exception ex)
            {
                LoggingHelper.ErrorLog(ex);
                throw ex;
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
