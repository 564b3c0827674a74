using System;
using System.Globalization;
using System.Windows;
using System.Windows.Data;

namespace WinApp.Converters;

/// <summary>
/// Whether a bound value (an enum member or a bool) equals the name given as ConverterParameter,
/// as a bool or, for Visibility, Visible or Collapsed. Back, a checked radio button sets the
/// value to that name; an unchecked one leaves it.
/// </summary>
public class ValueEqualsConverter : IValueConverter
{
    public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
    {
        var equal = string.Equals(value?.ToString(), parameter?.ToString(), StringComparison.OrdinalIgnoreCase);
        return targetType == typeof(Visibility) ? (equal ? Visibility.Visible : Visibility.Collapsed) : equal;
    }

    public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
    {
        if (value is not true)
            return Binding.DoNothing;
        return targetType.IsEnum ? Enum.Parse(targetType, parameter.ToString()) : System.Convert.ChangeType(parameter, targetType, CultureInfo.InvariantCulture);
    }
}
