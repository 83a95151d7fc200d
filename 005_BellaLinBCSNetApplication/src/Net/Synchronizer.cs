/*
 * Pulls new event-queue items from each active Bridgemate server, hands each batch to a fresh
 * EventqueueHandler, and acknowledges a server's queue only when the whole batch succeeded and no
 * board-result retry was scheduled. Otherwise it records the handled item ids in the monitor, so
 * the next pass skips them. The _enqueuedResults flag is carried from batch to batch and returned
 * in the harvest, and dequeued board results from each handler are relayed through
 * BoardResultDequeued. The other public methods each time one monitor operation, log what changed,
 * and return a short outcome.
 */
using BM3Infrastructure.Enums;
using BellaLin.Bridgemate3.Infrastructure.Extensions;
using BellaLin.Bridgemate3.Infrastructure.Models;
using BellaLin.Bridgemate3.Infrastructure.Models.CommunicationResults;
using BellaLin.Bridgemate3.Infrastructure.Models.EventQueue;
using BellaLin.Bridgemate3.Infrastructure.Interfaces;
using BellaLin.BCS.Net.Application.Common;
using BellaLin.BCS.Net.Application.Common.Interfaces;
using BellaLin.BCS.Net.Application.Common.Logging;
using BellaLin.Framework.Net5.Extensions;
using BellaLin.Framework.Net5.Logging;
using CompositeLogger = BellaLin.Framework.Net5.Logging.CompositeLogger;
using ILoggingService = BellaLin.Framework.Net5.Interfaces.ILoggingService;
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Threading.Tasks;

namespace BellaLin.BCS.Net.Application.Net;

public class Synchronizer
{
    private static readonly ILoggingService DebugLogger = LoggingProvider.GetLogger("DebugLogger");
    private static readonly ILoggingService ErrorLogger = LoggingProvider.GetLogger("ErrorLogger");
    /// <summary>
    /// Receives timing lines, both directly and through LogPerformance.
    /// </summary>
    private static readonly ILoggingService PerformanceLogger = LoggingProvider.GetLogger("PerformanceLogger");
    private static readonly ILoggingService CompositeErrorLogger = new CompositeLogger(DebugLogger, ErrorLogger);

    public event EventHandler<BoardEventQueueItem>? BoardResultDequeued;
    private readonly Action<string, B3I_Source, LogCategory, Framework.Net5.Interfaces.LogLevel, Exception?> _addToLog;
    private readonly ClientServerMonitor _monitor;
    private readonly EventQueueLogger _eventqueueLogger;
    /// <summary>
    /// Optional hook; when set, each non-empty item list is awaited through it before the handler
    /// sees the list.
    /// </summary>
    private readonly Func<IReadOnlyList<EventQueueItem>, Task>? _persistEventQueueItems;
    /// <summary>
    /// Starts from the constructor value, is passed into each new EventqueueHandler, and is
    /// replaced by the value each batch reports, so it carries across batches and across calls.
    /// </summary>
    private bool _enqueuedResults;

    public Synchronizer(ClientServerMonitor monitor,
        Action<string, B3I_Source, LogCategory, Framework.Net5.Interfaces.LogLevel, Exception?> addToLog,
        EventQueueLogger eventqueueLogger, bool enqueuedResults,
        Func<IReadOnlyList<EventQueueItem>, Task>? persistEventQueueItems = null)
    {
        _monitor = monitor;
        _addToLog = addToLog;
        _eventqueueLogger = eventqueueLogger;
        _enqueuedResults = enqueuedResults;
        _persistEventQueueItems = persistEventQueueItems;
    }

    /// <summary>
    /// Each server gets at most two fetch-and-handle passes. The first uses the data prefetched for
    /// all servers, the second fetches again, and after that the loop moves on. An exception while
    /// handling one server marks it as errored and is rethrown, so the servers after it are not
    /// processed.
    /// </summary>
    public async Task<EventQueueHarvest> ProcessEventqueues(IEnumerable<IBridgemateServer> activeServers, bool includeBackupResultsforOwnServer)
    {
        int eventsProcessed = 0;
        var harvest = new EventQueueHarvest();

        var sw = new Stopwatch();
        sw.Start();

        // Keyed by server type, so if two active servers share a type, Dictionary.Add throws
        // ArgumentException before anything is fetched.
        var newServerDataTasks = new Dictionary<Bridgemate3.Infrastructure.ValueTypes.ServerInfo.BridgemateServerType, Task<List<EventQueueItem>>>();

        // All first fetches are started before any is awaited, so they run concurrently; the
        // ordering only affects the order in which they start.
        foreach (var s in activeServers.OrderBy(s => s.ServerType))
        {
            newServerDataTasks.Add(s.ServerType, s.GetNewServerDataAsync());
        }

        // Awaiting all first fetches here means a fault in any one server's fetch throws before
        // any server is processed.
        var allItems = (await Task.WhenAll(newServerDataTasks.Values.ToArray())).SelectMany(result => result).ToList();

        PerformanceLogger.Debug($"{nameof(ProcessEventqueues)} 1: {sw.ElapsedMilliseconds}ms.");
        sw.Restart();

        foreach (var server in activeServers)
        {
            bool gotoNextServer = false;
            _addToLog("Sync started for " + server.TypeDescription + ".", B3I_Source.Manager, LogCategory.Server, Framework.Net5.Interfaces.LogLevel.Debug, null);
            try
            {
                // Caps the loop at two passes. For example, pass 1 returns 5 items and the loop
                // continues; pass 2 returns 3 items, and those are still handled before the loop
                // stops.
                int iterationCounter = 0;
                do
                {
                    var sw2 = new Stopwatch();
                    sw2.Start();

                    iterationCounter++;
                    var newItems = iterationCounter == 1
                        ? await newServerDataTasks[server.ServerType]
                        : await server.GetNewServerDataAsync();
                    sw2.Stop();

                    PerformanceLogger.Debug($"{nameof(ProcessEventqueues)} 2 {server.ServerType}: {sw2.ElapsedMilliseconds}ms.");

                    // Even when this marks the last pass, the items just fetched are still handled
                    // below in the same pass.
                    if (!newItems.Any() || iterationCounter >= 2)
                    {
                        _addToLog($"No new eventqueue items for {server.ServerType}", server.ServerType.ToSource(), LogCategory.Server, Framework.Net5.Interfaces.LogLevel.Debug, null);
                        server.IsPaused = true;
                        gotoNextServer = true;
                    }

                    eventsProcessed += newItems.Count;

                    // Items handled from an earlier batch that was not acknowledged are skipped,
                    // so only what did not succeed is handled again.
                    var handled = _monitor.HandledEventQueueItems.GetValueOrDefault(server.ServerType) ?? new HashSet<int>();

                    // Only unhandled items go to the handler. The full newItems list still drives
                    // the counts, the success checks and the acknowledged id.
                    var batch = await HandleEventQueueAsync(newItems.Where(item => !handled.Contains(item.Id)).ToList(), activeServers.ToList(), includeBackupResultsforOwnServer, _enqueuedResults);
                    _enqueuedResults = batch.EnqueuedResults;
                    LogPerformance(sw.ElapsedMilliseconds, nameof(HandleEventQueueAsync), "");
                    sw.Restart();

                    // Short-circuits, so the monitor is asked to schedule a retry only when some
                    // board-result writes failed.
                    bool retryScheduled = batch.FailedBoardResultWrites.Count > 0
                        && _monitor.RetryBoardResultWritesLater(server.ServerType, batch.FailedBoardResultWrites);

                    // Reported only for a non-empty fetch with no failed writes, even if other
                    // updates in the batch failed.
                    if (batch.FailedBoardResultWrites.Count == 0 && newItems.Any())
                    {
                        _monitor.BoardResultWritesSucceeded(server.ServerType);
                    }

                    if (batch.AllUpdatesSucceeded && !retryScheduled && newItems.Any())
                    {
                        // note: only update if all updates succeed, 
                        // else it will try again, but it will skip updates that did succeed
                        var lastId = newItems.Last().Id;
                        // Uses the last fetched id, including ids skipped as already handled. If
                        // ids 10–14 arrive and 10–11 were handled earlier, 14 is acknowledged.
                        await _monitor.AckNewServerData(server.ServerType, lastId);
                        // After acknowledgement the remembered ids are dropped, so they cannot
                        // filter items in later fetches.
                        _monitor.HandledEventQueueItems.Remove(server.ServerType);
                        PerformanceLogger.Debug($"{nameof(_monitor.AckNewServerData)}:{sw.ElapsedMilliseconds}");
                        sw.Restart();

                        _addToLog($"{newItems.Count} new eventqueue items for {server.ServerType}, last id={lastId}.", server.ServerType.ToSource(), LogCategory.Server, Framework.Net5.Interfaces.LogLevel.Info, null);
                    }
                    else
                    {
                        // Accumulates across failed attempts. For example, {10, 11} already
                        // handled plus {12} from this batch gives {10, 11, 12}.
                        _monitor.HandledEventQueueItems[server.ServerType] = handled.Union(batch.HandledItemIds).ToHashSet();
                    }

                    harvest.Add(batch);
                } while (!gotoNextServer);
            }
            catch (Exception ex)
            {
                // The flag is set before rethrowing, so the caller can see which server failed.
                server.HasError = true;
                _addToLog($"Exception in ProcessEventqueues: {ex.Message}", B3I_Source.Manager, LogCategory.Server, Framework.Net5.Interfaces.LogLevel.Error, ex);
                throw;
            }
        }

        if (eventsProcessed == 0)
        {
            _addToLog("No new eventqueue items.", B3I_Source.Manager, LogCategory.Server, Framework.Net5.Interfaces.LogLevel.Debug, null);
        }
        else
        {
            _addToLog($"In total {eventsProcessed} new eventqueue items processed.", B3I_Source.Manager, LogCategory.Server, Framework.Net5.Interfaces.LogLevel.Info, null);
        }

        // Counts every fetched item, including ones skipped as already handled.
        harvest.AnyEventsProcessed = eventsProcessed > 0;
        harvest.EnqueuedResults = _enqueuedResults;

        return harvest;
    }

    /// <summary>
    /// Repeats monitor iterations while any iteration reports movements or scoring-group updates.
    /// The flags are OR-ed across iterations, so the outcome covers the whole run.
    /// </summary>
    public async Task<TableDomainUpdateOutcome> UpdateTableDomainData(UpdatesLoggerBase updatesLogger)
    {
        var signalNewSession = false;
        var hasScoringGroupsUpdate = false;
        var bridgemateSettingsChanged = false;
        {
            bool repeat;
            do
            {
                var sw = new Stopwatch();
                sw.Start();
                (List<ServerUpdatedResult> results, bool updates, bool movements) = await _monitor.PerformIterationAsync(true);
                // Accumulated, so a settings change seen in any iteration is reported even if
                // later iterations see none.
                bridgemateSettingsChanged = bridgemateSettingsChanged || _monitor.LastUpdateHadBridgemateSettingsChange;
                hasScoringGroupsUpdate |= updates;
                repeat = movements | updates;
                signalNewSession |= movements;
                sw.Stop();
                LogPerformance(sw.ElapsedMilliseconds);

                // signalNewSession is cumulative. Once a movement has been seen, this branch is
                // always taken, and the loop ends only when repeat turns false.
                if (results.Any() || updates || signalNewSession)
                {
                    updatesLogger.LogTableDomainUpdates(results);
                }
                else
                {
                    _addToLog("No tabledomain updates", B3I_Source.Manager, LogCategory.Movement, Framework.Net5.Interfaces.LogLevel.Debug, null);
                    // Can also be reached on a later iteration, for example after an updates-only
                    // iteration followed by an empty one. The flags already gathered are then
                    // passed along.
                    return TableDomainUpdateOutcome.Nothing(bridgemateSettingsChanged, hasScoringGroupsUpdate);
                }
            } while (repeat);
        }

        // Example: iteration 1 reports movements, so signalNewSession and repeat are true.
        // Iteration 2 reports nothing, so repeat is false and this returns with the session signal
        // set.
        return new TableDomainUpdateOutcome(true, signalNewSession, bridgemateSettingsChanged, hasScoringGroupsUpdate);
    }

    /// <summary>
    /// Returns true whenever the monitor reports any name result, whether or not those results
    /// succeeded, and false when there were none.
    /// </summary>
    public async Task<bool> UpdateNames(bool resetUpdateRequests, IEnumerable<Bridgemate3.Infrastructure.ValueTypes.ServerInfo.BridgemateServerType> activeServers, UpdatesLoggerBase updatesLogger)
    {
        var playerModel = new Bridgemate3.Infrastructure.Models.PlayerListModel();
        var sw = new Stopwatch();
        sw.Start();

        // note: committed so all servers receive all names, both external and own servers
        List<ServerUpdatedResult> results = await _monitor.ProcessNewExternalPlayerData(resetUpdateRequests, activeServers);
        sw.Stop();
        LogPerformance(sw.ElapsedMilliseconds, nameof(_monitor.ProcessNewExternalPlayerData), "");

        if (results.Any())
        {
            updatesLogger.LogNameUpdates(results);
        }
        else
        {
            _addToLog("No name updates", B3I_Source.Manager, LogCategory.Player, Framework.Net5.Interfaces.LogLevel.Debug, null);
            return false;
        }

        return true;
    }

    /// <summary>
    /// Whether results are logged is decided by the board-result list, not by the per-server
    /// results. Success is true only when every server result succeeded.
    /// </summary>
    public async Task<ExternalBoardResultsOutcome> GetUpdatedExternalBoardResults(UpdatesLoggerBase updatesLogger)
    {
        var sw = new Stopwatch();
        sw.Start();
        // note: committed so: board results from external servers will be processed 
        (List<ServerUpdatedResult> results, List<TwinnedBoardResult> boardResults, var scoringGroupRankings, var playerRankings, Dictionary<int, int?> topsPerScoringGroup) = await _monitor.ProcessNewExternalBoardResultsAsync();
        sw.Stop();
        LogPerformance(sw.ElapsedMilliseconds, nameof(_monitor.ProcessNewExternalBoardResultsAsync), "");

        if (boardResults.Any())
        {
            updatesLogger.LogExternalBoardResults(results);
        }
        else
        {
            _addToLog("No boardresult updates", B3I_Source.Manager, LogCategory.BoardResult, Framework.Net5.Interfaces.LogLevel.Debug, null);
            // The empty board-result list is passed along so callers still receive a non-null
            // list.
            return ExternalBoardResultsOutcome.Nothing(boardResults);
        }

        return new ExternalBoardResultsOutcome
        {
            Success = results.All(r => r.Success), 
            NewBoardResults = boardResults,
            Rankings = scoringGroupRankings,
            PlayerRankings = playerRankings,
            TopsPerScoringGroup = topsPerScoringGroup
        };
    }

    /// <summary>
    /// Same shape as the board-result path. The status list decides whether anything is logged, and
    /// Success requires every server result to have succeeded.
    /// </summary>
    public async Task<ExternalTdCallOutcome> GetUpdatedExternalTdCallStatusUpdatesAsync(UpdatesLoggerBase updatesLogger)
    {
        var sw = new Stopwatch();
        sw.Start();
        // note: committed so: td call statusupdates from external servers will be processed
        (List<ServerUpdatedResult> results, List<Bridgemate3.Infrastructure.Models.TDCallModel> newTdCallStatuses) = await _monitor.ProcessNewExternalTdCallStatusUpdatesAsync();
        sw.Stop();
        LogPerformance(sw.ElapsedMilliseconds, nameof(_monitor.ProcessNewExternalTdCallStatusUpdatesAsync), "");

        if (newTdCallStatuses.Any())
        {
            updatesLogger.LogExternalTdCallStatusUpdates(results);
        }
        else
        {
            _addToLog("No TD call status updates", B3I_Source.Manager, LogCategory.TDCall, Framework.Net5.Interfaces.LogLevel.Debug, null);
            return ExternalTdCallOutcome.Nothing(newTdCallStatuses);
        }

        return new ExternalTdCallOutcome
        {
            Success = results.All(r => r.Success),
            NewTdCallStatuses = newTdCallStatuses
        };
    }

    /// <summary>
    /// A false result means either that there were no handrecord results or that at least one
    /// failed.
    /// </summary>
    public async Task<bool> UpdateHandrecords(IEnumerable<Bridgemate3.Infrastructure.ValueTypes.ServerInfo.BridgemateServerType> serverFilter, UpdatesLoggerBase updatesLogger)
    {
        var sw = new Stopwatch();
        sw.Start();
        List<ServerUpdatedResult> results = await _monitor.UpdateHandrecordDomainData();
        sw.Stop();
        LogPerformance(sw.ElapsedMilliseconds, nameof(_monitor.UpdateHandrecordDomainData), "");

        if (results.Any())
        {
            updatesLogger.LogHandrecordUpdates(results);
        }
        else
        {
            _addToLog("No handrecord updates", B3I_Source.Manager, LogCategory.Handrecord, Framework.Net5.Interfaces.LogLevel.Debug, null);
            return false;
        }


        return results.All(r => r.Success);
    }

    /// <summary>
    /// Uses a new handler for each batch. Any exception, including one from the persistence hook,
    /// is logged and turned into a failed batch that keeps the current enqueued flag, so
    /// ProcessEventqueues keeps its loop going.
    /// </summary>
    private async Task<EventQueueBatch> HandleEventQueueAsync(List<EventQueueItem> eventqueueItems, List<IBridgemateServer> activeServers, bool includeBackupResultsforOwnServer, bool enqueuedResults)
    {
        EventqueueHandler? eventqueueHandler = null;
        try
        {
            // Persisting happens before handling, so items are stored even if handling later
            // fails.
            if (_persistEventQueueItems is not null && eventqueueItems.Count > 0)
            {
                await _persistEventQueueItems(eventqueueItems);
            }

            // The handler is created before subscribing, so the finally block only unsubscribes
            // when a subscription could exist.
            eventqueueHandler = new EventqueueHandler(_monitor, _eventqueueLogger, activeServers, enqueuedResults);
            eventqueueHandler.BoardResultDequeued += EventQueueHandler_BoardResultDequeued;
            var batch = await eventqueueHandler.HandleEventQueueAsync(eventqueueItems, includeBackupResultsforOwnServer);
            _enqueuedResults = batch.EnqueuedResults;
            return batch;
        }
        catch (Exception ex)
        {
            _addToLog(ex.Message, B3I_Source.Manager, LogCategory.Eventqueue, Framework.Net5.Interfaces.LogLevel.Error, ex);
            return EventQueueBatch.Failed(_enqueuedResults);
        }
        finally
        {
            if (eventqueueHandler is not null)
            {
                // Unsubscribing means the handler from this batch no longer invokes this instance
                // after the batch ends.
                eventqueueHandler.BoardResultDequeued -= EventQueueHandler_BoardResultDequeued;
            }
        }
    }

    private void EventQueueHandler_BoardResultDequeued(object? sender, BoardEventQueueItem e)
    {
        // Forwards the handler as sender rather than this instance.
        BoardResultDequeued?.Invoke(sender, e);
    }
    /// <summary>
    /// Skips anything under 100 ms. For example, 99 ms logs nothing, while 150 ms logs "UpdateNames
    /// completed after 150ms." when called from UpdateNames, because caller defaults to the calling
    /// member's name.
    /// </summary>
    private void LogPerformance(long elapsedMilliseconds, [CallerMemberName] string caller = "", string extraInfo = "")
    {
        if (elapsedMilliseconds < 100)
        {
            return;
        }

        // Non-empty extra info is appended after an added space.
        PerformanceLogger.Debug($"{caller} completed after {elapsedMilliseconds}ms. {(extraInfo.IsNullOrEmpty() ? "" : " " + extraInfo)} ");
    }
}
