/*
 * Turns a ResultCode into a centred, size-16 Segoe Fluent Icons FontIcon. StartTimeUnknown gets a
 * green glyph, and both no-result codes get the same red glyph.
 */
using System;
using Microsoft.UI.Xaml.Controls;
using Microsoft.UI.Xaml.Data;
using Microsoft.UI.Xaml.Media;
using BM3Infrastructure.Enums;
using Windows.UI;

namespace BellaLin.BCS.UI.Converters;

public class ResultCodeToGlyphConverter : IValueConverter
{
    public object  Convert( object value, Type targetType, object parameter, string language )
    {
        ResultCode code;
        if ( value is ResultCode )
        {
            code = (ResultCode) value;
        }
        else
        {
            // Anything that is not a ResultCode, including null, gives null.
            return null;
        }
        

        // A new FontIcon is built on each call, and a UI element can sit in only one place in the
        // visual tree. Codes not listed get an empty string instead of an icon.
        return code switch
        {
            ResultCode.StartTimeUnknown => CreateStatusIcon("\uE73E", Microsoft.UI.Colors.Green),
            ResultCode.NoResultFound => CreateStatusIcon("\uE711", Microsoft.UI.Colors.Red),
            ResultCode.NoResultFound_StartTimeKnown => CreateStatusIcon("\uE711", Microsoft.UI.Colors.Red),
            _ => string.Empty
        };
    }

    public object  ConvertBack( object value, Type targetType, object parameter, string language )
    {
        throw new NotImplementedException();
    }

    /// <summary>
    /// Builds the icon with a fixed font, size and centring; only the glyph and colour vary.
    /// </summary>
    private FontIcon CreateStatusIcon(string glyph, Color color)
    {
        return new FontIcon()
        {
            FontFamily = new FontFamily("Segoe Fluent Icons"),
            Glyph      = glyph,
            FontSize   = 16,
            Foreground = new SolidColorBrush(color),
            HorizontalAlignment = Microsoft.UI.Xaml.HorizontalAlignment.Center,
            VerticalAlignment   = Microsoft.UI.Xaml.VerticalAlignment.Center
        };
    }
}
