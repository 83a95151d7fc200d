using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using BellaLin.Bridgemate3.Infrastructure.Models;
using BellaLin.Bridgemate3.Infrastructure.Models.CommunicationResults;
using BellaLin.Bridgemate3.Infrastructure.Models.EventQueue;
using BellaLin.Bridgemate3.Infrastructure.ScoreCalculation;
using BellaLin.Bridgemate3.Infrastructure.ValueTypes;
using BM3Infrastructure.Enums;
using BridgemateServerType = BellaLin.Bridgemate3.Infrastructure.ValueTypes.ServerInfo.BridgemateServerType;
using Regions = BellaLin.Bridgemate3.Infrastructure.ValueTypes.ServerInfo.Regions;
using ServerResult = System.ValueTuple<BellaLin.Bridgemate3.Infrastructure.ValueTypes.ServerInfo.BridgemateServerType, BM3Infrastructure.Enums.ResultCode, string>;

namespace BellaLin.Bridgemate3.Infrastructure.Interfaces;

/// <summary>A table server as the synchronisation sees it: its state and its new event-queue items.</summary>
public interface IBridgemateServer
{
    BridgemateServerType ServerType { get; }
    string TypeDescription { get; }
    ServerSyncStatus SyncStatus { get; set; }
    string Registree { get; set; }
    bool EnableMTP { get; set; }
    bool PermanentMtpState { get; set; }
    bool IsInitialized { get; }
    bool IsPaused { get; set; }
    bool HasError { get; set; }
    bool IsRegistered { get; set; }
    Task<List<EventQueueItem>> GetNewServerDataAsync();
}

/// <summary>All a server client offers the application: loading an event into the server, reading its results back, and running it.</summary>
public interface IServerCommunication : IBridgemateServer, ITableManagement, IEquatable<IServerCommunication>, IDisposable
{
    new bool IsInitialized { get; }
    new ServerSyncStatus SyncStatus { get; set; }
    new bool IsPaused { get; set; }
    new bool HasError { get; set; }

    CommandSet CommandSet { get; }
    int NumberOfPendingUpdates { get; }
    bool SupportsPartialUpdates { get; }
    bool AcceptsMatchScores { get; }
    bool AcceptsRankings { get; }
    bool HasUpdatableFirmware { get; }
    bool HasUpdatableChannel { get; }
    bool HasUpdatableRegion { get; }
    bool HasReadOnlyChannel { get; }
    bool NeedsImmediateNameWriteBack { get; }
    bool NeedsNameWriteBackToSource { get; }
    bool HasPersistentPlayerStore { get; }

    Task<ServerResult> ConnectToServiceAsync();
    Task<ServerSyncStatus> CheckInitialization(SessionListModel withEvents);
    Task<ServerInfo> GetServerInfoAsync();
    Task<(BridgemateServerType, bool)> HeartbeatAsync();
    Task<(BridgemateServerType, int)> GetBatteryLevelAsync();
    Task<(BridgemateServerType, Regions, int)> GetRegionChannelAsync();
    Task<ServerResult> SetRegionChannelAsync(Regions region, int channel);
    Task<ServerResult> SetEndpoint(Endpoint endpoint);
    Task<(BridgemateServerType, ResultCode, Endpoint)> GetEndpoint();
    Task<(DeviceRegistrationResult, string, string, string)> GetServerRegistrationStatus();
    Task<ServerResult> RegisterServer(string clubId, string verificationCode);
    Task<ServerResult> UnregisterServer(string clubId, string verificationCode);
    Task<ServerResult> RebootServerAsync(bool enableMTP = false, bool permanentMtpState = false);
    Task<ServerResult> SoftResetAsync(byte resetOptions = 0);
    Task<ServerResult> ResetAndRebootAsync();
    Task<ServerResult> UpdateServerAsync();

    Task<ServerInitializationResult> InitializeTableDomainDataAsync(ModelBasedEventData bm3Model, IEnumerable<string> sectionsToInitialize = null);
    Task<ServerUpdatedResult> UpdateSingleTableDomainDataAsync(BridgeTableModel table, bool isLastUpdateForSection);
    Task<ServerResult> UpdateSectionsAsync(SessionListModel events);
    Task<ServerInitializationResult> InitializeHandrecordDomainDataAsync(HandRecordListModel handrecords);
    Task<ServerUpdatedResult> UpdateHandrecordDomainDataAsync(HandRecordListModel handrecords);
    Task<ServerInitializationResult> InitializeBridgemateSettingsAsync(BridgemateSettingsModel singleBridgemateSettings);
    Task<ServerInitializationResult> InitializeBridgemateSettingsAsync(string sectionLetters, int? tableNumber = null, string profileName = "", SettingsSource source = SettingsSource.Profile);
    Task<ServerUpdatedResult> UpdateBridgemateSettingsAsync(BridgemateSettingsModel singleBridgemateSettings);
    Task<ServerResult> SetWaitForNewRoundInfoAsync(bool waitForNewRoundInfo, string sectionLetterId, int? tableNumberId = null);
    Task<ServerResult> SetBarOrdering(Bm3BarOrderingOption option);
    Task<ServerResult> ResetBridgemateAsync(string sectionLetterId = null, int? tableNumberId = null, B3I_Direction? direction = null);
    Task<ServerResult> ResetSettingsOnBridgemateAsync(string sectionLetterId = null, int? tableNumberId = null, B3I_Direction? direction = null);
    Task<ServerResult> DeleteBridgeTableAsync(string sectionLetterId, int? tableNumberId = null);
    Task<ServerResult> DeleteRoundAsync(int startingFromRound, string sectionLetterId = "", int? tableNumberId = null, bool subsequentDelete = true);
    Task<ServerResult> DeleteMovementAsync(int startingFromRound, string sectionLetterId = "", int? tableNumberId = null, bool subsequentDelete = true);

    Task<ServerResult> InitializePlayersAsync(PlayerListModel players);
    Task<ServerResult> InitializePlayerDomainDataAsync(PlayerListModel players, ParticipationsListModel participations, bool deleteExistingParticipations, IEnumerable<string> sectionIds = null);
    Task<ServerResult> UploadExternalPlayerData(List<PlayerModel> players, bool clearFirst);
    Task<ServerResult> UploadPlayersAsync(PlayerListModel players);
    Task<List<PlayerModel>> GetPlayersAsync(int? singlePageNumber = null, int? customNumberOfPlayers = null);
    Task<int> GetTotalNumberOfPlayersAsync();
    Task<ServerResult> DeletePlayerAsync(string playerNumberId);
    Task<ServerResult> DeleteAllPlayersAsync();
    Task<ServerResult> UpdateParticipationsAsync(MovementListModel movements, SectionModelMapping sectionMapping);
    Task<ServerResult> SwapPlayersAsync(string sectionLetters, int tableNumber, int roundNumber, B3I_ScoringSide scoringSide, SectionModelMapping sectionMapping);
    Task<ServerResult> DeleteParticipationsAsync(string sectionId = "", int? tableNumber = null, int? roundNumber = null, B3I_Direction? position = null, bool deleteSubsequent = false);

    Task<List<EventQueueItem>> PollNewEventDataAsync(int? fromId = null);
    Task<ServerResult> AckNewEventDataAsync(int firstEventQueueItemId);
    Task<ServerResult> InitializeBoardResultsAsync(List<TwinnedBoardResult> boardResults);
    Task<ServerResult> UpdateBoardResultsAsync(List<TwinnedBoardResult> boardResults);
    Task<ServerResult> UpdateBoardMatchscores(IEnumerable<DomainCalculatableBoardResult> boardMatchScores, Dictionary<string, (int, WinnersType)> highestTopAndWinnersPerSection);
    Task<ServerResult> UpdateRankings(ParticipantListModel participantsInscoringGroup);
    Task<ServerResult> UpdateTDCall(TDCallModel tDCall);

    Task<(ResultCode, SessionListModel, ScoringGroupListModel)> GetFullEventAsync();
    Task<SectionListModel> GetSectionsAsync();
    Task<BridgeTableListModel> GetBridgeTablesAsync(string sectionLetterId = "", int? tableNumberId = null);
    Task<MovementListModel> GetMovementsAsync(string sectionLetterId = "", int? tableNumberId = null, int? roundId = null);
    Task<BoardListModel> GetBoardsAsync(string sectionLetterId = "", int? tableNumberid = null, int? roundId = null);
    Task<List<TwinnedBoardResult>> GetBoardResultsAsync(string sectionLetters = "", int? tableNumber = null, int? roundNumber = null, int? boardNumber = null);
    Task<ParticipationsListModel> GetParticipationsAsync(string sectionLetter = null, int? tableNumber = null, int? roundNumber = null);
    Task<PlayerModel> GetPlayerAsync(string playerNumberId);
}
