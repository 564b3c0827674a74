/*
 * Chooses an application resource for a weight reading from its WeightStatus. The status is parsed
 * from the bound value's text.
 */
using System;
using System.Globalization;
using System.Windows;
using System.Windows.Data;
using NORVANOR.Common.Enums;

namespace WinApp.Converters;

public class WeightToColorConverter : IValueConverter
{
    public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
    {
        // Parsing ignores case and accepts numeric text. A null value throws at ToString before
        // any parsing.
        if (Enum.TryParse(value.ToString(), true, out WeightStatus weightStatus))
            switch (weightStatus)
            {
                case WeightStatus.Unstable:
                    return Application.Current.FindResource(StringTable.StringLookup.Decode(1670786522 << 5 ^ 1925549304));
                case WeightStatus.Stable:
                    return Application.Current.FindResource(StringTable.StringLookup.Decode(unchecked(894535461 + -1671090010) ^ -776585681));
                case WeightStatus.Under:
                case WeightStatus.Overflow:
                case WeightStatus.Error:
                    // Under, Overflow and Error all map to the same resource.
                    return Application.Current.FindResource(StringTable.StringLookup.Decode(1004199500 >> 3 ^ 125555255));
                default:
                    // Any parsed status not listed above, including values outside the named
                    // members, lands here.
                    return Application.Current.FindResource(StringTable.StringLookup.Decode(1163459416 << 5 ^ -1423973634));
            }

        // Text that is not a WeightStatus gets its own resource, separate from the default case
        // above.
        return Application.Current.FindResource(StringTable.StringLookup.Decode(unchecked(1234678422 - -1104065990) ^ -1956191838));
    }

    public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
    {
        throw new NotImplementedException();
    }
}
