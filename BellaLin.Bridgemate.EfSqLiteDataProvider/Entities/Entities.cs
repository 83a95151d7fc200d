using BellaLin.Bridge.Net5.Interfaces;
using BellaLin.Bridgemate3.Infrastructure.Models;
using BM3Infrastructure.Enums;

namespace BellaLin.Bridgemate.EfSqLiteDataProvider.Entities;

/// <summary>A row of one event: every table of the database holds the rows of all events, told apart by the event guid.</summary>
public abstract class EventEntity
{
    public int Id { get; set; }
    public string EventGuid { get; set; } = string.Empty;
}

public class SessionEntity : EventEntity
{
    public string SessionGuid { get; set; } = string.Empty;
    public int SessionId { get; set; }
    public string Name { get; set; } = string.Empty;
    public DateTime EventDate { get; set; }
    public bool ShowInApp { get; set; }
    public string EventName { get; set; } = string.Empty;
    public int EventRound { get; set; }
    public string ClubName { get; set; } = string.Empty;
    public string BrowserySessionName { get; set; } = string.Empty;
    public DateTime LastOpened { get; set; }
    public bool MarkedForCloudUpload { get; set; }
    public bool CloseRequested { get; set; }
    public bool AutoShutDownBPC { get; set; }
}

public class ScoringGroupEntity : EventEntity
{
    public int ScoringGroupId { get; set; }
    public ScoringTypes ScoringMethod { get; set; }
}

public class SectionEntity : EventEntity
{
    public string SessionGuid { get; set; } = string.Empty;
    public string SectionLetters { get; set; } = string.Empty;
    public string SectionName { get; set; } = string.Empty;
    public int ScoringGroupId { get; set; }
    public int MovingGroupId { get; set; }
    public WinnersType Winners { get; set; }
    public GameTypes GameType { get; set; }
    public ScoringTypes IntendedScoringType { get; set; }
    public bool IsCombiSection { get; set; }
    public string UsesCombiSection { get; set; } = string.Empty;
    public bool HideCombiForBridgemate3 { get; set; }
    public B3I_Direction CombinedSectionDirection { get; set; }
    public string OnlineEventGuid { get; set; } = string.Empty;
    public int OnlineEventRoundDuration { get; set; }
    public int MissingPair { get; set; }
}

public class TableEntity : EventEntity
{
    public string SectionLetters { get; set; } = string.Empty;
    public int TableNumber { get; set; }
    public int GroupNumber { get; set; }
    public bool KeepBridgematesAlive { get; set; }
    public bool HasClientUpdate { get; set; }
    public bool HasServerUpdate { get; set; }
    public bool HasNamesChangesOnly { get; set; }
    public bool DeletionRequested { get; set; }
    public bool SettingsUpdateRequested { get; set; }
    public bool ResetRequested { get; set; }
    public bool KeepAliveUpdateRequested { get; set; }
    public bool HandrecordRequested { get; set; }
    public int UpdateFromRound { get; set; }
    public int DeleteMovementFromRound { get; set; }
}

/// <summary>A round of a table: its boards and, when it has one, the movement of one moment.</summary>
public class RoundEntity : EventEntity
{
    public string SectionLetters { get; set; } = string.Empty;
    public int TableNumber { get; set; }
    public int RoundNumber { get; set; }
    /// <summary>The board numbers, separated by commas.</summary>
    public string BoardNumbers { get; set; } = string.Empty;
    public bool HasMovement { get; set; }
    public B3I_Moment Moment { get; set; }
    public int PairNorthSouth { get; set; }
    public int PairEastWest { get; set; }
    public int? North { get; set; }
    public int? East { get; set; }
    public int? South { get; set; }
    public int? West { get; set; }
    public int TeamNS { get; set; }
    public int TeamEW { get; set; }
    public string? TeamOpponentSection { get; set; }
    public int? TeamOpponentTable { get; set; }
    public int? TeamOpponentRound { get; set; }
}

public class ParticipationEntity : EventEntity
{
    public string SectionLetters { get; set; } = string.Empty;
    public int TableNumber { get; set; }
    public int RoundNumber { get; set; }
    public B3I_Moment Moment { get; set; }
    public B3I_Direction Position { get; set; }
    public string PlayerNumber { get; set; } = string.Empty;
    public string FirstName { get; set; } = string.Empty;
    public string LastName { get; set; } = string.Empty;
    public string CountryCode { get; set; } = string.Empty;
    public B3I_Source Source { get; set; }
    public PlayerInPairDirection PlayerInPairDirection { get; set; }
    public bool? IsCombiTableParticipation { get; set; }
    /// <summary>Changed since the servers last took the players.</summary>
    public bool IsUpdated { get; set; }
}

public class PlayerEntity : EventEntity
{
    public string? SessionGuid { get; set; }
    public string PlayerNumber { get; set; } = string.Empty;
    public string FirstName { get; set; } = string.Empty;
    public string LastName { get; set; } = string.Empty;
    public string CountryCode { get; set; } = string.Empty;
    public B3I_Source Source { get; set; }
    public bool IsUpdated { get; set; }
}

/// <summary>One side of a board result.</summary>
public class BoardResultEntity : EventEntity
{
    public int ScoringGroupId { get; set; }
    public long TickId { get; set; }
    public long ResultId { get; set; }
    public string SectionLetters { get; set; } = string.Empty;
    public int TableNumber { get; set; }
    public int RoundNumber { get; set; }
    public int BoardNumber { get; set; }
    public B3I_ScoringSide ScoringSide { get; set; }
    public B3I_Source Source { get; set; }
    public bool PairSwitch { get; set; }
    public int Complete { get; set; }
    public int PairPlayer { get; set; }
    public int Opponent { get; set; }
    public DateTime TimeStamp { get; set; }
    public bool IsDeleted { get; set; }
    public bool IsBackupScore { get; set; }
    public B3I_ContractLevel Level { get; set; }
    public B3I_ContractLevel? OpponentArtificialResult { get; set; }
    public B3I_Denomination Denomination { get; set; }
    public B3I_Stake Stake { get; set; }
    public int Tricks { get; set; }
    public B3I_Direction DeclarerDirection { get; set; }
    public B3I_Suit LeadCardSuit { get; set; }
    public B3I_CardRank LeadCardRank { get; set; }
    public SuspicionLevel SuspicionLevel { get; set; }
    /// <summary>Not yet processed by the servers.</summary>
    public bool IsUpdated { get; set; }
}

public class HandRecordEntity : EventEntity
{
    public int ScoringGroupId { get; set; }
    public int BoardNumber { get; set; }
    public B3I_Source Source { get; set; }
    public string NorthSpades { get; set; } = ""; public string NorthHearts { get; set; } = ""; public string NorthDiamonds { get; set; } = ""; public string NorthClubs { get; set; } = "";
    public string EastSpades { get; set; } = ""; public string EastHearts { get; set; } = ""; public string EastDiamonds { get; set; } = ""; public string EastClubs { get; set; } = "";
    public string SouthSpades { get; set; } = ""; public string SouthHearts { get; set; } = ""; public string SouthDiamonds { get; set; } = ""; public string SouthClubs { get; set; } = "";
    public string WestSpades { get; set; } = ""; public string WestHearts { get; set; } = ""; public string WestDiamonds { get; set; } = ""; public string WestClubs { get; set; } = "";
    /// <summary>The double-dummy tricks, north, east, south, west by clubs, diamonds, hearts, spades, no trump; 255 where unknown.</summary>
    public byte[] OptimalTricks { get; set; } = [];
    public bool IsUpdated { get; set; }
}

public enum SettingKind { Bridgemate2 = 2, Bridgemate3 = 3 }

/// <summary>One setting of the Bridgemate 2 or 3 devices of a section (or the key the settings came under).</summary>
public class SettingEntity : EventEntity
{
    public SettingKind Kind { get; set; }
    public string SectionLetters { get; set; } = string.Empty;
    public string Name { get; set; } = string.Empty;
    public string Value { get; set; } = string.Empty;
}

public class TDCallEntity : EventEntity
{
    public string SectionLetters { get; set; } = string.Empty;
    public int TableNumber { get; set; }
    public int RoundNumber { get; set; }
    public TDCallStatus Status { get; set; }
    public B3I_Direction Direction { get; set; }
    public DateTime TimeStamp { get; set; }
}
