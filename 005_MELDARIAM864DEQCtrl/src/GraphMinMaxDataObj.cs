/*
 * Holds the frequency (X) range, the gain (Y) range and the Y tick step of an equalizer graph. It
 * keeps a separate Y range and step for each graph type in two seven-slot arrays, indexed by the
 * type's numeric value. Switching GraphType loads that type's saved range and step, and setting
 * Vert or StepY writes back into the current type's slot, so each type remembers its own settings.
 * The Func* methods turn repeat-button commands into candidate values and pass them to the Set*
 * methods. Those methods clamp the values against the global frequency limits or the per-type
 * limits in EQFunc.tbMaxMin, keep min below max, and raise change notifications.
 */
using System;
using MELDARIA.MVVMHelper;
using MELDARIA.M864D.Data;
using MELDARIA.WPFHelper;

namespace MELDARIA.M864D.EQCtrl
{
    //グラフの最大レンジや表示レンジを保持するデータクラス
    public class GraphMinMaxDataObj : ErrorCheckDataModelBase
    {
        //グラフ表示形式
        private GraphTypeMode _type;

        /// <summary>
        /// _vert always matches the _aryVert slot for the current type, because both the Vert
        /// setter and Initalize assign the two together.
        /// </summary>
        private Range _horz;
        private Range[] _aryVert;
        private Range _vert;

        //stepYの初期値
        private double[] _aryStepY;

        /// <summary>
        /// _dStepY matches the _aryStepY slot for the current type, for the same reason as _vert.
        /// </summary>
        private double _dStepY;
        private bool _IsDispTable = false;

        /// <summary>
        /// Defaults to the Amplitude type with scale operations enabled.
        /// </summary>
        public GraphMinMaxDataObj()
            : this(GraphTypeMode.Amplitude, true)
        {
        }

        /// <summary>
        /// _type must be set before Initalize runs, because Initalize picks the starting Y range
        /// and step from the array slot at that type's index.
        /// </summary>
        public GraphMinMaxDataObj(GraphTypeMode nType, bool bEnableScale)
        {
            try
            {
                this._type = nType;
                this.IsEnableScale = bEnableScale;
                this.Initalize();
            }
            catch (Exception ex)
            {
                LoggingHelper.ErrorLog(ex);
                throw ex;
            }
        }

        //表示形式を数字で見る場合はこちらを使用する
        public int TypeValue
        {
            // The per-type arrays have seven slots, so a type whose numeric value falls outside 0
            // to 6 would make every array lookup keyed on this value throw
            // IndexOutOfRangeException.
            get { return Convert.ToInt32(this._type); }
        }

        public GraphTypeMode GraphType
        {
            get { return this._type; }
            set
            {
                // _type changes first, so the Vert and StepY setters below read and write the new
                // type's slots. This loads the new type's stored values and raises the Vert, MinY,
                // MaxY and StepY notifications. IsEnableDispTable is announced because its result
                // depends on the type.
                this._type = value;
                this.Vert = this._aryVert[this.TypeValue];
                this.StepY = this._aryStepY[this.TypeValue];
                OnNotifyPropertyChanged("GraphType");
                OnNotifyPropertyChanged("IsEnableDispTable");
            }
        }

        public Range Horz
        {
            get { return this._horz; }
            set
            {
                this._horz = value;
                OnNotifyPropertyChanged("Horz");
                OnNotifyPropertyChanged("MinX");
                OnNotifyPropertyChanged("MaxX");
            }
        }

        public Range Vert
        {
            get { return this._vert; }
            set
            {
                // Writing into the array as well as the field is what lets a type keep its edited
                // range across GraphType switches.
                this._aryVert[this.TypeValue] = this._vert = value;
                OnNotifyPropertyChanged("Vert");
                OnNotifyPropertyChanged("MinY");
                OnNotifyPropertyChanged("MaxY");
            }
        }

        public double StepY
        {
            get { return this._dStepY; }
            set
            {
                this._aryStepY[this.TypeValue] = this._dStepY = value;
                OnNotifyPropertyChanged("StepY");
            }
        }

        public double MinX
        {
            get { return this._horz.dMin; }
        }

        public double MaxX
        {
            get { return this._horz.dMax; }
        }

        public double MinY
        {
            get { return this._vert.dMin; }
        }

        public double MaxY
        {
            get { return this._vert.dMax; }
        }

        // テーブルの表示
        public bool IsDispTable
        {
            get { return this._IsDispTable; }
            set
            {
                this._IsDispTable = value;
                OnNotifyPropertyChanged("IsDispTable");
            }
        }

        /// <summary>
        /// Only FBS and ARC allow the table. EQCtrlViewModel.TableViewModel returns null for every
        /// other type.
        /// </summary>
        public bool IsEnableDispTable
        {
            get
            {
                switch(GraphType)
                {
                    case GraphTypeMode.FBS:
                    case GraphTypeMode.ARC:
                        return true;
                    case GraphTypeMode.PEQ:
                    default:
                        return false;
                }
            }
        }

        // スケール操作の有効 / 無効
        public bool IsEnableScale
        {
            get;
            private set;
        }

        // ロックボタン表示
        public bool IsEnableLock
        {
            // Phase, GroupDelay and any unlisted type hide the lock button.
            get
            {
                switch (GraphType)
                {
                    case GraphTypeMode.Amplitude:
                    case GraphTypeMode.Tone:
                    case GraphTypeMode.FBS:
                    case GraphTypeMode.PEQ:
                    case GraphTypeMode.ARC:
                        return true;
                    case GraphTypeMode.Phase:
                    case GraphTypeMode.GroupDelay:
                    default:
                        return false;
                }
            }
        }

        // ロックボタン表示
        public bool IsEnableLock_Freq
        {
            get
            {
                // Only the FBS type hides the frequency lock; every other type shows it.
                if (GraphType == GraphTypeMode.FBS)
                    return false;

                return true;
            }
        }

        /// <summary>
        /// Fine adjustment is offered only for Amplitude, Tone and PEQ.
        /// </summary>
        public bool IsEnableFine
        {
            get
            {
                switch (GraphType)
                {
                    case GraphTypeMode.Amplitude:
                    case GraphTypeMode.Tone:
                    case GraphTypeMode.PEQ:
                        return true;
                    default:
                        return false;
                }
            }
        }

        /// <summary>
        /// グラフの表示レンジと目盛間隔の初期値を設定する
        /// </summary>
        private void Initalize()
        {
            //グラフの最大値　周波数
            this._horz = new Range(CONSTVALUE.g_dFreqMin, CONSTVALUE.g_dFreqMax);

            //利得
            this._aryVert = new Range[7];
            // Each slot is the starting Y range for the graph type used as its index. For example,
            // FBS and ARC both start at -24 to 6, and Amplitude and PEQ both start at -18 to 18.
            this._aryVert[(int)GraphTypeMode.Amplitude] = new Range(-18, 18);          //レベル
            this._aryVert[(int)GraphTypeMode.Phase] = new Range(-180, 180);        //位相
            this._aryVert[(int)GraphTypeMode.GroupDelay] = new Range(-10, 60);          // コンプレッサー動作レベル
            this._aryVert[(int)GraphTypeMode.Tone] = new Range(-15, 15);         //入力出力遅延
            this._aryVert[(int)GraphTypeMode.FBS] = new Range(-24, 6);                // 周波数比
            this._aryVert[(int)GraphTypeMode.PEQ] = new Range(-18,  18);              // 入力出力位相
            this._aryVert[(int)GraphTypeMode.ARC] = new Range(-24, 6);           // コンプレッサー動作位相

            //グラフの最大値　利得での目盛間隔
            this._aryStepY = new double[7];
            this._aryStepY[(int)GraphTypeMode.Amplitude] = 3; // レベル
            this._aryStepY[(int)GraphTypeMode.Phase] = 30; // 位相
            this._aryStepY[(int)GraphTypeMode.GroupDelay] = 5;          // コンプレッサー動作レベル
            this._aryStepY[(int)GraphTypeMode.Tone] = 3;         //入力出力遅延
            this._aryStepY[(int)GraphTypeMode.FBS] = 3;                // 周波数比
            this._aryStepY[(int)GraphTypeMode.PEQ] = 3;               // 入力出力位相
            this._aryStepY[(int)GraphTypeMode.ARC] = 3;           // コンプレッサー動作位相

            //_type値で判断し、_vertとその目盛間隔を設定する初期値に値を入れる
            this._vert = this._aryVert[this.TypeValue];
            this._dStepY = this._aryStepY[this.TypeValue];

            //グラフ下部に出力周波数や出力利得の数値　表形式でグラフ表示するかどうか
            this._IsDispTable = false;
        }

        //X軸の最大周波数　最小周波数　の変更　数値入力抜きのリピートボタンでの変更
        public virtual bool FuncXRange(XRangeCommand cmd)
        {
            // Only the edge named by the command moves, by EQFunc with a width of 100. Any other
            // command passes the current edges to SetXRange unchanged, and SetXRange does all the
            // limit checks.
            double dMin = this._horz.dMin;
            double dMax = this._horz.dMax;

            switch (cmd)
            {
                // 最小周波数を上げる (ライン変更)
                case XRangeCommand.INC_FREQ_MIN:
                    dMin = EQFunc.IncFreq(dMin, true, 100);
                    break;
                // 最小周波数を下げる (ライン変更)
                case XRangeCommand.DEC_FREQ_MIN:
                    dMin = EQFunc.DecFreq(dMin, true, 100);
                    break;
                // 最大周波数を上げる (ライン変更)
                case XRangeCommand.INC_FREQ_MAX:
                    dMax = EQFunc.IncFreq(dMax, true, 100);
                    break;
                // 最大周波数を下げる (ライン変更)
                case XRangeCommand.DEC_FREQ_MAX:
                    dMax = EQFunc.DecFreq(dMax, true, 100);
                    break;
            }
            return this.SetXRange(dMin, dMax);
        }

        public virtual bool FuncYRange(YRangeCommand cmd)
        {
            // INC_TOP stops at the per-type ceiling and DEC_BOTTOM at the per-type floor. DEC_TOP
            // keeps the max at least one step above the min: with min -18 and step 3, the max
            // cannot drop below -15. INC_BOTTOM likewise keeps the min one step under the max.
            int nIndex = this.TypeValue;

            double dMin = this._vert.dMin;
            double dMax = this._vert.dMax;
            double dStep = this._dStepY;

            switch (cmd)
            {
                // 最大を上げる （ライン変更）
                case YRangeCommand.INC_TOP:
                    dMax = EQFunc.IncGain(dMax, dStep);
                    if (dMax > EQFunc.tbMaxMin[nIndex].dMax)
                    {
                        dMax = EQFunc.tbMaxMin[nIndex].dMax;
                    }
                    break;
                // 最大を下げる （ライン変更）
                case YRangeCommand.DEC_TOP:
                    dMax = EQFunc.DecGain(dMax, dStep);
                    if (dMax < (dMin + dStep))
                    {
                        dMax = (dMin + dStep);
                    }
                    break;
                // 最小を上げる （ライン変更）
                case YRangeCommand.INC_BOTTOM:
                    dMin = EQFunc.IncGain(dMin, dStep);
                    if (dMin > (dMax - dStep))
                    {
                        dMin = (dMax - dStep);
                    }
                    break;
                // 最小を下げる （ライン変更）
                case YRangeCommand.DEC_BOTTOM:
                    dMin = EQFunc.DecGain(dMin, dStep);
                    if (dMin < EQFunc.tbMaxMin[nIndex].dMin)
                    {
                        dMin = EQFunc.tbMaxMin[nIndex].dMin;
                    }
                    break;
            }

            // SetYRange clamps the result again, so both edges are checked against the per-type
            // limits whichever one moved.
            return this.SetYRange(dMin, dMax, dStep);
        }

        // 最大、最小増加幅を変更　数値入力抜きのリピートボタンでの変更
        public virtual bool FuncYStep(YRangeCommand cmd)
        {
            // INC_YSTEP caps the step at the current span; for example, a range of -18 to 18 caps
            // it at 36. DEC_YSTEP floors it at the per-type dStepMin. SetYStep then clamps the
            // step to dStepMin..dStepMax, so the span cap holds only when it lies inside those
            // limits.
            double dStep = this.StepY;
            int nIndex = this.TypeValue;

            switch (cmd)
            {
                // 増加幅を上げる （ライン変更）
                case YRangeCommand.INC_YSTEP:
                    dStep = EQFunc.IncGain(dStep, 1);
                    if (dStep > (Vert.dMax - Vert.dMin))
                    {
                        dStep = (Vert.dMax - Vert.dMin);
                    }
                    break;
                // 増加幅を下げる （ライン変更）
                case YRangeCommand.DEC_YSTEP:
                    dStep = EQFunc.DecGain(dStep, 1);
                    if (dStep < EQFunc.tbMaxMin[nIndex].dStepMin)
                    {
                        dStep = EQFunc.tbMaxMin[nIndex].dStepMin;
                    }
                    break;
            }

            return this.SetYStep(dStep);
        }

        // 周波数の最小値、最大値　の変更（ライン変更）
        public virtual bool SetXRange(double dMin, double dMax)
        {
            // Each edge is clamped to the global frequency limits and checked against the current
            // stored opposite edge, not the other argument. A min at or above the current max is
            // pulled below it with width 10 when the requested min is under 110, and width 1
            // otherwise. A max at or below the current min is pushed above it with width 10 under
            // 100, and 1 otherwise.
            bool bResult = false;

            // 最小周波数
            if (dMin < CONSTVALUE.g_dFreqMin)
            {
                dMin = CONSTVALUE.g_dFreqMin; // 小さすぎるので修正
            }
            else if (dMin >= this._horz.dMax)
            {
                double wStep = 1;
                if (dMin < 110.0)
                    wStep = 10;

                dMin = EQFunc.DecFreq(this._horz.dMax, true, wStep);                // dMax < dMin となるので修正 (dMin = dMax - 周波数幅)
            }
            // 最大周波数
            if (dMax > CONSTVALUE.g_dFreqMax)
            {
                dMax = CONSTVALUE.g_dFreqMax;     // 大きすぎるので修正
            }
            else if (dMax <= this._horz.dMin)
            {
                double wStep = 1;
                if (dMax < 100.0)
                    wStep = 10;

                dMax = EQFunc.IncFreq(this._horz.dMin, true, wStep);                // dMax < dMin となるので修正 (dMax = dMin + 周波数幅)
            }

            // Horz is replaced, and notifications raised, only when an edge actually changed; the
            // return value tells the caller whether it did.
            if (this._horz.dMin != dMin)
                bResult = true;

            if (this._horz.dMax != dMax)
                bResult = true;

            if (bResult == true)
                this.Horz = new Range(dMin, dMax);

            return bResult;
        }

        // 利得の最大値、最小値　の変更（ライン変更）
        public virtual bool SetYRange(double dMin, double dMax, double dRefStep) 
        {
            bool bResult = false;
            int nIndex = this.TypeValue;

            // The branch depends on whether the requested max is at or above the current max. In
            // this branch the max is clamped first, and then the min is checked against the new
            // max. A min that meets or passes the new max is set one step below the current stored
            // max, not the new one.
            if (dMax >= this._vert.dMax)
            {
                // dMax が設定可能範囲を上回った場合は修正する
                if (dMax > EQFunc.tbMaxMin[nIndex].dMax)
                {
                    dMax = EQFunc.tbMaxMin[nIndex].dMax;
                }
                // dMax が今の最小値以下になったときは レンジが 0 にならないように 増減幅分上に修正する
                else if (dMax <= this._vert.dMin)
                {
                    dMax = EQFunc.IncGain(this._vert.dMin, dRefStep);
                }

                // dMin が設定可能範囲を下回った場合は修正する
                if (dMin < EQFunc.tbMaxMin[nIndex].dMin)
                {
                    dMin = EQFunc.tbMaxMin[nIndex].dMin;
                }
                // dMin が dMax 以上のときは レンジが 0 にならないように 今の最大値から増減幅分下に修正する
                else if (dMin >= dMax)
                {
                    dMin = EQFunc.DecGain(this._vert.dMax, dRefStep);
                }
            }
            else
            {
                // dMin が設定可能範囲を下回った場合は修正する
                if (dMin < EQFunc.tbMaxMin[nIndex].dMin)
                {
                    dMin = EQFunc.tbMaxMin[nIndex].dMin;
                }
                // dMin が今の最大値以上になった場合は 今の最大値よりひとつ小さい値にする
                else if (dMin >= this._vert.dMax)
                {
                    dMin = EQFunc.DecGain(this._vert.dMax, dRefStep);
                }

                // dMax が設定可能範囲を上回った場合は修正する
                if (dMax > EQFunc.tbMaxMin[nIndex].dMax)
                {
                    dMax = EQFunc.tbMaxMin[nIndex].dMax;
                }
                // dMax が dMin 以下になった場合は 今の最小値よりひとつ大きい値にする
                else if (dMax <= dMin)
                {
                    dMax = EQFunc.IncGain(this._vert.dMin, dRefStep);
                }
            }

            // Change detection works as in SetXRange: Vert, and so the current type's slot, is
            // replaced only when an edge differs.
            if (this._vert.dMin != dMin)
                bResult = true;

            if (this._vert.dMax != dMax)
                bResult = true;

            if (bResult == true)
                this.Vert = new Range(dMin, dMax);

            return bResult;
        }

        /// <summary>
        /// Unlike SetXRange, this always replaces Horz and raises notifications, even when the
        /// value is unchanged. It uses a fixed width of 100 when pulling the min below the current
        /// max.
        /// </summary>
        public void SetFreqMin(double dFreqMin)
        {
            double wMin = dFreqMin;

            if (wMin < CONSTVALUE.g_dFreqMin)
            {
                wMin = CONSTVALUE.g_dFreqMin; // 小さすぎるので修正
            }
            else if (wMin >= this._horz.dMax)
            {
                wMin = EQFunc.DecFreq(this._horz.dMax, true, 100);                // dMax < dMin となるので修正 (dMin = dMax - 周波数幅)
            }

            this.Horz = new Range(wMin, this._horz.dMax);
        }

        /// <summary>
        /// This mirrors SetFreqMin for the upper edge: it always replaces Horz and uses a fixed
        /// width of 100.
        /// </summary>
        public void SetFreqMax(double dFreqMax)
        {
            double wMax = dFreqMax;

            if (wMax > CONSTVALUE.g_dFreqMax)
            {
                wMax = CONSTVALUE.g_dFreqMax;     // 大きすぎるので修正
            }
            else if (wMax <= this._horz.dMin)
            {
                wMax = EQFunc.IncFreq(this._horz.dMin, true, 100);                // dMax < dMin となるので修正 (dMax = dMin + 周波数幅)
            }

            this.Horz = new Range(this._horz.dMin, wMax);
        }

        /// <summary>
        /// Keeps one step between the min and the current max. With max 18 and step 3, an entry of
        /// 20 becomes 15. The new min is not checked against the per-type ceiling, and Vert is
        /// always reassigned.
        /// </summary>
        public void SetYMin(double dYMin)
        {
            double dStep = this.StepY;
            int nIndex = this.TypeValue;
            double dWork = dYMin;

            // 数値が範囲外のとき
            if (dWork < EQFunc.tbMaxMin[nIndex].dMin)
            {
                dWork = EQFunc.tbMaxMin[nIndex].dMin;
            }
            // 入力したYMinが Vert.dMax の範囲を超えたら
            else if (dWork >= this._vert.dMax)
            {
                dWork = (this._vert.dMax - dStep);
            }

            // 更新
            this.Vert = new Range(dWork, this._vert.dMax);
        }

        /// <summary>
        /// Keeps one step between the max and the current min. With min -18 and step 3, an entry of
        /// -20 becomes -15.
        /// </summary>
        public void SetYMax(double dYMax)
        {
            double dStep = this.StepY;
            int nIndex = this.TypeValue;
            double dWork = dYMax;

            // 数値が範囲外のとき
            if (dWork > EQFunc.tbMaxMin[nIndex].dMax)
            {
                dWork = EQFunc.tbMaxMin[nIndex].dMax;
            }
            // 入力したYMaxが Vert.dMin の範囲を超えたら
            else if (dWork <= this._vert.dMin)
            {
                dWork = (this._vert.dMin + dStep);
            }

            // 更新
            this.Vert = new Range(this._vert.dMin, dWork);
        }

        /// <summary>
        /// Clamps the step to the per-type dStepMin..dStepMax and assigns it only when it differs,
        /// so the StepY notification and the write into the current type's slot happen only on a
        /// real change.
        /// </summary>
        public virtual bool SetYStep(double dStep)
        {
            bool bResult = false;
            int nIndex = this.TypeValue;

            if (dStep < EQFunc.tbMaxMin[nIndex].dStepMin)
            {
                // 設定よりも小さい値を入力
                dStep = EQFunc.tbMaxMin[nIndex].dStepMin;
            }
            else if (dStep > EQFunc.tbMaxMin[nIndex].dStepMax)
            {
                // 設定よりも大きい値を入力
                dStep = EQFunc.tbMaxMin[nIndex].dStepMax;
            }

            if (this.StepY != dStep)
                this.StepY = dStep;

            return bResult;
        }

        // グラフレンジの初期値代入
        public GraphMinMaxDataObj SetUpGraphMinMaxDataObj(double dMinX, double dMaxX, double dMinY, double dMaxY, double dStepY)
        {
            // Assigns through the setters without any clamping, so the values are taken as given.
            // Vert and StepY land in the current type's slots, and the object is returned for
            // chaining.
            this.Horz = new Range(dMinX, dMaxX);
            this.Vert = new Range(dMinY, dMaxY);
            this.StepY = dStepY;

            return this;
        }
    }
}
