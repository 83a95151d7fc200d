using System.Collections.Generic;
using System.Linq;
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

    public string PlayerNumberId { get; set; }
    public string FirstName { get; set; } = string.Empty;
    public string LastName { get; set; } = string.Empty;
    public string CountryCode { get; set; } = string.Empty;
    public string SessionGuid { get; set; }
    public B3I_Source Source { get; set; }
    public (string SectionLetter, int TableNumber, B3I_Direction Direction, int Round) GeneratedKey { get; set; }
    public bool HasGeneratedKey => GeneratedKey != EmptyGeneratedKey && GeneratedKey != default;
    public bool IsEmpty => string.IsNullOrWhiteSpace(FirstName) && string.IsNullOrWhiteSpace(LastName);

    public string CompositeName() => $"{FirstName} {LastName}".Trim();

    /// <summary>The first word of a full name is the first name, the rest the last name.</summary>
    public void AssignFirstAndLastNames(string fullName)
        => (FirstName, LastName) = ParticipationModel.SplitName(fullName);
}

public class ParticipationModel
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

    public string CompositeName => Player?.CompositeName() is { Length: > 0 } name ? name : $"{PlayerFirstName} {PlayerLastName}".Trim();
    public bool IsEmpty => string.IsNullOrWhiteSpace(GetPlayerNumber()) && string.IsNullOrWhiteSpace(CompositeName);
    public B3I_ScoringSide ScoringSide => Position is B3I_Direction.North or B3I_Direction.South ? B3I_ScoringSide.NS
        : Position is B3I_Direction.East or B3I_Direction.West ? B3I_ScoringSide.EW : B3I_ScoringSide.Unknown;

    public string GetPlayerNumber() => string.IsNullOrEmpty(PlayerNumberId) ? Player?.PlayerNumberId ?? string.Empty : PlayerNumberId;

    public void AssignFirstAndLastNames(string fullName) => (PlayerFirstName, PlayerLastName) = SplitName(fullName);

    public ParticipationModel Clone() => (ParticipationModel)MemberwiseClone();

    internal static (string First, string Last) SplitName(string fullName)
    {
        var parts = (fullName ?? string.Empty).Trim().Split(' ', 2, System.StringSplitOptions.RemoveEmptyEntries);
        return parts.Length switch { 0 => (string.Empty, string.Empty), 1 => (string.Empty, parts[0]), _ => (parts[0], parts[1]) };
    }
}

public class ParticipationsListModel : List<ParticipationModel>
{
    public ParticipationsListModel() { }
    public ParticipationsListModel(IEnumerable<ParticipationModel> items) : base(items) { }
}

/// <summary>A pair (or player) that is ranked: its match score and rank within the section.</summary>
public class ParticipantModel : IRankable<decimal>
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
    public B3I_ScoringSide ScoringSide { get; set; }
    public string Pairname { get; set; }
    public ScoringTypes ScoringType { get; set; }
    public decimal MatchScore { get; set; }
    public int Rank { get; set; }
    public bool HasSharedRank { get; set; }
    public int SubGroupNumber { get; set; }
    public int RankInSubGroup { get; set; }
    public bool HasSharedRankInSubGroup { get; set; }
    public string CustomSort { get; set; }
    decimal IRankable<decimal>.RankableProperty { get => MatchScore; set => MatchScore = value; }
    public string Identifier => $"{SectionLetterId}{ParticipantNumber}{ScoringSide}";
}
