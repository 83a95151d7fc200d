/*
 * Shows a declarer direction as its compact description, using the shared
 * CompactPairOrPlayerDescriptor. Null and values that are not a PairOrPlayerDirection become an
 * empty string.
 */
using System;
using Microsoft.UI.Xaml.Data;
using BellaLin.Bridge.Net5.Interfaces;
using BellaLin.Bridge.Net5.EnumDescriptions;
using BellaLin.BCS.Net.Application.Common.TableDomainData;
using BellaLin.Bridge.Net5.Domain;

namespace BellaLin.BCS.UI.Converters;

public class DeclarerConverter : IValueConverter
{

    public object  Convert( object value, Type targetType, object parameter, string language )
    {
        // Null is checked on its own, although the type test below would also reject it.
        if ( value == null )
        {
            return string.Empty;
        }

        if ( ! ( value is PairOrPlayerDirection ) )
        {
            return string.Empty;
        }

        var direction = (PairOrPlayerDirection)value;

        return CompactPairOrPlayerDescriptor.Instance().GetDescription(direction);
    }

    public object  ConvertBack( object value, Type targetType, object parameter, string language )
    {
        throw new NotImplementedException();
    }
}
