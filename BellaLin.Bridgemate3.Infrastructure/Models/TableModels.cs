using System;
using System.Collections.Generic;
using System.Linq;
using BM3Infrastructure.Enums;

namespace BellaLin.Bridgemate3.Infrastructure.Models;

public class BridgeTableModel
{
    public BridgeTableModel() { }
    public BridgeTableModel(string sectionLetterId, int tableNumberId) { SectionLetterId = sectionLetterId; TableNumberId = tableNumberId; }

    public string SectionLetterId { get; set; }
    public int TableNumberId { get; set; }
    public int GroupNumber { get; set; }
    public bool KeepBridgematesAlive { get; set; }
    public bool HasClientUpdate { get; set; }
    public bool HasServerUpdate { get; set; }
    public bool HasNamesChangesOnly { get; set; }
    public bool DeletionRequested { get; set; }
    public bool SettingsUpdateRequested { get; set; }
    public bool ResetRequested { get; set; }
    public bool KeepAliveUpdateRequested { get; set; }
    public int UpdateFromRound { get; set; }
    public int DeleteMovementFromRound { get; set; }
    public Dictionary<string, string> SettingsForAllBridgemates { get; set; } = new Dictionary<string, string>();
    public RoundListModel Rounds { get; set; } = new RoundListModel();
    public BridgemateListModel Bridgemates { get; set; } = new BridgemateListModel();
    public (string SectionLetterId, int TableNumberId) Key => (SectionLetterId, TableNumberId);
    public bool MovementDeletionRequested => DeleteMovementFromRound > 0;

    /// <summary>A table where nobody plays: all its rounds are without pairs.</summary>
    public bool IsGhostTable() => Rounds.Any() && Rounds.All(r => r.IsGhostRound);

    public void SetMovements(RoundListModel rounds) => Rounds = rounds;

    /// <summary>Adds the device of this table at the given seat, with the given settings.</summary>
    public void AddBridgemate(Dictionary<string, string> settings, B3I_Direction direction)
        => Bridgemates.Add(new BridgemateModel(BridgemateModel.ConnectionMode.Normal, KeepBridgematesAlive)
        {
            SectionLetterId = SectionLetterId, TableNumberId = TableNumberId, Direction = direction,
            Settings = new BridgemateSettingsModel(SectionLetterId, TableNumberId, direction, settings)
        });
}

public class RoundModel
{
    public RoundModel() { }
    public RoundModel(string sectionLetterId, int tableNumberId, int roundId, IEnumerable<int> boardIds, IEnumerable<MovementModel> movements = null)
    {
        SectionLetterId = sectionLetterId;
        TableNumberId = tableNumberId;
        RoundId = roundId;
        BoardModel = new BoardModel(sectionLetterId, tableNumberId, roundId, boardIds ?? Enumerable.Empty<int>());
        Movements = new MovementListModel(movements ?? Enumerable.Empty<MovementModel>());
    }

    public string SectionLetterId { get; set; }
    public int TableNumberId { get; set; }
    public int RoundId { get; set; }
    public BoardModel BoardModel { get; set; }
    public MovementListModel Movements { get; set; } = new MovementListModel();

    /// <summary>The movement of the given moment; a round without one for that moment gives its latest movement.</summary>
    public MovementModel GetMovement(B3I_Moment moment = B3I_Moment.Unknown)
        => Movements.LastOrDefault(m => m.Moment == moment) ?? Movements.LastOrDefault();

    /// <summary>Replaces the movement of the same moment, or adds it.</summary>
    public void SetMovement(MovementModel movement)
    {
        Movements.RemoveAll(m => m.Moment == movement.Moment);
        Movements.Add(movement);
    }

    public List<int> GetBoardIds() => BoardModel?.BoardIds.ToList() ?? new List<int>();

    public bool IsEmpty => !GetBoardIds().Any() && !Movements.Any();
    public bool HasBoards => GetBoardIds().Any();
    public bool IsGhostRound => Movements.Any() && Movements.All(m => m.IsGhostMovement);
}

public partial class MovementModel : ParentModel<ParticipationModel>
{
    public MovementModel() { }
    public MovementModel(string sectionLetterId, int tableNumberId, int roundId, B3I_Moment moment)
    {
        SectionLetterId = sectionLetterId;
        TableNumberId = tableNumberId;
        RoundId = roundId;
        Moment = moment;
    }

    public string SectionLetterId { get; set; }
    public int TableNumberId { get; set; }
    public int RoundId { get; set; }
    public B3I_Moment Moment { get; set; }
    public int PairNorthSouth { get; set; }
    public int PairEastWest { get; set; }
    public int? North { get; set; }
    public int? East { get; set; }
    public int? South { get; set; }
    public int? West { get; set; }
    public int TeamNS { get; set; }
    public int TeamEW { get; set; }
    public string TeamOpponentSection { get; set; }
    public int? TeamOpponentTable { get; set; }
    public int? TeamOpponentRound { get; set; }
    public ParticipationsListModel Participations { get; set; } = new ParticipationsListModel();
    public override string Key => $"{SectionLetterId}{TableNumberId}/{RoundId}/{Moment}";

    /// <summary>Nobody is seated: no pairs, no players.</summary>
    public bool IsEmpty => IsGhostMovement && !IsIndividual() && Participations.Count == 0;

    /// <summary>A movement without pairs: the table is not played this round.</summary>
    public bool IsGhostMovement => PairNorthSouth == 0 && PairEastWest == 0;
    /// <summary>One of the two pairs sits out this round.</summary>
    public bool IsSitOut => (PairNorthSouth == 0) != (PairEastWest == 0);
    /// <summary>The seats hold single players instead of pairs.</summary>
    public bool IsIndividual() => North.HasValue || East.HasValue || South.HasValue || West.HasValue;
}

public class BoardModel
{
    public BoardModel() { }
    public BoardModel(string sectionLetterId, int tableNumberId, int roundId, IEnumerable<int> boardIds)
    {
        SectionLetterId = sectionLetterId;
        TableNumberId = tableNumberId;
        RoundId = roundId;
        BoardIds = boardIds.ToList();
    }

    public string SectionLetterId { get; set; }
    public int TableNumberId { get; set; }
    public int RoundId { get; set; }
    public List<int> BoardIds { get; set; } = new List<int>();
    public List<TwinnedBoardResult> BoardResults { get; set; } = new List<TwinnedBoardResult>();

    /// <summary>The result of every board of the round; a board still without one gives an empty result awaiting entry.</summary>
    public IEnumerable<TwinnedBoardResult> GetAllExpectedBoardResults()
        => BoardIds.Select(board => BoardResults.FirstOrDefault(r => r.BoardNumber == board)
            ?? TwinnedBoardResult.Create(new BoardResultModel(0, 0, SectionLetterId, TableNumberId, RoundId, board, B3I_ScoringSide.NS, B3I_Source.Unknown, false) { IsAwaitingResult = true }));
}

public partial class BridgemateModel
{
    public enum ConnectionMode { Normal, Online = Normal, Detect, PowerOff, Offline, ModeUnknown }

    public BridgemateModel() { }
    public BridgemateModel(bool isPrimaryConnection) { IsPrimaryConnection = isPrimaryConnection; }
    public BridgemateModel(ConnectionMode mode, bool keepAlive) { Mode = mode; KeepAlive = keepAlive; }

    public bool IsPrimaryConnection { get; set; }
    public ConnectionMode Mode { get; set; }
    public bool KeepAlive { get; set; }
    public string SectionLetterId { get; set; }
    public int TableNumberId { get; set; }
    public B3I_Direction Direction { get; set; }
    public BridgemateSettingsModel Settings { get; set; }
}

public class BridgemateSettingsModel
{
    public BridgemateSettingsModel() { }
    public BridgemateSettingsModel(string sectionLetterId, int tableNumberId, B3I_Direction direction, Dictionary<string, string> settings)
    {
        SectionLetterId = sectionLetterId;
        TableNumberId = tableNumberId;
        Direction = direction;
        Settings = settings;
    }

    public string SectionLetterId { get; set; }
    public int TableNumberId { get; set; }
    public B3I_Direction Direction { get; set; }
    public Dictionary<string, string> Settings { get; set; } = new Dictionary<string, string>();
}

public class TimerStateModel
{
    public string SectionLetterId { get; set; }
    /// <summary>Null while a server has not reported it (the main program reads every field of the state as optional).</summary>
    public int? RoundId { get; set; }
    public bool? Running { get; set; }
    public bool? Break { get; set; }
    /// <summary>Seconds left in the round.</summary>
    public int? RemainingTime { get; set; }
}

/// <summary>The round timer settings of a section, in minutes.</summary>
public class TimerSettings
{
    public byte? TimerDuration { get; set; }
    public byte? TimerAlarm { get; set; }
    public byte? TimerBreak { get; set; }
}
