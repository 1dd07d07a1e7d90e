/*
 * Holds the auto-mute settings for one side of a stereo channel: a signed attenuation byte and a
 * hold-time byte for each of four buses, plus the box header fields kept by the base class. The
 * raw fields are what Read and Write store in files, what CreateSendEditData sends and what
 * ApplyEditData fills from received data. Four ReductionDataObj instances, one per bus, mirror
 * those fields for editing. NotifyClearParamDataPropertyChanged pushes the raw values into the bus
 * objects, while the copy, enable, paste and clear methods pull edited values back into the raw
 * fields and set SendFlag so the change goes out.
 */
using System;
using System.IO;
using System.Collections.Generic;
using MELDARIA.MVVMHelper;
using MELDARIA.WPFHelper;

namespace MELDARIA.M864D.Data
{
     [Serializable]
    public class AutoMuteStereoDataObj : ParamDataObjBase
    {
        //--------------------------------------------------------------//
        // Member
        //--------------------------------------------------------------//
        #region Member

        private sbyte _ATTENUATION_BUS1;
        private sbyte _ATTENUATION_BUS2;
        private sbyte _ATTENUATION_BUS3;
        private sbyte _ATTENUATION_BUS4;

        /// <summary>
        /// Hold times are unsigned bytes, while the attenuations above are signed and also carry
        /// the per-bus on/off state that ParseATTENUATIONBUS_ONOFF extracts when sending.
        /// </summary>
        private byte _HOLDTIME_BUS1;
        private byte _HOLDTIME_BUS2;
        private byte _HOLDTIME_BUS3;
        private byte _HOLDTIME_BUS4;

        /// <summary>
        /// One ReductionDataObj per bus, filled once in the constructor and never removed; the raw
        /// fields stay the stored form and these objects are the editable mirror.
        /// </summary>
        private Dictionary<BusKind, ReductionDataObj> _SrcDataObjDictionary = new Dictionary<BusKind, ReductionDataObj>();
        #endregion

        #region コンストラクタ

        //--------------------------------------------------------------//
        // Constructor
        //--------------------------------------------------------------//
        public AutoMuteStereoDataObj(ChannelInfo nInfo, StereoLR nSTLR)
        {
            try
            {
                this.ChInfo = nInfo;
                this.LR = nSTLR;

                // The SetData calls here only see the fields' default zeros; InitializeParamData
                // below ends in ClearParamData, which overwrites them with the defaults.
                var objATOData1 = new ReductionDataObj(this.ChInfo, this.LR, BusKind.Bus1);
                objATOData1.SetData(this._ATTENUATION_BUS1, this._HOLDTIME_BUS1);
                this._SrcDataObjDictionary.Add(BusKind.Bus1, objATOData1);
                
                var objATOData2 = new ReductionDataObj(this.ChInfo, this.LR, BusKind.Bus2);
                objATOData2.SetData(this._ATTENUATION_BUS2, this._HOLDTIME_BUS2);
                this._SrcDataObjDictionary.Add(BusKind.Bus2, objATOData2);

                var objATOData3 = new ReductionDataObj(this.ChInfo, this.LR, BusKind.Bus3);
                objATOData3.SetData(this._ATTENUATION_BUS3, this._HOLDTIME_BUS3);
                this._SrcDataObjDictionary.Add(BusKind.Bus3, objATOData3);
                
                var objATOData4 = new ReductionDataObj(this.ChInfo, this.LR, BusKind.Bus4);
                objATOData4.SetData(this._ATTENUATION_BUS4, this._HOLDTIME_BUS4);
                this._SrcDataObjDictionary.Add(BusKind.Bus4, objATOData4);

                // Must run after all four buses are in the dictionary, because it ends in
                // NotifyClearParamDataPropertyChanged, which indexes every bus and throws
                // KeyNotFoundException for a missing one.
                this.InitializeParamData();
            }
            catch (Exception e)
            {
                LoggingHelper.ErrorLog(e);
                throw e;
            }
        }
        #endregion

        #region プロパティ

        //--------------------------------------------------------------//
        // Proeprty
        //--------------------------------------------------------------//

        public ChannelInfo ChInfo { get; private set; }
        public StereoLR LR { get; private set; }

        public override int DataAddress
        {
            // Each channel owns two consecutive 16-byte slots, left and right; for Channel 3 and
            // an LR whose integer value is 1 the slot index is 3*2+1 = 7, so the offset past the
            // box's top address is 112.
            get { return DataParam.GetBoxDataParamTopDataAddress(this.ChInfo.ChKind, this.BoxNo) + this.DataSize * (this.ChInfo.Channel * 2 + (int)this.LR); }
        }
        public override int DataSize
        {
            // Equals the bytes Read consumes: a UInt16 address and six header bytes, then four
            // attenuation and four hold-time bytes.
            get { return 16; }
        }
        public override CHAREA ChArea
        {
            get { return CHAREA.ST_MATRIX_AUTOMUTE; }
        }
        public override int ChNo
        {
            get { return ChInfo.ChNo; }
        }
        public override int OffSet
        {
            get { return (int)this.LR; }
        }
        #endregion

        #region メソッド

        //--------------------------------------------------------------//
        // Method
        //--------------------------------------------------------------//
        public static string ValidateReductionLevelValue(int nValue , out int nValidateValue)
        {
            // Rounds to 3-unit steps through ReductionDataObj.RoundLevel, then clamps to -60..-3;
            // returns a correction message when it clamps and null when the value is accepted.
            int Max = -3;
            int Min = -60;
            int Step = 3;

            //マネージャーの値で丸め込む
            nValidateValue = ReductionDataObj.RoundLevel(nValue, Step);

            // The range test uses the unrounded nValue: -61 gives nValidateValue -60 and the
            // message "-60に補正します", and -2 gives -3 with a message.
            if (nValue < Min)
            {
                nValidateValue = Min;
                return Min.ToString() + "に補正します";
            }
            if (nValue > Max)
            {
                nValidateValue = Max;
                return Max.ToString() + "に補正します";
            }
            return null;
        }

        /// <summary>
        /// 指定の丸め込み
        /// </summary>
        /// <param name="nLevel"></param>
        /// <param name="nStep"></param>
        /// <returns></returns>
        public static int RoundLevel(int nLevel, int nStep)
        {
            // Integer division truncates toward zero and the remainder keeps nLevel's sign, so a
            // remainder of at least half a step moves one step away from zero: with step 3, -10
            // gives -9 and -11 gives -12.
            int x = nLevel / nStep;
            int y = nLevel % nStep;

            int retVal = x * nStep;
            if (Math.Abs(y) >= nStep / 2.0)
            {
                if (y > 0)
                {
                    retVal += nStep;
                }
                else if (y < 0)
                {
                    retVal -= nStep;
                }
            }
            return retVal;
        }

        public ReductionDataObj GetSrcDataObj(BusKind nBusKind)
        { 
            // Returns null for a bus not in the dictionary, so callers that dereference the result
            // need one of the four buses.
            if(this._SrcDataObjDictionary.ContainsKey(nBusKind)) return this._SrcDataObjDictionary[nBusKind];
            return null;
        }

        public override void Read(System.IO.Stream ms, uint nFileVersion, bool bSafeTarget)
        {
            // Field order must match Write exactly, because the records in the file follow each
            // other with no separators.
            BinaryReader br = new BinaryReader(ms);
            this._ADDRESS = br.ReadUInt16();
            this._BOXNO = br.ReadByte();
            this._DISABLED = br.ReadByte();
            this._PROTECTLEVEL = br.ReadByte();
            this._ORDEROFBOX = br.ReadByte();
            this._GROUPINGTYPE = br.ReadByte();
            this._GROUPINGNO = br.ReadByte();
            //パラメータデータ
            this._ATTENUATION_BUS1 = br.ReadSByte();
            this._ATTENUATION_BUS2 = br.ReadSByte();
            this._ATTENUATION_BUS3 = br.ReadSByte();
            this._ATTENUATION_BUS4 = br.ReadSByte();
            this._HOLDTIME_BUS1 = br.ReadByte();
            this._HOLDTIME_BUS2 = br.ReadByte();
            this._HOLDTIME_BUS3 = br.ReadByte();
            this._HOLDTIME_BUS4 = br.ReadByte();

            //プロパティ通知
            this.NotifyInitializeParamDataPropertyChanged();
            // Pushes the freshly loaded raw values into the four bus objects so the editors show
            // what was read.
            this.NotifyClearParamDataPropertyChanged();
        }

        public override void Write(System.IO.Stream ms)
        {
            // Writes the same fields in the same order that Read expects.
            BinaryWriter bw = new BinaryWriter(ms);
            bw.Write(this._ADDRESS);
            bw.Write(this._BOXNO);
            bw.Write(this._DISABLED);
            bw.Write(this._PROTECTLEVEL);
            bw.Write(this._ORDEROFBOX);
            bw.Write(this._GROUPINGTYPE);
            bw.Write(this._GROUPINGNO);
            //パラメータデータ
            bw.Write(this._ATTENUATION_BUS1);
            bw.Write(this._ATTENUATION_BUS2);
            bw.Write(this._ATTENUATION_BUS3);
            bw.Write(this._ATTENUATION_BUS4);
            bw.Write(this._HOLDTIME_BUS1);
            bw.Write(this._HOLDTIME_BUS2);
            bw.Write(this._HOLDTIME_BUS3);
            bw.Write(this._HOLDTIME_BUS4);
        }

        // Send.
        public override void CreateSendEditData(System.IO.BinaryWriter bw)
        {
            // Layout: a leading byte 5, channel number, LR, disabled, protect level, then the four
            // on/off flags, the four attenuations and the four hold times, in that order.
            bw.BaseStream.WriteByte(5);
            bw.Write(Convert.ToByte(this.ChNo));
            bw.BaseStream.WriteByte(Convert.ToByte(this.LR));
            bw.Write(this._DISABLED);
            bw.Write(this._PROTECTLEVEL);
            bw.Write(ParamDataParser.ParseATTENUATIONBUS_ONOFF(this._ATTENUATION_BUS1));
            bw.Write(ParamDataParser.ParseATTENUATIONBUS_ONOFF(this._ATTENUATION_BUS2));
            bw.Write(ParamDataParser.ParseATTENUATIONBUS_ONOFF(this._ATTENUATION_BUS3));
            bw.Write(ParamDataParser.ParseATTENUATIONBUS_ONOFF(this._ATTENUATION_BUS4));
            bw.Write(ParamDataParser.ParseATTENUATIONBUS_ATTENUATION(this._ATTENUATION_BUS1));
            bw.Write(ParamDataParser.ParseATTENUATIONBUS_ATTENUATION(this._ATTENUATION_BUS2));
            bw.Write(ParamDataParser.ParseATTENUATIONBUS_ATTENUATION(this._ATTENUATION_BUS3));
            bw.Write(ParamDataParser.ParseATTENUATIONBUS_ATTENUATION(this._ATTENUATION_BUS4));
            bw.Write(this._HOLDTIME_BUS1);
            bw.Write(this._HOLDTIME_BUS2);
            bw.Write(this._HOLDTIME_BUS3);
            bw.Write(this._HOLDTIME_BUS4);
            // The base class appends its own data after the bus parameters.
            base.CreateSendEditData(bw);
        }

        // Query.
        public override void CreateQueryEditData(System.IO.BinaryWriter bw)
        {
            // Same three identifying bytes as the send data, with no parameter values, to request
            // this channel side's current settings.
            bw.BaseStream.WriteByte(5);
            bw.Write(Convert.ToByte(this.ChNo));
            bw.BaseStream.WriteByte(Convert.ToByte(this.LR));
        }

        public override void ApplyEditData(byte[] aryData)
        {
            // Byte 5+k holds the on/off flag and byte 9+k the attenuation for bus k+1, the
            // grouping CreateSendEditData writes; aryData needs at least 17 bytes.
            this._ATTENUATION_BUS1 = ParamDataParser.ParseATTENUATIONBUS(aryData[5], aryData[9]);
            this._ATTENUATION_BUS2 = ParamDataParser.ParseATTENUATIONBUS(aryData[6], aryData[10]);
            this._ATTENUATION_BUS3 = ParamDataParser.ParseATTENUATIONBUS(aryData[7], aryData[11]);
            this._ATTENUATION_BUS4 = ParamDataParser.ParseATTENUATIONBUS(aryData[8], aryData[12]);
            this._HOLDTIME_BUS1 = aryData[13];
            this._HOLDTIME_BUS2 = aryData[14];
            this._HOLDTIME_BUS3 = aryData[15];
            this._HOLDTIME_BUS4 = aryData[16];
            // Refreshes the bus objects before the base class handles the rest of the received
            // data.
            this.NotifyClearParamDataPropertyChanged();
            base.ApplyEditData(aryData);
        }

        public override void InitializeParamData()
        {
            // Fills the header from the channel and side, and the slot index matches the one used
            // by DataAddress.
            this._BOXNO = Convert.ToByte(BOXNO.BT_AUTOMUTE_ST);
            this._ADDRESS = Convert.ToUInt16(DataParam.GetBoxAddress(this.BoxNo, this.ChInfo.ChKind, this.ChInfo.Channel, (int)this.LR));
            this._DISABLED = 0;
            this._PROTECTLEVEL = 0;
            // For Channel 3 and an LR of 1 this is 7; Convert.ToByte throws OverflowException
            // above 255.
            this._ORDEROFBOX = Convert.ToByte(this.ChInfo.Channel * 2 + this.LR);
            this._GROUPINGTYPE = 0;
            this._GROUPINGNO = 0;

            this.NotifyInitializeParamDataPropertyChanged();
            // Resets the bus parameters, which also pushes them into the bus objects.
            this.ClearParamData();
        }

        public override void ClearParamData()
        {
            this._ATTENUATION_BUS1 = 98;
            this._ATTENUATION_BUS2 = 98;
            this._ATTENUATION_BUS3 = 98;
            this._ATTENUATION_BUS4 = 98;
            this._HOLDTIME_BUS1 = 2;
            this._HOLDTIME_BUS2 = 2;
            this._HOLDTIME_BUS3 = 2;
            this._HOLDTIME_BUS4 = 2;
            // Without this call the bus objects would keep showing the values from before the
            // reset.
            this.NotifyClearParamDataPropertyChanged();
        }

        public override void NotifyClearParamDataPropertyChanged()
        {
            // Uses the indexer rather than GetSrcDataObj, so every bus must already be in the
            // dictionary.
            this._SrcDataObjDictionary[BusKind.Bus1].SetData(this._ATTENUATION_BUS1, this._HOLDTIME_BUS1);
            this._SrcDataObjDictionary[BusKind.Bus2].SetData(this._ATTENUATION_BUS2, this._HOLDTIME_BUS2);
            this._SrcDataObjDictionary[BusKind.Bus3].SetData(this._ATTENUATION_BUS3, this._HOLDTIME_BUS3);
            this._SrcDataObjDictionary[BusKind.Bus4].SetData(this._ATTENUATION_BUS4, this._HOLDTIME_BUS4);
        }

        /// <summary>
        /// ダイアログとのイベント共有
        /// </summary>
        public void AttachLinkEventHandler(AutoMuteDataObj objData)
        {
            // Only the left side's Bus1 reports hold-time changes, so the AutoMuteDataObj gets one
            // hold-time event per stereo pair rather than one per bus and side.
            if (this.LR == StereoLR.ST_L)
            {
                //ホールドタイムのリンクはL側に任せる
                var objATODataObj = this.GetSrcDataObj(BusKind.Bus1);
                objATODataObj.NotifyAutoMuteReductionHoldTimeChanged += objData.AutoMuteReductionHoldTimeChangedEventHandler;
            }
            // Enable changes are subscribed on every bus of both sides; calling this method again
            // adds the handlers a second time.
            foreach (var objATODataObj in this._SrcDataObjDictionary.Values)
            {
                objATODataObj.NotifyAutoMuteIsEnableChanged += objData.AutoMuteIsEnableChangedEventHandler;
            }
        }
        /// <summary>
        /// ダイアログからのイベント通知に基づくスレーブ変更処理
        /// </summary>
        public void ReductionParamCopyToSlaveDataObj(int nReductionLevel, int nHoldTime)
        {
            //このメソッドはダイアログへの通知を行わない
            foreach (var dic in this._SrcDataObjDictionary)
            {
                // Each bus object converts the level and hold time itself, and its resulting bytes
                // are copied back into the raw fields that send and save use.
                var srcObj = dic.Value;
                srcObj.SetReductionLevel(nReductionLevel);
                srcObj.SetHoldTime(nHoldTime);
                this.SetATTENUATION_BUSData(srcObj.BusKind, srcObj.ATTENUATION_BUS);
                this.SetHOLDTIME_BUSData(srcObj.BusKind, srcObj.HOLDTIME_BUS);
            }
            // Marks the data for sending, because the values changed without passing through Read
            // or ApplyEditData.
            this.SendFlag = true;
        }
        /// <summary>
        /// ダイアログからのオートミュートイネーブル状態変更を受ける
        /// </summary>
        public void SetIsEnableParamLink(BusKind nTargetBus, bool bEnable)
        {
            // A bus not in the dictionary gives null here and a NullReferenceException on the next
            // line.
            var srcObj = this.GetSrcDataObj(nTargetBus);
            srcObj.SetIsEnable(bEnable);
            // Only the attenuation byte is copied back, since it carries the on/off state; the
            // hold time stays as it was.
            this.SetATTENUATION_BUSData(nTargetBus, srcObj.ATTENUATION_BUS);
            this.SendFlag = true;
        }

        private void SetATTENUATION_BUSData(BusKind nBusKind, sbyte ATTENUATION_BUSData)
        {
            // Any bus value other than Bus1 to Bus4 is ignored and leaves every field as it was.
            switch (nBusKind)
            {
                case BusKind.Bus1: this._ATTENUATION_BUS1 = ATTENUATION_BUSData; break;
                case BusKind.Bus2: this._ATTENUATION_BUS2 = ATTENUATION_BUSData; break;
                case BusKind.Bus3: this._ATTENUATION_BUS3 = ATTENUATION_BUSData; break;
                case BusKind.Bus4: this._ATTENUATION_BUS4 = ATTENUATION_BUSData; break;
                default: break;
            }
        }
        private void SetHOLDTIME_BUSData(BusKind nBusKind, byte HOLDTIME_BUSData)
        {
            switch (nBusKind)
            {
                case BusKind.Bus1: this._HOLDTIME_BUS1 = HOLDTIME_BUSData; break;
                case BusKind.Bus2: this._HOLDTIME_BUS2 = HOLDTIME_BUSData; break;
                case BusKind.Bus3: this._HOLDTIME_BUS3 = HOLDTIME_BUSData; break;
                case BusKind.Bus4: this._HOLDTIME_BUS4 = HOLDTIME_BUSData; break;
                default: break;
            }
        }

        /// <summary>
        /// 指定データからの貼り付け
        /// </summary>
        public void PasteData(AutoMuteStereoDataObj objSrcData)
        {
            // The raw fields and the bus objects are both set directly, so
            // NotifyClearParamDataPropertyChanged is not needed afterward.
            foreach (BusKind nBusKind in DataConst.BusKindEnumeration())
            {
                var srcObj = objSrcData.GetSrcDataObj(nBusKind);
                var dstObj = this.GetSrcDataObj(nBusKind);
                // The casts to object compare references, so any overloaded equality on
                // ReductionDataObj is bypassed.
                if ((object)srcObj != null && (object)dstObj != null)
                {
                    this.SetATTENUATION_BUSData(nBusKind, srcObj.ATTENUATION_BUS);
                    this.SetHOLDTIME_BUSData(nBusKind, srcObj.HOLDTIME_BUS);
                    dstObj.SetData(srcObj.ATTENUATION_BUS, srcObj.HOLDTIME_BUS);
                }
            }
            this.SendFlag = true;
        }

        /// <summary>
        /// データのクリア(プロテクト中は何もしない)
        /// </summary>
        public void ClearData()
        {
            // A protected box is left untouched and SendFlag is not raised.
            if (this.IsProtected) return;
            this.ClearParamData();
            this.SendFlag = true;
        }
        #endregion
    }
}
