using System;
using BellaLin.Bridge.Net5.Domain;
using BellaLin.Bridgemate3.Infrastructure.Models;
using BM3Infrastructure.Enums;

namespace BellaLin.Bridgemate3.Infrastructure.Models.EventQueue;

/// <summary>Something that happened at a table (a device or an app) and waits to be processed by the scoring program.</summary>
public abstract class EventQueueItem
{
    protected EventQueueItem(string sessionGuid, int id, B3I_Source source, string sectionLetters, int tableNumber, B3I_Direction bridgemateDirection)
    {
        SessionGuid = sessionGuid;
        Id = id;
        Source = source;
        SectionLetters = sectionLetters;
        TableNumber = tableNumber;
        BridgemateDirection = bridgemateDirection;
        TimeStamp = DateTime.Now;
    }

    public abstract EventQueueItemType Type { get; }
    public string SessionGuid { get; set; }
    public int Id { get; set; }
    public B3I_Source Source { get; set; }
    public string SectionLetters { get; set; }
    public int TableNumber { get; set; }
    public B3I_Direction BridgemateDirection { get; set; }
    public DateTime TimeStamp { get; set; }

    public override string ToString() => $"{Type} {SectionLetters}{TableNumber} ({Source})";
}

public abstract class ConnectionEventQueueItem : EventQueueItem
{
    protected ConnectionEventQueueItem(string sessionGuid, int id, B3I_Source source, string sectionLetters, int tableNumber, B3I_Direction direction, string macAddress)
        : base(sessionGuid, id, source, sectionLetters, tableNumber, direction) => MacAddress = macAddress;

    public string MacAddress { get; set; }
}

public class ConnectEventQueueItem : ConnectionEventQueueItem
{
    public enum ConnectOption { None, ForceConnect, EraseReplacedResult, OptionUnknown }

    public ConnectEventQueueItem(string sessionGuid, int id, B3I_Source source, string sectionLetters, int tableNumber, B3I_Direction direction,
        ConnectOption option, BridgemateModel.ConnectionMode mode, string macAddress)
        : base(sessionGuid, id, source, sectionLetters, tableNumber, direction, macAddress)
    {
        Option = option;
        Mode = mode;
    }

    public override EventQueueItemType Type => EventQueueItemType.Connect;
    public ConnectOption Option { get; set; }
    public BridgemateModel.ConnectionMode Mode { get; set; }
}

public class DisconnectEventQueueItem : ConnectionEventQueueItem
{
    public DisconnectEventQueueItem(string sessionGuid, int id, B3I_Source source, string sectionLetters, int tableNumber, B3I_Direction direction, string macAddress)
        : base(sessionGuid, id, source, sectionLetters, tableNumber, direction, macAddress) { }

    public override EventQueueItemType Type => EventQueueItemType.Disconnect;
}

public abstract class BoardEventQueueItem : EventQueueItem
{
    protected BoardEventQueueItem(string sessionGuid, int id, B3I_Source source, string sectionLetters, int tableNumber, B3I_Direction direction, int roundNumber, int boardNumber)
        : base(sessionGuid, id, source, sectionLetters, tableNumber, direction)
    {
        RoundNumber = roundNumber;
        BoardNumber = boardNumber;
    }

    public int RoundNumber { get; set; }
    public int BoardNumber { get; set; }
    public string Remarks { get; set; }
}

public class DeleteBoardResultEventQueueItem : BoardEventQueueItem
{
    public DeleteBoardResultEventQueueItem(string sessionGuid, int id, B3I_Source source, string sectionLetters, int tableNumber, B3I_Direction direction,
        int roundNumber, int boardNumber, DateTime? timeStamp = null)
        : base(sessionGuid, id, source, sectionLetters, tableNumber, direction, roundNumber, boardNumber) => TimeStamp = timeStamp ?? TimeStamp;

    public DeleteBoardResultEventQueueItem(BoardResultModel result, string sessionGuid, int id, B3I_Source source)
        : this(sessionGuid, id, source, result.SectionLetterId, result.TableNumberId, B3I_Direction.North, result.RoundId, result.BoardId, result.TimeStamp) { }

    public override EventQueueItemType Type => EventQueueItemType.DeleteBoardResult;
}

public abstract class HandrecordBoardEventQueueItem : EventQueueItem
{
    protected HandrecordBoardEventQueueItem(string sessionGuid, int id, B3I_Source source, int? scoringGroupId, int boardNumber, BridgeHandrecord handRecord)
        : base(sessionGuid, id, source, string.Empty, 0, B3I_Direction.None)
    {
        ScoringGroupId = scoringGroupId;
        BoardNumber = boardNumber;
        HandRecord = handRecord;
    }

    public int? ScoringGroupId { get; set; }
    public int BoardNumber { get; set; }
    public BridgeHandrecord HandRecord { get; set; }
    /// <summary>The deal belongs to a scoring group, not to a single section.</summary>
    public bool IsDefinedByScoringGroup => ScoringGroupId.HasValue;

    /// <summary>A copy that belongs to the given section.</summary>
    public HandrecordBoardEventQueueItem Clone(string sectionLetters)
    {
        var clone = (HandrecordBoardEventQueueItem)MemberwiseClone();
        clone.SectionLetters = sectionLetters;
        return clone;
    }
}

public class SetHandRecordBoardEventQueueItem : HandrecordBoardEventQueueItem
{
    public SetHandRecordBoardEventQueueItem(string sessionGuid, int id, B3I_Source source, int? scoringGroupId, int boardNumber, BridgeHandrecord handRecord)
        : base(sessionGuid, id, source, scoringGroupId, boardNumber, handRecord) { }

    public override EventQueueItemType Type => EventQueueItemType.SetHandRecordBoard;
}

public class DeleteHandRecordBoardEventQueueItem : HandrecordBoardEventQueueItem
{
    public DeleteHandRecordBoardEventQueueItem(string sessionGuid, int id, B3I_Source source, int boardNumber, int? scoringGroupId)
        : base(sessionGuid, id, source, scoringGroupId, boardNumber, null) { }

    public override EventQueueItemType Type => EventQueueItemType.DeleteHandrecord;
}

/// <summary>A player number (and maybe name) entered for a seat.</summary>
public abstract class SetPlayerDataBaseEventQueueItem : EventQueueItem
{
    protected SetPlayerDataBaseEventQueueItem(string sessionGuid, int id, B3I_Source source, string sectionLetters, int tableNumber, B3I_Direction direction,
        int roundNumber, B3I_Moment moment, string playerNumber, B3I_Direction position)
        : base(sessionGuid, id, source, sectionLetters, tableNumber, direction)
    {
        RoundNumber = roundNumber;
        Moment = moment;
        PlayerNumber = playerNumber;
        Position = position;
    }

    public int RoundNumber { get; set; }
    public B3I_Moment Moment { get; set; }
    public string PlayerNumber { get; set; }
    public B3I_Direction Position { get; set; }
    public PlayerCorrectionScope Scope { get; set; }
    public bool HasGeneratedKey => PlayerNumberRules.IsSeatGenerated(PlayerNumber);
}

public class SetPlayerNumberEventQueueItem : SetPlayerDataBaseEventQueueItem
{
    public SetPlayerNumberEventQueueItem(string sessionGuid, int id, B3I_Source source, string sectionLetters, int tableNumber, B3I_Direction direction,
        int roundNumber, B3I_Moment moment, string playerNumber, B3I_Direction position)
        : base(sessionGuid, id, source, sectionLetters, tableNumber, direction, roundNumber, moment, playerNumber, position) { }

    public SetPlayerNumberEventQueueItem(SetPlayerDataBaseEventQueueItem item)
        : this(item.SessionGuid, item.Id, item.Source, item.SectionLetters, item.TableNumber, item.BridgemateDirection, item.RoundNumber, item.Moment, item.PlayerNumber, item.Position)
    {
        Scope = item.Scope;
        TimeStamp = item.TimeStamp;
    }

    public override EventQueueItemType Type => EventQueueItemType.SetPlayerNumber;
}

public class SetPlayerDataEventQueueItem : SetPlayerDataBaseEventQueueItem
{
    public SetPlayerDataEventQueueItem(string sessionGuid, int id, B3I_Source source, string sectionLetters, int tableNumber, B3I_Direction direction,
        int roundNumber, B3I_Moment moment, string playerNumber, B3I_Direction position, string firstName, string lastName)
        : base(sessionGuid, id, source, sectionLetters, tableNumber, direction, roundNumber, moment, playerNumber, position)
    {
        FirstName = firstName;
        LastName = lastName;
    }

    /// <summary>The same seat with the names filled in.</summary>
    public SetPlayerDataEventQueueItem(SetPlayerDataBaseEventQueueItem item, string firstName, string lastName)
        : this(item.SessionGuid, item.Id, item.Source, item.SectionLetters, item.TableNumber, item.BridgemateDirection, item.RoundNumber, item.Moment, item.PlayerNumber, item.Position, firstName, lastName)
    {
        Scope = item.Scope;
        TimeStamp = item.TimeStamp;
    }

    /// <summary>The player of a seat as a participation gives it.</summary>
    public SetPlayerDataEventQueueItem(string sessionGuid, int id, B3I_Source source, ParticipationModel participation)
        : this(sessionGuid, id, source, participation.SectionLetterId, participation.TableNumberId, participation.Position, participation.RoundId,
            participation.Moment, participation.PlayerNumberId, participation.Position, participation.PlayerFirstName, participation.PlayerLastName) { }

    public override EventQueueItemType Type => EventQueueItemType.SetPlayerData;
    public string FirstName { get; set; }
    public string LastName { get; set; }
    public string FullName() => $"{FirstName} {LastName}".Trim();
}

public class SwapPlayersEventQueueItem : EventQueueItem
{
    public SwapPlayersEventQueueItem(string sessionGuid, int id, B3I_Source source, string sectionLetters, int tableNumber, B3I_Direction direction,
        int roundNumber, B3I_Moment moment, B3I_ScoringSide scoringSide, bool subsequentRoundsOnly)
        : base(sessionGuid, id, source, sectionLetters, tableNumber, direction)
    {
        RoundNumber = roundNumber;
        Moment = moment;
        ScoringSide = scoringSide;
        SwapPlayersInSubsequentRoundsOnly = subsequentRoundsOnly;
    }

    public override EventQueueItemType Type => EventQueueItemType.SwapPlayers;
    public int RoundNumber { get; set; }
    public B3I_Moment Moment { get; set; }
    public B3I_ScoringSide ScoringSide { get; set; }
    public bool SwapPlayersInSubsequentRoundsOnly { get; set; }
    public string NewNorthOrEastPlayerId { get; set; }
    public string NewSouthOrWestPlayerId { get; set; }
}

public class CallTDEventQueueItem : EventQueueItem
{
    public CallTDEventQueueItem(string sessionGuid, int id, B3I_Source source, string sectionLetters, int tableNumber, B3I_Direction direction, int roundNumber, bool isCalling)
        : base(sessionGuid, id, source, sectionLetters, tableNumber, direction)
    {
        RoundNumber = roundNumber;
        IsCalling = isCalling;
    }

    public override EventQueueItemType Type => EventQueueItemType.CallTD;
    public int RoundNumber { get; set; }
    public bool IsCalling { get; set; }
    public TDCallStatus TDCallStatus { get; set; }
}

public class SaveBoardResultEventQueueItem : BoardEventQueueItem
{
    public SaveBoardResultEventQueueItem(BoardResultModel result, string sessionGuid, int id, B3I_Source source)
        : base(sessionGuid, id, source, result.SectionLetterId, result.TableNumberId, B3I_Direction.North, result.RoundId, result.BoardId)
    {
        var northSouth = result.ScoringSide != B3I_ScoringSide.EW;
        PairNS = northSouth ? result.PairPlayer : result.Opponent;
        PairEW = northSouth ? result.Opponent : result.PairPlayer;
        Contract = result.ToContract();
        DeclarerDirection = result.DeclarerDirection;
        IsSwitched = result.PairSwitch;
        SuspicionLevel = result.SuspicionLevel;
        TimeStamp = result.TimeStamp;
    }

    /// <summary>A result as a table device reports it.</summary>
    public SaveBoardResultEventQueueItem(string sessionGuid, int id, B3I_Source source, string sectionLetters, int tableNumber, B3I_Direction direction,
        int roundNumber, int boardNumber, BridgeContract contract, bool isSwitched, bool isTurnedScore, int? pairNS, int? pairEW,
        int? north = null, int? east = null, int? south = null, int? west = null, string remarks = null, bool abortRound = false,
        SuspicionLevel suspicionLevel = SuspicionLevel.None)
        : base(sessionGuid, id, source, sectionLetters, tableNumber, direction, roundNumber, boardNumber)
    {
        Contract = contract;
        IsSwitched = isSwitched;
        IsTurnedScore = isTurnedScore;
        PairNS = pairNS;
        PairEW = pairEW;
        (North, East, South, West) = (north, east, south, west);
        Remarks = remarks;
        AbortRound = abortRound;
        SuspicionLevel = suspicionLevel;
        DeclarerDirection = contract?.Declarer is { } declarer && declarer != BellaLin.Bridge.Net5.Interfaces.PlayerDirection.None ? (B3I_Direction)(int)declarer : B3I_Direction.None;
    }

    public override EventQueueItemType Type => EventQueueItemType.SaveBoardResult;
    public BridgeContract Contract { get; set; }
    public bool IsTurnedScore { get; set; }
    public bool AbortRound { get; set; }
    public int? North { get; set; }
    public int? East { get; set; }
    public int? South { get; set; }
    public int? West { get; set; }
    public int? PairNS { get; set; }
    public int? PairEW { get; set; }
    public B3I_Direction DeclarerDirection { get; set; }
    public bool IsSwitched { get; set; }
    public bool IsIntermediate { get; set; }
    public SuspicionLevel SuspicionLevel { get; set; }
    /// <summary>The pair number of the declaring side.</summary>
    public int? DeclaringPair => (DeclarerDirection is B3I_Direction.East or B3I_Direction.West) ^ IsSwitched ? PairEW : PairNS;
}
