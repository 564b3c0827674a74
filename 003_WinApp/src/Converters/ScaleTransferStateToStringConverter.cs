/*
 * Maps a ScaleTransferState to a status string for display. It returns an empty string for
 * anything it does not cover.
 */
using System;
using System.Globalization;
using System.Windows.Data;
using WinApp.Common;

namespace WinApp.Converters
{
    internal class ScaleTransferStateToStringConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // Values that are not a ScaleTransferState, and states other than the two listed, all
            // fall through to string.Empty.
            if (value is ScaleTransferState)
            {
                switch ((ScaleTransferState)value)
                {
                    case ScaleTransferState.IN_PROGRESS:
                        return StringTable.StringLookup.Decode(-1923643599 ^ -1923674453);

                    case ScaleTransferState.COMPLETED:
                        return "传输完成";
                }
            }

            return string.Empty;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }
}
