/*
 * Converts a ListSortDirection to the text "Ascending" or "Descending" for binding, and back
 * again. Null and unrecognised values map to null in both directions.
 */
using System;
using System.Globalization;
using System.Windows.Data;
using System.ComponentModel;

namespace MELDARIA.WPFHelper
{
	public class SortDirectionConverter : IValueConverter
	{
		public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
		{
			if (value == null)
				return null;

			ListSortDirection direction = (ListSortDirection)value;
			switch (direction)
			{
				case ListSortDirection.Ascending:
					return "Ascending";
				case ListSortDirection.Descending:
					return "Descending";
				default:
					return null;
			}
		}

		public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
		{
			string strValue = (string)value;
			switch (strValue)
			{
				// The literal text "null" is accepted as an explicit marker and, like any
				// unmatched string, yields null.
				case "null":
					return null;
				case "Ascending":
					return ListSortDirection.Ascending;
				case "Descending":
					return ListSortDirection.Descending;
				default:
					return null;
			}
		}
	}
}
