/*
 * Holds one auto-mute reduction setting for a channel, L/R side and bus, packed into bytes. Bit 7
 * of the attenuation byte is the enable flag, bits 0–6 hold the negative reduction level, and hold
 * time is a plain byte. The properties pack and unpack these bits, and their setters also raise
 * link events. The Set methods and SetData change values with only PropertyChanged notifications.
 */
using System;
using System.Windows;
using MELDARIA.MVVMHelper;
using MELDARIA.UsabilityHelper;
using MELDARIA.WPFHelper;

namespace MELDARIA.M864D.Data
{
  [Serializable]
  public class ReductionDataObj : DataModelBase
  {
    /// <summary>
    /// Defaults are disabled, -30 and hold time 2. The link events have no subscribers yet here, so
    /// the setters raise only PropertyChanged.
    /// </summary>
    public ReductionDataObj(ChannelInfo nInfo, StereoLR nSTLR, BusKind nBusKind)
    {
      try
      {
        this.ChInfo = nInfo;
        this.LR = nSTLR;
        this.BusKind = nBusKind;
        this.IsEnable = false;
        this.ReductionLevel = -30;
        this.HoldTime = 2; //初期値
      }
      catch (Exception ex)
      {
        LoggingHelper.ErrorLog(ex);
        throw ex;
      }
    }

    public ChannelInfo ChInfo { get; private set; }
    public StereoLR LR { get; private set; }
    public BusKind BusKind { get; private set; }

    public bool IsEnable
    {
      get
      {
        return Convert.ToBoolean((_ATTENUATION_BUS & 0x80) >> 7);
      }
      set
      {
        //Linkのために値更新前 -> 更新後で分岐が必要
        //auto mute have 2bus. and mutually controlled.
        this.SetIsEnable(value);

        if (NotifyAutoMuteIsEnableChanged != null)
          NotifyAutoMuteIsEnableChanged(this, new AutoMuteIsEnableChangedEventArgs(this.ChInfo.Channel, this.LR, this.BusKind, this.IsEnable));
      }
    }
    public int ReductionLevel
    {
      get
      {
        // Bit 7 is forced back on, so every decoded level is negative (-128 to -1). Example: -30
        // is stored as low bits 0x62, and 0x80 | 0x62 = 0xE2 reads back as -30.
        byte lowBit = ((byte)(_ATTENUATION_BUS & 0x7F));  //lowBit
        sbyte Level = ((sbyte)(0x80 | (lowBit)));

        return Level;
      }
      // Only the L-side Bus1 object raises the link event. The other objects just store the value.
      set
      {
        //Linkのために値更新前 -> 更新後で分岐が必要
        this.SetReductionLevel(value);

        //MDT用のイベントで MonoLinked用と同じ処理を必要になったので、イベントを作るも流用
        if (this.LR == StereoLR.ST_L && this.BusKind == BusKind.Bus1 && NotifyAutoMuteReductionHoldTimeChanged != null)
          NotifyAutoMuteReductionHoldTimeChanged(this, new AutoMuteReductionHoldTimeChangedEventArgs(this.ChInfo.Channel, this.ReductionLevel, this.HoldTime));
      }
    }
    public int HoldTime
    {
      get
      {
        return _HOLDTIME_BUS;
      }
      set
      {
        //Linkのために値更新前 -> 更新後で分岐が必要
        this.SetHoldTime(value);

        //MDT用のイベントで MonoLinked用と同じ処理を必要になったので、イベントを作るも流用
        if (this.LR == StereoLR.ST_L && this.BusKind == BusKind.Bus1 && NotifyAutoMuteReductionHoldTimeChanged != null)
          NotifyAutoMuteReductionHoldTimeChanged(this, new AutoMuteReductionHoldTimeChangedEventArgs(this.ChInfo.Channel, this.ReductionLevel, this.HoldTime));
      }
    }

    sbyte _ATTENUATION_BUS;
    byte _HOLDTIME_BUS;

    public sbyte ATTENUATION_BUS
    {
      get
      {
        return _ATTENUATION_BUS;
      }
    }
    public byte HOLDTIME_BUS
    {
      get
      {
        return _HOLDTIME_BUS;
      }
    }

    /// <summary>
    /// Rounds to a step of 3, then clamps to -60..-3 using the unrounded input, and returns a
    /// message only when it clamps. Example: -32 has remainder -2, so it rounds to -33 and returns
    /// null, while -61 clamps to -60.
    /// </summary>
    public static string ValidateReductionLevelValue(int nValue, out int nValidateValue)
    {
      int MAX = -3;
      int MIN = -60;
      int STEP = 3;
      nValidateValue = RoundLevel(nValue, STEP);
      if (nValue < MIN)
      {
        nValidateValue = MIN;
        return MIN.ToString() + "に補正します";
      }
      if (nValue > MAX)
      {
        nValidateValue = MAX;
        return MAX.ToString() + "に補正します";
      }
      return null;
    }
    /// <summary>
    /// Rounds half away from zero to a multiple of nStep, and a zero step throws
    /// DivideByZeroException. Example with step 3: 4 gives 3, 5 gives 6 and -5 gives -6.
    /// </summary>
    public static int RoundLevel(int nLevel, int nStep)
    {
      int wholeSteps = nLevel / nStep;
      int remainder = nLevel % nStep;
      int validateValue = wholeSteps * nStep;

      if ((Math.Abs(remainder) >= nStep / 2.0))
      {
        if (remainder > 0)
        {
          validateValue += nStep;
        }
        if (remainder < 0)
        {
          validateValue -= nStep;
        }
      }

      return validateValue;
    }

    public void SetReductionLevel(int nReductionLevel)
    {
      int validate;
      AutoMuteStereoDataObj.ValidateReductionLevelValue(nReductionLevel, out validate);

      // Keeps the current enable bit and stores only the level's low seven bits.
      byte lowBit = (byte)(validate & 0x7f);
      byte highBit = Convert.ToByte(IsEnable);
      byte Highbit = (byte)(highBit << 7);
      sbyte bigD = (sbyte)(Highbit | lowBit);
      this._ATTENUATION_BUS = Convert.ToSByte(bigD);

      OnNotifyPropertyChanged("ReductionLevel");
    }
    public void SetHoldTime(int nHoldTime)
    {
      // Convert.ToByte throws OverflowException for values outside 0–255.
      this._HOLDTIME_BUS = Convert.ToByte(nHoldTime);

      OnNotifyPropertyChanged("HoldTime");
    }
    public void SetIsEnable(bool bEnable)
    {
      byte highBit = Convert.ToByte(bEnable);
      byte Highbit = (byte)(highBit << 7);

      byte lowBit = (byte)((this.ReductionLevel & 0x7f));  //lowBit
      sbyte bigD = (sbyte)(Highbit | lowBit);

      this._ATTENUATION_BUS = Convert.ToSByte(bigD);

      OnNotifyPropertyChanged("IsEnable");
    }

    /// <summary>
    /// Loads raw bytes without validation and without raising the link events.
    /// </summary>
    public void SetData(sbyte byteATTENUATION_BUS, byte byteHOLDTIME_BUS)
    {
      this._ATTENUATION_BUS = byteATTENUATION_BUS;
      this._HOLDTIME_BUS = byteHOLDTIME_BUS;

      this.OnNotifyPropertyChanged("IsEnable");
      this.OnNotifyPropertyChanged("ReductionLevel");
      this.OnNotifyPropertyChanged("HoldTime");
    }

    [field: NonSerializedAttribute()] //イベントはデータファイルに保存しない
    public event EventHandler<AutoMuteReductionHoldTimeChangedEventArgs> NotifyAutoMuteReductionHoldTimeChanged;
    [field: NonSerializedAttribute()] //イベントはデータファイルに保存しない
    public event EventHandler<AutoMuteIsEnableChangedEventArgs> NotifyAutoMuteIsEnableChanged;
  }
}
