/*
 * Uses the same status colors as the background converter for text. The difference is that no
 * call, an unrecognised status and non-status input give black rather than transparent.
 */
using BM3Infrastructure.Enums;
using Microsoft.UI;
using Microsoft.UI.Xaml.Data;
using System;

namespace BellaLin.BCS.UI.Converters
{
    public class TdCallStatusToTextForegroundColorConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, string language)
        {
            // Null and values of other types skip the switch and end up black.
            if (value is TDCallStatus)
            {
                var status = (TDCallStatus)value;

                switch (status)
                {
                    case TDCallStatus.None:
                        return Colors.Black;
                    case TDCallStatus.Requested:
                        return Colors.Red;
                    case TDCallStatus.Acknowledged:
                        return Colors.Goldenrod;
                    case TDCallStatus.Attended:
                        return Colors.Green;
                    default:
                        // Unrecognised status values fall back to black text, like no call.
                        return Colors.Black;
                }
            }

            // should never happen, but return black if it does
            return Colors.Black;
        }

        public object ConvertBack(object value, Type targetType, object parameter, string language)
        {
            throw new NotImplementedException();
        }
    }
}
