/*
 * Code-behind for the main ribbon window. It turns ribbon, menu and drag-drop actions into calls
 * on the process-wide document from M864DDocument.GetDocument(), the TcpNetworkManager instance,
 * the Network helpers and the view models held by M864DDirector. The constructor registers part of
 * the command bindings, loads application settings, hooks window, drag and network events and
 * creates the document. It then makes the director's main view model the DataContext, which
 * MainWindow_Loaded binds window size, position and state to. Document-replacing handlers follow
 * one order: QueryEditEnd, then CanClose, then Close(true), then the new action. The CanExecute
 * handlers enable commands from Connected, HasValidUnit, the editing flag and the user logon
 * level, and most handlers catch and log exceptions so a failure stays inside the event.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Media.Animation;
using System.Windows.Threading;
using System.IO;
using System.Windows.Controls.Ribbon;
using Microsoft.Win32;
using System.Configuration;

using MELDARIA.M864D.Data;
using MELDARIA.M864D.Manager;
using MELDARIA.M864D.Network;
using MELDARIA.WPFHelper;
using MELDARIA.M864D.ConfigCtrl;
using MELDARIA.M864D.SubViewCtrl;

namespace MELDARIA.M864D.MainApplication
{
    /// <summary>
    /// Interaction logic for MainWindow.xaml
    /// </summary>
    public partial class MainWindow : RibbonWindow
    {
        /// <summary>
        /// Stopped and released in MainWindow_Closing; its tick handler queues a CommandManager
        /// re-query so every CanExecute handler below is evaluated again.
        /// </summary>
        private DispatcherTimer _UpdateCommandUITimer;
        /// <summary>
        /// One-shot delay timer created in the constructor with a 3-second interval at SystemIdle
        /// priority; cmdBindNew_Executed starts it after a new unit is created, and its tick stops
        /// it again before finishing the view setup.
        /// </summary>
        private DispatcherTimer _UpdateUnitViewTimer;
        /// <summary>
        /// Holds the single modeless maintenance window while it is open; MaintenanceWindow_Closed
        /// sets it back to null so the next Maintenance click builds a fresh window.
        /// </summary>
        private Window _MaintenanceWindow;
        /// <summary>
        /// Created lazily by CreateSettingViewModel for MenuKind.Maintenance and then kept, so
        /// every maintenance window opened later in the session shares one view model and its
        /// state.
        /// </summary>
        private MaintenanceSettingViewModel _MaintenanceViewModel;

        #region  Constructer

        // constructor(1)
        public MainWindow()
        {
            // Any exception during construction is logged and then rethrown, so a window that
            // failed to build is not shown half-initialised.
            try
            {
                // InitializeComponent must run first because the handlers wired below reference
                // XAML-defined elements such as m_ccPopup.
                InitializeComponent();

                // Version info is registered with no CanExecute handler; the clipboard, clear,
                // protect and fader bindings that follow each pair an Executed handler with a
                // CanExecute handler that reads the active target box and the document state.
                CommandBindings.Add(new CommandBinding(M864DCommand.VersionInfo, cmdVersionInfo_Executed));
                CommandBinding cmdBindCut = new CommandBinding(ApplicationCommands.Cut, cmdCut_Executed, cmdCut_CanExecute);
                CommandBindings.Add(cmdBindCut);
                CommandBinding cmdBindCopy = new CommandBinding(ApplicationCommands.Copy, cmdCopy_Executed, cmdCopy_CanExecute);
                CommandBindings.Add(cmdBindCopy);
                CommandBinding cmdBindPaste = new CommandBinding(ApplicationCommands.Paste, cmdPaste_Executed, cmdPaste_CanExecute);
                CommandBindings.Add(cmdBindPaste);
                CommandBinding cmdBindClear = new CommandBinding(M864DCommand.BoxClear, cmdClear_Executed, cmdClear_CanExecute);
                CommandBindings.Add(cmdBindClear);
                CommandBinding cmdBindBoxProtect = new CommandBinding(M864DCommand.BoxProtect, cmdBoxProtect_Executed, cmdBoxProtect_CanExecute);
                CommandBindings.Add(cmdBindBoxProtect);
                CommandBinding cmdBindApplyFaderConfig = new CommandBinding(M864DCommand.ApplyFaderConfig, cmdApplyFaderConfig_Executed, cmdApplyFaderConfig_CanExecute);
                CommandBindings.Add(cmdBindApplyFaderConfig);
                // Startup file opening is a command taking the file path as its parameter;
                // cmdFileOpenAtStartup_Executed defers the actual open through the dispatcher.
                CommandBinding cmdBindFileOpenAtStartup = new CommandBinding(M864DCommand.FileOpenAtStartup, cmdFileOpenAtStartup_Executed);
                CommandBindings.Add(cmdBindFileOpenAtStartup);

                // Settings are loaded before the document is created and are written back in
                // MainWindow_Closing only after the document has closed successfully.
                M864DAppSettings.Load();

                // Loaded reads DataContext to build the geometry bindings, so it relies on the
                // DataContext assignment further down in this constructor having happened first.
                Loaded += new RoutedEventHandler(MainWindow_Loaded);
                Closing += new System.ComponentModel.CancelEventHandler(MainWindow_Closing);
                PreviewKeyDown += new KeyEventHandler(MainWindow_PreviewKeyDown);

                // Drag handling is split: DragEnter always starts with no effect, DragOver decides
                // per mouse move whether a copy is allowed, and Drop performs the open.
                DragOver += new DragEventHandler(MainWindow_DragOver);
                Drop += new DragEventHandler(MainWindow_Drop);
                DragEnter += new DragEventHandler(MainWindow_DragEnter);

                {
                    // Subscribes to the network manager's edit-port close and disconnect notices
                    // and its download-complete notice; these drive the reconnect prompt and the
                    // view refreshes further down.
                    var tcpManager = TcpNetworkManager.GetInstance();
                    tcpManager.NotifyCloseEditPort += new EventHandler<NotifyDataEditEventArgs>(tcpManager_NotifyCloseEditPort);
                    tcpManager.NotifyDisconnectEditPort += new EventHandler<NotifyDataEditEventArgs>(tcpManager_NotifyDisconnectEditPort);
                    tcpManager.NotifyDownloadDataComplete += new EventHandler<EventArgs>(tcpManager_NotifyDownloadDataComplete);

                    // LogRecieveRequested is a static event on the view model type, so a request
                    // from any maintenance view model instance reaches
                    // Maintenance_LogFileRecieveRequested.
                    MaintenanceSettingViewModel.LogRecieveRequested += new EventHandler<NotifyRealTimeLogDataRequestEventArgs>(Maintenance_LogFileRecieveRequested);
                }

                if (_UpdateUnitViewTimer == null)
                {
                    // At SystemIdle priority the tick is delivered only once the dispatcher has no
                    // other work, so the follow-up runs after the 3-second interval and after
                    // pending UI updates.
                    _UpdateUnitViewTimer = new DispatcherTimer(DispatcherPriority.SystemIdle);
                    _UpdateUnitViewTimer.Interval = new TimeSpan(0, 0, 3);                          // 3秒
                    _UpdateUnitViewTimer.Tick += new EventHandler(UpdateUnitViewTimer_Tick);
                }

                // ドキュメントの作成
                if (true)
                {
                    // The document is created first, so the director's main view model read on the
                    // next line exists and becomes the binding root for the XAML and for
                    // MainWindow_Loaded.
                    M864DDocument.CreateDocument(this);
                    DataContext = M864DDirector.Instance.MainWndViewModel;
                }
				else
				{
					// Alternative start-up path that replaces the normal document window with a
					// single control or dialog chosen in PartsTestMethod.
					PartsTestMethod();
				}

                Focus();
            }
            catch (Exception ex)
            {
                LoggingHelper.ErrorLog(ex);
                throw ex;
            }
        }
		
		// test method of WPF Controls
		private void PartsTestMethod()
		{
			// The constant picks exactly one branch; with the value 11 only the external command
			// setting dialog is built and shown modally.
			const int TESTTYPE = 11;
			switch (TESTTYPE)
			{
				case 10:
    		        // Shows an encoder control view model built around a data object constructed
    		        // as (0, true) as the whole window content.
    		        Content = new EncoderCtrl.EncoderCtrlViewModel(new EncoderCtrl.EncoderDataObj(0, true));
					break;
				case 11:
    	            ISettingViewModel vmodel = new ExternalCommandSettingViewModel();
					// Cases 11 and 20 follow the same pattern: build a setting view model, wrap it
					// in a dialog or view window, and show it.
					if (vmodel != null)
					{
    		        	SettingWindow dlg = new MELDARIA.M864D.SubViewCtrl.SettingWindow(new SettingDialogViewModel(vmodel));
						if (dlg != null)
						{
    			    	    dlg.ShowDialog();
						}
					}
					break;
				case 12:
                    // Builds an EQ point data object for the PEQ box of matrix channel 0, forces
                    // its filter kind to Thru and shows its popup menu view model as the window
                    // content.
                    EQPointDataObj dataobj = new EQPointDataObj(BoxEntity.GetBoxEntity(ChKind.Matrix, 0, BoxType.PEQ), 0);
                    dataobj.FilterKind = FILTERKIND.Thru;
                    Content = new EQCtrl.QPopupMenuViewModel(dataobj);
					break;
				case 13:
				// Cases 13 to 17 do nothing, leaving the window with its XAML content.
				case 14:
				case 15:
				case 16:
				case 17:
					break;
				case 18:
					CreateSPVManagers();
					break;
				case 19:
					// Creates the document and then opens the network setting dialog without
					// setting the DataContext.
					M864DDocument.CreateDocument(this);
					Network.Network.Setting();
					break;
				case 20:
		            ISettingViewModel vmodel20 = new MaintenanceSettingViewModel();
					if (vmodel20 != null)
					{
		        		// The maintenance view is shown modelessly and DataLog.Instance.TestMethod
		        		// is called while it is open, so output from that call can appear in the
		        		// open view.
		        		ViewWindow dlg = new ViewWindow(new ManagedViewWindowViewModel(ManagedViewKind.MaintenanceWindow, vmodel20));
						if (dlg != null)
						{
							dlg.Show();
							DataLog.Instance.TestMethod();
						}
					}
					break;
			}
		}

		private void CreateSPVManagers()
		{
			// Content is cleared before building the replacement so the old tree is detached, then
			// two empty ContentPresenters are stacked vertically in a StackPanel that becomes the
			// window content.
			Content = null;
			ContentPresenter presenter1 = new ContentPresenter();
			ContentPresenter presenter2 = new ContentPresenter();
            StackPanel stackPanel = new StackPanel();
            stackPanel.Children.Add(presenter1);
			stackPanel.Children.Add(presenter2);

			Content = stackPanel;

		}

        #endregion

        /// <summary>Event handler for Window_Loaded event.</summary>
        private void MainWindow_Loaded(object sender, RoutedEventArgs e)
        {
            try
            {
                Binding binding;

                // Each of the five bindings is TwoWay with the DataContext captured at load time
                // as its explicit Source, so resizing or moving the window writes into RectDataobj
                // and values set in the view model move the window.
                binding = new Binding("RectDataobj.Height");
                binding.Mode = BindingMode.TwoWay;
                binding.Source = this.DataContext;
                BindingOperations.SetBinding(this, MainWindow.HeightProperty, binding);

                binding = new Binding("RectDataobj.Width");
                binding.Mode = BindingMode.TwoWay;
                binding.Source = this.DataContext;
                BindingOperations.SetBinding(this, MainWindow.WidthProperty, binding);

                binding = new Binding("RectDataobj.Left");
                binding.Mode = BindingMode.TwoWay;
                binding.Source = this.DataContext;
                BindingOperations.SetBinding(this, MainWindow.LeftProperty, binding);

                binding = new Binding("RectDataobj.Top");
                binding.Mode = BindingMode.TwoWay;
                binding.Source = this.DataContext;
                BindingOperations.SetBinding(this, MainWindow.TopProperty, binding);

                // Window state comes from a separate StateDataObj path, so maximised or minimised
                // state is bound independently of the rectangle values.
                binding = new Binding("StateDataObj.WindowState");
                binding.Mode = BindingMode.TwoWay;
                binding.Source = this.DataContext;
                BindingOperations.SetBinding(this, MainWindow.WindowStateProperty, binding);

            }
            catch (Exception ex)
            {
                // A binding failure is only logged; the window keeps the size and position it got
                // from XAML.
                LoggingHelper.ErrorLog(ex);
            }
        }

        /// <summary>Event handler for Window_Closing event.</summary>
        private void MainWindow_Closing(object sender, System.ComponentModel.CancelEventArgs e)
        {
            try
            {
                // Without a document the close proceeds with no edit prompt, no document close and
                // no settings save.
                M864DDocument doc = M864DDocument.GetDocument();
                if (doc == null)
                    return;

                // A Cancel answer from the edit-end query keeps the window open by setting
                // e.Cancel.
                if (doc.QueryEditEnd() == EditEndResult.Cancel)
                {
                    e.Cancel = true;
                    return;
                }

                // EncoderCtrl 参照未解消の場合は編集中ウィンドウが開いている想定で、クローズはフォームのCloseEvent側で行われる
                if (!doc.CanClose())
                {
                    e.Cancel = true;
                    return;
                }
                // Settings are saved only after the document has closed, so a cancelled close
                // writes nothing to the settings store.
                doc.Close(true);

                M864DAppSettings.Save();

                if (_UpdateCommandUITimer != null)
                {
                    _UpdateCommandUITimer.Stop();
                    _UpdateCommandUITimer = null;
                }

                // Clearing DataContext drops the inherited binding root for the XAML elements as
                // the window goes away.
                DataContext = null;
            }
            catch (Exception ex)
            {
                // The catch does not set e.Cancel, so if closing the document throws the window
                // still closes after the error is logged.
                LoggingHelper.ErrorLog(ex);
            }
        }

        /// <summary>Event handler for Window_PreviewKeyDown event.</summary>
        private void MainWindow_PreviewKeyDown(object sender, KeyEventArgs e)
        {
            try
            {
                // m_ccPopup is an element defined in the XAML; the key filter applies only while
                // it is visible.
                if (m_ccPopup.Visibility == Visibility.Visible)
                {
                    // Uses Keyboard.IsKeyDown rather than e.Key, so any key pressed while F10 or
                    // either Alt key is held is swallowed too; for example Alt+X during an open
                    // popup is marked handled in the preview phase and reaches no child element.
                    if (Keyboard.IsKeyDown(Key.F10) || Keyboard.IsKeyDown(Key.LeftAlt) || Keyboard.IsKeyDown(Key.RightAlt))
                    {
                        e.Handled = true;
                    }
                }
            }
            catch (Exception ex)
            {
                LoggingHelper.ErrorLog(ex);
            }
        }

        /// <summary>Event handler for MainWindow_DragOver event.</summary>
        private void MainWindow_DragOver(object sender, DragEventArgs e)
        {
            try
            {
                // A copy effect is offered only for exactly one existing file while the document
                // is not connected and the network manager is idle; dragging two files, a folder,
                // or a single file while connected shows the no-drop effect.
                string filePath = IsDragSourceSingleFile(e);
                if (filePath != null
                    && !M864DDocument.GetDocument().Connected
                    && !TcpNetworkManager.GetInstance().IsWorking)
                {
                    e.Effects = DragDropEffects.Copy;
                }
                else
                {
                    e.Effects = DragDropEffects.None;
                }
                // Marking the event handled makes the Effects chosen here the final answer for
                // this drag position.
                e.Handled = true;
            }
            catch (Exception ex)
            {
                LoggingHelper.ErrorLog(ex);
            }
        }

        /// <summary>Event handler for MainWindow_Drop event.</summary>
        private void MainWindow_Drop(object sender, DragEventArgs e)
        {
            try
            {
                string filePath = IsDragSourceSingleFile(e);
                if (filePath != null
                    && !M864DDocument.GetDocument().Connected
                    && !TcpNetworkManager.GetInstance().IsWorking)
                {
                    // Opening is queued on the UI dispatcher instead of run inline, so Drop
                    // returns first and the edit prompts, wait cursor and logon dialog inside
                    // OpenFile come after the drop has finished.
                    Dispatcher.CurrentDispatcher.BeginInvoke(new Action<string>(OpenFileAsync), DispatcherPriority.Normal, filePath);
                }
            }
            catch (InvalidFileFormatException ex)
            {
                // An invalid file format is shown to the user as an information box instead of
                // only being logged.
                MessageBox.Show(this, ex.Message, Data.Properties.Resources.PRODUCT_NAME, MessageBoxButton.OK, MessageBoxImage.Information);
            }
            catch (Exception ex)
            {
                LoggingHelper.ErrorLog(ex);
            }
        }

        /// <summary>Event handler for MainWindow_DragEnter event.</summary>
        private void MainWindow_DragEnter(object sender, DragEventArgs e)
        {
            try
            {
                // Entering the window always starts with no effect; DragOver, raised repeatedly
                // afterwards, sets the real effect for each position.
                e.Effects = System.Windows.DragDropEffects.None;
                e.Handled = true;
            }
            catch (Exception ex)
            {
                LoggingHelper.ErrorLog(ex);
            }
        }

        /// <summary>Event handler for _UpdateCommandUITimer.Tick event.</summary>
        private void UpdateCommandUITimer_Tick(object sender, EventArgs e)
        {
            try
            {
                // InvalidateRequerySuggested makes WPF call every CanExecute handler again, so
                // ribbon buttons follow connection and editing changes that WPF does not see as
                // input.
                Action callback = delegate
                {
                    CommandManager.InvalidateRequerySuggested();
                };

                // Queued at SystemIdle so the re-query happens only after pending work on the
                // dispatcher.
                Dispatcher.BeginInvoke(DispatcherPriority.SystemIdle, callback);

            }
            catch (Exception ex)
            {
                LoggingHelper.ErrorLog(ex);
            }
        }

        /// <summary>Event handler for _UpdateUnitViewTimer.Tick event.</summary>
        private void UpdateUnitViewTimer_Tick(object sender, EventArgs e)
        {
            try
            {
                // Stopping first makes the timer one-shot: each Start in cmdBindNew_Executed
                // yields exactly one run of this handler instead of one every 3 seconds.
                _UpdateUnitViewTimer.Stop();

                // Closes the document's wait-for-finish dialog before the view is refreshed.
                M864DDocument.GetDocument().CloseWaitForFinishDlg();

                // InitialView の 初期化ボタンの表示をONにする
                M864DDirector.Instance.MainWndViewModel.InitialOpeViewModel.IsInitOpeBtnVisible = true;

                // The three static notifications make listeners re-read the ZM, security and
                // change-safe settings, and the director then rebuilds the unit view for the new
                // unit.
                DataStatic.NotifyZMSettingChanged();
                DataStatic.NotifySecuritySettingChanged();
                DataStatic.NotifyChangeSafeSettingChanged();

                M864DDirector.Instance.NotifyUnitViewSetupChanged();
            }
            catch (Exception ex)
            {
                LoggingHelper.ErrorLog(ex);
            }
        }

        /// <summary>
        /// Losing the edit port only triggers a command re-query, so connect, disconnect and
        /// edit-dependent buttons update; no dialog is shown.
        /// </summary>
        void tcpManager_NotifyDisconnectEditPort(object sender, NotifyDataEditEventArgs e)
        {
            try
            {
                CommandManager.InvalidateRequerySuggested();
            }
            catch (Exception ex)
            {
                LoggingHelper.ErrorLog(ex);
            }
        }

        void tcpManager_NotifyCloseEditPort(object sender, NotifyDataEditEventArgs e)
        {
            try
            {
                // The reconnect prompt is skipped only when the edit state is present and already
                // reports disconnected; a null edit state still prompts.
                bool confirm = true;

                DataEditManager dataEditState = e.DataEditState;
                if ((dataEditState != null) && dataEditState.IsDisconnected)
                {
                    confirm = false;
                }

                if (confirm)
                {
                    // The box is owned by Application.Current.MainWindow and joins the
                    // connection-closed text and the reconnect question with a CRLF, offering only
                    // Yes or No.
                    MessageBoxResult result = MessageBox.Show(
                        Application.Current.MainWindow, 
                        String.Format("{0}\r\n{1}", 
                            Data.Properties.Resources.NETWORK_MES_CONNECTIONCLOSED, 
                            Data.Properties.Resources.NETWORK_MES_RECONNECT_Q),
                        Data.Properties.Resources.PRODUCT_NAME_SHORT, 
                        MessageBoxButton.YesNo, 
                        MessageBoxImage.Warning);

                    switch (result)
                    {
                        case MessageBoxResult.Yes:
                            // Reconnecting is queued as Func<bool?> on the dispatcher so it starts
                            // after this handler and the message box have returned; the bool?
                            // result of Connect is not used here.
                            Dispatcher.CurrentDispatcher.BeginInvoke(DispatcherPriority.Normal, new Func<bool?>(Network.Network.Connect));
                            break;
                        case MessageBoxResult.No:
                            // Declining ends the document's connection, closes the status port and
                            // re-queries commands so connect becomes available again.
                            M864DDocument.GetDocument().EndConnect();
                            TcpNetworkManager.GetInstance().CloseStatusPort();

                            CommandManager.InvalidateRequerySuggested();
                            break;
                    }
                }
            }
            catch (Exception ex)
            {
                LoggingHelper.ErrorLog(ex);
            }
        }

        void tcpManager_NotifyDownloadDataComplete(object sender, EventArgs e)
        {
            try
            {
                // After a download completes the unit view is rebuilt and security listeners
                // re-read their settings, since both can change with the received data.
                M864DDirector.Instance.NotifyUnitViewSetupChanged();
                DataStatic.NotifySecuritySettingChanged();
            }
            catch (Exception ex)
            {
                LoggingHelper.ErrorLog(ex);
            }
        }

        private void Maintenance_LogFileRecieveRequested(object sender, NotifyRealTimeLogDataRequestEventArgs e)
        {
            try
            {
                // Only an IsOn request starts receiving real-time log data; a request with IsOn
                // false is ignored by this handler.
                if (e.IsOn == true)
                {
                    TcpNetworkManager manager = TcpNetworkManager.GetInstance();

                    // 実時間ログデータの受信
                    manager.BeginReceiveLogFile();
                }
            }
            catch (Exception ex)
            {
                LoggingHelper.ErrorLog(ex);
            }
        }

        /// <summary>
        /// メンテナンス画面の × ボタンが押された場合に対する処理
        /// </summary>
        private void MaintenanceWindow_Closed(object sender, EventArgs e)
        {
            try
            {
                if (this._MaintenanceWindow != null)
                {
                    // Unhooking and clearing the reference lets the next Maintenance click create
                    // a new ViewWindow while CreateSettingViewModel still hands it the cached view
                    // model.
                    this._MaintenanceWindow.Closed -= new EventHandler(MaintenanceWindow_Closed);
                    this._MaintenanceWindow = null;
                }
            }
            catch (Exception ex)
            {
                LoggingHelper.ErrorLog(ex);
            }
        }

        /// <summary>
        /// ユーザーレベルの設定と用例の認証(ダイヤログを含む)
        /// </summary>
        /// <param name="doc"></param>
        private void UserLogon(M864DDocument doc)
        {
            // ユーザーレベルのパスワード認証
            if (DataStatic.Instance.IsUserLevelOn())
            {
                // The logon dialog is shown only when user levels are switched on, and it gets the
                // stored passcode data to check against.
                LogonDialog lDlg = new LogonDialog();
                lDlg.PasscodeData = DataStatic.Instance.GetPasscodeData();

                lDlg.ShowDialog();
                // Only DialogResult true gives the High level; cancelling or closing the dialog
                // sets Low. With user levels off, UserLogonLevel is left unchanged.
                if ((lDlg.DialogResult == true))
                {
                    DataDynamic.UserLogonLevel = ProtectionLevel.High;
                }
                else
                {
                    DataDynamic.UserLogonLevel = ProtectionLevel.Low;
                }

                // Listeners re-read security settings so protection-dependent controls follow the
                // new logon level.
                DataStatic.NotifySecuritySettingChanged();
            }
        }

        private void OpenFileAsync(string sFilePath)
        {
            try
            {
                // Dispatcher entry point for deferred opens from drag-drop and startup; exceptions
                // from OpenFile are logged here because nothing else is on the stack to catch
                // them.
                OpenFile(sFilePath);
            }
            catch (Exception ex)
            {
                LoggingHelper.ErrorLog(ex);
            }
        }

        private void OpenFile(string sFilePath)
        {
            // Shared by the Open command, drag-drop and startup; the sequence is edit-end query,
            // close check, close, load, logon, then optional auto-connect.
            M864DDocument doc = M864DDocument.GetDocument();

            // The wait cursor covers closing and loading only; it is restored when the using block
            // ends, before the logon dialog appears.
            using (new ChangeCursor(Cursors.Wait))
            {
                // 編集中の場合
                if (doc.QueryEditEnd() == EditEndResult.Cancel)
                    return;

                // EncoderCtrl 参照未解消の場合は編集中ウィンドウが開いている想定で、クローズはフォームのCloseEvent側で行われる
                if (!doc.CanClose())
                    return;

                // The current document is closed before loading, so if OpenFile fails the window
                // is left with a closed document and no unit.
                doc.Close(true);

                // ファイルが開けない場合MsgBoxは出力しているので、ここでは何もしない
                if (!doc.OpenFile(sFilePath))
                    return;
            }
            // ユーザーレベルの確認
            UserLogon(doc);

            // 自動でユニットと接続
            if (doc.AutoConnect == true)
            {
                // Auto-connect runs only after the logon level is set, and only when the loaded
                // file has AutoConnect true; its bool? result is not checked here.
                Network.Network.Connect();
            }
        }

        private string IsDragSourceSingleFile(System.Windows.DragEventArgs e)
        {
            // Reads the file-drop list with conversion allowed and returns the path only when
            // exactly one entry exists as a file; File.Exists is false for directories, so
            // dropping a single folder returns null.
            if (e.Data.GetDataPresent(DataFormats.FileDrop, true))
            {
                string[] fileNames = e.Data.GetData(DataFormats.FileDrop, true) as string[];
                if (fileNames.Length == 1 && File.Exists(fileNames[0]))
                {
                    return fileNames[0];
                }
            }

            return null;
        }

        void SaveErrorLog()
        {
            // ユニット接続中にはLogの退避はしない
            M864DDocument doc = M864DDocument.GetDocument();
            // Log files are saved only while no unit is connected; cancelling the folder browser
            // does nothing, and a chosen folder is passed to LoggingHelper.SaveLog.
            if (!doc.Connected)
            {
                // A Windows Forms folder browser is used because WPF itself has no folder picker.
                System.Windows.Forms.FolderBrowserDialog dlg = new System.Windows.Forms.FolderBrowserDialog();
                dlg.Description = "Save Log-File";

                if (dlg.ShowDialog() == System.Windows.Forms.DialogResult.OK)
                {
                    LoggingHelper.SaveLog(dlg.SelectedPath);
                }
            }
        }

        /// <summary>Ends Connect asynchronously.</summary>
        private void EndConnectAsync(bool withoutConfirm)
        {
            try
            {
                // ステータスポートを閉じる前にこの処理を行わないとステータス情報の受信時にエラーが起こる。
                // EndConnectの中でステータス情報を受信する際にチェックする処理に導通確認を追加したので
                // ポートを閉じた後での処理でも問題ない
                M864DDocument.GetDocument().EndConnect();

                // Handed to PrepareToPendingEndConnect as the callback for a deferred disconnect;
                // the edit port is closed before the status port, after the document has ended its
                // connection.
                TcpNetworkManager.GetInstance().CloseEditPort();
                TcpNetworkManager.GetInstance().CloseStatusPort();
            }
            catch (Exception ex)
            {
                LoggingHelper.ErrorLog(ex);
            }
        }

        /// <summary>New Command Event handler.</summary>
        private void cmdBindNew_Executed(object sender, ExecutedRoutedEventArgs e)
        {
            try
            {
                M864DDocument doc = M864DDocument.GetDocument();
                // Any answer except Cancel continues; CanClose false marks the command handled and
                // skips both the close and the new unit.
                if (doc.QueryEditEnd() != EditEndResult.Cancel)
                {
                    if (doc.CanClose())
                    {
                        doc.Close(true);

                        // The director is notified and the init button is hidden before the unit
                        // is built; the delayed timer tick shows the button again.
                        doc.New();
                        M864DDirector.Instance.NotifyUnitViewSetupChanged();
                        M864DDirector.Instance.MainWndViewModel.InitialOpeViewModel.IsInitOpeBtnVisible = false;

                        Focus();        // メインウィンドウからフォーカスが外れるとRibbonが効かなくなるので対応

                        // The wait cursor is shown only while CreateUnit runs and is restored even
                        // if it throws.
                        using (new ChangeCursor(Cursors.Wait))
                        {
                            // ユニットの新規作成
                            doc.CreateUnit(UnitCreatePurpose.New);
                        }

                        // Starts the 3-second one-shot timer whose tick closes the wait dialog,
                        // shows the init button and refreshes settings listeners and the unit
                        // view.
                        _UpdateUnitViewTimer.Start();
                    }
                    else
                    {
                        e.Handled = true;       // Closeに失敗した場合、Close()を呼ばないように速攻で処理を抜ける
                    }
                }

                Focus();        // メインウィンドウからフォーカスが外れるとRibbonが効かなくなるので対応    
            }
            catch (Exception ex)
            {
                // CreateUnit で行っていたので、ここにも例外のハンドリング
                LoggingHelper.ErrorLog(ex);
            }
        }
        /// <summary>New Command CanExecute event handler.</summary>
        private void cmdBindNew_CanExecute(object sender, CanExecuteRoutedEventArgs e)
        {
            try
            {
                e.CanExecute = true;

                M864DDocument doc = M864DDocument.GetDocument();
                // New is disabled while connected or while a parameter edit is in progress; both
                // are re-checked on every command re-query.
                if (doc.Connected || DataParam.Instance.IsEditing)
                {
                    e.CanExecute = false;
                }

            }
            catch (Exception ex)
            {
                LoggingHelper.ErrorLog(ex);
            }
        }

        /// <summary>Open Command Event handler.</summary>
        private void cmdBindOpen_Executed(object sender, ExecutedRoutedEventArgs e)
        {
            try
            {
                M864DDocument doc = M864DDocument.GetDocument();

                if (doc.QueryEditEnd() != EditEndResult.Cancel)
                {
                    // A null path means the file dialog was cancelled, in which case nothing is
                    // opened; OpenFile runs its own edit-end and close checks before loading.
                    string filePath = doc.FileOpenWithDialog();
					if ((filePath != null))
					{
                        OpenFile(filePath);					
					}
				}

                Focus();        // メインウィンドウからフォーカスが外れるとRibbonが効かなくなるので対応
            }
            catch (InvalidFileFormatException ex)
            {
                // A bad file format is reported to the user; any other exception is only logged.
                MessageBox.Show(this, ex.Message, "M-864D", MessageBoxButton.OK, MessageBoxImage.Information);
            }
            catch (Exception ex)
            {
                LoggingHelper.ErrorLog(ex);
            }
        }


        /// <summary>Open Command CanExecute event handler.</summary>
        private void cmdBindOpen_CanExecute(object sender, CanExecuteRoutedEventArgs e)
        {
            try
            {
                e.CanExecute = true;

                M864DDocument doc = M864DDocument.GetDocument();
                if (doc.Connected)
                {
                    e.CanExecute = false;
                }

            }
            catch (Exception ex)
            {
                LoggingHelper.ErrorLog(ex);
            }
        }

        /// <summary>Save Command Event handler.</summary>
        private void cmdBindSave_Executed(object sender, ExecutedRoutedEventArgs e)
        {
            try
            {
                M864DDocument.GetDocument().FileSave();
                Focus();        // メインウィンドウからフォーカスが外れるとRibbonが効かなくなるので対応
            }
            catch (Exception ex)
            {
                LoggingHelper.ErrorLog(ex);
            }
        }

        /// <summary>Save Command CanExecute event handler.</summary>
        private void cmdBindSave_CanExecute(object sender, CanExecuteRoutedEventArgs e)
        {
            try
            {
                M864DDocument doc = M864DDocument.GetDocument();
                // Save and Save As both need a unit in the document; with no valid unit there is
                // nothing to write.
                if (!doc.HasValidUnit)
                {
                    e.CanExecute = false;
                    return;
                }

                e.CanExecute = true;

            }
            catch (Exception ex)
            {
                LoggingHelper.ErrorLog(ex);
            }
        }

        /// <summary>Save As.. Command Event handler.</summary>
        private void cmdBindSaveAs_Executed(object sender, ExecutedRoutedEventArgs e)
        {
            try
            {
                M864DDocument.GetDocument().FileSaveWithDialog();
                Focus();        // メインウィンドウからフォーカスが外れるとRibbonが効かなくなるので対応
            }
            catch (Exception ex)
            {
                LoggingHelper.ErrorLog(ex);
            }
        }

        /// <summary>Save As.. Command CanExecute event handler.</summary>
        private void cmdBindSaveAs_CanExecute(object sender, CanExecuteRoutedEventArgs e)
        {
            try
            {
                M864DDocument doc = M864DDocument.GetDocument();
                if (!doc.HasValidUnit)
                {
                    e.CanExecute = false;
                    return;
                }

                e.CanExecute = true;

            }
            catch (Exception ex)
            {
                LoggingHelper.ErrorLog(ex);
            }
        }

        /// <summary>Close Command Event handler.</summary>
        private void cmdBindClose_Executed(object sender, ExecutedRoutedEventArgs e)
        {
            try
            {
                M864DDocument doc = M864DDocument.GetDocument();

                // 編集中の場合
                if (doc.QueryEditEnd() == EditEndResult.Cancel)
                    return;

                // EncoderCtrl 参照未解消の場合は編集中ウィンドウが開いている想定で、クローズはフォームのCloseEvent側で行われる
                if (!doc.CanClose())
                    return;

                // After closing, the unit view is rebuilt so it shows the empty document.
                doc.Close(true);

                // ユニットビューの変更
                M864DDirector.Instance.NotifyUnitViewSetupChanged();
            }
            catch (Exception ex)
            {
                LoggingHelper.ErrorLog(ex);
            }
        }

        /// <summary>Close Command CanExecute event handler.</summary>
        private void cmdBindClose_CanExecute(object sender, CanExecuteRoutedEventArgs e)
        {
            try
            {
                e.CanExecute = true;

                M864DDocument doc = M864DDocument.GetDocument();
                // Close is disabled while connected, so a live unit cannot be dropped from the
                // document, and when there is no unit to close.
                if (doc.Connected || !doc.HasValidUnit)
                {
                    e.CanExecute = false;
                }
            }
            catch (Exception ex)
            {
                LoggingHelper.ErrorLog(ex);
            }
        }

        /// <summary>VersionInfo Command Event handler.</summary>
        private void cmdVersionInfo_Executed(object sender, ExecutedRoutedEventArgs e)
        {
            try
            {
                M864DDocument doc = M864DDocument.GetDocument();

                // The dialog gets SaveErrorLog as a callback together with the current connection
                // and unit flags, which it can use to decide what to offer.
                VersionDlg vDlg = new VersionDlg(new Action(SaveErrorLog), doc.Connected, doc.HasValidUnit);
                vDlg.ShowDialog();
            }
            catch (Exception ex)
            {
                LoggingHelper.ErrorLog(ex);
            }
        }

        /// <summary>Exit Command Event handler.</summary>
        private void cmdBindExit_Executed(object sender, ExecutedRoutedEventArgs e)
        {
            try
            {
                M864DDocument doc = M864DDocument.GetDocument();

                // 編集中の場合
                if (doc.QueryEditEnd() == EditEndResult.Cancel)
                    return;

                // EncoderCtrl 参照未解消の場合は編集中ウィンドウが開いている想定で、クローズはフォームのCloseEvent側で行われる
                if (!doc.CanClose())
                    return;

                // Window.Close raises Closing, so MainWindow_Closing runs the edit-end and
                // CanClose checks again before the document is actually closed and settings are
                // saved.
                this.Close();
            }
            catch (Exception ex)
            {
                LoggingHelper.ErrorLog(ex);
            }
        }

        /// <summary>Exit Command CanExecute event handler.</summary>
        private void cmdBindExit_CanExecute(object sender, CanExecuteRoutedEventArgs e)
        {
            e.CanExecute = true;
        }

        /// <summary>Cut Command Event handler.</summary>
        private void cmdCut_Executed(object sender, ExecutedRoutedEventArgs e)
        {
            //一旦切り取りボタン機能無効にしておく
        }

        /// <summary>Cut Command CanExecute event handler.</summary>
        private void cmdCut_CanExecute(object sender, CanExecuteRoutedEventArgs e)
        {
            // Cut is always disabled, so its Executed handler is never reached through the command
            // system.
            e.CanExecute = false;
        }

        /// <summary>cmdCopy Command Event handler.</summary>
        private void cmdCopy_Executed(object sender, ExecutedRoutedEventArgs e)
        {
            try
            {
                // Copy acts on the active target box and puts the box's data object on the
                // clipboard under a format name derived from the box type, so only a box of the
                // same type finds it on paste.
                BoxEntity boxEnt = TargetBoxManager.Instance.ActiveTargetBox;
                ICopyPasteData dataobj = M864DDocument.GetDocument().Unit.GetBoxDataObj(boxEnt) as ICopyPasteData;
                if (dataobj != null)
                {
                    string format = DataConst.GetBoxDataFormats(boxEnt.BoxType);
                    Clipboard.SetData(format, dataobj);
                    System.Console.WriteLine(boxEnt.BoxType.ToString() + " CopyToClipboard");
                }
            }
            catch (Exception ex)
            {
                LoggingHelper.ErrorLog(ex);
            }
        }

        /// <summary>cmdCopy Command CanExecute event handler.</summary>
        private void cmdCopy_CanExecute(object sender, CanExecuteRoutedEventArgs e)
        {
            try
            {
                M864DDocument doc = M864DDocument.GetDocument();
                if (doc.HasValidUnit)
                {
                    BoxEntity boxEnt = TargetBoxManager.Instance.ActiveTargetBox;
                    // Matrix boxes other than ChKind.Matrix are excluded by IsEnableCopyPasteBox,
                    // and a box whose data object is not ICopyPasteData also leaves Copy disabled.
                    if (IsEnableCopyPasteBox(boxEnt))
                    {
                        ICopyPasteData dataobj = doc.Unit.GetBoxDataObj(boxEnt) as ICopyPasteData;
                        if (dataobj != null)                                // データが有の箱の場合
                        {
                            e.CanExecute = true;
                            return;
                        }
                    }
                }

                e.CanExecute = false;

            }
            catch (Exception ex)
            {
                LoggingHelper.ErrorLog(ex);
            }
        }

        /// <summary>Paste Command Event handler.</summary>
        private void cmdPaste_Executed(object sender, ExecutedRoutedEventArgs e)
        {
            try
            {
                BoxEntity boxEnt = TargetBoxManager.Instance.ActiveTargetBox;
                ICopyPasteData uniBox = M864DDocument.GetDocument().Unit.GetBoxDataObj(boxEnt) as ICopyPasteData;
                if (uniBox != null)
                {
                    // Pasting passes five checks in order: target box data exists, clipboard data
                    // exists, the box accepts it, the box-type format is present, and the
                    // retrieved object is not null; any failure is silently ignored.
                    IDataObject dataobj = Clipboard.GetDataObject();
                    if (dataobj != null && uniBox.IsEnablePaste(dataobj))
                    {
                        string format = DataConst.GetBoxDataFormats(boxEnt.BoxType);
                        if (dataobj.GetDataPresent(format))
                        {
                            object o = dataobj.GetData(format);
                            if (o != null)
                            {
                                uniBox.PasteData(o);
                                System.Console.WriteLine(boxEnt.BoxType.ToString() + " Paste");
                            }
                        }
                    }
                }

            }
            catch (Exception ex)
            {
                LoggingHelper.ErrorLog(ex);
            }
        }

        /// <summary>Paste Command CanExecute event handler.</summary>
        private void cmdPaste_CanExecute(object sender, CanExecuteRoutedEventArgs e)
        {
            try
            {
                M864DDocument doc = M864DDocument.GetDocument();
                if (doc.HasValidUnit)
                {
                    BoxEntity boxEnt = TargetBoxManager.Instance.ActiveTargetBox;
                    if (IsEnableCopyPasteBox(boxEnt))
                    {
                        ICopyPasteData uniBox = doc.Unit.GetBoxDataObj(boxEnt) as ICopyPasteData;
                        if (uniBox != null)
                        {
                            IDataObject dataobj = Clipboard.GetDataObject();
                            // On the other paths e.CanExecute is never assigned and stays at its
                            // default of false; only a valid unit and a copyable box with data
                            // reach the clipboard check.
                            e.CanExecute = uniBox.IsEnablePaste(dataobj);
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                LoggingHelper.ErrorLog(ex);
            }
        }

        /// <summary>Clear Command Event handler.</summary>
        private void cmdClear_Executed(object sender, ExecutedRoutedEventArgs e)
        {
            try
            {
                BoxEntity boxEnt = TargetBoxManager.Instance.ActiveTargetBox;
                ICopyPasteData copyPasteBox = M864DDocument.GetDocument().Unit.GetBoxDataObj(boxEnt) as ICopyPasteData;
                if (copyPasteBox != null)
                {
                    // マトリックスの場合はグループごとにクリアをかける
                    if (boxEnt.BoxType == BoxType.MATRIX && boxEnt.ChKind != ChKind.Matrix)
                    {
                        MatrixDataObj dataobj = copyPasteBox as MatrixDataObj;
                        if (dataobj != null)
                        {
                            foreach(IMatrixChDataObj boxobj in dataobj.MatrixChDataObjList)
                            {
                                IBoxDataObjBase basebox = (IBoxDataObjBase)boxobj;
                                if (basebox.BoxEntity.IsSameBoxParam(boxEnt))
                                {
                                    IMatrixChDataObj clearchbox = basebox as IMatrixChDataObj;
                                    if (clearchbox != null)
                                    {
                                        clearchbox.ClearData();
                                    }
                                }
                            }
                        }
                    }
                    else
                    {
                        copyPasteBox.ClearData();
                    }
                }

            }
            catch (Exception ex)
            {
                LoggingHelper.ErrorLog(ex);
            }
        }

        /// <summary>Clear Command CanExecute event handler.</summary>
        private void cmdClear_CanExecute(object sender, CanExecuteRoutedEventArgs e)
        {
            try
            {
                M864DDocument doc = M864DDocument.GetDocument();
                if (doc.HasValidUnit)
                {
                    BoxEntity boxEnt = TargetBoxManager.Instance.ActiveTargetBox;

                    ICopyPasteData copyPasteBox = doc.Unit.GetBoxDataObj(boxEnt) as ICopyPasteData;
                    if (copyPasteBox != null)                                           // ボックスデータが存在する場合
                    {
                        // Clear is disabled for protected boxes; with no unit or no box data,
                        // CanExecute stays at its default false.
                        e.CanExecute = !copyPasteBox.IsProtected;                       // プロテクトされている場合はクリアできない
                    }
                }

            }
            catch (Exception ex)
            {
                LoggingHelper.ErrorLog(ex);
            }
        }

        /// <summary>Box Protection Change Command Event handler.</summary>
        private void cmdBoxProtect_Executed(object sender, ExecutedRoutedEventArgs e)
        {
            try
            {
                // e.Parameter must be a boxed ProtectionLevel; a missing or other-typed parameter
                // throws, and the exception is logged without changing anything.
                if (IsEnableChangeBoxProtectionLevel((ProtectionLevel)e.Parameter))
                {
                    BoxEntity boxEnt = TargetBoxManager.Instance.ActiveTargetBox;
                    ICopyPasteData dataobj = M864DDocument.GetDocument().Unit.GetBoxDataObj(boxEnt) as ICopyPasteData;
                    if (dataobj != null)
                    {
                        dataobj.ProtectionLevel = (ProtectionLevel)e.Parameter;
                    }
                }

            }
            catch (Exception ex)
            {
                LoggingHelper.ErrorLog(ex);
            }
        }

        /// <summary>Box Protection Change Command CanExecute event handler.</summary>
        private void cmdBoxProtect_CanExecute(object sender, CanExecuteRoutedEventArgs e)
        {
            try
            {
                // The same rule check used by Executed, so the button state and the action agree.
                e.CanExecute = IsEnableChangeBoxProtectionLevel((ProtectionLevel)e.Parameter);
            }
            catch (Exception ex)
            {
                LoggingHelper.ErrorLog(ex);
            }
        }

        private bool IsEnableChangeBoxProtectionLevel(ProtectionLevel nParameter)
        {
            M864DDocument doc = M864DDocument.GetDocument();
            if (doc.HasValidUnit)
            {
                BoxEntity boxEnt = TargetBoxManager.Instance.ActiveTargetBox;
                ICopyPasteData dataobj = doc.Unit.GetBoxDataObj(boxEnt) as ICopyPasteData;

                if (dataobj != null)                    // ボックスデータの存在確認
                {
                    // High logon level may set any level; Low may only choose a level below High
                    // on a box that is itself below High, so a Low user cannot change a box at
                    // High. Any other logon level returns false.
                    switch (DataDynamic.UserLogonLevel) // ユーザーレベル
                    {
                        case ProtectionLevel.High:    // マスターレべーは常にどのセキュリティレベルでも変更できる
                            return true;

                        case ProtectionLevel.Low:      // ユーザーレベルはUser, Normalの選択権をもつ
                            // Compares by integer value, so the rule depends on
                            // ProtectionLevel.High having a larger value than the levels a Low
                            // user may pick.
                            bool enableUser = ((int)nParameter < (int)ProtectionLevel.High) && ((int)dataobj.ProtectionLevel < (int)ProtectionLevel.High);
                            if (enableUser)
                            {
                                return true;
                            }
                            break;
                    }
                }
            }

            return false;
        }

        private bool IsEnableCopyPasteBox(BoxEntity entBox)
        {
            // マトリックスのマスターチャンネルはコピペ不可   2012.4.25
            if (entBox.BoxType == BoxType.MATRIX)
            {
                // For MATRIX boxes only the ChKind.Matrix channel kind allows copy and paste;
                // every non-matrix box allows it.
                if (entBox.ChKind == ChKind.Matrix)
                    return true;
                else
                    return false;
            }

            return true;
        }

        #region -- Connect Command --

        /// <summary>接続開始処理</summary>
        private void cmdBindConnect_Executed(object sender, ExecutedRoutedEventArgs e)
        {
            try
            {
                // A null result from Connect is the only case that runs the user logon; true and
                // false both skip it, per the comment on the check below.
                bool? okConn = Network.Network.Connect();

                // The unit view is rebuilt whatever the outcome, since connecting can replace or
                // update the unit data.
                M864DDirector.Instance.NotifyUnitViewSetupChanged();

                M864DDocument doc = M864DDocument.GetDocument();
                if (okConn == null)     // okConn == null:メモリ不一致　okConn == false:ユニット有効チェックのエラー終了
                {
                    UserLogon(doc);
                }

                // EndLoadでスナップレベルをユニットに設定しているので
                doc.FinishingFileLoad();
            }
            catch (Exception ex)
            {
                LoggingHelper.ErrorLog(ex);
            }
        }

        /// <summary>Connect Command CanExecute event handler.</summary>
        private void cmdBindConnect_CanExecute(object sender, CanExecuteRoutedEventArgs e)
        {
            try
            {
                M864DDocument doc = M864DDocument.GetDocument();
                e.CanExecute = false;

                // Connect needs a document that is not connected, is ready for a new connection
                // and holds a valid unit.
                if (!doc.Connected && doc.NewConnectionReady && doc.HasValidUnit)
                {
                    e.CanExecute = true;
                }
            }
            catch (Exception ex)
            {
                LoggingHelper.ErrorLog(ex);
            }
        }


        /// <summary>切断開始処理</summary>
        private void cmdBindDisconnect_Executed(object sender, ExecutedRoutedEventArgs e)
        {
			try
			{
				M864DDocument doc = M864DDocument.GetDocument();
				// Store and Trash (the edit is being stored or discarded on the unit) start the
				// pending disconnect without waiting for the edit to finish. Nocare disconnects at
				// once. Any other result, for example a user cancel, leaves the connection as it is.
				switch (doc.QueryEditEnd())
				{
				    case EditEndResult.Store:
				    case EditEndResult.Trash:
						// 編集終了を待たずに切断処理に入る
						doc.PrepareToPendingEndConnect(EndConnectAsync, false);
						break;
					case EditEndResult.Nocare:
                        // Same steps as EndConnectAsync, but run at once instead of through the
                        // pending-disconnect callback.
                        doc.EndConnect();

				        TcpNetworkManager.GetInstance().CloseEditPort();
				        TcpNetworkManager.GetInstance().CloseStatusPort();
	                    break;
				}
			}
            catch (Exception ex)
            {
                LoggingHelper.ErrorLog(ex);
            }
		}

		/// <summary>Disconnect Command CanExecute event handler.</summary>
		private void cmdBindDisconnect_CanExecute(object sender, CanExecuteRoutedEventArgs e)
		{
            try
			{
				M864DDocument doc = M864DDocument.GetDocument();

				// Disconnect is enabled exactly while the document is connected.
				if (doc.Connected)
				{
					e.CanExecute = true;
				}
				else
				{
					e.CanExecute = false;
				}
			}
			catch (Exception ex)
			{
				LoggingHelper.ErrorLog(ex);
			}
		}

		#endregion

        #region -- Network Setting, Auto Connect, Sync Rx Command --

        /// <summary>Setting Command Event handler.</summary>
        private void cmdNetworkSetting_Executed(object sender, ExecutedRoutedEventArgs e)
        {
            try
            {
                // Opens the network setting dialog through the Network helper; the CanExecute
                // handler below keeps this to an unconnected document with a unit.
                Network.Network.Setting();
            }
            catch (Exception ex)
            {
                LoggingHelper.ErrorLog(ex);
            }
        }

        /// <summary>Settings Command CanExecute event handler.</summary>
        private void cmdNetworkSetting_CanExecute(object sender, CanExecuteRoutedEventArgs e)
        {
            try
            {
                M864DDocument doc = M864DDocument.GetDocument();
                if (doc.HasValidUnit && !doc.Connected)
                {
                    e.CanExecute = true;
                }
                else
                {
                    e.CanExecute = false;
                }

            }
            catch (Exception ex)
            {
                LoggingHelper.ErrorLog(ex);
            }
        }

        /// <summary>cmdAutoConnect Command Event handler.</summary>
        private void cmdAutoConnect_Executed(object sender, ExecutedRoutedEventArgs e)
        {
            try
            {
                M864DDocument doc = M864DDocument.GetDocument();
                // Toggles the file's auto-connect flag, which OpenFile reads after a later load to
                // decide whether to connect.
                if (doc.AutoConnect)
				{
					doc.AutoConnect = false;
				}
				else 
				{
					doc.AutoConnect = true;
				}
                
				// Marking the document modified makes the toggled flag count as an unsaved change.
				doc.IsModified = true;
            }
            catch (Exception ex)
            {
                LoggingHelper.ErrorLog(ex);
            }
        }

        /// <summary>cmdAutoConnect Command CanExecute event handler.</summary>
        private void cmdAutoConnectx_CanExecute(object sender, CanExecuteRoutedEventArgs e)
        {
            try
            {
                M864DDocument doc = M864DDocument.GetDocument();
                if (!doc.Connected && doc.HasValidUnit)
                {
                    e.CanExecute = true;
                }
                else
                {
                    e.CanExecute = false;
                }

            }
            catch (Exception ex)
            {
                LoggingHelper.ErrorLog(ex);
            }
        }

        /// <summary>Bulk RX Command Event handler.</summary>
        private void cmdBulkRx_Executed(object sender, ExecutedRoutedEventArgs e)
        {
            try
            {
                // On success the view is rebuilt and the passcode check runs; on failure any unit
                // is closed, per the comment on that path, before the view is rebuilt.
                bool okReceived = Network.Network.BulkReceive();
                M864DDocument doc = M864DDocument.GetDocument();
				if (okReceived)
                {
				    M864DDirector.Instance.NotifyUnitViewSetupChanged();
                    UserLogon(doc);			// 接続できた場合のみパスコードの確認を行う
				}
                else
				{
					if (doc.Unit != null)
					{
						doc.Close(true);               // 接続時のメモリ不一致の場合に前の構成を残さない
					}

					M864DDirector.Instance.NotifyUnitViewSetupChanged();
				}

                // EndLoadでスナップレベルをユニットに設定しているので
                doc.FinishingFileLoad();
            }
            catch (Exception ex)
            {
                LoggingHelper.ErrorLog(ex);
            }
        }

        /// <summary>Bulk RX Command CanExecute event handler.</summary>
        private void cmdBulkRx_CanExecute(object sender, CanExecuteRoutedEventArgs e)
        {
            try
            {
                M864DDocument doc = M864DDocument.GetDocument();
                // Bulk receive is offered only for an empty, unconnected document, since the
                // receive builds the unit from the device data.
                if (!doc.HasValidUnit && !doc.Connected)
                {
                    e.CanExecute = true;
                }
                else
                {
                    e.CanExecute = false;
                }

            }
            catch (Exception ex)
            {
                LoggingHelper.ErrorLog(ex);
            }
        }

        #endregion

        #region -- Preset Command --

        /// <summary>PresetPanel Open/Close Command Event handler.</summary>
        private void cmdBindPresetPanelOpenClose_Executed(object sender, ExecutedRoutedEventArgs e)
        {
            try
            {
                // ユニット状態表示のプリセットパネル（ポップアップ）を開閉する
                var memoryViewModel = M864DDirector.Instance.MainWndViewModel.UnitStatusViewContent.MemoryViewModel;
                // Flips the popup state on the memory view model of the unit status view, so the
                // same command both opens and closes the preset panel.
                memoryViewModel.IsPopupOpen = !memoryViewModel.IsPopupOpen;
            }
            catch (Exception ex)
            {
                LoggingHelper.ErrorLog(ex);
            }
        }

        /// <summary>PresetPanel Open/Close Command CanExecute event handler.</summary>
        private void cmdBindPresetPanelOpenClose_CanExecute(object sender, CanExecuteRoutedEventArgs e)
        {
            try
            {
                M864DDocument doc = M864DDocument.GetDocument();

                e.CanExecute = false;
                // The preset panel needs a valid unit; otherwise CanExecute stays false.
                if (doc.HasValidUnit)
                {
                    e.CanExecute = true;
                }
            }
            catch (Exception ex)
            {
                LoggingHelper.ErrorLog(ex);
            }
        }

        /// <summary>プリセット変更Event handler.</summary>
        private void cmdBindPresetChange_Executed(object sender, ExecutedRoutedEventArgs e)
        {
            try
            {
                // The parameter is the target memory number; Convert.ToInt32 turns a null
                // parameter into 0. The editing flag is passed so the document knows whether
                // unsaved edits exist.
                M864DDocument.GetDocument().ChangeMemory(Convert.ToInt32(e.Parameter), 
                    DataParam.Instance.IsEditing,
                    false,
                    true);
            }
            catch (Exception ex)
            {
                LoggingHelper.ErrorLog(ex);
            }
        }

        /// <summary>プリセット変更CanExecute event handler.</summary>
        private void cmdBindPresetChange_CanExecute(object sender, CanExecuteRoutedEventArgs e)
        {
            try
            {
                bool bCanExecute = true;
                M864DDocument doc = M864DDocument.GetDocument();
                // Disabled only when the target equals the current memory and nothing is being
                // edited; for example current 3, parameter 3 and not editing gives false, while
                // the same with an edit in progress stays enabled.
                if ((e.Parameter != null) 
                    && (DataStatic.CurrentMemoryNo == Convert.ToInt32(e.Parameter))
                    && !DataParam.Instance.IsEditing)
                {
                    bCanExecute = false;
                }

                e.CanExecute = bCanExecute;
            }
            catch (Exception ex)
            {
                LoggingHelper.ErrorLog(ex);
            }
        }

        /// <summary>プリセットStore Command Event handler.</summary>
        private void cmdBindPresetStore_Executed(object sender, ExecutedRoutedEventArgs e)
        {
            try
            {
                bool bDataWrite = DataParam.Instance.IsEditing;
                int dstMemoryNo = Convert.ToInt32(e.Parameter);
                // Parameter 0 stores into the current memory without a data write; a different
                // memory always writes; the current memory writes only while editing. With current
                // 2: 0 gives (2, false), 5 gives (5, true), 2 while editing gives (2, true).
                if (dstMemoryNo == 0)
                {
                    dstMemoryNo = DataStatic.CurrentMemoryNo;
                    bDataWrite = false;
                }
                else if (dstMemoryNo != DataStatic.CurrentMemoryNo)
                {
                    bDataWrite = true;
                }

                // The chosen memory number and write flag are handed to the document in a single
                // StoreToMemory call.
                M864DDocument.GetDocument().StoreToMemory(
                    dstMemoryNo,
                    bDataWrite
                    );

            }
            catch (Exception ex)
            {
                LoggingHelper.ErrorLog(ex);
            }
        }

        /// <summary>プリセットStore CanExecute event handler.</summary>
        private void cmdBindPresetStore_CanExecute(object sender, CanExecuteRoutedEventArgs e)
        {
            try
            {
                bool bCanExecute = true;
                M864DDocument doc = M864DDocument.GetDocument();

                // ユニットが存在しない
                if (!doc.HasValidUnit)
                {
                    bCanExecute = false;
                }
                else
                {
                    // パラメータが指定されている
                    if (e.Parameter != null)
                    {
                        // 現在の番号と一致するプリセットメモリ番号、 ただしCurrentと同じ値の場合は通常の書き込みに変わるので許可
                        if ((DataStatic.CurrentMemoryNo == Convert.ToInt32(e.Parameter)
                            || Convert.ToInt32(e.Parameter) == 0))
                        {
                            // 操作が編集モードの場合は上書き書き込みにロジックが変わるので許可
                            if (!DataParam.Instance.IsEditing)
                            {
                                // Storing to the current memory, or to 0 which means current, is
                                // blocked unless an edit is in progress, since without one there
                                // is nothing new to write.
                                bCanExecute = false;
                            }
                        }
                    }
                }

                // 管理者以上の設定が存在し、現在のを超過している場合は管理者以上はメモリ上書き不可　2012.7.18
                if (DataStatic.Instance.IsUserLevelOn() &&
                    ((int)DataStatic.Instance.GetSecurityLevel(SecurityTarget.Store)) > (int)DataDynamic.UserLogonLevel)
                {
                    // This security check runs after the checks above and can override them: with
                    // user levels on and a Store level of High, a Low logon disables storing even
                    // when an edit is pending.
                    bCanExecute = false;
                }

                e.CanExecute = bCanExecute;
            }
            catch (Exception ex)
            {
                LoggingHelper.ErrorLog(ex);
            }
        }

        /// <summary>プリセットTrash Command Event handler.</summary>
        private void cmdBindPresetTrash_Executed(object sender, ExecutedRoutedEventArgs e)
        {
            try
            {
                // Trash reloads the current memory with the editing flag, so pending edits are
                // dropped in favour of the stored values.
                M864DDocument.GetDocument().ChangeMemory(
                    DataStatic.CurrentMemoryNo,
                    DataParam.Instance.IsEditing,
                    false, 
                    true);
            }
            catch (Exception ex)
            {
                LoggingHelper.ErrorLog(ex);
            }
        }

        /// <summary>プリセットTrash CanExecute event handler.</summary>
        private void cmdBindPresetTrash_CanExecute(object sender, CanExecuteRoutedEventArgs e)
        {
            try
            {
                bool bCanExecute = true;

                // Trash is available only while an edit is in progress.
                if (!DataParam.Instance.IsEditing)
                {
                    bCanExecute = false;
                }

                e.CanExecute = bCanExecute;
            }
            catch (Exception ex)
            {
                LoggingHelper.ErrorLog(ex);
            }
        }

        /// <summary>ApplyFaderConfig Event handler.</summary>
        private void cmdApplyFaderConfig_Executed(object sender, ExecutedRoutedEventArgs e)
        {
            try
            {
                M864DUnit unit = M864DDocument.GetDocument().Unit;

                // Without a unit nothing happens; the command itself is always enabled.
                if (unit != null)
                {
                    unit.ApplyFaderConfig();
                }
            }
            catch (Exception ex)
            {
                LoggingHelper.ErrorLog(ex);
            }
        }

        /// <summary>ApplyFaderConfig CanExecute event handler.</summary>
        private void cmdApplyFaderConfig_CanExecute(object sender, CanExecuteRoutedEventArgs e)
        {
            e.CanExecute = true;
        }

        #endregion

        #region -- Setting dialog Command --

        /// <summary>cmdBindSecuritySetting Command Event handler.</summary>
        private void cmdBindSecuritySettingDlg_Executed(object sender, ExecutedRoutedEventArgs e)
        {
            try
            {
                M864DDocument doc = M864DDocument.GetDocument();

                int nTemp;
                if (doc.Connected)
                {
                    // nTemp is 0 when connected and 1 otherwise; only the unconnected case can
                    // grant master access.
                    nTemp = 0;
                }
                else
                {
                    nTemp = 1;
                }
                // Master access is granted only while not connected and, with user levels on, only
                // to a master (High) logon, so a live connection opens the dialog without it.
                bool bIsMasterAccess = (nTemp != 0)
                    && (!DataStatic.Instance.IsUserLevelOn() || DataDynamic.UserLogonLevel == ProtectionLevel.High);

                // The dialog is filled from the current user-level flag and the four security
                // levels (grouping, store, config, change-safe) before it is shown.
                SecuritySettingDlg ssDlg = new SecuritySettingDlg(bIsMasterAccess);
                ssDlg.IsUserLevelOn = DataStatic.Instance.IsUserLevelOn();

                ssDlg.Grouping = DataStatic.Instance.GetSecurityLevel(SecurityTarget.Grouping);

                ssDlg.MemoryStore = DataStatic.Instance.GetSecurityLevel(SecurityTarget.Store);

                // ボックのデータがパラメータで表現されるため
                ssDlg.Config = DataStatic.Instance.GetSecurityLevel(SecurityTarget.Config);

                // チェンジセーフの設定
                ssDlg.ChangeSafe = DataStatic.Instance.GetSecurityLevel(SecurityTarget.ChangeSafe);

                ssDlg.ShowDialog();
                // On OK the document is marked modified, the user-level flag is applied, the
                // passcode is replaced only when the dialog returns one (null keeps the stored
                // passcode), and all four levels are written back.
                if ((ssDlg.DialogResult == true))
                {
                    // ドキュメントに変更を通知
                    M864DDocument.GetDocument().IsModified = true;

                    // ユーザーレベルのOn, Offの設定
                    DataStatic.Instance.SetUserLevelOn(ssDlg.IsUserLevelOn);
                    if (ssDlg.PasscodeData != null)
                    {
                        DataStatic.Instance.SetPasscodeData(ssDlg.PasscodeData);
                    }

                    // セキュリティ設定を適応
                    DataStatic.Instance.SetSecurityLevel(
                        SecurityTarget.Grouping, ssDlg.Grouping);

                    DataStatic.Instance.SetSecurityLevel(
                        SecurityTarget.Store, ssDlg.MemoryStore);

                    DataStatic.Instance.SetSecurityLevel(
                        SecurityTarget.Config, ssDlg.Config);

                    DataStatic.Instance.SetSecurityLevel(
                        SecurityTarget.ChangeSafe, ssDlg.ChangeSafe);
                }

            }
            catch (Exception ex)
            {
                LoggingHelper.ErrorLog(ex);
            }
        }

		/// <summary>Security Command CanExecute event handler.</summary>
		private void cmdBindSecuritySettingDlg_CanExecute(object sender, CanExecuteRoutedEventArgs e)
		{
            try
            {
                M864DDocument doc = M864DDocument.GetDocument();

				e.CanExecute = false;
				// Security settings are editable whenever a valid unit exists, connected or not.
				if (doc.HasValidUnit)
				{
					e.CanExecute = true;
				}
			}
			catch (Exception ex)
			{
				LoggingHelper.ErrorLog(ex);
			}
		}

        #endregion

        #region -- Command misc --

        /// <summary>Command Event handler.</summary>
        private void cmdRibbonBtnClick_Executed(object sender, ExecutedRoutedEventArgs e)
        {
            // e.Parameter must be a MenuKind; this handler has no try/catch, so a bad parameter or
            // a failing view model constructor propagates to the caller.
            MenuKind nMenuKind = (MenuKind)e.Parameter;

            // メンテナンスはいつでも表示できる形にしておく
            if (nMenuKind == MenuKind.Maintenance)
            {
                // Maintenance is a single modeless window: an open one is reused and shown again
                // instead of creating a second.
                if (_MaintenanceWindow == null)
                {
                    ISettingViewModel vModel = CreateSettingViewModel(nMenuKind);
                    _MaintenanceWindow = new ViewWindow(new ManagedViewWindowViewModel(ManagedViewKind.MaintenanceWindow, vModel));
                    _MaintenanceWindow.Closed += new EventHandler(MaintenanceWindow_Closed);
                }
                _MaintenanceWindow.Show();

                return;
            }

            // Other menu kinds open a fresh modal SettingWindow each time; a kind with no mapped
            // view model opens nothing.
            ISettingViewModel viewmodel = CreateSettingViewModel(nMenuKind);
            if (viewmodel != null)
            {
                SettingWindow dlg = new MELDARIA.M864D.SubViewCtrl.SettingWindow(new SettingDialogViewModel(viewmodel));
                if (dlg != null)
                {
                    dlg.ShowDialog();
                }
            }
        }

        private ISettingViewModel CreateSettingViewModel(MenuKind nMenuKind)
        {
            // Returns a new view model per call for every kind except Maintenance, which returns
            // the cached instance; ContactSettingViewModel takes false for input and true for
            // output.
            if (nMenuKind == MenuKind.FaderSetting)
            {
                return new FaderSettingViewModel();
            }
            else if (nMenuKind == MenuKind.ContactInputSetting)
            {
                return new ContactSettingViewModel(false);
            }
            else if (nMenuKind == MenuKind.ContactOutputSetting)
            {
                return new ContactSettingViewModel(true);
            }
            else if (nMenuKind == MenuKind.ZMSetting)
            {
                return new ZMSettingViewModel();
            }
            else if (nMenuKind == MenuKind.PortSetting)
            {
                return new PortSettingViewModel();
            }
            else if (nMenuKind == MenuKind.ExtCmdSetting)
            {
                return new ExternalCommandSettingViewModel();
            }
            else if (nMenuKind == MenuKind.UnitNameSetting)
            {
                return new UnitNameSettingViewModel();
            }
            else if (nMenuKind == MenuKind.LockSetting)
            {
                return new LockConfigViewModel();
            }
            else if (nMenuKind == MenuKind.PresetSetting)
            {
                return new PresetSettingViewModel();
            }
            else if (nMenuKind == MenuKind.ChangeSafeSetting)
            {
                return new ChangeSafeSettingViewModel();
            }
            else if (nMenuKind == MenuKind.Maintenance)
            {
                if (_MaintenanceViewModel == null)
                {
                    _MaintenanceViewModel = new MaintenanceSettingViewModel();
                }
                return _MaintenanceViewModel;
            }

	        // Unmapped menu kinds return null, which cmdRibbonBtnClick_Executed treats as nothing
	        // to show.
	        return null;
        }

        /// <summary>CanExecute event handler.</summary>
        private void cmdRibbonBtnClick_CanExecute(object sender, CanExecuteRoutedEventArgs e)
        {
            e.CanExecute = false;

            M864DDocument doc = M864DDocument.GetDocument();
            // All ribbon setting buttons, Maintenance included, need a valid unit to be enabled.
            if (doc.HasValidUnit)
            {
                e.CanExecute = true;
            }
        }

        private void cmdFileOpenAtStartup_Executed(object sender, ExecutedRoutedEventArgs e)
        {
            try
            {
                // The parameter must be a string path; anything else is ignored. The open is
                // deferred through OpenFileAsync like a drag-drop, but without the connection
                // check DragOver applies.
                string path = e.Parameter as string;
                if (path != null && path != null)
                {
                    Dispatcher.CurrentDispatcher.BeginInvoke(new Action<string>(OpenFileAsync), DispatcherPriority.Normal, path);
                }
            }
            catch (Exception ex)
            {
                LoggingHelper.ErrorLog(ex);
            }
        }

        private void cmdChangeTheme_Executed(object sender, ExecutedRoutedEventArgs e)
        {
            // Spaces are removed from the parameter text before it is passed to App.ChangeTheme,
            // so a parameter of "Dark Blue" is passed as "DarkBlue".
            string themestring = e.Parameter.ToString().Replace(" ", "");

            (Application.Current as App).ChangeTheme(themestring);

        }

        #endregion


	}
}
