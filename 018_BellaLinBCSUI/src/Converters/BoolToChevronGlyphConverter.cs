/*
 * Returns one of two icon-font glyph strings for a bool: ChevronDown for true and ChevronRight
 * otherwise.
 */
using System;
using Microsoft.UI.Xaml.Data;

namespace BellaLin.BCS.UI.Converters
{
    public class BoolToChevronGlyphConverter : IValueConverter
    {
        private const string ChevronDown  = "\uE70D"; // ▾ 
        private const string ChevronRight = "\uE76C"; // ▶

        public object Convert(object value, Type targetType, object parameter, string language)
        {
            // Null or non-bool input is treated as false, giving ChevronRight.
            var isMatch = value is bool b && b;
            return isMatch ? ChevronDown : ChevronRight;
        }

        public object ConvertBack(object value, System.Type targetType, object parameter, string language)
            => throw new System.NotImplementedException();
    }
}
