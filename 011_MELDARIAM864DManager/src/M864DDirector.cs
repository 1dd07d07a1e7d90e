/*
 * Acts as a single shared coordinator that connects the loaded unit's view assistants to the main
 * window view model. SetupUnitView rebuilds the SPV assistant from the current document's unit and
 * points the one MainViewAssistant at it. It then gives the main window a lookup from view kind to
 * view model and starts on the Flow view. When the SPV assistant's sub-view manager reports a new
 * sub-view model, the director opens it as a popup on the main window. UnitViewSetupChanged is
 * raised only through NotifyUnitViewSetupChanged, which this class never calls itself.
 */
using MELDARIA.M864D.Data;
using MELDARIA.WPFHelper;
using System;

namespace MELDARIA.M864D.Manager
{
    public class M864DDirector
    {   
        public event EventHandler UnitViewSetupChanged;

        /// <summary>
        /// Replaced on every SetupUnitView call and null until the first one, so SPVViewAss returns
        /// null before setup.
        /// </summary>
        private SPVViewAssistant _assSPVView;
        public SPVViewAssistant SPVViewAss
        {
            get { return _assSPVView; }
        }

        private MainViewAssistant _assMainView;
        public MainViewAssistant MainViewAss
        {
            get { return _assMainView; }
        }
        private MainWindowViewModel _MainWndViewModel;
        public MainWindowViewModel MainWndViewModel
        {
            get
            {
                // Created lazily on first access, so every caller shares the same view model.
                if (_MainWndViewModel == null)
                {
                    _MainWndViewModel = new MainWindowViewModel();
                }
                return _MainWndViewModel;
            }
        }

        /// <summary>
        /// Lazily created singleton; the private constructor below keeps Instance as the only way
        /// to obtain one.
        /// </summary>
        private static M864DDirector _Instance;
        public static M864DDirector Instance
        {
            get
            {
                if (_Instance == null)
                {
                    _Instance = new M864DDirector();
                }
                return _Instance;
            }
        }
        private M864DDirector()
        {

        }

        private void SubViewManager_NotifySubViewModelChangedEvent(object sender, NotifySubViewModelChangedEventArgs e)
        {
            try
            {
                MainWndViewModel.PopupSubViewOpen(e.SubViewModel);
            }
            catch (Exception ex)
            {
                // Logged and swallowed so a failing popup does not propagate back into the
                // sub-view manager that raised the event.
                LoggingHelper.ErrorLog(ex);
            }
        }

        public void SetupUnitView()
        {
            // Must run first: the lookup below reads MainViewAss, which is set up here.
            InitializeAssistants();

            // MainViewAss is read when the lambda runs, not when it is created, so later calls use
            // whichever assistant is current.
            Func<MainViewKind, IMainViewModel> Func = (nViewKind) => { return MainViewAss.GetMainViewModel(nViewKind); };

            MainWndViewModel.AttachMainViews(Func);

            // 起動時のViewKindは固定
            DataDynamic.Instance.MainViewKindStatusObj.ViewKind = MainViewKind.Flow;
        }

        public void NotifyUnitViewSetupChanged()
        {
            // The null check skips raising when nothing has subscribed.
            if (UnitViewSetupChanged != null)
            {    
                UnitViewSetupChanged(this , new EventArgs());
            }
        }

        private void InitializeAssistants()
        {
            if (_assSPVView != null)
            {
                // Unsubscribing before Detach stops a replaced assistant from opening popups, and
                // keeps repeated setups from stacking handlers.
                _assSPVView.SubViewManager.NotifySubViewModelChangedEvent -= SubViewManager_NotifySubViewModelChangedEvent;
                _assSPVView.Detach();
            }

            _assSPVView = new SPVViewAssistant(M864DDocument.GetDocument().Unit);
            _assSPVView.SubViewManager.NotifySubViewModelChangedEvent += SubViewManager_NotifySubViewModelChangedEvent;

            // Built once; its flow, operation and level views follow the current SPV assistant.
            if (_assMainView == null)
            {
                _assMainView = new MainViewAssistant();
            }
            _assMainView.SetUpMainViewAssistant(_assSPVView);
        }

    }
}
