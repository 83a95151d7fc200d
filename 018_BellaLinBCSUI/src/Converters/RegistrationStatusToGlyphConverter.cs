/*
 * Maps a registration status to a one-character icon-font glyph string. Each of the five glyphs is
 * built once as a static string, and Convert returns one of them per status. Unallocated and
 * rejected registrations share the Cancel glyph. The assumed-allocated submission shares the Help
 * glyph with unrecognised values.
 */
using System;
using BellaLin.Bridgemate3.Infrastructure.Interfaces;
using Microsoft.UI.Xaml.Data;

namespace BellaLin.BCS.UI.Converters
{
    public class RegistrationStatusToGlyphConverter : IValueConverter
    {
        /// <summary>
        /// Each field turns one char into a string once per process, so every call returns the same
        /// instance instead of allocating.
        /// </summary>
        private static readonly string Checklist = ((char)0xE9D5).ToString();
        private static readonly string Dialpad = ((char)0xE75F).ToString();
        private static readonly string AllApps = ((char)0xE71D).ToString();
        private static readonly string Help = ((char)0xE897).ToString();
        private static readonly string Cancel = ((char)0xE711).ToString();

        public object Convert(object value, Type targetType, object parameter, string language)
        {
            if (value is PlayerRegistrationStatus)
            {
                var status = (PlayerRegistrationStatus)value;
                
                switch (status)
                {
                    case PlayerRegistrationStatus.PlayerRegisteredLocked:
                        return Checklist;
                    case PlayerRegistrationStatus.PlayerRegisteredWaitingForAppRestart:
                        return Dialpad;
                    case PlayerRegistrationStatus.PlayerRegisteredWaitingForResendRecord:
                        return AllApps;
                    case PlayerRegistrationStatus.RegistrationSubmittedNotConfirmedAssumedAllocated:
                        // An unconfirmed, assumed-allocated submission shares the Help glyph with
                        // the default case, so it looks the same as an unrecognised status.
                        return Help;
                    case PlayerRegistrationStatus.RegistrationSubmittedNotConfirmedAssumedUnallocated:
                        // Unallocated and rejected registrations both show Cancel.
                        return Cancel;
                    case PlayerRegistrationStatus.PlayerRegistrationAllocationRejected:
                        return Cancel;
                    default:
                        return Help;
                }
            }

            // should never happen, but return a generic icon indicating help if it does
            return Help;
        }

        public object ConvertBack(object value, Type targetType, object parameter, string language)
        {
            // Only one-way bindings work; a two-way binding would throw here.
            throw new NotImplementedException();
        }
    }
}
