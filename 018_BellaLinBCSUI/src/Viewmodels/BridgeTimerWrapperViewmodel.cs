/*
 * Wraps one BridgeTimerViewmodel so it can be listed, edited, persisted and launched as a timer
 * entry. The constructor subscribes to the inner viewmodel's events and re-raises them with the
 * wrapper as sender. Running-state, adjustment and round-skip events pass on only while IsInUse is
 * true. LED changes are re-raised through the dispatcher queue captured at construction. Persist,
 * Delete and Reset do no work of their own: each raises an event between two 100 ms delays so the
 * owner acts, and Persist then calls ResetChanges. The launch command turns the inner viewmodel's
 * settings into a command line and starts an external timer process.
 */
using BellaLin.Bridgemate3.Infrastructure.Helpers;
using BellaLin.Framework.Net5.Extensions;
using BellaLin.Framework.Net5.Interfaces;
using BellaLin.Framework.WinUI.Commands;
using BellaLin.Framework.WinUI.Helpers;
using BellaLin.Framework.WinUI.Viewmodels;
using BridgeTimerControls;
using BridgeTimerControls.DomainTypes;
using BridgeTimerControls.Settings;
using BridgeTimerControls.Viewmodels;

namespace BellaLin.BCS.UI.Viewmodels;

public class BridgeTimerWrapperViewmodel : NotifyingObjectWithLogging
{
    /// <summary>
    /// Runs once per process, before the first wrapper exists, and sets a static folder on
    /// BridgeTimerViewmodel that every inner viewmodel shares.
    /// </summary>
    static BridgeTimerWrapperViewmodel()
    {
        BridgeTimerViewmodel.TimeHostExeFolder = Path.Combine(App.AppPath, "TimeHost");
    }
    /// <summary>
    /// Holds the queue of the thread that constructs the wrapper, so forwarded LED notifications
    /// are raised on that thread.
    /// </summary>
    readonly Microsoft.UI.Dispatching.DispatcherQueue _dispatcherQueue = Microsoft.UI.Dispatching.DispatcherQueue.GetForCurrentThread();
    public BridgeTimerWrapperViewmodel(
        BridgeTimerViewmodel bridgeTimerViewmodel,
        Guid guid,
        IEnumerable<ObservableSession> currentSessions,
        bool canLaunchBridgetTimerApplication,
        ILoggingService debugLogger,
        ILoggingService errorLogger,
        ILoggingService performanceLogger) : base(debugLogger, errorLogger, performanceLogger)
    {
        // Initialize commands...
        PersistCommand = CommandManager.CreateAsyncCommand(Persist, CanPersist, AsyncCommandErrorHandler);
        // Besides the handlers, Delete and Reset pass a caption and a confirmation text built from
        // resource strings, ending with the click-again prompt.
        DeleteCommand = CommandManager.CreateAsyncCommand(Delete, CanDelete, AsyncCommandErrorHandler, true, "", SafeResourceLoader.Instance.GetString("BridgeTimer_Command_Remove"), SafeResourceLoader.Instance.GetString("BridgeTimer_Command_Remove") + Environment.NewLine + SafeResourceLoader.Instance.GetString("Common_ClickAgainToProceed"));
        ResetCommand = CommandManager.CreateAsyncCommand(Reset, CanReset, AsyncCommandErrorHandler, true, "", SafeResourceLoader.Instance.GetString("BridgeTimer_Command_Reset"), SafeResourceLoader.Instance.GetString("BridgeTimer_Confirm_Reset") + Environment.NewLine + SafeResourceLoader.Instance.GetString("Common_ClickAgainToProceed"));
        LaunchTimerApplicationCommand = CommandManager.CreateAsyncCommand(LaunchTimerApplication, CanLaunchTimerApplication, AsyncCommandErrorHandler);

        _canLaunchBridgetTimerApplication = canLaunchBridgetTimerApplication;
        _currentSessions = new RangeObservableCollection<ObservableSession>(currentSessions);
        // A null inner viewmodel throws here, before any event subscription is made.
        _bridgeTimerViewmodel = bridgeTimerViewmodel ?? throw new ArgumentNullException(nameof(bridgeTimerViewmodel));
        _bridgeTimerViewmodel.SettingsRequested += (s, e) => SettingsRequested?.Invoke(this, EventArgs.Empty);
        // Settings are closed before the persist command runs, so CloseSettingsRequested reaches
        // listeners ahead of PersistenceRequested.
        _bridgeTimerViewmodel.SettingsConfirmed += async (s, e) =>
        {
            CloseSettingsRequested?.Invoke(this, EventArgs.Empty);
            await PersistCommand.ExecuteAsync();
        };
        _bridgeTimerViewmodel.FilePickerClosed += (s, e) => FilePickerClosed?.Invoke(this, EventArgs.Empty);
        // An inactive timer stays silent: its state changes are dropped, not queued for later.
        _bridgeTimerViewmodel.RunningStateChanged += (vm, state) =>
        {
            if (IsInUse)
                RunningStateChanged?.Invoke(this, state);
        };
        _bridgeTimerViewmodel.TimerAdjusted += (s, adjustment) =>
        {
            if (IsInUse)
                TimerAdjusted?.Invoke(this, adjustment);
        };
        _bridgeTimerViewmodel.RoundSkipped += (s, e) =>
        {
            if (IsInUse)
                RoundSkipped?.Invoke(this, EventArgs.Empty);
        };

        // Forward LED status changes from the inner viewmodel
        _bridgeTimerViewmodel.PropertyChanged += (s, e) =>
        {
            if (e.PropertyName == nameof(BridgeTimerViewmodel.ServerLedStatus)
     || e.PropertyName == nameof(BridgeTimerViewmodel.ClientLedStatus))
            {
                // The name passed on matches the wrapper's own ServerLedStatus and ClientLedStatus
                // properties, which read through to the inner viewmodel, so bindings to the
                // wrapper refresh.
                _dispatcherQueue.TryEnqueue(() => OnPropertyChanged(e.PropertyName, true));
            }
        };

        _sections = string.Empty;
        Guid = guid;
        _allSelectableSections = [];
        _selectableSectionsForEvent = [];
        _selectedSectionsForEvent = [];
        _selectedEventIndependentSections = [];

        bridgeTimerViewmodel.SetPollingClient();

        // Called after every field is set; Persist makes the same call once persistence has been
        // requested.
        ResetChanges();
    }

    public Guid Guid { get; }
    public string? LastPushedEventGuid { get; set; }
    public DateTime? LastPushedAtUtc { get; set; }
    public string Description
    {
        get => _description;
        set
        {
            if (_description == value) return;
            _description = value;
            OnPropertyChanged(nameof(Description));
        }
    }

    /// <summary>
    /// Reads and writes go straight to the inner viewmodel's Title; with no inner viewmodel the
    /// getter gives null and the setter does nothing.
    /// </summary>
    public string Title
    {
        get
        {
            return BridgeTimerViewmodel?.Title;
        }
        set
        {
            if (BridgeTimerViewmodel == null) return;
            if (BridgeTimerViewmodel?.Title == value) return;
            BridgeTimerViewmodel!.Title = value;
            OnPropertyChanged(nameof(Title));
        }
    }

    public RangeObservableCollection<ObservableSession> CurrentSessions => _currentSessions;

    public BridgeTimerViewmodel BridgeTimerViewmodel
    {
        get => _bridgeTimerViewmodel;
        set
        {
            _bridgeTimerViewmodel = value;
            OnPropertyChanged(nameof(BridgeTimerViewmodel));
        }
    }

    /// <summary>
    /// Notification order is IsInUse, then IsInUseChanged, then IsInUseDescription. This flag also
    /// gates the forwarded timer events and CanDelete.
    /// </summary>
    public bool IsInUse
    {
        get => _isInUse;
        set
        {
            if (_isInUse == value) return;

            _isInUse = value;
            OnPropertyChanged(nameof(IsInUse));
            IsInUseChanged?.Invoke(this, value);
            OnPropertyChanged(nameof(IsInUseDescription));
        }
    }

    public string IsInUseDescription
    {
        get => IsInUse ? SafeResourceLoader.Instance.GetString("OptionsDialog_ToolTip_TimerActive") : SafeResourceLoader.Instance.GetString("BridgeTimer_Text_Inactive");
    }

    public LEDStatus ServerLedStatus
    {
        get => BridgeTimerViewmodel.ServerLedStatus;
    }

    public LEDStatus ClientLedStatus
    {
        get => BridgeTimerViewmodel.ClientLedStatus;
    }

    public bool HasRemoteControl
    {
        get => !BridgeTimerViewmodel.NoRemoteControlSelected;
    }

    /// <summary>
    /// Clamps values for callers that need bounded numbers: 300 playing minutes becomes 255, and a
    /// warning time of 40 becomes 31. Values already under the limit, including negatives, pass
    /// through unchanged.
    /// </summary>
    public (int Time, int WarningTime, int ChangeTime) GetMaximizedTimerSettings()
    {
        var time = Math.Min(255, BridgeTimerViewmodel.TotalPlayingTimeInMinutes);
        var warningTime = Math.Min(31, BridgeTimerViewmodel.Settings.WarningTime);
        var changeTime = Math.Min(31, BridgeTimerViewmodel.Settings.ChangeTime);
        return (time, warningTime, changeTime);
    }

    public bool WasLaunched()
    {
        // Every state other than LidClosed counts as launched.
        return BridgeTimerViewmodel.RunningState != BridgeTimerControls.DomainTypes.CountDownTimer.State.LidClosed;
    }

    public string Sections
    {
        get => _sections;
        set
        {
            // The incoming text is upper-cased only for this comparison; the value is stored as
            // given. So "a-c" over a stored "A-C" is a no-op. A null value is not expected here,
            // since ToUpper is called on it.
            if (_sections == value.ToUpper()) return;
            // Non-blank text that parses to no sections is not stored. The notification still
            // fires so a bound field re-reads and shows the old value. Blank text is accepted and
            // clears the range.
            if (!value.IsNullOrWhiteSpace() && !SectionLettersRangeConverter.ParseRange(value).Any()) { OnPropertyChanged(nameof(Sections)); return; }
            _sections = value;
            OnPropertyChanged(nameof(Sections));
        }
    }

    /// <summary>The sections of <see cref="Sections"/> that the sessions of the event hold, in the order of the sessions.</summary>
    public IEnumerable<string> GetSectionsForSessions(IEnumerable<string> sectionLettersInSessions)
    {
        // The hash set is used only for lookups; the output keeps the caller's order and
        // duplicates. If Sections parses to A and B, an input of [B, C, A] gives [B, A].
        var timerSections = SectionLettersRangeConverter.ParseRange(Sections).ToHashSet();
        return sectionLettersInSessions.Where(timerSections.Contains).ToList();
    }

    public RangeObservableCollection<string> SelectableSectionsForEvent
    {
        // The setter may store null; this getter then swaps in a new empty collection.
        get => _selectableSectionsForEvent ??= [];
        set
        {
            _selectableSectionsForEvent = value;
            OnPropertyChanged(nameof(SelectableSectionsForEvent));
        }
    }

    public RangeObservableCollection<string> SelectedSectionsForSession
    {
        // Backed by _selectedSectionsForEvent and, unlike the neighbouring properties, has no
        // empty fallback, so a null set here reads back as null.
        get => _selectedSectionsForEvent;
        set
        {
            _selectedSectionsForEvent = value;
            OnPropertyChanged(nameof(SelectedSectionsForSession));
        }
    }

    public RangeObservableCollection<string> AllSelectableSections
    {
        get => _allSelectableSections ??= [];
        set
        {
            _allSelectableSections = value;
            OnPropertyChanged(nameof(AllSelectableSections));
        }
    }

    public RangeObservableCollection<string> SelectedEventIndependentSections
    {
        get => _selectedEventIndependentSections;
        set
        {
            // This is a reference comparison: a different collection with the same items still
            // replaces the field and notifies.
            if (_selectedEventIndependentSections == value) return;
            _selectedEventIndependentSections = value;
            OnPropertyChanged(nameof(SelectedEventIndependentSections));
        }
    }

    public AsyncCommand PersistCommand { get; set; }
    /// <summary>
    /// Handlers run inside Invoke, so any synchronous persistence they do finishes before the
    /// second delay and before ResetChanges.
    /// </summary>
    private async Task Persist()
    {
        await Task.Delay(100);
        PersistenceRequested?.Invoke(this, EventArgs.Empty);
        await Task.Delay(100);
        ResetChanges();
    }

    private bool CanPersist()
    {
        // Always enabled.
        return true;
    }

    public AsyncCommand DeleteCommand { get; set; }

    private async Task Delete()
    {
        await Task.Delay(100);
        DeleteRequested?.Invoke(this, EventArgs.Empty);
        await Task.Delay(100);
    }

    private bool CanDelete()
    {
        // A timer in use cannot be removed.
        return !IsInUse;
    }
    public AsyncCommand ResetCommand { get; set; }

    /// <summary>
    /// Only raises ResetRequested; unlike Persist it does not call ResetChanges afterwards.
    /// </summary>
    private async Task Reset()
    {
        await Task.Delay(100);
        ResetRequested?.Invoke(this, EventArgs.Empty);
        await Task.Delay(100);
    }

    private bool CanReset()
    {
        return true;
    }

    public AsyncCommand LaunchTimerApplicationCommand { get; set; }

    private async Task LaunchTimerApplication()
    {
        // Completes at once; everything after it runs synchronously on the calling thread.
        await Task.CompletedTask;
        var timerPath = Path.Combine(App.AppPath, "BridgeTimer", "BellaLin.BridgeTimer.exe");
        var timeHostName = BridgeTimerViewmodel.Settings.TimeHostName;
        var timeHostPortNumber = BridgeTimerViewmodel.Settings.TimeHostPortNumber;
        var settingsFolder = TimerRoot.GetSettingsFolder(BridgeTimerViewmodel.Settings.SettingsSubFolder);
        // The host mode starts the program as a group client; every other mode passes no flag.
        var remoteControlParameter = BridgeTimerViewmodel.Settings.SelectedRemoteControlMode switch
        {
            BridgeTimerSettings.RemoteControlMode.Host => "-gClient",
            _ => string.Empty
        };

        // Each fragment ends with a space, so an empty title or remote flag leaves a double space.
        // With folder C:\x, 7 rounds, 140 minutes, warning 5, change 1, title Club, host mode,
        // host pc1, port 8000 and en-US this gives: -s"C:\x" -r7 -p140 -w5 -c1 -t"Club" -gClient
        // -i"pc1" -o8000 -len-US. Only the title goes through ToSafeQuotedArgument.
        var args =
               $"-s\"{settingsFolder}\" " +
               $"-r{BridgeTimerViewmodel.SelectedNumberOfRounds} " +
               $"-p{BridgeTimerViewmodel.TotalPlayingTimeInMinutes} " +
               $"-w{BridgeTimerViewmodel.Settings.WarningTime} " +
               $"-c{BridgeTimerViewmodel.Settings.ChangeTime} " +
               $"{(string.IsNullOrWhiteSpace(Title) ? "" : "-t\"" + ToSafeQuotedArgument(Title) + "\"")} " +
               $"{remoteControlParameter} " +
               $"-i\"{timeHostName}\" " +
               $"-o{timeHostPortNumber} " +
               $"-l{System.Globalization.CultureInfo.CurrentUICulture.Name}";
        ProcessUtilities.FileUtil.StartProcess(timerPath, args);
    }

    /// <summary>
    /// Drops every double quote and any trailing backslashes, because under Windows argument
    /// parsing a backslash before the closing quote would escape it. For example, My "big" club\
    /// becomes My big club.
    /// </summary>
    private static string ToSafeQuotedArgument(string value)
    {
        return value.Replace("\"", string.Empty).TrimEnd('\\');
    }

    private bool CanLaunchTimerApplication()
    {
        // Fixed at construction; nothing changes it afterwards.
        return _canLaunchBridgetTimerApplication;
    }

    public event EventHandler? PersistenceRequested;
    public event EventHandler? SettingsRequested;
    public event EventHandler? CloseSettingsRequested;
    public event EventHandler<bool>? IsInUseChanged;
    public event EventHandler? FilePickerClosed;
    public event EventHandler? DeleteRequested;
    public event EventHandler? ResetRequested;
    public event EventHandler<int>? TimerAdjusted;
    public event EventHandler? RoundSkipped;
    /// <summary>
    /// Carries the current and previous state as reported by the inner viewmodel.
    /// </summary>
    public event EventHandler<(CountDownTimer.State Current, CountDownTimer.State Previous)>? RunningStateChanged;

    /// <summary>
    /// Not assigned in the constructor, so it is null until Description is first set.
    /// </summary>
    private string _description;
    private readonly RangeObservableCollection<ObservableSession> _currentSessions;
    private BridgeTimerViewmodel _bridgeTimerViewmodel;
    private bool _isInUse;
    private string _sections;
    private RangeObservableCollection<string>? _selectableSectionsForEvent;
    private RangeObservableCollection<string>? _selectedSectionsForEvent;
    private RangeObservableCollection<string>? _allSelectableSections;
    private RangeObservableCollection<string> _selectedEventIndependentSections;
    private readonly bool _canLaunchBridgetTimerApplication;
}
