/*
 * Holds small shared types for the device data: a static lookup of fader descriptors per channel,
 * two bindable status holders that raise change notifications, and a read-only description of a
 * data parameter. FaderInfo builds its whole table once in its static constructor and afterwards
 * only reads it, so lookups return the shared instances or null. Each status object takes its
 * channel or LED number in the constructor and exposes it read-only.
 */
#region using
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Threading;
using System.Windows.Controls;
using MELDARIA.MVVMHelper;
#endregion


namespace MELDARIA.M864D.Data
{
    #region FaderInfo

    /// <summary>
    /// フェーダーの情報を管理するクラス
    /// </summary>
    public class FaderInfo
    {
        #region クラス変数宣言
        /// <summary>FaderInfo保存用</summary>
        static readonly private Dictionary<Int32, FaderInfo> dicFaderInfo 
            = new Dictionary<Int32, FaderInfo>();
        /// <summary>
        /// Adds one entry per channel of the given kind and per fader kind from
        /// FaderKindEnumeration. The key is kind &lt;&lt; 16 | channel &lt;&lt; 8 | fader kind.
        /// Assigning through the indexer overwrites an existing key instead of throwing. This field
        /// follows dicFaderInfo because static initializers run in textual order, before the static
        /// constructor uses both.
        /// </summary>
        private static Action<ChKind> nCreateFaderInfo = (ChKind nChKind) =>
                                                            {
                                                                foreach (Int32 item in DataConst.MaxChannelEnumeration(nChKind))
                                                                {
                                                                    ChannelInfo ci = ChannelInfo.GetChannelInfo(nChKind, item);
                                                                    foreach (FaderKind item2 in FaderKindEnumeration(nChKind))
                                                                    {
                                                                        // Worked key: with kind value 2, channel 5 and fader
                                                                        // kind 1 the key is 0x020000 | 0x0500 | 0x01 =
                                                                        // 0x020501. Channel and fader kind get 8 bits each,
                                                                        // so keys stay distinct only while both are below
                                                                        // 256.
                                                                        Int32 nKey = Convert.ToInt32(nChKind) << 16 |
                                                                                        Convert.ToInt32(item) << 8 |
                                                                                        Convert.ToInt32(item2);
                                                                        dicFaderInfo[nKey] =
                                                                            new FaderInfo(ci, item2);
                                                                    }
                                                                }
                                                            };
        #endregion

        #region コンストラクタ
        /// <summary>
        /// コンストラクタ
        /// </summary>
        /// <param name="ci"></param>
        /// <param name="nFaderKind"></param>
        private FaderInfo(ChannelInfo ci, FaderKind nFaderKind)
        {
            ChInfo = ci;
            FaderKind = nFaderKind;
        }
        #endregion
        #region クラスコンストラクタ
        /// <summary>
        /// クラスコンストラクタ
        /// </summary>
        static FaderInfo()
        {
            // Only these four kinds are filled; a lookup for any other kind finds no key and
            // returns null.
            nCreateFaderInfo(ChKind.MonoInput);
            nCreateFaderInfo(ChKind.StereoInput);
            nCreateFaderInfo(ChKind.MonoOutput);
            nCreateFaderInfo(ChKind.RecOutput);
        }
        #endregion
        #region プロパティ

        /// <summary>チャネル情報</summary>
        public ChannelInfo ChInfo { get; private set; }
        /// <summary>チャンネル種別</summary>
        public ChKind ChKind { get { return ChInfo.ChKind; } }
        /// <summary>チャンネル番号</summary>
        public int Channel { get { return ChInfo.Channel; } }
        /// <summary>フェーダー種別</summary>
        public FaderKind FaderKind { get; private set; }

        #endregion
        #region パブリック メソッド
        /// <summary>
        /// FaderInfoの取得
        /// </summary>
        /// <param name="ci"></param>
        /// <param name="nFaderKind"></param>
        /// <returns></returns>
        public static FaderInfo GetFaderInfo(ChannelInfo ci, FaderKind nFaderKind)
        {
            // Builds the same key as nCreateFaderInfo, so it returns the instance created at
            // startup. It returns null when that channel or fader kind was not enumerated for the
            // kind.
            Int32 nKey = Convert.ToInt32(ci.ChKind) << 16 | Convert.ToInt32(ci.Channel) << 8 | Convert.ToInt32(nFaderKind);
            if (!dicFaderInfo.ContainsKey(nKey)) { return null; }

            return dicFaderInfo[nKey];
        }

        /// <summary>
        /// FaderInfoの取得
        /// </summary>
        /// <param name="nChKind"></param>
        /// <param name="nChannel"></param>
        /// <param name="nFaderKind"></param>
        /// <returns></returns>
        public static FaderInfo GetFaderInfo(ChKind nChKind, int nChannel, FaderKind nFaderKind)
        {
            // Same lookup as the ChannelInfo overload, with kind and channel passed directly.
            Int32 nKey = Convert.ToInt32(nChKind) << 16 | Convert.ToInt32(nChannel) << 8 | Convert.ToInt32(nFaderKind);
            if (!dicFaderInfo.ContainsKey(nKey)) { return null; }

            return dicFaderInfo[nKey];
        }
        #endregion
        #region プライベート メソッド
        /// <summary>
        /// チャネル種別がMatrixを除く場合のfaderKind列挙子
        /// </summary>
        /// <returns></returns>
        public static IEnumerable<FaderKind> FaderKindEnumeration(ChKind nChKind)
        {
            // MonoInput, StereoInput and MonoOutput start with FADER; RecOutput starts with
            // RECOUT_VOL. All four then add PC_VOL and EXT_VOL. Any other kind yields an empty
            // sequence, so no FaderInfo is created for it.
            if (nChKind == ChKind.MonoInput ||
                nChKind == ChKind.StereoInput ||
                nChKind == ChKind.MonoOutput)
            {
                yield return FaderKind.FADER;
                yield return FaderKind.PC_VOL;
                yield return FaderKind.EXT_VOL;
            }
            else if (nChKind == ChKind.RecOutput)
            {
                yield return FaderKind.RECOUT_VOL;
                yield return FaderKind.PC_VOL;
                yield return FaderKind.EXT_VOL;
            }
        }
        #endregion
    }
    #endregion

    /// <summary>
    /// クリアステータスデータ
    /// </summary>
    public class FBSClearStatusObj : DataModelBase, IDynamicData
    {
        /// <summary>クリアステータスデータ</summary>
        private FBS_CLEARSTATUS _Status;

        /// <summary>
        /// コンストラクタ
        /// </summary>
        /// <param name="nChNo"></param>
        public FBSClearStatusObj(Int32 nChNo)
        {
            try
            {
                ChNo = nChNo;
            }
            catch (Exception ex)
            {
                MELDARIA.WPFHelper.LoggingHelper.ErrorLog(ex);
                throw ex;
            }
        }

        #region クエリ・同期データ生成メソッド
        /// <summary>問い合わせデータ生成</summary>
        /// <returns></returns>
        public byte[] CreateQueryStatusDataArray()
        {
            // Three-byte query: 0x01, the channel number and 0. Convert.ToByte throws
            // OverflowException when ChNo is outside 0..255.
            return new byte[] { 0x01, Convert.ToByte(ChNo), 0x00 };
        }
        #endregion

        /// <summary>
        /// 受信データ反映
        /// </summary>
        /// <param name="aryData"></param>
        public void ApplyStatusData(Byte[] aryData)
        {
            Status =
                FBS_CLEARSTATUS.Done;
        }

        public void ResetStatusData()
        {
            // Sets the same Done value that ApplyStatusData sets.
            Status =
                FBS_CLEARSTATUS.Done;
        }

        /// <summary>
        /// チャンネル番号
        /// </summary>
        public Int32 ChNo { get; private set; }

        public FBS_CLEARSTATUS Status
        {
            get { return _Status; }
            set
            {
                // Notifies on every assignment, even when the status is unchanged.
                _Status = value;
                OnNotifyPropertyChanged("Status");
            }
        }
    }

    /// <summary>
    /// A-INPUT LEDデータ
    /// </summary>
    public class ZMLEDStatusObj : DataModelBase
    {

        #region コンストラクタ
        /// <summary>
        /// コンストラクタ
        /// </summary>
        /// <param name="nLEDNo"></param>
        public ZMLEDStatusObj(Int32 nLEDNo)
        {
            try
            {
                LEDNo = nLEDNo;
            }
            catch (Exception ex)
            {
                MELDARIA.WPFHelper.LoggingHelper.ErrorLog(ex);
                throw ex;
            }
        }
        #endregion

        #region LED番号
        /// <summary>
        /// LED番号
        /// </summary>
        public Int32 LEDNo { get; private set; }
        #endregion

        #region LEDステータスデータ
        /// <summary>LEDステータスデータ</summary>
        private Int16 _LEDStatus;
        public Int16 LEDStatus
        {
            get { return _LEDStatus; }
            set
            {
                Int16 wBlink = (Int16)value;
                // An equal value returns early, so bound views are notified only on a real change.
                if (_LEDStatus == wBlink) { return; }

                _LEDStatus = wBlink;
                OnNotifyPropertyChanged("LEDStatus");
            }
        }
        #endregion
    }

    /// <summary>
    /// M864DデータにおけるDataParamの情報を記録する
    /// 出来るだけ不変に保たれる
    /// </summary>
    public class DataParamType
    {
        /// <summary>
        /// All three values are fixed here; the private setters keep them read-only afterwards.
        /// </summary>
        public DataParamType(String sName,Boolean bIsKeyParam,TypeCode tc)
        {
            Name = sName;
            IsKeyParam = bIsKeyParam;
            TypeCode = tc;
        }

        /// <summary>
        /// DataParmaの名前
        /// 他クラスから参照されるため、設定後は読み込みのみ設定可能とする。
        /// </summary>
        public String Name { get; private set; } 
        /// <summary>
        /// UDKから取得するDataParamデータであるかを管理するフラグ
        /// 他クラスから参照されるため、設定後は読み込みのみ設定可能とする。
        /// </summary>
        public Boolean IsKeyParam { get; private set; }
        /// <summary>
        /// DataParamデータに保存されているデータタイプ
        /// 他クラスから参照されるため、設定後は読み込みのみ設定可能とする。
        /// </summary>
        public TypeCode TypeCode { get; private set; }
    }
}
