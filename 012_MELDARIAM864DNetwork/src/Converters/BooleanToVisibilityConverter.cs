/*
 * WPF value converter that maps true to Visible and false to Hidden, and converts back.
 */
using System;
using System.Windows.Data;

using System.Windows;
using System.Windows.Controls;

namespace MELDARIA.M864D.Network.Converters
{
	/// <summary>
	/// bool値を互いに逆の関係を持つVisibility値に変換します
	/// </summary>
	sealed class BooleanToVisibilityConverter : IValueConverter
	{
		public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
		{
			try
			{
				bool isTrue = (bool)value;
				// Hidden rather than Collapsed, so a hidden element keeps its layout space.
				return isTrue ? Visibility.Visible : Visibility.Hidden;
			}
			catch (Exception)
			{
				return System.Windows.DependencyProperty.UnsetValue;
			}
		}

		public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
		{
			try
			{
				// Only Visible maps back to true; Hidden and Collapsed both give false.
				bool isTrue = ((Visibility)value == Visibility.Visible);
				return isTrue;
			}
			catch (Exception)
			{
				// A null or non-Visibility value ends here.
				return System.Windows.DependencyProperty.UnsetValue;
			}
		}
	}
}
