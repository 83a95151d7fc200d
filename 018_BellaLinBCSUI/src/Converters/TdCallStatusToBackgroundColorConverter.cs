/*
 * Maps a TD call status to a background color. With no call the background is transparent, a
 * pending request is red, an acknowledged call is goldenrod and an attended call is green.
 */
using BM3Infrastructure.Enums;
using Microsoft.UI;
using Microsoft.UI.Xaml.Data;
using System;

namespace BellaLin.BCS.UI.Converters
{
    public class TdCallStatusToBackgroundColorConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, string language)
        {
            // Null and values of other types skip the switch and end up transparent.
            if (value is TDCallStatus)
            {
                var status = (TDCallStatus)value;

                switch (status)
                {
                    case TDCallStatus.None:
                        return Colors.Transparent;
                    case TDCallStatus.Requested:
                        return Colors.Red;
                    case TDCallStatus.Acknowledged:
                        return Colors.Goldenrod;
                    case TDCallStatus.Attended:
                        return Colors.Green;
                    // Unrecognised status values show no background, the same as no call.
                    default:
                        return Colors.Transparent;
                }
            }

            // should never happen, but return transparent if it does
            return Colors.Transparent;
        }

        public object ConvertBack(object value, Type targetType, object parameter, string language)
        {
            throw new NotImplementedException();
        }
    }
}
