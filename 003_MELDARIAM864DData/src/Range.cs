/*
 * Holds a minimum and maximum on a number line and compares two ranges by exact equality of both
 * ends; ranges containing NaN never compare equal.
 */
using System;

namespace MELDARIA.M864D.Data
{
    /// <summary>
    /// 数直線上の範囲の最小値・最大値を保持する構造体
    /// </summary>
    public struct Range
    {
        /// <summary>最小値を保持するフィールド</summary>
        public double dMin;
        /// <summary>最大値を保持するフィールド</summary>
        public double dMax;

        // コンストラクタ
        public Range(double min, double max)
        {
            dMin = min;
            dMax = max;
        }
        #region If one of the values that it compares (an instance of Range) is changed,...
        /// <summary>
        /// Two ranges are equal only if both the minimum and the maximum match exactly; != below is
        /// its exact negation.
        /// </summary>
        public static bool operator ==(Range range1, Range range2)
        {
            if (range1.dMin != range2.dMin)
                return false;
            if (range1.dMax != range2.dMax)
                return false;

            return true;
        }
        public static bool operator !=(Range range1, Range range2)
        {
            if (range1.dMin != range2.dMin)
                return true;
            if (range1.dMax != range2.dMax)
                return true;

            return false;
        }
        public override bool Equals(object obj)
        {
            // Unboxes without a type check, so passing an object that is not a Range throws
            // instead of returning false.
            Range t_range = (Range)obj;
            if (this.dMin != t_range.dMin)
                return false;
            if (this.dMax != t_range.dMax)
                return false;

            return true;
        }
        public override int GetHashCode()
        {
            // Returning 0 for every value keeps equal ranges with equal hash codes, but every
            // Range falls into the same hash bucket.
            return 0;
        }
        #endregion
    }
}
