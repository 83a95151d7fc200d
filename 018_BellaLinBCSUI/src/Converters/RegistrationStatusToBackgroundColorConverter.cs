/*
 * Maps a player's registration status to a background color. Locked, waiting-for-restart and
 * waiting-for-resend registrations get three green shades, an unconfirmed submission assumed
 * allocated gets goldenrod, and unallocated or rejected registrations both get red. The same
 * status enum drives the glyph and symbol converters, so the colors pair with their icons.
 */
using System;
using BellaLin.Bridgemate3.Infrastructure.Interfaces;
using Microsoft.UI;
using Microsoft.UI.Xaml.Controls;
using Microsoft.UI.Xaml.Data;

namespace BellaLin.BCS.UI.Converters
{
    public class RegistrationStatusToBackgroundColorConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, string language)
        {
            // The type test also rejects null, so a null binding value falls through to the final
            // return.
            if (value is PlayerRegistrationStatus)
            {
                var status = (PlayerRegistrationStatus)value;

                switch (status)
                {
                    case PlayerRegistrationStatus.PlayerRegisteredLocked:
                        return Colors.LightGreen;
                    case PlayerRegistrationStatus.PlayerRegisteredWaitingForAppRestart:
                        return Colors.LightSeaGreen;
                    case PlayerRegistrationStatus.PlayerRegisteredWaitingForResendRecord:
                        return Colors.GreenYellow;
                    case PlayerRegistrationStatus.RegistrationSubmittedNotConfirmedAssumedAllocated:
                        return Colors.Goldenrod;
                    case PlayerRegistrationStatus.RegistrationSubmittedNotConfirmedAssumedUnallocated:
                        // Unallocated and rejected registrations share red, so color alone cannot
                        // tell them apart.
                        return Colors.Red;
                    case PlayerRegistrationStatus.PlayerRegistrationAllocationRejected:
                        return Colors.Red;
                    // Any status not named above gets neutral light gray.
                    default:
                        return Colors.LightGray;
                }
            }

            // should never happen, but return a generic icon indicating help if it does
            return Symbol.Help;
        }

        public object ConvertBack(object value, Type targetType, object parameter, string language)
        {
            // Only one-way bindings work; a two-way binding would throw here when the target
            // changes.
            throw new NotImplementedException();
        }
    }
}
