/*
 * Defines the row kept in the external registration queue and the small base types it builds on.
 * EventQueueRecord is one flat shape for every queued item, and Kind tells a plain queue item, a
 * movement update and a player removal apart, so most fields matter only for some kinds.
 * EntityBase gives every record creation and modification times. ISingleIdEntity, together with
 * IsNew, lets callers recognise records that have not been saved yet by their Id.
 */
using BM3Infrastructure.Enums;
using BellaLin.Bridgemate3.Infrastructure.Models;
using BellaLin.Bridgemate3.Infrastructure.Models.EventQueue;

namespace PlayerRegistrationDataManagement.Entities;

public enum EventQueueRecordKind
{
    /// <summary>
    /// As the first member this has the value 0, the default, so a record whose Kind is never set
    /// counts as an EventQueueItem. GetEventQueueRecords then returns it even when movement updates
    /// are excluded.
    /// </summary>
    EventQueueItem,
    MovementUpdate,
    PlayerRemoval
}

public static class SingleIdEntityExtensions
{
    public static bool IsNew(this ISingleIdEntity entity)
    {
        // Id stays 0 until the store assigns a key on insert.
        return entity.Id == 0;
    }
}

public interface ISingleIdEntity
{
    public int Id { get; set; }
}

public abstract class EntityBase
{
    public enum AddOrUpdateResult
    {
        NotSetOrDefault = 0,
        Updated = 1,
        Added = 2,
    }

    public EntityBase()
    {
        // Both dates start at construction, and ModifyDate is stamped again when the context saves
        // a modified record.
        CreateDate = DateTime.Now;
        ModifyDate = DateTime.Now;
    }

    public DateTime CreateDate { get; set; }
    public DateTime ModifyDate { get; set; }
}

public class EventQueueRecord : EntityBase, ISingleIdEntity
{
    public EventQueueRecord()
    {
        // Strings start empty rather than null, so a new record can be saved without setting each
        // of them.
        EventGuid = string.Empty;
        SessionGuid = string.Empty;
        SectionLetters = string.Empty;
        BridgemateMacAddress = string.Empty;
        PlayerNumber = string.Empty;
        PlayerFirstName = string.Empty;
        PlayerLastName = string.Empty;
        Handrecord = string.Empty;
    }

    public int Id { get; set; }
    public string EventGuid { get; set; }
    public string SessionGuid { get; set; }
    public int ServerId { get; set; }
    public EventQueueItemType ItemType { get; set; }
    public B3I_Source Source { get; set; }
    public DateTime TimeStamp { get; set; }
    public string SectionLetters { get; set; }
    public int TableNumber { get; set; }
    public int RoundNumber { get; set; }
    public int BoardNumber { get; set; }
    public int ScoringGroupId { get; set; }
    public B3I_Moment Moment { get; set; }
    /// <summary>
    /// Pair and seat numbers are nullable, so a record can leave them unset.
    /// </summary>
    public int? PairNS { get; set; }
    public int? PairEW { get; set; }
    public int? North { get; set; }
    public int? East { get; set; }
    public int? South { get; set; }
    public int? West { get; set; }
    public bool IsSwitched { get; set; }
    public bool IsIntermediate { get; set; }
    public bool IsBackupScore { get; set; }
    public bool Erased { get; set; }
    public B3I_ContractLevel Level { get; set; }
    public B3I_ContractLevel? OpponentArtificialResult { get; set; }
    public B3I_Denomination Denomination { get; set; }
    public B3I_Stake Stake { get; set; }
    public int Tricks { get; set; }
    public B3I_Direction DeclarerDirection { get; set; }
    public B3I_Suit LeadCardSuit { get; set; }
    public B3I_CardRank LeadCardRank { get; set; }
    public string BridgemateMacAddress { get; set; }
    public bool ForceConnectBridgemate { get; set; }
    public bool EraseReplacedBridgemateResult { get; set; }
    public bool BridgemateConnected { get; set; }
    public B3I_Direction PlayerDirection { get; set; }
    public string PlayerNumber { get; set; }
    public string PlayerFirstName { get; set; }
    public string PlayerLastName { get; set; }
    public PlayerCorrectionScope Scope { get; set; }
    public EventQueueRecordKind Kind { get; set; }
    public B3I_ScoringSide ScoringSide { get; set; }
    public bool SwapPlayersInSubsequentRoundsOnly { get; set; }
    public string Handrecord { get; set; }
}
