using BellaLin.Bridge.Net5.Domain;
using BellaLin.Bridgemate.DataConnectorClasses.SharedDTO;
using BellaLin.Bridgemate3.Infrastructure.Interfaces;
using BellaLin.Bridgemate3.Infrastructure.Models;
using BellaLin.Bridgemate3.Infrastructure.Models.EventQueue;
using BM3Infrastructure.Enums;

namespace BellaLin.Bridgemate.EfSqLiteDataProvider;

/// <summary>
/// The scoring data of one event (the one of the guid given) in the main program's event database; with an empty guid it
/// serves what concerns all events: the event list, creating, copying and deleting events.
/// </summary>
public partial class EntityFrameworkSqLiteBwsDataProvider : IBwsReader, IBwsWriter, ITableManagement, IManageLocalEvents, IEventManagement
{
    private readonly string _eventGuid;
    private readonly Func<bool> _useExternalPlayerData;
    private readonly Func<string> _getExternalPlayerDataFilePath;

    public EntityFrameworkSqLiteBwsDataProvider(string eventGuid, Func<bool> useExternalPlayerData, Func<string> getExternalPlayerDataFilePath)
    {
        _eventGuid = eventGuid ?? string.Empty;
        _useExternalPlayerData = useExternalPlayerData;
        _getExternalPlayerDataFilePath = getExternalPlayerDataFilePath;
    }

    public bool DoesEventExist(string eventGuid) => throw new NotImplementedException();
    public bool CreateEvent(BM3BasedEntityModel entityModel, bool initializeEventQueue) => throw new NotImplementedException();
    public void InitializeDatabase(string fullDbPath, bool force = false) => throw new NotImplementedException();
    public string GetFullDbPath() => throw new NotImplementedException();
    public bool IsCloseRequested() => throw new NotImplementedException();
    public bool AutoShutDownBPC() => throw new NotImplementedException();
    public bool HaveAnySessionsBeenMarkedForCloudUpload() => throw new NotImplementedException();
    public List<SessionModel> GetSessionsWithSections() => throw new NotImplementedException();
    public List<SessionModel> GetEventsOverview() => throw new NotImplementedException();
    public List<string> GetSessionGuids() => throw new NotImplementedException();
    public string GetSessionGuid(string sectionLetters) => throw new NotImplementedException();
    public ModelBasedEventData? GetFullSession(string sessionGuid, bool includeResults = false) => throw new NotImplementedException();
    public ModelBasedEventData GetFullSessions(bool withAuditingData = false, IEnumerable<string> sectionFilter = null) => throw new NotImplementedException();
    public SectionModelMapping GetSectionMapping(bool includeCombiSections = true, bool useCache = false) => throw new NotImplementedException();
    public WinnersType GetWinnersForSection(string sectionLetters) => throw new NotImplementedException();
    public int GetHightestTop(string section) => throw new NotImplementedException();
    public int GetHightestTop(int scoringGroupId) => throw new NotImplementedException();
    public List<BridgeTableModel> GetAllTables(string? sectionLetters = null) => throw new NotImplementedException();
    public List<BridgeTableModel> GetUpdatedTables() => throw new NotImplementedException();
    public List<BridgeTableModel> GetHandrecordUpdateRequests() => throw new NotImplementedException();
    public List<RoundModel> GetSeatingsForTable(string sectionLetters, int tableId, int? startingWithRound = null, bool useCache = false) => throw new NotImplementedException();
    public RoundModel GetMovementForRound(string sectionLetters, int tableId, int roundNumber) => throw new NotImplementedException();
    public List<(string Section, int Table, int Round, B3I_ScoringSide Side)> GetTablesForPair(string section, (int Number, B3I_ScoringSide Side) pair) => throw new NotImplementedException();
    public List<TwinnedBoardResult> GetBoardResults(string eventGuid, bool includeComparableResults = false) => throw new NotImplementedException();
    public List<TwinnedBoardResult> GetBoardResults(string section, bool includeComparableResults, IEnumerable<int> boardNumbers = null) => throw new NotImplementedException();
    public List<TwinnedBoardResult> GetBoardResults(int scoringGroupNumber, bool includeComparableResults, IEnumerable<int> boardNumbers = null) => throw new NotImplementedException();
    public List<TwinnedBoardResult> GetUpdatedBoardResults(bool includeComparableResults) => throw new NotImplementedException();
    public List<TDCallModel> GetTDCallsFromId(int fromId = 0) => throw new NotImplementedException();
    public List<HandRecordModel> GetHandrecords(string sectionLetters, IEnumerable<int> boardNumbers, bool includeHandEvaluations) => throw new NotImplementedException();
    public List<HandRecordModel> GetHandEvaluations(string sectionLetters, IEnumerable<int> boardNumbers) => throw new NotImplementedException();
    public List<HandRecordModel> GetHandrecordsForSection(string sectionLetters, bool includeHandEvaluations = true, bool updatedOnly = false) => throw new NotImplementedException();
    public Dictionary<string, Dictionary<string, string>> GetBridgemate3SettingsDictionary(IEnumerable<string>? ids = null) => throw new NotImplementedException();
    public Dictionary<string, Dictionary<string, string>> GetBridgemate2SettingsDictionary(IEnumerable<string>? sectionLettersIds = null) => throw new NotImplementedException();
    public List<ParticipationModel> GetFirstParticipations() => throw new NotImplementedException();
    public List<ParticipationModel> GetParticipationsForRound(string sectionLetters, int tableNumber, int roundNumber) => throw new NotImplementedException();
    public List<ParticipationModel> GetParticipationsForSection(string sectionLetters, int startingFromRound = 1, bool clearUpdateFlags = true) => throw new NotImplementedException();
    public ParticipantListModel GetPairsWithPlayers() => throw new NotImplementedException();
    public PlayerListModel GetPlayersByNumbers(IEnumerable<string> playerNumbers) => throw new NotImplementedException();
    public List<PlayerModel> GetExternalPlayers() => throw new NotImplementedException();
    public Dictionary<string, Dictionary<(int tableNumber, B3I_Direction direction), PlayerModel>> GetPlayersPerSection(string? sessionGuid = null) => throw new NotImplementedException();
    public IReadOnlySet<string> GetSectionLettersWithExplicitParticipations() => throw new NotImplementedException();
    public Dictionary<string, Dictionary<string, string>> GetAllTableServerSettingsMapping() => throw new NotImplementedException();
    public void ClearCloseRequest() => throw new NotImplementedException();
    public bool MarkSessionForCloudUpload(string? eventGuid = null) => throw new NotImplementedException();
    public bool UnmarkSessionForCloudUpload(string? eventGuid = null) => throw new NotImplementedException();
    public bool DeleteOrphanedScoringGroup(int scoringGroupId) => throw new NotImplementedException();
    public CommunicationResult DeleteTables(string sectionLetters, IEnumerable<int> tableNumbers = null) => throw new NotImplementedException();
    public CommunicationResult DeleteRoundData(string sectionLetters, int? tableNumber = null, int? startingFromRound = null, bool deleteSubsequentRounds = true) => throw new NotImplementedException();
    public void DeleteHandrecords() => throw new NotImplementedException();
    public SaveRecordsResult AddOrUpdateHandrecords(IEnumerable<string> forSections, IEnumerable<BridgeHandrecord> bridgeHandRecords, B3I_Source source = B3I_Source.Unknown) => throw new NotImplementedException();
    public SaveRecordsResult AddOrUpdateParticipations(IEnumerable<ParticipationModel> participations) => throw new NotImplementedException();
    public SaveRecordsResult AddOrUpdatePlayerData(IEnumerable<PlayerModel> playerData, B3I_Source source) => throw new NotImplementedException();
    public SaveRecordsResult UpdateSuspiciousContracts(IEnumerable<BoardResultModel> boardResults) => throw new NotImplementedException();
    public CommunicationResult HandleEventQueueItem(EventQueueItem item, bool signalUpdate = true) => throw new NotImplementedException();
    public PlayerWriteResult HandlePlayerEventQueueItem(SetPlayerNumberEventQueueItem item) => throw new NotImplementedException();
    public PlayerWriteResult HandlePlayerEventQueueItem(SetPlayerDataEventQueueItem item) => throw new NotImplementedException();
    public List<(SetPlayerDataEventQueueItem request, PlayerWriteResult result)> HandlePlayerEventQueueItems(IReadOnlyList<SetPlayerDataEventQueueItem> items) => throw new NotImplementedException();
    public PlayerWriteResult RemovePlayerFromSeat(SetPlayerNumberEventQueueItem item) => throw new NotImplementedException();
    public CommunicationResult ResetUpdateRequests(IEnumerable<UpdateRequest> updateRequests, string sectionLetters = null, int? tableNumber = null) => throw new NotImplementedException();
    public CommunicationResult ResetHandrecordRequest(string sectionLetters = null, int? tableNumber = null) => throw new NotImplementedException();
    public CommunicationResult ResetBoardResultUpdateRequests() => throw new NotImplementedException();
    public void ResetPlayerDomainUpdateRequests(List<PlayerModel>? players = null) => throw new NotImplementedException();
    public Task<List<TwinnedBoardResult>> ResetProcessedBoardsAsync(string sectionLetters, IEnumerable<int> tableNumbers) => throw new NotImplementedException();
    public bool CreateEvent(IEnumerable<SessionDTO> sessionGraphs, string fullDbPath, IEnumerable<PlayerDataDTO>? playerData = null,
        IEnumerable<ParticipationDTO>? participations = null, IEnumerable<HandrecordDTO>? handrecords = null,
        IEnumerable<Bridgemate2SettingsDTO>? bridgemate2Settings = null, IEnumerable<Bridgemate3SettingsDTO>? bridgemate3Settings = null) => throw new NotImplementedException();
    public bool AddSession(AddSessionDTO addSessionDto) => throw new NotImplementedException();
    public bool UpdateScoringGroup(SectionUpdateDTO sectionDTO) => throw new NotImplementedException();
    public bool UpdateScoringGroup(string sectionLetters, int scoringGroupId, ScoringTypes scoringType) => throw new NotImplementedException();
    public bool UpdateMovement(SectionUpdateDTO updatedSection, SectionDTO newMovement) => throw new NotImplementedException();
    public SaveRecordsResult AddOrUpdateBridgemate3Settings(IEnumerable<Bridgemate3SettingsDTO> bm3Settings) => throw new NotImplementedException();
    public SaveRecordsResult AddOrUpdateBridgemate2Settings(IEnumerable<Bridgemate2SettingsDTO> bm2Settings) => throw new NotImplementedException();
    public Task<ResultCode> DeleteTablesAsync(string section, IEnumerable<int> tableNumbers) => throw new NotImplementedException();
    public Task<ResultCode> LogOffTablesAsync(string section, IEnumerable<int> tableNumbers) => throw new NotImplementedException();
    public Task<ResultCode> ResetBridgematesAsync(string section, IEnumerable<int> tableNumbers) => throw new NotImplementedException();
    public Task<ResultCode> ResetSettingsOnBridgematesAsync(string section, IEnumerable<int> tableNumbers) => throw new NotImplementedException();
    public Task<ResultCode> ResetTDCallAsync(string section, int tableNumber) => throw new NotImplementedException();
    public Task<ResultCode> InsertOrUpdateTDCallAsync(TDCallModel call) => throw new NotImplementedException();
    public Task<ResultCode> SetBridgemateToOffline(string section, int tableNumber) => throw new NotImplementedException();
    public Task<ResultCode> ResetBridgemateConnectionMode(string section, int tableNumber) => throw new NotImplementedException();
    public Task<bool> DeleteEvent(string eventGuid, string fullPath) => throw new NotImplementedException();
    public Task<bool> RegisterLocalSectionForHybridPlay(string sectionLetter, string onlineSessionGuid, int roundDuration) => throw new NotImplementedException();
    public Task<bool> UnregisterLocalSectionForHybridPlay(string sectionLetter) => throw new NotImplementedException();
    public (int TableNumber, B3I_ScoringSide Side) GetTableForPair(string sectionLetters, int roundNumber, int pairNumber, B3I_ScoringSide scoringSide = B3I_ScoringSide.Unknown) => throw new NotImplementedException();
    public (List<PlayerModel> updatedPlayers, List<ParticipationModel> raceInformation) GetUpdatedPlayers() => throw new NotImplementedException();
    public (bool, bool) SetKeepBridgematesAlive(string sectionLetters, bool keepBridgematesAlive) => throw new NotImplementedException();
}
