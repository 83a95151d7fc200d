using Microsoft.UI.Xaml.Data;
using System;

namespace BridgeTimerControls.Converters
{
    /// <summary>
    /// Trims the white space around a text, both ways, so a two-way bound text box shows and stores it trimmed.
    /// A value that is not a string gives an empty text.
    /// </summary>
    public class TrimConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, string language) => (value as string)?.Trim() ?? string.Empty;

        public object ConvertBack(object value, Type targetType, object parameter, string language) => (value as string)?.Trim() ?? string.Empty;
    }
}
