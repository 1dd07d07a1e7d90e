/*
 * Holds the device status shown to the UI: connection, fan, front panel lock and front panel
 * separation. External remote status and ZM board status are derived from other data on each read.
 * The public setters for lock and separation also send a request through DataDynamic, while the
 * Apply* methods store received values and only notify. ResetStatusData writes the fields
 * directly, so it issues no requests.
 */
using System;

// Add
using MELDARIA.WPFHelper;
using MELDARIA.MVVMHelper;

namespace MELDARIA.M864D.Data
{
  /// <summary>
  /// 機器状態を表すオブジェクト
  /// メッセージ「MAIN/04」取得情報をインスタンス化して保持する
  /// </summary>
  public class UnitStatusObj : DataModelBase, IDynamicData
  {
    #region コンストラクタ
    /// <summary>
    /// コンストラクタ
    /// </summary>
    public UnitStatusObj()
    {
      try
      {
        // Writes fields directly, so building the object sends no lock or separation request.
        ResetStatusData();
      }
      catch (Exception ex)
      {
        LoggingHelper.ErrorLog(ex);
        throw ex;
      }
    }
    #endregion コンストラクタ

    #region プロパティ

    #region ConnectStatus（プロパティ）

    private ConnectState _ConnectStatus;
    /// <summary>
    /// メッセージ「MAIN/04」
    /// ８９６４Ｅ本体の接続の状態
    /// </summary>
    public ConnectState ConnectStatus
    {
      get { return this._ConnectStatus; }
      set
      {
        this._ConnectStatus = value;
        // ExternalRemoteStatus and ZMStatus are notified as well, because the first is derived
        // from this value and the second is re-read whenever a binding sees the change.
        base.OnNotifyPropertyChanged("ConnectStatus");
        base.OnNotifyPropertyChanged("ExternalRemoteStatus");
        base.OnNotifyPropertyChanged("ZMStatus");
      }
    }
    #endregion ConnectStatus（プロパティ）

    #region FanStatus（プロパティ）

    private FanState _FanStatus;
    /// <summary>
    /// メッセージ「MAIN/06」
    /// ファンの状態
    /// </summary>
    public FanState FanStatus
    {
      get { return this._FanStatus; }
      // Only ApplyFanStatusData assigns this from outside the setter.
      private set
      {
        this._FanStatus = value;
        base.OnNotifyPropertyChanged("FanStatus");
      }
    }
    #endregion FanStatus（プロパティ）

    #region ZMStatus（プロパティ）

    /// <summary>
    /// ZMボードの認識状態
    /// </summary>
    public ZMState ZMStatus
    {
      get
      {
        // Starts at NoUse. It becomes Normal when a matching board has a type other than None, and
        // Error at the first board whose static type differs from its recognized state. For
        // example, if all boards are None and recognized as 0, the result stays NoUse.
        ZMState nRet = ZMState.NoUse;
        foreach (int ZMID in DataConst.ZMIDNoEnumeration())
        {
          // 保持しているZMボードの動的状態認識と静的状態認識が相違ならばエラー
          ZMRecognizeStatusObj objZMDynamicStatus = DataDynamic.Instance.GetZMRecognizeStatusObj(ZMID);
          ZMDataObj objZMData = DataStatic.Instance.GetZMDataObjClone(ZMID);
          // Compares the integer value of the configured board type with the recognized status
          // code.
          if (Convert.ToInt32(objZMData.RMType) == objZMDynamicStatus.RecognizeStatus)
          {
            if (objZMData.RMType != ZMType.None)
            {
              nRet = ZMState.Normal;
            }
          }
          else
          {
            nRet = ZMState.Error;
            break;
          }
        }

        return nRet;
      }
    }
    /// <summary>
    /// メインパネルの動きから、ZM状態通知を行う
    /// </summary>
    public void RefreshZMStatusData()
    {
      // ZMStatus has no backing field, so callers must use this method to make bindings re-read
      // it.
      base.OnNotifyPropertyChanged("ZMStatus");
    }
    #endregion ZMStatus（プロパティ）

    #region FrontPanelLockStatus（プロパティ）

    private FrontPanelLockState _FrontPanelLockStatus;
    /// <summary>
    /// メッセージ「MAIN/09」
    /// ８９６４Ｅ本体のロック・アンロックの状態
    /// </summary>
    public FrontPanelLockState FrontPanelLockStatus
    {
      get { return this._FrontPanelLockStatus; }
      set
      {
        // Every assignment sends a lock request, even when the value does not change.
        this._FrontPanelLockStatus = value;
        base.OnNotifyPropertyChanged("FrontPanelLockStatus");
        //切り替わりについての処理
        DataDynamic.Instance.FrontPanelLockRequest((int)_FrontPanelLockStatus);
      }
    }
    #endregion FrontPanelLockStatus（プロパティ）

    #region ExternalRemoteStatus（プロパティ）

    /// <summary>
    /// 外部制御状態
    /// </summary>
    public ExternalRemoteState ExternalRemoteStatus
    {
      get
      {
        //リモート時は
        switch (ConnectStatus)
        {
          // Online maps to REMOTE; any other connection state maps to UNREMOTE.
          case ConnectState.Online: return ExternalRemoteState.REMOTE;
          case ConnectState.Offline:
          default: return ExternalRemoteState.UNREMOTE;
        }
      }
    }
    #endregion ExternalRemoteStatus（プロパティ）

    #region LocalStatus（プロパティ）

    private LocalState _LocalStatus;
    /// <summary>
    /// メッセージ「MAIN/雑B」
    /// フロントパネルの分離、一体の状態
    /// </summary>
    public LocalState LocalStatus
    {
      get { return this._LocalStatus; }
      set
      {
        // As with the lock state, every assignment sends a separation request.
        this._LocalStatus = value;
        base.OnNotifyPropertyChanged("LocalStatus");
        //切り替わりについての処理
        DataDynamic.Instance.FrontPanelSeparateRequest((int)_LocalStatus);
      }
    }
    #endregion LocalStatus（プロパティ）

    #endregion プロパティ


    #region ApplyData（受信データによってMAIN/04を編集する）

    /// <summary>
    /// ファンの状態の編集
    /// </summary>
    public void ApplyFanStatusData(int nSTATUS)
    {
      //ファンのステータス
      this.FanStatus = (FanState)nSTATUS;
    }

    /// <summary>
    /// ロック・アンロックの状態の編集
    /// </summary>
    public void ApplyFrontPanelLockStatusData(int nLOCKSTATUS)
    {
      //フロントパネルロック
      this._FrontPanelLockStatus = (FrontPanelLockState)nLOCKSTATUS;
      // Bypasses the setter, so a state received from the device does not send a
      // FrontPanelLockRequest back.
      base.OnNotifyPropertyChanged("FrontPanelLockStatus");
    }

    public void ApplyFrontPanelSeparateStatusData(int nSTATUS)
    {
      ////フロントパネル分離
      this._LocalStatus = (LocalState)nSTATUS;
      // Bypasses the setter, so no FrontPanelSeparateRequest is sent.
      base.OnNotifyPropertyChanged("LocalStatus");
    }
    #endregion

    #region メンバメソッド

    #region 機器状態データのみ初期化を行う
    /// <summary>
    /// 機器状態データのみ初期化を行う
    /// </summary>
    public void ResetStatusData()
    {
      //接続情報
      this._ConnectStatus = ConnectState.Offline;

      //ﾌｧﾝ状態
      this._FanStatus = FanState.Normal;

      //フロントパネルロック
      this._FrontPanelLockStatus = FrontPanelLockState.UNLOCK;

      //外部制御状態は使用しないため初期化しない

      //フロントパネル分離
      this._LocalStatus = LocalState.LOCAL;


      //  接続に伴うステータスデータ初期化通知
      base.OnNotifyPropertyChanged("ConnectStatus");
      // All six properties are notified, including the derived ones, because the fields were
      // changed without their setters.
      base.OnNotifyPropertyChanged("FanStatus");
      base.OnNotifyPropertyChanged("ZMStatus");
      base.OnNotifyPropertyChanged("FrontPanelLockStatus");
      base.OnNotifyPropertyChanged("ExternalRemoteStatus");
      base.OnNotifyPropertyChanged("LocalStatus");
    }
    #endregion 機器状態データのみ初期化を行う

    #endregion
  }
}
