/*
 * Carries the outcome of processing one batch of event queue items. It holds success flags, the
 * new and deleted results, the connection, TD-call and player events, the rankings and the tops
 * per scoring group. Failed builds a batch with only EnqueuedResults set, with AllUpdatesSucceeded
 * false and every list and dictionary left empty.
 */
using BellaLin.Bridgemate3.Infrastructure.Models;
using BellaLin.Bridgemate3.Infrastructure.Models.EventQueue;

namespace BellaLin.BCS.Net.Application.Net;

public sealed class EventQueueBatch
{
    public bool AllUpdatesSucceeded { get; init; }
    public bool NewPlayerData { get; init; }
    public bool NewHandrecords { get; init; }
    public bool EnqueuedResults { get; init; }

    /// <summary>
    /// Failed writes are kept as strings, apart from the ids in HandledItemIds.
    /// </summary>
    public List<string> FailedBoardResultWrites { get; init; } = new();
    /// <summary>The ids of the items handled, all but those whose write failed; empty when the batch failed as a whole.</summary>
    public List<int> HandledItemIds { get; init; } = new();
    public List<TwinnedBoardResult> NewBoardResults { get; init; } = new();
    public List<TwinnedBoardResult> DeletedBoardResults { get; init; } = new();
    public List<ConnectionEventQueueItem> ConnectionEvents { get; init; } = new();
    public List<CallTDEventQueueItem> TdCallEvents { get; init; } = new();
    public List<SetPlayerNumberEventQueueItem> SetPlayerNumberEvents { get; init; } = new();
    public List<SetPlayerDataEventQueueItem> SetPlayerDataEvents { get; init; } = new();
    public ParticipantListModel Rankings { get; init; } = new();
    public ParticipantListModel PlayerRankings { get; init; } = new();
    /// <summary>
    /// Maps each scoring group to its top, which may be null.
    /// </summary>
    public Dictionary<int, int?> TopsPerScoringGroup { get; init; } = new();

    public static EventQueueBatch Failed(bool enqueuedResults) => new()
    {
        AllUpdatesSucceeded = false,
        EnqueuedResults = enqueuedResults
    };
}
