using System;
using Microsoft.UI.Xaml.Data;

namespace BellaLin.BCS.UI.Converters
{
    public partial class ConnectionStatusToLEDStatusConverter : IValueConverter
    {
        /// <summary>
        /// One-way converter; writing back is not supported.
        /// </summary>
        public object ConvertBack(object value, System.Type targetType, object parameter, string language)
        {
            throw new NotSupportedException();
        }
    }
}
