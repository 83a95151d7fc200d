/*
 * Couples local sections with online events and then registers that coupling both on the server
 * and locally. GetOnlineEvents loads the events and pre-assigns each one to the local section
 * carrying its online id, then selects the first event. Selecting an event copies its assigned
 * section into SelectedOnlineSection, and that setter writes the section back onto the selected
 * event, so picking a section in the UI changes that event's assignment. The register command
 * first runs OnlineEventConfigurationValidator over all events, then checks hand records and prior
 * upload, calls the online manager and records the coupling locally, reporting each outcome as
 * localized text in ExecutionResult.
 */
using System.ComponentModel.DataAnnotations;
using System.Runtime.CompilerServices;
using BellaLin.BCS.App.Results;
using BellaLin.Framework.Net5.Logging;
using BellaLin.Framework.Net5.Validation;
using BellaLin.Framework.WinUI.Helpers;
using static BellaLin.BCS.App.Results.SessionInitializeOnlineEventResult;

namespace BellaLin.BCS.UI.Viewmodels;

using BellaLin.BCS.App.Interfaces;
using Bridgemate3.Infrastructure.Interfaces;
using BellaLin.Framework.Net5.Interfaces;
using Framework.WinUI.Commands;
using Framework.WinUI.Viewmodels;

public class BridgematePlayViewmodel : NotifyingObjectWithLogging
{
    #region -- Constructors --

    // This class extends this class instead of MainOnlineEvnetsDetailViewmodel because there is nothing to detail
    public static BridgematePlayViewmodel Empty => new();
    /// <summary>
    /// Used by Empty, and each read of Empty builds a new instance. It fills every dependency with
    /// empty managers and do-nothing commands so bindings never meet a null, and the hand record
    /// check always answers false.
    /// </summary>
    protected BridgematePlayViewmodel()
        : base(LoggingProvider.GetLogger(""),
            LoggingProvider.GetLogger(""),
            LoggingProvider.GetLogger(""))
    {
        _checkForhandrecords = () => false;
        _localEvents = new RangeObservableCollection<ObservableSession>();
        LocalScoringGroups = new RangeObservableCollection<ObservableScoringGroup>();
        _onlineEventManager = new EmptyManageOnlineEvents();
        _localEventManager = new EmptyManageLocalEvents();
        GetOnlineEventCommand = CommandManager.CreateAsyncDoNothingCommand();
        RegisterOnlineSectionsCommand = CommandManager.CreateAsyncDoNothingCommand();
        _onlineEvents  = new RangeObservableCollection<ObservableOnlineEvent>();
        _localSections = [];
        _validationErrors = [];
    }

    public BridgematePlayViewmodel(IEnumerable<ObservableSession> localEvents, IEnumerable<ObservableScoringGroup> localScoringGroups,
        IManageOnlineEvents onlineEventManager, IManageLocalEvents localEventManager, ILoggingService debugLogger, ILoggingService errorLoger, ILoggingService performanceLogger)
        : base(debugLogger, errorLoger, performanceLogger)
    {
        _localEvents = new RangeObservableCollection<ObservableSession>(localEvents);
        // The lambda reads the _localEvents field at call time, so it sees a collection later
        // assigned through LocalEvents. An empty local event list passes the check, because All on
        // no elements is true.
        _checkForhandrecords = () => _localEvents.All(ev => ev.ScoringGroups.All(sg => sg.HasHandrecords));
        LocalScoringGroups = new RangeObservableCollection<ObservableScoringGroup>(localScoringGroups);
        // Only the online manager is required here; the local manager may be null, and the
        // register flow tests for null before using it.
        _onlineEventManager = onlineEventManager ?? throw new ArgumentNullException(nameof(onlineEventManager));
        _localEventManager = localEventManager;
        _onlineEvents = new RangeObservableCollection<ObservableOnlineEvent>();
        _localSections = _localEvents.SelectMany(ev => ev.Sections).ToList();
        // OnlineEvents is still empty at this point, so this leaves the selection null; events
        // arrive only through GetOnlineEvents.
        SelectedOnlineSession = OnlineEvents.FirstOrDefault();
        GetOnlineEventCommand  = CommandManager.CreateAsyncCommand(GetOnlineEvents, () => true, AsyncCommandErrorHandler);
        // Enabled only while an online event is selected; whether a section is assigned is checked
        // during execution instead.
        RegisterOnlineSectionsCommand = CommandManager.CreateAsyncCommand(RegisterOnelineSections, CanRegisterOnlineSection, AsyncCommandErrorHandler);
        _validationErrors = [];
    }
    #endregion

    public AsyncCommand GetOnlineEventCommand { get; set; }

    public async Task GetOnlineEvents()
    {
        // The whole collection is replaced at once, raising a single change notification instead
        // of one per added item.
        var res = await _onlineEventManager.GetOnlineEvents();
        OnlineEvents = new RangeObservableCollection<ObservableOnlineEvent>(res.Select(ev => new ObservableOnlineEvent(ev)));
        foreach (var evt in OnlineEvents) {
            // SingleOrDefault throws if two local sections share the same online event guid,
            // including two with a null guid when the event's OnlineId is also null. For example,
            // with section A on guid X and events X and Y, event X gets A and Y gets null.
            var section = LocalSections.SingleOrDefault(s => s.OnlineEventGuid == evt.OnlineId);
            evt.AssignedSection = section;
        }

        // Going through the setter also pushes the first event's assigned section into
        // SelectedOnlineSection.
        SelectedOnlineSession = OnlineEvents.FirstOrDefault();
    }

    public RangeObservableCollection<ObservableOnlineEvent> OnlineEvents { get => _onlineEvents;
        set {
            _onlineEvents = value;
            OnPropertyChanged();
        }
    }

    public ObservableOnlineEvent? SelectedOnlineSession {
        get => _selectedonlineEvent;
        set {
            // Clears the flag on the previous event before setting it on the new one, so this
            // viewmodel keeps at most one event marked selected.
            if (_selectedonlineEvent != null) _selectedonlineEvent.IsSelected = false;
            if (value != null) value.IsSelected = true;

            // The field is updated before SelectedOnlineSection is set, so the write-back in that
            // setter lands on the new event rather than on the previous one.
            _selectedonlineEvent = value;
            if (_selectedonlineEvent != null)
            {
                SelectedOnlineSection = _selectedonlineEvent.AssignedSection;
            }
            else
            {
                SelectedOnlineSection = null;
            }
            OnPropertyChanged();
        }
    }

    public RangeObservableCollection<ObservableSession> LocalEvents
    {
        get => _localEvents;
        set
        {
            // A null value becomes an empty collection, and the flattened LocalSections list is
            // rebuilt so both stay in step.
            _localEvents = value ?? [];
            LocalSections = _localEvents.SelectMany(ev => ev.Sections).ToList();
            OnPropertyChanged();
        }
    }

    public RangeObservableCollection<ObservableScoringGroup> LocalScoringGroups { get; set; }

    public List<ObservableSection> LocalSections
    {
        get => _localSections;
        set
        {
            _localSections = value;
            OnPropertyChanged();
        }
    }

    /// <summary>
    /// For quality reasons a new session on this device moust be assigned as the session to upload to BBO. 
    /// </summary>
    public ObservableSection? SelectedOnlineSection
    {
        get => _selectedSection;
        set
        {
            // Setting the same section again returns early without notifying and without touching
            // the selected event.
            if (value == _selectedSection) return;
            _selectedSection = value;
            if (SelectedOnlineSession != null)
            {
                // This is how a section chosen in the UI becomes the selected event's assignment,
                // which the validator and the register flow later read.
                SelectedOnlineSession.AssignedSection = _selectedSection;
            }
            OnPropertyChanged();
        }
    }

    public void SetLocalEventManager(IManageLocalEvents localEventsManager)
    {
        // Unlike the constructor, this setter rejects null.
        _localEventManager = localEventsManager ?? throw new ArgumentNullException(nameof(localEventsManager));
    }

    public AsyncCommand RegisterOnlineSectionsCommand { get; set; }
    private async Task RegisterOnelineSections()
    {
        var validator = new OnlineEventConfigurationValidator(OnlineEvents);
        validator.Validate();

        // Any validation error stops the flow; the messages are shown one per line, with a missing
        // message shown as an empty line.
        if (validator.HasErrors)
        {
            ValdidationErrors = validator.Errors.Select(err => err.ErrorMessage ?? "").ToList();
            ExecutionResult = string.Join(Environment.NewLine, ValdidationErrors);
            return;
        }

        // With no selected event or no assigned section, the method returns without changing
        // ExecutionResult.
        if (SelectedOnlineSession != null && SelectedOnlineSession.AssignedSection != null)
        {
            // Hand records are required for every scoring group of every local event, not only for
            // the assigned section.
            if (!_checkForhandrecords())
            {
                ExecutionResult = SafeResourceLoader.Instance.GetString("BridgematePlay_Text_MissingHandrecords");
                return;
            }

            var hasBeenUploaded = await _onlineEventManager.HasLocalEventBeenUploaded(SelectedOnlineSession.AssignedSection.SessionGuid ?? "");
            if (!hasBeenUploaded)
            {
                ExecutionResult = SafeResourceLoader.Instance.GetString("BridgematePlay_Text_InitializeFirst");
                return;
            }

            var sectionLetter = SelectedOnlineSession.AssignedSection.Letter;
            var onlinesessionGuid = SelectedOnlineSession.OnlineId ?? "";
            var sectionGuid = SelectedOnlineSession.AssignedSection.SessionGuid ?? "";
            var roundDuration = SelectedOnlineSession.AssignedSection.OnlineRoundDuration;
            // The executing text is shown before the server call is awaited, so it stays visible
            // while the call runs.
            ExecutionResult = SafeResourceLoader.Instance.GetString("Common_Executing");
            var result = await _onlineEventManager.RegisterOnlineEvent(onlinesessionGuid, sectionGuid, sectionLetter, roundDuration);
            // Item1 holds the outcome; Item2 holds detail text that is used only in the Error
            // message.
            if (result.Item1 == OnlineEventInitResult.Success)
            {
                var coupled = string.Format(SafeResourceLoader.Instance.GetString("BridgematePlay_Text_Coupled"),
                    sectionLetter, SelectedOnlineSession.Name);

                // Coupling with the online event reached the server successfully.
                // Now also record the coupling locally (section letter -> BBO session and round duration)
                // so that later local runs can participate in BBO hybrid play.
                var recordedLocally = _localEventManager != null
                    && await _localEventManager.RegisterLocalSectionForHybridPlay(sectionLetter, onlinesessionGuid, roundDuration);
                // recordedLocally is also false when no local manager is set, which leads to the
                // not-recorded message.
                if (recordedLocally)
                {
                    ExecutionResult = coupled;
                }
                else
                {
                    // Best-effort: the server side is already configured, so we do not revert it.
                    CompositeErrorLogger.Warn($"Section '{sectionLetter}' is coupled with online event '{onlinesessionGuid}', " +
                                              $"but the coupling could not be recorded locally.");
                    ExecutionResult = coupled + Environment.NewLine +
                        SafeResourceLoader.Instance.GetString("BridgematePlay_Text_NotRecordedLocally");
                }
            }
            else
            {
                // Each failure outcome maps to its own localized message; an outcome not listed
                // falls back to the unknown text.
                ExecutionResult = result.Item1 switch
                {
                    OnlineEventInitResult.OnlineEventNotFound => string.Format(SafeResourceLoader.Instance.GetString("BridgematePlay_Text_NotFound"),
                        SelectedOnlineSession.Name, SelectedOnlineSession.OnlineId),
                    OnlineEventInitResult.OnlineEventNotFrozen => SafeResourceLoader.Instance.GetString("BridgematePlay_Text_NotFrozen"),
                    OnlineEventInitResult.PairsMismatch => string.Format(SafeResourceLoader.Instance.GetString("BridgematePlay_Text_PairsMismatch"),
                        SelectedOnlineSession.AssignedSection!.Letter),
                    OnlineEventInitResult.NotSupportedAction => SafeResourceLoader.Instance.GetString("BridgematePlay_Text_RestartNotSupported"),
                    OnlineEventInitResult.Error => string.Format(SafeResourceLoader.Instance.GetString("BridgematePlay_Text_Error"), result.Item2),
                    _ =>  SafeResourceLoader.Instance.GetString("DataConnector_Text_Unknown")
                };
            }
        }
    }
    private bool CanRegisterOnlineSection()
    {
        return SelectedOnlineSession != null;
    }
    public List<string> ValdidationErrors 
    { 
        get => _validationErrors;
        set
        {
            _validationErrors = value;
            OnPropertyChanged();
        }
    }

    public string ExecutionResult
    {
        get => _executionResult;
        set
        {
            _executionResult = value;
            OnPropertyChanged();
        }
    }

    private bool ValidateRoundDuration(int? roundDuration)
    {
        // Null is accepted; otherwise only values strictly between 5 and 90 pass, so 5 fails, 6
        // passes and 90 fails.
        return !roundDuration.HasValue || (roundDuration > 5 && roundDuration < 90);
    }

    protected override void OnPropertyChanged([CallerMemberName] string? propertyName = default, bool skipHasChanges = false)
    {
        // Raising CanExecuteChanged on every property change, ExecutionResult included, makes
        // command availability follow selection changes.
        CommandManager.RaiseCanExecuteChanged();
        base.OnPropertyChanged(propertyName, skipHasChanges);
    }

    #region -- Data definitions --

    private readonly IManageOnlineEvents _onlineEventManager;
    private IManageLocalEvents _localEventManager;
    /// <summary>
    /// Evaluated anew on each register attempt, not once at construction.
    /// </summary>
    private readonly Func<bool> _checkForhandrecords; 
    private RangeObservableCollection<ObservableOnlineEvent> _onlineEvents;
    private ObservableOnlineEvent? _selectedonlineEvent;
    private RangeObservableCollection<ObservableSession> _localEvents;
    private List<ObservableSection> _localSections;
    private ObservableSection? _selectedSection;
    private List<string> _validationErrors;
    private string? _executionResult;
    #endregion
}

/// <summary>
/// Collects errors over the online events' section assignments; callers run Validate and then read
/// HasErrors and Errors.
/// </summary>
public class OnlineEventConfigurationValidator : ClassValidator<IEnumerable<ObservableOnlineEvent>, OnlineEventConfigurationValidator.ValidationWarnings, ClassValidationResult<OnlineEventConfigurationValidator.ValidationWarnings>>
{
    public OnlineEventConfigurationValidator(IEnumerable<ObservableOnlineEvent> onlineEvents)
        : base()
    {
        // The list of events is copied, but each AssignedSection is still read from the live event
        // objects when Validate runs.
        _onlineEvents = onlineEvents.ToList();
    }

    public override void Validate()
    {
        CheckAssignedSections();
        CheckRoundDurations();
    }

    private void CheckAssignedSections()
    {
        // An empty event list also triggers this error, because All is true when there are no
        // elements.
        if (_onlineEvents.All(evt => evt.AssignedSection == null))
        {
            AddError(SafeResourceLoader.Instance.GetString("BridgematePlay_Validation_AssignSection"), [],
                ValidationWarnings.NoAssignedSections);
        }

        // Groups the non-null assignments by section letter, so two distinct section objects with
        // the same letter count as a duplicate. For example, events 1 and 2 on A and event 3 on B
        // give one group, A.
        var doubleAssigned = _onlineEvents.Select(ev => ev.AssignedSection).Where(s => s != null)
            .GroupBy(s => s?.Letter).Where(gr => gr.Count() > 1).ToList();
        if (doubleAssigned.Any())
        {
            // Each duplicated letter appears once, joined with commas, as in "A, C".
            var sections = string.Join(", ", doubleAssigned.SelectMany(s => s.Select(a => a?.Letter).Distinct()));
            // The duplicate error is tagged with the NoAssignedSections flag.
            AddError(string.Format(SafeResourceLoader.Instance.GetString("BridgematePlay_Validation_AssignedTwice"), sections), [],
                validationWarnings: ValidationWarnings.NoAssignedSections);
        }
    }

    private void CheckRoundDurations()
    {
        // The bound is strict, so a duration of 4 is reported and 5 passes; a section assigned to
        // two events is reported twice.
        var sectionsWithWrongDuration = _onlineEvents.Select(ev => ev.AssignedSection).Where(s => s != null && s.OnlineRoundDuration < 5).ToList();
        foreach (var setion in sectionsWithWrongDuration)
        {
            if (setion is not null)
            {
                AddError(string.Format(SafeResourceLoader.Instance.GetString("BridgematePlay_Validation_RoundDuration"), 
                                       setion.Letter), [], ValidationWarnings.RoundDurationTooShort);
            }
        }
    }

    private readonly List<ObservableOnlineEvent> _onlineEvents;

    /// <summary>
    /// Values are single bits so they can be combined; None is zero.
    /// </summary>
    [Flags]
    public enum ValidationWarnings
    {
        None = 0b_0000_0000,
        NoAssignedSections = 0b_0000_0001,
        RoundDurationTooShort = 0b_000_0010,
        SectionAssignedToMultipleEvents = 0b_000_0100,
        EventNotReady = 0b_000_1000
    }
}
