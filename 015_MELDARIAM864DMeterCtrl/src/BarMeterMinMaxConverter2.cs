/*
 * Maps an incoming level onto a 0 to 70 bar range for data binding. Convert clamps the level to
 * the window from -84 to -14, shifts it up by 84 and subtracts the result from Max + Min, so a
 * louder level gives a smaller output. ConvertBack ignores its input.
 */
using System;
using System.Globalization;
using System.Windows.Data;
using System.Windows;

namespace MELDARIA.M864D.MeterCtrl
{
    [ValueConversion( typeof( double ), typeof( double ) )]
    public class BarMeterMinMaxConverter2 : IValueConverter
    {
        public BarMeterMinMaxConverter2()
        {
        }

        public double Max { get { return 70; } }
        public double Min { get { return 0; } }

        #region IValueConverter メンバ
        /// <summary>
        /// IValueConverter 実装
        /// </summary>
        /// <param name="value">バインディングのターゲットによって作成された値</param>
        /// <param name="targetType">バインディングターゲットのプロパティタイプ</param>
        /// <param name="parameter">使用するコンバータのパラメータ</param>
        /// <param name="culture">コンバータのカルチャ</param>
        /// <returns>メソッドが null を返す場合は、有効な null 値が使用されます。</returns>
        public object Convert(object value, Type targetType, object parameter,
            CultureInfo culture)
        {
            const int SREG = -14;
            const int EREG = -84;
            const int ADJ = -EREG;
            // System.Convert.ToInt16 throws OverflowException for values outside the short range,
            // before any clamping happens.
            short Level = System.Convert.ToInt16(value);

            if (Level < EREG)
            {
                Level = EREG;
            }
            if (Level > SREG)
            {
                Level = SREG;
            }

            // Shifts the clamped level into 0..70. Traced: -14 becomes 70 and returns 0; -84
            // becomes 0 and returns 70; -50 becomes 34 and returns 36.
            Level += ADJ;

            return (Max + Min) - System.Convert.ToDouble(Level);
        }

        /// <summary>
        /// IValueConverter 実装
        /// </summary>
        /// <param name="value">バインディングターゲットによって生成された値</param>
        /// <param name="targetType">変換先の型</param>
        /// <param name="parameter">使用するコンバータのパラメータ</param>
        /// <param name="culture">コンバータのカルチャ</param>
        /// <returns>メソッドが null を返す場合は、有効な null 値が使用されます。</returns>
        public object ConvertBack(object value, Type targetType, object parameter,
            CultureInfo culture)
        {

            // Binding back from the target always yields 0.0, whatever value comes in.
            return System.Convert.ToDouble( 0 );
        }
        #endregion
    }
}
