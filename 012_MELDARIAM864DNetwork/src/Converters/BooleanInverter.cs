/*
 * WPF value converter that negates a bool in both directions, so it is its own inverse.
 */
using System;
using System.Windows.Data;

namespace MELDARIA.M864D.Network.Converters
{
	/// <summary>
	/// bool値を反転させます
	/// </summary>
	sealed class BooleanInverter : System.Windows.Data.IValueConverter
	{
		public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
		{
			try
			{
				bool isTrue = (bool)value;
				return !isTrue;
			}
			catch (Exception)
			{
				// A null or non-bool value makes the cast throw, and UnsetValue tells the binding
				// that no value was produced.
				return System.Windows.DependencyProperty.UnsetValue;
			}
		}

		public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
		{
			try
			{
				bool isTrue = (bool)value;
				return !isTrue;
			}
			catch (Exception)
			{
				return System.Windows.DependencyProperty.UnsetValue;
			}
		}
	}
}
