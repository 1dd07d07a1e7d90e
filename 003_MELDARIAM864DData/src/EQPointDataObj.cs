/*
 * Models one band (point) of a channel's equaliser: its filter type, on/off bit, frequency, gain
 * and Q, packed into raw integer fields. Each editing setter clamps and rounds the value with a
 * static validator, then calls RecalcCoef. RecalcCoef raises NotifySubCoef, recomputes the
 * coefficients, raises NotifyAddCoef and EQCoefChanged; the setter then raises property-change
 * notices, sets SendFlag and calls the grouping callback for grouped points. Read and Write store
 * a fixed 16-byte record, and CreateSendEditData and ApplyEditData convert the same fields to and
 * from an edit-data byte layout. The abstract base reads channel kind, channel, box type and
 * channel area from the BoxEntity it holds.
 */
using System;
using MELDARIA.WPFHelper;
using System.IO;

namespace MELDARIA.M864D.Data
{
    /// <summary>
    /// Base for parameter objects that belong to one box. Every channel-related property reads
    /// through the BoxEntity given at construction, so that entity supplies the kind, channel,
    /// channel info and box type.
    /// </summary>
    [Serializable]
    public abstract class SPDataObjBase : ParamDataObjBase
    {
        /// <summary>
        /// The entity cannot be replaced later (private setter), so every derived property of this
        /// object always refers to the same box and channel.
        /// </summary>
        protected SPDataObjBase(BoxEntity entBox)
        {
            BoxEntity = entBox;
        }
        /// <summary>
        /// Boxエンティティ
        /// </summary>
        public BoxEntity BoxEntity
        {
            get;
            private set;
        }
        /// <summary>
        /// チャンネル種別
        /// </summary>
        public ChKind ChKind
        {
            get { return BoxEntity.ChKind; }
        }
        /// <summary>
        /// チャンネル（0 始まり）
        /// </summary>
        public int Channel
        {
            get { return BoxEntity.Channel; }
        }
        /// <summary>
        /// チャンネル番号（1 始まり）
        /// </summary>
        public override int ChNo
        {
            // Converts the 0-based channel to the 1-based number used in edit data, e.g. Channel 0
            // gives ChNo 1.
            get { return Channel + 1; }
        }
        /// <summary>
        /// チャンネル情報
        /// </summary>
        public ChannelInfo ChInfo
        {
            get { return BoxEntity.ChInfo; }
        }
        /// <summary>
        /// Box種別
        /// </summary>
        public BoxType BoxType
        {
            get { return BoxEntity.BoxType; }
        }
        /// <summary>
        /// Maps the four known channel kinds to their area codes; any other kind falls back to the
        /// base class's area.
        /// </summary>
        public override CHAREA ChArea
        {
            get
            {
                switch (ChKind)
                {
                    case Data.ChKind.MonoInput: return CHAREA.MONO_INPUT;
                    case Data.ChKind.StereoInput: return CHAREA.ST_INPUT;
                    case Data.ChKind.MonoOutput: return CHAREA.OUTPUT;
                    case Data.ChKind.RecOutput: return CHAREA.RECOUT;
                }

                return base.ChArea;
            }
        }
        /// <summary>
        /// Paste is refused when the object is protected, or when the clipboard data has no entry
        /// in the format registered for this box type.
        /// </summary>
        public virtual bool IsEnablePaste(System.Windows.IDataObject objData)
        {
            if (IsProtected)
                return false;

            if (!objData.GetDataPresent(DataConst.GetBoxDataFormats(BoxType)))
                return false;

            return true;
        }
    }

    /// <summary>
    /// Box EQ Point Data Object
    /// </summary>
    [Serializable]
    public class EQPointDataObj : SPDataObjBase, ICopyPasteEQPointData
    {
        /// <summary>
        /// Excluded from serialization. It is created in the constructor and holds the coefficients
        /// that CalcCoef computes and ApplyCoef hands out.
        /// </summary>
        [NonSerialized]
        private EQCoef _eqCoef;
        /// <summary>
        /// Not part of Read/Write or edit data. It resets to 0 whenever the filter type changes and
        /// selects the entry in EQConst.tbAlphaValue that Alpha returns.
        /// </summary>
        private int _nAlphaIndex;
        /// <summary>
        /// Bit 7 is the bypass flag (set means the filter is off) and bits 0–6 hold the filter
        /// type, e.g. 0x85 is type 5 with the filter off.
        /// </summary>
        protected byte _FILTERTYPE_BYPASS;
        protected byte _QINDEX;
        /// <summary>
        /// Gain in tenths of a dB, e.g. 35 is 3.5 dB.
        /// </summary>
        protected short _GAIN;
        /// <summary>
        /// Frequency in units of 1/10000 Hz, e.g. 10000000 is 1000 Hz.
        /// </summary>
        protected UInt32 _FREQ;

        /// <summary>
        /// Constructor のみで利用するメソッドです｡
        /// </summary>
        /// <param name="entBox"></param>
        /// <param name="nOrder"></param>
        public EQPointDataObj(BoxEntity entBox, int nOrder)
            : base(entBox)
        {
            // The order is stored before InitializeParamData runs, because that method and
            // ClearParamData derive the address and the default values from Order. Convert.ToByte
            // throws for an nOrder outside 0–255, and that exception is logged and rethrown.
            try
            {
                _eqCoef = new EQCoef();
                _ORDEROFBOX = Convert.ToByte(nOrder);
                OnNotifyPropertyChanged("Order");
                OnNotifyPropertyChanged("OffSet");
                // Initialize
                InitializeParamData();
            }
            catch (Exception e)
            {
                LoggingHelper.ErrorLog(e);
                throw e;
            }
        }
        #region "public method"
        /// <summary>
        /// Record address = box top address for the channel kind + DataSize × per-box multiplier ×
        /// Channel + DataSize × Order. For example, PEQ, Channel 2, Order 1 gives top + 16×5×2 +
        /// 16×1 = top + 176. Box types not listed get multiplier 0, so their channels share one
        /// base address.
        /// </summary>
        public override int DataAddress
        {
            get
            {
                Func<BoxType, int> fnBoxTypeOffSet = (nBoxType) =>
                {
                    switch (nBoxType)
                    {
                        case BoxType.TONE: return 3;
                        case BoxType.FBS: return 7;
                        case BoxType.PEQ: return 5;
                        case BoxType.ARC: return 12;
                    }

                    return 0;
                };

                return DataParam.GetBoxDataParamTopDataAddress(ChKind, BoxNo) + DataSize * fnBoxTypeOffSet(BoxType)  * Channel + DataSize * Order; ;
            }
        }
        public override int DataSize
        {
            get
            {
                // Matches the record that Write emits: 2 (address) + 6 single bytes + 1
                // (type/bypass) + 1 (Q) + 2 (gain) + 4 (freq) = 16.
                return 16;
            }
        }
        /// <summary>
        /// ディセーブル
        /// </summary>
        public override bool IsDisabled
        {
            get
            {
                return base.IsDisabled;
            }
            set
            {
                // The coefficients are recomputed because GetEQParam turns the filter mode off
                // while IsDisabled is true.
                if (!IsEnableEdit)
                    return;

                base.IsDisabled = value;
                RecalcCoef();
            }
        }
        /// <summary>
        /// フィルタ特性値
        /// </summary>
        public FILTERKIND FilterKind
        {
            get
            {
                return (FILTERKIND)FilterType;
            }
            set
            {
                FilterType = (int)value;
            }
        }
        /// <summary>
        /// フィルタタイプ
        /// </summary>
        public virtual int FilterType
        {
            get
            {
                // Masks off the bypass bit, so 0x85 reads as type 5.
                return _FILTERTYPE_BYPASS & (Byte)0x7F;
            }
            set
            {
                if (!IsEnableEdit)
                    return;

                // Any value below Thru or above Delay is replaced by Thru rather than clamped to
                // the nearest end, e.g. an over-range type becomes Thru, not Delay.
                int nFilterType = value;

                //corrections to applied filter type values.
                if (Convert.ToInt32(nFilterType) < Convert.ToInt32(FILTERKIND.Thru))
                {
                    nFilterType = Convert.ToByte(FILTERKIND.Thru);      //out of range handling
                }
                else if (Convert.ToInt32(nFilterType) > Convert.ToInt32(FILTERKIND.Delay))
                {
                    nFilterType = Convert.ToByte(FILTERKIND.Thru);      //out of range handling
                }

                bool bypass_bin = false;
                // Every type, including type 0 (Thru), is stored with the bypass bit clear, so
                // IsFilterOn reads true after any change of type.
                if (nFilterType == 0)
                {
                    bypass_bin = false;
                }

                // With bypass_bin false, bit 7 is clear, so the stored byte equals the type, e.g.
                // type 2 stores 0x02.
                byte bypass_byte = Convert.ToByte( bypass_bin);
                byte bypass_byte7 = (byte)(bypass_byte << 7);

                byte ftype_byte7 = (byte)(bypass_byte7 | nFilterType);

                _FILTERTYPE_BYPASS = Convert.ToByte(ftype_byte7);

                //修正したパラメタを更新
                double tmpFreq = EQConst.tbInitPara[nFilterType].dFreq;
                // Frequency and gain reset to the new type's defaults from tbInitPara and pass
                // through the validators, so they fit that type's range and this box's step. The Q
                // index default is stored without range checking.
                _FREQ = Convert.ToUInt32(ValidateFreq(nFilterType, tmpFreq, BoxNo));
                double tmpGain = EQConst.tbInitPara[nFilterType].dGain;
                _GAIN = Convert.ToInt16(ValidateGain(nFilterType, tmpGain, BoxNo));
                _QINDEX = Convert.ToByte(EQConst.tbInitPara[nFilterType].nQIndex);

                // Going through the setter means AlphaIndex also raises its own notices and sets
                // SendFlag.
                AlphaIndex = 0;

                // A single recalculation runs after type, frequency, gain and Q are all updated,
                // so listeners never see a half-changed band.
                RecalcCoef();
                OnNotifyPropertyChanged("Freq");
                OnNotifyPropertyChanged("Gain");
                OnNotifyPropertyChanged("QIndex");
                OnNotifyPropertyChanged("QValue");
                OnNotifyPropertyChanged("AlphaIndex");
                OnNotifyPropertyChanged("Alpha");
                OnNotifyPropertyChanged("FilterType");
                OnNotifyPropertyChanged("FilterKind");
                OnNotifyPropertyChanged("IsFilterOn");
                OnNotifyPropertyChanged("IsWorking");
                // Marks the point as having changes that still need to be sent.
                SendFlag = true;

                // グルーピング
                if (GroupingNo != 0)
                {
                    // The grouping callback runs only for points in a group (GroupingNo non-zero)
                    // and only when a handler is assigned.
                    if (NotifyGroupingParamChangedAction != null)
                        NotifyGroupingParamChangedAction();
                }
            }
        }
        /// <summary>
        /// フィルタ ＯＮ／ＯＦＦ フラグ
        /// </summary>
        public virtual bool IsFilterOn
        {
            get
            {
                // Shifts the bypass bit down: 0 means the filter is on, 1 means it is off.
                return !Convert.ToBoolean((byte)(_FILTERTYPE_BYPASS >> 7));
            }
            set
            {
                if (!IsEnableEdit)
                    return;


                // Rebuilds the byte with bit 7 = !value and the current type in the low bits, e.g.
                // type 5 switched off gives 0x85. There is no unchanged-value check, so setting
                // the same state still recalculates and notifies.
                byte vNum = Convert.ToByte(!value);

                byte moveBitNum = (byte)(vNum << 7);
                byte compressData = (byte)(moveBitNum | FilterType);

                _FILTERTYPE_BYPASS = Convert.ToByte(compressData);

                RecalcCoef();
                OnNotifyPropertyChanged("IsFilterOn");
                SendFlag = true;

                // グルーピング
                if (GroupingNo != 0)
                {
                    if (NotifyGroupingParamChangedAction != null)
                        NotifyGroupingParamChangedAction();
                }
            }
        }
        /// <summary>
        /// 周波数[Hz]
        /// </summary>
        public virtual double Freq
        {
            get
            {
                return Convert.ToDouble(_FREQ) / 10000.0;
            }
            set
            {
                // The old raw value is kept so that an input which validates to the stored integer
                // (e.g. repeated out-of-range input clamped to the same limit) returns before any
                // recalculation or notice.
                UInt32 oldFreq = _FREQ;

                double dFreq = value;

                _FREQ = Convert.ToUInt32(ValidateFreq(FilterType, dFreq, BoxNo));

                if (_FREQ == oldFreq)
                    return;

                RecalcCoef();
                OnNotifyPropertyChanged("Freq");
                SendFlag = true;

                // グルーピング
                if (GroupingNo != 0)
                {
                    if (NotifyGroupingParamChangedAction != null)
                        NotifyGroupingParamChangedAction();
                }
            }
        }

        /// <summary>
        /// Clamps to the filter type's frequency range, rounds to the box's step, then scales by
        /// 10000 to the stored unit. Convert.ToInt32 rounds to the nearest integer, e.g. 1000 Hz
        /// returns 10000000.
        /// </summary>
        public static int ValidateFreq(int nFilterType, double dFreq, BOXNO nBoxNo)
        {
            double dMin = EQDataConst.GetMinFreq(nFilterType);
            double dMax = EQDataConst.GetMaxFreq(nFilterType);

            if (dFreq < dMin)
            {
                dFreq = dMin;
            }
            else if (dFreq > dMax)
            {
                dFreq = dMax;
            }

            // Boxes flagged for fine increments use the FR_3CL resolution; all others use FR_OCT.
            dFreq = RoundFreq(dFreq, EQDataConst.IsFreqIncrementsFine(nBoxNo));

            int nValidFreq = Convert.ToInt32(dFreq * 10000);
            return nValidFreq;
        }

        /// <summary>
        /// ゲイン[dB]
        /// </summary>
        public virtual double Gain
        {
            get
            {
                // Converts tenths of a dB back to dB, e.g. -125 reads as -12.5.
                return (double)_GAIN / 10.0;
            }
            set
            {
                if (!IsEnableEdit)
                    return;

                short oldGain = _GAIN; // 旧ゲイン値

                double dGain = value;

                // Validation runs before the comparison, so an input that rounds to the current
                // value is treated as no change.
                _GAIN = Convert.ToInt16(ValidateGain(FilterType, dGain, BoxNo));

                if (_GAIN == oldGain) // 値が変わらなければ終了
                    return;

                RecalcCoef();
                OnNotifyPropertyChanged("Gain");
                // IsWorking depends on gain for several filter kinds, so it is re-announced on
                // every gain change.
                OnNotifyPropertyChanged("IsWorking");
                SendFlag = true;

                // グルーピング
                if (GroupingNo != 0)
                {
                    if (NotifyGroupingParamChangedAction != null)
                        NotifyGroupingParamChangedAction();
                }
            }
        }

        /// <summary>
        /// The lower limit depends only on the type, while the upper limit and the rounding step
        /// also depend on the box. The rounded dB value is scaled by 10 to the stored unit, e.g.
        /// 3.5 dB returns 35.
        /// </summary>
        public static int ValidateGain(int nFilterType, double dGain, BOXNO nBoxNo)
        {
            double dMin = EQDataConst.GetMinGain(nFilterType);
            double dMax = EQDataConst.GetMaxGain(nFilterType, nBoxNo);

            // 値を補正
            if (dGain < dMin)
            {
                dGain = dMin;
            }
            else if (dGain > dMax)
            {
                dGain = dMax;
            }

            double dIncrements = EQDataConst.GetGainIncrements((FILTERKIND)nFilterType, nBoxNo);
            dGain = EQFunc.RoundGain(dGain, dIncrements);

            int nValidateGain = Convert.ToInt32(dGain * 10);
            return nValidateGain;
        }

        /// <summary>
        /// QIndex
        /// </summary>
        public virtual int QIndex
        {
            get
            {
                return (int)_QINDEX;
            }
            set
            {
                if (!IsEnableEdit)
                    return;

                // For filter kinds without a selectable Q, any assignment, including IncQ and
                // DecQ, is ignored.
                if (!EQDataConst.IsSelectableQ(FilterKind))
                    return;

                int nQIndex = value;

                int nMinVal = EQDataConst.GetMinQIndex(FilterType);
                if (nQIndex < nMinVal)
                {
                    nQIndex = nMinVal;
                }

                int nMaxVal = EQDataConst.GetMaxQIndex(FilterType);
                // Together with the check above, this keeps the index within [min, max] for the
                // current type, so IncQ at the maximum makes no change.
                if (nQIndex >= nMaxVal)
                {
                    nQIndex = nMaxVal;
                }

                byte oldQindex = _QINDEX;
                     
                _QINDEX = Convert.ToByte(nQIndex);
                // An unchanged index returns early, so a clamped step at a limit raises no notices
                // and does not set SendFlag.
                if (_QINDEX == oldQindex)
                    return;

                RecalcCoef();
                OnNotifyPropertyChanged("QIndex");
                OnNotifyPropertyChanged("QValue");
                SendFlag = true;

                // グルーピング
                if (GroupingNo != 0)
                {
                    if (NotifyGroupingParamChangedAction != null)
                        NotifyGroupingParamChangedAction();
                }
            }
        }
        /// <summary>
        /// Q値
        /// </summary>
        public double QValue
        {
            get
            {
                return EQDataConst.GetQValue(FilterKind, QIndex);
            }
        }
        /// <summary>
        /// AlphaIndex
        /// </summary>
        public int AlphaIndex
        {
            get
            {
                return _nAlphaIndex;
            }
            set
            {
                if (!IsEnableEdit)
                    return;

                // Stored without a range check. Alpha indexes EQConst.tbAlphaValue with this
                // value, so the value must lie inside that table.
                _nAlphaIndex = value;
                OnNotifyPropertyChanged("AlphaIndex");
                OnNotifyPropertyChanged("Alpha");
                SendFlag = true;
            }
        }
        /// <summary>
        /// Alpha値
        /// </summary>
        public double Alpha
        {
            get
            {
                return EQConst.tbAlphaValue[AlphaIndex];
            }
        }
        /// <summary>
        /// エディットボタン、チャンネルレベルコネクタ情報の有効／無効フラグ
        /// </summary>
        public bool IsEnableEdit
        {
            get
            {
                // Always true, so every setter gated by this check goes ahead.
                return true;
            }
        }
        /// <summary>
        /// フィルタ動作有フラグ
        /// </summary>
        public bool IsWorking
        {
            get
            {
                // Thru never works, and gain-type kinds do nothing at exactly 0 dB; all other
                // kinds count as working. The bypass bit and IsDisabled are not consulted.
                switch (FilterKind)
                {
                    case FILTERKIND.Thru:
                        return false;
                    case FILTERKIND.PEQ:
                    case FILTERKIND.LoAttBst:
                    case FILTERKIND.HiAttBst:
                    case FILTERKIND.HornEQ:
                        if (Gain == 0)    // フィルタOFFならNo=1 (GainはdBに直した値を使う)
                            return false;
                        return true;
                    default:
                        return true;
                }
            }
        }
        private bool _IsActive;
        public bool IsActive
        {
            get { return _IsActive; }
            set
            {
                // Assigning the current value does nothing. The activation event fires only on a
                // change to true, while the property notice fires on every change.
                if (_IsActive == value)
                    return;

                _IsActive = value;

                if (IsActiveChanged != null && _IsActive)
                    IsActiveChanged(this, new EventArgs());

                OnNotifyPropertyChanged("IsActive");
            }
        }
        /// <summary>
        /// グルーピングパラメタ変更通知処理
        /// </summary>
        public Action NotifyGroupingParamChangedAction
        {
            // Called by setters, ClearParamData and PasteEQPointData when the point is grouped.
            get;
            set;
        }
        /// <summary>
        /// データ破棄通知イベント
        /// </summary>
        [field: NonSerialized]
        public event EventHandler DataDisposed;
        /// <summary>
        /// データ破棄通知イベントを発生させます
        /// </summary>
        /// <param name="e"></param>
        protected virtual void OnDataDisposed(EventArgs e)
        {
            // Raises DataDisposed only when at least one handler is subscribed.
            if (DataDisposed != null)
                DataDisposed(this, e);
        }
        /// <summary>
        /// 通知アルゴリズム処理が必要なときに利用するイベント
        /// </summary>
        [field: NonSerialized]
        public event EventHandler NotifyAddCoef;
        /// <summary>
        /// Raised before the coefficients are recomputed, while NotifyAddCoef is raised after.
        /// Subscribers therefore see the band's state both before and after each recalculation.
        /// </summary>
        [field: NonSerialized]
        public event EventHandler NotifySubCoef;
        /// <summary>
        /// EQ係数変更通知イベント
        /// </summary>
        [field: NonSerialized]
        public event EventHandler EQCoefChanged;
        /// <summary>
        /// アクティブ化通知イベント
        /// </summary>
        [field: NonSerialized]
        public event EventHandler IsActiveChanged;
        /// <summary>
        /// EQ Coefを再計算し、通信データを準備します
        /// </summary>
        public void RecalcCoef()
        {
            // Order matters: NotifySubCoef, then CalcCoef, then NotifyAddCoef and EQCoefChanged.
            // Each handler is raised only if subscribed.
            if (NotifySubCoef != null)
                NotifySubCoef(this, new EventArgs());

            CalcCoef();

            if (NotifyAddCoef != null)
                NotifyAddCoef(this, new EventArgs());

            if (this.EQCoefChanged != null)
                this.EQCoefChanged(this, new EventArgs());
        }
        /// <summary>
        /// EQ Coefを計算します
        /// </summary>
        protected virtual void CalcCoef()
        {
            // Computes from the current properties, so every field must already be updated when
            // this runs.
            _eqCoef.Calc(GetEQParam());
        }
        /// <summary>
        /// EQ 計算結果を通信コマンドに書式化します
        /// </summary>
        /// <param name="dlgOperation">..., COEF, Channel, Order</param>
        /// <returns>Through == false のとき true</returns>
        public bool ApplyCoef(Action<COEF, int> dlgOperation)
        {
            // A band in the through state passes nothing to the delegate and returns false.
            // Otherwise the coefficients go to dlgOperation, EQCoefChanged fires again and the
            // method returns true.
            if (_eqCoef.IsThrough() == false)
            {
                _eqCoef.Apply(dlgOperation);
                if (EQCoefChanged != null)
                    EQCoefChanged(this, new EventArgs());
                return true;
            }
            return false;
        }
        //--------------------------------------------
        // データクラスに変更を促す操作
        //--------------------------------------------
        /// <summary>
        /// 周波数増加
        /// </summary>
        public void IncFreq()
        {
            // Steps through the Freq setter, so clamping, rounding and the unchanged-value early
            // return all apply; at the top limit nothing happens.
            Freq = EQFunc.IncFreq(Freq, EQDataConst.IsFreqIncrementsFine(BoxNo));
        }
        /// <summary>
        /// 周波数減少
        /// </summary>
        public void DecFreq()
        {
            Freq = EQFunc.DecFreq(Freq, EQDataConst.IsFreqIncrementsFine(BoxNo));
        }
        /// <summary>
        /// ゲイン増加
        /// </summary>
        public void IncGain()
        {
            // The step size comes from the same increment table that ValidateGain rounds to.
            Gain = EQFunc.IncGain(Gain, EQDataConst.GetGainIncrements(FilterKind, BoxNo));
        }
        /// <summary>
        /// ゲイン減少
        /// </summary>
        public void DecGain()
        {
            Gain = EQFunc.DecGain(Gain, EQDataConst.GetGainIncrements(FilterKind, BoxNo));
        }
        /// <summary>
        /// Q 増加
        /// </summary>
        public void IncQ()
        {
            // Goes through the QIndex setter, so the step is clamped and is ignored for kinds
            // without a selectable Q.
            QIndex += 1;
        }
        /// <summary>
        /// Q 減少
        /// </summary>
        public void DecQ()
        {
            QIndex -= 1;
        }
        /// <summary>
        /// フィルタ ＯＮ／ＯＦＦ 反転
        /// </summary>
        public void ReverseFilterOnOff()
        {
            // Flips bit 7 through the setter, which recalculates and sets SendFlag.
            IsFilterOn = !IsFilterOn;
        }
        #endregion

        #region "EQPoint プロパティ"
        /// <summary>
        /// 現在設定中のフィルタパラメタを EQParam 構造体に格納します｡
        /// </summary>
        /// <returns></returns>
        private EQParam GetEQParam()
        {
            EQParam eqParam = new EQParam();

            eqParam.fkFilter = FilterKind;
            eqParam.dFreq = Freq;
            eqParam.dGain = Gain;
            eqParam.dQValue = QValue;
            eqParam.dAlpha = Alpha;
            // The filter mode is 1 only when the bypass bit is clear and the point is not
            // disabled; otherwise it is 0.
            eqParam.nFilterMode = IsFilterOn && IsDisabled == false ? 1 : 0;
            return eqParam;
        }
        #endregion
        #region "static メソッド"
        /// <summary>
        /// 周波数の補正
        /// </summary>
        /// <param name="freq"></param>
        /// <param name="bFineStep"></param>
        /// <returns></returns>
        private static double RoundFreq(double dFreq, bool bFineStep)
        {
            // The fine-step flag selects the resolution, with FR_3CL for true and FR_OCT for
            // false.
            return EQFunc.RoundFreq(dFreq, bFineStep ? EQFunc.FREQRESOLUTION.FR_3CL : EQFunc.FREQRESOLUTION.FR_OCT);
        }
        /// <summary>
        /// 周波数の値のバリデーション
        /// </summary>
        /// <param name="dValue"></param>
        /// <param name="dValidateValue"></param>
        /// <returns></returns>
        public static string ValidateFreqValue(int nFilterType, double dValue, out double dValidateValue)
        {
            // Returns a message naming the limit when the value was clamped, and an empty string
            // otherwise. The value comes back in Hz, unscaled, and is rounded with
            // EQFunc.RoundFreq's single-argument form rather than the box-dependent step
            // ValidateFreq uses.
            string strResult = string.Empty;
            dValidateValue = dValue;

            double dMin = EQDataConst.GetMinFreq(nFilterType);
            double dMax = EQDataConst.GetMaxFreq(nFilterType);
            // 値を補正
            if (dValue < dMin)
            {
                dValidateValue = dMin;
                strResult = dMin.ToString() + "に補正します";
            }
            else if (dValue > dMax)
            {
                dValidateValue = dMax;
                strResult = dMax.ToString() + "に補正します";
            }

            dValidateValue = EQFunc.RoundFreq(dValidateValue);

            return strResult;
        }

        /// <summary>
        /// ゲインの値のバリデーション
        /// </summary>
        /// <param name="dValue"></param>
        /// <param name="dValidateValue"></param>
        /// <returns></returns>
        public static string ValidateGainValue(int nFilterType, double dValue, out double dValidateValue, BOXNO nBoxNo)
        {
            // Same pattern as ValidateFreqValue, but the maximum and the rounding step depend on
            // the box. The result stays in dB and is not multiplied by 10.
            string strResult = string.Empty;
            dValidateValue = dValue;

            double dMin = EQDataConst.GetMinGain(nFilterType);
            double dMax = EQDataConst.GetMaxGain(nFilterType, nBoxNo);
            // 値を補正
            if (dValue < dMin)
            {
                dValidateValue = dMin;
                strResult = dMin.ToString() + "に補正します";
            }
            else if (dValue > dMax)
            {
                dValidateValue = dMax;
                strResult = dMax.ToString() + "に補正します";
            }

            double dIncrements = EQDataConst.GetGainIncrements((FILTERKIND)nFilterType, nBoxNo);
            dValidateValue = EQFunc.RoundGain(dValidateValue, dIncrements);

            return strResult;
        }
        #endregion

        #region "IReadAndWrite メンバ"
        public override void Read(Stream ms, UInt32 nFileVersion, bool bSafeTarget)
        {
            // With bSafeTarget true, the 16-byte record is read and discarded, so the stream stays
            // positioned at the next record while this object keeps its current values and raises
            // no notices.
            IsSafeTarget = bSafeTarget;

            // Stream を BinaryReader に置換します。
            BinaryReader br = new BinaryReader(ms);
            if (IsSafeTarget)
            {
                // ADDRESS
                br.ReadUInt16();
                // CHNO DISABLED PROTECTLEVEL
                br.ReadByte();
                br.ReadByte();
                br.ReadByte();
                // ORDER GROUPING GROUPINGNO
                br.ReadByte();
                br.ReadByte();
                br.ReadByte();

                // FILTERTYPE_BYPASS QINDEX GAIN FREQ
                br.ReadByte();
                br.ReadByte();
                br.ReadInt16();
                br.ReadUInt32();
                return;
            }

            // Fields are read in exactly the order Write emits them; the slot labelled CHNO there
            // holds _BOXNO.
            _ADDRESS = br.ReadUInt16();
            _BOXNO = br.ReadByte();
            _DISABLED = br.ReadByte();
            _PROTECTLEVEL = br.ReadByte();
            _ORDEROFBOX = br.ReadByte();
            _GROUPINGTYPE = br.ReadByte();
            _GROUPINGNO = br.ReadByte();

            _FILTERTYPE_BYPASS = br.ReadByte();
            _QINDEX = br.ReadByte();
            _GAIN = br.ReadInt16();
            _FREQ = br.ReadUInt32();

            // NotifyClearParamDataPropertyChanged also calls RecalcCoef, so the loaded values take
            // effect immediately.
            NotifyInitializeParamDataPropertyChanged();
            NotifyClearParamDataPropertyChanged();
        }
        /// <summary>
        /// Writes the 16-byte record in the order Read expects, using BinaryWriter's little-endian
        /// encoding. The writer is not disposed, so the stream stays open for the caller.
        /// </summary>
        public override void Write(Stream ms)
        {
            // Stream を BinaryWriter に置換します。
            BinaryWriter bw = new BinaryWriter(ms);

            // ADDRESS
            bw.Write(_ADDRESS);
            // CHNO
            bw.Write(_BOXNO);
            // DISABLED
            bw.Write(_DISABLED);
            // PROTECTLEVEL
            bw.Write(_PROTECTLEVEL);
            // ORDER
            bw.Write(_ORDEROFBOX);
            // GROUPING
            bw.Write(_GROUPINGTYPE);
            // GROUPINGNO
            bw.Write(_GROUPINGNO);

            // 2byte
            bw.Write(_FILTERTYPE_BYPASS);
            bw.Write(_QINDEX);
            bw.Write(_GAIN);
            bw.Write(_FREQ);
        }
        public override void CreateSendEditData(BinaryWriter bw)
        {
            // Header layout is byte 0 area, 1 the 1-based channel, 2 order, 3 disabled, 4 protect
            // level, 5 grouping number.
            bw.Write(Convert.ToByte(ChArea));
            bw.Write(Convert.ToByte(ChNo));
            bw.Write(_ORDEROFBOX);
            bw.Write(_DISABLED);
            bw.Write(_PROTECTLEVEL);
            bw.Write(_GROUPINGNO);

            // FILTERTYPE_BYPASS
            byte[] parsed = ParamDataParser.ParseFILTERTYPE_BYPASS(_FILTERTYPE_BYPASS);
            // Filter type/bypass occupies bytes 6–7, frequency 8–11, gain 12–13 and Q index 14.
            // ApplyEditData reads the same offsets back.
            bw.Write(parsed[0]);
            bw.Write(parsed[1]);

            // FREQ
            byte[] tmp = ParamDataParser.ParseFilterFREQ(_FREQ);
            bw.Write(tmp[0]);
            bw.Write(tmp[1]);
            bw.Write(tmp[2]);
            bw.Write(tmp[3]);

            // GAIN
            byte[] tmp2 = ParamDataParser.ParseFilterGAIN(_GAIN);
            bw.Write(tmp2[0]);
            bw.Write(tmp2[1]);

            // QINDEX
            bw.Write(_QINDEX);

            // The base class appends its own data after byte 14.
            base.CreateSendEditData(bw);
        }
        public override void ApplyEditData(byte[] aryData)
        {
            // -----------------------------------------------------------
            // EQ AD はパラメタIDが D02 のため、オフセット部分 aryData[4] は無視します｡
            // -----------------------------------------------------------
            _GROUPINGNO = aryData[5];
            OnNotifyPropertyChanged("GroupingNo");

            // FILTERTYPE_BYPASS
            byte[] tmp16bit = new byte[2];
            // The array must hold at least 15 bytes; a shorter one makes Array.Copy or the index
            // at 14 throw before any field after the grouping number is changed.
            Array.Copy(aryData, 6, tmp16bit, 0, 2);
            _FILTERTYPE_BYPASS = ParamDataParser.ParseFILTERTYPE_BYPASS(tmp16bit);

            // FREQ
            byte[] tmp32bit = new byte[4];
            Array.Copy(aryData, 8, tmp32bit, 0, 4);
            _FREQ = ParamDataParser.ParseFilterFREQ(tmp32bit);

            // GAIN
            byte[] tmp16bit2 = new byte[2];
            Array.Copy(aryData, 12, tmp16bit2, 0, 2);
            _GAIN = ParamDataParser.ParseFilterGAIN(tmp16bit2);

            // QINDEX
            _QINDEX = aryData[14];                                                                                                                           

            // Recalculates and announces the new values before the base class processes the same
            // array.
            NotifyClearParamDataPropertyChanged();
            base.ApplyEditData(aryData);
        }
        #endregion

        #region "IReadAndWrite メンバ"
        public override void InitializeParamData()
        {
            // Box types outside the four listed map to BT_NOUSE, and ClearParamData's switch has
            // no case for it, so such points keep the generic defaults.
            Func<BoxType, BOXNO> fnBOXNO = (nBoxType) =>
            {
                switch (nBoxType)
                {
                    case Data.BoxType.TONE:
                        return BOXNO.BT_TONE;
                    case Data.BoxType.FBS:
                        return BOXNO.BT_FBS;
                    case Data.BoxType.PEQ:
                        return BOXNO.BT_PEQ;
                    case Data.BoxType.ARC:
                        return BOXNO.BT_ARC;
                    default:
                        return BOXNO.BT_NOUSE;
                }
            };

            _BOXNO = Convert.ToByte(fnBOXNO(BoxType));
            // The box number is assigned first because the address lookup uses it together with
            // kind, channel and order.
            _ADDRESS = Convert.ToUInt16(DataParam.GetBoxAddress(BoxNo, ChKind, Channel, Order));
            _DISABLED = 0;
            _PROTECTLEVEL = 0;
            _ORDEROFBOX = Convert.ToByte(Order);
            _GROUPINGTYPE = 0;
            _GROUPINGNO = 0;

            NotifyInitializeParamDataPropertyChanged();
            // Called last, so filter values are defaulted and coefficients computed only after
            // address, order and box number are in place.
            ClearParamData();
        }
        public override void ClearParamData()
        {
            // Generic defaults are Thru with the filter on, Q index 80, 0 dB and 1000 Hz; the
            // box-specific cases below override them. Grouping and AlphaIndex are not reset.
            _DISABLED = 0;
            _FILTERTYPE_BYPASS = 0;
            _QINDEX = (byte)80;
            _GAIN = 0;
            _FREQ = 10000000;

            switch (BoxNo)
            {
                case BOXNO.BT_TONE:
                    // TONE defaults are order 0 low shelf at 80 Hz, order 1 PEQ with Q index 58 at
                    // 800 Hz, and order 2 high shelf at 11800 Hz. Other orders keep the generic
                    // values.
                    switch (Order)
                    {
                        case 0:
                            _FILTERTYPE_BYPASS = (byte)FILTERKIND.LoAttBst;
                            _FREQ = (UInt32)800000;
                            break;
                        case 1:
                            _FILTERTYPE_BYPASS = (byte)FILTERKIND.PEQ;
                            _QINDEX = (byte)58;
                            _FREQ = (UInt32)8000000;
                            break;
                        case 2:
                            _FILTERTYPE_BYPASS = (byte)FILTERKIND.HiAttBst;
                            _FREQ = (UInt32)118000000;
                            break;
                    }
                    break;
                case BOXNO.BT_FBS:
                    _FILTERTYPE_BYPASS = (byte)FILTERKIND.PEQ;
                    break;
                case BOXNO.BT_PEQ:
                    _FILTERTYPE_BYPASS = (byte)FILTERKIND.PEQ;
                    // PEQ box bands default to 80, 200, 500, 2000 and 10000 Hz for orders 0–4.
                    switch (Order)
                    {
                        case 0:
                            _FREQ = (UInt32)800000;
                            break;
                        case 1:
                            _FREQ = (UInt32)2000000;
                            break;
                        case 2:
                            _FREQ = (UInt32)5000000;
                            break;
                        case 3:
                            _FREQ = (UInt32)20000000;
                            break;
                        case 4:
                            _FREQ = (UInt32)100000000;
                            break;
                    }
                    break;
                case BOXNO.BT_ARC:
                    _FILTERTYPE_BYPASS = (byte)FILTERKIND.PEQ;
                    // The table value is scaled by 10000 to the stored unit, so Order must be a
                    // valid index into tbInitARCFREQ.
                    _FREQ = (UInt32)DataDef.tbInitARCFREQ[Order] * 10000;
                    break;
            }

            // Recalculates and announces the defaults; SendFlag is not set here (ClearData does
            // that).
            NotifyClearParamDataPropertyChanged();

            // グルーピング
            if (GroupingNo != 0)
            {
                if (NotifyGroupingParamChangedAction != null)
                    NotifyGroupingParamChangedAction();
            }
        }
        /// <summary>
        /// ClearParamDataと初期化を変更した項目を一括変更通知する場面で利用する内容です
        /// </summary>
        public override void NotifyClearParamDataPropertyChanged()
        {
            RecalcCoef();
            OnNotifyPropertyChanged("IsDisabled");
            OnNotifyPropertyChanged("FilterType");
            OnNotifyPropertyChanged("FilterKind");
            OnNotifyPropertyChanged("IsFilterOn");
            OnNotifyPropertyChanged("QIndex");
            OnNotifyPropertyChanged("QValue");
            OnNotifyPropertyChanged("Gain");
            OnNotifyPropertyChanged("Freq");
        }
        public void ClearData()
        {
            // Protected points are left unchanged. Unlike ClearParamData, this method marks the
            // result for sending.
            if (IsProtected)
                return;

            ClearParamData();
            SendFlag = true;
        }

        /// <summary>
        /// データを貼り付けます
        /// </summary>
        /// <param name="objSrcPointData"></param>
        public virtual void PasteEQPointData(ICopyPasteEQPointData objSrcPointData, bool bGroupingAction)
        {
            // Only another EQPointDataObj is copied; any other ICopyPasteEQPointData is ignored.
            // Disabled state, type/bypass byte, Q, gain and frequency are copied as stored
            // integers, while address, order, box and grouping stay those of this point.
            EQPointDataObj objEqPoint = objSrcPointData as EQPointDataObj;
            if (objEqPoint != null)
            {
                _DISABLED = objEqPoint._DISABLED;
                _FILTERTYPE_BYPASS = objEqPoint._FILTERTYPE_BYPASS;
                _QINDEX = objEqPoint._QINDEX;
                _GAIN = objEqPoint._GAIN;
                _FREQ = objEqPoint._FREQ;

                NotifyClearParamDataPropertyChanged();

                // グルーピング
                if (GroupingNo != 0)
                {
                    // Callers pass false to paste without raising the grouping callback.
                    if (bGroupingAction)
                    {
                        if (NotifyGroupingParamChangedAction != null)
                            NotifyGroupingParamChangedAction();
                    }
                }

                SendFlag = true;
            }
        }

        #endregion
    }
}
