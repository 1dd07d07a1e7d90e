using System;
using System.IO;

using MELDARIA.WPFHelper;

namespace MELDARIA.M864D.Data
{
    /// <summary>
    /// ARCモード(測定帯域・スイープ時間・出力レベル・補正状態)のデータ
    /// </summary>
    [Serializable]
    public class ARCModeDataObj : SPDataObjBase
    {
        #region テーブル
        /// <summary>測定帯域(1/3オクターブ、インデックス0～30)</summary>
        public static readonly double[] ARCFrequencyTable = {
            20, 25, 31.5, 40, 50, 63, 80, 100, 125, 160,
            200, 250, 315, 400, 500, 630, 800, 1000, 1250, 1600,
            2000, 2500, 3150, 4000, 5000, 6300, 8000, 10000, 12500, 16000, 20000 };

        /// <summary>スイープ時間(秒、インデックス = 秒)</summary>
        public static readonly int[] ARCSweepTimeTable = CreateSweepTimeTable();

        private static int[] CreateSweepTimeTable()
        {
            // Sized MAX + 1 so that the maximum sweep index is itself a valid entry.
            int[] aryTable = new int[DataDef.ARCMODE_SWEEPTIME_MAX + 1];
            for (int n = 0; n < aryTable.Length; n++)
            {
                aryTable[n] = n;
            }
            return aryTable;
        }
        #endregion

        #region メンバ変数
        private byte _BOXON;
        private byte _STARTFREQ;
        private byte _STOPFREQ;
        private byte _SWEEPTIME;
        private byte _ADJUSTSTATUS;
        /// <summary>
        /// The output and adjust levels are signed bytes. The other ARC fields are unsigned bytes.
        /// </summary>
        private sbyte _OUTPUTLEVEL;
        private sbyte _ADJUSTLEVEL;

        /// <summary>指定出力チャンネルが録音出力に使われているか</summary>
        [NonSerialized]
        private Func<int, bool> _dlgIsRecOutput;
        #endregion

        public ARCModeDataObj(BoxEntity entBox, Func<int, bool> dlgIsRecOutput)
            : base(entBox)
        {
            try
            {
                _dlgIsRecOutput = dlgIsRecOutput;
                InitializeParamData();
            }
            catch (Exception ex)
            {
                LoggingHelper.ErrorLog(ex);
                throw ex;
            }
        }

        #region プロパティ
        public override int DataAddress
        {
            // Each channel takes DataSize (16) bytes after the start of the ARC mode area; for
            // example, channel 2 starts 32 bytes in.
            get { return DataParam.GetStartDataAddress(DataAddressInfo.GetDataAddressInfo(CHAREA.OUTPUT, PARAMETER.ARCMODE, BOXNO.BT_ARC)) + DataSize * Channel; }
        }

        public override int DataSize
        {
            // 16 bytes: an 8-byte common header plus 7 ARC bytes and 1 reserved byte, matching
            // Read and Write.
            get { return 16; }
        }

        public override int OffSet
        {
            get { return 0; }
        }

        /// <summary>グルーピング変更通知</summary>
        public Action NotifyGroupingParamChangedAction { get; set; }

        public bool IsBoxOn
        {
            get { return Convert.ToBoolean(_BOXON); }
            set { _BOXON = Convert.ToByte(value); OnChanged("IsBoxOn"); }
        }

        public int StartFreq
        {
            get { return _STARTFREQ; }
            set
            {
                // 開始帯域は終了帯域より下
                int nValue = Math.Max(DataDef.ARCMODE_STARTFREQ_MIN, Math.Min(value, Math.Min(DataDef.ARCMODE_STARTFREQ_MAX, _STOPFREQ - 1)));
                _STARTFREQ = (byte)nValue;
                OnChanged("StartFreq");
                OnNotifyPropertyChanged("StartFreqValue");
            }
        }

        public int StopFreq
        {
            get { return _STOPFREQ; }
            set
            {
                // Mirrors StartFreq by staying at least one above the current start; for example,
                // with start at 5, a value of 3 stores 6.
                int nValue = Math.Min(DataDef.ARCMODE_STOPFREQ_MAX, Math.Max(value, Math.Max(DataDef.ARCMODE_STOPFREQ_MIN, _STARTFREQ + 1)));
                _STOPFREQ = (byte)nValue;
                OnChanged("StopFreq");
                OnNotifyPropertyChanged("StopFreqValue");
            }
        }

        /// <summary>
        /// Indexes into the 31-entry table; for example, index 17 gives 1000.
        /// </summary>
        public double StartFreqValue { get { return ARCFrequencyTable[_STARTFREQ]; } }
        public double StopFreqValue { get { return ARCFrequencyTable[_STOPFREQ]; } }

        public int SweepTime
        {
            get { return _SWEEPTIME; }
            set
            {
                // Clamped to MIN..MAX, so a step past either end stays at that limit.
                _SWEEPTIME = (byte)Math.Max(DataDef.ARCMODE_SWEEPTIME_MIN, Math.Min(DataDef.ARCMODE_SWEEPTIME_MAX, value));
                OnChanged("SweepTime");
            }
        }

        public int OutputLevel
        {
            get { return _OUTPUTLEVEL; }
            set
            {
                int nValue;
                // The correction message is ignored here; only the clamped value is stored.
                ValidateOutputLevelValue(value, out nValue);
                _OUTPUTLEVEL = (sbyte)nValue;
                OnChanged("OutputLevel");
            }
        }

        public ARC_AdjustStatus AdjustStatus
        {
            get { return (ARC_AdjustStatus)_ADJUSTSTATUS; }
            set { _ADJUSTSTATUS = (byte)value; OnChanged("AdjustStatus"); }
        }

        public double AdjustLevel
        {
            get { return _ADJUSTLEVEL; }
            set
            {
                // Convert.ToInt32 rounds half to even before the clamp; for example, 2.5 becomes 2
                // and 3.5 becomes 4.
                _ADJUSTLEVEL = (sbyte)Math.Max(DataDef.ARCMODE_ADJUSTLEVEL_MIN, Math.Min(DataDef.ARCMODE_ADJUSTLEVEL_MAX, Convert.ToInt32(value)));
                OnChanged("AdjustLevel");
            }
        }
        #endregion

        #region メソッド
        /// <summary>
        /// Every setter passes through here. It marks the data for sending and, when GroupingNo is
        /// not 0, notifies the group handler if one is attached.
        /// </summary>
        private void OnChanged(string sPropertyName)
        {
            OnNotifyPropertyChanged(sPropertyName);
            SendFlag = true;
            if (GroupingNo != 0 && NotifyGroupingParamChangedAction != null)
            {
                NotifyGroupingParamChangedAction();
            }
        }

        /// <summary>
        /// -24～24dB に補正。補正したときはメッセージを返す。
        /// </summary>
        public static string ValidateOutputLevelValue(int nValue, out int nValidateValue)
        {
            // Returns null when no correction was needed. Otherwise it returns a message naming
            // the value actually used.
            nValidateValue = nValue;
            if (nValue < DataDef.ARCMODE_OUTPUTLEVEL_MIN)
            {
                nValidateValue = DataDef.ARCMODE_OUTPUTLEVEL_MIN;
                return nValidateValue.ToString() + "に補正します";
            }
            if (nValue > DataDef.ARCMODE_OUTPUTLEVEL_MAX)
            {
                nValidateValue = DataDef.ARCMODE_OUTPUTLEVEL_MAX;
                return nValidateValue.ToString() + "に補正します";
            }
            return null;
        }

        /// <summary>
        /// Steps go through the setter, so they stop at the output level limits.
        /// </summary>
        public void IncOutputLevel() { OutputLevel += 1; }
        public void DecOutputLevel() { OutputLevel -= 1; }

        public int GetParamIndex(ARCParamKind nKind)
        {
            // Any kind other than start or stop frequency is treated as sweep time, here and in
            // the min/max lookups.
            switch (nKind)
            {
                case ARCParamKind.StartFreq: return StartFreq;
                case ARCParamKind.StopFreq: return StopFreq;
                default: return SweepTime;
            }
        }

        public int GetMaxIndex(ARCParamKind nKind)
        {
            switch (nKind)
            {
                case ARCParamKind.StartFreq: return DataDef.ARCMODE_STARTFREQ_MAX;
                case ARCParamKind.StopFreq: return DataDef.ARCMODE_STOPFREQ_MAX;
                default: return DataDef.ARCMODE_SWEEPTIME_MAX;
            }
        }

        public int GetMinIndex(ARCParamKind nKind)
        {
            switch (nKind)
            {
                case ARCParamKind.StartFreq: return DataDef.ARCMODE_STARTFREQ_MIN;
                case ARCParamKind.StopFreq: return DataDef.ARCMODE_STOPFREQ_MIN;
                default: return DataDef.ARCMODE_SWEEPTIME_MIN;
            }
        }

        private void SetParamIndex(ARCParamKind nKind, int nIndex)
        {
            switch (nKind)
            {
                case ARCParamKind.StartFreq: StartFreq = nIndex; break;
                case ARCParamKind.StopFreq: StopFreq = nIndex; break;
                default: SweepTime = nIndex; break;
            }
        }

        /// <summary>
        /// Stepping goes through the clamping setters, so a step into a limit or into the other
        /// frequency bound leaves the index where the clamp puts it.
        /// </summary>
        public void IncIndex(ARCParamKind nKind) { SetParamIndex(nKind, GetParamIndex(nKind) + 1); }
        public void DecIndex(ARCParamKind nKind) { SetParamIndex(nKind, GetParamIndex(nKind) - 1); }

        /// <summary>
        /// 測定できるのは BOX ON で、保護されておらず、録音出力に使われていないとき
        /// </summary>
        public bool IsEnableARCMeas()
        {
            if (!IsBoxOn || IsProtected) return false;
            // With no delegate, the recording-output check is skipped.
            return _dlgIsRecOutput == null || !_dlgIsRecOutput(Channel);
        }

        public void PasteData(object objData)
        {
            // Protected data ignores paste, and ClearData is ignored the same way.
            if (IsProtected) return;

            ARCModeDataObj objSrc = objData as ARCModeDataObj;
            if (objSrc != null)
            {
                // Raw fields are copied, bypassing the setter clamps and the grouping
                // notification, so SendFlag is set directly below.
                _BOXON = objSrc._BOXON;
                _STARTFREQ = objSrc._STARTFREQ;
                _STOPFREQ = objSrc._STOPFREQ;
                _SWEEPTIME = objSrc._SWEEPTIME;
                _OUTPUTLEVEL = objSrc._OUTPUTLEVEL;
                _ADJUSTSTATUS = objSrc._ADJUSTSTATUS;
                _ADJUSTLEVEL = objSrc._ADJUSTLEVEL;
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
        #endregion

        #region IParamData
        public override int GetEditParamLength()
        {
            return 12;
        }

        /// <summary>
        /// 8byteの共通部 + BOXON STARTFREQ STOPFREQ SWEEPTIME ADJUSTSTATUS OUTPUTLEVEL ADJUSTLEVEL 予約
        /// </summary>
        public override void Read(Stream ms, uint nFileVersion, bool bSafeTarget)
        {
            // A safe-target record is consumed whole (DataSize bytes) so the stream stays aligned,
            // but none of its values are taken.
            IsSafeTarget = bSafeTarget;
            BinaryReader br = new BinaryReader(ms);
            if (IsSafeTarget)
            {
                br.ReadBytes(DataSize);
                return;
            }

            _ADDRESS = br.ReadUInt16();
            _BOXNO = br.ReadByte();
            _DISABLED = br.ReadByte();
            _PROTECTLEVEL = br.ReadByte();
            _ORDEROFBOX = br.ReadByte();
            _GROUPINGTYPE = br.ReadByte();
            _GROUPINGNO = br.ReadByte();

            _BOXON = br.ReadByte();
            _STARTFREQ = br.ReadByte();
            _STOPFREQ = br.ReadByte();
            _SWEEPTIME = br.ReadByte();
            _ADJUSTSTATUS = br.ReadByte();
            _OUTPUTLEVEL = br.ReadSByte();
            _ADJUSTLEVEL = br.ReadSByte();
            // Reserved byte, read only to complete the 16-byte record.
            br.ReadByte();

            NotifyInitializeParamDataPropertyChanged();
            NotifyClearParamDataPropertyChanged();
        }

        public override void Write(Stream ms)
        {
            BinaryWriter bw = new BinaryWriter(ms);

            // Field order and widths must match Read exactly: a 2-byte address, six header bytes,
            // seven ARC bytes and one zero pad, 16 bytes in total.
            bw.Write(_ADDRESS);
            bw.Write(_BOXNO);
            bw.Write(_DISABLED);
            bw.Write(_PROTECTLEVEL);
            bw.Write(_ORDEROFBOX);
            bw.Write(_GROUPINGTYPE);
            bw.Write(_GROUPINGNO);

            bw.Write(_BOXON);
            bw.Write(_STARTFREQ);
            bw.Write(_STOPFREQ);
            bw.Write(_SWEEPTIME);
            bw.Write(_ADJUSTSTATUS);
            bw.Write(_OUTPUTLEVEL);
            bw.Write(_ADJUSTLEVEL);
            bw.Write((byte)0);
        }

        /// <summary>
        /// エリア,CH,0,DISABLED,PROTECT,GROUPINGNO,BOXON,STARTFREQ,STOPFREQ,SWEEPTIME,OUTPUTLEVEL,ADJUSTLEVEL = 12byte
        /// </summary>
        public override void CreateSendEditData(BinaryWriter bw)
        {
            // Twelve bytes in this order, matching GetEditParamLength. ADJUSTSTATUS is not part of
            // the edit data.
            bw.Write(Convert.ToByte(ChArea));
            bw.Write(Convert.ToByte(ChNo));
            bw.Write((byte)0);
            bw.Write(_DISABLED);
            bw.Write(_PROTECTLEVEL);
            bw.Write(_GROUPINGNO);
            bw.Write(_BOXON);
            bw.Write(_STARTFREQ);
            bw.Write(_STOPFREQ);
            bw.Write(_SWEEPTIME);
            bw.Write(_OUTPUTLEVEL);
            bw.Write(_ADJUSTLEVEL);

            base.CreateSendEditData(bw);
        }

        /// <summary>
        /// エリア,CH,1(モード) の3byte
        /// </summary>
        public override void CreateQueryEditData(BinaryWriter bw)
        {
            bw.Write(Convert.ToByte(ChArea));
            bw.Write(Convert.ToByte(ChNo));
            bw.Write((byte)1);
        }

        public override void ApplyEditData(byte[] aryData)
        {
            // Offsets follow the CreateSendEditData layout: 5 is the grouping number and 6 to 11
            // are the ARC fields. AdjustStatus is not in this data and keeps its value.
            _GROUPINGNO = aryData[5];
            OnNotifyPropertyChanged("GroupingNo");

            _BOXON = aryData[6];
            _STARTFREQ = aryData[7];
            _STOPFREQ = aryData[8];
            _SWEEPTIME = aryData[9];
            // The byte is reinterpreted as signed; for example, 0xFE becomes -2.
            _OUTPUTLEVEL = (sbyte)aryData[10];
            _ADJUSTLEVEL = (sbyte)aryData[11];

            NotifyClearParamDataPropertyChanged();
            base.ApplyEditData(aryData);
        }

        public override void InitializeParamData()
        {
            _BOXNO = Convert.ToByte(BOXNO.BT_ARC);
            // One address per channel: the ARC mode base plus the channel number.
            _ADDRESS = Convert.ToUInt16(DataConst.ADSP_ARC_MODE + Channel);
            _DISABLED = 0;
            _PROTECTLEVEL = 0;
            _ORDEROFBOX = 0;
            _GROUPINGTYPE = 0;
            _GROUPINGNO = 0;

            NotifyInitializeParamDataPropertyChanged();
            // Header fields are set first, then the ARC values are reset to their defaults.
            ClearParamData();
        }

        public override void ClearParamData()
        {
            // BOX defaults to on.
            _BOXON = 1;
            _STARTFREQ = DataDef.ARCMODE_STARTFREQ_DEFAULT;
            _STOPFREQ = DataDef.ARCMODE_STOPFREQ_DEFAULT;
            _SWEEPTIME = DataDef.ARCMODE_SWEEPTIME_DEFAULT;
            _ADJUSTSTATUS = DataDef.ARCMODE_ADJUSTSTATUS_DEFAULT;
            _OUTPUTLEVEL = (sbyte)DataDef.ARCMODE_OUTPUTLEVEL_DEFAULT;
            _ADJUSTLEVEL = (sbyte)DataDef.ARCMODE_ADJUSTLEVEL_DEFAULT;

            NotifyClearParamDataPropertyChanged();
        }

        public override void NotifyClearParamDataPropertyChanged()
        {
            OnNotifyPropertyChanged("IsBoxOn");
            OnNotifyPropertyChanged("StartFreq");
            OnNotifyPropertyChanged("StartFreqValue");
            OnNotifyPropertyChanged("StopFreq");
            OnNotifyPropertyChanged("StopFreqValue");
            OnNotifyPropertyChanged("SweepTime");
            OnNotifyPropertyChanged("OutputLevel");
            OnNotifyPropertyChanged("AdjustStatus");
            OnNotifyPropertyChanged("AdjustLevel");
        }
        #endregion
    }
}
