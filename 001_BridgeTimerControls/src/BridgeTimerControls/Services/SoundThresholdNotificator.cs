using BridgeTimerControls.DomainTypes;
using BridgeTimerControls.Viewmodels;
using Windows.Media.Core;
using Windows.Media.Playback;

namespace BridgeTimerControls.Services;

/// <summary>
/// Plays the sound of a stage from the timer's settings folder: round started, warning, round ended.
/// The silent reminder has no sound.
/// </summary>
public class SoundThresholdNotificator : BridgeTimerViewmodel.IThresholdNotification
{
    readonly string _subFolder;
    readonly MediaPlayer _player = new();

    public SoundThresholdNotificator(string subFolder) => _subFolder = subFolder ?? "";

    static string? SoundFileFor(CountDownTimer.ThresholdReached threshold) => threshold switch
    {
        CountDownTimer.ThresholdReached.RoundStarted => TimerRoot.RoundStartedSoundFile,
        CountDownTimer.ThresholdReached.SecondMinuteWarning => TimerRoot.WarningSoundFile,
        CountDownTimer.ThresholdReached.TimeExpiredSoundAlarm => TimerRoot.RoundEndedSoundFile,
        _ => null
    };

    public void Notify(CountDownTimer.ThresholdReached threshold)
    {
        var file = SoundFileFor(threshold);
        if (file != null)
            Play(file);
    }

    /// <summary>Plays a sound file of the timer's settings folder.</summary>
    public void Play(string file)
    {
        _player.Source = MediaSource.CreateFromUri(new Uri(TimerRoot.LocalAppDataPathForFile(file, _subFolder)));
        _player.Play();
    }
}
