/*
 * Turns a bool into a SolidColorBrush. It picks between two pairs of colour strings, depending on
 * which resource dictionary the application has loaded first.
 */
using System;
using System.Globalization;
using System.Windows;
using System.Windows.Data;
using System.Windows.Media;

namespace WinApp.Converters;

public class BoolToColorConverter : IValueConverter
{
    public object Convert(object? value, Type? targetType, object? parameter, CultureInfo? culture)
    {
        string colorString;
        // The palette is chosen by checking whether the first merged dictionary's Source text
        // contains a decoded substring. The application must have at least one merged dictionary
        // with a Source set. The value must be a bool, because the cast throws on null or any
        // other type.
        if (Application.Current.Resources.MergedDictionaries[0].Source.OriginalString
            .Contains($"{StringTable.StringLookup.Decode(-333537708 ^ -333572352)}"))
            colorString = (bool)value! ? $"{StringTable.StringLookup.Decode(-1868159436 ^ -1868124350)}" : $"{StringTable.StringLookup.Decode(unchecked(-1009211444 + 1946523031) ^ 937341959)}";
        else
            colorString = (bool)value! ? $"{StringTable.StringLookup.Decode(-1179345350 << 5 ^ 915623624)}" : $"{StringTable.StringLookup.Decode(-1588357981 ^ -1588388409)}";
        // ColorConverter parses the chosen text into a Color, and a new brush is created on every
        // call.
        return new SolidColorBrush((Color)ColorConverter.ConvertFromString(colorString));
    }

    public object ConvertBack(object? value, Type? targetType, object? parameter, CultureInfo? culture)
    {
        throw new NotImplementedException();
    }
}
