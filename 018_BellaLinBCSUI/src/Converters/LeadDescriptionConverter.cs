/*
 * Turns a Lead into text: the suit description followed directly by the card description. Null and
 * non-Lead values become an empty string.
 */
using System;
using Microsoft.UI.Xaml.Data;
using BellaLin.Bridge.Net5.Domain;
using System.Text;
using BellaLin.Bridge.Net5.EnumDescriptions;

namespace BellaLin.BCS.UI.Converters;

public class LeadDescriptionConverter : IValueConverter
{
    public object  Convert( object value, Type targetType, object parameter, string language )
    {
        if ( value == null )
        {
            return string.Empty;
        }

        if ( ! (value is Lead) )
        {
            return string.Empty;
        }

        var sb   = new StringBuilder();
        var lead = (Lead)value;

        // Suit text comes first and the card text is appended with no separator between them.
        sb.Append(SuitDescriptor.Instance.GetDescription(lead.Suit));
        sb.Append(CardFlagsDescriptor.Instance.GetDescription(lead.Card));

        return sb.ToString();
    }

    public object  ConvertBack( object value, Type targetType, object parameter, string language )
    {
        throw new NotImplementedException();
    }
}
