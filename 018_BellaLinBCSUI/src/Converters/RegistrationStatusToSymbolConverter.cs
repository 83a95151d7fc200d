/*
 * Reduces registration status to three Symbol values. All three registered states give Accept, and
 * unallocated or rejected registrations give Cancel. The unconfirmed, assumed-allocated
 * submission, any unrecognised status and non-status input all give Help.
 */
using System;
using BellaLin.Bridgemate3.Infrastructure.Interfaces;
using Microsoft.UI.Xaml.Controls;
using Microsoft.UI.Xaml.Data;

namespace BellaLin.BCS.UI.Converters
{
    public class RegistrationStatusToSymbolConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, string language)
        {
            // Null and values of other types fail this test and reach the final Help return.
            if (value is PlayerRegistrationStatus)
            {
                var status = (PlayerRegistrationStatus)value;
                switch (status)
                {
                    // The three registered states are not told apart here; the background and
                    // glyph converters distinguish them.
                    case PlayerRegistrationStatus.PlayerRegisteredLocked:
                        return Symbol.Accept;
                    case PlayerRegistrationStatus.PlayerRegisteredWaitingForAppRestart:
                        return Symbol.Accept;
                    case PlayerRegistrationStatus.PlayerRegisteredWaitingForResendRecord:
                        return Symbol.Accept;
                    case PlayerRegistrationStatus.RegistrationSubmittedNotConfirmedAssumedAllocated:
                        return Symbol.Help;
                    case PlayerRegistrationStatus.RegistrationSubmittedNotConfirmedAssumedUnallocated:
                        return Symbol.Cancel;
                    case PlayerRegistrationStatus.PlayerRegistrationAllocationRejected:
                        return Symbol.Cancel;

                    default:
                        return Symbol.Help;
                }
            }

            // should never happen, but return a generic icon indicating help if it does
            return Symbol.Help;
        }

        public object ConvertBack(object value, Type targetType, object parameter, string language)
        {
            // Only one-way bindings work; a two-way binding would throw here.
            throw new NotImplementedException();
        }
    }
}
