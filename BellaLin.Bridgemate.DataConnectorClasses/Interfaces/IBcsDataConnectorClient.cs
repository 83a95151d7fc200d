using BellaLin.Bridgemate.DataConnector.ScoringProgramClient;
using BellaLin.Bridgemate.DataConnectorClasses.Communication;
using BellaLin.Bridgemate.DataConnectorClasses.SharedDTO;

namespace BellaLin.Bridgemate.DataConnectorClasses.Interfaces;

/// <summary>BCS's side of the data connector: polls for what scoring programs put, accepts it, and sends BCS's own data.</summary>
public interface IBcsDataConnectorClient
{
    /// <summary>True for the placeholder used when no data connector is in use.</summary>
    bool IsDummy { get; }
    /// <summary>Whether the scoring program's data is being read.</summary>
    bool IsMonitoring { get; set; }
    Task<BcsResponse> ConnectAsync();
    Task DisconnectAsync();
    Task<BcsResponse> Ping();
    Task<BcsResponse> PollForInitDataAsync();
    Task<BcsResponse> AcceptInitData();
    Task<BcsResponse> PollForContinueDataAsync();
    Task<BcsResponse> AcceptContinueData();
    Task<BcsResponse> PollForPlayerDataAsync(string sessionGuid);
    Task<BcsResponse> AcceptPlayerData(string sessionGuid);
    Task<BcsResponse> PollForParticipationsAsync(string sessionGuid);
    Task<BcsResponse> AcceptParticipations(string sessionGuid);
    Task<BcsResponse> PollForHandrecordsAsync(string sessionGuid);
    Task<BcsResponse> AcceptHandrecords(string sessionGuid);
    Task<BcsResponse> PollForSectionUpdateDataAsync(string sessionGuid);
    Task<BcsResponse> AcceptSectionUpdateData(string sessionGuid);
    Task<BcsResponse> PollForAddedSessionAsync(string eventGuid);
    Task<BcsResponse> AcceptAddedSessionData(string eventGuid);
    Task<BcsResponse> GetMovementAsync(string sessionGuid, string sectionLetters);
    Task<BcsResponse> PollForMovementUpdateDataAsync(string sessionGuid);
    Task<BcsResponse> AcceptMovementUpdateData(string sessionGuid, string? sectionLetters);
    Task<BcsResponse> PollForBridgemate2SettingsUpdateDataAsync(string sessionGuid);
    Task<BcsResponse> PollForBridgemate3SettingsUpdateDataAsync(string sessionGuid);
    Task<BcsResponse> AcceptBridgemateSettingsUpdateData(string sessionGuid);
    Task<BcsResponse> PollForResultsAsync(string sessionGuid, bool all);
    Task<BcsResponse> AcceptResults(string sessionGuid, int queuePosition);
    Task<BcsResponse> PollForTdCallStatusUpdateDataAsync(string sessionGuid, bool all);
    Task<BcsResponse> AcceptTdCallStatusData(string sessionGuid);
    Task<BcsResponse> PollForShutdownRequest();
    Task<BcsResponse> SendResultsAsync(List<ResultDTO> results, string sessionGuid);
    Task<BcsResponse> RetrySendEnqueuedResults();
    IReadOnlyList<RefusedResultsBatch> TakeRefusedResults();
    Task<BcsResponse> SendPlayerDataAsync(IEnumerable<PlayerDataDTO> players);
    Task<BcsResponse> SendParticipationsAsync(IEnumerable<ParticipationDTO> participations, string sessionGuid);
    Task<BcsResponse> SendHandrecordsAsync(IEnumerable<HandrecordDTO> handrecords);
    Task<BcsResponse> SendTdCallStatusUpdatesAsync(IEnumerable<TdCallDTO> tdCalls);
    Task<BcsResponse> SetStatusInfo(BCSManagementResponseDTO info);
    Task<BcsResponse> SetAllSessionsInfo(BCSManagementResponseDTO info);
}
