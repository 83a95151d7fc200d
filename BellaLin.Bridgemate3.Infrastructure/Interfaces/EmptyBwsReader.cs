using System.Collections.Generic;
using BellaLin.Bridgemate3.Infrastructure.Models;
using BM3Infrastructure.Enums;

namespace BellaLin.Bridgemate3.Infrastructure.Interfaces;

/// <summary>A reader without a scoring file: it reads nothing.</summary>
public class EmptyBwsReader : IBwsReader
{
    public static IBwsReader Instance { get; } = new EmptyBwsReader();

    public void InitializeDatabase(string fullDbPath, bool force = false) { }
    public string GetFullDbPath() => string.Empty;
    public bool IsCloseRequested() => false;
    public bool AutoShutDownBPC() => false;
    public bool HaveAnySessionsBeenMarkedForCloudUpload() => false;
    public List<SessionModel> GetSessionsWithSections() => new();
    public List<SessionModel> GetEventsOverview() => new();
    public List<string> GetSessionGuids() => new();
    public string GetSessionGuid(string sectionLetters) => null;
    public ModelBasedEventData? GetFullSession(string sessionGuid, bool includeResults = false) => null;
    public ModelBasedEventData GetFullSessions(bool includeResults = false, IEnumerable<string> sectionFilter = null) => new();
    public SectionModelMapping GetSectionMapping(bool includeCombiSections = true, bool useCache = false) => new(null);
    public WinnersType GetWinnersForSection(string sectionLetters) => WinnersType.NotSet;
    public int GetHightestTop(string section) => 0;
    public int GetHightestTop(int scoringGroupId) => 0;
    public List<BridgeTableModel> GetAllTables(string? sectionLetters = null) => new();
    public List<BridgeTableModel> GetUpdatedTables() => new();
    public List<BridgeTableModel> GetHandrecordUpdateRequests() => new();
    public List<RoundModel> GetSeatingsForTable(string sectionLetters, int tableId, int? startingWithRound = null, bool useCache = false) => new();
    public RoundModel GetMovementForRound(string sectionLetters, int tableId, int roundNumber) => null;
    public (int TableNumber, B3I_ScoringSide Side) GetTableForPair(string sectionLetters, int roundNumber, int pairNumber, B3I_ScoringSide scoringSide = B3I_ScoringSide.Unknown) => default;
    public List<(string Section, int Table, int Round, B3I_ScoringSide Side)> GetTablesForPair(string section, (int Number, B3I_ScoringSide Side) pair) => new();
    public List<TwinnedBoardResult> GetBoardResults(string eventGuid, bool includeComparableResults = false) => new();
    public List<TwinnedBoardResult> GetBoardResults(string section, bool includeComparableResults, IEnumerable<int> boardNumbers = null) => new();
    public List<TwinnedBoardResult> GetBoardResults(int scoringGroupNumber, bool includeComparableResults, IEnumerable<int> boardNumbers = null) => new();
    public List<TwinnedBoardResult> GetUpdatedBoardResults(bool includeComparableResults) => new();
    public List<TDCallModel> GetTDCallsFromId(int fromId) => new();
    public List<HandRecordModel> GetHandrecords(string sectionLetters, IEnumerable<int> boardNumbers, bool includeHandEvaluations) => new();
    public List<HandRecordModel> GetHandEvaluations(string sectionLetters, IEnumerable<int> boardNumbers) => new();
    public List<HandRecordModel> GetHandrecordsForSection(string sectionLetters, bool includeHandEvaluations = true, bool updatedOnly = false) => new();
    public Dictionary<string, Dictionary<string, string>> GetBridgemate3SettingsDictionary(IEnumerable<string>? ids = null) => new();
    public Dictionary<string, Dictionary<string, string>> GetBridgemate2SettingsDictionary(IEnumerable<string>? sectionLettersIds = null) => new();
    public List<ParticipationModel> GetFirstParticipations() => new();
    public List<ParticipationModel> GetParticipationsForRound(string sectionLetters, int tableNumber, int roundNumber) => new();
    public List<ParticipationModel> GetParticipationsForSection(string sectionLetters, int startingFromRound = 1, bool clearUpdateFlags = true) => new();
    public ParticipantListModel GetPairsWithPlayers() => new();
    public PlayerListModel GetPlayersByNumbers(IEnumerable<string> playerNumbers) => new();
    public List<PlayerModel> GetExternalPlayers() => new();
    public Dictionary<string, Dictionary<(int tableNumber, B3I_Direction direction), PlayerModel>> GetPlayersPerSection(string? sessionGuid = null) => new();
    public (List<PlayerModel> updatedPlayers, List<ParticipationModel> raceInformation) GetUpdatedPlayers() => (new(), new());
    public IReadOnlySet<string> GetSectionLettersWithExplicitParticipations() => new HashSet<string>();
    public Dictionary<string, Dictionary<string, string>> GetAllTableServerSettingsMapping() => new();
}
