/*
 * Converts between frequency or level values and pixel positions on a graph with a base-10
 * logarithmic X axis and a linear Y axis, and supplies the stepping rules for editing frequencies
 * and gains. GetGraphPoint and GetPos are inverses over the same rectangle and ranges. The two
 * guide-list methods walk upward decade by decade from the lower limit to build gridline and label
 * frequencies. RoundFreq, IncFreq and DecFreq scale frequencies to integers, and their coarse
 * modes snap to entries of CONSTVALUE.tbFineFreq, whose searches assume the table is in ascending
 * order. The class keeps no state apart from the read-only tbMaxMin table.
 */
using System;
using System.Windows;
using System.Collections.Generic;
using System.Linq;


namespace MELDARIA.M864D.Data
{
    /// <summary>
    /// Bundles a lower and an upper limit with a smaller and a larger step size.
    /// </summary>
    public class EQMAXMIN
    {
        public double dMin;
        public double dMax;
        public double dStepMin;
        public double dStepMax;
        public EQMAXMIN(double dMin, double dMax, double dStepMin, double dStepMax)
        {
            this.dMin = dMin;
            this.dMax = dMax;
            this.dStepMin = dStepMin;
            this.dStepMax = dStepMax;
        }
    }
    /// <summary>
    /// Holds only static helpers; tbMaxMin has seven range and step entries, and all but the second
    /// share the limits -120 to 120 with steps 1 and 20.
    /// </summary>
    public class EQFunc
    {
        //! typeの定義
        public static readonly EQMAXMIN[] tbMaxMin = new EQMAXMIN[]{
            new EQMAXMIN(-120, 120, 1, 20), new EQMAXMIN( -180, 180, 10, 30),
            new EQMAXMIN(-120, 120, 1, 20), new EQMAXMIN( -120, 120, 1, 20),
            new EQMAXMIN(-120, 120, 1, 20), new EQMAXMIN( -120, 120, 1, 20),
            new EQMAXMIN(-120, 120, 1, 20)
            };

        //! 計算処理
        public static Point GetGraphPoint(double dX, double dY, double dMinX, double dMaxX, double dMinY, double dMaxY, Rect rcGraph)
        {
            double width, hight;
            double gy = dMaxY;
            double gx, max, min, line_step;
            double x, y;

            // The point is worked out relative to the rectangle and shifted by Left and Top at the
            // end, so the result is in the rectangle's own coordinate space.
            width = rcGraph.Right - rcGraph.Left;
            hight = rcGraph.Bottom - rcGraph.Top;

            // line_step is pixels per Y unit times 1000, and the /1000 below cancels it, so y =
            // height*(dMaxY-dY)/(dMaxY-dMinY), measured down from the top where dMaxY lies.
            line_step = hight * 1000 / (dMaxY - dMinY);

            // Non-positive X limits and values have no logarithm, so each is replaced by the
            // sentinel -99999999.9.
            if (dMinX > 0)
                min = Math.Log10(dMinX);
            else
                min = -99999999.9;

            // max becomes the width of the axis in decades, not the log of the upper limit.
            if (dMaxX > 0)
                max = Math.Log10(dMaxX) - min;
            else
                max = -99999999.9;

            if (dX > 0)
                dX = Math.Log10(dX);
            else
                dX = -99999999.9;

            // Example: dMinX 20, dMaxX 20000 and width 300 give a span of 3 decades; dX 200 lies
            // log10 200 - log10 20 = 1 decade in, so x = 100.
            gx = width * 1000 / max;
            x = gx * (dX - min) / 1000;

            y = line_step * (gy - dY) / 1000;
            // A dY below the sentinel pins the point to the bottom edge.
            if (dY < -99999999.9)
                y = rcGraph.Height;

            return new Point(x + rcGraph.Left, y + rcGraph.Top);
        }

        public static void GetPos(ref double dX, ref double dY, Point point, double dMinX, double dMaxX, double dMinY, double dMaxY, Rect rcGraph)
        {
            double width, hight;
            double max, min;

            width = rcGraph.Right - rcGraph.Left;
            hight = rcGraph.Bottom - rcGraph.Top;

            // Inverts the log mapping: the pixel offset times the decade span, divided by the
            // width, is the number of decades above dMinX. Example: dMinX 20, dMaxX 20000, width
            // 300 and offset 100 give 100*3/300 = 1 decade, so dX = 200.
            max = (point.X - rcGraph.Left) * (Math.Log10(dMaxX) - Math.Log10(dMinX));
            dX = dMinX * Math.Pow(10, max / width);
            // Points left or right of the rectangle are clamped to the axis limits.
            if (dX < dMinX)
                dX = dMinX;
            else if (dX > dMaxX)
                dX = dMaxX;

            // Linear inverse: an offset of 0 from the top maps to dMaxY and the full height maps
            // to dMinY, and the result is clamped the same way.
            min = (point.Y - rcGraph.Top) * (dMaxY - dMinY);
            dY = dMaxY - (min / hight);
            if (dY < dMinY)
                dY = dMinY;
            else if (dY > dMaxY)
                dY = dMaxY;
        }

        public static double GetPointWidth(double dFreq1, double dFreq2, double dMinX, double dMaxX, Rect rcGraph)
        {
            double ans;

            // Only the ratio of the two frequencies is returned; for example, 2000 over 1000 gives
            // 2.
            ans = dFreq2 / dFreq1;

            return ans;
        }

        //ガイド線用の周波数配列を取得する。
        public static List<double> GetFreqGridGuide(double dMinFreq, double dMaxFreq)
        {
            List<double> freqlist = new List<double>();
            // The starting step is 10 raised to log10(dMinFreq) rounded to the nearest integer, so
            // a lower limit of 20 gives a step of 10.
            double sense = Math.Pow(10, Convert.ToInt32(Math.Log10(dMinFreq)));
            double maxfreq = dMaxFreq;

            double minfreq = 0;
            // A lower limit that is already a multiple of the step is kept; otherwise the first
            // value is the rounded quotient plus one, times the step.
            if ((dMinFreq / sense) == Convert.ToInt32(dMinFreq / sense))
                minfreq = dMinFreq;
            else
                minfreq = (Convert.ToInt32(dMinFreq / sense) + 1) * sense;

            while (minfreq <= maxfreq)
            {
                // On reaching ten times the step, the step grows tenfold. Example: 20 to 20000
                // yields 20, 30 … 90, 100, 200 … 900, 1000 … 9000, 10000, 20000.
                if (minfreq == (sense * 10))
                    sense *= 10;

                freqlist.Add(minfreq);
                minfreq += sense;
            }

            return freqlist;
        }

        //ガイド文字用の周波数配列（1,2,5の桁のみ）を取得する。
        public static List<double> GetFreqTextGuide(double dMinFreq, double dMaxFreq)
        {
            List<double> freqlist = new List<double>();
            double sense = Math.Pow(10, Convert.ToInt32(Math.Log10(dMinFreq)));
            double maxfreq = dMaxFreq;

            double minfreq = 0;
            if ((dMinFreq / sense) == Convert.ToInt32(dMinFreq / sense))
                minfreq = dMinFreq;
            else
                minfreq = (Convert.ToInt32(dMinFreq / sense) + 1) * sense;

            // The for loop's increment still runs when the switch below uses continue, so skipped
            // values advance the walk just as kept ones do.
            for (; minfreq <= maxfreq; minfreq += sense)
            {
                if (minfreq == (sense * 10))
                    sense *= 10;

                // The leading digit decides which values are kept: 20 to 20000 yields 20, 50, 100,
                // 200, 500, 1000, 2000, 5000, 10000, 20000.
                switch (Convert.ToInt32(minfreq / sense))
                {
                    case 1:
                    case 2:
                    case 5:
                        break;
                    default:
                        continue;
                }

                freqlist.Add(minfreq);
            }

            return freqlist;
        }

        public enum FREQRESOLUTION
        {
            FR_OCT,
            FR_3CL,
            FR_6CL
        }

        public static double RoundFreq(double dFreq, FREQRESOLUTION nFR)
        {
            // dSense is the integer scale: tenths for FR_3CL and FR_OCT and ten-thousandths for
            // FR_6CL, divided back out on return.
            double dSense = 10;
            int freq = 0;
            switch (nFR)
            {
                case FREQRESOLUTION.FR_3CL:
                    //3cl
                    freq = Convert.ToInt32(dFreq * dSense);

                    // From 100 upward the tenths value is truncated further, to whole units below
                    // 1000, to tens below 10000 and to hundreds above. Example: 1234.56 gives
                    // 12346, then 12300, and returns 1230.
                    if (freq >= 1000)
                    {
                        if (freq < 10000)
                            freq = (freq / 10) * 10;
                        else if (freq < 100000)
                            freq = (freq / 100) * 100;
                        else
                            freq = (freq / 1000) * 1000;
                    }
                    break;
                case FREQRESOLUTION.FR_6CL:
                    dSense = 10000;
                    // Convert.ToInt32 throws OverflowException once dFreq*10000 exceeds
                    // int.MaxValue, which happens above about 214748.
                    freq = Convert.ToInt32(dFreq * dSense);

                    // From 100 upward precision drops to thousandths below 1000, hundredths below
                    // 10000 and tenths above. Example: 1234.56789 gives 12345679, then 12345600,
                    // and returns 1234.56.
                    if (freq >= 10000 * 100)
                    {
                        if (freq < 10000 * 1000)
                            freq = (freq / 10) * 10;
                        else if (freq < 10000 * 10000)
                            freq = (freq / 100) * 100;
                        else
                            freq = (freq / 1000) * 1000;
                    }
                    break;
                case FREQRESOLUTION.FR_OCT:
                default:
                    //１オクターブ
                    freq = Convert.ToInt32(dFreq * dSense);
                    int nCnt;
                    // Values at or beyond either end of the table take that end's entry.
                    if (freq <= CONSTVALUE.tbFineFreq[0])
                    {
                        nCnt = 0;
                    }
                    else if (freq >= CONSTVALUE.tbFineFreq[CONSTVALUE.tbFineFreq.Length - 1])
                    {
                        nCnt = CONSTVALUE.tbFineFreq.Length - 1;
                    }
                    else
                    {
                        // The scan stops at the first entry below freq, and the post-decrement
                        // leaves nCnt one below that entry, so +2 lands on the smallest entry not
                        // below freq. If that entry is not an exact match, the step back picks the
                        // entry below, so values snap down and exact entries stay.
                        nCnt = CONSTVALUE.tbFineFreq.Length - 1;
                        while (CONSTVALUE.tbFineFreq[nCnt--] >= freq) ;
                        nCnt += 2;
                        if (CONSTVALUE.tbFineFreq[nCnt] != freq)
                            nCnt--;
                        if (nCnt < 0) nCnt = 0;
                    }

                    freq = CONSTVALUE.tbFineFreq[nCnt];
                    break;
            }

            return (double)Convert.ToDouble(freq) / dSense;
        }

        public static double RoundFreq(double dFreq)
        {
            // Uses the FR_6CL resolution.
            return RoundFreq(dFreq, FREQRESOLUTION.FR_6CL);
        }

        public static double IncFreq(double dFreq, bool bFineStep, double dRatio)
        {
            if (bFineStep)
            {
                // The fine step depends on the band: dRatio tenths below 100, dRatio units below
                // 1000, dRatio tens below 10000 and dRatio hundreds above. Example: 1500 with
                // dRatio 1 becomes 1510.
                if (dFreq < 100){dFreq = (dFreq * 10 + dRatio) / 10;}
                else if (dFreq <1000){dFreq = dFreq + dRatio;}
                else if (dFreq < 10000){dFreq = ((dFreq / 10) + dRatio) * 10;}
                else{dFreq = ((dFreq / 100) + dRatio) * 100;}
            }
            else
            {
                // The key truncates dFreq to an integer count of tenths, the same scale the result
                // is divided back from; for example, 1234.56 gives 123456/10 = 12345.
                if ((long)(dFreq * 100) / 10 >= CONSTVALUE.tbFineFreq.Max() )
                {
                    dFreq = (CONSTVALUE.tbFineFreq[CONSTVALUE.tbFineFreq.Length - 1] ) / 10d;
                }
                else
                {
                    int count = 0;
                    while (CONSTVALUE.tbFineFreq[count++] <= (long)(dFreq * 100) / 10) ;
                    if (count > CONSTVALUE.tbFineFreq.Length - 1)
                    {
                        count = CONSTVALUE.tbFineFreq.Length - 1;
                    }
                    else if (CONSTVALUE.tbFineFreq[count] != (long)(dFreq * 100) / 10)
                    {
                        count--;
                    }
                    dFreq = (CONSTVALUE.tbFineFreq[count]) / 10d;
                }
            }
            return dFreq;
        }

        public static double IncFreq(double dFreq, bool bFineStep)
        {
            return IncFreq(dFreq, bFineStep, 1);
        }

        public static double IncFreq(double dFreq)
        {
            return IncFreq(dFreq, true);
        }

        public static double DecFreq(double dFreq, bool bFineStep, double dRatio)
        {
            if (bFineStep)
            {
                // The thresholds use <=, so a value on a band edge steps by the lower band's size:
                // 100 goes to 99.9, 1000 to 999 and 10000 to 9990.
                if (dFreq <= 100) { dFreq = (dFreq * 10 - dRatio) / 10; }
                else if (dFreq <= 1000) { dFreq = dFreq - dRatio; }
                else if (dFreq <= 10000) { dFreq = ((dFreq / 10) - dRatio) * 10; }
                else { dFreq = ((dFreq / 100) - dRatio) * 100; }
            }
            else
            {
                if ((long)(dFreq * 100) / 10 <= CONSTVALUE.tbFineFreq.Min())
                {
                    dFreq = CONSTVALUE.tbFineFreq[ 0 ] / 10d;
                }
                else
                {
                    int count = CONSTVALUE.tbFineFreq.Length - 1;
                    while (CONSTVALUE.tbFineFreq[count--] >= (long)(dFreq * 100) / 10) ;
                    if (count < 0)
                    {
                        count = 0;
                    }
                    else if (CONSTVALUE.tbFineFreq[count] != (long)(dFreq * 100) / 10)
                    {
                        count++;
                    }
                    dFreq = CONSTVALUE.tbFineFreq[count] / 10d;
                }
            }
            return dFreq;
        }

        public static double DecFreq(double dFreq, bool bFineStep)
        {
            return DecFreq(dFreq, bFineStep, 1);
        }
        public static double DecFreq(double dFreq)
        {
            return DecFreq(dFreq, true);
        }

        public static double RoundGain(double dGain, double dStep)
        {
            int ans;

            // Rounds to the nearest multiple of dStep by counting in steps, and Convert.ToInt32
            // rounds halves to even. Example: 3.14 with step 0.5 is 6.28 steps, which rounds to 6
            // and returns 3.0.
            ans = Convert.ToInt32(dGain * (1 / dStep));
            return (double)(Convert.ToDouble(ans / (1 / dStep)));
        }

        public static double RoundGain(double dGain)
        {
            // The default step is 0.1.
            return RoundGain(dGain, 0.1);
        }

        public static double IncGain(double dGain,double dGainStep)
        {
            // Adds one dStep without snapping to the grid: 3.0 with step 0.5 gives (6+1)/2 = 3.5,
            // and 3.1 gives 3.6.
            return (dGain * (1 / dGainStep) + 1 )/(1 / dGainStep);
        }

        public static double DecGain(double dGain, double dGainStep)
        {
            // Subtracts one dStep in the same way, again without snapping.
            return (dGain * (1 / dGainStep) - 1) / (1 / dGainStep);
        }
    }
}
