/*
 * Adapts a bool binding source to a value of type T for WinUI bindings. Convert rejects a null or
 * non-bool input, optionally negates it, and passes it to the base class's BoolToValue.
 * ConvertBack casts the target value to T and hands it to ValueToBool.
 */
using Microsoft.UI.Xaml.Data;
using System;

namespace BellaLin.Framework.WinUI.Converters
{
    /// <summary>
    /// Converter to convert bool values to values and vice versa.
    /// </summary>
    /// <typeparam name="T">T is the type of the value.</typeparam>
    public abstract class BoolToValueConverter<T> : BindableBoolValueConverter<T>, IValueConverter
    {
        public virtual object Convert(object value, Type targetType, object parameter, string language)
        {
            if (value == null)
            {
                throw new ArgumentNullException(nameof(value));
            }

            if (!(value is bool))
            {
                throw new ArgumentException("value must be boolean");
            }

            // The parameter is compared case-insensitively, so "Inverted" and "INVERTED" both
            // match. For example, true with "inverted" becomes BoolToValue(false).
            if (parameter != null && parameter is string && (parameter as string).ToLower() == "inverted")
            {
                return BoolToValue((bool)value == true ? false : true);
            }
            else
            {
                return BoolToValue((bool)value);
            }
        }

        public virtual object ConvertBack(object value, Type targetType, object parameter, string language)
        {
            // A value that is not a T makes this cast throw InvalidCastException.
            return ValueToBool((T)value);
        }
    }
}
