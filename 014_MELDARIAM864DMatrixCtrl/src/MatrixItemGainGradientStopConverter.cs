/*
 * Value converter that maps a gain value to one of seven fixed points in tbPoint by stepping
 * through 3-unit bands; back-conversion always returns 0.
 */
using System;
using System.Globalization;
using System.Windows;
using System.Windows.Data;

namespace MELDARIA.M864D.MatrixCtrl
{
    public class MatrixItemGainGradientStopConverter : IValueConverter
    {
        public static readonly Point[] tbPoint = new Point[]
        {
            new Point(5.5,-4.5),
            new Point(2.3,-1.3),
            new Point(1.3,-0.3),
            new Point(1,0),
            new Point(0.75,0.25),
            new Point(0.43,0.59),
            new Point(0.03,0.97),
        };

        #region IValueConverter メンバ

        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // Bands are checked from the top. Exactly 0 gives entry 0, and anything else above -3,
            // positive values included, gives entry 1. Then come (-6,-3], (-9,-6], (-12,-9] and
            // (-15,-12], and -15 or lower gives entry 6. For example, -7.5 fails -6 < x but passes
            // -9 < x, so entry 3 is returned. A null value converts to 0 and gets entry 0.
            double dValue = System.Convert.ToDouble(value);
            Point point = tbPoint[0];
            if (0 == dValue)
            {
                point = tbPoint[0];
            }
            else if (-3 < dValue)
            {
                point = tbPoint[1];
            }
            else if (-6 < dValue)
            {
                point = tbPoint[2];
            }
            else if (-9 < dValue)
            {
                point = tbPoint[3];
            }
            else if (-12 < dValue)
            {
                point = tbPoint[4];
            }
            else if (-15 < dValue)
            {
                point = tbPoint[5];
            }
            else
            {
                point = tbPoint[6];
            }
            return point;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return 0;
        }

        #endregion
    }
}
