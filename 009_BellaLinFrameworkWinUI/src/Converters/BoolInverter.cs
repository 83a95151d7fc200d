using Microsoft.UI.Xaml.Data;
using System;

namespace BellaLin.Framework.WinUI.Converters
{
    /// <summary>
    /// The opposite of a bool, both ways, so it also serves two-way bindings. A value that is not a bool gives false.
    /// </summary>
    public class BoolInverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, string language) => !(value is bool b && b);

        public object ConvertBack(object value, Type targetType, object parameter, string language) => !(value is bool b && b);
    }
}
