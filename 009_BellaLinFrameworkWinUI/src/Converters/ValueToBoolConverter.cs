using Microsoft.UI.Xaml.Data;
using System;

namespace BellaLin.Framework.WinUI.Converters
{
    /// <summary>
    /// Converter to convert values to bool values and vice versa.
    /// </summary>
    /// <typeparam name="T">T is the type of the value.</typeparam>
    public abstract class ValueToBoolConverter<T> : BindableBoolValueConverter<T>, IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, string language)
        {
            // Inverted is stored on the shared converter instance, so each call sets it
            // from its own parameter before using it.
            Inverted = parameter != null
                       && parameter is string
                       && parameter.ToString().ToUpper() == "INVERTED";

            return ValueToBool((T)value);
        }

        public object ConvertBack(object value, Type targetType, object parameter, string language)
        {
            Inverted = parameter != null
                       && parameter is string
                       && parameter.ToString().ToUpper() == "INVERTED";

            // A non-bool value throws an invalid cast here.
            return BoolToValue((bool)value);
        }
    }
}
