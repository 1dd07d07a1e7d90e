/*
 * Drives a two-step connection setup for networked units. First it searches the network from a
 * chosen local address and sorts the units it finds into usable and conflicting lists. The user
 * can then add, delete, edit and send IP settings. Next it queries each usable unit's firmware
 * version, sorts those units into supported and unsupported lists, and runs firmware updates with
 * an optional backup and restore. OnLoaded must run first: it subscribes to IPConfig.UnitList and
 * picks the local address, whose setter starts the first search. Long operations share one
 * progress dialog view model and finish through callbacks and events that update per-unit
 * StatusString text; two keyed timers watch units restart after an IP change.
 */
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Linq;
using System.Net;
using System.Collections.ObjectModel;
using System.Windows;
using Livet;
using Livet.Messaging;
using MELDARIA.WPFHelper;
using MELDARIA.M864D.Data;
using MELDARIA.M864D.Manager;
using MELDARIA.M864D.Network.Models;
using MELDARIA.M864D.Network.Views;
using MELDARIA.M864D.Network.Common;
using MELDARIA.WPFHelper.Models;
using Res = MELDARIA.M864D.Network.Properties.Resources;
using IPSettingDlg = MELDARIA.M864D.Network.Views.IPSettingDlg;

namespace MELDARIA.M864D.Network.ViewModels
{
	class ConnectSettingViewModel : ViewModel
	{
		/// <summary>
		/// One shared view model backs the progress dialog for every operation here;
		/// ShowProgressDialog sets its message and CloseProgressDialog closes it, so all operations
		/// share a single dialog.
		/// </summary>
		WaitForFinishViewModel _waitForFinishViewModel = new WaitForFinishViewModel();

		// const
		enum TIMEOUT
		{
			/// <summary>
			/// Keys for the two timers registered in the constructor; RESTART is 1 and CHECKING
			/// follows as 2.
			/// </summary>
			RESTART = 1,
			CHECKING,
		}

		// field
		private TimerHelper _TimeoutTimer = new TimerHelper();
		/// <summary>
		/// Used only on the manual add path: AddIpUnit starts a connection check with it and
		/// OnCheckConnectComplete terminates it.
		/// </summary>
		private ConnectCheckHelper _checkHelper = new ConnectCheckHelper();

		// ip
		private ViewCommand _getIpListCommnad;
		private ViewCommand _addIpUnitCommnad;
		private ViewCommand _deleteIpUnitCommnad;
		private ViewCommand _changeIpSettingCommnad;
		private ViewCommand _sendIpSettingCommnad;
		private ViewCommand _ipNextCommnad;
		private String _ipMessage;

		/// <summary>
		/// Kept in a field because OnCheckConnectComplete, which runs after the dialog has closed,
		/// reads UnitAddress from it.
		/// </summary>
		private AddUnitViewModel _addUnitViewModel;
		private IPSettingViewModel _ipSettingViewModel;

		ObservableCollection<TOAIPCFG> _goodIpList = new ObservableCollection<TOAIPCFG>();
		ObservableCollection<TOAIPCFG> _badIpList = new ObservableCollection<TOAIPCFG>();
		/// <summary>
		/// MAC addresses of units whose settings were sent and that have not yet reappeared in a
		/// search. SendIpSetting fills it, OnSearchComplete removes each unit it sees, and an empty
		/// list is what ends the restart wait.
		/// </summary>
		List<ulong> _changingIpList = new List<ulong>();

		IPAddress _selectedLocalIp;
		TOAIPCFG _selectedGoodIp;
		TOAIPCFG _selectedBadIp;

		// version
		private ViewCommand _getVersionListCommnad;
		private ViewCommand _deleteFirmUnitCommnad;
		private ViewCommand _firmUpdateCommnad;
		private ViewCommand _versionNextCommnad;

		String _versionMessage = String.Empty;

		/// <summary>
		/// All units that answered a version query, looked up by host address through
		/// GetInfoFromIPAddress; CheckFirmwareVersion rebuilds the good and bad version lists from
		/// it each time.
		/// </summary>
		TCPIPSettingCollection _VersionTargetList = new TCPIPSettingCollection();
		TCPIPSettingCollection _GoodVersionList = new TCPIPSettingCollection();
		TCPIPSettingCollection _BadVersionList = new TCPIPSettingCollection();

		/// <summary>
		/// Version queries still outstanding; DoResultVersionConfig removes each one as it reports
		/// and classifies once the list is empty.
		/// </summary>
		List<VersionConfig> _QueryVersionList = new List<VersionConfig>();

		TCPIPSettingInfo _selectedGoodVersion;
		TCPIPSettingInfo _selectedBadVersion;

		/// <summary>
		/// Set true only after EndBackup writes a backup file; BeginFinalize checks it to offer
		/// sending that backup to the unit, and AbortBackup and EndSendBackup reset it.
		/// </summary>
		Boolean _bBackupFileExisted = false;
		/// <summary>
		/// Path chosen in DoBackup's save dialog, read later by EndBackup when it writes the file.
		/// </summary>
		String _BackupFilePath = String.Empty;

		// Construct
		public ConnectSettingViewModel()
		{
			try
			{
				// Each enum key maps to its tick handler; the timers are started later by
				// SendIpSetting and OnChecking.
				_TimeoutTimer.RegisterTimer(TIMEOUT.RESTART, OnRestartTimeout);
				_TimeoutTimer.RegisterTimer(TIMEOUT.CHECKING, OnChecking);
			}
			catch (Exception err)
			{
				LoggingHelper.ErrorLog(err);
				throw err;
			}
		}


		// ip properties
		#region ip properties
		public ViewCommand GetIpListCommnad
		{
			get
			{
				// Commands are created on first access and reused, so the RaiseCanExecuteChanged
				// calls in the setters reach the same instance the view received; the second
				// argument is the can-execute predicate.
				if (_getIpListCommnad == null)
					_getIpListCommnad = new ViewCommand(this.GetIpList, this.IsLocalIpSelected);
				return _getIpListCommnad;
			}
		}
		public ViewCommand AddIpUnitCommnad
		{
			get
			{
				if (_addIpUnitCommnad == null)
					_addIpUnitCommnad = new ViewCommand(this.AddIpUnit);
				return _addIpUnitCommnad;
			}
		}
		public ViewCommand DeleteIpUnitCommnad
		{
			get
			{
				if (_deleteIpUnitCommnad == null)
					_deleteIpUnitCommnad = new ViewCommand(this.DeleteIpUnit, this.IsIpUnitSelected);
				return _deleteIpUnitCommnad;
			}
		}
		public ViewCommand ChangeIpSettingCommnad
		{
			get
			{
				if (_changeIpSettingCommnad == null)
					_changeIpSettingCommnad = new ViewCommand(this.ChangeIpSetting, this.CanChangeIpSetting);
				return _changeIpSettingCommnad;
			}
		}
		public ViewCommand SendIpSettingCommnad
		{
			get
			{
				if (_sendIpSettingCommnad == null)
					_sendIpSettingCommnad = new ViewCommand(this.SendIpSetting, this.CanSendIpSetting);
				return _sendIpSettingCommnad;
			}
		}
		public ViewCommand IpNextCommnad
		{
			get
			{
				if (_ipNextCommnad == null)
					_ipNextCommnad = new ViewCommand(this.IpMoveNextCmdExecute, this.CanIpMoveNextCmdCanExecute);
				return _ipNextCommnad;
			}
		}
		public String IpMessage
		{
			get { return _ipMessage; }
			set
			{
				_ipMessage = value;
				RaisePropertyChanged(() => IpMessage);
			}
		}

		public IEnumerable<IPAddress> LocalIPAddress
		{
			get
			{
				// Enumerated on every read, so each pass over this property calls
				// IPConfig.EnumLocalAddress again.
				return IPConfig.EnumLocalAddress();
			}
		}
		public IPAddress SelectedLocalIp
		{
			get { return _selectedLocalIp; }
			set
			{
				_selectedLocalIp = value;
				RaisePropertyChanged(() => SelectedLocalIp);
				// Setting the address refreshes the search command's enabled state and then runs
				// it at once, so choosing a local address starts a new unit search with the
				// progress dialog; the choice is then saved to app settings for the next OnLoaded.
				this.GetIpListCommnad.RaiseCanExecuteChanged();
				this.GetIpListCommnad.Execute();
				M864DAppSettings.GetInstance().LocalAddress = _selectedLocalIp.ToString();
			}
		}

		public IEnumerable<TOAIPCFG> GoodIpList
		{
			get
			{
				return _goodIpList;
			}
		}
		public IEnumerable<TOAIPCFG> BadIpList
		{
			get
			{
				return _badIpList;
			}
		}

		public TOAIPCFG SelectedGoodIp
		{
			get { return _selectedGoodIp; }
			set
			{
				_selectedGoodIp = value;
				RaisePropertyChanged(() => SelectedGoodIp);
				// Selecting a good unit can enable the change, delete and next commands; the
				// bad-list setter does not refresh the next command, because moving on needs a
				// good unit.
				ChangeIpSettingCommnad.RaiseCanExecuteChanged();
				DeleteIpUnitCommnad.RaiseCanExecuteChanged();
				IpNextCommnad.RaiseCanExecuteChanged();
			}
		}
		public TOAIPCFG SelectedBadIp
		{
			get { return _selectedBadIp; }
			set
			{
				_selectedBadIp = value;
				RaisePropertyChanged(() => SelectedBadIp);
				ChangeIpSettingCommnad.RaiseCanExecuteChanged();
				DeleteIpUnitCommnad.RaiseCanExecuteChanged();
			}
		}

		public TOAIPCFG SelectedIpUnit
		{
			get
			{
				// When a unit is selected in both lists the good one wins; the change and delete
				// commands act on this value.
				if (SelectedGoodIp != null)
					return SelectedGoodIp;
				return SelectedBadIp;
			}
		}
		#endregion
		// version properties
		#region version properties
		public ViewCommand GetVersionListCommnad
		{
			get
			{
				if (_getVersionListCommnad == null)
					_getVersionListCommnad = new ViewCommand(this.GetVersionListCmdExecute);
				return _getVersionListCommnad;
			}
		}
		public ViewCommand DeleteFirmUnitCommnad
		{
			get
			{
				if (_deleteFirmUnitCommnad == null)
					_deleteFirmUnitCommnad = new ViewCommand(this.DeleteFirmUnitCmdExecute, this.IsVersionUnitSelected);
				return _deleteFirmUnitCommnad;
			}
		}
		public ViewCommand FirmUpdateCommnad
		{
			get
			{
				if (_firmUpdateCommnad == null)
					_firmUpdateCommnad = new ViewCommand(this.FirmUpdateCmdExecute, this.IsSelectedBadVersionUnit);
				return _firmUpdateCommnad;
			}
		}
		public ViewCommand VersionNextCommnad
		{
			get
			{
				if (_versionNextCommnad == null)
					_versionNextCommnad = new ViewCommand(this.VersionMoveNextCmdExecute, this.CanVersionMoveNextCmdCanExecute);
				return _versionNextCommnad;
			}
		}
		public string VersionMessage
		{
			get
			{
				return _versionMessage;
			}
			set
			{
				_versionMessage = value;
				this.RaisePropertyChanged(() => this.VersionMessage);
			}
		}
		public TCPIPSettingCollection GoodVersionList
		{
			get { return _GoodVersionList; }
		}
		public TCPIPSettingCollection BadVersionList
		{
			get { return _BadVersionList; }
		}
		public TCPIPSettingInfo SelectedGoodVersion
		{
			get
			{
				return _selectedGoodVersion;
			}
			set
			{
				_selectedGoodVersion = value;
				RaisePropertyChanged(() => SelectedGoodVersion);
				// Either version selection refreshes all three version commands: update needs a
				// bad selection, delete accepts either, and next needs a good one.
				FirmUpdateCommnad.RaiseCanExecuteChanged();
				DeleteFirmUnitCommnad.RaiseCanExecuteChanged();
				VersionNextCommnad.RaiseCanExecuteChanged();
			}
		}
		public TCPIPSettingInfo SelectedBadVersion
		{
			get
			{
				return _selectedBadVersion;
			}
			set
			{
				_selectedBadVersion = value;
				RaisePropertyChanged(() => SelectedBadVersion);
				FirmUpdateCommnad.RaiseCanExecuteChanged();
				DeleteFirmUnitCommnad.RaiseCanExecuteChanged();
				VersionNextCommnad.RaiseCanExecuteChanged();
			}
		}

		public TCPIPSettingInfo SelectedVersionUnit
		{
			get
			{
				// Same rule as SelectedIpUnit: a good-list selection takes precedence over a
				// bad-list one.
				if(SelectedGoodVersion != null)
					return SelectedGoodVersion;
				return SelectedBadVersion;
			}
		}
		#endregion


		// Operations (capsule method)
		#region timer
		void OnRestartTimeout(object sender, EventArgs e)
		{
			try
			{
				// Runs when units have not all reappeared in time. Both timers are stopped so
				// OnChecking no longer re-searches, and the pending list is dropped before the
				// error box is shown.
				_TimeoutTimer.Stop(TIMEOUT.CHECKING);
				_TimeoutTimer.Stop(TIMEOUT.RESTART);

				_changingIpList.Clear();

				CloseProgressDialog();
				MessageBox.Show(Application.Current.MainWindow, Res.IP_MES_FAILDRESTARTUNIT, "M-864D", MessageBoxButton.OK, MessageBoxImage.Error);
			}
			catch (Exception err)
			{
				LoggingHelper.ErrorLog(err);
			}
		}
		void OnChecking(object sender, EventArgs e)
		{
			try
			{
				// Restarts itself with 5000, so searches repeat at that interval until
				// OnSearchComplete or OnRestartTimeout stops it; the first tick comes from the
				// 10000 start in SendIpSetting.
				_TimeoutTimer.Stop(TIMEOUT.CHECKING);
				_TimeoutTimer.Start(TIMEOUT.CHECKING, 5000);

				IPConfig.Search(this.SelectedLocalIp, this.OnSearchComplete);
			}
			catch (Exception err)
			{
				LoggingHelper.ErrorLog(err);
			}
		}
		#endregion
		// update event handler
		#region 

		void OnNotifyUpdateProgress(object sender, NotifyFirmUpdateEventArgs e)
		{
			try
			{
				// Progress events carry the target address; only units in the bad-version list are
				// matched, since DoFirmwareUpdate is started from a bad-version selection.
				IPAddress ipaTarget = e.DataTransferState.TargetIPAddress;

				TCPIPSettingInfo ti = null;

				foreach (TCPIPSettingInfo item in this.BadVersionList)
					if (item.HostAddress.Equals(ipaTarget))
					{
						ti = item;
						break;
					}

				if (ti != null)
				{
					switch (e.DataTransferState.WaitMode)
					{
						case WAITMODE.NotifySendData:
						case WAITMODE.QueryCheckStatus:
						case WAITMODE.CompleteCheckStatus:
						case WAITMODE.QueryWriteStatus:
							// The four transfer and check modes show a percentage such as "42%",
							// and only when a progress helper is present; other modes show fixed
							// text, and unlisted modes leave the status unchanged.
							if (e.DataTransferState.ProgressHelper != null)
								ti.StatusString = String.Format("{0}%", e.DataTransferState.ProgressHelper.Percentage);
							break;
						case WAITMODE.QueryUpdateMode:
							ti.StatusString = Res.VER_MES_NOTIFYSENDDATA;
							break;
						case WAITMODE.WriteToFlash:
							ti.StatusString = Res.VER_MES_LASTPROCESS;
							break;
						case WAITMODE.Reboot:
							ti.StatusString = Res.VER_MES_RESTARTING;
							break;
						case WAITMODE.Done:
							ti.StatusString = Res.VER_MES_COMPLETED;
							break;
					}
					Console.WriteLine(e.DataTransferState.WaitMode.ToString());
				}
			}
			catch (Exception exc)
			{
				LoggingHelper.ErrorLog(exc);
			}
		}

		void OnNotifyUpdateCompleted(object sender, NotifyFirmUpdateEventArgs e)
		{
			try
			{
				// EndUpdate detaches the handlers and re-queries versions before BeginFinalize
				// asks about restoring a backup.
				this.EndUpdate(e.DataTransferState);
				BeginFinalize(e.DataTransferState.TargetIPAddress);
			}
			catch (Exception exc)
			{
				LoggingHelper.ErrorLog(exc);
			}
		}

		void OnNotifyAbortedEvent(object sender, NotifyFirmUpdateEventArgs e)
		{
			try
			{
				// The status text is cleared on the currently selected version unit, not on a unit
				// looked up by the event's address.
				if (this.SelectedVersionUnit != null)
					this.SelectedVersionUnit.StatusString = "";

				string err = null;
				switch (e.DataTransferState.ErrorCode)
				{
					case ERRORCODE.BADREPLY:
						err = Res.BADREPLY;
						break;
					case ERRORCODE.CHECKERROR:
						err = Res.CHECKERROR;
						break;
					case ERRORCODE.CONNECTERROR:
						err = Res.CONNECTERROR;
						break;
					case ERRORCODE.CONNECTRESET:
						err = Res.CONNECTRESET;
						break;
					case ERRORCODE.FTPERROR:
						err = Res.FTPERROR;
						break;
					case ERRORCODE.FIREWALLERROR:
						err = Res.FIREWALLERROR;
						break;
					case ERRORCODE.NOREPLY:
						err = Res.NOREPLY;
						break;
					// Both failures after the write (restart and reconfirm) map to one reboot-error text.
					// Codes not listed show no message box.
					case ERRORCODE.REBOOTERROR:
					case ERRORCODE.RECONFIRMERROR:
						err = Res.REBOOTERROR;
						break;
					case ERRORCODE.WRITEERROR:
						err = Res.WRITEERROR;
						break;
				}
				// The update is ended and versions are re-queried even for codes that show no
				// message.
				this.EndUpdate(e.DataTransferState);
				if (err != null)
					MessageBox.Show(Application.Current.MainWindow, err, MELDARIA.M864D.Data.Properties.Resources.PRODUCT_NAME, MessageBoxButton.OK, MessageBoxImage.Information);

			}
			catch (Exception exc)
			{
				LoggingHelper.ErrorLog(exc);
			}
		}
		#endregion
		// version data event handler
		#region version data event handler
		void OnNotifyBackupReceiveProgressState(object sender, NotifyProgressStateEventArgs e)
		{
			try
			{
				TCPIPSettingInfo tcpis = GetInfoFromIPAddress(e.DataEditState.TargetIPAddress);
				if (tcpis != null)
				{
					// Percent values above 100 are read as the sending phase offset by 100. For
					// example, 40 shows the backup text with 40%, exactly 100 still shows backup
					// at 100%, and 150 shows the sending text with 50%.
					String state = (e.Percent <= 100) ? Res.MES_INBACKUP : Res.MES_SENDING;
					int per = e.Percent;
					if (per > 100)
						per -= 100;
					tcpis.StatusString = String.Format("{0}({1}%)", state, per);
				}
			}
			catch (Exception err)
			{
				LoggingHelper.ErrorLog(err);
			}
		}

		void OnNotifyFTPBackupReceiveCompleted(object sender, NotifyTransactionEventArgs e) // ftp user data received from m-864d
		{
			try
			{
				// Once the FTP part of the backup has arrived, the current-data part is requested
				// on the same edit manager.
				e.DataEditState.ReceiveCurrentBackupData();
			}
			catch (Exception err)
			{
				LoggingHelper.ErrorLog(err);
			}
		}
		void OnNotifyCurrentBackupReceiveCompleted(object sender, NotifyTransactionEventArgs e) // event user data received from m-864d
		{
			try
			{
				// Disconnecting ends the transfer; the end-of-transfer work is done in
				// OnNotifyBackupReceiveDisconnected, not here.
				e.DataEditState.Disconnect(true);
			}
			catch (Exception err)
			{
				LoggingHelper.ErrorLog(err);
			}
		}

		void OnNotifyBackupReceiveConnected(object sender, NotifyDataEditEventArgs e)
		{
			try
			{
				TCPIPSettingInfo tcpis = GetInfoFromIPAddress(e.DataEditState.TargetIPAddress);
				if (tcpis != null)
				{
					// The fixed 3% marks that the edit port is open before any progress event
					// arrives.
					tcpis.StatusString = String.Format("{0}(3%)", Res.MES_INBACKUP);
				}
			}
			catch (Exception err)
			{
				LoggingHelper.ErrorLog(err);
			}
		}

		void OnNotifyBackupReceiveDisconnected(object sender, NotifyDataEditEventArgs e)
		{
			try
			{
				// A restore ends on the same events as a backup; its items went from the PC to the unit.
				if (e.DataEditState.BackupData.SyncDataList.Any(item => item.Direction == DIRECTION.PCtoUNIT))
					this.EndSendBackup(e.DataEditState);
				else
					this.EndBackup(e.DataEditState);
			}
			catch (Exception err)
			{
				LoggingHelper.ErrorLog(err);
			}
		}

		void OnNotifyBackupReceiveClosed(object sender, NotifyDataEditEventArgs e)
		{
			try
			{
				// A closed port is handled as a failure for both backup and restore: the unit
				// shows the no-reply text, and AbortBackup discards the temp files and clears the
				// backup flag.
				TCPIPSettingInfo tcpis = GetInfoFromIPAddress(e.DataEditState.TargetIPAddress);
				if (tcpis != null)
					tcpis.StatusString = Res.VER_MES_NOREPLY;
				this.AbortBackup(e.DataEditState);
			}
			catch (Exception err)
			{
				LoggingHelper.ErrorLog(err);
			}
		}
		#endregion

		// common
		void ShowProgressDialog(String procMessage)
		{
			_waitForFinishViewModel.Message = procMessage;
			// The dialog is requested through Livet messaging under the "ShowProgress" key with
			// RaiseAsync, so this call does not wait for the dialog; a view-side trigger listening
			// on that key opens it.
			var message = new TransitionMessage(_waitForFinishViewModel, "ShowProgress");
			this.Messenger.RaiseAsync(message);
		}
		void CloseProgressDialog()
		{
			_waitForFinishViewModel.CloseDialog();
		}

		// common event slot
		public void OnLoaded()
		{
			// Subscribing before the Clear means any change notification the Clear raises reaches
			// UnitListChanged, so the lists and message start from the empty state.
			IPConfig.UnitList.CollectionChanged += OnUnitListCollectionChanged;
			IPConfig.UnitList.Clear();

			try
			{
				// set local-ip
				var ipList = this.LocalIPAddress.GetEnumerator();
				// The first local address is the default, and the loop below replaces it only if
				// the saved address is still present. If the saved text does not parse, Parse
				// throws and the catch logs it before any address is selected.
				ipList.MoveNext();
				IPAddress selectedAddress = ipList.Current;

				// set last local-ip
				IPAddress ip = IPAddress.Parse(M864DAppSettings.GetInstance().LocalAddress);
				foreach (IPAddress item in this.LocalIPAddress)
					if (item.Equals(ip))
					{
						selectedAddress = ip;
						break;
					}
				// This assignment starts the first search through the SelectedLocalIp setter.
				this.SelectedLocalIp = selectedAddress;
			}
			catch (Exception err)
			{
				LoggingHelper.ErrorLog(err);
			}
		}
		public void OnUnloaded()
		{
			try
			{
				// The list is cleared while still subscribed, so the shown lists are emptied too;
				// the handler is then removed so later changes to the shared list no longer reach
				// this view model.
				IPConfig.UnitList.Clear();
				IPConfig.UnitList.CollectionChanged -= OnUnitListCollectionChanged;
			}
			catch (Exception err)
			{
				LoggingHelper.ErrorLog(err);
			}
		}
		void OnUnitListCollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
		{
			UnitListChanged();
		}

		// ip event slot
		#region ip-setting
		private void GetIpList()
		{
			try
			{
				this.IpMessage = Res.IP_DETECTIONUNIT;

				// Results arrive through OnSearchComplete; with no IP change pending, its null
				// call closes the dialog opened here.
				this.ShowProgressDialog(Res.MES_GETTINGINFO);

				// get ip list
				IPConfig.Search(this.SelectedLocalIp, this.OnSearchComplete);
			}
			catch (Exception err)
			{
				LoggingHelper.ErrorLog(err);
			}
		}
		void UnitListChanged()
		{
			try
			{
				// Example: with three units where two share one host address, the message is the
				// redundant-IP text. Those two go to the bad list, along with any unit whose
				// IsEnable is false, and the third goes to the good list if it is enabled.
				if (IPConfig.UnitList.Count == 0)
				{
					IpMessage = Res.IP_MES_NOTFOUND_UNIT;
				}
				else if (IPConfig.UnitList.GroupBy(item => item.HostAddress).Count() != IPConfig.UnitList.Count)
				{
					IpMessage = Res.IP_MES_REDUNDANT_IP;
				}
				else
					IpMessage = Res.IP_MES_NOPROBLEM;

				_goodIpList.Clear();
				_badIpList.Clear();

				foreach (var unit in IPConfig.UnitList)
				{
					if (unit.IsEnable && IPConfig.UnitList.Count(item => item.HostAddress.Equals(unit.HostAddress)) == 1)
						_goodIpList.Add(unit);
					else
						_badIpList.Add(unit);
				}

				this.RaisePropertyChanged(() => this.GoodIpList);
				this.RaisePropertyChanged(() => this.BadIpList);

				if (_goodIpList.Count > 0)
				{
					// The first good unit with the model name checked below is selected, which may
					// enable the next command; when none matches, nothing is selected here.
					foreach (var item in _goodIpList)
					{
						if (item.ModelName == "M-864D")
						{
							this.SelectedGoodIp = item;
							break;
						}
					}
				}
				SendIpSettingCommnad.RaiseCanExecuteChanged();
				IpNextCommnad.RaiseCanExecuteChanged();
			}
			catch (Exception err)
			{
				LoggingHelper.ErrorLog(err);
			}
		}

		private bool IsLocalIpSelected()
		{
			return (SelectedLocalIp != null);
		}

		// add ip-unit
		private void AddIpUnit()
		{
			try
			{
				/* create view vm */
				_addUnitViewModel = new AddUnitViewModel();
				_addUnitViewModel.ResetValue();

				var ipSettingDlg = new IPSettingDlg();

				ipSettingDlg.DataContext = _addUnitViewModel;
				// ShowDialog returns a nullable bool; only an explicit true continues, and the
				// entered address is checked for a connection before it is added.
				if (ipSettingDlg.ShowDialog() == true)
				{
					this.ShowProgressDialog(Res.MES_GETTINGINFO);
					_checkHelper.BeginCheckConnection(_addUnitViewModel.UnitAddress, this.OnCheckConnectComplete);
				}
			}
			catch (Exception err)
			{
				LoggingHelper.ErrorLog(err);
			}
		}

		void OnCheckConnectComplete(int result)
		{
			try
			{
				_checkHelper.Terminate();
				CloseProgressDialog();

				// Result 0 is the only outcome that adds the unit; the add changes the shared
				// list, which rebuilds the lists through UnitListChanged.
				if (result == 0)
				{
					IPConfig.UnitList.Add(new TOAIPCFG(_addUnitViewModel.UnitAddress));
				}
			}
			catch (Exception err)
			{
				LoggingHelper.ErrorLog(err);
			}
		}

		private void DeleteIpUnit()
		{
			try
			{
				// Removing from the shared list triggers UnitListChanged, which rebuilds both
				// lists.
				IPConfig.UnitList.Remove(this.SelectedIpUnit);
			}
			catch (Exception err)
			{
				LoggingHelper.ErrorLog(err);
			}
		}

		// change-setting
		private void ChangeIpSetting()
		{
			try
			{
				/* create view vm */
				_ipSettingViewModel = new IPSettingViewModel();
				// The dialog edits the selected unit; on OK the lists are rebuilt by a direct
				// UnitListChanged call, so the edited values are re-sorted.
				_ipSettingViewModel.ResetValue(this.SelectedIpUnit);

				var ipSettingDlg = new IPSettingDlg();

				ipSettingDlg.DataContext = _ipSettingViewModel;
				if (ipSettingDlg.ShowDialog() == true)
				{
					// update grid
					this.UnitListChanged();
				}

			}
			catch (Exception err)
			{
				LoggingHelper.ErrorLog(err);
			}
		}

		private bool IsIpUnitSelected()
		{
			return this.SelectedIpUnit != null;
		}
		private bool CanChangeIpSetting()
		{
			// A unit whose MACAddress is 0 can be deleted but not edited.
			return (this.SelectedIpUnit != null) && (this.SelectedIpUnit.MACAddress != 0);
		}

		// send ip-setting
		private void SendIpSetting()
		{
			try
			{
				_changingIpList.Clear();
				// The MAC of each updated unit is recorded before ChangeIp; every one of them must
				// be seen again by a later search before the wait ends.
				_changingIpList.AddRange(IPConfig.UnitList.Where(item => item.IsUpdated).Select(item => item.MACAddress));

				this.ShowProgressDialog(Res.MES_NOWWORKING);
				IPConfig.ChangeIp();
				// CHECKING first fires after 10000 and then repeats every 5000 through OnChecking;
				// RESTART gives up after 90000 unless OnSearchComplete stops it first.
				_TimeoutTimer.Start(TIMEOUT.CHECKING, 10000);
				_TimeoutTimer.Start(TIMEOUT.RESTART, 90000);
			}
			catch (Exception err)
			{
				LoggingHelper.ErrorLog(err);
			}
		}

		void OnSearchComplete(TOAIPCFG ipCfg)
		{
			try
			{
				// Each unit found removes its MAC from the pending list, and a null argument is
				// handled as the end of a search pass. Only when a pass ends with nothing pending
				// are both timers stopped and the dialog closed; otherwise the next OnChecking
				// search tries again.
				if (ipCfg != null)
				{
					_changingIpList.Remove(ipCfg.MACAddress);
				}
				else
				{
					if (_changingIpList.Count < 1)
					{
						_TimeoutTimer.Stop(TIMEOUT.CHECKING);
						_TimeoutTimer.Stop(TIMEOUT.RESTART);

						CloseProgressDialog();

						if (IPConfig.UnitList.Count == 0)
							this.IpMessage = Res.IP_MES_NOTFOUND_UNIT;

					}
				}
			}
			catch (Exception err)
			{
				LoggingHelper.ErrorLog(err);
			}
		}
		
		private bool CanSendIpSetting()
		{
			// Enabled while any unit has unsent changes; UnitListChanged refreshes it.
			return IPConfig.UnitList.Any(item => item.IsUpdated);
		}

		// move next
		public void IpMoveNextCmdExecute()
		{
			// Moving on starts version queries for every unit in the good IP list.
			this.GetVersionListCommnad.Execute();
		}

		private bool CanIpMoveNextCmdCanExecute()
		{
			// Requires a good unit with the model name checked here and no unsent changes.
			return (SelectedGoodIp != null) && (SelectedGoodIp.ModelName == "M-864D") && (SelectedGoodIp.IsUpdated == false);
		}
		#endregion
		// version event slot
		#region version-setting

		// get version
		private void GetVersionListCmdExecute()
		{
			try
			{
				// Only the target list is cleared; the good and bad version lists keep their
				// contents until the last answer calls CheckFirmwareVersion. With an empty good IP
				// list no query is queued, so that call never happens and the old contents remain.
				this.VersionMessage = Res.VER_MES_GETTINGVERSION;
				_VersionTargetList.Clear();
				foreach (TOAIPCFG item in GoodIpList)
				{
					// Each VersionConfig reports back to DoResultVersionConfig, which removes it
					// from this list.
					_QueryVersionList.Add(new VersionConfig(item, this.DoResultVersionConfig));
				}
			}
			catch (Exception err)
			{
				LoggingHelper.ErrorLog(err);
			}
		}

		// delete firm unit
		private void DeleteFirmUnitCmdExecute()
		{
			try
			{
				if (SelectedVersionUnit == null)
					return;

				// The unit is removed from the version target list only; reclassifying then drops
				// it from both version lists.
				TCPIPSettingInfo tcpis = GetInfoFromIPAddress(SelectedVersionUnit.HostAddress);
				if (tcpis != null)
					_VersionTargetList.Remove(tcpis);
				CheckFirmwareVersion();
			}
			catch (Exception err)
			{
				LoggingHelper.ErrorLog(err);
			}
		}
		private bool IsVersionUnitSelected()
		{
			return this.SelectedVersionUnit != null;
		}


		// update firmware
		private void FirmUpdateCmdExecute()
		{
			try
			{
				var answer = MessageBox.Show(Application.Current.MainWindow,
					Res.MES_PREFIRMUPDATE,
					MELDARIA.M864D.Data.Properties.Resources.PRODUCT_NAME_SHORT,
					MessageBoxButton.YesNo, MessageBoxImage.Information);
				// Any answer other than No or Cancel continues; with YesNo that means Yes.
				if (answer == MessageBoxResult.No || answer == MessageBoxResult.Cancel)
					return;

				IPAddress ipaTarget = this.SelectedBadVersion.HostAddress;
				// Before the update the unit's data may be backed up; BeginFinalize then offers it back.
				ConfirmBackupDlg dlgConfirm = new ConfirmBackupDlg();
				dlgConfirm.ShowDialog();
				// Choosing Backup only runs DoBackup, and no update starts from this call; any
				// other result leaves the unit untouched.
				if (dlgConfirm.ResultAction == ConfirmBackupDlg.ResultActionType.Backup)
					DoBackup(this.SelectedBadVersion);
				else if (dlgConfirm.ResultAction == ConfirmBackupDlg.ResultActionType.Update)
					DoFirmwareUpdate(ipaTarget);
			}
			catch (Exception err)
			{
				LoggingHelper.ErrorLog(err);
			}
		}
		private bool IsSelectedBadVersionUnit()
		{
			return this.SelectedBadVersion != null;
		}


		// move next
		public void VersionMoveNextCmdExecute()
		{
			try
			{
				// The selected good IP unit's address, mask and gateway are copied into the shared
				// setting object from DataStatic; nothing is copied when no good unit is selected.
				IPSettingDataObj idobj = DataStatic.GetIPSettingDataObj();
				TOAIPCFG ti = this.SelectedGoodIp;
				if (ti != null)
				{
					idobj.IPAddress = ti.HostAddress;
					idobj.SubnetMask = ti.SubnetMask;
					idobj.DefaultGateway = ti.DefaultGW;
				}
			}
			catch (Exception err)
			{
				LoggingHelper.ErrorLog(err);
			}
		}
		private bool CanVersionMoveNextCmdCanExecute()
		{
			return SelectedGoodVersion != null;
		}

		#endregion
		// version operation
		#region version update
		// update-event
		void AddUpdateHandler(FirmUpdateManager dm)
		{
			// Handlers are attached before BeginFirmwareUpdate, so the first events have a
			// listener; EndUpdate removes them on both completion and abort.
			dm.NotifyProgressEvent += OnNotifyUpdateProgress;
			dm.NotifyCompletedEvent += OnNotifyUpdateCompleted;
			dm.NotifyAbortedEvent += OnNotifyAbortedEvent;
		}
		void RemoveUpdateHandler(FirmUpdateManager dm)
		{
			dm.NotifyProgressEvent -= OnNotifyUpdateProgress;
			dm.NotifyCompletedEvent -= OnNotifyUpdateCompleted;
			dm.NotifyAbortedEvent -= OnNotifyAbortedEvent;
		}

		void DoFirmwareUpdate(IPAddress ipaTarget)
		{
			// A new manager is created for each update; its status text is shown on the matching
			// bad-version entry, if there is one.
			FirmUpdateManager dm = new FirmUpdateManager();
			this.AddUpdateHandler(dm);

			dm.BeginFirmwareUpdate(ipaTarget);
			TCPIPSettingInfo ti = null;
			foreach (TCPIPSettingInfo item in this.BadVersionList)
				if (item.HostAddress.Equals(ipaTarget))
				{
					ti = item;
					break;
				}
			if (ti != null)
				ti.StatusString = Res.VER_MES_UPDATE_FIRMWARE;

			ShowProgressDialog(Res.MES_INFIRMUPDATE);
		}
		void EndUpdate(FirmUpdateManager fum)
		{
			if (fum != null)
				this.RemoveUpdateHandler(fum);

			// Versions are queried again so the updated unit is reclassified once it answers.
			this.GetVersionListCmdExecute();
			CloseProgressDialog();
		}

		void BeginFinalize(IPAddress ipaTarget)
		{
			// If a backup from this session is still on disk, the user may send it back. Yes
			// starts the restore and skips the plain completion box, since EndSendBackup shows its
			// own message.
			if (_bBackupFileExisted == true)
			{
				var answer = MessageBox.Show(Application.Current.MainWindow,
					Res.VER_MES_UPDATE_FIRMWARE_COMPLETED,
					Res.VER_MES_SENDBACKUPDATA,
					MessageBoxButton.YesNo, MessageBoxImage.Information);
				if (answer == MessageBoxResult.Yes)
				{
					SendBackup(ipaTarget);
					return;
				}
			}
			MessageBox.Show(Application.Current.MainWindow,
					Res.VER_MES_UPDATE_FIRMWARE_COMPLETED,
					MELDARIA.M864D.Data.Properties.Resources.PRODUCT_NAME,
					MessageBoxButton.OK, MessageBoxImage.Information);

		}
		#endregion
		// version check & backup
		#region version check & backup
		void DoResultVersionConfig(VersionConfig cfgVersion, bool bSuccess)
		{
			try
			{
				if (bSuccess)
				{
					// Only successful answers become entries, and a host address already in the
					// target list is not added twice; a failed query still counts toward
					// finishing.
					TCPIPSettingInfo tcpis = new TCPIPSettingInfo(cfgVersion.ResultConfig);
					tcpis.VersionNo = cfgVersion.VersionNo;

					if (GetInfoFromIPAddress(tcpis.HostAddress) == null)
						_VersionTargetList.Add(tcpis);
				}
				_QueryVersionList.Remove(cfgVersion);
				// The last answer triggers classification and closes the progress dialog.
				if (_QueryVersionList.Count == 0)
				{
					CheckFirmwareVersion();
					CloseProgressDialog();
				}
			}
			catch (Exception err)
			{
				LoggingHelper.ErrorLog(err);
			}
		}
		TCPIPSettingInfo GetInfoFromIPAddress(IPAddress ipaTarget)
		{
			// Linear search by host address; returns the first match, or null when none matches.
			foreach (TCPIPSettingInfo tcpis in _VersionTargetList)
			{
				if (tcpis.HostAddress.Equals(ipaTarget))
					return tcpis;
			}
			return null;
		}
		void CheckFirmwareVersion()
		{
			bool _bPrevious = false;

			_GoodVersionList.Clear();
			_BadVersionList.Clear();
			foreach (TCPIPSettingInfo item in _VersionTargetList)
			{
				// Supported and any unrecognized result go to the good list. Newer and Older both
				// go to the bad list, and Newer also sets the flag that shows the newer-firmware
				// dialog once after sorting.
				switch (VersionCheckHelper.CheckVersion(item.VersionNo))
				{
					case VersionComparison.Supported:
					default:
						if (_GoodVersionList.Contains(item) == false)
							_GoodVersionList.Add(item);
						break;
					case VersionComparison.Newer:
						_bPrevious = true;
						if (_BadVersionList.Contains(item) == false)
							_BadVersionList.Add(item);
						break;
					case VersionComparison.Older:
						if (_BadVersionList.Contains(item) == false)
							_BadVersionList.Add(item);
						break;
				}
			}

			// The message is the all-controllable text when every unit is supported and there is
			// at least one, the unsupported text when any unit is bad, and the no-device text when
			// there are no units.
			if ((_BadVersionList.Count == 0) && (this.GoodVersionList.Count != 0))
				this.VersionMessage = Res.VER_MES_CONTROLLABLE_ALL;
			else if (_BadVersionList.Count != 0)
				this.VersionMessage = Res.VER_MES_UNSUPPORTED_FIRMWARE;
			else
				this.VersionMessage = Res.NW_MES_NODEVICE;

			this.RaisePropertyChanged(() => this.GoodVersionList);
			this.RaisePropertyChanged(() => this.BadVersionList);

			if (_GoodVersionList.Count > 0)
			{
				foreach (var item in _GoodVersionList)
				{
					if (item.meldariaIPCFG.ModelName == "M-864D")
					{
						this.SelectedGoodVersion = item;
						break;
					}
				}
			}

			if (_bPrevious == true)
				Network.ShowFirmwareVersionErrorMessageDlg(ConnectingStatus.NewerVersion);

			this.FirmUpdateCommnad.RaiseCanExecuteChanged();
			this.VersionNextCommnad.RaiseCanExecuteChanged();
		}

		void DoBackup(TCPIPSettingInfo tisi)
		{
			var sfd = M864DDocument.GetDocument().CreateSaveFileDialog();
			// The save dialog is the Windows Forms one, so its result is compared with
			// DialogResult.OK; the chosen path is kept for EndBackup, and the file version follows
			// the unit's VersionNo.
			if (sfd.ShowDialog() == System.Windows.Forms.DialogResult.OK)
			{
				_BackupFilePath = sfd.FileName;
				uint fileVersion = DataConst.GetSupportedFileVersion(tisi.VersionNo);
				BeginBackup(tisi.HostAddress, fileVersion);

				ShowProgressDialog(Res.MES_INBACKUP);

			}
		}
		// attach handler
		void AddBackupHandler(TcpNetworkManager tnm)
		{
			// The manager is a shared instance, so each Begin call adds these handlers and every
			// end path must remove them; otherwise each handler would run twice on the next
			// transfer.
			tnm.NotifyReceiveBackupProgressState += OnNotifyBackupReceiveProgressState;
			tnm.NotifyFTPBackupReceiveComplete += OnNotifyFTPBackupReceiveCompleted; // ftp user data received from m-864d
			tnm.NotifyCurrentBackupReceiveComplete += OnNotifyCurrentBackupReceiveCompleted; // event user data received from m-864d

			tnm.NotifyConnectEditPort += OnNotifyBackupReceiveConnected;
			tnm.NotifyDisconnectEditPort += OnNotifyBackupReceiveDisconnected;
			tnm.NotifyCloseEditPort += OnNotifyBackupReceiveClosed;
		}
		void RemoveBackupHandler(TcpNetworkManager tnm)
		{
			tnm.NotifyReceiveBackupProgressState -= OnNotifyBackupReceiveProgressState;
			tnm.NotifyFTPBackupReceiveComplete -= OnNotifyFTPBackupReceiveCompleted; // ftp user data received from m-864d
			tnm.NotifyCurrentBackupReceiveComplete -= OnNotifyCurrentBackupReceiveCompleted; // event user data received from m-864d

			tnm.NotifyConnectEditPort -= OnNotifyBackupReceiveConnected;
			tnm.NotifyDisconnectEditPort -= OnNotifyBackupReceiveDisconnected;
			tnm.NotifyCloseEditPort -= OnNotifyBackupReceiveClosed;
		}

		void BeginBackup(IPAddress ipaTarget, uint nFileVersion)
		{
			TcpNetworkManager tnm = TcpNetworkManager.GetInstance();
			this.AddBackupHandler(tnm);

			// Order: set the target, open the edit port, then begin receiving the backup.
			tnm.Prepare(ipaTarget);
			tnm.BeginOpenEditPort();
			tnm.BeginReceiveBackup();

			TCPIPSettingInfo tcpis = this.GetInfoFromIPAddress(ipaTarget);
			if (tcpis != null)
			{
				tcpis.StatusString = Res.MES_INBACKUP;
			}
		}
		void EndBackup(DataEditManager ds)
		{
			TCPIPSettingInfo tcpis = this.GetInfoFromIPAddress(ds.TargetIPAddress);
			if (tcpis != null)
				tcpis.StatusString = String.Empty;
			RemoveBackupHandler(TcpNetworkManager.GetInstance());

			CloseProgressDialog();

			// The file is written with the file version for the unit's VersionNo and with the data
			// collected by the edit manager; only after that is the flag set that lets
			// BeginFinalize offer a restore.
			uint fileVersion = DataConst.GetSupportedFileVersion(tcpis.VersionNo);
			M864DDocument.GetDocument().CreateBackupFile(_BackupFilePath, ds.TargetIPAddress, fileVersion, ds.BackupData);

			System.Windows.MessageBox.Show(System.Windows.Application.Current.MainWindow, Res.VER_MES_COMPLETE_BACKUP, Res.VER_BACKUP_DATA, MessageBoxButton.OK, MessageBoxImage.Information);
			_bBackupFileExisted = true;
		}
		void AbortBackup(DataEditManager ds)
		{
			RemoveBackupHandler(TcpNetworkManager.GetInstance());
			CloseProgressDialog();

			// A failed backup or restore leaves no backup to offer, and its temporary files are
			// removed.
			_bBackupFileExisted = false;
			ds.DeleteTempFiles();
		}

		void SendBackup(IPAddress ipaTarget)
		{
			// BeginSendBackup attaches the same handlers as a backup and sets the sending status;
			// completion comes through EndSendBackup.
			this.BeginSendBackup(ipaTarget);
			ShowProgressDialog(Res.MES_SENDING);
		}
		void BeginSendBackup(IPAddress ipaTarget)
		{
			TcpNetworkManager tnm = TcpNetworkManager.GetInstance();
			this.AddBackupHandler(tnm);

			tnm.Prepare(ipaTarget);
			tnm.BeginOpenEditPort();
			tnm.BeginSendBackup();

			TCPIPSettingInfo tcpis = this.GetInfoFromIPAddress(ipaTarget);
			if (tcpis != null)
				tcpis.StatusString = Res.MES_SENDING;
		}

		void EndSendBackup(DataEditManager ds)
		{
			TCPIPSettingInfo tcpis = this.GetInfoFromIPAddress(ds.TargetIPAddress);
			if (tcpis != null)
				tcpis.StatusString = String.Empty;
			RemoveBackupHandler(TcpNetworkManager.GetInstance());

			CloseProgressDialog();

			System.Windows.MessageBox.Show(System.Windows.Application.Current.MainWindow, Res.VER_MES_COMPLETED, Res.VER_MES_COMPLETED, MessageBoxButton.OK, MessageBoxImage.Information);
			// After the restore the flag is cleared, so a later update does not offer the same
			// backup again, and the temporary files are removed.
			_bBackupFileExisted = false;
			ds.DeleteTempFiles();
		}
		
		#endregion
		
	}
}
