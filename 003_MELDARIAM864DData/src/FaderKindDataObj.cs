using System;
using System.IO;
using System.ComponentModel;

using MELDARIA.WPFHelper;
using MELDARIA.MVVMHelper;

namespace MELDARIA.M864D.Data
{
    /// <summary>
    /// フェーダー種別(フェーダー/PC音量/EXT音量/録音出力音量)ごとのデータ
    /// </summary>
    [Serializable]
    public class FaderKindDataObj : SPDataObjBase, IGroupingData, INotifyPropertyChanged
    {
        #region メンバ変数
        /// <summary>ゲイン(0.1dB単位)</summary>
        private short _GAIN;
        /// <summary>
        /// Stored as 0 or 1. Any nonzero byte reads as on.
        /// </summary>
        private byte _CHANNELON;
        #endregion

        #region コンストラクタ
        public FaderKindDataObj(BoxEntity entBox, FaderKind nFaderKind)
            : base(entBox)
        {
            try
            {
                FaderKind = nFaderKind;
                InitializeParamData();
                // EXT音量の有効/無効は接続状態で変わるので通知する
                if (nFaderKind == FaderKind.EXT_VOL)
                    DataDynamic.Instance.NotifyUnitConnectStatusChanged += (sender, e) => OnNotifyPropertyChanged("IsValid");
            }
            catch (Exception ex)
            {
                LoggingHelper.ErrorLog(ex);
                throw ex;
            }
        }
        #endregion

        #region プロパティ
        /// <summary>フェーダー種別</summary>
        public FaderKind FaderKind { get; private set; }

        public override int DataAddress
        {
            // Records are laid out back to back per channel. For example, channel 3 starts at top
            // + 3 × 12 = top + 36.
            get { return DataParam.GetBoxDataParamTopDataAddress(ChKind, BoxNo) + DataSize * Channel; }
        }

        public override int DataSize
        {
            // The 12 bytes are the 8-byte common part, 2 bytes of gain, 1 channel-on byte and 1
            // reserved byte. Read, Write and Read's skip of safe-target data all depend on this
            // size.
            get { return 12; }
        }

        /// <summary>ゲイン(dB)</summary>
        public double Gain
        {
            // The gain is stored in 0.1 dB units. For example, −12.5 dB is held as −125.
            get { return _GAIN / 10.0; }
            set
            {
                double dValue;
                // The correction message is discarded. Out-of-range input is clamped silently and
                // in-range input is rounded to the step.
                ValidateGainValue(FaderKindOfRange, value, out dValue);
                _GAIN = Convert.ToInt16(dValue * 10);
                OnNotifyPropertyChanged("Gain");

                // The grouping propagation runs before SendFlag, so grouped faders follow this
                // change.
                NotifyGroupingParamChanged();
                SendFlag = true;
            }
        }

        /// <summary>チャンネルON</summary>
        public bool IsChannelOn
        {
            get { return Convert.ToBoolean(_CHANNELON); }
            set
            {
                _CHANNELON = Convert.ToByte(value);
                OnNotifyPropertyChanged("IsChannelOn");
                SendFlag = true;
            }
        }

        /// <summary>フェーダー設定でバイパスされているか</summary>
        public bool IsBypass
        {
            get
            {
                // A clone is returned. A missing config reads as not bypassed.
                FaderConfigDataObj objConfig = DataStatic.Instance.GetFaderConfigDataObjClone(ChInfo, FaderKind);
                return objConfig != null && objConfig.IsConfigBypass;
            }
            set
            {
                // フェーダー設定側へ書き込む
                FaderConfigDataObj objConfig = DataStatic.Instance.GetFaderConfigDataObjClone(ChInfo, FaderKind);
                // Changing the clone alone has no effect. It must be written back through
                // SetFaderConfigDataObj.
                objConfig.IsConfigBypass = value;
                DataStatic.Instance.SetFaderConfigDataObj(new System.Collections.Generic.List<FaderConfigDataObj> { objConfig });
                OnNotifyFaderConfigChanged();
            }
        }

        /// <summary>
        /// 値が有効か。EXT音量は機器から受け取る値なので接続中のみ有効
        /// </summary>
        public bool IsValid
        {
            // Only EXT_VOL can be invalid. It is valid only while online.
            get { return FaderKind != FaderKind.EXT_VOL || DataDynamic.IsOnline; }
        }

        public int MaxGroupingNo
        {
            get { return DataConst.GetFaderMaxGroupingNo(ChKind, FaderKind); }
        }

        public override int GroupingNo
        {
            get { return base.GroupingNo; }
            set
            {
                // The event is raised on every set, even when the number is unchanged.
                base.GroupingNo = value;
                if (RequestGroupingNoChangedEvent != null)
                {
                    RequestGroupingNoChangedEvent(this, new RequestGroupingNoChangedEventArgs(this));
                }
            }
        }

        /// <summary>録音出力のフェーダーは録音出力音量の範囲</summary>
        private FaderKind FaderKindOfRange
        {
            // A RecOutput FADER uses the RECOUT_VOL range (−45 to 10 dB) instead of −70 to 10 dB.
            get { return ChKind == ChKind.RecOutput && FaderKind == FaderKind.FADER ? FaderKind.RECOUT_VOL : FaderKind; }
        }
        #endregion

        #region イベント
        [field: NonSerialized]
        public event EventHandler<RequestGroupingNoChangedEventArgs> RequestGroupingNoChangedEvent;
        [field: NonSerialized]
        public event EventHandler<RequestGroupingDataParamChangedEventArgs> RequestGroupingDataParamChangedEvent;
        #endregion

        #region メソッド
        /// <summary>
        /// 範囲(FADER/PC/EXT : -70～10dB、RECOUT_VOL : -45～10dB)と0.5dB刻みに補正する。
        /// 補正したときはメッセージを返し、不要ならnull。
        /// </summary>
        public static string ValidateGainValue(FaderKind nFaderKind, double dValue, out double dValidateValue)
        {
            double dMin = (nFaderKind == FaderKind.RECOUT_VOL) ? DataDef.RECVOL_MIN : DataDef.FADER_MIN;
            double dMax = (nFaderKind == FaderKind.RECOUT_VOL) ? DataDef.RECVOL_MAX : DataDef.FADER_MAX;

            // A clamped value is returned as the bound itself and is not snapped to the step.
            if (dValue < dMin)
            {
                dValidateValue = dMin;
                return dMin.ToString() + "に補正します";
            }
            if (dValue > dMax)
            {
                dValidateValue = dMax;
                return dMax.ToString() + "に補正します";
            }
            // Rounding is to the nearest step, with halves away from zero. With the 0.5 dB step,
            // 2.25 gives 2.5 and −2.25 gives −2.5.
            dValidateValue = Math.Round(dValue / DataDef.FADER_STEP, MidpointRounding.AwayFromZero) * DataDef.FADER_STEP;
            return null;
        }

        /// <summary>
        /// 最小値(-∞表示)以下か
        /// </summary>
        public bool IsUnderMinimumGain()
        {
            // A bypassed or invalid fader never shows −∞.
            if (IsBypass || !IsValid)
            {
                return false;
            }
            double dMin = (FaderKindOfRange == FaderKind.RECOUT_VOL) ? DataDef.RECVOL_MIN : DataDef.FADER_MIN;
            // The comparison is <=, so a gain exactly at the minimum counts as −∞.
            return Gain <= dMin;
        }

        /// <summary>
        /// フェーダー設定の変更を通知
        /// </summary>
        public void OnNotifyFaderConfigChanged()
        {
            OnNotifyPropertyChanged("IsBypass");
        }

        public void ChangeGroupingDataParam(IGroupingData objGroupingData)
        {
            FaderKindDataObj objData = objGroupingData as FaderKindDataObj;
            // Only the same fader kind in the same group from a different box is applied.
            // NotifyGroupingParamChanged is not called here, so the change does not propagate
            // again.
            if (objData != null && objData.FaderKind == FaderKind && objData.GroupingNo == GroupingNo
                && !BoxEntity.IsSameBoxParam(objData.BoxEntity))
            {
                double dValue;
                ValidateGainValue(FaderKindOfRange, objData.Gain, out dValue);
                _GAIN = Convert.ToInt16(dValue * 10);
                OnNotifyPropertyChanged("Gain");
                SendFlag = true;
            }
        }

        /// <summary>
        /// 貼り付け(保護中は無視、範囲は貼り付け先で補正)
        /// </summary>
        public void PasteData(object objClipBoardData)
        {
            if (IsProtected) return;

            FaderKindDataObj objData = objClipBoardData as FaderKindDataObj;
            if (objData != null)
            {
                double dValue;
                ValidateGainValue(FaderKindOfRange, objData.Gain, out dValue);
                _GAIN = Convert.ToInt16(dValue * 10);
                // The gain is re-clamped to this fader's range. For example, −70 dB pasted into a
                // RECOUT_VOL range becomes −45 dB. The channel-on byte is copied as is.
                _CHANNELON = objData._CHANNELON;
                NotifyClearParamDataPropertyChanged();
                SendFlag = true;
            }
        }

        public void ClearData()
        {
            if (IsProtected) return;

            ClearParamData();
            SendFlag = true;
        }

        private void NotifyGroupingParamChanged()
        {
            // Group number 0 means ungrouped, so nothing is propagated.
            if (GroupingNo != 0 && RequestGroupingDataParamChangedEvent != null)
            {
                RequestGroupingDataParamChangedEvent(this, new RequestGroupingDataParamChangedEventArgs(this));
            }
        }

        private BOXNO GetBOXNO()
        {
            switch (ChKind)
            {
                case ChKind.MonoInput:
                case ChKind.StereoInput:
                    return FaderKind == FaderKind.PC_VOL ? BOXNO.BT_IN_PCVOL : FaderKind == FaderKind.EXT_VOL ? BOXNO.BT_IN_EXTVOL : BOXNO.BT_IN_FADER;
                case ChKind.MonoOutput:
                    return FaderKind == FaderKind.PC_VOL ? BOXNO.BT_OUT_PCVOL : FaderKind == FaderKind.EXT_VOL ? BOXNO.BT_OUT_EXTVOL : BOXNO.BT_OUT_FADER;
                case ChKind.RecOutput:
                    return FaderKind == FaderKind.PC_VOL ? BOXNO.BT_RECOUT_PCVOL : FaderKind == FaderKind.EXT_VOL ? BOXNO.BT_RECOUT_EXTVOL : BOXNO.BT_RECOUT_FRONTVOL;
            }
            // Any other ChKind maps to BT_NOUSE.
            return BOXNO.BT_NOUSE;
        }
        #endregion

        #region IParamData
        /// <summary>
        /// 8byteの共通部 + ゲイン(2) + チャンネルON(1) + 予約(1)
        /// </summary>
        public override void Read(Stream ms, uint nFileVersion, bool bSafeTarget)
        {
            IsSafeTarget = bSafeTarget;
            // The reader is not disposed. Disposing it would close the caller's stream, which
            // holds the following records.
            BinaryReader br = new BinaryReader(ms);
            if (IsSafeTarget)
            {
                // Safe-target data is skipped by the full 12 bytes to keep the stream aligned, and
                // fields keep their current values.
                br.ReadBytes(DataSize);
                return;
            }

            // The file layout is read in BinaryReader byte order, which differs from the
            // big-endian gain in the send data.
            _ADDRESS = br.ReadUInt16();
            _BOXNO = br.ReadByte();
            _DISABLED = br.ReadByte();
            _PROTECTLEVEL = br.ReadByte();
            _ORDEROFBOX = br.ReadByte();
            _GROUPINGTYPE = br.ReadByte();
            _GROUPINGNO = br.ReadByte();

            _GAIN = br.ReadInt16();
            _CHANNELON = br.ReadByte();
            // This is the reserved byte, keeping the record at 12 bytes.
            br.ReadByte();

            NotifyInitializeParamDataPropertyChanged();
            NotifyClearParamDataPropertyChanged();
        }

        public override void Write(Stream ms)
        {
            BinaryWriter bw = new BinaryWriter(ms);

            bw.Write(_ADDRESS);
            bw.Write(_BOXNO);
            bw.Write(_DISABLED);
            bw.Write(_PROTECTLEVEL);
            bw.Write(_ORDEROFBOX);
            bw.Write(_GROUPINGTYPE);
            bw.Write(_GROUPINGNO);

            bw.Write(_GAIN);
            bw.Write(_CHANNELON);
            // A zero is written for the reserved byte so Read stays aligned.
            bw.Write((byte)0);
        }

        /// <summary>
        /// エリア,CH,0,DISABLED,PROTECT,GROUPINGTYPE,GROUPINGNO,ゲイン(2byte BigEndian),チャンネルON,予約 = 11byte
        /// </summary>
        public override void CreateSendEditData(BinaryWriter bw)
        {
            bw.Write(Convert.ToByte(ChArea));
            bw.Write(Convert.ToByte(ChNo));
            bw.Write((byte)0);
            bw.Write(_DISABLED);
            bw.Write(_PROTECTLEVEL);
            bw.Write(_GROUPINGTYPE);
            bw.Write(_GROUPINGNO);
            // Only the gain is byte-swapped for the device. All other fields are single bytes.
            bw.Write(BitConverter.GetBytes(EndianHelper.Change(_GAIN)));
            bw.Write(_CHANNELON);
            bw.Write((byte)0);

            base.CreateSendEditData(bw);
        }

        public override void CreateQueryEditData(BinaryWriter bw)
        {
            bw.Write(Convert.ToByte(ChArea));
            bw.Write(Convert.ToByte(ChNo));
            bw.Write((byte)0);
        }

        public override void ApplyEditData(byte[] aryData)
        {
            // Offsets mirror CreateSendEditData: 0 area, 1 channel, 2 zero, 3 disabled, 4 protect,
            // 5 grouping type, 6 group number, 7–8 gain, 9 channel on.
            _GROUPINGTYPE = aryData[5];
            _GROUPINGNO = aryData[6];
            OnNotifyPropertyChanged("GroupingNo");

            _GAIN = EndianHelper.Change(BitConverter.ToInt16(aryData, 7));
            _CHANNELON = aryData[9];

            NotifyClearParamDataPropertyChanged();
            base.ApplyEditData(aryData);
        }

        public override void InitializeParamData()
        {
            // _BOXNO is set first because the address below is looked up by BoxNo.
            _BOXNO = Convert.ToByte(GetBOXNO());
            _ADDRESS = Convert.ToUInt16(DataParam.GetBoxAddress(BoxNo, ChKind, Channel, 0));
            _DISABLED = 0;
            _PROTECTLEVEL = 0;
            _ORDEROFBOX = 0;
            _GROUPINGTYPE = 0;
            _GROUPINGNO = 0;

            NotifyInitializeParamDataPropertyChanged();
            ClearParamData();
        }

        public override void ClearParamData()
        {
            // The default is chosen by range and scaled to 0.1 dB units.
            _GAIN = Convert.ToInt16(((FaderKindOfRange == FaderKind.RECOUT_VOL) ? DataDef.RECVOL_DEFAULT : DataDef.FADER_DEFAULT) * 10);
            _CHANNELON = 1;

            NotifyClearParamDataPropertyChanged();
        }

        public override void NotifyClearParamDataPropertyChanged()
        {
            OnNotifyPropertyChanged("Gain");
            OnNotifyPropertyChanged("IsChannelOn");
        }
        #endregion
    }
}
