/*
 * Turns a batch of Bridgemate event-queue items into calls on ClientServerMonitor and returns an
 * EventQueueBatch summary to the caller. HandleEventQueueAsync first sorts the items by type into
 * local lists. As it goes, it passes each non-intermediate save and each delete to the monitor. It
 * then forwards the collected groups in a fixed order: connection events, player numbers, player
 * data, swaps, board results, then TD calls. Player data, swaps and TD calls go only to
 * initialized servers other than the one matching their source, while board results go to every
 * initialized server. Two fields carry state across calls: _enqueuedResults, the monitor-reported
 * flag that decides whether enqueued board results are retried, and _failedItemIds, which keeps
 * failed items out of the handled list.
 */
using BellaLin.Bridgemate3.Infrastructure.Models;
using BellaLin.Bridgemate3.Infrastructure.Models.CommunicationResults;
using BellaLin.Bridgemate3.Infrastructure.Models.EventQueue;
using static BellaLin.Bridgemate3.Infrastructure.ValueTypes.ServerInfo;
using BellaLin.BCS.Net.Application.Common;
using BellaLin.BCS.Net.Application.Common.Interfaces;
using BM3Infrastructure.Enums;
using System.Diagnostics;

using BellaLin.Bridgemate3.Infrastructure.Extensions;
using BellaLin.Bridgemate3.Infrastructure.Interfaces;
using BellaLin.Framework.Net5.Extensions;
using BellaLin.Framework.Net5.Interfaces;


namespace BellaLin.BCS.Net.Application.Net;

public partial class EventqueueHandler
{
    /// <summary>
    /// Raised for every delete and every non-intermediate save as it is handled. For saves it fires
    /// before the monitor is asked to store the result, and for deletes after.
    /// </summary>
    public event EventHandler<BoardEventQueueItem>? BoardResultDequeued;

    private readonly ClientServerMonitor _monitor;
    private readonly EventQueueLogger Logger;
    /// <summary>
    /// Set by the constructor, then replaced by whatever the monitor reports after each
    /// board-result update or retry, and copied into every returned batch.
    /// </summary>
    private bool _enqueuedResults;
    /// <summary>
    /// Ids of items whose monitor write did not succeed, added by RecordFailedWrite and subtracted
    /// from HandledItemIds when the batch is built.
    /// </summary>
    private readonly List<int> _failedItemIds = new();
    /// <summary>
    /// Snapshot of the servers taken with ToList at construction. GetServer uses SingleOrDefault on
    /// ServerType, so server types are expected to be distinct; duplicates make it throw.
    /// </summary>
    public readonly List<IBridgemateServer> Servers;

    public EventqueueHandler(ClientServerMonitor monitor, EventQueueLogger logger, IEnumerable<IBridgemateServer> servers, bool enqueuedResults )
    {
        _monitor = monitor ?? throw new ArgumentNullException(nameof(monitor));
        Logger = logger ?? throw new ArgumentNullException(nameof(logger));
        if (servers == null)
        {
            throw new ArgumentException("servers");
        }

        Servers = servers.ToList();
        _enqueuedResults = enqueuedResults;
    }

    /// <summary>
    /// Walks the events in order and collects them per kind, then forwards the groups. Any
    /// exception, including the one raised for SetPlayerName, lands in the catch block, which logs
    /// it and returns the partial lists with AllUpdatesSucceeded false.
    /// </summary>
    public async Task<EventQueueBatch> HandleEventQueueAsync(List<EventQueueItem> events, bool includeBackupResultsforOwnServer)
    {
        var newBoardResults = new List<TwinnedBoardResult>();
        var deletedBoardResults = new List<TwinnedBoardResult>();
        var playerNumberEvents = new List<SetPlayerNumberEventQueueItem>();
        var playerDataEvents = new List<SetPlayerDataEventQueueItem>();
        var playerSwapEvents = new List<SwapPlayersEventQueueItem>();
        var bridgemateEvents = new List<ConnectionEventQueueItem>();
        var newHandrecords = false;
        var tdCallEvents = new List<CallTDEventQueueItem>();
        var failedWrites = new List<string>();
        var rankings = new ParticipantListModel();
        var playerRankings = new ParticipantListModel();
        // Filled only from the result of ProcessBoardResults; it stays empty if that step is never
        // reached.
        Dictionary<int, int?> topPerScoringGroup = new();

        try
        {
            var success = true;
            foreach (var e in events)
            {
                // A non-connection event that names a section and a table greater than zero also
                // shows the device is present, so a connect event with id -1 and unknown option
                // and mode is recorded for it. It goes through the same replace-by-key step, so a
                // SaveBoardResult from A3 after a Disconnect from A3 with the same direction
                // leaves only this synthetic connect for that device.
                if (e is not ConnectionEventQueueItem && !e.SectionLetters.IsNullOrEmpty() && e.TableNumber > 0)
                {
                    var syntheticConnectEvent = new ConnectEventQueueItem(e.SessionGuid, -1, e.Source, e.SectionLetters, e.TableNumber, e.BridgemateDirection, ConnectEventQueueItem.ConnectOption.OptionUnknown, BridgemateModel.ConnectionMode.ModeUnknown, "");
                    UpdateBridgemateConnectionEvents(syntheticConnectEvent, bridgemateEvents);
                }
                // When TryCastEvent returns false, the matching case does nothing, yet the item's
                // id still appears in HandledItemIds.
                switch (e.Type)
                {
                    case EventQueueItemType.Connect:
                        {
                            if (TryCastEvent(e, out ConnectEventQueueItem? connectEvent))
                            {
                                UpdateBridgemateConnectionEvents(connectEvent, bridgemateEvents);
                                Logger.LogConnectEvent(connectEvent, LogLevel.Info);
                            }
                            break;
                        }
                    case EventQueueItemType.Disconnect:
                        {
                            if (TryCastEvent(e, out DisconnectEventQueueItem disconnectEvent))
                            {
                                UpdateBridgemateConnectionEvents(disconnectEvent, bridgemateEvents);
                                Logger.LogDisconnectEvent(disconnectEvent, LogLevel.Info);
                            }
                            break;
                        }
                    case EventQueueItemType.SaveBoardResult:
                        {
                            if (TryCastEvent(e, out SaveBoardResultEventQueueItem? saveEvent))
                            {
                                await HandleSaveBoardResultEvent(newBoardResults, failedWrites, saveEvent);
                            }
                            break;
                        }
                    case EventQueueItemType.DeleteBoardResult:
                        {
                            if (TryCastEvent(e, out DeleteBoardResultEventQueueItem? deleteEvent))
                            {

                                await HandleDeleteBoardResultEvent(newBoardResults, deletedBoardResults, failedWrites, deleteEvent);
                            }
                            break;
                        }
                    case EventQueueItemType.IncomingHandRecord:
                    case EventQueueItemType.FetchHandRecords:
                        {
                            if (TryCastEvent(e, out HandrecordBoardEventQueueItem? handrecordEvent))
                            {
                                // Overwritten for every hand record event; since
                                // HandleHandrecordEvent returns true in all cases, one such event
                                // in the batch makes NewHandrecords true.
                                newHandrecords = await HandleHandrecordEvent(handrecordEvent);
                            }
                            break;
                        }
                    case EventQueueItemType.SetPlayerNumber:
                        {
                            if (TryCastEvent(e, out SetPlayerNumberEventQueueItem? playerNumberEvent))
                            {
                                // Empty or non-positive player numbers are dropped here with a
                                // warning instead of being collected.
                                HandleSetPlayerNumberEvent(playerNumberEvents, e, playerNumberEvent);
                            }
                            break;
                        }
                    case EventQueueItemType.SetPlayerName:
                        {
                            // Throwing aborts all remaining items; the catch then returns a batch
                            // without HandledItemIds.
                            throw new NotSupportedException("SetPlayerName is not supported.");
                        }
                    case EventQueueItemType.SetPlayerData:
                        {
                            if (TryCastEvent(e, out SetPlayerDataEventQueueItem? playerDataEvent))
                            {
                                playerDataEvents.Add(playerDataEvent);
                            }
                            break;
                        }
                    case EventQueueItemType.SwapPlayers:
                        {
                            if (TryCastEvent(e, out SwapPlayersEventQueueItem? playerSwapEvent))
                            {
                                playerSwapEvents.Add(playerSwapEvent);
                            }
                            break;
                        }
                    case EventQueueItemType.CallTD:
                        {
                            if (TryCastEvent(e, out CallTDEventQueueItem? tdCallEvent))
                            {
                                // Every TD call in this batch is marked New before it is
                                // collected, forwarded and returned.
                                tdCallEvent.TDCallStatus = TDCallStatus.New;
                                tdCallEvents.Add(tdCallEvent);
                                Logger.LogTdCallEvent(tdCallEvent, LogLevel.Info);
                            }
                            break;
                        }

                    default:
                        {
                            // Table label right-aligned to four characters, e.g. section A table 3
                            // gives "  A3".
                            var section = $"{e.SectionLetters}{e.TableNumber}".PadLeft(4);
                            Logger.Log(LogLevel.Warning, e.Source, LogCategory.NotSet, $"{section} As yet unknown event: {e.Type}");
                            break;
                        }
                }

            }

            // Connection events arrive here already reduced to the latest one per section, table
            // and direction.
            if (bridgemateEvents.Any())
            {
                await ProcessBridgemateEvents(bridgemateEvents);
            }


            if (playerNumberEvents.Any())
            {
                await ProcessPlayerNumberEvents(playerNumberEvents);
            }

            if (playerDataEvents.Any())
            {
                await ProcessPlayerDataEvents(playerDataEvents);
            }

            if (playerSwapEvents.Any())
            {
                await ProcessPlayerSwapEvents(playerSwapEvents);
            }

            (rankings, playerRankings, topPerScoringGroup, success) = await ProcessBoardResults(includeBackupResultsforOwnServer, newBoardResults, deletedBoardResults);

            // ProcessBoardResults ran just above even when this batch had no results, which lets
            // it retry results the monitor still holds.
            if (tdCallEvents.Any())
            {
                await ProcessTdCallEvents(tdCallEvents);
            }


            // Swaps count as new player data, though they are not returned as a list of their own.
            var newPlayerData = playerDataEvents.Any() || playerNumberEvents.Any() || playerSwapEvents.Any();

            // Except also removes duplicate ids: ids 1, 2, 2, 3 with item 2 failed give
            // HandledItemIds [1, 3].
            return new EventQueueBatch
            {
                AllUpdatesSucceeded = success,
                FailedBoardResultWrites = failedWrites,
                HandledItemIds = events.Select(e => e.Id).Except(_failedItemIds).ToList(),
                NewBoardResults = newBoardResults,
                DeletedBoardResults = deletedBoardResults,
                ConnectionEvents = bridgemateEvents,
                TdCallEvents = tdCallEvents,
                SetPlayerNumberEvents = playerNumberEvents,
                SetPlayerDataEvents = playerDataEvents,
                NewPlayerData = newPlayerData,
                NewHandrecords = newHandrecords,
                Rankings = rankings,
                PlayerRankings = playerRankings,
                TopsPerScoringGroup = topPerScoringGroup,
                EnqueuedResults = _enqueuedResults,
            };
        }
        catch (Exception e)
        {
            // The catch result leaves HandledItemIds unset and reports no new player data or hand
            // records, even when some groups were already forwarded before the exception.
            Logger.Log(LogLevel.Error, B3I_Source.Master, LogCategory.Eventqueue, e.CreateFullErrorMessage());
            return new EventQueueBatch
            {
                AllUpdatesSucceeded = false,
                FailedBoardResultWrites = failedWrites,
                NewBoardResults = newBoardResults,
                DeletedBoardResults = deletedBoardResults,
                ConnectionEvents = bridgemateEvents,
                TdCallEvents = tdCallEvents,
                SetPlayerNumberEvents = playerNumberEvents,
                SetPlayerDataEvents = playerDataEvents,
                NewPlayerData = false,
                NewHandrecords = false,
                Rankings = rankings,
                PlayerRankings = playerRankings,
                TopsPerScoringGroup = topPerScoringGroup,
                EnqueuedResults = _enqueuedResults,
            };
        }
    }

    /// <summary>
    /// Sends each TD call separately, to initialized servers other than the one matching the call's
    /// source.
    /// </summary>
    private async Task ProcessTdCallEvents(List<CallTDEventQueueItem> tdCallEvents)
    {
        foreach (var tdCallEvent in tdCallEvents)
        {
            var serverTypes = GetFilter(tdCallEvent.Source);
            await _monitor.HandleTdCallEventQueueItemAsync(tdCallEvent, serverTypes);
        }
    }

    /// <summary>
    /// With no new or deleted results, this only retries the monitor's enqueued results, and only
    /// while _enqueuedResults is true. Otherwise saves and deletions go together (saves first) in
    /// one update to all initialized servers, with no source excluded. The monitor's reply then
    /// replaces _enqueuedResults.
    /// </summary>
    private async Task<(ParticipantListModel Rankings, ParticipantListModel PlayerRankings, Dictionary<int, int?> TopsPerScoringGroup, bool success)> ProcessBoardResults(bool includeBackupResultsforOwnServer, List<TwinnedBoardResult> newBoardResults, List<TwinnedBoardResult> deletedBoardResults)
    {
        var rankings = new ParticipantListModel();
        var playerRankings = new ParticipantListModel();
        Dictionary<int, int?> topPerScoringGroup = new();
        var success = true;
        var newAndDeletedBoardResults = newBoardResults.Concat(deletedBoardResults).ToList();
        if (!newAndDeletedBoardResults.Any() && _enqueuedResults)
        {
            _enqueuedResults = await _monitor.RetrySendEnqueuedBoardResultsAsync();
        }

        if (newAndDeletedBoardResults.Any())
        {
            var serverTypes = GetFilter();
            (var responses, rankings, playerRankings, topPerScoringGroup, _enqueuedResults) = await _monitor.UpdateBoardResultsAsync(newAndDeletedBoardResults, includeBackupResultsforOwnServer, serverTypes);
            foreach (var response in responses)
            {
                if (!response.Success)
                {
                    // A failing server is flagged with HasError; a response whose type matches no
                    // server still makes the batch report failure.
                    IBridgemateServer? server = GetServer(response.ServerType);
                    if (server != null)
                    {
                        server.HasError = true;
                    }
                    success = false;
                    var message = response.HasException ? ":" + response.Exception!.Message : "";
                    // The log source comes from the first result, which exists because this branch
                    // needs a non-empty list.
                    Logger.Log(LogLevel.Error, newAndDeletedBoardResults.First().Source, LogCategory.BoardResult, $"'{response.ServerType}' failed to process {newBoardResults.Count} boardresults {message}");
                }
            }
        }
        return (rankings, playerRankings, topPerScoringGroup, success);
    }

    /// <summary>
    /// Each swap is sent on its own, excluding its source's server, and is logged with the
    /// responses it received.
    /// </summary>
    private async Task ProcessPlayerSwapEvents(List<SwapPlayersEventQueueItem> playerSwapEvents)
    {
        foreach (var playerSwapEvent in playerSwapEvents)
        {
            var serverTypes = GetFilter(playerSwapEvent.Source);
            var responses = await _monitor.HandlePlayerSwapEventQueueItemAsync(playerSwapEvent, serverTypes);
            Logger.LogSwapEvent(playerSwapEvent, responses, LogLevel.Info);
        }

    }

    /// <summary>
    /// One monitor call per source, each excluding that source's server, and every event in the
    /// group is logged with that call's shared response. The First() call below relies on the
    /// caller invoking this only with a non-empty list.
    /// </summary>
    private async Task ProcessPlayerDataEvents(List<SetPlayerDataEventQueueItem> playerDataEvents)
    {
        var sw = Stopwatch.StartNew();

        foreach (var groupedEvents in playerDataEvents.GroupBy(ev => ev.Source))
        {
            var serverTypes = GetFilter(groupedEvents.Key);
            var response = await _monitor.HandlePlayerDataEventQueueItemsAsync(groupedEvents, serverTypes);
            foreach (var playerDataEvent in groupedEvents)
            {
                Logger.LogPlayerDataEvent(playerDataEvent, response, LogLevel.Info);
            }
        }

        Logger.Log(LogLevel.Debug, playerDataEvents.First().Source, LogCategory.Performance, $"{playerDataEvents.Count} playerdata events processed in {sw.ElapsedMilliseconds}ms.");
    }


    /// <summary>
    /// Forwarded one at a time, each awaited before the next, in the order their latest update left
    /// them in the list.
    /// </summary>
    private async Task ProcessBridgemateEvents(List<ConnectionEventQueueItem> bridgemateEvents)
    {

        foreach (var bridgemateEvent in bridgemateEvents)
        {
            await _monitor.HandleConnectionEventQueueItemAsync(bridgemateEvent);
        }

    }

    /// <summary>
    /// All player numbers go in one monitor call with null as the server filter. The first event's
    /// source labels every log line, and the events are logged individually only when the whole
    /// call succeeded.
    /// </summary>
    private async Task ProcessPlayerNumberEvents(List<SetPlayerNumberEventQueueItem> playerNumberEvents)
    {
        Stopwatch sw = new();
        B3I_Source source = playerNumberEvents.First().Source;

        sw.Start();
        var response = await _monitor.HandlePlayerNumberEventQueueItemsAsync(playerNumberEvents, null);
        sw.Stop();
        Logger.Log(LogLevel.Debug, source, LogCategory.Performance, $"Playernumbers processed in {sw.ElapsedMilliseconds}ms.");

        if (response.Result != CommunicationResult.Succeeded)
        {
            Logger.Log(LogLevel.Error, source, LogCategory.Player, "Processsing of playernumbers failed with message: '" + response.Message+"'");
        }
        else
        {
            Logger.LogPlayerNumberEvents(playerNumberEvents, LogLevel.Info);
        }
    }

    /// <summary>
    /// Rejects null, empty or blank numbers and numeric ones at or below zero. For example, "0" is
    /// rejected, "0012" parses to 12 and is kept, and a value IsNumber does not accept is kept
    /// without parsing.
    /// </summary>
    private void HandleSetPlayerNumberEvent(List<SetPlayerNumberEventQueueItem> playerNumberEvents, EventQueueItem ev, SetPlayerNumberEventQueueItem playerNumberEvent)
    {
        var number = playerNumberEvent.PlayerNumber;
        if (number.IsNullOrWhiteSpace() || (number.IsNumber() && long.Parse(number) <= 0))
        {
            Logger.Log(LogLevel.Warning, ev.Source, LogCategory.Player, "Playernumber without content passed:" + number);
        }
        else
        {
            playerNumberEvents.Add(playerNumberEvent);
        }
    }




    /// <summary>
    /// Passes the hand record event to the monitor, logs its result and message, and reports true
    /// whatever that result was.
    /// </summary>
    private async Task<bool> HandleHandrecordEvent(HandrecordBoardEventQueueItem handrecordEvent)
    {
        var newHandrecords = true;
        (var result, var messageExt) = await _monitor.HandleLandingPlayDataChange(handrecordEvent);

        Logger.LogHandrecordEvent(handrecordEvent, (result, messageExt), LogLevel.Info);
        return newHandrecords;
    }

    /// <summary>
    /// The monitor write runs before the batch lists are adjusted. A failed write is recorded, but
    /// it does not stop the cancel-or-forward step, the log entry or the event.
    /// </summary>
    private async Task HandleDeleteBoardResultEvent(List<TwinnedBoardResult> newBoardResults, List<TwinnedBoardResult> deletedBoardResults, List<string> failedWrites, DeleteBoardResultEventQueueItem deleteEvent)
    {
        var result = await _monitor.HandleBoardEventQueueItemAsync(deleteEvent);
        RecordFailedWrite(failedWrites, deleteEvent, result);
        // A delete cancels a result saved earlier in the same batch. Every matching save is
        // removed instead of being sent as a deletion. Only when no save is pending is the
        // deletion forwarded, so a save followed by a delete in one batch reaches
        // ProcessBoardResults as nothing at all.
        var existing = newBoardResults.LastOrDefault(br => br.SectionLetters == deleteEvent.SectionLetters && br.TableNumber == deleteEvent.TableNumber && br.BoardNumber == deleteEvent.BoardNumber);
        if (existing != null)
        {
            newBoardResults.RemoveAll(br => br.SectionLetters == deleteEvent.SectionLetters && br.TableNumber == deleteEvent.TableNumber && br.BoardNumber == deleteEvent.BoardNumber);
        }
        else
        {
            deletedBoardResults.Add(TwinnedBoardResult.Create(new BoardResultModel(deleteEvent)));
        }

        Logger.LogDeleteBoardResultEvent(deleteEvent, LogLevel.Info);
        BoardResultDequeued?.Invoke(this, deleteEvent);
    }


    /// <summary>
    /// For a failed write, builds a label such as "B4 round 2 board 17 (deletion)" and adds it to
    /// the returned list. It also adds the item's id to _failedItemIds, so the item is left out of
    /// HandledItemIds.
    /// </summary>
    private void RecordFailedWrite(List<string> failedWrites, BoardEventQueueItem item, CommunicationResult result)
    {
        if (result == CommunicationResult.Succeeded)
        {
            return;
        }

        var title = $"{item.SectionLetters}{item.TableNumber} round {item.RoundNumber} board {item.BoardNumber}" + (item is DeleteBoardResultEventQueueItem ? " (deletion)" : "");
        failedWrites.Add(title);
        _failedItemIds.Add(item.Id);
        Logger.Log(LogLevel.Error, item.Source, LogCategory.BoardResult, $"{title} could not be stored in the scoring file or database ({result}).");
    }

    /// <summary>
    /// Intermediate saves are ignored completely: they are not collected, not written and raise no
    /// event. Otherwise the result is queued for ProcessBoardResults first, then
    /// BoardResultDequeued fires, then the monitor write runs and any failure is recorded.
    /// </summary>
    private async Task HandleSaveBoardResultEvent(List<TwinnedBoardResult> newBoardResults, List<string> failedWrites, SaveBoardResultEventQueueItem saveEvent)
    {
        if (saveEvent.IsIntermediate)
        {
            return;
        }

        var twinned = TwinnedBoardResult.Create(new BoardResultModel(saveEvent));
        newBoardResults.Add(twinned);
        Logger.LogBoardSaveBoardResultEvent(saveEvent, LogLevel.Info);

        if (!saveEvent.IsIntermediate)
        {
            BoardResultDequeued?.Invoke(this, saveEvent);
            var result = await _monitor.HandleBoardEventQueueItemAsync(saveEvent);
            RecordFailedWrite(failedWrites, saveEvent, result);
        }
    }



    /// <summary>
    /// Keeps at most one event per section, table and direction: a later event replaces the earlier
    /// one and moves to the end of the list. Because every add first removes the previous match,
    /// SingleOrDefault never finds two.
    /// </summary>
    private void UpdateBridgemateConnectionEvents(ConnectionEventQueueItem connectEvent, List<ConnectionEventQueueItem> bridgemateEvents)
    {
        var equal = bridgemateEvents.SingleOrDefault(bme => bme.SectionLetters == connectEvent.SectionLetters && bme.TableNumber == connectEvent.TableNumber && bme.BridgemateDirection == connectEvent.BridgemateDirection);
        if (equal != null)
        {
            bridgemateEvents.Remove(equal);
        }

        bridgemateEvents.Add(connectEvent);
    }

    /// <summary>
    /// Types of initialized servers, minus any whose ToSource equals except; the default Unknown
    /// excludes nothing. For example, with two initialized servers and except set to one server's
    /// source, only the other server's type is returned.
    /// </summary>
    private IEnumerable<BridgemateServerType> GetFilter(B3I_Source except = B3I_Source.Unknown) => Servers.Where(s => s.IsInitialized).Select(s => s.ServerType).Where(t => except == B3I_Source.Unknown || t.ToSource() != except);
    private IBridgemateServer? GetServer(BridgemateServerType serverType) => Servers.SingleOrDefault(s => s.ServerType == serverType);



    private void LogWrongEventqueueType( EventQueueItemType type, B3I_Source source)
    {
        var message = $"Wrong class used for event type {type}";
        Logger.Log(LogLevel.Error, source, LogCategory.Program, message);
    }
}
