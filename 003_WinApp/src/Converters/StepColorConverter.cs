/*
 * Picks an application resource for an install step from the step's state. The state is read from
 * the bound value's text form.
 */
using System;
using System.Globalization;
using System.Windows;
using System.Windows.Data;
using WinApp.Common;

namespace WinApp.Converters;

public class StepColorConverter : IValueConverter
{
    public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
    {
        // Enum.TryParse matches enum names case-insensitively and also accepts numeric text. Text
        // that does not parse gets the same resource as NotSet. A null value throws at ToString.
        if (!Enum.TryParse(value.ToString(), true, out InstallStepState installStepState))
            return Application.Current.FindResource(StringTable.StringLookup.Decode(~1902506219 ^ -1902475612));
        switch (installStepState)
        {
            case InstallStepState.NotSet:
                return Application.Current.FindResource(StringTable.StringLookup.Decode(~1902506219 ^ -1902475612));
            case InstallStepState.Error:
            case InstallStepState.Cancel:
                // Error and Cancel share one resource.
                return Application.Current.FindResource($"{StringTable.StringLookup.Decode(1004199500 >> 3 ^ 125555215)}");
        }

        // Every state not handled above gets this resource.
        return Application.Current.FindResource(StringTable.StringLookup.Decode(2128113137 ^ 2128143425));
    }


    public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
    {
        throw new NotImplementedException();
    }
}
