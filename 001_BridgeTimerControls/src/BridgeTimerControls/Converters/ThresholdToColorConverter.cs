using BridgeTimerControls.DomainTypes;
using Microsoft.UI.Xaml.Data;
using System;
using Windows.UI;

namespace BridgeTimerControls.Converters
{
    /// <summary>
    /// The colour of a stage of the countdown: the warning's from the warning on, the change time's once play time
    /// is over, else (before the start too) the playing time's.
    /// </summary>
    public class ThresholdToColorConverter : IValueConverter
    {
        public Color RoundStartedValue { get; set; }

        public Color WarningGivenValue { get; set; }

        public Color RoundEndedValue { get; set; }

        public object Convert(object value, Type targetType, object parameter, string language) => value switch
        {
            CountDownTimer.ThresholdReached.SecondMinuteWarning => WarningGivenValue,
            CountDownTimer.ThresholdReached.TimeExpiredSoundAlarm => RoundEndedValue,
            _ => RoundStartedValue
        };

        public object ConvertBack(object value, Type targetType, object parameter, string language)
        {
            throw new NotImplementedException();
        }
    }
}
