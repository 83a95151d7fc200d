using System.Collections.Generic;
using BellaLin.Bridgemate3.Infrastructure.Models;
using BM3Infrastructure.Enums;

namespace BellaLin.Bridgemate3.Infrastructure.Interfaces;

/// <summary>Reads an event from the scoring file.</summary>
public interface IBwsReader
{
    void InitializeDatabase(string fullDbPath, bool force = false);
    string GetFullDbPath();
    bool IsCloseRequested();
    bool AutoShutDownBPC();
    bool HaveAnySessionsBeenMarkedForCloudUpload();
    List<SessionModel> GetSessionsWithSections();
    List<SessionModel> GetEventsOverview();
    List<string> GetSessionGuids();
    string GetSessionGuid(string sectionLetters);
    ModelBasedEventData? GetFullSession(string sessionGuid, bool includeResults = false);
    ModelBasedEventData GetFullSessions(bool includeResults = false, IEnumerable<string> sectionFilter = null);
    SectionModelMapping GetSectionMapping(bool includeCombiSections = true, bool useCache = false);
    WinnersType GetWinnersForSection(string sectionLetters);
    int GetHightestTop(string section);
    int GetHightestTop(int scoringGroupId);
    List<BridgeTableModel> GetAllTables(string? sectionLetters = null);
    List<BridgeTableModel> GetUpdatedTables();
    List<BridgeTableModel> GetHandrecordUpdateRequests();
    List<RoundModel> GetSeatingsForTable(string sectionLetters, int tableId, int? startingWithRound = null, bool useCache = false);
    RoundModel GetMovementForRound(string sectionLetters, int tableId, int roundNumber);
    (int TableNumber, B3I_ScoringSide Side) GetTableForPair(string sectionLetters, int roundNumber, int pairNumber, B3I_ScoringSide scoringSide = B3I_ScoringSide.Unknown);
    List<(string Section, int Table, int Round, B3I_ScoringSide Side)> GetTablesForPair(string section, (int Number, B3I_ScoringSide Side) pair);
    List<TwinnedBoardResult> GetBoardResults(string eventGuid, bool includeComparableResults = false);
    List<TwinnedBoardResult> GetBoardResults(string section, bool includeComparableResults, IEnumerable<int> boardNumbers = null);
    List<TwinnedBoardResult> GetBoardResults(int scoringGroupNumber, bool includeComparableResults, IEnumerable<int> boardNumbers = null);
    List<TwinnedBoardResult> GetUpdatedBoardResults(bool includeComparableResults);
    List<TDCallModel> GetTDCallsFromId(int fromId = 0);
    List<HandRecordModel> GetHandrecords(string sectionLetters, IEnumerable<int> boardNumbers, bool includeHandEvaluations);
    List<HandRecordModel> GetHandEvaluations(string sectionLetters, IEnumerable<int> boardNumbers);
    List<HandRecordModel> GetHandrecordsForSection(string sectionLetters, bool includeHandEvaluations = true, bool updatedOnly = false);
    Dictionary<string, Dictionary<string, string>> GetBridgemate3SettingsDictionary(IEnumerable<string>? ids = null);
    Dictionary<string, Dictionary<string, string>> GetBridgemate2SettingsDictionary(IEnumerable<string>? sectionLettersIds = null);
    List<ParticipationModel> GetFirstParticipations();
    List<ParticipationModel> GetParticipationsForRound(string sectionLetters, int tableNumber, int roundNumber);
    List<ParticipationModel> GetParticipationsForSection(string sectionLetters, int startingFromRound = 1, bool clearUpdateFlags = true);
    ParticipantListModel GetPairsWithPlayers();
    PlayerListModel GetPlayersByNumbers(IEnumerable<string> playerNumbers);
    List<PlayerModel> GetExternalPlayers();
    Dictionary<string, Dictionary<(int tableNumber, B3I_Direction direction), PlayerModel>> GetPlayersPerSection(string? sessionGuid = null);
    (List<PlayerModel> updatedPlayers, List<ParticipationModel> raceInformation) GetUpdatedPlayers();
    /// <summary>Sections with participations stored for rounds after the first (explicit placements), not only the starting seats.</summary>
    IReadOnlySet<string> GetSectionLettersWithExplicitParticipations();
    /// <summary>Per section letters, the settings its table servers may use.</summary>
    Dictionary<string, Dictionary<string, string>> GetAllTableServerSettingsMapping();
}
