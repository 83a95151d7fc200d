/*
 * Implements several features of the main viewmodel. It copies later-round player registrations
 * onto the round-1 seat rows. It refreshes hand records inside the existing scoring groups. It
 * restores and forwards TD-call state to the Bridgemates, pagers and active servers. It opens
 * firewall rules for the round-timer host and reports the host's status. It also exposes the
 * live-rankings settings, which write straight through to the application settings. The code
 * shares `_reader`, `Seats`, `BridgematesViewmodel` and `_applicationSettings`, and changing some
 * live-rankings settings stops or restarts the running page in the background.
 */
using BellaLin.BCS.Net.Application.Common.Interfaces;
using BellaLin.BCS.UI.Reporting;
using BellaLin.Bridgemate3.Infrastructure.Common;
using BellaLin.Bridgemate3.Infrastructure.Helpers;
using BellaLin.Bridgemate3.Infrastructure.Interfaces;
using BellaLin.Bridgemate3.Infrastructure.Models;
using BellaLin.Bridgemate3.Infrastructure.Models.EventQueue;
using BellaLin.Framework.Net5.Extensions;
using BellaLin.Framework.Net5.Interfaces;
using BellaLin.Framework.WinUI.Commands;
using BellaLin.Framework.WinUI.Extensions;
using BellaLin.Framework.WinUI.Helpers;
using BellaLin.Framework.WinUI.Viewmodels;
using BridgeTimerControls.Viewmodels;
using BM3Infrastructure.Enums;

using LogCategory = BellaLin.BCS.Net.Application.Common.Interfaces.LogCategory;

namespace BellaLin.BCS.UI.Viewmodels;

public partial class Viewmodel : NotifyingObject, IStoreBoardResultInDatabase
{
    #region properties

    /// <summary>
    /// Maps each registration for round 2 or later to the round-1 seat of the same pair and copies
    /// the player details onto it. Registrations are skipped when their section stores
    /// participations per round, when the section is a team or individual section, or when no seat
    /// with a pair number matches. For example, with two winners, an East registration of pair 5
    /// fills the round-1 East seat of pair 5. Without two winners, the same registration fills the
    /// first round-1 North or East seat of pair 5 found in Seats.
    /// </summary>
    private void ShowLaterRoundRegistrationsInRoundOne(IReadOnlyCollection<PlayerRegistrationRecord> registrations)
    {
        // With no registration past round 1, none of the lookups below are built.
        List<PlayerRegistrationRecord> laterRoundRegistrations = registrations.Where(registration => registration.RoundNumber > 1).ToList();
        if (laterRoundRegistrations.Count == 0)
            return;

        IReadOnlySet<string> sectionsWithExplicitParticipations = SectionsWithPlayersPerRound();
        // Grouping before ToDictionary keeps the first section for a duplicate letter instead of
        // throwing on the repeated key.
        Dictionary<string, SectionModel> sectionsByLetter = GetSections()
            .GroupBy(section => section.SectionLetterId)
            .ToDictionary(group => group.Key, group => group.First());
        // Keyed by SeatKey so the tuple lookup below finds a registration's own seat in its own
        // round; duplicate keys keep the first seat.
        Dictionary<(string, int, int, B3I_Direction), ObservableSeat> seatsByIdentity = Seats
            .GroupBy(SeatKey)
            .ToDictionary(group => group.Key, group => group.First());

        foreach (PlayerRegistrationRecord registration in laterRoundRegistrations)
        {
            if (sectionsWithExplicitParticipations.Contains(registration.SectionLetters))
                continue;

            if (!sectionsByLetter.TryGetValue(registration.SectionLetters, out SectionModel? section) || IsIndividual(section))
                continue;

            // The registration's seat supplies the pair number, so a seat without an int
            // PairNumber leaves nothing to match in round 1.
            if (!seatsByIdentity.TryGetValue((registration.SectionLetters, registration.TableNumber, registration.RoundNumber, registration.Position), out ObservableSeat? seat) || seat.PairNumber is not int pair)
                continue;

            bool twoWinners = section.Winners == WinnersType.TwoWinners;
            bool registeredNorthSouth = registration.Position is B3I_Direction.North or B3I_Direction.South;
            // North and East count as the first player of a pair, South and West as the second.
            bool firstPlayerOfPair = registration.Position is B3I_Direction.North or B3I_Direction.East;

            // Winners type decides which round-1 row the registration lands on: with two winners
            // the pair keeps its side, otherwise only the player's place within the pair counts.
            ObservableSeat? match = Seats.FirstOrDefault(seat =>
                seat.SectionLetters == registration.SectionLetters &&
                seat.RoundNumber == 1 &&
                seat.PairNumber == pair &&
                (!twoWinners || (seat.Position is B3I_Direction.North or B3I_Direction.South) == registeredNorthSouth) &&
                (seat.Position is B3I_Direction.North or B3I_Direction.East) == firstPlayerOfPair);

            if (match is null)
                continue;

            // Only the player fields are copied; the round-1 seat keeps its position, table and
            // pair.
            match.PlayerNumber = registration.PlayerNumber;
            match.FirstName = registration.FirstName;
            match.LastName = registration.LastName;
            match.Status = registration.Status;
            match.Source = registration.Source;
            match.DateTime = registration.DateTime;
        }
    }

    /// <summary>Team sections and sections with an individual movement.</summary>
    private static bool IsIndividual(SectionModel section) =>
        section.GameType == GameTypes.Team ||
        section.Tables.SelectMany(table => table.Rounds).SelectMany(round => round.Movements).Any(movement => movement.IsIndividual());

    /// <summary>
    /// Prefixes the message with "Seating: " and logs it from the WinUI source under the
    /// SeatAssignment category.
    /// </summary>
    private void LogSeatingStep(string message) =>
        AddToLog($"Seating: {message}", B3I_Source.WinUI, LogCategory.SeatAssignment);

    /// <summary>Sections whose participations are stored per round; their
    /// Seats rows are left as they are.</summary>
    private IReadOnlySet<string> SectionsWithPlayersPerRound() =>
        _reader?.GetSectionLettersWithExplicitParticipations() ?? new HashSet<string>();

    /// <summary>
    /// The tuple order (section, table, round, direction) must match the key built in the lookup of
    /// ShowLaterRoundRegistrationsInRoundOne.
    /// </summary>
    private static (string SectionLetter, int TableNumber, int Round, B3I_Direction Direction) SeatKey(ObservableSeat record) =>
        (record.SectionLetters, record.TableNumber, record.RoundNumber, record.Position);

    /// <summary>
    /// Replaces the handrecords of each ObservableScoringGroup in place with
    /// those read from the database, without recreating the groups.
    /// </summary>
    private async Task UpdateHandrecordsInPlace()
    {
        // Without an open reader there is nothing to read, so the groups are left unchanged.
        if (_reader is null)
            return;
        // The full read runs on the thread pool so the calling thread is not held up; a null
        // result leaves every group as it was.
        ModelBasedEventData? eventData = await Task.Run(() => _reader.GetFullSessions());
        if (eventData is null)
            return;
        foreach (var group in DatabaseScoringGroups)
        {
            // Groups are matched by id. A group with no matching model is passed an empty
            // sequence.
            ScoringGroupModel? modelGroup = eventData.ScoringGroups.FirstOrDefault(sg => sg.ScoringGroupId == group.Id);
            var newHandrecords = (modelGroup?.HandRecords ?? []).Select(hr => hr.GetHandrecord());
            group.UpdateHandrecords(newHandrecords);
        }
    }

    /// <summary>
    /// Restores pager and Bridgemate td-call state from the open event's reader,
    /// after a database refresh.
    /// </summary>
    private void ApplyOutstandingTdCallsToBridgemates(ModelBasedEventData cachedEventData, List<BridgemateViewmodel> oldBridgemates)
    {
        // With no Bridgemates viewmodel there is nothing to update, and pagers are not launched
        // either.
        if (BridgematesViewmodel is null)
            return;

        // Calls whose status is None are not outstanding and are left out.
        List<TDCallModel> outstandingTdCalls = [.. _reader.GetTDCallsFromId().Where(c => c.Status != TDCallStatus.None)];
        // One group per section, table and round, so each Bridgemate gets a single status even
        // when several calls are stored for it.
        var bridgemateTdCalls = outstandingTdCalls.GroupBy(c => new { c.SectionLetterId, c.TableNumberId, c.RoundId });
        foreach (var group in bridgemateTdCalls)
        {
            // In each group, the call with the greatest TDCallStatus value sets the Bridgemate's
            // status.
            TDCallModel latest = group.OrderByDescending(call => call.Status).First();
            BridgematesViewmodel.UpdateBridgemateTDCallStatus(latest.SectionLetterId, latest.TableNumberId, default(B3I_Source), latest.Status);
            // A pager is launched only for a call still in the New status.
            if (latest.Status == TDCallStatus.New)
                PagersViewmodel!.LaunchPager(latest.SectionLetterId, latest.TableNumberId, latest.RoundId);
        }

        // When the event holds no outstanding calls, the calls shown on the Bridgemates
        // before the refresh are put back, so a refresh alone does not clear them.
        if (outstandingTdCalls.Count == 0)
        {
            // Reads the status from the Bridgemate instances held before the refresh and applies
            // it to the current ones by section and table.
            foreach (BridgemateViewmodel bridgemate in oldBridgemates.Where(bm => bm.HasTDCall()))
                BridgematesViewmodel.UpdateBridgemateTDCallStatus(bridgemate.SectionLetters, bridgemate.TableNumber, default(B3I_Source), bridgemate.TdCallStatus);
        }

        // The list is reordered only when at least one Bridgemate shows a call.
        if (BridgematesViewmodel.Bridgemates.Any(b => b.HasTDCall()))
            BridgematesViewmodel.OrderByTdCall();
    }

    /// <summary>
    /// Inserts a td-call row into the local database and passes it on to the
    /// active servers as a CallTD event-queue item.
    /// </summary>
    private async void OnTdCallChanged(object sender, BridgemateViewmodel bm)
    {
        // Only handle "raise" transitions (TdCallStatus != none).
        if (!bm.HasTDCall())
            return;

        // CallTD between rounds (Bridgemate set to "no round playing"): attributed to
        // round 1.
        int currentRoundNumber = DatabaseSessions
            .SelectMany(session => session.Sections)
            .Where(section => section.Letter == bm.SectionLetters)
            .SelectMany(section => section.Tables)
            .Where(table => table.TableNumber == bm.TableNumber)
            .Select(table => table.CurrentRound?.RoundNumber)
            .FirstOrDefault(roundNumber => roundNumber is not null) ?? 1;
        // The call is stored against the table itself (direction Here) with the status the
        // Bridgemate now shows.
        TDCallModel tdCallModel = new(bm.SectionLetters, bm.TableNumber, currentRoundNumber)
        {
            Direction = B3I_Direction.Here,
            Status = bm.TdCallStatus
        };

        // The local row is written before the event-queue item is built, so the database holds the
        // call before the servers are told.
        await InsertOrUpdateTDCallAsync(tdCallModel);

        // Carries the same session, section, table, round and status as the stored row, with the
        // WinUI source.
        CallTDEventQueueItem eventQueueItem = new(
            bm.SessionGuid,
            -1,
            B3I_Source.WinUI,
            bm.SectionLetters,
            bm.TableNumber,
            B3I_Direction.Here,
            currentRoundNumber,
            true)
        {
            TDCallStatus = bm.TdCallStatus
        };
        // This call is not awaited, so the handler returns without waiting for the servers to
        // handle the item.
        _monitor.HandleTdCallEventQueueItemAsync(eventQueueItem, ActiveServerTypes());
    }

    /// <summary>
    /// Assigned from outside; it stays null until set.
    /// </summary>
    public Func<PrintPayload, Task>? ShowReport { get; set; }

    /// <summary>
    /// Like the print commands below, it is nullable and settable, so it is null until assigned.
    /// </summary>
    public AsyncCommand? ToggleLiveRankingsCommand { get; set; }

    public AsyncCommand? PrintRankingsCommand { get; set; }
    public AsyncCommand<ObservablePair>? PrintPairResultsCommand { get; set; }
    public AsyncCommand<IReadOnlyList<ObservablePair>>? PrintPairsResultsCommand { get; set; }
    public AsyncCommand<ObservableSection>? PrintSectionResultsCommand { get; set; }

    /// <summary>Opens the round-timer web control (TCP host + serving page) up to
    /// the local network: inbound firewall allow rules for the host port and,
    /// when the timer page is served, port+1.</summary>
    public AsyncCommand? AllowRemoteTimerConnectionsCommand { get; set; }

    /// <summary>
    /// Returns without action when no round timer is selected or its host port is 0 or less. A rule
    /// is created only when RuleExistsAsync reports none. The page rule uses the next port: host
    /// port 8080 gives a web rule on 8081.
    /// </summary>
    private async Task AllowRemoteTimerConnections()
    {
        BridgeTimerViewmodel? timer = SelectedRoundTimer?.BridgeTimerViewmodel;
        if (timer is null)
            return;
        int port = timer.TimeHostPortNumber;
        if (port <= 0)
            return;

        bool hostRuleExists = await FirewallHelper.RuleExistsAsync(port, TimerHostFirewallRuleName);
        if (!hostRuleExists)
            await FirewallHelper.EnsureRuleAsync(port, TimerHostFirewallRuleName);

        // The second rule is added only while the timer page is served.
        if (timer.ServeTimerWebPage)
        {
            int webPort = port + 1;
            bool webRuleExists = await FirewallHelper.RuleExistsAsync(webPort, TimerWebFirewallRuleName);
            if (!webRuleExists)
                await FirewallHelper.EnsureRuleAsync(webPort, TimerWebFirewallRuleName);
        }

        // Re-reads the status so the panel shows the rules just added.
        await RefreshTimerHostStatusAsync();
    }

    /// <summary>Re-reads "is the timer host / page serving / firewall open"
    /// into <see cref="TimerHostStatus"/> (scheduling tab, timer options).</summary>
    public AsyncCommand? RefreshTimerHostStatusCommand { get; set; }

    /// <summary>
    /// Clears HasStatus when no timer is selected, remote control is not selected, or the port is 0
    /// or less. Otherwise it probes the host port and the port after it, checks the firewall rules,
    /// and fills every text and flag before setting HasStatus.
    /// </summary>
    public async Task RefreshTimerHostStatusAsync()
    {
        TimerHostStatusViewmodel status = TimerHostStatus;
        BridgeTimerViewmodel? timer = SelectedRoundTimer?.BridgeTimerViewmodel;
        if (timer is null || !timer.ServerRemoteControlSelected || timer.TimeHostPortNumber <= 0)
        {
            status.HasStatus = false;
            return;
        }

        int hostPort = timer.TimeHostPortNumber;
        int webPort = hostPort + 1;
        bool webEnabled = timer.ServeTimerWebPage;
        bool hostUp = BridgeTimerViewmodel.IsPortListening(hostPort);
        // The web port is probed even when serving is off, so a page still listening after being
        // disabled can be reported.
        bool webUp = BridgeTimerViewmodel.IsPortListening(webPort);
        // Both rule checks are started before either is awaited, so they run at the same time.
        Task<bool> hostRuleTask = FirewallHelper.RuleExistsAsync(hostPort, TimerHostFirewallRuleName);
        // When the page is not served, the web rule counts as present, so only the host rule
        // decides FirewallUp.
        Task<bool> webRuleTask = webEnabled ? FirewallHelper.RuleExistsAsync(webPort, TimerWebFirewallRuleName) : Task.FromResult(true);
        bool hostRule = await hostRuleTask;
        bool webRule = await webRuleTask;

        status.HostUp = hostUp;
        // The verified wording is used when the timer reports the host as confirmed running.
        status.HostText = hostUp
            ? String.Format(timer.IsHostConfirmedRunning
                ? SafeResourceLoader.Instance.GetString("RoundTimerOptions_Status_HostRunningVerified")
                : SafeResourceLoader.Instance.GetString("RoundTimerOptions_Status_HostRunning"), hostPort)
            : String.Format(SafeResourceLoader.Instance.GetString("RoundTimerOptions_Status_HostNotRunning"), hostPort);
        // The web row appears when serving is on or the port still listens. WebUp needs both.
        status.ShowWebRow = webEnabled || webUp;
        status.WebUp = webEnabled && webUp;
        status.WebText = webEnabled
            ? String.Format(webUp ? SafeResourceLoader.Instance.GetString("RoundTimerOptions_Status_WebServed") : SafeResourceLoader.Instance.GetString("RoundTimerOptions_Status_WebNotServed"), webPort)
            : String.Format(SafeResourceLoader.Instance.GetString("RoundTimerOptions_Status_WebDisabledStillServed"), webPort);

        status.FirewallUp = hostRule && webRule;
        // When a rule is missing and the host rule exists, the web rule is the one missing. For
        // example, if both rules are absent, only the host-rule text is shown, with the host port.
        status.FirewallText = status.FirewallUp
            ? String.Format(webEnabled ? SafeResourceLoader.Instance.GetString("RoundTimerOptions_Status_FirewallOkBoth") : SafeResourceLoader.Instance.GetString("RoundTimerOptions_Status_FirewallOkHost"), hostPort, webPort)
            : hostRule
                ? String.Format(SafeResourceLoader.Instance.GetString("RoundTimerOptions_Status_FirewallNoWeb"), webPort)
                : String.Format(SafeResourceLoader.Instance.GetString("RoundTimerOptions_Status_FirewallNoHost"), hostPort);

        // Advice is chosen in a fixed order: host not running, then the page state not matching
        // the setting, then the firewall. AllGood becomes true only when none of these applies.
        status.AllGood = false;
        if (!hostUp)
            status.Advice = SafeResourceLoader.Instance.GetString("RoundTimerOptions_Advice_StartHost");
        else if (webEnabled && !webUp)
            status.Advice = SafeResourceLoader.Instance.GetString("RoundTimerOptions_Advice_RestartToServe");
        else if (!webEnabled && webUp)
            status.Advice = SafeResourceLoader.Instance.GetString("RoundTimerOptions_Advice_RestartToStop");
        else if (!status.FirewallUp)
            status.Advice = SafeResourceLoader.Instance.GetString("RoundTimerOptions_Advice_Firewall");
        else
        {
            status.AllGood = true;
            status.Advice = SafeResourceLoader.Instance.GetString("RoundTimerOptions_Advice_AllGood");
        }
        // Set last, after every field has been filled.
        status.HasStatus = true;
    }

    /// <summary>
    /// Writes through to the application settings; setting the same value does nothing. If the
    /// rankings server is running, a warning is logged and the page is stopped in the background,
    /// with errors passed to CommandErrorLogger. The page is not restarted here.
    /// </summary>
    public int LiveRankingsPort
    {
        get => _applicationSettings.LiveRankingsPort;
        set
        {
            if (value == _applicationSettings.LiveRankingsPort)
                return;
            _applicationSettings.LiveRankingsPort = value;
            OnPropertyChanged(nameof(LiveRankingsPort));
            if (_rankingsWebServer is not null && _rankingsWebServer.IsRunning)
            {
                AddToLog($"Live rankings port changed; the page was stopped. Start it again to bind the new port.", B3I_Source.WinUI, LogCategory.SCLiveResults, LogLevel.Warning);
                StopLiveRankingsPageAsync().FireAndForgetSafeAsync(CommandErrorLogger);
            }
        }
    }

    /// <summary>
    /// Raises change notifications for the two properties derived from it, then calls
    /// RestartLiveRankingsIfRunningAsync without awaiting, passing errors to CommandErrorLogger.
    /// </summary>
    public bool LiveRankingsLanAccessible
    {
        get => _applicationSettings.LiveRankingsLanAccessible;
        set
        {
            if (value == _applicationSettings.LiveRankingsLanAccessible)
                return;
            _applicationSettings.LiveRankingsLanAccessible = value;
            OnPropertyChanged(nameof(LiveRankingsLanAccessible));
            OnPropertyChanged(nameof(LiveRankingsLocalOnly));
            OnPropertyChanged(nameof(LiveRankingsShareOverLan));
            RestartLiveRankingsIfRunningAsync().FireAndForgetSafeAsync(CommandErrorLogger);
        }
    }

    /// <summary>
    /// Setting false does nothing; LAN access is turned on through LiveRankingsShareOverLan.
    /// </summary>
    public bool LiveRankingsLocalOnly
    {
        get => !LiveRankingsLanAccessible;
        set
        {
            if (value)
                LiveRankingsLanAccessible = false;
        }
    }

    /// <summary>
    /// Mirrors LiveRankingsLanAccessible, and only assigns it when the value differs.
    /// </summary>
    public bool LiveRankingsShareOverLan
    {
        get => LiveRankingsLanAccessible;
        set
        {
            if (value != LiveRankingsLanAccessible)
                LiveRankingsLanAccessible = value;
        }
    }

    /// <summary>
    /// Writes through to the application settings; the change takes no other action here.
    /// </summary>
    public bool LiveRankingsOpenInBrowser
    {
        get => _applicationSettings.LiveRankingsOpenInBrowser;
        set
        {
            if (value == _applicationSettings.LiveRankingsOpenInBrowser)
                return;
            _applicationSettings.LiveRankingsOpenInBrowser = value;
            OnPropertyChanged(nameof(LiveRankingsOpenInBrowser));
        }
    }

    /// <summary>
    /// Writes through to the application settings; no rule is added by this setter.
    /// </summary>
    public bool LiveRankingsAddFirewallRule
    {
        get => _applicationSettings.LiveRankingsAddFirewallRule;
        set
        {
            if (value == _applicationSettings.LiveRankingsAddFirewallRule)
                return;
            _applicationSettings.LiveRankingsAddFirewallRule = value;
            OnPropertyChanged(nameof(LiveRankingsAddFirewallRule));
        }
    }

    /// <summary>
    /// Also notifies LiveRankingsButtonText, whose value depends on this flag.
    /// </summary>
    public bool IsLiveRankingsRunning
    {
        get => _isLiveRankingsRunning;
        private set
        {
            if (_isLiveRankingsRunning == value)
                return;
            _isLiveRankingsRunning = value;
            OnPropertyChanged(nameof(IsLiveRankingsRunning));
            OnPropertyChanged(nameof(LiveRankingsButtonText));
        }
    }

    /// <summary>
    /// Set privately; notifies only when the value actually changes.
    /// </summary>
    public string? LiveRankingsUrl
    {
        get => _liveRankingsUrl;
        private set
        {
            if (_liveRankingsUrl == value)
                return;
            _liveRankingsUrl = value;
            OnPropertyChanged(nameof(LiveRankingsUrl));
        }
    }

    #endregion properties
}
