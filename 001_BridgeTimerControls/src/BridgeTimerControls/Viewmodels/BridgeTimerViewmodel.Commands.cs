using BellaLin.Framework.Net5.Interfaces;
using BellaLin.Framework.WinUI.Commands;
using BridgeTimerControls.DomainTypes;
using BridgeTimerControls.Services;
using BridgeTimerControls.Settings;
using Texts = BridgeTimerControls.Resources.Resources;

namespace BridgeTimerControls.Viewmodels;

// The commands the display and settings controls bind to.
public partial class BridgeTimerViewmodel
{
    readonly UICommandManager _commandManager = new();
    readonly IErrorHandler _errorHandler = new EmptyAsyncCommandErrorHandler();
    bool _settingsShown;

    AsyncCommand Command(Func<Task> execute, bool needsConfirmation = false, string description = "")
        => _commandManager.CreateAsyncCommand(execute, () => true, _errorHandler, needsConfirmation, "", description);

    /// <summary>The settings are open: from their request until they are confirmed or closed.</summary>
    public bool SettingsShown { get => _settingsShown; private set { _settingsShown = value; OnPropertyChanged(); } }

    public AsyncCommand SettingsCommand => field ??= Command(async () =>
    {
        if (_settingsShown)
            return;
        SettingsShown = true;
        SettingsRequested?.Invoke(this, new SettingsRequestedEventArgs());
        await Task.CompletedTask;
    });

    public AsyncCommand ConfirmSettingsCommand => field ??= Command(async () =>
    {
        ApplyTimingSettings();
        SettingsShown = false;
        SettingsConfirmed?.Invoke(this, EventArgs.Empty);
        await Task.CompletedTask;
    });

    public AsyncCommand StartOrPauseCommand => field ??= Command(() => RunningState == CountDownTimer.State.Running ? PauseTimer() : StartTimer());

    /// <summary>Stops a timer in use; a stopped timer closes its window.</summary>
    public AsyncCommand StopOrCloseCommand => field ??= Command(async () =>
    {
        if (RunningState is CountDownTimer.State.LidClosed or CountDownTimer.State.Ready)
            CloseRequested?.Invoke(this, EventArgs.Empty);
        else
            await StopTimer();
    });

    public AsyncCommand SkipToNextRoundCommand => field ??= Command(async () => { SkipToNextRound(); await Task.CompletedTask; }, true, Texts.Caption_SkipToNextRound);

    public AsyncCommand IncreasePlaytimeCommand => field ??= Command(async () => { AdjustCurrentTime(60); await Task.CompletedTask; });

    public AsyncCommand DecreasePlaytimeCommand => field ??= Command(async () => { AdjustCurrentTime(-60); await Task.CompletedTask; });

    public AsyncCommand LaunchTimerHostCommand => field ??= Command(StartTimerHostAsync);

    public AsyncCommand StopTimerHostCommand => field ??= Command(StopTimerHostAsync, true, Texts.Caption_StopTimerHost);

    /// <summary>A restarted host serves what the settings hold now (port, web page).</summary>
    public AsyncCommand RestartTimerHostCommand => field ??= Command(async () =>
    {
        await StopTimerHostAsync();
        await StartTimerHostAsync();
    }, true, Texts.Caption_RestartTimerHost);

    public AsyncCommand ToggleSoundCommand => field ??= Command(async () =>
    {
        Settings.IsMuted = !Settings.IsMuted;
        OnPropertyChanged(null);
        ProduceTheme();
        await Task.CompletedTask;
    });

    /// <summary>Plays the sound file named by the parameter.</summary>
    public AsyncCommand<string> PlaySoundCommand => field ??= _commandManager.CreateAsyncCommand<string>(async soundFile =>
    {
        _notifications.OfType<SoundThresholdNotificator>().ToList().ForEach(sound => sound.Play(soundFile));
        await Task.CompletedTask;
    }, _ => true, _errorHandler);

    /// <summary>Each group of the settings back to the defaults: the timings (applied, with the breaks), texts, colours, sounds.</summary>
    public AsyncCommand RestoreTimingDefaultsCommand => field ??= Command(async () =>
    {
        var defaults = BridgeTimerSettings.Default();
        (SelectedHours, SelectedMinutes, SelectedWarningMinutes, SelectedChangeMinutes, SelectedNumberOfRounds) =
            (defaults.PlayingTimeHours, defaults.PlayingTimeMinutes, defaults.WarningTime, defaults.ChangeTime, defaults.NumberOfRounds);
        Settings.CustomBreaks = defaults.CustomBreaks;
        ApplyTimingSettings();
        await Task.CompletedTask;
    });

    public AsyncCommand RestoreTextDefaultsCommand => field ??= Command(async () =>
    {
        var defaults = BridgeTimerSettings.Default();
        (Title, CustomChangeTextForRound, CustomChangeText, CustomTextAfterLastRound) =
            (defaults.Title, defaults.CustomChangeTextForRound, defaults.CustomChangeText, defaults.CustomTextAfterLastRound);
        await Task.CompletedTask;
    });

    public AsyncCommand RestoreColorDefaultsCommand => field ??= Command(async () =>
    {
        var defaults = BridgeTimerSettings.Default();
        (PlayingTimeForeground, PlayingTimeBackground, WarningTimeForeground, WarningTimeBackground, ChangeTimeForeground, ChangeTimeBackground) =
            (defaults.PlayingTimeForeground, defaults.PlayingTimeBackground, defaults.WarningTimeForeground, defaults.WarningTimeBackground, defaults.ChangeTimeForeground, defaults.ChangeTimeBackground);
        await Task.CompletedTask;
    });

    /// <summary>The default sound files back in the timer's folder, and the sounds on.</summary>
    public AsyncCommand RestoreSoundDefaultsCommand => field ??= Command(async () =>
    {
        TimerRoot.CopyDefaultSoundFiles(true, Settings.SettingsSubFolder);
        Settings.IsMuted = BridgeTimerSettings.Default().IsMuted;
        OnPropertyChanged(null);
        ProduceAssets();
        await Task.CompletedTask;
    });

    /// <summary>Replaces the sound file named by the parameter with a picked .wav file.</summary>
    public AsyncCommand<string> SelectSoundCommand => field ??= _commandManager.CreateAsyncCommand<string>(async soundFile =>
    {
        var picked = TimerRoot.PickFile == null ? null : await TimerRoot.PickFile([".wav"]);
        if (picked != null)
        {
            File.Copy(picked, TimerRoot.LocalAppDataPathForFile(soundFile, Settings.SettingsSubFolder), true);
            ProduceAssets();
        }
        FilePickerClosed?.Invoke(this, EventArgs.Empty);
    }, _ => true, _errorHandler);
}
