/*
 * Converts a B3I_Direction into its text through the BcsDirectionDescriptor instance held in a
 * field.
 */
using System;
using Microsoft.UI.Xaml.Data;
using BM3Infrastructure.Enums;
using BellaLin.Bridgemate3.Infrastructure.EnumDescriptors;

namespace BellaLin.BCS.UI.Converters;

public class DirectionConverter : IValueConverter
{
    BcsDirectionDescriptor _descriptor = BcsDirectionDescriptor.Instance;

    public object  Convert( object value, Type targetType, object parameter, string language )
    {
        // Any failure shows "?" instead of being thrown. That includes a null or a value of
        // another type breaking the cast, and a lookup that throws.
        try
        {
            return _descriptor.GetDescription( (B3I_Direction)value );
        }
        catch
        {
            return "?";
        }
    }

    public object  ConvertBack( object value, Type targetType, object parameter, string language )
    {
        throw new NotImplementedException();
    }
}
