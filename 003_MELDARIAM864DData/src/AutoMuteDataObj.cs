/*
 * Groups one box's auto-mute parameter objects into a mono list and a stereo list, and keeps the
 * L/R stereo pair of the matrix's current channel in step. Changes arrive through the handlers
 * wired to the two public delegate fields, the matrix's mono/stereo event and the first mono
 * object's PropertyChanged. The handlers copy reduction level and hold time to both L and R. They
 * mirror enable flags across L/R and, in stereo, across Bus1 and Bus2. Protection level is read
 * from the first mono object and gates paste and clear.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Windows;
using MELDARIA.MVVMHelper;
using MELDARIA.WPFHelper;

namespace MELDARIA.M864D.Data
{
  [Serializable]
  public class AutoMuteDataObj : DataModelBase, IBoxDataObjBase, INotifyPropertyChanged, ICopyPasteData
  {
    public AutoMuteDataObj(BoxEntity entBox, List<IParamData> CurrentDataObjCollection, MatrixStereoChDataObj objMatrix, Func<int, bool> funcIsStereoInputMono)
    {
      try
      {
        this.BoxEntity = entBox;
        // Sorts by runtime type and keeps input order; any other IParamData is ignored.
        // GetStereoDataObj depends on this order, expecting channel 0 L/R followed by channel 1
        // L/R.
        foreach (IParamData obj in CurrentDataObjCollection)
        {
          if (obj is AutoMuteMonoDataObj)
            this._lstMonoDataObj.Add(obj as AutoMuteMonoDataObj);
          else if (obj is AutoMuteStereoDataObj)
            this._lstStereoDataObj.Add(obj as AutoMuteStereoDataObj);
        }

        this.MatrixObj = objMatrix;
        this.MatrixObj.NotifyMatrixIsMonoChanged += new EventHandler<MatrixIsMonoChangedEventArgs>(objMatrixStereoChData_IsMonoChanged);

        // Only the first mono object is watched for ProtectionLevel changes, matching the getter,
        // which reads that object alone. An empty mono list makes this indexer throw, so the
        // collection must contain at least one mono object.
        if (MonoDataObjList[0] != null)
          MonoDataObjList[0].PropertyChanged += new PropertyChangedEventHandler(objMonoData_PropertyChanged);

        this._funcIsStereoInputMono = funcIsStereoInputMono;

        // Both delegate fields are wired before the stereo objects receive this instance below.
        // Nothing in this class invokes them.
        this.AutoMuteReductionHoldTimeChangedEventHandler += objStereoData_AutoMuteReductionHoldTimeChanged;
        this.AutoMuteIsEnableChangedEventHandler += objStereoData_AutoMuteIsEnableChanged;

        foreach (AutoMuteStereoDataObj objDataObj in _lstStereoDataObj)
        {
          objDataObj.AttachLinkEventHandler(this);
        }
      }
      catch (Exception ex)
      {
        LoggingHelper.ErrorLog(ex);
        throw ex;
      }
    }

    public BoxEntity BoxEntity { get; private set; }

    /// <summary>
    /// Reads from the first mono object but writes to every mono and stereo object. IsProtected is
    /// notified too because it is derived from this value.
    /// </summary>
    public ProtectionLevel ProtectionLevel
    {
      get
      {
        AutoMuteMonoDataObj data1 = MonoDataObjList[0];
        return data1.ProtectionLevel;
      }
      set
      {
        foreach (AutoMuteMonoDataObj data2 in MonoDataObjList)
        {
          data2.ProtectionLevel = value;
        }
        foreach (AutoMuteStereoDataObj data3 in StereoDataObjList)
        {
          data3.ProtectionLevel = value;
        }
        this.OnNotifyPropertyChanged("ProtectionLevel");
        this.OnNotifyPropertyChanged("IsProtected");
      }
    }
    public bool IsProtected
    {
      get
      {
        // A level that ranks above the logon level is protected, and an equal level is not.
        if (this.ProtectionLevel <= DataDynamic.UserLogonLevel)  //ユーザレベルを超えていればならば保護されている
          return false;
        else
          return true;
      }
    }

    private List<AutoMuteMonoDataObj> _lstMonoDataObj = new List<AutoMuteMonoDataObj>();
    public List<AutoMuteMonoDataObj> MonoDataObjList
    {
      get
      {
        return this._lstMonoDataObj;
      }
    }

    private List<AutoMuteStereoDataObj> _lstStereoDataObj = new List<AutoMuteStereoDataObj>();
    public List<AutoMuteStereoDataObj> StereoDataObjList
    {
      get
      {
        return this._lstStereoDataObj;
      }
    }

    private MatrixStereoChDataObj MatrixObj { get; set; }
    public EventHandler<AutoMuteReductionHoldTimeChangedEventArgs> AutoMuteReductionHoldTimeChangedEventHandler;
    public EventHandler<AutoMuteIsEnableChangedEventArgs> AutoMuteIsEnableChangedEventHandler;

    private void objMonoData_PropertyChanged(object sender, PropertyChangedEventArgs e)
    {
      try
      {
        //ProtectionLevelが変更されたら、データオブジェクトでもPropertyChangedイベントを上げる
        if (e.PropertyName == "ProtectionLevel")
        {
          this.OnNotifyPropertyChanged("ProtectionLevel");
          this.OnNotifyPropertyChanged("IsProtected");
        }
      }
      catch (Exception ex)
      {
        LoggingHelper.ErrorLog(ex);
      }
    }


    /// <summary>
    /// Acts only for the matrix's current channel and pushes the new level and hold time to both
    /// the L and R objects. GetStereoDataObj returns null for channels other than 0 and 1, which
    /// the null check skips.
    /// </summary>
    private void objStereoData_AutoMuteReductionHoldTimeChanged(object sender, AutoMuteReductionHoldTimeChangedEventArgs e)
    {
      if (this.MatrixObj.Channel != e.Channel)
        return;

      AutoMuteStereoDataObj _objAutoMuteStereoDataObjLeft = this.GetStereoDataObj(e.Channel, StereoLR.ST_L);
      AutoMuteStereoDataObj _objAutoMuteStereoDataObjRight = this.GetStereoDataObj(e.Channel, StereoLR.ST_R);

      if (_objAutoMuteStereoDataObjLeft != null && _objAutoMuteStereoDataObjRight != null)
      {
        _objAutoMuteStereoDataObjLeft.ReductionParamCopyToSlaveDataObj(e.ReductionLevel, e.HoldTime);
        _objAutoMuteStereoDataObjRight.ReductionParamCopyToSlaveDataObj(e.ReductionLevel, e.HoldTime);
      }
    }
    private void objStereoData_AutoMuteIsEnableChanged(object sender, AutoMuteIsEnableChangedEventArgs e)
    {
      //Chが違えば処理しない
      if (this.MatrixObj.Channel != e.Channel)
        return;

      //LRが異なるLinkを取る。 ※BusKindは先に決まったもの
      StereoLR otherLR;
      // The opposite side is taken so that the same bus is set on both L and R.
      if (e.LR == StereoLR.ST_L)
        otherLR = StereoLR.ST_R;
      else
        otherLR = StereoLR.ST_L;

      //LRチャンネルは、同じチャンネルなら、その Mute量は必ず同一
      AutoMuteStereoDataObj destEventArgs = GetStereoDataObj(e.Channel, e.LR);
      destEventArgs.SetIsEnableParamLink(e.BusKind, e.IsEnable);
      AutoMuteStereoDataObj destIndexOfOtherLR = GetStereoDataObj(e.Channel, otherLR);
      destIndexOfOtherLR.SetIsEnableParamLink(e.BusKind, e.IsEnable);

      //BusKind1,2でMute量は必ず同一
      if (!this.MatrixObj.IsMono)
      {
        // In stereo, an event for Bus1 or Bus2 also sets the other of these two buses on both
        // sides. Example: Bus2 enabled on L sets Bus2 on L and R, then Bus1 on L and R. Other
        // BusKind values, and mono, stop after the L/R step.
        if (e.BusKind == BusKind.Bus1 || e.BusKind == BusKind.Bus2)
        {
          // Defaults to Bus1, so a Bus2 event targets Bus1 and a Bus1 event switches it to Bus2.
          BusKind otherBusKind = BusKind.Bus1;
          if (e.BusKind == BusKind.Bus1)
            otherBusKind = BusKind.Bus2;

          AutoMuteStereoDataObj destEventArgsSrcBus1 = GetStereoDataObj(e.Channel, e.LR);
          destEventArgsSrcBus1.SetIsEnableParamLink(otherBusKind, e.IsEnable);

          AutoMuteStereoDataObj destDataObjSrcBus2 = GetStereoDataObj(e.Channel, otherLR);
          destDataObjSrcBus2.SetIsEnableParamLink(otherBusKind, e.IsEnable);
        }
      }
    }

    private void objMatrixStereoChData_IsMonoChanged(object sender, MatrixIsMonoChangedEventArgs e)
    {
      try
      {
        //Monoに変更されたときは、パラメータの整合性は気にしなくていい
        //MonoからStereoに変更された時、MonoだったデータをStereoのL/R片側に入れて表示するため、R側に反映されていないLinkが発生する
        if (e.IsMono != true)
        {
          // Only the change to stereo runs the Bus1/Bus2 reconciliation, on both sides of the
          // channel.
          int nCh = e.Channel;

          AutoMuteStereoDataObj leftDataObj = GetStereoDataObj(nCh, StereoLR.ST_L);
          AutoMuteStereoDataObj rightDataObj = GetStereoDataObj(nCh, StereoLR.ST_R);

          MonoToStereoChangedCare(leftDataObj);
          MonoToStereoChangedCare(rightDataObj);
        }
      }
      catch (Exception ex)
      {
        LoggingHelper.ErrorLog(ex);
      }
    }
    /// <summary>
    /// If Bus1 and Bus2 disagree, the disabled one is enabled, so the pair ends up both enabled. A
    /// pair already equal, both on or both off, is left alone. Example: Bus1 off and Bus2 on sets
    /// Bus1 on.
    /// </summary>
    private void MonoToStereoChangedCare(AutoMuteStereoDataObj objData)
    {
      ReductionDataObj Data_1 = objData.GetSrcDataObj(BusKind.Bus1);
      ReductionDataObj Data_2 = objData.GetSrcDataObj(BusKind.Bus2);

      if (Data_1.IsEnable != Data_2.IsEnable)
      {
        if (Data_1.IsEnable != true)//どちらかEnableのものを優先
          objData.SetIsEnableParamLink(BusKind.Bus1, true);
        else
          objData.SetIsEnableParamLink(BusKind.Bus2, true);
      }
    }

    /// <summary>
    /// Maps channel and side to fixed list positions: channel 0 is 0 (L) and 1 (R), and channel 1
    /// is 2 and 3. Any other channel or side returns null, and fewer than four stereo objects makes
    /// the indexer throw.
    /// </summary>
    public AutoMuteStereoDataObj GetStereoDataObj(int nChannel, StereoLR nLR)
    {
      if (nChannel == 0)
      {
        switch (nLR)
        {
          case StereoLR.ST_L:
            return _lstStereoDataObj[0];
          case StereoLR.ST_R:
            return _lstStereoDataObj[1];
        }
      }
      if (nChannel == 1)
      {
        switch (nLR)
        {
          case StereoLR.ST_L:
            return _lstStereoDataObj[2];
          case StereoLR.ST_R:
            return _lstStereoDataObj[3];
        }
      }

      return null;
    }

    /// <summary>
    /// PasteData calls it with the destination's channel and skips the Bus1/Bus2 reconciliation
    /// when it returns true.
    /// </summary>
    private Func<int, bool> _funcIsStereoInputMono; //Undo/Redo時用に再チェック

    public AutoMuteMonoDataObj GetMonoDataObj(int nIndex)
    {
      return this.MonoDataObjList[nIndex];
    }
    public AutoMuteStereoDataObj GetStereoDataObj(int nIndex)
    {
      return this.StereoDataObjList[nIndex];
    }

    #region ICopyPasteData メンバー

    /// <summary>
    /// Does nothing when protected or when the clipboard object is not an AutoMuteDataObj. Each
    /// source object is routed to the destination with the same Order, so an Order outside the
    /// destination lists throws.
    /// </summary>
    public void PasteData(object objClipBoardData)
    {
      if (this.IsProtected)
        return;

      AutoMuteDataObj objBoxData = objClipBoardData as AutoMuteDataObj;
      if (objBoxData != null)
      {
        //mono
        AutoMuteMonoDataObj dataDest = null;
        foreach (AutoMuteMonoDataObj objCBData in objBoxData.MonoDataObjList)
        {
          dataDest = this.GetMonoDataObj(objCBData.Order);
          if (dataDest != null)
            dataDest.PasteData(objCBData);
        }

        //stereo
        AutoMuteStereoDataObj dataDestS = null;
        foreach (AutoMuteStereoDataObj objCBData in objBoxData.StereoDataObjList)
        {
          dataDestS = this.GetStereoDataObj(objCBData.Order);
          if (dataDestS != null)
          {
            // When the check returns false, the clipboard object's Bus1/Bus2 flags are reconciled
            // first. This changes the clipboard object itself before it is pasted.
            if (!this._funcIsStereoInputMono(dataDestS.ChInfo.Channel))
              MonoToStereoChangedCare(objCBData); //processing is as same as MatrixMonoToViceVersaConversion

            dataDestS.PasteData(objCBData);
          }
        }
      }
    }

    public void ClearData()
    {
      if (this.IsProtected)
        return;

      foreach (AutoMuteMonoDataObj obj in this.MonoDataObjList)
      {
        obj.ClearData();
      }
      foreach (AutoMuteStereoDataObj obj in this.StereoDataObjList)
      {
        obj.ClearData();
      }
    }
    /// <summary>
    /// Paste is offered only when unprotected and when the clipboard holds the auto-mute box
    /// format.
    /// </summary>
    public bool IsEnablePaste(IDataObject objData)
    {
      if (this.IsProtected)
        return false;

      if (objData.GetDataPresent(DataConst.GetBoxDataFormats(BoxType.AUTOMUTE)) == false)
        return false;

      return true;
    }

    #endregion
  }
}
