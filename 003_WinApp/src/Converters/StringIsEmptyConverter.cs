/*
 * Reports whether a bound value's text form is null or empty, returning a bool.
 */
using System;
using System.Globalization;
using System.Windows.Data;

namespace WinApp.Converters;

public class StringIsEmptyConverter : IValueConverter
{
    public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
    {
        return string.IsNullOrEmpty(System.Convert.ToString(value));
    }

    public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
    {
        // ConvertBack returns null for any input.
        return null;
    }
}
