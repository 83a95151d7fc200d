using System.Collections.Generic;
using System.Threading.Tasks;
using BellaLin.Bridge.Net5.Domain;
using BellaLin.Bridgemate3.Infrastructure.Models;
using BellaLin.Bridgemate3.Infrastructure.Models.EventQueue;
using BM3Infrastructure.Enums;

namespace BellaLin.Bridgemate3.Infrastructure.Interfaces;

/// <summary>Writes to the scoring file.</summary>
public partial interface IBwsWriter : IManageLocalEvents
{
    void InitializeDatabase(string fullDbPath, bool force = false);
    void ClearCloseRequest();
    bool MarkSessionForCloudUpload(string? eventGuid = null);
    bool UnmarkSessionForCloudUpload(string? eventGuid = null);
    bool DeleteOrphanedScoringGroup(int scoringGroupId);
    (bool, bool) SetKeepBridgematesAlive(string sectionLetters, bool keepBridgematesAlive);
    CommunicationResult DeleteTables(string sectionLetters, IEnumerable<int> tableNumbers = null);
    CommunicationResult DeleteRoundData(string sectionLetters, int? tableNumber = null, int? startingFromRound = null, bool deleteSubsequentRounds = true);
    void DeleteHandrecords();
    SaveRecordsResult AddOrUpdateHandrecords(IEnumerable<string> forSections, IEnumerable<BridgeHandrecord> bridgeHandRecords, B3I_Source source = B3I_Source.Unknown);
    SaveRecordsResult AddOrUpdateParticipations(IEnumerable<ParticipationModel> participations);
    SaveRecordsResult AddOrUpdatePlayerData(IEnumerable<PlayerModel> playerData, B3I_Source source);
    SaveRecordsResult UpdateSuspiciousContracts(IEnumerable<BoardResultModel> boardResults);
    CommunicationResult HandleEventQueueItem(EventQueueItem item, bool signalUpdate = true);
    PlayerWriteResult HandlePlayerEventQueueItem(SetPlayerNumberEventQueueItem item);
    PlayerWriteResult HandlePlayerEventQueueItem(SetPlayerDataEventQueueItem item);
    List<(SetPlayerDataEventQueueItem request, PlayerWriteResult result)> HandlePlayerEventQueueItems(IReadOnlyList<SetPlayerDataEventQueueItem> items);
    PlayerWriteResult RemovePlayerFromSeat(SetPlayerNumberEventQueueItem item);
    CommunicationResult ResetUpdateRequests(IEnumerable<UpdateRequest> updateRequests, string sectionLetters = null, int? tableNumber = null);
    CommunicationResult ResetHandrecordRequest(string sectionLetters = null, int? tableNumber = null);
    CommunicationResult ResetBoardResultUpdateRequests();
    void ResetPlayerDomainUpdateRequests(List<PlayerModel>? players = null);
    Task<List<TwinnedBoardResult>> ResetProcessedBoardsAsync(string sectionLetters, IEnumerable<int> tableNumbers);
}
