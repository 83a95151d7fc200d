using System.Collections.Generic;
using System.Linq;
using BellaLin.Bridge.Net5.Interfaces;
using BellaLin.Bridgemate3.Infrastructure.Models.EventQueue;
using BellaLin.Framework.Ranking;
using BM3Infrastructure.Enums;

namespace BellaLin.Bridgemate3.Infrastructure.Models;

public class PlayerModel
{
    /// <summary>The key of a player that has a real number; a generated key names the seat a numberless player sat on.</summary>
    public static readonly (string SectionLetter, int TableNumber, B3I_Direction Direction, int Round) EmptyGeneratedKey = (string.Empty, 0, B3I_Direction.None, 0);

    public PlayerModel() : this(string.Empty) { }
    public PlayerModel(string playerNumberId, B3I_Source source = B3I_Source.Unknown) : this(playerNumberId, source, EmptyGeneratedKey) { }
    public PlayerModel(string playerNumberId, B3I_Source source, (string SectionLetter, int TableNumber, B3I_Direction Direction, int Round) generatedKey)
    {
        PlayerNumberId = playerNumberId;
        Source = source;
        GeneratedKey = generatedKey;
    }

    /// <summary>The player an event-queue item names.</summary>
    public PlayerModel(SetPlayerDataEventQueueItem item) : this(item.PlayerNumber, item.Source)
    {
        FirstName = item.FirstName ?? string.Empty;
        LastName = item.LastName ?? string.Empty;
        SessionGuid = item.SessionGuid;
    }

    public string PlayerNumberId { get; set; }
    public string FirstName { get; set; } = string.Empty;
    public string LastName { get; set; } = string.Empty;
    public string CountryCode { get; set; } = string.Empty;
    public string SessionGuid { get; set; }
    public B3I_Source Source { get; set; }
    public (string SectionLetter, int TableNumber, B3I_Direction Direction, int Round) GeneratedKey { get; set; }
    public bool HasGeneratedKey => (GeneratedKey != EmptyGeneratedKey && GeneratedKey != default) || PlayerNumberRules.IsSeatGenerated(PlayerNumberId);
    public bool IsEmpty => string.IsNullOrWhiteSpace(FirstName) && string.IsNullOrWhiteSpace(LastName);

    public string CompositeName() => $"{FirstName} {LastName}".Trim();

    /// <summary>The first word of a full name is the first name, the rest the last name.</summary>
    public void AssignFirstAndLastNames(string fullName)
        => (FirstName, LastName) = ParticipationModel.SplitName(fullName);
}

public partial class ParticipationModel : Model
{
    public ParticipationModel() { }

    public ParticipationModel(string playerNumberId, string sectionLetterId, int tableNumberId, int roundId, B3I_Direction position,
        B3I_Source source, B3I_Moment moment, string firstName = "", string lastName = "", string countryCode = "")
    {
        PlayerNumberId = playerNumberId;
        SectionLetterId = sectionLetterId;
        TableNumberId = tableNumberId;
        RoundId = roundId;
        Position = position;
        Source = source;
        Moment = moment;
        PlayerFirstName = firstName;
        PlayerLastName = lastName;
        PlayerCountryCode = countryCode;
    }

    public ParticipationModel(SetPlayerDataBaseEventQueueItem item)
        : this(item.PlayerNumber, item.SectionLetters, item.TableNumber, item.RoundNumber, item.Position, item.Source, item.Moment)
    {
        if (item is SetPlayerDataEventQueueItem data) (PlayerFirstName, PlayerLastName) = (data.FirstName ?? "", data.LastName ?? "");
    }

    public string PlayerNumberId { get; set; }
    public string SectionLetterId { get; set; }
    public int TableNumberId { get; set; }
    public int RoundId { get; set; }
    public B3I_Direction Position { get; set; }
    public B3I_Source Source { get; set; }
    public B3I_Moment Moment { get; set; }
    public string PlayerFirstName { get; set; } = string.Empty;
    public string PlayerLastName { get; set; } = string.Empty;
    public string PlayerCountryCode { get; set; } = string.Empty;
    public PlayerModel Player { get; set; }
    /// <summary>Which of the two players of the pair this is; InSwitchedPair when the pair sits the other way round.</summary>
    public PlayerInPairDirection PlayerInPairDirection { get; set; }
    public bool HasGeneratedNumber => PlayerNumberRules.IsSeatGenerated(PlayerNumberId);

    /// <summary>True when the participation seats a player of a combination table.</summary>
    public bool? IsCombiTableParticipation { get; set; }
    public bool IncludePlayerDetails => Player != null;
    public string NormalizedPlayerFirstName => Normalize(PlayerFirstName);
    public string NormalizedPlayerLastName => Normalize(PlayerLastName);
    public string NormalizedPlayerCountryCode => Normalize(PlayerCountryCode);
    public override string Key => $"{SectionLetterId}{TableNumberId}/{RoundId}/{Position}/{Moment}";

    public string CompositeName => Player?.CompositeName() is { Length: > 0 } name ? name : $"{PlayerFirstName} {PlayerLastName}".Trim();
    public bool IsEmpty => string.IsNullOrWhiteSpace(GetPlayerNumber()) && string.IsNullOrWhiteSpace(CompositeName);
    public B3I_ScoringSide ParticipantsSide => ScoringSide;
    public B3I_ScoringSide ScoringSide => Position is B3I_Direction.North or B3I_Direction.South ? B3I_ScoringSide.NS
        : Position is B3I_Direction.East or B3I_Direction.West ? B3I_ScoringSide.EW : B3I_ScoringSide.Unknown;

    public string GetPlayerNumber() => string.IsNullOrEmpty(PlayerNumberId) ? Player?.PlayerNumberId ?? string.Empty : PlayerNumberId;

    public void AssignFirstAndLastNames(string fullName) => (PlayerFirstName, PlayerLastName) = SplitName(fullName);

    /// <summary>The number a seat gets when its player has none.</summary>
    public static string GeneratedNumber(string sectionLetters, int tableNumber, int roundNumber, B3I_Direction position)
        => PlayerNumberRules.GenerateForSeat(sectionLetters, tableNumber, roundNumber, position);

    /// <summary>A copy; with a player given, the copy is of that player.</summary>
    public ParticipationModel Clone(PlayerModel player = null)
    {
        var clone = (ParticipationModel)MemberwiseClone();
        if (player != null) clone.Player = player;
        return clone;
    }

    private static string Normalize(string text) => (text ?? string.Empty).Trim().ToUpperInvariant();

    internal static (string First, string Last) SplitName(string fullName)
    {
        var parts = (fullName ?? string.Empty).Trim().Split(' ', 2, System.StringSplitOptions.RemoveEmptyEntries);
        return parts.Length switch { 0 => (string.Empty, string.Empty), 1 => (string.Empty, parts[0]), _ => (parts[0], parts[1]) };
    }
}

public class ParticipationsListModel : ModelList<ParticipationModel>
{
    public ParticipationsListModel() { }
    public ParticipationsListModel(IEnumerable<ParticipationModel> items) : base(items) { }

    /// <summary>
    /// Follows each seated player through the movement: from the round of the participation on, the player sits wherever the pair
    /// plays, the first player of the pair (North/East) in the first seat of the pair's line and the second in the second.
    /// With two winners a pair is its number on its own line; otherwise the number alone (the pair may change lines).
    /// A participation without a movement for its table and round is kept as it is.
    /// </summary>
    public static List<ParticipationModel> ExpandParticipations(WinnersType winners, List<MovementModel> movements, List<ParticipationModel> participations)
    {
        var result = new List<ParticipationModel>();
        foreach (var participation in participations)
        {
            var start = movements.FirstOrDefault(m => m.TableNumberId == participation.TableNumberId && m.RoundId == participation.RoundId);
            var side = participation.ScoringSide;
            if (start == null || side == B3I_ScoringSide.Unknown)
            {
                result.Add(participation);
                continue;
            }
            var pair = side == B3I_ScoringSide.NS ? start.PairNorthSouth : start.PairEastWest;
            var isFirstPlayer = participation.Position is B3I_Direction.North or B3I_Direction.East;
            foreach (var movement in movements.Where(m => m.RoundId >= participation.RoundId).OrderBy(m => m.RoundId).ThenBy(m => m.TableNumberId))
            {
                B3I_ScoringSide? line = movement.PairNorthSouth == pair && (winners != WinnersType.TwoWinners || side == B3I_ScoringSide.NS) ? B3I_ScoringSide.NS
                    : movement.PairEastWest == pair && (winners != WinnersType.TwoWinners || side == B3I_ScoringSide.EW) ? B3I_ScoringSide.EW : null;
                if (line == null) continue;
                var seat = participation.Clone();
                seat.TableNumberId = movement.TableNumberId;
                seat.RoundId = movement.RoundId;
                seat.Position = line == B3I_ScoringSide.NS
                    ? (isFirstPlayer ? B3I_Direction.North : B3I_Direction.South)
                    : (isFirstPlayer ? B3I_Direction.East : B3I_Direction.West);
                result.Add(seat);
            }
        }
        return result;
    }
}

/// <summary>A pair (or player) that is ranked: its match score and rank within the section.</summary>
public partial class ParticipantModel : IRankable<decimal>
{
    public ParticipantModel() { }
    public ParticipantModel(string sectionLetterId, int participantNumber, B3I_ScoringSide scoringSide)
    {
        SectionLetterId = sectionLetterId;
        ParticipantNumber = participantNumber;
        ScoringSide = scoringSide;
    }

    public string SectionLetterId { get; set; }
    public int ParticipantNumber { get; set; }
    public string SectionLetters => SectionLetterId;
    /// <summary>The pair number the pair plays under at the tables.</summary>
    public int PairTableNumber => ParticipantNumber;
    public B3I_ScoringSide ScoringSide { get; set; }
    public string Pairname { get; set; }
    public ScoringTypes ScoringType { get; set; }
    public decimal MatchScore { get; set; }
    public decimal TotalMatchScore { get => MatchScore; set => MatchScore = value; }
    public List<ScoreCalculation.DomainCalculatableBoardResult> CalculatedResults { get; set; } = new List<ScoreCalculation.DomainCalculatableBoardResult>();
    public int Rank { get; set; }
    public bool HasSharedRank { get; set; }
    public int SubGroupNumber { get; set; }
    public int RankInSubGroup { get; set; }
    public bool HasSharedRankInSubGroup { get; set; }
    public string CustomSort { get; set; }
    public Dictionary<PlayerInPairDirection, PlayerModel> Players { get; set; } = new Dictionary<PlayerInPairDirection, PlayerModel>();
    public PlayerModel GetPlayerByDirection(PlayerInPairDirection direction) => Players.TryGetValue(direction, out var player) ? player : null;
    public PlayerModel NorthOrEastPlayer => GetPlayerByDirection(PlayerInPairDirection.Player1);
    public PlayerModel SouthOrWestPlayer => GetPlayerByDirection(PlayerInPairDirection.Player2);
    decimal IRankable<decimal>.RankableProperty { get => MatchScore; set => MatchScore = value; }
    public string Identifier => $"{SectionLetterId}{ParticipantNumber}{ScoringSide}";
}

public static class ParticipantExtensions
{
    /// <summary>One participant per pair of a section, holding the players of the pair.</summary>
    public static ParticipantListModel ConvertToParticipants(
        this Dictionary<string, Dictionary<(int pairNumber, B3I_ScoringSide direction), Dictionary<PlayerInPairDirection, PlayerModel>>> pairs)
        => new ParticipantListModel(pairs.SelectMany(section => section.Value.Select(pair => new ParticipantModel(section.Key, pair.Key.pairNumber, pair.Key.direction)
        {
            Players = pair.Value,
            Pairname = string.Join(" - ", pair.Value.OrderBy(p => p.Key).Select(p => p.Value.CompositeName()).Where(n => n.Length > 0))
        })));
}
