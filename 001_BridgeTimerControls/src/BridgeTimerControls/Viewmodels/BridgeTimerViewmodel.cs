using System.ComponentModel;
using System.Diagnostics;
using System.Globalization;
using System.Net;
using System.Net.NetworkInformation;
using System.Net.Sockets;
using System.Runtime.CompilerServices;
using System.Text.Json;
using BellaLin.InterProcessCommunicationLibrary;
using BridgeTimerControls.DomainTypes;
using BridgeTimerControls.Interfaces;
using BridgeTimerControls.Settings;
using Microsoft.UI.Dispatching;
using Windows.UI;
using Texts = BridgeTimerControls.Resources.Resources;

namespace BridgeTimerControls.Viewmodels;

/// <summary>
/// One round timer: the countdown of its rounds, its settings and its remote control through a
/// timer host (as the host's feeding timer, or as a client following it).
/// </summary>
public partial class BridgeTimerViewmodel : INotifyPropertyChanged
{
    /// <summary>Told of every stage the countdown reaches (sounds, for instance).</summary>
    public interface IThresholdNotification
    {
        void Notify(CountDownTimer.ThresholdReached threshold);
    }

    public class SettingsRequestedEventArgs : EventArgs { }

    /// <summary>The folder of the timer host program.</summary>
    public static string TimeHostExeFolder { get; set; } = "";

    const string TimeHostExeName = "NamedPipesManager.exe";
    const string SettingsPayloadPrefix = "HandleNewSettings";
    const string ThemePayloadPrefix = "WebTheme";
    const string AssetsPayloadPrefix = "WebAssets";
    const int ControlPanelHideSeconds = 5;

    readonly List<IThresholdNotification> _notifications;
    readonly IIntervalCountingTimer _intervalTimer;
    readonly CountDownTimer _timer;
    readonly DispatcherQueue? _dispatcherQueue = DispatcherQueue.GetForCurrentThread();
    int _selectedHours, _selectedMinutes, _selectedWarningMinutes, _selectedChangeMinutes, _selectedNumberOfRounds;
    int _storedTicks, _lastAppliedTicks = -1;
    bool _isHostConfirmedRunning, _isPolling, _clientConnected;
    double _secondsSinceInput;

    public BridgeTimerViewmodel(IEnumerable<IThresholdNotification> notifications, IIntervalCountingTimer intervalTimer, BridgeTimerSettings settings)
    {
        _notifications = notifications.ToList();
        _intervalTimer = intervalTimer;
        Settings = settings;
        (_selectedHours, _selectedMinutes, _selectedWarningMinutes, _selectedChangeMinutes, _selectedNumberOfRounds) =
            (settings.PlayingTimeHours, settings.PlayingTimeMinutes, settings.WarningTime, settings.ChangeTime, settings.NumberOfRounds);
        _timer = new CountDownTimer(settings.NumberOfRounds, TotalPlayingTimeInMinutes * 60, settings.WarningTime * 60, settings.ChangeTime * 60)
        {
            CustomChangeSeconds = round => BreakOf(round)?.ChangeTime * 60
        };
        CustomBreaks = MakeCustomBreaks();
        _timer.ThresholdPassed += (s, threshold) =>
        {
            if (!Settings.IsMuted)
                _notifications.ForEach(n => n.Notify(threshold));
        };
        _timer.StateChanged += (s, states) => RunningStateChanged?.Invoke(this, states);
        _intervalTimer.IntervalsElapsed += (s, count) =>
        {
            if (_dispatcherQueue == null || !_dispatcherQueue.TryEnqueue(() => OnIntervals(count)))
                OnIntervals(count);
        };
        _intervalTimer.Start();
    }

    public event PropertyChangedEventHandler? PropertyChanged;
    public event EventHandler<SettingsRequestedEventArgs>? SettingsRequested;
    public event EventHandler? SettingsConfirmed;
    public event EventHandler? FilePickerClosed;
    public event EventHandler? CloseRequested;
    public event EventHandler? RoundSkipped;
    public event EventHandler<int>? TimerAdjusted;
    public event EventHandler<bool>? HideControlPanelRequested;
    public event EventHandler<bool>? ShowTopBarRequested;
    public event EventHandler<bool>? FullScreenRequested;
    public event EventHandler<(CountDownTimer.State Current, CountDownTimer.State Previous)>? RunningStateChanged;

    public BridgeTimerSettings Settings { get; }

    public PersistentTcpQueueClient? PollingClient { get; set; }

    #region Countdown
    public CountDownTimer.State RunningState => _timer.RunningState;
    public int CurrentRound => _timer.CurrentRound;
    public int RemainingTimeInSeconds => (int)Math.Ceiling(_timer.RemainingSeconds);
    public bool IsInChangeTime => _timer.IsInChangeTime;
    public CountDownTimer.ThresholdReached CurrentStage => _timer.Stage;
    public int TotalPlayingTimeInMinutes => Settings.PlayingTimeHours * 60 + Settings.PlayingTimeMinutes;

    /// <summary>Settings are edited while the timer stands stopped.</summary>
    public bool CanEditSettings => RunningState is CountDownTimer.State.LidClosed or CountDownTimer.State.Ready;

    /// <summary>From an hour left the display shows the whole minutes only.</summary>
    public bool AreSecondsHidden => RemainingTimeInSeconds >= 3600;

    /// <summary>The remaining time digit by digit: the minutes' tens (and hundreds), the minutes' units, the seconds' tens and units.</summary>
    public string FirstDigit => $"{RemainingTimeInSeconds / 600}";
    public string SecondDigit => $"{RemainingTimeInSeconds / 60 % 10}";
    public string ThirdDigit => $"{RemainingTimeInSeconds % 60 / 10}";
    public string FourthDigit => $"{RemainingTimeInSeconds % 10}";
    public string TimeDisplay => AreSecondsHidden ? $"{FirstDigit}{SecondDigit}" : $"{FirstDigit}{SecondDigit}:{ThirdDigit}{FourthDigit}";

    /// <summary>The part of the round's playing time that has passed, in percent (the progress bar's range); its change time and the end count as all.</summary>
    public double RoundElapsedFraction => IsInChangeTime || RunningState == CountDownTimer.State.Done ? 100
        : 100 * (1 - _timer.RemainingSeconds / (TotalPlayingTimeInMinutes * 60));

    public string RoundDescription => $"{Texts.Label_RoundNr} {CurrentRound}";
    public string RoundProgressDescription => $"{RoundDescription} / {Settings.NumberOfRounds}";

    /// <summary>The message shows in change time and after the last round.</summary>
    public bool HideMessage => !IsInChangeTime && RunningState != CountDownTimer.State.Done;

    /// <summary>After the last round its text; in change time the text with the next round, then the round's own text or the general one.</summary>
    public string ChangeMessage => RunningState == CountDownTimer.State.Done ? CustomTextAfterLastRound
        : string.Format(CustomChangeTextForRound, CurrentRound + 1) + Environment.NewLine
          + (BreakOf(CurrentRound)?.Description is { Length: > 0 } description ? description : CustomChangeText);

    /// <summary>The stage's logo, as the programs write it in the timer's folder; the base logo where there is none.</summary>
    public string LogoPath => StageLogo(CurrentStage switch
    {
        CountDownTimer.ThresholdReached.SecondMinuteWarning => TimerRoot.WarningLogoFile,
        CountDownTimer.ThresholdReached.TimeExpiredSoundAlarm => TimerRoot.RoundEndedLogoFile,
        _ => TimerRoot.RoundStartedLogoFile
    });

    string StageLogo(string logoFile)
    {
        var logo = TimerRoot.LocalAppDataPathForFile(logoFile, Settings.SettingsSubFolder);
        return File.Exists(logo) ? logo : TimerRoot.LocalAppDataPathForFile(TimerRoot.BaseLogoFile, Settings.SettingsSubFolder);
    }

    /// <summary>The control panel's buttons (Segoe MDL2 glyphs): each shows what a click does.</summary>
    public string StartOrPauseGlyph => RunningState == CountDownTimer.State.Running ? "\uE769" : "\uE768";
    public string StartOrPauseCaption => RunningState == CountDownTimer.State.Running ? Texts.Caption_Pause : Texts.Caption_Start;
    public string StopOrCloseGlyph => CanEditSettings ? "\uE8BB" : "\uE71A";
    public string StopOrCloseCaption => CanEditSettings ? Texts.Caption_Close : Texts.Caption_Stop;
    public string SoundGlyph => Settings.IsMuted ? "\uE767" : "\uE74F";
    public string SoundCaption => Settings.IsMuted ? Texts.Caption_SoundOn : Texts.Caption_SoundOff;

    public (int RoundId, int RemainingTime, bool IsInChangeTime) GetCurrentRoundSnapshot()
        => (CurrentRound, RemainingTimeInSeconds, IsInChangeTime);

    public Task StartTimer() => Run(_timer.Start);

    public Task PauseTimer() => Run(_timer.Pause);

    public Task StopTimer() => Run(_timer.Stop);

    public Task SetExternalPlayTime(int round, int seconds, bool isPaused) => Run(() => _timer.Set(round, seconds, false, isPaused));

    public Task SetExternalChangeTime(int round, int seconds, bool isPaused) => Run(() => _timer.Set(round, seconds, true, isPaused));

    public void AdjustCurrentTime(double seconds)
    {
        Run(() => _timer.Adjust(seconds));
        TimerAdjusted?.Invoke(this, (int)Math.Round(seconds));
    }

    public void SkipToNextRound()
    {
        Run(_timer.SkipToNextRound);
        RoundSkipped?.Invoke(this, EventArgs.Empty);
    }

    /// <summary>Takes the edited timings into the settings and the countdown; the breaks follow the number of rounds.</summary>
    public void ApplyTimingSettings()
    {
        (Settings.PlayingTimeHours, Settings.PlayingTimeMinutes, Settings.WarningTime, Settings.ChangeTime, Settings.NumberOfRounds) =
            (SelectedHours, SelectedMinutes, SelectedWarningMinutes, SelectedChangeMinutes, SelectedNumberOfRounds);
        _timer.Configure(Settings.NumberOfRounds, TotalPlayingTimeInMinutes * 60, Settings.WarningTime * 60, Settings.ChangeTime * 60);
        CustomBreaks = MakeCustomBreaks();
        OnPropertyChanged(null);
        ProduceSettings();
    }

    /// <summary>A change of the countdown from here: the display is refreshed and a timer host is fed.</summary>
    Task Run(Action change)
    {
        change();
        OnPropertyChanged(null);
        return ProduceState();
    }

    void OnIntervals(int count)
    {
        int round = CurrentRound;
        bool inChangeTime = IsInChangeTime;
        _timer.Tick(count * _intervalTimer.IntervalInMilliseconds / 1000.0);
        OnPropertyChanged(null);
        if (round != CurrentRound || inChangeTime != IsInChangeTime)
            ProduceState();
        if (RunningState == CountDownTimer.State.Running && _secondsSinceInput < ControlPanelHideSeconds
            && (_secondsSinceInput += count * _intervalTimer.IntervalInMilliseconds / 1000.0) >= ControlPanelHideSeconds)
            HideControlPanelRequested?.Invoke(this, true);
        if (Settings.SelectedRemoteControlMode == BridgeTimerSettings.RemoteControlMode.Client)
            PollHostAsync();
    }
    #endregion

    #region Settings
    public string Title { get => Settings.Title; set { Settings.Title = value; OnPropertyChanged(); ProduceSettings(); } }
    public string HeaderTitle => Title;
    public string CustomChangeTextForRound { get => Settings.CustomChangeTextForRound; set { Settings.CustomChangeTextForRound = value; OnPropertyChanged(); } }
    public string CustomChangeText { get => Settings.CustomChangeText; set { Settings.CustomChangeText = value; OnPropertyChanged(); } }
    public string CustomTextAfterLastRound { get => Settings.CustomTextAfterLastRound; set { Settings.CustomTextAfterLastRound = value; OnPropertyChanged(); } }
    public Color PlayingTimeForeground { get => Settings.PlayingTimeForeground; set { Settings.PlayingTimeForeground = value; OnPropertyChanged(); } }
    public Color PlayingTimeBackground { get => Settings.PlayingTimeBackground; set { Settings.PlayingTimeBackground = value; OnPropertyChanged(); } }
    public Color WarningTimeForeground { get => Settings.WarningTimeForeground; set { Settings.WarningTimeForeground = value; OnPropertyChanged(); } }
    public Color WarningTimeBackground { get => Settings.WarningTimeBackground; set { Settings.WarningTimeBackground = value; OnPropertyChanged(); } }
    public Color ChangeTimeForeground { get => Settings.ChangeTimeForeground; set { Settings.ChangeTimeForeground = value; OnPropertyChanged(); } }
    public Color ChangeTimeBackground { get => Settings.ChangeTimeBackground; set { Settings.ChangeTimeBackground = value; OnPropertyChanged(); } }

    /// <summary>The choices of the timings (0 rounds: play goes on without end).</summary>
    public List<int> Hours { get; } = [.. Enumerable.Range(0, 4)];
    public List<int> Minutes { get; } = [.. Enumerable.Range(0, 60)];
    public List<int> WarningMinutes { get; } = [.. Enumerable.Range(0, TimerRoot.MaxWarningMinutes + 1)];
    public List<int> ChangeMinutes { get; } = [.. Enumerable.Range(0, TimerRoot.MaxWChangeMinutes + 1)];
    public List<int> NumbersOfRounds { get; } = [.. Enumerable.Range(0, TimerRoot.MaxRounds + 1)];

    /// <summary>The breaks after each round but the last, on the settings' entries.</summary>
    public List<CustomBreakViewmodel> CustomBreaks { get; private set; }

    public int SelectedHours { get => _selectedHours; set { _selectedHours = value; OnPropertyChanged(); } }
    public int SelectedMinutes { get => _selectedMinutes; set { _selectedMinutes = value; OnPropertyChanged(); } }
    public int SelectedWarningMinutes { get => _selectedWarningMinutes; set { _selectedWarningMinutes = value; OnPropertyChanged(); } }
    public int SelectedChangeMinutes { get => _selectedChangeMinutes; set { _selectedChangeMinutes = value; OnPropertyChanged(); } }
    public int SelectedNumberOfRounds { get => _selectedNumberOfRounds; set { _selectedNumberOfRounds = value; OnPropertyChanged(); } }
    public bool StartMaximized { get => Settings.StartMaximized; set { Settings.StartMaximized = value; OnPropertyChanged(); } }
    public bool StartTimeHostAutomatically { get => Settings.StartTimeHostAutomatically; set { Settings.StartTimeHostAutomatically = value; OnPropertyChanged(); } }
    public string TimeHostName { get => Settings.TimeHostName; set { Settings.TimeHostName = value; OnPropertyChanged(); } }
    public int TimeHostPortNumber { get => Settings.TimeHostPortNumber; set { Settings.TimeHostPortNumber = value; OnPropertyChanged(null); } }
    public bool ServeTimerWebPage { get => Settings.ServeTimerWebPage; set { Settings.ServeTimerWebPage = value; OnPropertyChanged(null); } }

    public BridgeTimerSettings.RemoteControlMode SelectedRemoteControlMode
    {
        get => Settings.SelectedRemoteControlMode;
        set { Settings.SelectedRemoteControlMode = value; OnPropertyChanged(null); }
    }

    /// <summary>The radio buttons of the remote-control mode: the one checked selects its mode.</summary>
    public bool NoRemoteControlSelected { get => SelectedRemoteControlMode == BridgeTimerSettings.RemoteControlMode.None; set { if (value) SelectedRemoteControlMode = BridgeTimerSettings.RemoteControlMode.None; } }
    public bool ServerRemoteControlSelected { get => SelectedRemoteControlMode == BridgeTimerSettings.RemoteControlMode.Host; set { if (value) SelectedRemoteControlMode = BridgeTimerSettings.RemoteControlMode.Host; } }
    public bool ClientRemoteControlSelected { get => SelectedRemoteControlMode == BridgeTimerSettings.RemoteControlMode.Client; set { if (value) SelectedRemoteControlMode = BridgeTimerSettings.RemoteControlMode.Client; } }
    public bool ShowTimerWebPageRow => ServeTimerWebPage;

    /// <summary>Set from the full-screen box of the settings: the window goes (and next time starts) full screen, without top bar.</summary>
    public void PrepareFullScreenMode(bool fullScreen)
    {
        StartMaximized = fullScreen;
        ShowTopBarRequested?.Invoke(this, !fullScreen);
        FullScreenRequested?.Invoke(this, fullScreen);
    }

    /// <summary>Shows the control panel; a running timer hides it again after some seconds without input.</summary>
    public void ShowControlPanel()
    {
        _secondsSinceInput = 0;
        HideControlPanelRequested?.Invoke(this, false);
    }

    /// <summary>The settings were closed: a next request opens them again.</summary>
    public void CloseSettings() => SettingsShown = false;

    BridgeTimerSettings.CustomBreak? BreakOf(int round) => Settings.CustomBreaks.Find(customBreak => customBreak.RoundNumber == round);

    /// <summary>Keeps in the settings an entry for each round but the last (made where missing), each shown by a row.</summary>
    List<CustomBreakViewmodel> MakeCustomBreaks()
    {
        Settings.CustomBreaks = [.. Enumerable.Range(1, Math.Max(0, Settings.NumberOfRounds - 1)).Select(round => BreakOf(round) ?? new() { RoundNumber = round })];
        return [.. Settings.CustomBreaks.Select(customBreak => new CustomBreakViewmodel(customBreak, ChangeMinutes))];
    }
    #endregion

    #region Remote control
    public bool IsHostConfirmedRunning
    {
        get => _isHostConfirmedRunning;
        private set { _isHostConfirmedRunning = value; OnPropertyChanged(); OnPropertyChanged(nameof(ServerLedStatus)); }
    }

    public LEDStatus ServerLedStatus => !ServerRemoteControlSelected ? LEDStatus.Off : IsHostConfirmedRunning ? LEDStatus.Ready : LEDStatus.Error;

    public LEDStatus ClientLedStatus => Settings.SelectedRemoteControlMode != BridgeTimerSettings.RemoteControlMode.Client ? LEDStatus.Off
        : _clientConnected ? LEDStatus.Ready : LEDStatus.Error;

    /// <summary>Where a remote timer connects to: this machine's address and the host port.</summary>
    public string RemoteConnectEndpoint => $"{LocalAddress()}:{TimeHostPortNumber}";

    /// <summary>The live timer page, served one port above the host port.</summary>
    public string TimerWebPageUrl => ServeTimerWebPage ? $"http://{LocalAddress()}:{TimeHostPortNumber + 1}/" : "";

    /// <summary>This machine's addresses (IPv4, not loopback), where remote timers reach the host.</summary>
    public List<string> IpAddresses
        => field ??= [.. Dns.GetHostAddresses(Dns.GetHostName()).Where(a => a.AddressFamily == AddressFamily.InterNetwork && !IPAddress.IsLoopback(a)).Select(a => a.ToString())];

    string LocalAddress() => IpAddresses.FirstOrDefault() ?? "localhost";

    public static bool IsPortListening(int port)
        => IPGlobalProperties.GetIPGlobalProperties().GetActiveTcpListeners().Any(endPoint => endPoint.Port == port);

    /// <summary>Makes the client of the chosen remote-control mode: a producer for the host, a consumer for a client.</summary>
    public void SetPollingClient()
    {
        PollingClient?.Dispose();
        PollingClient = Settings.SelectedRemoteControlMode switch
        {
            BridgeTimerSettings.RemoteControlMode.Host => new ProducerClient(TimeHostName, TimeHostPortNumber, nameof(ProducerClient)),
            BridgeTimerSettings.RemoteControlMode.Client => new ConsumerClient(TimeHostName, TimeHostPortNumber, nameof(ConsumerClient)),
            _ => new DisconnectedPollingClient(nameof(DisconnectedPollingClient))
        };
    }

    /// <summary>Starts the timer host on the host port (and its web page one port above); true when it runs or was started.</summary>
    public bool LaunchTimerHost()
    {
        if (IsPortListening(TimeHostPortNumber))
            return true;
        try
        {
            var args = $"-s -n BridgeTimer -p {TimeHostPortNumber}" + (ServeTimerWebPage ? $" -w {TimeHostPortNumber + 1}" : "");
            Process.Start(new ProcessStartInfo(Path.Combine(TimeHostExeFolder, TimeHostExeName), args) { UseShellExecute = false, CreateNoWindow = true });
            return true;
        }
        catch (Exception)
        {
            return false;
        }
    }

    /// <summary>Starts the timer host and confirms that it runs.</summary>
    async Task StartTimerHostAsync()
    {
        if (LaunchTimerHost())
            await ConfirmHostRunningAsync();
    }

    /// <summary>Asks the timer host to shut down and waits (5 seconds at most) until its port is free.</summary>
    async Task StopTimerHostAsync()
    {
        using (var client = new ConsumerClient(TimeHostName, TimeHostPortNumber, nameof(StopTimerHostAsync)))
            await client.SendAsync(new InterprocessDTO { Command = InterProcessCommands.Shutdown });
        for (int attempt = 0; attempt < 10 && IsPortListening(TimeHostPortNumber); attempt++)
            await Task.Delay(500);
        IsHostConfirmedRunning = false;
    }

    /// <summary>Pings the host until it answers (a started host needs a moment); a host that answers gets the settings and state.</summary>
    public async Task ConfirmHostRunningAsync()
    {
        using var client = new ConsumerClient(TimeHostName, TimeHostPortNumber, nameof(ConfirmHostRunningAsync));
        bool confirmed = false;
        for (int attempt = 0; attempt < 10 && !confirmed; attempt++)
        {
            confirmed = (await client.PingAsync()).Command == InterProcessCommands.Pong;
            if (!confirmed)
                await Task.Delay(500);
        }
        IsHostConfirmedRunning = confirmed;
        if (confirmed)
        {
            ProduceSettings();
            await ProduceState();
        }
    }

    /// <summary>Takes the last settings and state the host holds.</summary>
    public async Task RecoverFromHostAsync()
    {
        using var client = new ConsumerClient(TimeHostName, TimeHostPortNumber, nameof(RecoverFromHostAsync));
        for (int i = 0; i < 2; i++)
        {
            var dto = await client.PollAsync(pollLast: true);
            if (dto.Command == InterProcessCommands.Data)
                ApplyPayload(dto.Payload!);
        }
    }

    async void PollHostAsync()
    {
        if (_isPolling || PollingClient == null)
            return;
        _isPolling = true;
        try
        {
            var dto = await PollingClient.PollAsync(pollLast: true);
            _clientConnected = dto.Command is InterProcessCommands.Data or InterProcessCommands.NoData;
            OnPropertyChanged(nameof(ClientLedStatus));
            if (dto.Command == InterProcessCommands.Data)
                ApplyPayload(dto.Payload!);
        }
        finally
        {
            _isPolling = false;
        }
    }

    /// <summary>
    /// Applies a payload of the host: "HandleNewSettings;rounds;hours;minutes;warning;change;title;stamp;now"
    /// or "command;seconds;round;isPaused;storedTicks;stamp;now" (stamp and now: the host's clock ticks).
    /// </summary>
    void ApplyPayload(string payload)
    {
        var parts = payload.Split(';');
        if (parts[0] == SettingsPayloadPrefix && parts.Length >= 9)
        {
            (SelectedNumberOfRounds, SelectedHours, SelectedMinutes, SelectedWarningMinutes, SelectedChangeMinutes) =
                (int.Parse(parts[1]), int.Parse(parts[2]), int.Parse(parts[3]), int.Parse(parts[4]), int.Parse(parts[5]));
            Settings.Title = string.Join(';', parts[6..^2]);
            ApplyTimingSettings();
            return;
        }
        if (parts.Length < 7)
            return;
        int seconds = int.Parse(parts[1]), round = int.Parse(parts[2]), storedTicks = int.Parse(parts[4]);
        bool paused = bool.Parse(parts[3]);
        double remaining = paused ? seconds : seconds - (long.Parse(parts[6]) - long.Parse(parts[5])) / (double)TimeSpan.TicksPerSecond;
        bool inChangeTime = parts[0] == nameof(SetExternalChangeTime);
        bool drifted = round != CurrentRound || inChangeTime != IsInChangeTime || Math.Abs(remaining - _timer.RemainingSeconds) > 2;
        if (storedTicks == _lastAppliedTicks && (paused || !drifted))
            return;
        _lastAppliedTicks = storedTicks;
        if (parts[0] == nameof(StopTimer))
            _timer.Stop();
        else
            _timer.Set(round, Math.Max(0, remaining), inChangeTime, paused);
        OnPropertyChanged(null);
    }

    Task ProduceState()
    {
        var command = RunningState is CountDownTimer.State.LidClosed or CountDownTimer.State.Ready ? nameof(StopTimer)
            : IsInChangeTime ? nameof(SetExternalChangeTime) : nameof(SetExternalPlayTime);
        return Produce($"{command};{RemainingTimeInSeconds};{CurrentRound};{RunningState != CountDownTimer.State.Running};{++_storedTicks}");
    }

    /// <summary>Sends the timings and title, and the theme and files of the host's web page.</summary>
    void ProduceSettings()
    {
        Produce(string.Join(';', SettingsPayloadPrefix, Settings.NumberOfRounds, Settings.PlayingTimeHours, Settings.PlayingTimeMinutes, Settings.WarningTime, Settings.ChangeTime, Settings.Title));
        ProduceTheme();
        ProduceAssets();
    }

    /// <summary>
    /// The files of the host's web page in base64, read only when a host is fed: the stage logos the display shows
    /// and the stage sounds, from the timer's folder; a missing file is left out.
    /// </summary>
    void ProduceAssets()
    {
        if (PollingClient is not ProducerClient)
            return;
        Dictionary<string, object> Files(string mime, params (string Key, string Path)[] files) => files.Where(file => File.Exists(file.Path))
            .ToDictionary(file => file.Key, file => (object)new { mime, data = Convert.ToBase64String(File.ReadAllBytes(file.Path)) });
        string Sound(string file) => TimerRoot.LocalAppDataPathForFile(file, Settings.SettingsSubFolder);
        Produce($"{AssetsPayloadPrefix};" + JsonSerializer.Serialize(new
        {
            logos = Files("image/png", ("play", StageLogo(TimerRoot.RoundStartedLogoFile)), ("warn", StageLogo(TimerRoot.WarningLogoFile)), ("change", StageLogo(TimerRoot.RoundEndedLogoFile))),
            sounds = Files("audio/wav", ("start", Sound(TimerRoot.RoundStartedSoundFile)), ("warning", Sound(TimerRoot.WarningSoundFile)), ("change", Sound(TimerRoot.RoundEndedSoundFile)))
        }));
    }

    /// <summary>The theme of the host's web page: the display's colours (as CSS "#RRGGBB"), texts and sound.</summary>
    void ProduceTheme()
        => Produce($"{ThemePayloadPrefix};" + JsonSerializer.Serialize(new
        {
            title = Title, playBg = Css(PlayingTimeBackground), playFg = Css(PlayingTimeForeground), warnBg = Css(WarningTimeBackground),
            warnFg = Css(WarningTimeForeground), changeBg = Css(ChangeTimeBackground), changeFg = Css(ChangeTimeForeground),
            changeTextForRound = CustomChangeTextForRound, endText = CustomTextAfterLastRound, roundLabel = Texts.Label_RoundNr, muted = Settings.IsMuted
        }));

    static string Css(Color color) => $"#{color.R:X2}{color.G:X2}{color.B:X2}";

    async Task Produce(string payload)
    {
        if (PollingClient is ProducerClient producer)
            await producer.ProduceAsync(payload);
    }
    #endregion

    void OnPropertyChanged([CallerMemberName] string? propertyName = null)
        => PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
}
