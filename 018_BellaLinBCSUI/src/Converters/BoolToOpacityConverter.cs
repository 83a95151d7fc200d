/*
 * Maps a bool to an opacity. True gives TrueOpacity, 0.55 by default, and false gives
 * FalseOpacity, 1.0 by default.
 */
using System;
using Microsoft.UI.Xaml.Data;

namespace BellaLin.BCS.UI.Converters
{
    public class BoolToOpacityConverter : IValueConverter
    {
        public double TrueOpacity  { get; set; } = 0.55;
        public double FalseOpacity { get; set; } = 1.0;

        public object Convert(object value, Type targetType, object parameter, string language)
        {
            // Null or non-bool values count as false and get FalseOpacity.
            var b = value is bool bb && bb;
            return b ? TrueOpacity : FalseOpacity;
        }

        public object ConvertBack(object value, Type targetType, object parameter, string language)
            => throw new NotImplementedException();
    }
}
