using System;
using System.Globalization;
using System.Windows.Data;
using System.Windows;

namespace MELDARIA.M864D.MeterCtrl
{
    /// <summary>
    /// Turns a level in dB into an offset from the top of a 72-unit bar; louder levels give smaller
    /// offsets.
    /// </summary>
    [ValueConversion(typeof(double), typeof(double))]
    public class BarMeterMinMaxConverter : IValueConverter
    {
        public BarMeterMinMaxConverter()
        {
        }

        public double Max { get { return 72; } }
        public double Min { get { return 0; } }

        #region IValueConverter メンバ

        /// <summary>
        /// IValueConverter Implementation
        /// </summary>
        /// <param name="value">The value produced by the binding source.</param>
        /// <param name="targetType">The type of the binding target property.</param>
        /// <param name="parameter">The converter parameter to use.</param>
        /// <param name="culture">The culture to use in the converter.</param>
        /// <returns>A converted value. If the method returns null, the valid null value is used.</returns>
        public object Convert(object value, Type targetType, object parameter,
            CultureInfo culture)
        {
            // ToInt16 throws on values outside the short range, so levels must arrive within it.
            short Level = System.Convert.ToInt16(value);

            // Clamp to the -72..0 dB window the bar can show.
            if (Level < -72)
            {
                Level = -72;
            }
            else if (Level > 0)
            {
                Level = 0;
            }

            // Shift to 0..72 so the value counts up from the bottom of the bar.
            Level += 72;

            // Invert to an offset from the top: -72 dB gives 72, -18 dB gives 18, 0 dB gives 0.
            return (Max + Min) - System.Convert.ToDouble(Level);
        }

        /// <summary>
        /// IValueConverter Implementation
        /// </summary>
        /// <param name="value">The value that is produced by the binding target.</param>
        /// <param name="targetType">The type to convert to.</param>
        /// <param name="parameter">The converter parameter to use.</param>
        /// <param name="culture">The culture to use in the converter.</param>
        /// <returns>A converted value. If the method returns null, the valid null value is used.</returns>
        public object ConvertBack(object value, Type targetType, object parameter,
            CultureInfo culture)
        {
            // One-way use only; any value from the target maps back to 0.
            return System.Convert.ToDouble(0);
        }

        #endregion
    }
}
