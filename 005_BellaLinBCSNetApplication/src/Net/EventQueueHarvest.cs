using BellaLin.Bridgemate3.Infrastructure.Models;
using BellaLin.Bridgemate3.Infrastructure.Models.EventQueue;
using BellaLin.Framework.Net5.Extensions;

namespace BellaLin.BCS.Net.Application.Net;

/// <summary>
/// Aggregate of the event-queue items read off the Bridgemate servers in one synchronization
/// cycle: board results, TD calls, player data and rankings. Also the accumulator over the
/// harvested batches.
/// </summary>
public sealed class EventQueueHarvest
{
    public List<TwinnedBoardResult> NewBoardResults { get; } = [];
    public List<TwinnedBoardResult> DeletedBoardResults { get; } = [];
    public List<ConnectionEventQueueItem> ConnectionEvents { get; } = [];
    public List<CallTDEventQueueItem> TdCallEvents { get; } = [];
    public bool AnyEventsProcessed { get; set; }
    public bool NewPlayerData { get; set; }
    public bool NewHandrecords { get; set; }
    public List<SetPlayerNumberEventQueueItem> SetPlayerNumberEvents { get; } = [];
    public List<SetPlayerDataEventQueueItem> SetPlayerDataEvents { get; } = [];
    public bool EnqueuedResults { get; set; }
    public ParticipantListModel Rankings { get; set; } = new();
    public ParticipantListModel PlayerRankings { get; set; } = new();

    /// <summary>
    /// The top per scoring group.
    /// </summary>
    public Dictionary<int, int?> TopsPerScoringGroup { get; } = [];

    /// <summary>
    /// Adds the results of a harvested batch: concatenated for the event lists, only set if
    /// not already set for the flags, merged with replacement for the rankings /
    /// tops-per-scoring-group (later reads supersede earlier ones).
    /// </summary>
    public void Add(EventQueueBatch batch)
    {
        NewBoardResults.AddRange(batch.NewBoardResults);
        DeletedBoardResults.AddRange(batch.DeletedBoardResults);
        ConnectionEvents.AddRange(batch.ConnectionEvents);
        TdCallEvents.AddRange(batch.TdCallEvents);
        SetPlayerNumberEvents.AddRange(batch.SetPlayerNumberEvents);
        SetPlayerDataEvents.AddRange(batch.SetPlayerDataEvents);

        // Sticky flags: once any batch has reported new data they stay true, and a later false
        // batch cannot clear them.
        if (!NewPlayerData)
        {
            NewPlayerData = batch.NewPlayerData;
        }

        if (!NewHandrecords)
        {
            NewHandrecords = batch.NewHandrecords;
        }

        // AddOrEdit lets later batches overwrite a group's top while earlier groups they do not
        // mention are kept.
        foreach (var group in batch.TopsPerScoringGroup)
        {
            TopsPerScoringGroup.AddOrEdit(group);
        }

        // A batch without rankings leaves the previous ones, so the last non-empty batch wins.
        // AnyEventsProcessed and EnqueuedResults are not set by Add.
        if (batch.Rankings.Any())
        {
            Rankings = batch.Rankings;
        }

        if (batch.PlayerRankings.Any())
        {
            PlayerRankings = batch.PlayerRankings;
        }
    }
}
