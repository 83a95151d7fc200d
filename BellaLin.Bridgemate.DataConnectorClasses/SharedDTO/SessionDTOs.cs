namespace BellaLin.Bridgemate.DataConnectorClasses.SharedDTO;

public class SessionDTO
{
    public string EventGuid { get; set; }
    public string SessionGuid { get; set; }
    public string Name { get; set; }
    public int Year { get; set; }
    public int Month { get; set; }
    public int Day { get; set; }
    public int Hour { get; set; }
    public int Minute { get; set; }
    public bool ShowInApp { get; set; }
    public bool EWReturnHome { get; set; }
    public bool PairsMoveAccrossField { get; set; }
    public ScoringGroupDTO[] ScoringGroups { get; set; } = [];
}

public class ScoringGroupDTO
{
    public string SessionGuid { get; set; }
    public int ScoringGroupNumber { get; set; }
    public int ScoringMethod { get; set; }
    public bool IsDeleted { get; set; }
    public SectionDTO[] Sections { get; set; } = [];
}

public class SectionDTO
{
    public string SessionGuid { get; set; }
    public int ScoringGroupNumber { get; set; }
    public string Letters { get; set; }
    public int GameType { get; set; }
    public int Winners { get; set; }
    public int MissingPair { get; set; }
    public bool EWMoveBeforePlay { get; set; }
    public bool IsCombiSection { get; set; }
    public string NorthSouthPairSectionLetters { get; set; }
    public string EastWestPairSectionLetters { get; set; }
    public TableDTO[] Tables { get; set; } = [];
}

/// <summary>A changed section: its scoring group, movement and keep-alive flag, or its deletion.</summary>
public class SectionUpdateDTO : SectionDTO
{
    public bool IsDeleted { get; set; }
    public bool KeepBridgematesAlive { get; set; }

    public static SectionUpdateDTO CreateFromSectionDTO(SectionDTO section, int scoringMethod) => new()
    {
        SessionGuid = section.SessionGuid,
        ScoringGroupNumber = section.ScoringGroupNumber,
        Letters = section.Letters,
        GameType = scoringMethod,
        Winners = section.Winners,
        MissingPair = section.MissingPair,
        EWMoveBeforePlay = section.EWMoveBeforePlay,
        IsCombiSection = section.IsCombiSection,
        NorthSouthPairSectionLetters = section.NorthSouthPairSectionLetters,
        EastWestPairSectionLetters = section.EastWestPairSectionLetters,
        Tables = section.Tables
    };
}

public class TableDTO
{
    public string SessionGuid { get; set; }
    public string SectionLetters { get; set; }
    public int TableNumber { get; set; }
    public RoundDTO[] Rounds { get; set; } = [];
}

public partial class RoundDTO
{
    public string SessionGuid { get; set; }
    public string SectionLetters { get; set; }
    public int TableNumber { get; set; }
    public int RoundNumber { get; set; }
    public int PairNS { get; set; }
    public int PairEW { get; set; }
    public int LowBoardNumber { get; set; }
    public int HighBoardNumber { get; set; }
}

/// <summary>A session a scoring program adds to the running event.</summary>
public class AddSessionDTO
{
    public SessionDTO Session { get; set; }
    public List<string> ValidationMessages { get; } = new();

    public bool Validate()
    {
        ValidationMessages.Clear();
        if (Session is null || string.IsNullOrWhiteSpace(Session.SessionGuid))
        {
            ValidationMessages.Add("The session or its guid is missing.");
        }
        else if (!Session.ScoringGroups.SelectMany(group => group.Sections).Any())
        {
            ValidationMessages.Add($"Session {Session.SessionGuid} has no sections.");
        }
        return ValidationMessages.Count == 0;
    }
}

/// <summary>What a scoring program sends to start an event in BCS.</summary>
public class InitDTO
{
    public SessionDTO[] Sessions { get; set; } = [];
    public PlayerDataDTO[] Players { get; set; } = [];
    public ParticipationDTO[] Participations { get; set; } = [];
    public HandrecordDTO[] Handrecords { get; set; } = [];
    public Bridgemate2SettingsDTO[] Bridgemate2Settings { get; set; } = [];
    public Bridgemate3SettingsDTO[] Bridgemate3Settings { get; set; } = [];
    /// <summary>Where the scoring files go when not in the default folder.</summary>
    public string? AlternativeDataFolder { get; set; }
}

/// <summary>What a scoring program sends to let BCS continue an event it already has.</summary>
public class ContinueDTO
{
    public string EventGuid { get; set; }
    public string? AlternativeDataFolder { get; set; }
}

public static class DtoHelper
{
    /// <summary>The parts of the init data an event is created from; hand records that do not validate are left out.</summary>
    public static Task<(List<SessionDTO> Sessions, List<PlayerDataDTO> Players, List<ParticipationDTO> Participations, List<HandrecordDTO> Handrecords,
        List<Bridgemate2SettingsDTO> Bridgemate2Settings, List<Bridgemate3SettingsDTO> Bridgemate3Settings)> ExtractEventData(InitDTO initData) =>
        Task.FromResult((initData.Sessions.ToList(), initData.Players.ToList(), initData.Participations.ToList(),
            initData.Handrecords.Where(handrecord => handrecord.Validate()).ToList(), initData.Bridgemate2Settings.ToList(), initData.Bridgemate3Settings.ToList()));
}
