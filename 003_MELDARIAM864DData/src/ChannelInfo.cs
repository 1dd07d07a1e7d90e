/*
 * Provides one shared ChannelInfo per channel kind and zero-based channel number, built once from
 * DataConst.MaxChannelEnumeration for five kinds and stored under the key (kind << 16) | channel.
 * Lookups that miss the table return a single placeholder of kind None, channel 0. A flat TARGET
 * number is mapped both ways: 0–7 mono input, 8–9 stereo input, 10–13 mono output, and 14 and up
 * rec output. The enumeration methods filter the same table in the dictionary's own order, which
 * nothing here sorts.
 */
using System;
using System.Collections.Generic;
using MELDARIA.MVVMHelper;
using MELDARIA.UsabilityHelper;

namespace MELDARIA.M864D.Data
{
  [Serializable]
  public class ChannelInfo
  {
    /// <summary>
    /// Returned for every key not in the table; it is not stored in the table itself.
    /// </summary>
    static readonly ChannelInfo ciNoAssign;
    static readonly Dictionary<int, ChannelInfo> dicChInfo;

    /// <summary>
    /// Private, so inside this class only the static constructor creates instances.
    /// </summary>
    ChannelInfo(ChKind nChKind, int nChannel)
    {
      this.ChKind = nChKind;
      this.Channel = nChannel;
    }
    static ChannelInfo()
    {
      ciNoAssign = new ChannelInfo(Data.ChKind.None, 0);

      dicChInfo = new Dictionary<int, ChannelInfo>();
      Action<ChKind> CreateAllAvailableChKind = (ChKind nChKind) =>
      {
        foreach (int nChannel in DataConst.MaxChannelEnumeration(nChKind))
        {
          // The kind's enum value goes in the high 16 bits and the channel in the low bits, so
          // pairs stay distinct while the channel fits in 16 bits. Example: channel 3 of a kind
          // whose value is 2 gives 0x20003.
          int nKey = Convert.ToInt32(nChKind) << 16 | nChannel;
          dicChInfo[nKey] = new ChannelInfo(nChKind, nChannel);
        }
      };
      CreateAllAvailableChKind(Data.ChKind.MonoInput);
      CreateAllAvailableChKind(Data.ChKind.StereoInput);
      CreateAllAvailableChKind(Data.ChKind.Matrix);
      CreateAllAvailableChKind(Data.ChKind.MonoOutput);
      CreateAllAvailableChKind(Data.ChKind.RecOutput);
    }

    public ChKind ChKind { get; private set; }
    public int Channel { get; private set; }
    /// <summary>
    /// One-based number, so Channel 0 gives ChNo 1.
    /// </summary>
    public int ChNo
    {
      get { return this.Channel + 1; }
    }

    public static ChannelInfo GetChannelInfo(ChKind nChKind, int nChannel)
    {
      int nKey = Convert.ToInt32(nChKind) << 16 | nChannel;
      if (!dicChInfo.ContainsKey(nKey))
        return ciNoAssign;
      else
        return dicChInfo[nKey];
    }

    /// <summary>
    /// Example: 11 is past 8 + 2 but below 14, so it becomes mono output channel 1, and 15 becomes
    /// rec output channel 1. Numbers whose kind and channel are not in the table come back as the
    /// placeholder.
    /// </summary>
    public static ChannelInfo GetChannelInfo(int nTARGET)
    {
      ChKind nChKind = ChKind.RecOutput;
      int nChannel = 0;

      if (nTARGET < 8)
      {
        nChKind = ChKind.MonoInput;
        nChannel = nTARGET;
      }
      else if (nTARGET < 8 + 2)
      {
        nChKind = ChKind.StereoInput;
        nChannel = (nTARGET - 8);
      }
      else if (nTARGET < 8 + 2 + 4)
      {
        nChKind = ChKind.MonoOutput;
        nChannel = (nTARGET - 8 - 2);
      }
      else
      {
        nChannel = (nTARGET - 8 - 2 - 4);
      }

      return ChannelInfo.GetChannelInfo(nChKind, nChannel);
    }
    /// <summary>
    /// Inverse of the TARGET mapping. Matrix and the placeholder kind have no TARGET range, so they
    /// return -1.
    /// </summary>
    public static int GetTARGET(ChannelInfo nInfo)
    {
      switch (nInfo.ChKind)
      {
        case Data.ChKind.MonoInput:
          return nInfo.Channel;
        case Data.ChKind.StereoInput:
          return (nInfo.Channel + 8);
        case Data.ChKind.MonoOutput:
          return (nInfo.Channel + 8 + 2);
        case Data.ChKind.RecOutput:
          return (nInfo.Channel + 8 + 2 + 4);
        default:
          return -1;
      }
    }

    public static System.Collections.Generic.IEnumerable<ChannelInfo> ChannelInfoEnumeration()
    {
      foreach (ChannelInfo nInfo in dicChInfo.Values)
        yield return nInfo;
    }
    public static System.Collections.Generic.IEnumerable<ChannelInfo> ChannelInfoEnumeration(ChKind nChKind)
    {
      foreach (ChannelInfo nInfo in dicChInfo.Values)
        if (nInfo.ChKind == nChKind)
          yield return nInfo;
    }
    public static System.Collections.Generic.IEnumerable<ChannelInfo> ChannelInfoEnumeration(Predicate<ChannelInfo> match)
    {
      foreach (ChannelInfo nInfo in dicChInfo.Values)
        if (match(nInfo))
          yield return nInfo;
    }

    /// <summary>
    /// Rows are mono input, stereo input and rec output, since mono output and matrix are excluded.
    /// The columns below are the mono outputs.
    /// </summary>
    public static System.Collections.Generic.IEnumerable<ChannelInfo> MatrixRowChannelInfoEnumeration()
    {
      foreach (ChannelInfo nInfo in dicChInfo.Values)
        if (nInfo.ChKind != Data.ChKind.MonoOutput && nInfo.ChKind != Data.ChKind.Matrix)
          yield return nInfo;
    }
    public static System.Collections.Generic.IEnumerable<ChannelInfo> MatrixColChannelInfoEnumeration()
    {
      foreach (ChannelInfo nInfo in dicChInfo.Values)
        if (nInfo.ChKind == Data.ChKind.MonoOutput)
          yield return nInfo;
    }

    /// <summary>
    /// Same filter as FaderChannelInfoEnumeration: every kind but Matrix.
    /// </summary>
    public static System.Collections.Generic.IEnumerable<ChannelInfo> MatrixChannelInfoEnumeration()
    {
      foreach (ChannelInfo nInfo in dicChInfo.Values)
        if (nInfo.ChKind != Data.ChKind.Matrix)
          yield return nInfo;
    }
    public static System.Collections.Generic.IEnumerable<ChannelInfo> FaderChannelInfoEnumeration()
    {
      foreach (ChannelInfo nInfo in dicChInfo.Values)
        if (nInfo.ChKind != Data.ChKind.Matrix)
          yield return nInfo;
    }

    /// <summary>
    /// Input kinds with PC_VOL or EXT_VOL yield all mono and stereo inputs. Output kinds yield only
    /// rec outputs for RECOUT_VOL, and mono plus rec outputs for PC_VOL or EXT_VOL. Any other
    /// pairing yields nothing.
    /// </summary>
    public static System.Collections.Generic.IEnumerable<ChannelInfo> GroupingFaderKindChannelInfoEnumeration(ChKind nChKind, FaderKind nFaderKind)
    {
      switch (nChKind)
      {
        case ChKind.MonoInput:
        case ChKind.StereoInput:
          switch (nFaderKind)
          {
            case FaderKind.PC_VOL:
            case FaderKind.EXT_VOL:
              foreach (ChannelInfo nInfo in dicChInfo.Values)
              {
                if (nInfo.ChKind != Data.ChKind.Matrix && (nInfo.ChKind == ChKind.MonoInput || nInfo.ChKind == ChKind.StereoInput) )
                  yield return nInfo;
              }
              break;
          }
          break;
        case ChKind.MonoOutput:
        case ChKind.RecOutput:
          switch (nFaderKind)
          {
            case FaderKind.RECOUT_VOL:
              foreach (ChannelInfo nInfo in dicChInfo.Values)
              {
                if (nInfo.ChKind != Data.ChKind.Matrix && nInfo.ChKind == ChKind.RecOutput)
                  yield return nInfo;
              }
              break;
            case FaderKind.PC_VOL:
            case FaderKind.EXT_VOL:
              foreach (ChannelInfo nInfo in dicChInfo.Values)
              {
                if (nInfo.ChKind != Data.ChKind.Matrix && (nInfo.ChKind == ChKind.MonoOutput || nInfo.ChKind == ChKind.RecOutput))
                  yield return nInfo;
              }
              break;
          }
          break;
      }
    }
  }
}
