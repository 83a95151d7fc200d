using BellaLin.Framework.Net5.Interfaces;
using BellaLin.Framework.WinUI.Commands;
using BridgeTimerControls.DomainTypes;

namespace BridgeTimerControls.Viewmodels;

// The commands the display and settings controls bind to.
public partial class BridgeTimerViewmodel
{
    readonly UICommandManager _commandManager = new();
    readonly IErrorHandler _errorHandler = new EmptyAsyncCommandErrorHandler();
    bool _settingsShown;

    AsyncCommand Command(Func<Task> execute, bool needsConfirmation = false) => _commandManager.CreateAsyncCommand(execute, () => true, _errorHandler, needsConfirmation);

    public AsyncCommand SettingsCommand => field ??= Command(async () =>
    {
        if (_settingsShown)
            return;
        _settingsShown = true;
        SettingsRequested?.Invoke(this, new SettingsRequestedEventArgs());
        await Task.CompletedTask;
    });

    public AsyncCommand ConfirmSettingsCommand => field ??= Command(async () =>
    {
        ApplyTimingSettings();
        _settingsShown = false;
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

    public AsyncCommand SkipToNextRoundCommand => field ??= Command(async () => { SkipToNextRound(); await Task.CompletedTask; }, needsConfirmation: true);

    public AsyncCommand IncreasePlaytimeCommand => field ??= Command(async () => { AdjustCurrentTime(60); await Task.CompletedTask; });

    public AsyncCommand DecreasePlaytimeCommand => field ??= Command(async () => { AdjustCurrentTime(-60); await Task.CompletedTask; });

    public AsyncCommand LaunchTimerHostCommand => field ??= Command(async () =>
    {
        if (LaunchTimerHost())
            await ConfirmHostRunningAsync();
    });

    /// <summary>Replaces the sound file named by the parameter with a picked .wav file.</summary>
    public AsyncCommand<string> SelectSoundCommand => field ??= _commandManager.CreateAsyncCommand<string>(async soundFile =>
    {
        var picked = TimerRoot.PickFile == null ? null : await TimerRoot.PickFile([".wav"]);
        if (picked != null)
            File.Copy(picked, TimerRoot.LocalAppDataPathForFile(soundFile, Settings.SettingsSubFolder), true);
        FilePickerClosed?.Invoke(this, EventArgs.Empty);
    }, _ => true, _errorHandler);
}
