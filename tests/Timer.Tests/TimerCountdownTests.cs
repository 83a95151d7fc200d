using BridgeTimerControls;
using BridgeTimerControls.Converters;
using BridgeTimerControls.DomainTypes;
using BridgeTimerControls.Interfaces;
using BridgeTimerControls.Settings;
using BridgeTimerControls.Viewmodels;
using Windows.UI;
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

    // The timer as 024 builds it, but without its sound notificator (whose media player needs Windows) and on a clock
    // that beats when the test says.
    internal class TestClock : IIntervalCountingTimer
    {
        public event EventHandler<int>? IntervalsElapsed;
        public int IntervalInMilliseconds => 1000;
        public void Start() { }
        public void Stop() { }
        public void Beat(int seconds) => IntervalsElapsed?.Invoke(this, seconds);
    }

    internal static (BridgeTimerViewmodel Timer, TestClock Clock) Build(BridgeTimerSettings settings)
    {
        var clock = new TestClock();
        return (new BridgeTimerViewmodel([], clock, settings), clock);
    }

    [Fact]
    public async Task Display_ShowsDigitsColoursAndMessage_FromPlayIntoChangeTimeAndPastTheLastRound()
    {
        var (timer, clock) = Build(new BridgeTimerSettings { NumberOfRounds = 2, PlayingTimeHours = 1, PlayingTimeMinutes = 1, CustomTextAfterLastRound = "Thanks" });
        var background = new ThresholdToColorConverter
        {
            RoundStartedValue = timer.PlayingTimeBackground, WarningGivenValue = timer.WarningTimeBackground, RoundEndedValue = timer.ChangeTimeBackground
        };
        (string, object, bool) Shown() => (timer.TimeDisplay, background.Convert(timer.CurrentStage, typeof(Color), null!, ""), timer.HideMessage);

        Assert.Equal(("61", timer.PlayingTimeBackground, true), Shown());           // from an hour on: whole minutes
        await timer.StartTimer();
        clock.Beat(61);
        Assert.Equal(("5", "9", "5", "9"), (timer.FirstDigit, timer.SecondDigit, timer.ThirdDigit, timer.FourthDigit));
        clock.Beat(3599 - 119);
        Assert.Equal(("01:59", timer.WarningTimeBackground, true), Shown());
        clock.Beat(119);                                                            // play over: change time
        Assert.Equal(("01:00", timer.ChangeTimeBackground, false), Shown());
        Assert.Equal($"You can change for round 2{Environment.NewLine}Please change for the next round", timer.ChangeMessage);
        clock.Beat(60 + 3660);                                                      // the last round is over
        Assert.Equal(("00:00", timer.ChangeTimeBackground, false), Shown());
        Assert.Equal("Thanks", timer.ChangeMessage);
    }

    [Fact]
    public async Task CustomBreak_GivesItsRoundItsOwnChangeTimeAndText()
    {
        var (timer, clock) = Build(new BridgeTimerSettings { NumberOfRounds = 3, PlayingTimeMinutes = 10, ChangeTime = 1 });
        (timer.CustomBreaks[1].SelectedChangeMinutes, timer.CustomBreaks[1].Description) = (5, "Tea");

        await timer.StartTimer();
        clock.Beat(600);
        Assert.Equal((1, 60), (timer.CurrentRound, timer.RemainingTimeInSeconds));
        clock.Beat(60 + 600);
        Assert.Equal((2, 300), (timer.CurrentRound, timer.RemainingTimeInSeconds));
        Assert.EndsWith($"{Environment.NewLine}Tea", timer.ChangeMessage);
    }

    [Fact]
    public async Task RestoreTimingDefaults_BringsTimingsAndBreaksBack_IntoTheCountdown()
    {
        var settings = new BridgeTimerSettings { NumberOfRounds = 3, PlayingTimeMinutes = 20, CustomBreaks = [new() { RoundNumber = 1, ChangeTime = 9 }] };
        var (timer, _) = Build(settings);

        await timer.RestoreTimingDefaultsCommand.ExecuteAsync();

        var defaults = BridgeTimerSettings.Default();
        Assert.Equal((defaults.NumberOfRounds, defaults.PlayingTimeMinutes * 60), (settings.NumberOfRounds, timer.RemainingTimeInSeconds));
        Assert.Equal(defaults.NumberOfRounds - 1, timer.CustomBreaks.Count);
        Assert.All(settings.CustomBreaks, customBreak => Assert.Null(customBreak.ChangeTime));
    }
}
