using BellaLin.Bridgemate3.Infrastructure.Models;
using BellaLin.Bridgemate3.Infrastructure.Models.EventQueue;
using BM3Infrastructure.Enums;
using PlayerRegistrationDataManagement.Context;
using PlayerRegistrationDataManagement.Entities;

namespace BellaLin.Bridgemate3.DapperGeneralSupport;

/// <summary>The event queue log of an event, kept in the registration database: queued items, player removals and movement updates.</summary>
public static class ExternalRegistrationSupport
{
    private static readonly EventQueueItemType[] PlayerItemTypes =
        [EventQueueItemType.SetPlayerNumber, EventQueueItemType.SetPlayerName, EventQueueItemType.SetPlayerData];

    /// <summary>The context has no migrations (only its model snapshot), so a missing database is created from the model.</summary>
    public static void UpdateDatabase()
    {
        using var context = new ExternalRegistrationContext();
        context.Database.EnsureCreated();
    }

    /// <summary>Without a scope, a player item keeps its own.</summary>
    public static Task<bool> PersistEventQueueItems(string eventGuid, IEnumerable<EventQueueItem> items, PlayerCorrectionScope? scope = null)
        => Persist(items.Select(item => ToRecord(eventGuid, item, scope ?? (item as SetPlayerDataBaseEventQueueItem)?.Scope ?? PlayerCorrectionScope.Auto)));

    public static async Task<LoggedEventQueueItem?> PersistPlayerRemoval(string eventGuid, SetPlayerDataBaseEventQueueItem item, PlayerCorrectionScope scope)
    {
        var record = ToRecord(eventGuid, item, scope);
        record.Kind = EventQueueRecordKind.PlayerRemoval;
        return await Persist([record]) ? ToLogged(record) : null;
    }

    public static async Task<LoggedEventQueueItem?> PersistMovementUpdate(string eventGuid, string sessionGuid, string sectionLetters, int fromRound)
    {
        var record = new EventQueueRecord
        {
            EventGuid = eventGuid, SessionGuid = sessionGuid, SectionLetters = sectionLetters, RoundNumber = fromRound,
            Source = B3I_Source.Bcs, TimeStamp = DateTime.Now, Kind = EventQueueRecordKind.MovementUpdate
        };
        return await Persist([record]) ? ToLogged(record) : null;
    }

    public static Task<List<LoggedEventQueueItem>> GetEventQueueLog(string eventGuid) => GetLog(eventGuid, null, true);

    public static Task<List<LoggedEventQueueItem>> GetPlayerLog(string eventGuid) => GetLog(eventGuid, PlayerItemTypes, false);

    public static async Task<bool> ClearEventQueue(string eventGuid)
    {
        await using var context = new ExternalRegistrationContext();
        return await context.ClearEventQueue(eventGuid);
    }

    private static async Task<bool> Persist(IEnumerable<EventQueueRecord> records)
    {
        await using var context = new ExternalRegistrationContext();
        return await context.AddEventQueueRecords(records);
    }

    /// <summary>In the order stored; records whose item cannot be rebuilt are left out.</summary>
    private static async Task<List<LoggedEventQueueItem>> GetLog(string eventGuid, EventQueueItemType[]? types, bool includeMovementUpdates)
    {
        await using var context = new ExternalRegistrationContext();
        return (await context.GetEventQueueRecords(eventGuid, types, includeMovementUpdates)).OrderBy(record => record.Id)
            .Select(ToLogged).Where(logged => logged.Item != null || logged.MovementUpdate != null).ToList();
    }

    private static EventQueueRecord ToRecord(string eventGuid, EventQueueItem item, PlayerCorrectionScope scope)
    {
        var record = new EventQueueRecord
        {
            EventGuid = eventGuid, SessionGuid = item.SessionGuid ?? string.Empty, ServerId = item.Id, ItemType = item.Type, Source = item.Source,
            TimeStamp = item.TimeStamp, SectionLetters = item.SectionLetters ?? string.Empty, TableNumber = item.TableNumber, Scope = scope
        };
        if (item is SetPlayerDataBaseEventQueueItem player)
        {
            (record.RoundNumber, record.Moment, record.PlayerNumber, record.PlayerDirection) =
                (player.RoundNumber, player.Moment, player.PlayerNumber ?? string.Empty, player.Position);
            if (player is SetPlayerDataEventQueueItem data)
                (record.PlayerFirstName, record.PlayerLastName) = (data.FirstName ?? string.Empty, data.LastName ?? string.Empty);
        }
        else if (item is BoardEventQueueItem board)
        {
            (record.RoundNumber, record.BoardNumber, record.Erased) = (board.RoundNumber, board.BoardNumber, board is DeleteBoardResultEventQueueItem);
            if (board is SaveBoardResultEventQueueItem save)
            {
                var result = new BoardResultModel(save);
                (record.Level, record.OpponentArtificialResult, record.Denomination, record.Stake, record.Tricks, record.DeclarerDirection,
                    record.LeadCardSuit, record.LeadCardRank) = (result.Level, result.OpponentArtificialResult, result.Denomination, result.Stake,
                    result.Tricks, result.DeclarerDirection, result.LeadCardSuit, result.LeadCardRank);
                (record.PairNS, record.PairEW, record.North, record.East, record.South, record.West, record.IsSwitched, record.IsIntermediate) =
                    (save.PairNS, save.PairEW, save.North, save.East, save.South, save.West, save.IsSwitched, save.IsIntermediate);
            }
        }
        return record;
    }

    private static LoggedEventQueueItem ToLogged(EventQueueRecord record) => new()
    {
        Item = record.Kind == EventQueueRecordKind.MovementUpdate ? null : ToItem(record),
        TimeStamp = record.TimeStamp,
        IsRemoval = record.Kind == EventQueueRecordKind.PlayerRemoval,
        Scope = record.Scope,
        MovementUpdate = record.Kind == EventQueueRecordKind.MovementUpdate
            ? new LoggedMovementUpdate { SectionLetters = record.SectionLetters, FromRound = record.RoundNumber } : null
    };

    private static EventQueueItem? ToItem(EventQueueRecord r)
    {
        EventQueueItem? item = r.ItemType switch
        {
            EventQueueItemType.SetPlayerNumber => new SetPlayerNumberEventQueueItem(r.SessionGuid, r.ServerId, r.Source, r.SectionLetters,
                r.TableNumber, B3I_Direction.None, r.RoundNumber, r.Moment, r.PlayerNumber, r.PlayerDirection) { Scope = r.Scope },
            EventQueueItemType.SetPlayerData => new SetPlayerDataEventQueueItem(r.SessionGuid, r.ServerId, r.Source, r.SectionLetters,
                r.TableNumber, B3I_Direction.None, r.RoundNumber, r.Moment, r.PlayerNumber, r.PlayerDirection, r.PlayerFirstName, r.PlayerLastName) { Scope = r.Scope },
            EventQueueItemType.DeleteBoardResult => new DeleteBoardResultEventQueueItem(r.SessionGuid, r.ServerId, r.Source, r.SectionLetters,
                r.TableNumber, B3I_Direction.North, r.RoundNumber, r.BoardNumber),
            EventQueueItemType.SaveBoardResult => new SaveBoardResultEventQueueItem(new BoardResultModel(0, r.ServerId, r.SectionLetters,
                r.TableNumber, r.RoundNumber, r.BoardNumber, B3I_ScoringSide.NS, r.Source, r.IsSwitched)
            {
                Level = r.Level, OpponentArtificialResult = r.OpponentArtificialResult, Denomination = r.Denomination, Stake = r.Stake,
                Tricks = r.Tricks, DeclarerDirection = r.DeclarerDirection, LeadCardSuit = r.LeadCardSuit, LeadCardRank = r.LeadCardRank
            }, r.SessionGuid, r.ServerId, r.Source)
            {
                PairNS = r.PairNS, PairEW = r.PairEW, North = r.North, East = r.East, South = r.South, West = r.West,
                IsIntermediate = r.IsIntermediate
            },
            _ => null
        };
        if (item != null)
            item.TimeStamp = r.TimeStamp;
        return item;
    }
}
