using BridgeTimerControls;
using BridgeTimerControls.DomainTypes;
using Xunit;
using Stage = BridgeTimerControls.DomainTypes.CountDownTimer.ThresholdReached;

namespace Timer.Tests;

public class TimerCountdownTests
{
    [Fact]
    public void DefaultSettingsFile_DrivesCountdownThroughRoundsAndChangeTimes_ToTheEnd()
    {
        var folder = Directory.CreateTempSubdirectory().FullName;
        TimerRoot.SettingsFilename = Path.Combine(folder, "BridgeTimerSettings.settings");
        var settings = TimerRoot.GetAppSettings(folder, "sub", "TAG");
        Assert.True(File.Exists(Path.Combine(folder, "sub", "BridgeTimerSettingsTAG.settings")));
        Assert.Equal("sub", TimerRoot.GetAppSettings(folder, "sub", "TAG").SettingsSubFolder);

        var timer = new CountDownTimer(2, settings.PlayingTimeMinutes * 60, settings.WarningTime * 60, settings.ChangeTime * 60);
        var stages = new List<Stage>();
        timer.ThresholdPassed += (_, stage) => stages.Add(stage);
        timer.Start();
        timer.Tick(settings.PlayingTimeMinutes * 60 - settings.WarningTime * 60 - 30); // a minute before the warning
        timer.Tick(60);                                                              // past the warning
        timer.Tick(90);                                                              // play over: change time
        Assert.Equal([Stage.RoundStarted, Stage.ThirdMinuteSilentRemindTD, Stage.SecondMinuteWarning, Stage.TimeExpiredSoundAlarm], stages);
        Assert.True(timer.IsInChangeTime);

        timer.Pause();
        timer.Tick(1000);
        Assert.Equal((1, CountDownTimer.State.Paused), (timer.CurrentRound, timer.RunningState));
        timer.Start();
        timer.Tick(settings.ChangeTime * 60 + 10);                                   // round 2 has started
        Assert.Equal((2, false, settings.PlayingTimeMinutes * 60 - 10.0), (timer.CurrentRound, timer.IsInChangeTime, timer.RemainingSeconds));
        timer.Tick(settings.PlayingTimeMinutes * 60);                                // the last round ends without change time
        Assert.Equal((CountDownTimer.State.Done, 0.0), (timer.RunningState, timer.RemainingSeconds));
    }

    [Fact]
    public void SetIntoTheChangeTimeOfTheLastRound_EndsWhenTheChangeTimeRunsOut()
    {
        var timer = new CountDownTimer(2, 15 * 60, 2 * 60, 60);
        timer.Set(2, 30, inChangeTime: true, paused: false);

        timer.Tick(31);

        Assert.Equal((2, CountDownTimer.State.Done), (timer.CurrentRound, timer.RunningState));
    }
}
