using BridgeTimerControls.DomainTypes;
using Microsoft.UI.Xaml.Data;
using System;

namespace BellaLin.BCS.UI.Converters;

/// <summary>
/// Maps a <see cref="CountDownTimer.ThresholdReached"/> stage value to a theme-resolved brush,
/// defaulting to the brush key given as parameter, or BcsGreenBrush if none is given.
/// </summary>
public class TimerStageToBrushConverter : IValueConverter
{
    /// <summary>
    /// The parameter sets the brush for early or unknown stages, so one converter serves controls
    /// with different idle colours.
    /// </summary>
    public object Convert(object value, Type targetType, object parameter, string language)
    {
        string defaultKey = (parameter as string) ?? "BcsGreenBrush";
        // Third minute gives amber; the second minute and expiry both give red.
        string key = value is CountDownTimer.ThresholdReached stage
            ? stage switch
            {
                CountDownTimer.ThresholdReached.ThirdMinuteSilentRemindTD => "BcsAmberBrush",
                CountDownTimer.ThresholdReached.SecondMinuteWarning       => "BcsRedBrush",
                CountDownTimer.ThresholdReached.TimeExpiredSoundAlarm     => "BcsRedBrush",
                _ => defaultKey,
            }
            : defaultKey;

        // A missing or non-brush resource, including a bad parameter key, gives null.
        if (Microsoft.UI.Xaml.Application.Current.Resources.TryGetValue(key, out var v)
            && v is Microsoft.UI.Xaml.Media.Brush b)
            return b;
        return null;
    }

    /// <summary>
    /// One-way only; converting back throws.
    /// </summary>
    public object ConvertBack(object value, Type targetType, object parameter, string language)
    {
        throw new NotImplementedException();
    }
}
