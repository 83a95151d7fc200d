using System.Diagnostics;
using BellaLin.BCS.Net.Application.Common;
using BellaLin.Bridgemate3.Infrastructure.Interfaces;
using BellaLin.Bridgemate3.Infrastructure.Models.EventQueue;
using BellaLin.Bridgemate3.Infrastructure.Models;
using static BellaLin.Bridgemate3.Infrastructure.ValueTypes.ServerInfo;
using BellaLin.Framework.Net5.Extensions;
using BellaLin.Framework.Net5.Interfaces;

namespace BellaLin.BCS.Net.Application.Net;

/// <summary>
/// One periodic pass of the synchronization: event-queue harvest, table-domain update,
/// name/handrecord import, external (Scoring Program + data connector) import and the
/// monitor refresh decisions. Every side-effectful step is an explicit dependency.
/// </summary>
public sealed class SynchronizationCycle
{
    private readonly ClientServerMonitor _monitor;
    private readonly Action<string, BM3Infrastructure.Enums.B3I_Source, Common.Interfaces.LogCategory, LogLevel, Exception?> _addToLog;
    private readonly EventQueueLogger _eventQueueLogger;
    private readonly Common.Logging.UpdatesLoggerBase _updatesLogger;
    private readonly Func<Task> _onMovementUpdateFailed;
    private readonly Func<IReadOnlyList<EventQueueItem>, Task>? _persistEventQueueItems;

    /// <summary>
    /// A dequeued board result, forwarded from the inner <see cref="Synchronizer"/>.
    /// </summary>
    public event EventHandler<BoardEventQueueItem>? BoardResultDequeued;

    public SynchronizationCycle(
        ClientServerMonitor monitor,
        Action<string, BM3Infrastructure.Enums.B3I_Source, Common.Interfaces.LogCategory, LogLevel, Exception?> addToLog,
        EventQueueLogger eventQueueLogger,
        Common.Logging.UpdatesLoggerBase updatesLogger,
        Func<Task> onMovementUpdateFailed,
        Func<IReadOnlyList<EventQueueItem>, Task>? persistEventQueueItems = null)
    {
        _monitor = monitor;
        _addToLog = addToLog;
        _eventQueueLogger = eventQueueLogger;
        _updatesLogger = updatesLogger;
        _onMovementUpdateFailed = onMovementUpdateFailed;
        _persistEventQueueItems = persistEventQueueItems;
    }

    public async Task<SynchronizationOutcome> RunAsync(
        IEnumerable<IBridgemateServer> activeServers,
        bool includeBackupResultsForOwnServer,
        bool enqueuedResults,
        bool refreshRequested,
        CancellationToken cancellationToken)
    {
        // One stopwatch is reused with Stop, Log and Restart around each stage, so every logged
        // time covers only its own stage.
        var synchStopwatch = new Stopwatch();

        var servers = activeServers.ToList();
        var serverTypes = servers.Select(server => server.ServerType).ToList();

        // A fresh Synchronizer per pass, so its enqueuedResults flag and its subscription never
        // outlive this call; the handler is detached in the finally block.
        var synchronizer = new Synchronizer(_monitor, _addToLog, _eventQueueLogger, enqueuedResults, _persistEventQueueItems);
        synchronizer.BoardResultDequeued += OnBoardResultDequeued;

        try
        {
            // --- Event queues ---------------------------------------------------------
            synchStopwatch.Start();
            var harvest = await synchronizer.ProcessEventqueues(servers, includeBackupResultsForOwnServer);
            cancellationToken.ThrowIfCancellationRequested();

            var boardResultsForMonitors = harvest.NewBoardResults;
            // The deleted results are appended to the harvest's own NewBoardResults list, so after
            // this line the harvest's NewBoardResults also holds the deletions and the external
            // results added further down.
            boardResultsForMonitors.AddRange(harvest.DeletedBoardResults);

            var newRankings = harvest.Rankings;
            var newPlayerRankings = harvest.PlayerRankings;
            var topPerScoringGroup = harvest.TopsPerScoringGroup;
            var newNamesProcessed = harvest.NewPlayerData;
            var newHandrecordsProcessed = harvest.NewHandrecords;

            synchStopwatch.Stop();
            Log($"Time to process new events: {synchStopwatch.ElapsedMilliseconds}ms",
                Common.Interfaces.LogCategory.Performance, harvest.AnyEventsProcessed);
            synchStopwatch.Restart();

            // --- Table domain ----------------------------------------------------------
            cancellationToken.ThrowIfCancellationRequested();
            var movementUpdatesProcessed = await synchronizer.UpdateTableDomainData(_updatesLogger);
            // Checked after the table-domain update, which is expected to raise the pending flag;
            // the failure callback runs inside the pass, before names are imported.
            if (MovementUpdateFailure.NotificationPending)
            {
                await _onMovementUpdateFailed();
            }
            synchStopwatch.Stop();
            Log($"Time to update new tabledomain data: {synchStopwatch.ElapsedMilliseconds}",
                Common.Interfaces.LogCategory.Performance, movementUpdatesProcessed.NewTableData);
            synchStopwatch.Restart();

            // --- Names ----------------------------------------------------------------
            var newNamesFromScoringProgram = false;
            // NewSession is also part of IsMovementUpdate and NeedsFullRefresh, so skipping the
            // name update here still leads to a full monitor rebuild.
            if (!movementUpdatesProcessed.NewSession)
            {
                // Names do not need to be updated anymore when there is a new session,
                // since updates made in the previous session are not accounted for anyway,
                // and players may have moved on to other tables.
                cancellationToken.ThrowIfCancellationRequested();
                newNamesFromScoringProgram = await synchronizer.UpdateNames(movementUpdatesProcessed.NewTableData, serverTypes, _updatesLogger);
                // A name change from either the event queues or the scoring program counts;
                // NamesFromScoringProgram keeps the second source apart for the consumers.
                newNamesProcessed = newNamesProcessed || newNamesFromScoringProgram;
            }

            synchStopwatch.Stop();
            Log($"Time to process new names: {synchStopwatch.ElapsedMilliseconds}ms",
                Common.Interfaces.LogCategory.Performance, newNamesProcessed);
            synchStopwatch.Restart();

            // --- Handrecords ----------------------------------------------------------
            newHandrecordsProcessed = newHandrecordsProcessed || await synchronizer.UpdateHandrecords(serverTypes, _updatesLogger);

            synchStopwatch.Stop();
            Log($"Time to process new handrecords: {synchStopwatch.ElapsedMilliseconds} ms",
                Common.Interfaces.LogCategory.Performance, newHandrecordsProcessed);
            synchStopwatch.Restart();

            // --- External (Scoring Program + data connector) -------------------------
            cancellationToken.ThrowIfCancellationRequested();
            var externalTdCallResults = await synchronizer.GetUpdatedExternalTdCallStatusUpdatesAsync(_updatesLogger);

            cancellationToken.ThrowIfCancellationRequested();
            var externalBoardResults = await synchronizer.GetUpdatedExternalBoardResults(_updatesLogger);
            // External results are written to the event-queue log as save or delete items with an
            // empty string and -1 in place of the values queue events carry, so the log shows
            // every source alike.
            foreach (var boardResult in externalBoardResults.NewBoardResults)
            {
                if (boardResult.IsDeleted)
                {
                    _eventQueueLogger.LogDeleteBoardResultEvent(
                        new DeleteBoardResultEventQueueItem(boardResult.NorthSouthResult, string.Empty, -1, boardResult.Source), LogLevel.Info);
                }
                else
                {
                    _eventQueueLogger.LogBoardSaveBoardResultEvent(
                        new SaveBoardResultEventQueueItem(boardResult.NorthSouthResult, string.Empty, -1, boardResult.Source), LogLevel.Info);
                }
            }

            // External rankings replace the harvested ones only when non-empty; an empty list from
            // the external source keeps the event-queue rankings.
            if (externalBoardResults.Rankings.Any())
            {
                newRankings = externalBoardResults.Rankings;
            }

            if (externalBoardResults.PlayerRankings.Any())
            {
                newPlayerRankings = externalBoardResults.PlayerRankings;
            }

            // Tops are merged per scoring group, so an external value overrides the harvested one
            // for the same key and other groups are kept.
            foreach (var group in externalBoardResults.TopsPerScoringGroup)
            {
                topPerScoringGroup.AddOrEdit(group.Key, group.Value);
            }

            if (externalBoardResults.NewBoardResults.Any())
            {
                boardResultsForMonitors.AddRange(externalBoardResults.NewBoardResults);
            }

            synchStopwatch.Stop();
            // The level is Debug on success and Trace otherwise; a failed external import is not
            // logged at a higher level here.
            Log($"Time to process new boardesults from scoring file and data connector: {synchStopwatch.ElapsedMilliseconds} ms",
                Common.Interfaces.LogCategory.Performance, externalBoardResults.Success);

            // --- Fan-out decisions ----------------------------------------------------
            return new SynchronizationOutcome
            {
                Harvest = harvest,
                TableDomain = movementUpdatesProcessed,
                NewNamesProcessed = newNamesProcessed,
                NamesFromScoringProgram = newNamesFromScoringProgram,
                NewHandrecordsProcessed = newHandrecordsProcessed,
                ExternalTdCalls = externalTdCallResults,
                ExternalBoardResults = externalBoardResults,
                BoardResultsForMonitors = boardResultsForMonitors,
                Rankings = newRankings,
                PlayerRankings = newPlayerRankings,
                TopsPerScoringGroup = topPerScoringGroup,
                NeedsFullRefresh = NeedsFullRefresh(movementUpdatesProcessed, refreshRequested),
                IsMovementUpdate = movementUpdatesProcessed.NewTableData || movementUpdatesProcessed.NewSession,
            };
        }
        finally
        {
            // Unsubscribed even when cancellation or a stage throws, so the per-pass Synchronizer
            // keeps no reference to this instance.
            synchronizer.BoardResultDequeued -= OnBoardResultDequeued;
        }
    }

    /// <summary>
    /// Whether the machine references of monitors need a full rebuild rather than an
    /// incremental table update — new table data or a new session, an explicit refresh
    /// request, a settings change, or a scoring-groups update.
    /// </summary>
    public static bool NeedsFullRefresh(TableDomainUpdateOutcome tableDomain, bool refreshRequested)
    {
        // Any single condition is enough; only when all are false can the monitors' previous
        // machine references be updated in place.
        return (tableDomain.NewTableData || tableDomain.NewSession)
            || refreshRequested
            || tableDomain.BridgemateSettingsChanged
            || tableDomain.ScoringGroupsUpdate;
    }

    private void OnBoardResultDequeued(object? sender, BoardEventQueueItem e)
    {
        BoardResultDequeued?.Invoke(sender, e);
    }

    /// <summary>
    /// Timing lines go to Debug only when the stage did something, otherwise to Trace, which keeps
    /// idle passes quiet.
    /// </summary>
    private void Log(string message, Common.Interfaces.LogCategory category, bool anythingHappened)
    {
        _addToLog(message, BM3Infrastructure.Enums.B3I_Source.WinformsUI, category, anythingHappened ? LogLevel.Debug : LogLevel.Trace, null);
    }
}

/// <summary>
/// Everything one synchronization cycle produced, for the part of the pipeline that
/// handles monitor state, user interface, scoring-program notification and machine references.
/// </summary>
public sealed class SynchronizationOutcome
{
    /// <summary>
    /// The event-queue harvest of this pass.
    /// </summary>
    public EventQueueHarvest Harvest { get; init; } = new();

    // --- Table-domain update --------------------------------------------------------

    /// <summary>
    /// The table-domain update outcome.
    /// </summary>
    public TableDomainUpdateOutcome TableDomain { get; init; } = new(false, false, false, false);

    // --- Name and handrecord import --------------------------------------------------

    public bool NewNamesProcessed { get; init; }
    public bool NamesFromScoringProgram { get; init; }
    public bool NewHandrecordsProcessed { get; init; }

    // --- Scoring program and data connector ------------------------------------------

    public ExternalTdCallOutcome ExternalTdCalls { get; init; } = new();
    public ExternalBoardResultsOutcome ExternalBoardResults { get; init; } = new();

    /// <summary>
    /// The board results to present in the monitors: the new ones plus deleted ones.
    /// </summary>
    public List<TwinnedBoardResult> BoardResultsForMonitors { get; init; } = new();

    /// <summary>
    /// The rankings, current and possibly updated from this pass's external sources.
    /// </summary>
    public ParticipantListModel Rankings { get; init; } = new();

    /// <summary>The player rankings, current and possibly updated.</summary>
    public ParticipantListModel PlayerRankings { get; init; } = new();

    /// <summary>The top per scoring group, current and possibly updated.</summary>
    public Dictionary<int, int?> TopsPerScoringGroup { get; init; } = new();

    // --- What the fan-out does --------------------------------------------------------

    /// <summary>
    /// Whether a completely new frame of machine references has to be created for the
    /// monitors (as opposed to the incremental update of the previous iteration's).
    /// </summary>
    public bool NeedsFullRefresh { get; init; }

    /// <summary>Whether there was new table data or a new session.</summary>
    public bool IsMovementUpdate { get; init; }
}

/// <summary>
/// One pass's external TD-call status updates.
/// </summary>
public sealed class ExternalTdCallOutcome
{
    public bool Success { get; init; }

    /// <summary>The TD-call statuses that changed since the previous pass.</summary>
    public List<TDCallModel> NewTdCallStatuses { get; init; } = new();

    /// <summary>
    /// The unsuccessful outcome, relaying the given TD calls.
    /// </summary>
    public static ExternalTdCallOutcome Nothing(List<TDCallModel> externalTdCalls)
    {
        // Success is false but the given TD calls are still relayed, so callers must not read an
        // empty list as the failure signal.
        return new ExternalTdCallOutcome { Success = false, NewTdCallStatuses = externalTdCalls };
    }
}

/// <summary>
/// One pass's imports from external sources (the Scoring Program and the data connector).
/// </summary>
public sealed class ExternalBoardResultsOutcome
{
    public bool Success { get; init; }

    /// <summary>The externally sourced results that are new or modified.</summary>
    public List<TwinnedBoardResult> NewBoardResults { get; init; } = new();

    public ParticipantListModel Rankings { get; init; } = new();

    public ParticipantListModel PlayerRankings { get; init; } = new();

    public Dictionary<int, int?> TopsPerScoringGroup { get; init; } = new();

    /// <summary>
    /// The unsuccessful outcome, relaying the given board results (all other slots
    /// are the defaults for "empty").
    /// </summary>
    public static ExternalBoardResultsOutcome Nothing(List<TwinnedBoardResult> externalBoardResults)
    {
        // Only the board results are relayed; rankings and tops stay empty, so RunAsync keeps the
        // harvested ones for an unsuccessful import.
        return new ExternalBoardResultsOutcome { Success = false, NewBoardResults = externalBoardResults };
    }
}
