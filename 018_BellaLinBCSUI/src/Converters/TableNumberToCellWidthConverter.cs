using System;
using Microsoft.UI.Xaml.Data;

namespace BellaLin.BCS.UI.Converters
{
    /// <summary>
    /// Converts a table number to a cell width that fits the number of digits used to display it.
    /// </summary>
    public class TableNumberToCellWidthConverter : IValueConverter
    {
        /// <summary>The reference square size: used for 1-digit table numbers.</summary>
        public const double SquareSize = 36;

        /// <summary>
        /// Widths step by 8 per extra digit: 36, 44, 52.
        /// </summary>
        public object Convert(object value, Type targetType, object parameter, string language)
        {
            // Only a boxed int is accepted; null or other numeric types fall back to 1, which
            // gives the one-digit width.
            int tableNumber = value is int number ? number : 1; // Default to 1-digit width if not a valid number
            // Zero and negative numbers also take the square size.
            if (tableNumber <= 9)
            {
                return SquareSize;
            }
            if (tableNumber <= 99)
            {
                return 44.0;
            }
            // Three or more digits share 52, so four-digit numbers may not fit.
            return 52.0;
        }

        public object ConvertBack(object value, Type targetType, object parameter, string language)
        {
            throw new NotImplementedException();
        }
    }
}
