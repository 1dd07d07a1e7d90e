using System;
using System.IO;

using MELDARIA.WPFHelper;

namespace MELDARIA.M864D.Data
{
    /// <summary>
    /// ARCフィルタポイント。
    /// EQポイントの値に加え、ARC測定で決まるINIT値(フィルタ/Q/ゲイン/周波数)を持つ。
    /// </summary>
    [Serializable]
    public class ARCPointDataObj : EQPointDataObj
    {
        #region メンバ変数
        protected byte _INIT_FILTERTYPE;
        protected byte _INIT_QINDEX;
        protected short _INIT_GAIN;
        protected UInt32 _INIT_FREQ;
        [NonSerialized]
        private EQCoef _InitCoef;
        #endregion

        public ARCPointDataObj(BoxEntity entBox, int nOrder)
            : base(entBox, nOrder)
        {
            // Passing false means construction only sets INIT defaults, with no property
            // notification and no send flag.
            ClearINITParamData(false);
        }

        #region イベント
        /// <summary>ARCフィルタ値の操作変更通知</summary>
        [field: NonSerialized]
        public event EventHandler ARCFILTERChanged;

        /// <summary>
        /// Only the property setters below raise this event. AdjustDefault, AdjustGain and
        /// ClearINITParamData write the fields directly, so they never raise it.
        /// </summary>
        private void OnARCFILTERChanged()
        {
            if (ARCFILTERChanged != null)
                ARCFILTERChanged(this, EventArgs.Empty);
        }
        #endregion

        #region プロパティ(操作による変更はARCFILTER変更として通知)
        public override int DataSize
        {
            // 24 bytes is the 16-byte EQ point record plus 8 INIT bytes (1 + 1 + 2 + 4). It must
            // match what Read and Write move.
            get { return 24; }
        }

        public override int FilterType
        {
            get { return base.FilterType; }
            set { base.FilterType = value; OnARCFILTERChanged(); }
        }

        public override double Freq
        {
            get { return base.Freq; }
            set { base.Freq = value; OnARCFILTERChanged(); }
        }

        public override double Gain
        {
            get { return base.Gain; }
            set { base.Gain = value; OnARCFILTERChanged(); }
        }

        public override int QIndex
        {
            get { return base.QIndex; }
            set { base.QIndex = value; OnARCFILTERChanged(); }
        }

        /// <summary>現在値がINIT値(測定結果)と同じか</summary>
        public bool IsDefaultParameter
        {
            get
            {
                // Bit 0x80 of _FILTERTYPE_BYPASS is masked off, so the bypass state does not
                // affect whether the point counts as default.
                return (_FILTERTYPE_BYPASS & 0x7F) == _INIT_FILTERTYPE && _QINDEX == _INIT_QINDEX
                    && _GAIN == _INIT_GAIN && _FREQ == _INIT_FREQ;
            }
        }
        #endregion

        #region ARC操作
        /// <summary>
        /// INIT値の係数を渡す(スルーなら何もしない)
        /// </summary>
        public void ApplyARCInitCoef(Action<COEF, int> dlgOperation)
        {
            if (_InitCoef == null)
                _InitCoef = new EQCoef();

            EQParam eqParam = new EQParam();
            eqParam.fkFilter = (FILTERKIND)_INIT_FILTERTYPE;
            // INIT frequency is stored in 1/10000 units and gain in 0.1 dB. For example, 10000000
            // gives 1000.0 and 35 gives 3.5 dB.
            eqParam.dFreq = _INIT_FREQ / 10000.0;
            eqParam.dGain = _INIT_GAIN / 10.0;
            eqParam.dQValue = EQDataConst.GetQValue(eqParam.fkFilter, _INIT_QINDEX);
            eqParam.dAlpha = Alpha;
            eqParam.nFilterMode = IsDisabled ? 0 : 1;
            _InitCoef.Calc(eqParam);

            // Through coefficients are not passed on, so the delegate only receives a filter that
            // changes the signal.
            if (!_InitCoef.IsThrough())
            {
                _InitCoef.Apply(dlgOperation);
            }
        }

        /// <summary>
        /// 現在値をINIT値に戻す
        /// </summary>
        public void AdjustDefault()
        {
            if (IsProtected) return;

            // Keeps the bypass bit 0x80 and replaces only the filter-type bits with the INIT type.
            _FILTERTYPE_BYPASS = (byte)((_FILTERTYPE_BYPASS & 0x80) | _INIT_FILTERTYPE);
            _QINDEX = _INIT_QINDEX;
            _GAIN = _INIT_GAIN;
            _FREQ = _INIT_FREQ;
            NotifyClearParamDataPropertyChanged();
            SendFlag = true;
        }

        /// <summary>
        /// ゲインをINIT値から指定dBずらす(範囲はフィルタ種別のゲイン範囲)
        /// </summary>
        public void AdjustGain(double dChangeValue)
        {
            if (IsProtected) return;

            // The offset is taken from the INIT gain, not the current gain, so repeated calls do
            // not add up. Convert.ToInt16 rounds to the nearest value (ties to even) and throws if
            // the result is outside the short range.
            short nGain = Convert.ToInt16(ValidateGain(FilterType, _INIT_GAIN / 10.0 + dChangeValue, BoxNo));
            // An unchanged gain skips the coefficient recalculation, the notifications and the
            // send flag.
            if (nGain == _GAIN) return;

            _GAIN = nGain;
            RecalcCoef();
            OnNotifyPropertyChanged("Gain");
            OnNotifyPropertyChanged("IsWorking");
            SendFlag = true;
        }

        /// <summary>
        /// INIT値を初期値(PEQ/初期周波数/0dB)にする
        /// </summary>
        public void ClearINITParamData(bool bSend)
        {
            _INIT_FILTERTYPE = (byte)FILTERKIND.PEQ;
            _INIT_QINDEX = (byte)80;
            _INIT_GAIN = 0;
            // Order indexes the initial ARC frequency table. The table value is scaled by 10000
            // into the same units as _INIT_FREQ.
            _INIT_FREQ = (UInt32)DataDef.tbInitARCFREQ[Order] * 10000;

            if (bSend)
            {
                OnNotifyPropertyChanged("IsDefaultParameter");
                SendFlag = true;
            }
        }
        #endregion

        #region IParamData
        /// <summary>
        /// EQポイントの16byteに続けて INIT : FILTERTYPE(1) QINDEX(1) GAIN(2) FREQ(4)
        /// </summary>
        public override void Read(Stream ms, uint nFileVersion, bool bSafeTarget)
        {
            base.Read(ms, nFileVersion, bSafeTarget);

            BinaryReader br = new BinaryReader(ms);
            // In safe-target mode the 8 INIT bytes are still consumed, so the stream stays
            // aligned, but the current INIT values are kept.
            if (bSafeTarget)
            {
                br.ReadBytes(8);
                return;
            }
            _INIT_FILTERTYPE = br.ReadByte();
            _INIT_QINDEX = br.ReadByte();
            _INIT_GAIN = br.ReadInt16();
            _INIT_FREQ = br.ReadUInt32();
            OnNotifyPropertyChanged("IsDefaultParameter");
        }

        public override void Write(Stream ms)
        {
            base.Write(ms);

            BinaryWriter bw = new BinaryWriter(ms);
            // Field order must stay FILTERTYPE, QINDEX, GAIN, FREQ to match Read.
            bw.Write(_INIT_FILTERTYPE);
            bw.Write(_INIT_QINDEX);
            bw.Write(_INIT_GAIN);
            bw.Write(_INIT_FREQ);
        }

        /// <summary>
        /// EQポイントの15byteに続けて INIT : FREQ(4) GAIN(2) QINDEX(1) FILTERTYPE(1) = 23byte
        /// </summary>
        public override void CreateSendEditData(BinaryWriter bw)
        {
            base.CreateSendEditData(bw);

            // Edit data uses a different order from the file. FREQ, GAIN, QINDEX and FILTERTYPE
            // sit at offsets 15 to 22, which ApplyEditData reads back.
            bw.Write(ParamDataParser.ParseFilterFREQ(_INIT_FREQ));
            bw.Write(ParamDataParser.ParseFilterGAIN(_INIT_GAIN));
            bw.Write(_INIT_QINDEX);
            bw.Write(_INIT_FILTERTYPE);
        }

        public override void ApplyEditData(byte[] aryData)
        {
            // A shorter array leaves the INIT values untouched, but it is still handed to the base
            // class.
            if (aryData.Length >= 23)
            {
                byte[] tmp32bit = new byte[4];
                Array.Copy(aryData, 15, tmp32bit, 0, 4);
                _INIT_FREQ = ParamDataParser.ParseFilterFREQ(tmp32bit);

                byte[] tmp16bit = new byte[2];
                Array.Copy(aryData, 19, tmp16bit, 0, 2);
                _INIT_GAIN = ParamDataParser.ParseFilterGAIN(tmp16bit);

                _INIT_QINDEX = aryData[21];
                _INIT_FILTERTYPE = aryData[22];
                OnNotifyPropertyChanged("IsDefaultParameter");
            }
            base.ApplyEditData(aryData);
        }
        #endregion
    }
}
