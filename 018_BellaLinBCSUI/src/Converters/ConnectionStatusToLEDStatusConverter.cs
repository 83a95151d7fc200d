using System;
using BellaLin.BCS.App;
using static BellaLin.BCS.UI.Controls.LED;
using Microsoft.UI.Xaml.Data;

namespace BellaLin.BCS.UI.Converters
{
    public partial class ConnectionStatusToLEDStatusConverter : IValueConverter
    {
        /// <summary>
        /// The app server's connection status as an LED: connecting is busy, success ready, a failure or error red,
        /// not set off. An LED status passes as it is.
        /// </summary>
        public object Convert(object value, System.Type targetType, object parameter, string language)
        {
            return value switch
            {
                LEDStatus status => status,
                CloudSessionCommunicator.ConnectionStatus.Connecting => LEDStatus.Busy,
                CloudSessionCommunicator.ConnectionStatus.Succes => LEDStatus.Ready,
                CloudSessionCommunicator.ConnectionStatus.Failed or CloudSessionCommunicator.ConnectionStatus.Error => LEDStatus.Error,
                _ => LEDStatus.Off,
            };
        }

        /// <summary>
        /// One-way converter; writing back is not supported.
        /// </summary>
        public object ConvertBack(object value, System.Type targetType, object parameter, string language)
        {
            throw new NotSupportedException();
        }
    }
}
