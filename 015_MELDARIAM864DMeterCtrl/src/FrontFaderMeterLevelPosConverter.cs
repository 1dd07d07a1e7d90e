/*
 * Turns an integer level into the number of meter LEDs to light, from 0 to 8. Convert counts the
 * thresholds in a static table that lie below the level plus an offset of 24.
 */
using System;
using System.Windows.Data;

namespace MELDARIA.M864D.MeterCtrl
{
    [ValueConversion( typeof( int ), typeof( int ) )]
    public class FrontFaderMeterLevelPosConverter : IValueConverter
    {
        #region Member
        static private double[] _tbMeterTable = new double[] { -40, -24, -12, -6, 0, 6, 12, 20 };
        #endregion

        public FrontFaderMeterLevelPosConverter()
        {
            
        }

        #region IValueConverter members
        public object Convert( object value, Type targetType,
                               object parameter, System.Globalization.CultureInfo culture )
        {
            Int32 nValue = System.Convert.ToInt32( value );
            return CountOnLED( nValue );
        }

        public object ConvertBack( object value, Type targetType,
                                   object parameter, System.Globalization.CultureInfo culture )
        {
            return null;
        }
        #endregion

        /// <summary>
        /// The table is ascending, so the loop stops at the first threshold at or above nLevel +
        /// 24. Traced with -30: the shifted value -6 passes -40, -24 and -12, then stops at -6,
        /// giving 3.
        /// </summary>
        private int CountOnLED( int nLevel )
        {
            int count = 0;
            const int offset = 24;
            foreach (double v_tbl in _tbMeterTable )
            {
                if (nLevel + offset <= v_tbl)
                {
                    break;
                }
                count++;
            }

            return count;
        }
     
    }
}
