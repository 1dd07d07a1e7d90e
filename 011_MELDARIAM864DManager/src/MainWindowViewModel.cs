/*
 * View model behind the main window. It gathers lazily created menu, changeover tab, unit status,
 * popup and initial-setup view models, and takes its five main view models from a delegate passed
 * to AttachMainViews. The visibility of the main views comes from the ViewKind of a
 * MainViewKindStatusObj. The initial-setup and main areas depend on whether the document has a
 * valid unit. Three sources raise change notifications: the data model's ViewKind, the popup's
 * IsPopupOpen flag, and the director's unit-setup event. Target box changes pass the active box's
 * protection level on to the menu.
 */
using System;
using System.ComponentModel;

using MELDARIA.WPFHelper;
using MELDARIA.MVVMHelper;
using MELDARIA.M864D.Data;
using MELDARIA.M864D.Manager;
using MELDARIA.M864D.EQCtrl;
using MELDARIA.M864D.FlowMainView;
using MELDARIA.M864D.FaderCtrl;
using MELDARIA.M864D.MatrixCtrl;
using MELDARIA.M864D.OperationMainView;
using MELDARIA.M864D.MonitorView;
using MELDARIA.M864D.SubViewCtrl;
using MELDARIA.M864D.MainWindowComponents;

namespace MELDARIA.M864D.Manager
{
    public class MainWindowViewModel : DataViewModelBase
    {
        #region Field

        /// <summary>
        /// Caches filled on first read of the matching property. Until then they are null.
        /// </summary>
        private MenuViewModel _MenuViewContent = null;            // メニュー
        private DataViewModelBase _ChangeoverViewContent = null;  // 切替タブ
        private UnitStatusViewModel _UnitStatusViewContent = null;// ユニットステータス

        private PopupSubViewModel _PopupViewModel = null;
        private InitialOperationViewModel _InitialOpeViewModel = null;

        #endregion Field

        #region Constructor

        /// <summary>
        /// The base is given the shared MainViewKindStatusObj. MainViewKind casts _data to that
        /// type, so the base must keep the object it is handed here.
        /// </summary>
        public MainWindowViewModel() : base(DataDynamic.Instance.MainViewKindStatusObj)
        {
            try
            {
                // Both handlers are attached to singletons when the view model is constructed. A
                // failure is logged and rethrown, so no half-subscribed view model is returned.
                M864DDirector.Instance.UnitViewSetupChanged += new EventHandler(Director_UnitViewSetupChanged);
                TargetBoxManager.Instance.NotifyTargetBoxChangedEvent += new EventHandler<NotifyTargetBoxChangedEventArgs>(TargetBoxManager_NotifyTargetBoxChangedEvent);
            }
            catch (Exception ex)
            {
                LoggingHelper.ErrorLog(ex);
                throw ex;
            }
        }

        #endregion Constructor

        #region Public property

        /// <summary>
        /// Neither property is cached: each read asks ViewSettings again for the main window's
        /// state and bounds.
        /// </summary>
        public ViewStateDataObj StateDataObj => ViewSettings.Instance.GetViewStateData(ManagedViewKind.MainWindow);
        public ViewRectBoundsDataObj RectDataobj => ViewSettings.Instance.GetViewRectData(ManagedViewKind.MainWindow);

        /// <summary>
        /// メニュービューモデルを返します.
        /// </summary>
        public MenuViewModel MenuViewContent
        {
            get
            {
                if (_MenuViewContent == null)
                {
                    // The menu gets its own AutoConnectStatusDataObj, created once together with
                    // the menu.
                    var statusDataObj = new AutoConnectStatusDataObj();
                    _MenuViewContent = new MenuViewModel(statusDataObj);
                }
                return _MenuViewContent;
            }
        }

        /// <summary>
        /// 切替タブビューモデルを返します.
        /// </summary>
        public DataViewModelBase ChangeoverViewContent
        {
            get
            {
                if (_ChangeoverViewContent == null)
                {
                    _ChangeoverViewContent = new MainViewChangeoverViewModel();
                }
                return _ChangeoverViewContent;
            }
        }

        /// <summary>
        /// ユニットステータスビューモデルを返します.
        /// </summary>
        public UnitStatusViewModel UnitStatusViewContent
        {
            get
            {
                if (_UnitStatusViewContent == null)
                {
                    _UnitStatusViewContent = new UnitStatusViewModel();
                }
                return _UnitStatusViewContent;
            }
        }

        /// <summary>
        /// フローメインビューモデルを返します.
        /// </summary>
        public FlowMainViewModel FlowViewContent
        {
            // This and the other four main view model properties stay null until AttachMainViews
            // sets them.
            get;
            private set;
        }

        /// <summary>
        /// オペレーションメインビューモデルを返します.
        /// </summary>
        public OperationMainViewModel OperationViewContent
        {
            get;
            private set;
        }

        /// <summary>
        /// レベルモニタメインビューモデルを返します.
        /// </summary>
        public LevelMonitorViewModel LevelViewContent
        {
            get;
            private set;
        }

        /// <summary>
        /// コンタクトモニタメインビューモデルを返します.
        /// </summary>
        public ContactMonitorViewModel ContactViewContent
        {
            get;
            private set;
        }

        /// <summary>
        /// リモートFBSモニタメインビューモデルを返します.
        /// </summary>
        public RemoteMonitorViewModel RemoteViewContent
        {
            get;
            private set;
        }

        /// <summary>
        /// メインビューの種類を返します.
        /// </summary>
        public MainViewKind MainViewKind
        {
            // The "as" cast yields null for any other data type, and reading ViewKind would then
            // throw.
            get { return (_data as MainViewKindStatusObj).ViewKind; }
        }

        /// <summary>
        /// Exactly one of the five main views is Visible when ViewKind matches one of them. The
        /// others use Hidden, which keeps their layout space, whereas the popup and initial-setup
        /// areas use Collapsed. For example, ViewKind Operation makes OperationVisible Visible and
        /// the other four Hidden.
        /// </summary>
        public System.Windows.Visibility FlowVisible
        {
            get
            {
                if (MainViewKind == MainViewKind.Flow)
                {
                    return System.Windows.Visibility.Visible;
                }
                return System.Windows.Visibility.Hidden;
            }
        }

        public System.Windows.Visibility OperationVisible
        {
            get
            {
                if (MainViewKind == MainViewKind.Operation)
                {
                    return System.Windows.Visibility.Visible;
                }
                return System.Windows.Visibility.Hidden;
            }
        }

        public System.Windows.Visibility LevelVisible
        {
            get
            {
                if (MainViewKind == MainViewKind.LevelMonitor)
                {
                    return System.Windows.Visibility.Visible;
                }
                return System.Windows.Visibility.Hidden;
            }
        }

        public System.Windows.Visibility ContactVisible
        {
            get
            {
                if (MainViewKind == MainViewKind.ContactMonitor)
                {
                    return System.Windows.Visibility.Visible;
                }
                return System.Windows.Visibility.Hidden;
            }
        }

        public System.Windows.Visibility RemoteVisible
        {
            get
            {
                if (MainViewKind == MainViewKind.RemoteMonitor)
                {
                    return System.Windows.Visibility.Visible;
                }
                return System.Windows.Visibility.Hidden;
            }
        }

        /// <summary>
        /// ポップアップ表示用のビューモデルを返します。
        /// </summary>
        public PopupSubViewModel PopupViewModel
        {
            get
            {
                if (_PopupViewModel == null)
                {
                    _PopupViewModel = new PopupSubViewModel();
                    // The handler is attached only here, so it is added just once, when the popup
                    // view model is first created.
                    _PopupViewModel.PropertyChanged += new PropertyChangedEventHandler(PopupViewModel_PropertyChanged);
                }
                return _PopupViewModel;
            }
        }

        /// <summary>
        /// ポップアップの表示状態を返します。
        /// </summary>
        public System.Windows.Visibility PopupVisible
        {
            get
            {
                // Reading PopupVisible creates the popup view model if it does not exist yet.
                if (PopupViewModel.IsPopupOpen == true)
                {
                    return System.Windows.Visibility.Visible;
                }
                return System.Windows.Visibility.Collapsed;
            }
        }

        /// <summary>
        /// 装置未登録時の初期設定ビューモデルを返します.
        /// </summary>
        public InitialOperationViewModel InitialOpeViewModel
        {
            get
            {
                if (_InitialOpeViewModel == null)
                {
                    _InitialOpeViewModel = new InitialOperationViewModel();
                }
                return _InitialOpeViewModel;
            }
        }

        /// <summary>
        /// 装置未登録時の初期設定ビューの表示状態を設定します.
        /// </summary>
        public System.Windows.Visibility InitialOpeVisible
        {
            get
            {
                // InitialOpeVisible and MainViewVisible are complements while a document exists.
                // HasValidUnit false shows only the initial setup, and true shows only the main
                // area. If GetDocument returns null, both are Collapsed.
                var doc = M864DDocument.GetDocument();
                if (doc != null)
                {
                    if (doc.HasValidUnit == false)
                    {
                        return System.Windows.Visibility.Visible;
                    }
                }
                return System.Windows.Visibility.Collapsed;
            }
        }

        /// <summary>
        /// メインビュー領域の表示状態を設定します.
        /// </summary>
        public System.Windows.Visibility MainViewVisible
        {
            get
            {
                var doc = M864DDocument.GetDocument();
                if (doc != null)
                {
                    if (doc.HasValidUnit == true)
                    {
                        return System.Windows.Visibility.Visible;
                    }
                }
                return System.Windows.Visibility.Collapsed;
            }
        }


        /// <summary>
        /// リボンメニューエリアの操作可能状態を設定します.
        /// </summary>
        public bool IsRibbonMenuEnable => PopupVisible == System.Windows.Visibility.Visible ? false : true;


        #endregion Public property


        #region Public function

        public override void DataModel_NotifyPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            try
            {
                // The base handler runs first. Only ViewKind is handled here, and every other
                // property name is left to the base.
                base.DataModel_NotifyPropertyChanged(sender, e);

                switch (e.PropertyName)
                {
                    case "ViewKind":            // 表示種類
                        {
                            // MainViewKind and all five visibility properties are derived from
                            // ViewKind, so each must be re-raised for bindings to refresh.
                            OnPropertyChanged("MainViewKind");
                            OnPropertyChanged("FlowVisible");
                            OnPropertyChanged("OperationVisible");
                            OnPropertyChanged("LevelVisible");
                            OnPropertyChanged("ContactVisible");
                            OnPropertyChanged("RemoteVisible");
                        }
                        break;
                }
            }
            catch (Exception ex)
            {
                // Failures are logged and not rethrown, so a bad notification does not break the
                // data model that raised it.
                LoggingHelper.ErrorLog(ex);
            }
        }

        #endregion Public function


        #region Private function

        /// <summary>
        /// UnitViewSetupがセットされた際に呼ばれます。
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void Director_UnitViewSetupChanged(object sender, EventArgs e)
        {
            try
            {
                // Whether a valid unit exists may have just changed, so both area visibilities are
                // re-raised before anything else.
                OnPropertyChanged("InitialOpeVisible");
                OnPropertyChanged("MainViewVisible");

                var doc = M864DDocument.GetDocument();
                // The fader configuration command runs only when a valid unit is present, and the
                // main window is its target.
                if (doc != null && doc.HasValidUnit == true)
                {
                    //ユニットデータからフェーダー設定データプールを作成する
                    M864DCommand.ApplyFaderConfig.Execute(null, System.Windows.Application.Current.MainWindow);
                }

                // Asks WPF to re-evaluate the CanExecute state of commands, since their
                // availability can depend on the new unit setup.
                System.Windows.Input.CommandManager.InvalidateRequerySuggested();
            }
            catch (Exception ex)
            {
                LoggingHelper.ErrorLog(ex);
            }
        }

        private void PopupViewModel_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            try
            {
                switch (e.PropertyName)
                {
                    case "IsPopupOpen":     // ポップアップの開閉状態
                        {
                            // The ribbon's enabled state is derived from PopupVisible, so both are
                            // re-raised whenever the popup opens or closes.
                            OnPropertyChanged("PopupVisible");
                            OnPropertyChanged("IsRibbonMenuEnable");
                        }
                        break;
                }
            }
            catch (Exception ex)
            {
                LoggingHelper.ErrorLog(ex);
            }
        }

        private void TargetBoxManager_NotifyTargetBoxChangedEvent(object sender, NotifyTargetBoxChangedEventArgs e)
        {
            try
            {
                // Null boxes and meter boxes are skipped. For any other box, its data object is
                // looked up, and if one is found the menu takes its protection level.
                if ((e.ActiveBox != null) && (e.ActiveBox.IsMeter == false))
                {
                    IBoxDataObjBase boxObj = M864DDocument.GetDocument().Unit.GetBoxDataObj(e.ActiveBox);
                    if (boxObj != null)
                    {
                        MenuViewContent.SetTargetBoxProtectionLevel(boxObj);
                    }
                }
            }
            catch (Exception ex)
            {
                LoggingHelper.ErrorLog(ex);
            }
        }

        #endregion Private function


        #region Method

        public void PopupSubViewOpen(ISubViewModel vmSub)
        {
            // The content is set before the popup is marked open, so the popup already holds the
            // new view model when IsPopupOpen changes.
            PopupViewModel.SetItemViewModel(vmSub);
            PopupViewModel.IsPopupOpen = true;
        }

        /// <summary>
        /// 主画面をデリゲートで取得してプロパティへセットします.
        /// </summary>
        /// <param name="dlgGetMainViewModel"></param>
        public void AttachMainViews(Func<MainViewKind
                                       , IMainViewModel> dlgGetMainViewModel)
        {
            // The delegate is called once for each of the five kinds. Each result is cast with
            // "as", so a result of the wrong type leaves that property null.
            this.FlowViewContent = dlgGetMainViewModel(MainViewKind.Flow) as FlowMainViewModel;
            this.OperationViewContent = dlgGetMainViewModel(MainViewKind.Operation) as OperationMainViewModel;
            this.LevelViewContent = dlgGetMainViewModel(MainViewKind.LevelMonitor) as LevelMonitorViewModel;
            this.ContactViewContent = dlgGetMainViewModel(MainViewKind.ContactMonitor) as ContactMonitorViewModel;
            this.RemoteViewContent = dlgGetMainViewModel(MainViewKind.RemoteMonitor) as RemoteMonitorViewModel;

            // The five properties have plain auto setters, so change notification is raised here
            // by hand after all five are assigned.
            OnPropertyChanged("FlowViewContent");
            OnPropertyChanged("OperationViewContent");
            OnPropertyChanged("LevelViewContent");
            OnPropertyChanged("ContactViewContent");
            // After these notifications, the download-complete event is subscribed through
            // RemoteViewContent. If that property is null, building the handler throws, and each
            // call adds one more subscription.
            OnPropertyChanged("RemoteViewContent");

            //ダウンロードが終わったらゲージを×する処理
            TcpNetworkManager.GetInstance().NotifyDownloadDataComplete
                            += new EventHandler<EventArgs>(RemoteViewContent.onNotifyDownloadDataComplete);
        }

        #endregion Method
    }
}
