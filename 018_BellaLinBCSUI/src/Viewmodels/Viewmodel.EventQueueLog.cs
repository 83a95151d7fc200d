/*
 * Holds the event queue log shown in the UI, together with the bindable flags that drive menus,
 * panels and the ribbon text. Log rows come from two paths: RestoreEventQueueBoardResults rebuilds
 * them from the entries stored for the event, and LogPlayerCorrectionsAsync persists player
 * corrections and appends rows for them. Both paths resolve player names through the monitor in
 * one batch before the rows reach the collection. Unlikely-contract suspicion is cached per
 * (section, table, round, board) key, put back on boards after a partial recalculation, and copied
 * onto board result rows. The event guid is CurrentDataConnectorEventGuid, or EventGuid if that is
 * null; when both are empty, persisting, restoring and logging return without doing anything.
 */
using BellaLin.Bridgemate3.Client.Net;
using Microsoft.Extensions.Configuration.UserSecrets;
using BellaLin.BCS.App;
using BellaLin.BCS.Net.Application.Common.Interfaces;
using BellaLin.BCS.UI.Logging;
using BellaLin.Bridgemate3.Infrastructure.Models.EventQueue;
using BM3Infrastructure.Enums;
using BellaLin.Bridgemate3.Infrastructure.ValueTypes;
using CommunityToolkit.WinUI;
using Microsoft.UI.Dispatching;
using BellaLin.Bridgemate2.Client;
using BellaLin.Bridgemate3.DapperGeneralSupport;
using BellaLin.Bridgemate3.Infrastructure.Common;
using BellaLin.Bridgemate3.Infrastructure.Interfaces;
using BellaLin.Bridgemate3.Infrastructure.Models;
using BellaLin.Framework.Net5.Extensions;
using BellaLin.Framework.WinUI.Interfaces;
using BellaLin.Framework.WinUI.Viewmodels;


namespace BellaLin.BCS.UI.Viewmodels;

public partial class Viewmodel :
    NotifyingObject, IDisposable, IStoreBoardResultInDatabase,
    ITableManagement, INotify
{
    /// <summary>
    /// Shows a year range once the current year is past the start year. In 2028 the text ends in
    /// "2026-2028"; in 2026 or earlier only "2026" appears.
    /// </summary>
    public string AboutCopyrightDescription
    {
        get
        {
            var fromYear = 2026;
            var currentYear = DateTime.Today.Year;

            return (currentYear > fromYear) ? $@"© Contoso Scoring Ltd {fromYear}-{currentYear}" : $@"© Contoso Scoring Ltd {fromYear}";
        }
    }

    /// <summary>
    /// If this option is switched on, then the application will give all the menu options related to
    /// the queues, the testing and the watchdog.
    /// </summary>
    public void SetDebugTools(bool show)
    {
        // Both flags follow the same switch, so the data connector switch is visible exactly when
        // the debug tools are.
        ShowDebugTools = show;
        ShowDataConnectorSwitch = show;
    }

    public bool DoQueueOverflowEmulation
    {
        get => _doQueueOverflowEmulation;
        set
        {
            if (value == _doQueueOverflowEmulation)
            {
                return;
            }
            _doQueueOverflowEmulation = value;
            // The new value is pushed to the communicator before listeners are notified. Because
            // of the early return above, setting an unchanged value touches neither.
            BridgemateCloudServerCommunicator.UseQueueOverflowEmulation = _doQueueOverflowEmulation;
            OnPropertyChanged(nameof(DoQueueOverflowEmulation));
        }
    }

    public bool DoByteLogging
    {
        get
        {
            // Every read writes a log entry, so each binding evaluation of this property shows up
            // in the log.
            AddToLog($"Get bytelogging: {_doByteLoggings} ", B3I_Source.BCS);
            return _doByteLoggings;
        }
        set
        {
            if (_doByteLoggings == value) { return; }
            _doByteLoggings = value;
            // Byte logging is reinitialized first, then its status is logged and the choice is
            // stored as PermanentByteLogging in the application settings. Notification comes last.
            App.InitializeByteLogging(_doByteLoggings);

            LogByteLoggingStatus();
            _applicationSettings.PermanentByteLogging = value;
            OnPropertyChanged(nameof(DoByteLogging));
        }
    }

    public bool IsInitializing
    {
        get => _isInitializing;
        set
        {
            if (value == _isInitializing) return;
            _isInitializing = value;
            OnPropertyChanged(nameof(IsInitializing));
        }
    }

    /// <summary>
    /// True when the Servers collection holds any server. This property has no setter and raises no
    /// change notification of its own.
    /// </summary>
    public bool IsServerConnected => Servers.Any();

    public RangeObservableCollection<ObservableEventQueueLogItem> EventQueueLog
    {
        get => _eventQueueLog;
        set
        {
            // There is no equality check, so replacing the collection always notifies.
            // RestoreEventQueueBoardResults does not replace it; it clears and refills the
            // existing instance.
            _eventQueueLog = value;
            OnPropertyChanged(nameof(EventQueueLog));
        }
    }

    public ObservableEventQueueLogItem? SelectedEventqeueItem
    {
        get => _selectedEventqeueItem;
        set
        {
            _selectedEventqeueItem = value;
            OnPropertyChanged(nameof(SelectedEventqeueItem));
        }
    }

    public BoardDetailViewModel? SelectedResultBoardDetail
    {
        get => _selectedResultBoardDetail;
        set
        {
            _selectedResultBoardDetail = value;
            OnPropertyChanged(nameof(SelectedResultBoardDetail));
        }
    }

    public bool ShowResultBoardDetail
    {
        get => _showResultBoardDetail;
        set
        {
            if (_showResultBoardDetail == value)
            {
                return;
            }
            _showResultBoardDetail = value;
            OnPropertyChanged(nameof(ShowResultBoardDetail));
        }
    }

    public void OpenResultBoardDetail(ObservableEventQueueLogItem row)
    {
        // Only board result rows open a detail view. Any other row, or null, leaves the current
        // detail untouched.
        if (row is not { IsBoardResult: true })
        {
            return;
        }
        try
        {
            // The scoring group is found by a section whose letter equals the row's section
            // letters, and the board by its number inside that group. If either lookup fails, the
            // method returns before building anything.
            var scoringGroup = DatabaseScoringGroups
                .FirstOrDefault(g => g.Sections.Any(s => s.Letter == row.SectionLetters));
            var boardInGroup = scoringGroup?.Boards
                .FirstOrDefault(b => b.BoardNumber == row.BoardNumber);
            if (boardInGroup is null)
            {
                return;
            }

            // With a null ScoreReader or HandRecordReader, the result and hand record stay null
            // and the detail is still shown. Missing pairs become empty strings.
            var result = ScoreReader?.GetBoardResult(
                row.SectionLetters,
                row.TableNumber,
                row.RoundNumber,
                row.BoardNumber);
            var detail = new BoardDetailViewModel(
                CurrentDataConnectorEventGuid ?? EventGuid,
                row.SectionLetters,
                row.TableNumber,
                row.RoundNumber,
                row.BoardNumber,
                row.PairNS?.ToString() ?? string.Empty,
                row.PairEW?.ToString() ?? string.Empty,
                boardInGroup,
                this)
            {
                BoardResultModel = result?.NorthSouthResult,
                HandRecord = HandRecordReader?.GetHandrecord(row.SectionLetters, row.BoardNumber)
            };
            // This runs after the object initializer, so BoardResultModel and HandRecord are
            // already set when the fields are initialized.
            detail.InitializeFields();

            // The detail is assigned before the panel is switched on, so the panel opens with its
            // content already in place.
            SelectedResultBoardDetail = detail;
            ShowResultBoardDetail = true;
        }
        catch (Exception ex)
        {
            // Any failure while building the detail is logged here, and the previous detail and
            // panel state remain.
            CompositeErrorLogger.Error(ex);
        }
    }

    public void SetSelectedEventqueueItem(ObservableEventQueueLogItem item)
    {
        // With no selection yet, the given item is selected.
        if (SelectedEventqeueItem == null)
        {
            SelectedEventqeueItem = item;
            return;
        }
        // After that, the selection follows new rows only while it sits on the newest board result
        // row other than the item. Example: board rows A and B with B selected, then C is passed
        // in; the last such row excluding C is B, so C is selected. If A was selected, the
        // selection stays on A.
        var last = EventQueueLog.LastOrDefault(row => row.IsBoardResult && row != item);
        if (SelectedEventqeueItem == last)
        {
            SelectedEventqeueItem = item;
        }
    }

    private Task PersistIncomingEventQueueItems(
        IReadOnlyList<EventQueueItem> items)
    {
        var eventGuid = CurrentDataConnectorEventGuid
                       ?? EventGuid;
        // A missing guid, a null list or an empty list returns a completed task, so callers can
        // always await the result.
        if (string.IsNullOrEmpty(eventGuid) ||
            items == null ||
            items.Count == 0)
        {
            return Task.CompletedTask;
        }
        return ExternalRegistrationSupport.PersistEventQueueItems(
            eventGuid,
            items);
    }

    /// <summary>
    /// Seeds the event queue log from the items already stored for the event. With reset the
    /// stored event queue is cleared first and the log is emptied.
    /// </summary>
    private async Task RestoreEventQueueBoardResults(bool reset = false)
    {
        var eventGuid = CurrentDataConnectorEventGuid ?? EventGuid;
        if (string.IsNullOrEmpty(eventGuid))
        {
            return;
        }

        if (reset)
        {
            // Reset clears the stored queue first. The entries then become an empty list, so the
            // log ends up empty.
            await ExternalRegistrationSupport.ClearEventQueue(eventGuid);
        }

        // Records the duration of each named stage below, with the counts passed as details.
        var steps = MeasureSteps("RestoreEventQueueBoardResults");
        var entries = reset ? [] : await ExternalRegistrationSupport.GetEventQueueLog(eventGuid);
        steps.Step("GetEventQueueLog", $"{entries.Count} items");

        var rows = new List<ObservableEventQueueLogItem>(entries.Count);
        foreach (var entry in entries)
        {
            // MovementUpdate takes precedence over Item. Entries that match none of these cases
            // are dropped. Delete and save rows are built without the entry's TimeStamp; player
            // rows carry the timestamp, scope and removal flag.
            if (entry.MovementUpdate != null)
            {
                rows.Add(new ObservableEventQueueLogItem(entry.MovementUpdate, entry.TimeStamp));
            }
            else if (entry.Item is DeleteBoardResultEventQueueItem delete)
            {
                rows.Add(new ObservableEventQueueLogItem(delete));
            }
            else if (entry.Item is SaveBoardResultEventQueueItem save)
            {
                rows.Add(new ObservableEventQueueLogItem(save));
            }
            else if (entry.Item is SetPlayerDataBaseEventQueueItem player)
            {
                rows.Add(new ObservableEventQueueLogItem(
                    player, entry.TimeStamp, entry.Scope, entry.IsRemoval));
            }
        }
        steps.Step("build rows");

        // Names are resolved before switching to the UI thread, in one monitor call for all rows.
        ResolvePlayerLogNames(rows);
        steps.Step(nameof(ResolvePlayerLogNames),
            $"{rows.Count(row => !row.IsBoardResult)} player rows");

        // The bound collection is changed only inside the dispatcher queue callback. Suspicion is
        // applied after AddRange because ApplyCurrentSuspicionToEventQueue does nothing on an
        // empty log.
        await _dispatcherQueue.EnqueueAsync(() =>
        {
            EventQueueLog.Clear();
            EventQueueLog.AddRange(rows);
            steps.Step("Clear + AddRange (UI thread)");
            ApplyCurrentSuspicionToEventQueue();
            steps.Step(nameof(ApplyCurrentSuspicionToEventQueue));
        });
    }

    /// <summary>
    /// Adds player-related event queue items to the event queue log with the given scope;
    /// the player names are resolved through the monitor. Must run on the UI thread.
    /// </summary>
    private void AddPlayerLogRows(
        IEnumerable<SetPlayerDataBaseEventQueueItem> items,
        PlayerCorrectionScope scope)
    {
        // Each row is stamped with the local time at which it is added, not with any time carried
        // by the item.
        var rows = items
            .Select(item => new ObservableEventQueueLogItem(item, DateTime.Now, scope))
            .ToList();
        if (rows.Count == 0)
        {
            return;
        }

        ResolvePlayerLogNames(rows);
        EventQueueLog.AddRange(rows);
    }

    /// <summary>
    /// Resolves, through the monitor, the player names of the rows that need them.
    /// </summary>
    private void ResolvePlayerLogNames(IEnumerable<ObservableEventQueueLogItem> rows)
    {
        // Only rows flagged NeedsNameResolution are sent. Their player numbers are deduplicated,
        // so each number is asked for once even if several rows share it.
        var rowsNeedingNames = rows.Where(row => row.NeedsNameResolution).ToList();
        if (rowsNeedingNames.Count == 0)
        {
            return;
        }

        var resolved = _monitor.ResolvePlayerNumbers(rowsNeedingNames.Select(row => row.PlayerNumber).Distinct());
        foreach (var row in rowsNeedingNames)
        {
            // A number the monitor did not return yields the default value of the dictionary's
            // value type, which is still passed to ApplyResolvedName.
            row.ApplyResolvedName(resolved.GetValueOrDefault(row.PlayerNumber));
        }
    }

    /// <summary>
    /// Logs a player name/number correction of a mobile scan device as a SetPlayerData(Base)
    /// event queue item: it is persisted with the event and shown in the event queue log.
    /// </summary>
    /// <param name="sessionGuid">The session the correction belongs to.</param>
    /// <param name="registration">The corrected player registration.</param>
    /// <param name="sentScope">The scope the correction was sent with.</param>
    private Task LogPlayerCorrectionAsync(string sessionGuid,
        PlayerRegistrationRecord registration, PlayerCorrectionScope sentScope)
    {
        // Wraps the single correction in a one-element collection and tags it with the mobile scan
        // device as its source.
        return LogPlayerCorrectionsAsync(B3I_Source.MobileScanDevice,
            [(sessionGuid, registration)], sentScope);
    }

    private async Task LogPlayerCorrectionsAsync(B3I_Source source,
        IReadOnlyCollection<(string SessionGuid, PlayerRegistrationRecord Registration)> corrections,
        PlayerCorrectionScope sentScope = PlayerCorrectionScope.Registration)
    {
        var eventGuid = CurrentDataConnectorEventGuid ?? EventGuid;
        if (string.IsNullOrEmpty(eventGuid) || corrections.Count == 0)
        {
            return;
        }

        // Computed once per call, so every correction in the payload is judged against the same
        // set.
        var sectionsWithPlayersPerRound = SectionsWithPlayersPerRound();
        // The sections of one payload may end up in different scopes: persist and log per
        // resulting scope.
        foreach (var byScope in corrections.GroupBy(
            correction => LogScopeFor(correction.Registration.SectionLetters, sentScope, sectionsWithPlayersPerRound)))
        {
            var items = byScope
                .Select(correction => ToPlayerLogItem(correction.SessionGuid, source, correction.Registration))
                .ToList();
            // Each scope group is persisted before its rows are added. An exception here
            // propagates, so neither this group's rows nor any later groups are logged.
            await ExternalRegistrationSupport.PersistEventQueueItems(eventGuid, items, byScope.Key);
            AddPlayerLogRows(items, byScope.Key);
        }
    }

    private static PlayerCorrectionScope LogScopeFor(string sectionLetters,
        PlayerCorrectionScope sentScope, IReadOnlySet<string> sectionsWithPlayersPerRound)
    {
        // An Event scope is kept as is. Any other sent scope is replaced by Round or Section,
        // depending on the section.
        if (sentScope == PlayerCorrectionScope.Event)
        {
            return PlayerCorrectionScope.Event;
        }
        // Example: sent as Registration, section "A" is in the per-round set and becomes Round;
        // section "B" is not and becomes Section.
        return sectionsWithPlayersPerRound.Contains(sectionLetters)
            ? PlayerCorrectionScope.Round
            : PlayerCorrectionScope.Section;
    }

    private static SetPlayerDataBaseEventQueueItem ToPlayerLogItem(string sessionGuid,
        B3I_Source source, PlayerRegistrationRecord registration)
    {
        // String concatenation in C# never yields null, so the pattern always matches and the
        // choice rests on the whitespace check. A first name null and a last name of spaces gives
        // a blank result, so a number-only item is built. Both item kinds use ToBridgemate and
        // Later.
        return registration.FirstName + registration.LastName is { } name && !name.IsNullOrWhiteSpace()
            ? new SetPlayerDataEventQueueItem(sessionGuid, 0, source,
                registration.SectionLetters, registration.TableNumber, B3I_Direction.ToBridgemate,
                registration.RoundNumber, B3I_Moment.Later, registration.PlayerNumber,
                registration.Position, registration.FirstName, registration.LastName)
            : new SetPlayerNumberEventQueueItem(sessionGuid, 0, source,
                registration.SectionLetters, registration.TableNumber,
                B3I_Direction.ToBridgemate, registration.RoundNumber, B3I_Moment.Later,
                registration.PlayerNumber, registration.Position);
    }

    /// <summary>
    /// Collects the boards with a calculated unlikely contract from the loaded session data:
    /// the whole session when no board numbers are given, else only the given boards.
    /// Only a calculated hit is cached.
    /// </summary>
    private void RefreshCalculatedSuspicionCache(ISet<int>? boardNumbers)
    {
        foreach (var session in DatabaseSessions)
        {
            foreach (var section in session.Sections)
            {
                foreach (var board in section.Boards)
                {
                    // A null set means every board in every loaded session is visited. A given set
                    // limits the visit to those board numbers.
                    if (boardNumbers is { } && !boardNumbers.Contains(board.BoardNumber))
                    {
                        continue;
                    }

                    var key = (board.SectionLetters, board.TableNumber, board.RoundNumber, board.BoardNumber);
                    // The entry for a visited board is added or removed to match the current
                    // calculation. Boards outside the given set keep whatever entry they already
                    // had.
                    if (board.HasUnlikelyContract)
                    {
                        _calculatedSuspectedBoards.Add(key);
                    }
                    else
                    {
                        _calculatedSuspectedBoards.Remove(key);
                    }
                }
            }
        }
    }

    /// <summary>
    /// Restores the cached calculated suspicion flags on the boards that were not recalculated
    /// and refreshes the tables whose boards changed.
    /// </summary>
    private void ReapplyCalculatedSuspicion(ISet<int>? recalculatedBoardNumbers)
    {
        // With an empty cache there is nothing to restore, so the loops are skipped.
        if (_calculatedSuspectedBoards.Count == 0)
        {
            return;
        }

        foreach (var session in DatabaseSessions)
        {
            foreach (var section in session.Sections)
            {
                foreach (var table in section.TablesInRound)
                {
                    var updated = false;
                    foreach (var board in table.Boards)
                    {
                        // Recalculated boards are skipped because their flags already come from
                        // the new calculation. A null set skips none.
                        if (recalculatedBoardNumbers is { } && recalculatedBoardNumbers.Contains(board.BoardNumber))
                        {
                            continue;
                        }

                        if (_calculatedSuspectedBoards.Contains(
                                (board.SectionLetters, board.TableNumber, board.RoundNumber, board.BoardNumber)))
                        {
                            // The result is accumulated with |= so that a table is refreshed once,
                            // and only when at least one of its boards actually changed.
                            updated |= board.RestoreSuspectedFlag();
                        }
                    }

                    if (updated)
                    {
                        table.RaiseAllPropertiesChanged();
                    }
                }
            }
        }
    }

    /// <summary>
    /// Applies the current suspicion level of each board (calculated, accepted or none) to the
    /// board result items which are already added to the log.
    /// </summary>
    private void ApplyCurrentSuspicionToEventQueue()
    {
        if (EventQueueLog.Count == 0)
        {
            return;
        }

        // Levels are taken from every loaded session. If two boards share a key, the later one
        // overwrites the earlier one.
        var suspicionByBoard = new Dictionary<(string, int, int, int), SuspicionLevel>();
        foreach (var session in DatabaseSessions)
        {
            foreach (var section in session.Sections)
            {
                foreach (var board in section.Boards)
                {
                    // A calculated hit outranks an accepted one, and an accepted one outranks
                    // none.
                    var level = board.HasUnlikelyContract
                        ? SuspicionLevel.Calculated
                        : board.HasAcceptedUnlikelyContract
                            ? SuspicionLevel.Accepted
                            : SuspicionLevel.None;
                    suspicionByBoard[(board.SectionLetters, board.TableNumber, board.RoundNumber, board.BoardNumber)] = level;
                }
            }
        }
        foreach (var item in EventQueueLog)
        {
            // Erased rows, non-board rows and rows whose board is not loaded keep their current
            // level.
            if (!item.Erased && item.IsBoardResult &&
                suspicionByBoard.TryGetValue((item.SectionLetters, item.TableNumber, item.RoundNumber, item.BoardNumber), out var suspicionLevel))
            {
                item.SuspicionLevel = suspicionLevel;
            }
        }
    }

    public RangeObservableCollection<string> FilterableSections
    {
        get => _filterableSections;
        set
        {
            // Always notifies, even when the same collection is assigned again.
            _filterableSections = value;
            OnPropertyChanged(nameof(FilterableSections));
        }
    }

    public bool ShowDebugTools
    {
        get => _showDebugTools;
        // The setter is private; within this class it is changed through SetDebugTools.
        private set
        {
            if (value == _showDebugTools) return;
            _showDebugTools = value;
            OnPropertyChanged(nameof(ShowDebugTools));
        }
    }

    public bool ShowDataConnectorSwitch
    {
        get => _showDataConnectorSwitch;
        private set
        {
            if (value == _showDataConnectorSwitch) return;
            _showDataConnectorSwitch = value;
            OnPropertyChanged(nameof(ShowDataConnectorSwitch));
            // ShowDataConnectorGroup is derived from this flag, so its change is raised here as
            // well.
            OnPropertyChanged(nameof(ShowDataConnectorGroup));
        }
    }

    public bool ShowDataConnectorGroup
    {
        get
        {
            // Shown when the data connector is in use, or when the debug switch for it is visible.
            return UseDataConnector || ShowDataConnectorSwitch;
        }
    }

    public bool ShowMainUIText
    {
        get => _showMainUIText;
        set
        {
            if (value == _showMainUIText) return;
            _showMainUIText = value;
            OnPropertyChanged(nameof(ShowMainUIText));
        }
    }

    /// <summary>
    /// The text that can be visible in the Ribbon.
    /// <see cref="MainUITextInfoLevel"/>MainUITextInfoLevel for the text indicating the severity of the message/>
    /// <see cref="ShowMainUIText"/>ShowMainUIText indicates whether the text is to be shown or not/>
    /// <see cref="AnimateMainUIText"/>AnimateMainUIText indicates whether the text is to be animated or not/>
    /// </summary>
    public string MainUIText
    {
        get => _mainUIText;
        set
        {
            // Always notifies, even for an unchanged text.
            _mainUIText = value;
            OnPropertyChanged(nameof(MainUIText));
        }
    }

    public InfoLevel MainUITextInfoLevel
    {
        get => _mainUITextInfoLevel;
        set
        {
            if (value == _mainUITextInfoLevel) return;
            _mainUITextInfoLevel = value;
            OnPropertyChanged(nameof(MainUITextInfoLevel));
        }
    }

    public bool AnimateMainUIText
    {
        get => _animateMainUIText;
        set
        {
            if (value == _animateMainUIText) return;
            _animateMainUIText = value;
            OnPropertyChanged(nameof(AnimateMainUIText));
        }
    }

    public string StatusText
    {
        get => _statusText;
        set
        {
            // Always notifies, even for an unchanged text.
            _statusText = value;
            OnPropertyChanged(nameof(StatusText));
        }
    }

    /// <summary>
    /// Determines whether the BridgemateApp options are shown or hidden.
    /// Showing the BridgemateApp options hides the EventsOverview.
    /// </summary>
    public bool ShowBridgemateAppOptions
    {
        get => _showBridgemateAppOptions;
        set
        {
            if (value == _showBridgemateAppOptions) return;
            _showBridgemateAppOptions = value;
            // Switching on hides the events overview. Switching off leaves the overview as it is.
            if (_showBridgemateAppOptions)
            {
                ShowDatabaseEventsOverview = false;
            }
            OnPropertyChanged(nameof(ShowBridgemateAppOptions));
        }        
    }

    public bool ShowDatabaseEventsOverview
    {
        get => _showEventsOverview;
        set
        {
            if (value == _showEventsOverview) return;
            _showEventsOverview = value;
            // The notification is raised before the side effects below run.
            OnPropertyChanged(nameof(ShowDatabaseEventsOverview));
            if (_showEventsOverview)
            {
                // Opening the overview closes the import and export panes and the server details,
                // then builds the data connector event overview. Closing it discards
                // EventSelectionViewmodel.
                ImportHandrecordsVisible = false;
                ExportHandrecordsVisible = false;
                ShowServerDetails = false;
                CreateDataConnectorEventOverview();
            }
            else
            {
                EventSelectionViewmodel = null;
            }
        }        
    }
    public bool ShowServerDetails
    {
        get => _showServerDetails;
        set
        {
            if (value == _showServerDetails) return;
            _showServerDetails = value;
            OnPropertyChanged(nameof(ShowServerDetails));
            if (_showServerDetails)
            {
                // Showing server details hides the app options. That setter in turn hides the
                // events overview only when the options are turned on.
                ShowBridgemateAppOptions = false;
            }
        }
    }

    private void SetShowServerDetails()
    {
        // Server details are shown when any of the four server kinds is selected. The Bridgemate2
        // check also requires that such a server is listed.
        ShowServerDetails = IsBridgemate2ServerSelected
            || IsBridgemate3ServerSelected
            || IsAppServerSelected
            || IsMockServerSelected;
    }
    
    public bool ExportHandrecordsVisible
    {
        get => _exportHandrecordsVisible;
        set
        {
            if (value == _exportHandrecordsVisible) return;
            _exportHandrecordsVisible = value;
            OnPropertyChanged(nameof(ExportHandrecordsVisible));
            // Import and export are kept mutually exclusive. Turning one on while the other is on
            // turns the other off through its own setter, which also raises the combined flag.
            if (_exportHandrecordsVisible && ImportHandrecordsVisible)
            {
                ImportHandrecordsVisible = false;
            }
            // The combined flag is raised on every real change of this pane, including a change to
            // false.
            OnPropertyChanged(nameof(ImportExportHandrecordsVisible));
        }
    }

    public bool ImportHandrecordsVisible
    {
        get => _importHandrecordsVisible;
        set
        {
            if (value == _importHandrecordsVisible) return;
            _importHandrecordsVisible = value;
            OnPropertyChanged(nameof(ImportHandrecordsVisible));
            if (_importHandrecordsVisible && ExportHandrecordsVisible)
            {
                ExportHandrecordsVisible = false;
            }
            OnPropertyChanged(nameof(ImportExportHandrecordsVisible));
        }
    }

    public bool ImportExportHandrecordsVisible
    {
        get => ImportHandrecordsVisible || ExportHandrecordsVisible;
    }

    public SortableObservableCollection<ObservableServer> Servers { get; set; }

    public bool HasBridgemate2Server => Servers.Any(s => s.ServerType == ServerInfo.BridgemateServerType.Bridgemate2);
    /// <summary>
    /// Updating is only possible before an event has been loaded, and only with a Bridgemate2
    /// server in the list.
    /// </summary>
    public bool CanBridgemate2BeUpdated => HasBridgemate2Server && !HasEventBeenLoaded;

    public bool IsBridgemate2ServerSelected
    {
        // The stored flag counts only while a Bridgemate2 server is listed, so this can read false
        // even after true was stored. The setter compares against the stored field, not against
        // this getter.
        get => _isBridgemate2ServerSelected && Bridgemate2Server is not null;
        set
        {
            if (value == _isBridgemate2ServerSelected) return;
            _isBridgemate2ServerSelected = value;
            OnPropertyChanged(nameof(IsBridgemate2ServerSelected));
            // Server details are evaluated first. Then the other server selections are cleared, so
            // at most one kind stays selected.
            SetShowServerDetails();
            if (value)
            {
                IsBridgemate3ServerSelected = false;
                IsAppServerSelected = false;
                IsMockServerSelected = false;
                OnPropertyChanged(nameof(Bridgemate2Server));
            }
        }
    }

    /// <summary>
    /// SingleOrDefault throws when more than one Bridgemate2 server is in the list, and returns
    /// null when there is none.
    /// </summary>
    public ObservableServer? Bridgemate2Server => Servers.SingleOrDefault(s => s.ServerType == ServerInfo.BridgemateServerType.Bridgemate2);
}
