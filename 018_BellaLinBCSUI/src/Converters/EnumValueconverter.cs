/*
 * Generic base for one-way enum-to-text converters. A subclass supplies the descriptor, and
 * Convert looks up the description of the bound value.
 */
using System;
using Microsoft.UI.Xaml.Data;
using BM3Infrastructure.Enums;
using BellaLin.Framework.Net5.SpecialTypes;

namespace BellaLin.BCS.UI.Converters
{
    public abstract class EnumValueConverter<TEnum> : IValueConverter 
        where TEnum : System.Enum
    {
        /// <summary>
        /// Each subclass provides this; it is read on every conversion.
        /// </summary>
        protected abstract EnumDescriptor<TEnum> _descriptor { get; }
        public object Convert(object value, Type targetType, object parameter, string language)
        {
            // A null, a value that is not a TEnum, or a failing lookup all give "?".
            try
            {
                return _descriptor.GetDescription( (TEnum) value );
            }
            catch
            {
                return "?";
            }
        }

        public object ConvertBack(object value, Type targetType, object parameter, string language)
        {
            throw new NotImplementedException();
        }
    }
}
