/*
 * Models a frequency response as complex values on a fixed grid of 241 frequency points and
 * derives amplitude, phase and group-delay curves from it for graphs and crossing searches. The
 * static constructor builds the grid once, with each point's frequency and cos/sin terms. Each
 * instance keeps the imported file response, rescaled by a calibration factor, and a working
 * response that filter sections, gains, delays and other instances multiply or add into.
 * Amplitude, phase and delay are computed lazily: a caller must call NotifyFreqRespChanged after
 * changing the working response, or the getters keep returning the previous results.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using MELDARIA.WPFHelper;

namespace MELDARIA.M864D.Data
{
    /// <summary>
    /// 振幅／位相周波数特性に対応したデータを保持するクラス
    /// </summary>
    public class FqQuals
    {
        /// <summary>
        /// Backing delegate for the FreqRespChanged event; NotifyFreqRespChanged invokes it after
        /// marking the derived curves stale.
        /// </summary>
        EventHandler en;
        /// <summary>複素数の配列を保持する。特に周波数特性の複素数を意図する。周波数特性表示では</summary>
        private Complex[] m_aryQual;

        /// <summary>ファイルから取得した特性データを実数虚数形式で保持する。</summary>
        private Complex[] m_aryFileQual;

        /// <summary>振幅</summary>
        private double[] m_aryAmplitude;

        /// <summary>位相</summary>
        private double[] m_aryPhase;

        /// <summary>群遅延</summary>
        private double[] m_aryDelay;

        /// <summary>データ表示の最低周波数</summary>
        private double m_dLowFreq;

        /// <summary>データ表示の最高周波数</summary>
        private double m_dHighFreq;

        /// <summary>
        /// Dirty flags for the three derived arrays, set by NotifyFreqRespChanged and cleared by
        /// the matching Calc method; they start false, so the derived arrays stay all zero until
        /// the first notification.
        /// </summary>
        private bool m_bCalcAmplitude;
        private bool m_bCalcPhase;
        private bool m_bCalcDelay;

        /// <summary>
        /// Linear amplitude factor that Clear applies to the file response; SetCalibrationLevel
        /// converts it from dB.
        /// </summary>
        private double m_dCalibrationLevel;
        /// <summary>
        /// Delay that Clear removes from the response by calling AddDelay with its negative, in the
        /// same units as AddDelay's argument.
        /// </summary>
        private double m_dTimeAdjustment;

        /// <summary>
        /// 計算なしで内挿値を使用する周波数ポイント
        /// </summary>
        private static WAVEPARA[] s_wavePara;

        /// <summary>
        /// 周波数特性のデータ数。配列管理用の分を +1する。
        /// </summary>
        private static readonly int g_nFqQuals;

        // 静的コンストラクタ
        static FqQuals()
        {
            // Last valid index, not a count: every per-point array has g_nFqQuals + 1 = 241
            // entries, indices 0 to 240.
            g_nFqQuals = 240;
            s_wavePara = new WAVEPARA[g_nFqQuals + 1];

            // Turns a frequency in hertz into a normalized angle ω = 2πf / FS, so each grid point
            // keeps cos and sin of ω and 2ω for the biquad evaluation in AddCoef and SubCoef.
            double dconv = 2.0 * Math.PI / CONSTVALUE.FS;

            foreach (int i in FqQualsCollection())
            {
                // The table value is divided by ten to give the grid frequency.
                s_wavePara[i].dFreq = Convert.ToDouble(CONSTVALUE.tbFineFreq[i]) / 10.0;
                double dwt = dconv * s_wavePara[i].dFreq;
                double d2wt = 2.0 * dwt;
                s_wavePara[i].coswt = Math.Cos(dwt);
                s_wavePara[i].cos2wt = Math.Cos(d2wt);
                s_wavePara[i].sinwt = Math.Sin(dwt);
                s_wavePara[i].sin2wt = Math.Sin(d2wt);
            }
        }
        /// <summary>
        /// コンストラクタ
        /// </summary>
        public FqQuals()
        {
            // Elements are created one by one because the loops below update x and y in place,
            // which needs an object at every index.
            m_aryQual = new Complex[g_nFqQuals + 1];
            m_aryFileQual = new Complex[g_nFqQuals + 1];
            foreach (int i in FqQualsCollection())
            {
                m_aryQual[i] = new Complex();
                m_aryFileQual[i] = new Complex();
            }
            m_aryAmplitude = new double[g_nFqQuals + 1];
            m_aryPhase = new double[g_nFqQuals + 1];
            m_aryDelay = new double[g_nFqQuals + 1];
            m_dLowFreq = CONSTVALUE.g_dFreqMin;
            m_dHighFreq = CONSTVALUE.g_dFreqMax;

            m_dCalibrationLevel = 1.0;
            m_dTimeAdjustment = 0.0;

            // Clear copies the file response, times the calibration factor of 1.0, into the
            // working response, so a new instance starts out equal to its file data.
            this.Clear();
        }
        /// <summary>
        /// Selects the operation by function code: 1 multiplies by the linear gain in a0, 2 applies
        /// a delay of a1, and any other code treats the coefficients as a biquad section.
        /// </summary>
        public void Add(COEF coef, int nFunction)
        {
            switch (nFunction)
            {
                case 1:
                    AddGain(coef.a0);
                    break;
                case 2:
                    AddDelay(coef.a1);
                    break;
                default:
                    AddCoef(coef);
                    break;
            }
        }
        ///<summary>引き算</summary>
        public void Sub(COEF coef, int nFunction)
        {
            // Only the all-pass delay code is undone by a negative delay; every other code is
            // undone by dividing out the biquad response.
            if (nFunction == (int)eFILTER.AllPassDelay)
            {
                AddDelay(-coef.a1);
            }
            else
            {
                SubCoef(coef);
            }
        }
        /// <summary>特性を挿入前の状態にする。</summary>
        public void Clear()
        {
            // Rebuilds the working response from the file data, so every earlier Add, Sub, Copy or
            // AllClear result is thrown away.
            foreach (int i in FqQualsCollection())
            {
                m_aryQual[i].x = m_aryFileQual[i].x * m_dCalibrationLevel;
                m_aryQual[i].y = m_aryFileQual[i].y * m_dCalibrationLevel;
            }
            // Removes the time adjustment: a negative delay rotates each point's phase forward by
            // 2π·f·t / FS.
            AddDelay(-m_dTimeAdjustment);
        }

        public void ClearFile()
        {
            // Sets every file point to 1 + 0j, which is 0 dB with zero phase; the working response
            // only changes at the next Clear.
            foreach (var fileQual in m_aryFileQual)
            {
                fileQual.x = 1.0;
                fileQual.y = 0.0;
            }
        }

        /// <summary>声線表示する特性データを初期化する。</summary>
        public void AllClear()
        {
            // Zeroes the working response so that several responses can be summed into it with
            // Add(FqQuals).
            foreach (var Qual in m_aryQual)
            {
                Qual.x = 0.0;
                Qual.y = 0.0;
            }
        }
        /// <summary>引数の特性を足す</summary>
        public void Add(FqQuals fqqSrc)
        {
            // Adds the two responses point by point as complex numbers, which sums parallel paths
            // and is not the same as cascading them.
            foreach (int i in FqQualsCollection())
            {
                m_aryQual[i].x += fqqSrc.m_aryQual[i].x;
                m_aryQual[i].y += fqqSrc.m_aryQual[i].y;
            }
        }
        /// <summary>引数の特性を引く</summary>
        public void Sub(FqQuals fqqSrc)
        {
            foreach (int i in FqQualsCollection())
            {
                m_aryQual[i].x -= fqqSrc.m_aryQual[i].x;
                m_aryQual[i].y -= fqqSrc.m_aryQual[i].y;
            }
        }
        /// <summary>引数の特性をコピー</summary>
        public void Copy(FqQuals fqqSrc)
        {
            // Copies the working response and the display frequency range, but not the file data,
            // calibration or time adjustment.
            foreach (int i in FqQualsCollection())
            {
                m_aryQual[i].x = fqqSrc.m_aryQual[i].x;
                m_aryQual[i].y = fqqSrc.m_aryQual[i].y;
            }
            m_dLowFreq = fqqSrc.m_dLowFreq;
            m_dHighFreq = fqqSrc.m_dHighFreq;
        }
        /// <summary>引数の位置にある周波数を返す</summary>
        public double GetFreq(int nFreqPos)
        {
            int minimumFreqNumber = 0;
            // Out-of-range indices are clamped to 0 or 240 rather than throwing; the interpolating
            // getters rely on this at the ends of the grid.
            int maximumFreqNumber = s_wavePara.Length - 1;

            if (nFreqPos < minimumFreqNumber)
            {
                nFreqPos = 0; //正規化
            }
            else if (nFreqPos > maximumFreqNumber)
            {
                nFreqPos = s_wavePara.Length - 1; //正規化
            }
            return s_wavePara[nFreqPos].dFreq;
        }
        /// <summary>引数の周波数ポジションの振幅を返す</summary>
        public double GetAmplitude(int nFreqPos)
        {
            int minimumFreqNumber = 0;
            int maximumFreqNumber = s_wavePara.Length - 1;

            // Recomputes the amplitude array first if it is marked stale, then clamps the index
            // like GetFreq.
            CalcAmplitude();
            if (nFreqPos < minimumFreqNumber)
            {
                nFreqPos = 0; //正規化
            }
            else if (nFreqPos > maximumFreqNumber)
            {
                nFreqPos = s_wavePara.Length - 1; //正規化
            }
            return m_aryAmplitude[nFreqPos];
        }
        /// <summary>引数の周波数ポジションの位相を返す</summary>
        public double GetPhase(int nFreqPos)
        {
            int minimumFreqNumber = 0;
            int maximumFreqNumber = s_wavePara.Length - 1;

            CalcPhase();
            if (nFreqPos < minimumFreqNumber)
            {
                nFreqPos = 0; //正規化
            }
            else if (nFreqPos > maximumFreqNumber)
            {
                nFreqPos = s_wavePara.Length - 1; //正規化
            }
            return m_aryPhase[nFreqPos];
        }
        /// <summary>引数の周波数ポジションの群遅延を返す</summary>
        public double GetDelay(int nFreqPos)
        {
            int minimumFreqNumber = 0;
            int maximumFreqNumber = s_wavePara.Length - 1;

            CalcDelay();
            if (nFreqPos < minimumFreqNumber)
            {
                nFreqPos = 0; //正規化
            }
            else if (nFreqPos > maximumFreqNumber)
            {
                nFreqPos = s_wavePara.Length - 1; //正規化
            }
            return m_aryDelay[nFreqPos];
        }

        /// <summary>指定された範囲の周波数の振幅の絶対値を積分する</summary>
        public double GetIntegral(double dLow, double dHigh)
        {
            double sum = 0.0;
            // A plain sum of the absolute dB values at every grid point whose frequency lies in
            // [dLow, dHigh], both ends included; the spacing between points is not weighted in.
            foreach (int pos in FqQualsCollection())
            {
                if (s_wavePara[pos].dFreq >= dLow && s_wavePara[pos].dFreq <= dHigh)
                {
                    sum += Math.Abs(GetAmplitude(pos));
                }
            }
            return sum;
        }


        /// <summary>
        /// 引数からデータ配列の周波数インデックスを求める
        /// </summary>
        /// <param name="dFreq">
        /// 必要な周波数
        /// </param>
        /// <returns>
        /// データ配列の周波数インデックスを返します
        /// </returns>
        public int GetFreqPos(double dFreq)
        {
            if (dFreq < m_dLowFreq)
            {
                dFreq = m_dLowFreq;
            }
            else if (dFreq > m_dHighFreq)
            {
                dFreq = m_dHighFreq;
            }
            // Maps the frequency onto the grid as if the 241 points were spaced evenly on a log
            // axis from m_dLowFreq to m_dHighFreq; with a range of 10 to 10000, f = 316.2 gives
            // round(240 × 1.5 / 3) = 120.
            return Convert.ToInt32(g_nFqQuals * Math.Log10(dFreq / m_dLowFreq) / Math.Log10(m_dHighFreq / m_dLowFreq));
        }

        /// <summary>
		/// FreqPos compare value returned
		/// </summary>
		/// <param name="dFreq">frequency</param>
		/// <returns>loss</returns>
		public double GetAmplitude(double dFreq)
        {
            // Interpolates linearly between the nearest grid point and its neighbour on the side
            // where dFreq lies.
            int Fqp1 = GetFreqPos(dFreq);
            int Fqp2;

            double fr1 = GetFreq(Fqp1);
            if (fr1 == dFreq)
            {
                return GetAmplitude(Fqp1);
            }
            // The neighbour can fall off the grid, at -1 or 241; GetFreq and GetAmplitude clamp it
            // back to the same endpoint, which the equality test below catches.
            if (fr1 < dFreq)
            {
                Fqp2 = Fqp1 + 1;
            }
            else
            {
                Fqp2 = Fqp1 - 1;
            }
            double fr2 = GetFreq(Fqp2);
            double fq1 = GetAmplitude(Fqp1);
            double fq2 = GetAmplitude(Fqp2);
            // Equal frequencies mean the neighbour was clamped onto the same point, so the nearest
            // value is returned and a division by zero is avoided.
            if (fr2 == fr1)
            {
                return fq1;
            }

            // Example: fr1 = 100, fq1 = -3, fr2 = 110, fq2 = -1 and dFreq = 105 give a slope of
            // 0.2 and a result of -2.
            double a = (fq2 - fq1) / (fr2 - fr1);
            return (a) * (dFreq - fr1) + fq1;
        }

        /// <summary>
        /// 特定周波数の位相を返す
        /// </summary>
        /// <param name="dFreq">周波数</param>
        /// <returns>値</returns>
        public double GetPhase(double dFreq)
        {
            // Same nearest-point and neighbour interpolation as GetAmplitude(double), applied to
            // the quantized phase values.
            int Fqp1 = GetFreqPos(dFreq);
            int Fqp2;

            double fr1 = GetFreq(Fqp1);
            if (fr1 == dFreq)
            {
                return GetPhase(Fqp1);
            }
            if (fr1 < dFreq)
            {
                Fqp2 = Fqp1 + 1;
            }
            else
            {
                Fqp2 = Fqp1 - 1;
            }
            double fr2 = GetFreq(Fqp2);
            double fq1 = GetPhase(Fqp1);
            double fq2 = GetPhase(Fqp2);
            if (fr2 == fr1)
            {
                return fq1;
            }

            double a = (fq2 - fq1) / (fr2 - fr1);
            return (a) * (dFreq - fr1) + fq1;
        }

        /// <summary>
        /// 特定周波数の群遅延を返す
        /// </summary>
        /// <param name="dFreq">周波数</param>
        /// <returns>値</returns>
        public double GetDelay(double dFreq)
        {
            // Same interpolation as GetAmplitude(double), applied to the group-delay array.
            int Fqp1 = GetFreqPos(dFreq);
            int Fqp2;

            double fr1 = GetFreq(Fqp1);
            if (fr1 == dFreq)
            {
                return GetDelay(Fqp1);
            }
            if (fr1 < dFreq)
            {
                Fqp2 = Fqp1 + 1;
            }
            else
            {
                Fqp2 = Fqp1 - 1;
            }
            double fr2 = GetFreq(Fqp2);
            double fq1 = GetDelay(Fqp1);
            double fq2 = GetDelay(Fqp2);
            if (fr2 == fr1)
            {
                return fq1;
            }

            double a = (fq2 - fq1) / (fr2 - fr1);
            return (a) * (dFreq - fr1) + fq1;
        }

        public double GetMaxAmplitude()
        {
            // Reads the cached amplitude array directly and does not call CalcAmplitude, so it
            // reflects the last computation; points stored as Double.MinValue lie below this
            // start, so all-zero magnitudes return -1.7e308.
            double value = -1.7e+308;
            foreach (double d in m_aryAmplitude)
            {
                double d2 = (double)d;
                if (value < d2)
                {
                    value = d2;
                }
            }
            return value;
        }

        /// <summary>
        /// 規定ポイントの周波数を軸に対応した座標点に変換する
        /// </summary>
        /// <param name="dlgGetGraphPoint">スケールを軸座標を取得するメソッド</param>
        /// <returns>座標系の点データの配列引数がNULLならNULLを返す</returns>
        public Point[] GetAmplitudeCurve(Func<double, double, Point> dlgGetGraphPoint, bool bFilterOn)
        {
            if (dlgGetGraphPoint == null)
            {
                return null;
            }
            // One screen point for each of the 241 grid frequencies, in index order, so the curve
            // runs from the lowest to the highest grid frequency.
            Point[] points = new Point[g_nFqQuals + 1];
            foreach (int i in FqQualsCollection())
            {
                // With bFilterOn false, every point gets a value of 0, which draws a flat baseline
                // at the same x positions.
                points[i] = dlgGetGraphPoint(s_wavePara[i].dFreq, bFilterOn ? this.GetAmplitude(i) : 0.0);
            }
            return points;
        }

        /// <summary>
        /// 規定ポイントの周波数、規定ポイントの位相を返す
        /// </summary>
        /// <param name="dlgGetGraphPoint">スケールを軸座標を取得するメソッド</param>
        /// <returns>座標系の点データの配列引数がNULLならNULLを返す</returns>
        public Point[] GetPhaseCurve(Func<double, double, Point> dlgGetGraphPoint, bool bFilterOn)
        {
            if (dlgGetGraphPoint == null)
            {
                return null;
            }
            // The phase curve uses the same point layout and flat-baseline rule as the amplitude
            // curve.
            Point[] points = new Point[g_nFqQuals + 1];
            foreach (int i in FqQualsCollection())
            {
                points[i] = dlgGetGraphPoint(s_wavePara[i].dFreq, bFilterOn ? this.GetPhase(i) : 0.0);
            }
            return points;
        }

        /// <summary>
        /// 規定ポイントの周波数、規定ポイントの群遅延を返す
        /// </summary>
        /// <param name="dlgGetGraphPoint">スケールを軸座標を取得するメソッド</param>
        /// <returns>座標系の点データの配列引数がNULLならNULLを返す</returns>
        public Point[] GetDelayCurve(Func<double, double, Point> dlgGetGraphPoint, bool bFilterOn)
        {
            if (dlgGetGraphPoint == null)
            {
                return null;
            }
            // The delay curve uses the same point layout and flat-baseline rule as the amplitude
            // curve.
            Point[] points = new Point[g_nFqQuals + 1];
            foreach (int i in FqQualsCollection())
            {
                points[i] = dlgGetGraphPoint(s_wavePara[i].dFreq, bFilterOn ? this.GetDelay(i) : 0.0);
            }
            return points;
        }

        /// <summary>
        /// Finds the first grid index strictly between nMinPos and nMaxPos where this amplitude
        /// crosses fqQuals' amplitude, counting only points whose other amplitude lies in
        /// [dMinGain, dMaxGain]; returns -1 if there is none.
        /// </summary>
        public int GetCrossPos(FqQuals fqQuals, int nMinPos, int nMaxPos, double dMinGain, double dMaxGain)
        {
            int nCrossPos = -1;
            double otherAmplitude = fqQuals.GetAmplitude(nMinPos);
            // Sign of the difference, with equality counted as +1, so touching without going below
            // does not count as a crossing.
            int nA = (GetAmplitude(nMinPos) - otherAmplitude) >= 0.0 ? 1 : -1;
            int nB;

            foreach (int i in FqQualsArea(nMinPos, nMaxPos))
            {
                otherAmplitude = fqQuals.GetAmplitude(i);
                nB = (GetAmplitude(i) - otherAmplitude) >= 0.0 ? 1 : -1;
                // If the signal is included in a limit, it is within the limits.
                if (dMinGain > otherAmplitude || dMaxGain < otherAmplitude)
                {
                    // A point outside the gain window is skipped, but its sign becomes the new
                    // reference, so a change of sign that happens inside the skipped stretch is
                    // never reported.
                    nA = nB;
                    continue;
                }
                if (nB != nA)
                {
                    // Of the two points around the sign change, returns the one with the smaller
                    // gap between the curves.
                    if (Math.Abs(GetAmplitude(i - 1) - fqQuals.GetAmplitude(i - 1)) < Math.Abs(GetAmplitude(i) - otherAmplitude))
                    {
                        nCrossPos = i - 1;
                    }
                    else
                    {
                        nCrossPos = i;
                    }
                    break;
                }
            }
            return nCrossPos;
        }
        /// <summary>
        /// Same search as the overload above, without a gain window; nA keeps the sign at nMinPos,
        /// so the first index whose sign differs is the first crossing.
        /// </summary>
        public int GetCrossPos(FqQuals fqQuals, int nMinPos, int nMaxPos)
        {
            int nCrossPos = -1;
            double otherAmplitude = fqQuals.GetAmplitude(nMinPos);
            int nA = (GetAmplitude(nMinPos) - otherAmplitude) >= 0.0 ? 1 : -1;
            int nB;
            foreach (int i in FqQualsArea(nMinPos, nMaxPos))
            {
                otherAmplitude = fqQuals.GetAmplitude(i);
                nB = (GetAmplitude(i) - otherAmplitude) >= 0.0 ? 1 : -1;
                if (nB != nA)
                {
                    if (Math.Abs(GetAmplitude(i - 1) - fqQuals.GetAmplitude(i - 1)) < Math.Abs(GetAmplitude(i) - otherAmplitude))
                    {
                        nCrossPos = i - 1;
                    }
                    else
                    {
                        nCrossPos = i;
                    }
                    break;
                }
            }
            return nCrossPos;
        }

        /// <summary>
        /// Уточнение смещения частоты
        /// </summary>
        /// <param name="fqQuals"></param>
        /// <param name="nMinPos"></param>
        /// <param name="nMaxPos"></param>
        /// <returns></returns>
        public double GetCrossFreq(FqQuals fqQuals, int nMinPos, int nMaxPos)
        {
            // Like GetCrossPos, but returns the estimated crossing frequency, or -1.0 if the
            // curves never change order inside the range.
            double otherAmplitude = fqQuals.GetAmplitude(nMinPos);
            int nA = (GetAmplitude(nMinPos) - otherAmplitude) >= 0.0 ? 1 : -1;
            int nB;
            double fy1, fy2, ff1, ff2, da, db;
            double fA, fB1, fB2;

            foreach (int i in FqQualsArea(nMinPos, nMaxPos))
            {
                otherAmplitude = fqQuals.GetAmplitude(i);
                double thisAmplitude = GetAmplitude(i);
                nB = (thisAmplitude - otherAmplitude) >= 0.0 ? 1 : -1;
                if (nB != nA)
                {
                    // Уточнение смещения частоты  Improve of precisions
                    fy1 = GetFreq(i);
                    fy2 = GetFreq(i - 1);
                    ff1 = fqQuals.GetAmplitude(i - 1);
                    ff2 = GetAmplitude(i - 1);
                    // Line through this curve's two points around the crossing, as slope da and
                    // intercept db; the other curve's line below uses slope fB1 and intercept fB2.
                    da = ((thisAmplitude - ff2) / (fy1 - fy2));
                    db = (-da * (fy2)) + ff2;

                    //  2つの直線の交点を計算する
                    fB1 = (otherAmplitude - ff1) / (fy1 - fy2);
                    fB2 = -fB1 * fy2 + ff1;

                    // Intersection of the two lines. Example: at 100 and 110, this curve goes 2 to
                    // -2 (da = -0.4, db = 42) and the other stays at 0, so fA = -42 / -0.4 = 105.
                    fA = (fB2 - db) / (da - fB1);
                    return fA;
                }
            }
            // -1.0 means no crossing was found.
            return -1.0;
        }

        /// <summary>
        /// 特性データにデジタルフィルタのIIR係数（coef）を加える
        /// </summary>
        /// <param name="coef">IIR係数</param>
        /// <returns>処理が成功すると1失敗すると0を返す</returns>
        public bool AddCoef(COEF coef)
        {
            // Multiplies every point by the biquad response (a0 + a1·e^-jω + a2·e^-2jω) / (1 -
            // b1·e^-jω - b2·e^-2jω), worked out per point from the cached cos/sin values.
            double[] wt = new double[6];
            double x1, y1, x2, y2, andpart, xor;
            Complex z = new Complex();

            // Returns false without changing anything if the display range reaches outside the
            // CONSTVALUE frequency limits.
            if ((m_dLowFreq < CONSTVALUE.g_dFreqMin) || (m_dHighFreq > CONSTVALUE.g_dFreqMax))
            {
                return false;
            }

            // Both numerator and denominator are halved, which cancels in the quotient; this is
            // why the denominator's constant term is 0.5 instead of 1.
            wt[0] = coef.a0 / 2.0;
            wt[1] = coef.a1 / 2.0;
            wt[2] = coef.a2 / 2.0;
            wt[3] = coef.b1 / 2.0;
            wt[4] = coef.b2 / 2.0;

            WAVEPARA wave;
            foreach (int i in FqQualsCollection())
            {
                wave = s_wavePara[i];
                // x1 + j·x2 is the numerator N evaluated at e^-jω.
                x1 = wt[0] + (wt[1] * wave.coswt) + (wt[2] * wave.cos2wt);
                x2 = (-wt[1] * wave.sinwt) - (wt[2] * wave.sin2wt);
                // y1 + j·y2 is the denominator D evaluated at e^-jω.
                y1 = 0.5 - (wt[3] * wave.coswt) - (wt[4] * wave.cos2wt);
                y2 = (wt[3] * wave.sinwt) + (wt[4] * wave.sin2wt);
                wt[5] = (y1 * y1) + (y2 * y2);
                // z = N·conj(D); dividing by |D|² (wt[5]) then gives N/D without a complex
                // division.
                z.x = (x1 * y1) + (x2 * y2);
                z.y = (x2 * y1) - (x1 * y2);
                andpart = m_aryQual[i].x;
                xor = m_aryQual[i].y;
                // At a point where the denominator is exactly zero, the response is set to NaN
                // instead of being divided by zero.
                if (wt[5] != 0)
                {
                    m_aryQual[i].x = ((andpart * z.x) - (xor * z.y)) / wt[5];
                    m_aryQual[i].y = ((andpart * z.y) + (xor * z.x)) / wt[5];
                }
                else
                {
                    m_aryQual[i].x = Double.NaN;
                    m_aryQual[i].y = Double.NaN;
                }
            }
            return true;
        }

        /// <summary>
        /// 特性データにに指定された定数を掛ける(対応する関数が不明です)
        /// </summary>
        /// <param name="dGain">掛ける定数</param>
        /// <returns>処理が成功すると1失敗すると0を返す</returns>
        private bool AddGain(double dGain)
        {
            // Multiplies every point by the linear factor dGain, so 2.0 raises the amplitude by
            // about 6 dB, with the same range check as AddCoef.
            if ((m_dLowFreq < CONSTVALUE.g_dFreqMin) || (m_dHighFreq > CONSTVALUE.g_dFreqMax))
            {
                return false;
            }
            foreach (var value in m_aryQual)
            {
                value.x = value.x * dGain;
                value.y = value.y * dGain;
            }
            return true;
        }

        /// <summary>
        /// 特性データに指定された遅延を掛ける
        /// </summary>
        /// <param name="dDelay">遅延</param>
        /// <returns>処理が成功すると1失敗すると0を返す</returns>
        private bool AddDelay(double dDelay)
        {
            double andpart, xor, wt0;
            Complex z = new Complex(1.0, 0.0);

            if ((m_dLowFreq < CONSTVALUE.g_dFreqMin) || (m_dHighFreq > CONSTVALUE.g_dFreqMax))
            {
                return false;
            }

            // Phase step per unit of frequency; multiplying by f_i / m_dLowFreq below gives an
            // angle of 2π·f_i·dDelay / FS at each point.
            wt0 = 2.0 * Math.PI * m_dLowFreq * dDelay / CONSTVALUE.FS;

            foreach (int i in FqQualsCollection())
            {
                // Each point is multiplied by e^-jθ, which turns its phase back by θ and leaves
                // its magnitude alone.
                andpart = wt0 * s_wavePara[i].dFreq / m_dLowFreq;
                z.x = Math.Cos(andpart);
                z.y = -Math.Sin(andpart);
                xor = m_aryQual[i].x;
                andpart = m_aryQual[i].y;
                m_aryQual[i].x = (xor * z.x) - (andpart * z.y);
                m_aryQual[i].y = (xor * z.y) + (andpart * z.x);
            }
            return true;
        }

        /// <summary>
        /// 特性データからデジタルフィルタのIIR係数（coef）を引く
        /// </summary>
        /// <param name="coef">IIR係数</param>
        /// <returns>処理が成功すると1失敗すると0を返す</returns>
        private bool SubCoef(COEF coef)
        {
            // Inverse of AddCoef: divides each point by the same biquad response N/D, so a
            // matching AddCoef and SubCoef pair cancels out.
            double[] wt = new double[6];
            double x1, y1, x2, y2, andpart, xor;
            Complex z = new Complex();

            if ((m_dLowFreq < CONSTVALUE.g_dFreqMin) || (m_dHighFreq > CONSTVALUE.g_dFreqMax))
            {
                return false;
            }

            wt[0] = coef.a0 / 2.0;
            wt[1] = coef.a1 / 2.0;
            wt[2] = coef.a2 / 2.0;
            wt[3] = coef.b1 / 2.0;
            wt[4] = coef.b2 / 2.0;

            WAVEPARA wave;
            foreach (int i in FqQualsCollection())
            {
                wave = s_wavePara[i];
                x1 = wt[0] + (wt[1] * wave.coswt) + (wt[2] * wave.cos2wt);
                x2 = (-wt[1] * wave.sinwt) - (wt[2] * wave.sin2wt);
                y1 = 0.5 - (wt[3] * wave.coswt) - (wt[4] * wave.cos2wt);
                y2 = (wt[3] * wave.sinwt) + (wt[4] * wave.sin2wt);
                // The divisor here is |N|², because the operation divides by N rather than by D.
                wt[5] = (x1 * x1) + (x2 * x2);
                z.x = (x1 * y1) + (x2 * y2);
                z.y = (x2 * y1) - (x1 * y2);
                andpart = m_aryQual[i].x;
                xor = m_aryQual[i].y;
                if (wt[5] != 0)
                {
                    // Forms q·conj(z) / |N|² = q·conj(N)·D / |N|², which is q·D / N.
                    m_aryQual[i].x = ((andpart * z.x) + (xor * z.y)) / wt[5];
                    m_aryQual[i].y = ((xor * z.x) - (andpart * z.y)) / wt[5];
                }
                else
                {
                    m_aryQual[i].x = Double.NaN;
                    m_aryQual[i].y = Double.NaN;
                }
            }
            return true;
        }
        /// <summary>
        /// Turns each point's magnitude into dB, rounded to 0.1 dB, only when the amplitude dirty
        /// flag is set.
        /// </summary>
        public void CalcAmplitude()
        {
            if (m_bCalcAmplitude == false)
            {
                return;
            }
            // The flag is cleared before the loop runs, so if the loop throws, the next call
            // returns at once without retrying.
            m_bCalcAmplitude = false;

            try
            {
                double d;
                double value;
                foreach (int i in FqQualsCollection())
                {
                    d = m_aryQual[i].Abs();
                    if (d == 0.0)
                    {
                        // A zero magnitude has no logarithm, so it is stored as the lowest double
                        // value.
                        m_aryAmplitude[i] = Double.MinValue;
                    }
                    else
                    {
                        // Example: a magnitude of 0.5 gives -6.0206 dB, then -60.206 after
                        // scaling, which rounds to -60 and gives -6.0. A NaN point makes
                        // Convert.ToInt64 throw, which is logged and rethrown below.
                        value = 20.0 * Math.Log10(d) * 10;
                        m_aryAmplitude[i] = Convert.ToDouble(Convert.ToInt64(value)) / 10.0;
                    }
                }

            }
            catch (Exception ex)
            {
                LoggingHelper.ErrorLog(ex);
                throw ex;
            }
        }

        /// <summary>
        /// Phase in degrees from atan2, in the range (-180, 180], quantized to steps of 1/3 degree;
        /// it is recomputed only when the phase dirty flag is set.
        /// </summary>
        public void CalcPhase()
        {
            if (m_bCalcPhase == false)
            {
                return;
            }
            m_bCalcPhase = false;

            double d;
            foreach (int i in FqQualsCollection())
            {
                d = m_aryQual[i].y;
                // A zero imaginary part gives a phase of 0 whatever the sign of the real part.
                if (d == 0.0)
                {
                    m_aryPhase[i] = 0.0;
                }
                else
                {
                    // Example: 10.1° becomes 30.3 + 0.5 = 30.8, rounds to 31, and is stored as
                    // 10.333°.
                    m_aryPhase[i] = Convert.ToDouble(Convert.ToInt64(180.0 * Math.Atan2(d, m_aryQual[i].x) / (Math.PI) * 3.0 + 0.5)) / 3.0;
                }
            }
        }

        /// <summary>
        /// Group delay from the slope of the complex response over frequency, recomputed only when
        /// the delay dirty flag is set.
        /// </summary>
        public void CalcDelay()
        {
            if (m_bCalcDelay == false)
            {
                return;
            }
            m_bCalcDelay = false;

            double denominator;
            Complex[] qd = new Complex[g_nFqQuals + 1];
            foreach (int i in FqQualsCollection())
            {
                qd[i] = new Complex();
            }

            // Central difference over indices 1 to 239; the two end indices keep the zero
            // derivative they were created with.
            foreach (int i in FqQualsArea(0, g_nFqQuals))
            {
                denominator = s_wavePara[i + 1].dFreq - s_wavePara[i - 1].dFreq;
                qd[i].x = (m_aryQual[i + 1].x - m_aryQual[i - 1].x) / denominator;
                qd[i].y = (m_aryQual[i + 1].y - m_aryQual[i - 1].y) / denominator;
            }

            // Covers indices 1 to 240: the value for index 240 is worked out from a zero
            // derivative but is overwritten below.
            foreach (int i in FqQualsArea(0, g_nFqQuals + 1))
            {
                denominator = m_aryQual[i].x * m_aryQual[i].x + m_aryQual[i].y * m_aryQual[i].y;
                if (denominator == 0)
                {
                    m_aryDelay[i] = 0.0;
                }
                else
                {
                    m_aryDelay[i] = qd[i].x * m_aryQual[i].y - m_aryQual[i].x * qd[i].y;
                    // The result is (dx·y - x·dy) / |q|², the negative derivative of phase in
                    // radians per unit of frequency, scaled by 159. A point with zero magnitude
                    // gets 0.
                    m_aryDelay[i] = m_aryDelay[i] * 159.0 / denominator;
                }
            }
            // The endpoints have no central difference, so they copy their inner neighbours.
            m_aryDelay[0] = m_aryDelay[1];
            m_aryDelay[g_nFqQuals] = m_aryDelay[g_nFqQuals - 1];
        }

        /// <summary>
        /// 振幅位相ファイルのデータをデータ配列に取込む
        /// </summary>
        /// <param name="dFreq">データに割り当てる周波数</param>
        /// <param name="dAmpl">振幅</param>
        /// <param name="dPhase">位相</param>
        /// <returns>
        /// 何かおかしいと0が帰る
        /// </returns>
        public int ImportAmplPhase(double dFreq, double dAmpl, double dPhase)
        {
            // Frequencies below the display range are rejected with 0; any other call returns 1,
            // even when nothing is stored.
            if (dFreq < m_dLowFreq)
            {
                return 0;
            }

            int freqPos = this.GetFreqPos(dFreq);
            double xwork;
            // At exactly ±90° the tangent is not finite, so the real part is set to zero directly.
            if (dPhase == 90.0 || dPhase == -90.0)
            {
                xwork = 0.0;
            }
            else
            {
                // dAmpl is taken as power in dB, so P = 10^(dAmpl/10) and x = ±√P·|cos φ|.
                // Example: 0 dB at 60° gives x = 0.5.
                double ywork = Math.Tan(Math.PI * dPhase / 180.0);
                xwork = Math.Pow(10.0, dAmpl / 10.0) / (1 + ywork * ywork);
                xwork = Math.Sqrt(xwork);
                if (dPhase < -90.0 || dPhase > 90.0)
                {
                    xwork *= -1.0;
                }
            }
            // Imaginary part from |q|² = P: y = √(P − x²), with the sign of the phase. In the 60°
            // example this gives 0.866.
            double ywork2 = Math.Pow(10.0, dAmpl / 10.0) - xwork * xwork;
            ywork2 = Math.Sqrt(ywork2);
            if (dPhase < 0.0)
            {
                ywork2 *= -1.0;
            }
            // Points whose imaginary part is within 1e-16 of zero, such as a phase of 0, are not
            // stored, and the existing value stays in place.
            if (Math.Abs(ywork2) > 0.0000000000000001 && freqPos < m_aryFileQual.Length)
            {
                m_aryFileQual[freqPos].x = xwork;
                m_aryFileQual[freqPos].y = ywork2;
            }
            return 1;
        }

        /// <summary>
        /// Stores a real and imaginary pair at the nearest grid point and returns its index, or -1
        /// below the display range; frequencies above it are clamped onto index 240.
        /// </summary>
        public int ImportRealImage(double dFreq, double dReal, double dImage)
        {
            if (dFreq < m_dLowFreq)
            {
                return -1;
            }

            int nPos = this.GetFreqPos(dFreq);
            m_aryFileQual[nPos].x = dReal;
            m_aryFileQual[nPos].y = dImage;

            return nPos;
        }
        /// <summary>
        /// Converts a dB level to a linear amplitude factor, so 6 dB gives about 1.995. Returns 1
        /// only if the value changed, and the new factor takes effect at the next Clear.
        /// </summary>
        public int SetCalibrationLevel(double dLevel)
        {
            double dCalibrationLevel = Math.Pow(10.0, dLevel / 20.0);
            if (m_dCalibrationLevel != dCalibrationLevel)
            {
                m_dCalibrationLevel = dCalibrationLevel;
                return 1;
            }
            return 0;
        }
        /// <summary>
        /// Returns 1 only if the value changed; the new adjustment takes effect at the next Clear.
        /// </summary>
        public int SetTimeAdjustment(double dTime)
        {
            if (m_dTimeAdjustment != dTime)
            {
                m_dTimeAdjustment = dTime;
                return 1;
            }
            return 0;
        }
        /// <summary>
        /// Fills gaps in the file data: every run of all-zero points between two non-zero points is
        /// replaced by values interpolated linearly in frequency between those two points. Points
        /// before the first non-zero point and after the last one stay unchanged.
        /// </summary>
        public int SmoothRealImage()
        {
            int nBeginPtr = -1;
            int nEndPtr = -1;
            double dBeginFreq;
            double dEndFreq;

            foreach (int i in FqQualsCollection())
            {
                // A point counts as imported data when either of its parts is non-zero; after
                // ClearFile every point is 1 + 0j, so there are no gaps to fill.
                if (0.0 != m_aryFileQual[i].x || 0.0 != m_aryFileQual[i].y)
                {
                    if (nBeginPtr != -1)
                    {
                        nEndPtr = i;
                        dBeginFreq = this.GetFreq(nBeginPtr);
                        dEndFreq = this.GetFreq(nEndPtr);
                        // FqQualsArea leaves out both ends, so the two real points at the edges of
                        // the gap are kept unchanged.
                        foreach (int j in FqQualsArea(nBeginPtr, nEndPtr))
                        {
                            double dFreq = this.GetFreq(j);
                            this.m_aryFileQual[j].x = (m_aryFileQual[nEndPtr].x - m_aryFileQual[nBeginPtr].x) * (dFreq - dBeginFreq) / (dEndFreq - dBeginFreq) + m_aryFileQual[nBeginPtr].x;
                            this.m_aryFileQual[j].y = (m_aryFileQual[nEndPtr].y - m_aryFileQual[nBeginPtr].y) * (dFreq - dBeginFreq) / (dEndFreq - dBeginFreq) + m_aryFileQual[nBeginPtr].y;
                        }
                    }
                    // The current point becomes the left edge of the next gap.
                    nBeginPtr = i;
                }
            }
            return 1;
        }

        /// <summary>
        /// Discards the imported data: calibration returns to 1.0, the time adjustment to 0, and
        /// the file data to 1 + 0j; Clear then resets the working response to flat unity.
        /// </summary>
        public void ReleaseImportData()
        {
            m_dCalibrationLevel = 1.0;
            m_dTimeAdjustment = 0.0;
            foreach (var pair in m_aryFileQual)
            {
                pair.x = 1.0;
                pair.y = 0.0;
            }
            this.Clear();
        }

        /// <summary>
        /// 特性が変更されたことを他のインスタンスに伝える
        /// </summary>
        public void NotifyFreqRespChanged()
        {
            // Marks all three derived curves stale so the next getter recomputes them, then raises
            // FreqRespChanged if anyone has subscribed.
            m_bCalcAmplitude = true;
            m_bCalcPhase = true;
            m_bCalcDelay = true;
            if (null != en)
            {
                en(this, new EventArgs());
            }
        }
        /// <summary>
        /// 特性の四則演算が行われたことを他のインスタンスに伝える
        /// </summary>
        public event EventHandler FreqRespChanged
        {	// イベントフックアップの追加処理,削除処理
            // Subscriptions go straight to the en delegate that NotifyFreqRespChanged invokes.
            add { en += value; }
            remove { en -= value; }
        }

        #region 静的イテレータメソッド
        /// <summary>
        /// Every grid index from 0 to 240 inclusive.
        /// </summary>
        private static IEnumerable<int> FqQualsCollection()
        {
            for (int nIndex = 0; nIndex < s_wavePara.Length; nIndex++)
            {
                yield return nIndex;
            }
        }
        /// <summary>
        /// Indices strictly between nMinPos and nMaxPos; for example (0, 240) yields 1 to 239, and
        /// nothing is yielded when nMaxPos ≤ nMinPos + 1.
        /// </summary>
        private static IEnumerable<int> FqQualsArea(int nMinPos, int nMaxPos)
        {
            for (int nIndex = nMinPos + 1; nIndex < nMaxPos; nIndex++)
            {
                yield return nIndex;
            }
        }
        #endregion
    }
}
