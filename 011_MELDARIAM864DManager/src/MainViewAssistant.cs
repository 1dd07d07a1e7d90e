/*
 * Owns one manager per main-view kind and returns the matching view model by kind. The contact and
 * remote managers are created in the constructor. The flow, operation and level-monitor managers
 * stay null until SetUpMainViewAssistant supplies the SPV assistant.
 */
using System;
using MELDARIA.M864D.Data;
using MELDARIA.M864D.FlowMainView;
using MELDARIA.M864D.MonitorView;
using MELDARIA.M864D.OperationMainView;
using MELDARIA.WPFHelper;

namespace MELDARIA.M864D.Manager
{
    public class MainViewAssistant
    {
        private FlowMainViewManager _manFlowMainView = null;
        private OperationMainViewManager _manOperationMainView = null;
        private LevelMonitorViewManager _manLevelMonitorView = null;
        private ContactMonitorViewManager _manContactMonitorView = null;
        private RemoteMainViewManager _manRemoteMonitorMainView = null;

        public MainViewAssistant()
        {
            try
            {
                _manContactMonitorView = new ContactMonitorViewManager();
                _manRemoteMonitorMainView = new RemoteMainViewManager();
            }
            catch (Exception ex)
            {
                LoggingHelper.ErrorLog(ex);
                throw ex; // rethrow
            }
        }

        /// <summary>
        /// Must run before Flow, Operation or LevelMonitor is requested; otherwise those cases
        /// dereference a null manager. Calling it again replaces the three managers with new ones.
        /// </summary>
        public void SetUpMainViewAssistant(SPVViewAssistant assSPV)
        {
            _manFlowMainView = new FlowMainViewManager(assSPV);
            _manOperationMainView = new OperationMainViewManager(assSPV);
            _manLevelMonitorView = new LevelMonitorViewManager(assSPV);
        }

        public IMainViewModel GetMainViewModel(MainViewKind vk)
        {
            switch (vk)
            {
                case MainViewKind.Flow:
                    return _manFlowMainView.MainViewModel;
                case MainViewKind.Operation:
                    return _manOperationMainView.MainViewModel;
                case MainViewKind.LevelMonitor:
                    return _manLevelMonitorView.MainViewModel;
                case MainViewKind.ContactMonitor:
                    return _manContactMonitorView.MainViewModel;
                case MainViewKind.RemoteMonitor:
                    return _manRemoteMonitorMainView.MainViewModel;
                default:
                    // Kinds not listed here give null rather than an exception.
                    return null;
            }
        }
    }
}
