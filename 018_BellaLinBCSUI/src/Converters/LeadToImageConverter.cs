/*
 * Turns a Lead into the packaged image URI for the ace of the lead's suit, so an image bound to a
 * lead shows that suit's ace. Converting back always yields null.
 */
using Microsoft.UI.Xaml.Data;
using System;
using BellaLin.Bridge.Net5.Domain;
using BellaLin.Bridge.Net5.Interfaces;

namespace BellaLin.BCS.UI.Converters;

public class LeadToImageConverter : IValueConverter
{
    public object Convert(object value, Type targetType, object parameter, string language)
    {

        if (value != null)
        {
            var lead = value as Lead;

            // A no-trump lead has no suit card, so the image source is null and nothing is shown.
            if (lead.Suit == Suit.NOTRUMP)
            {
                return null;
            }

            string prefix;

            switch (lead.Suit)
            {
                case Suit.CLUBS:
                    prefix = "C";
                    break;
                case Suit.DIAMONDS:
                    prefix = "D";
                    break;
                case Suit.HEARTS:
                    prefix = "H";
                    break;
                case Suit.SPADES:
                    prefix = "S";
                    break;
                default:
                    prefix = "";
                    break;
            }

            var fileName = prefix + "A.png";
            return new Uri("ms-appx:///Images/Cards/" + fileName, UriKind.Absolute);
        }

        return null;
    }

    public object ConvertBack(object value, Type targetType, object parameter, string language)
    {
        return null;
    }
}
