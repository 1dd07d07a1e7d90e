/*
 * Backs the maintenance screen: a real-time log grid fed by the DataLog singleton, a second grid
 * loaded from a CSV file, a save command and a pause toggle. The constructor subscribes to
 * connection-status and log events on the DataDynamic and DataLog singletons, and OnDispose
 * removes the same handlers. Every change to the toggle is broadcast through the static
 * LogRecieveRequested event. Going offline clears the toggle and records that it did so, and
 * reconnecting restores it. Failures in handlers and commands are logged and swallowed, while
 * failures in the constructor are logged and rethrown.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using MELDARIA.MVVMHelper;
using System.Windows.Input;
using MELDARIA.M864D.Data;
using MELDARIA.WPFHelper;


namespace MELDARIA.M864D.ConfigCtrl
{
	/// <summary>
	/// メンテナンス設定ビューモデル
	/// </summary>
	public class MaintenanceSettingViewModel : ViewModelBase, ISettingViewModel
	{
    /// <summary>
    /// ログ受信要求イベント
    /// </summary>
    public static event EventHandler<NotifyRealTimeLogDataRequestEventArgs>    LogRecieveRequested;

    // Commands
    private ICommand    _RealTimeDataFileSaveCmd;

    /// <summary>
    /// Drives both the button text and whether incoming real-time entries are added to the grid.
    /// </summary>
    private bool        _IsPauseBtnChecked  = false;// 通信停止ボタンチェック有無

    private LogDataGridViewModel  _RealTimeDataGridViewModel;

    private ICommand    _DataFileOpenCmd;

    /// <summary>
    /// A separate grid model, so entries loaded from a CSV file never mix with live entries.
    /// </summary>
    private LogDataGridViewModel  _CSVDataGridViewModel;

    /// <summary>
    /// Set only when going offline cleared the toggle, so the next Online event can switch it back
    /// on.
    /// </summary>
    private bool        _IsStopedByForce;

    public MaintenanceSettingViewModel()
		{
			try
			{
        DataDynamic.Instance.NotifyUnitConnectStatusChanged     += new EventHandler<NotifyUnitConnectStatusEventArgs>(DataDynamic_NotifyUnitConnectStatusChanged);
        DataLog.Instance.NotifyRefreshRealTimeLogView           += new EventHandler(DataLog_NotifyRefreshRealTimeLogView);
        DataLog.Instance.NotifyRealTimeLogDataUpdated           += new EventHandler<NotifyRealTimeLogDataUpdatedEventArgs>(DataLog_NotifyRealTimeLogDataUpdated);
      }
			catch (Exception ex)
			{
        LoggingHelper.ErrorLog(ex);
        throw ex;
			}
		}
    /// <summary>
    /// Dispose
    /// </summary>
    /// <param name="bDisposing"></param>
    protected override void OnDispose(bool bDisposing)
    {
      // Removing freshly created delegates works because delegate equality compares target and
      // method. Without these removals, the singletons keep this object reachable and keep calling
      // its handlers.
      DataDynamic.Instance.NotifyUnitConnectStatusChanged   -= new EventHandler<NotifyUnitConnectStatusEventArgs>(DataDynamic_NotifyUnitConnectStatusChanged);
      DataLog.Instance.NotifyRefreshRealTimeLogView         -= new EventHandler(DataLog_NotifyRefreshRealTimeLogView);
      DataLog.Instance.NotifyRealTimeLogDataUpdated         -= new EventHandler<NotifyRealTimeLogDataUpdatedEventArgs>(DataLog_NotifyRealTimeLogDataUpdated);
    }

    #region "Properties"
    /// <summary>
    /// ビューの名称
    /// </summary>
    public string ViewName
    {
      get { return M864D.ConfigCtrl.Properties.Resources.MEINTENANCE_TITLE; }
    }

    /// <summary>
    /// オンライン状態
    /// </summary>
    public bool IsOnline
    {
      // Read from DataDynamic on each access; the connection-status handler raises the change
      // notification.
      get { return DataDynamic.IsOnline; }
    }


    /// <summary>
    /// ボタンテキスト
    /// </summary>
    public string PauseBtnText
    {
      get 
      { 
        if(IsPauseBtnChecked == true)
        {
          return M864D.ConfigCtrl.Properties.Resources.MEINTENANCE_BTN_REFRESH_START;
        }
        else
        {
          return M864D.ConfigCtrl.Properties.Resources.MEINTENANCE_BTN_REFRESH_STOP;
        }
      }
    }

    /// <summary>
    /// 通信停止ボタンチェック有無
    /// </summary>
    public bool IsPauseBtnChecked
    {
      get { return _IsPauseBtnChecked; }
      set 
      { 
        // There is no equality check, so every assignment, even of the current value, raises both
        // notifications and the LogRecieveRequested event with the new state.
        _IsPauseBtnChecked = value;
        OnPropertyChanged("IsPauseBtnChecked");
        OnPropertyChanged("PauseBtnText");

        // 通信停止ボタンチェック有無について通信管理に通知
        if (LogRecieveRequested != null)
          LogRecieveRequested(this, new NotifyRealTimeLogDataRequestEventArgs(_IsPauseBtnChecked));

      }
    }

    /// <summary>
    /// ログファイル保存コマンド
    /// </summary>
    public ICommand RealTimeDataFileSaveCmd
    {
      get
      {
        // Created on first access and reused afterwards, so bindings always get the same command
        // instance.
        if(_RealTimeDataFileSaveCmd == null)
        {
          _RealTimeDataFileSaveCmd = new DelegateCommand(RealTimeDataFileSaveCmdExecute);
        }
        return _RealTimeDataFileSaveCmd;
      }
    }

    /// <summary>
    /// リアルタイムログビューモデル
    /// </summary>
    public LogDataGridViewModel RealTimeDataGridViewModel
    {
      get
      {
        // Built lazily. The log event handlers go through this property, so the grid exists even
        // if no binding has read it yet.
        if(_RealTimeDataGridViewModel == null)
        {
           _RealTimeDataGridViewModel = new LogDataGridViewModel();
        }
        return _RealTimeDataGridViewModel;
      }
    }
    /// <summary>
    /// CSVログデータファイル読み出しコマンド
    /// </summary>
    public ICommand DataFileOpenCmd
    {
      get
      {
        if (_DataFileOpenCmd == null)
        {
          _DataFileOpenCmd = new DelegateCommand(CSVDataFileOpenCmdExecute);
        }
        return _DataFileOpenCmd;
      }
    }

    /// <summary>
    /// CSVログビューモデル
    /// </summary>
    public LogDataGridViewModel CSVDataGridViewModel
    {
      get
      {
        if (_CSVDataGridViewModel == null)
        {
          _CSVDataGridViewModel = new LogDataGridViewModel();
        }
        return _CSVDataGridViewModel;
      }
    }
    #endregion

    #region "Commands"
    /// <summary>
    /// ユニット接続状態が更新された
    /// </summary>
    /// <param name="sender"></param>
    /// <param name="e"></param>
    private void DataDynamic_NotifyUnitConnectStatusChanged(object sender, NotifyUnitConnectStatusEventArgs e)
    {
      try
      {
        OnPropertyChanged("IsOnline");
        // Example: the toggle is on and the unit goes offline, so the toggle becomes false and the
        // flag is set. On Online the toggle becomes true again and the flag clears.
        if (e.ConnectState == ConnectState.Offline)
        {
          if (IsPauseBtnChecked == true)
          {
            IsPauseBtnChecked = false;
            _IsStopedByForce  = true;
          }
        }
        else if (e.ConnectState == ConnectState.Online)
        {
          if (_IsStopedByForce == true)
          {
            IsPauseBtnChecked = true;
            _IsStopedByForce  = false;
          }
          else if (IsPauseBtnChecked == true)
          {
            // Assigning the same value again re-sends LogRecieveRequested with true after
            // reconnecting.
            IsPauseBtnChecked = true;
          }
        }
      }
      catch (Exception ex)
      {
        LoggingHelper.ErrorLog(ex);
      }
    }

    /// <summary>
    /// リアルタイムログビューのリフレッシュ要求を受けた
    /// </summary>
    /// <param name="sender"></param>
    /// <param name="e"></param>
    void DataLog_NotifyRefreshRealTimeLogView(object sender, EventArgs e)
    {
      try
      {
        // Hands the whole RealTimeLogs collection to the grid, whatever the toggle state.
        RealTimeDataGridViewModel.RefreshLogView(DataLog.Instance.RealTimeLogs);
      }
      catch (Exception ex)
      {
        LoggingHelper.ErrorLog(ex);
      }
    }

    /// <summary>
    /// リアルタイムログデータが更新されたことを通知された
    /// </summary>
    /// <param name="sender"></param>
    /// <param name="e"></param>
    private void DataLog_NotifyRealTimeLogDataUpdated(object sender, NotifyRealTimeLogDataUpdatedEventArgs e)
    {
      try
      {
        // Single new entries are added only while the toggle is true; entries that arrive
        // otherwise are not added here.
        if (IsPauseBtnChecked == true)
        {
          RealTimeDataGridViewModel.AddLogView(e.DataObj);
        }
      }
      catch (Exception ex)
      {
        LoggingHelper.ErrorLog(ex);
      }
    }

    /// <summary>
    /// リアルタイムデータファイル保存コマンドを実行
    /// </summary>
    private void RealTimeDataFileSaveCmdExecute()
    {
      try
      {
        DataLog.Instance.SaveRealTimeDataFile();
      }
      catch (Exception ex)
      {
        LoggingHelper.ErrorLog(ex);
      }
    }

    /// <summary>
    /// CSVログデータファイル読み出しコマンドを実行
    /// </summary>
    private void CSVDataFileOpenCmdExecute()
    {
      try
      {
        bool Res = DataLog.Instance.OpenDataFile();
        // The CSV grid is refreshed only when OpenDataFile reports success; otherwise its previous
        // contents stay.
        if (Res == true)
        {
          CSVDataGridViewModel.RefreshLogView(DataLog.Instance.CSVFileLogs);
        }
      }
      catch (Exception ex)
      {
        LoggingHelper.ErrorLog(ex);
      }
    }
    #endregion

    #region パネルパラメータ転送可否制御メソッド
    /// <summary>
    /// OKキーを押下した
    /// </summary>
    public void OKExecute()
    {

    }

    /// <summary>
    /// OKキーを押下可能か
    /// </summary>
    /// <returns></returns>
    public bool CanOKExecute()
    {
      // OK is always allowed on this screen.
      return true;
    }
    #endregion
  }
}
