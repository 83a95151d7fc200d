using System.Text.Json;
using BellaLin.Bridgemate.DataConnector.ScoringProgramClient;
using BellaLin.Bridgemate.DataConnectorClasses.Interfaces;
using BellaLin.Bridgemate.DataConnectorClasses.SharedDTO;
using static BellaLin.Bridgemate.DataConnectorClasses.DataConnectorCommunicator;
using Cmd = BellaLin.Bridgemate.DataConnectorClasses.DataConnectorCommunicator.DataConnectorCommandsFromBCS;
using Kind = BellaLin.Bridgemate.DataConnector.ScoringProgramClient.DataConnectorResponseData;

namespace BellaLin.Bridgemate.DataConnectorClasses.Communication;

/// <summary>Results the data connector refused, with its reason.</summary>
public record RefusedResultsBatch(string SessionGuid, List<ResultDTO> Results, string Reason);

/// <summary>
/// The requests BCS makes to the data connector; the transport (http or named pipe) is the subclass's.
/// Accepting takes what the last poll of that kind returned; results that cannot be delivered wait in a queue.
/// </summary>
public abstract class BcsDataConnectorClient : IBcsDataConnectorClient
{
    private readonly Dictionary<(Kind, string?), int> lastPolledIds = new();
    private readonly Queue<RefusedResultsBatch> pendingResults = new();
    private readonly List<RefusedResultsBatch> refusedResults = new();

    protected BcsDataConnectorClient(string clubId, string licenceKey)
    {
        ClubId = clubId;
        LicenceKey = licenceKey;
    }

    public string ClubId { get; }
    public string LicenceKey { get; }
    public virtual bool IsDummy => false;
    public bool IsMonitoring { get; set; }

    /// <summary>Sends one request; a transport failure gives an answer with <see cref="ErrorType.ConnectionError"/>.</summary>
    protected abstract Task<BcsResponse> SendRequestAsync(BcsRequest request);

    public virtual Task DisconnectAsync() => Task.CompletedTask;

    private Task<BcsResponse> SendAsync(Cmd command, string? sessionGuid = null, Kind dataType = Kind.None, object? data = null, int queueItemId = 0, string? sectionLetters = null) =>
        SendRequestAsync(new BcsRequest
        {
            Command = command, ClubId = ClubId, LicenceKey = LicenceKey, SessionGuid = sessionGuid, DataType = dataType,
            SectionLetters = sectionLetters, SerializedData = data is null ? null : JsonSerializer.Serialize(data), LastQueueItemId = queueItemId
        });

    private async Task<BcsResponse> PollAsync(Cmd command, Kind kind, string? sessionGuid, string? sectionLetters = null, int afterId = 0)
    {
        BcsResponse response = await SendAsync(command, sessionGuid, kind, null, afterId, sectionLetters);
        if (response.DataType == kind)
        {
            lastPolledIds[(kind, sessionGuid)] = response.LastQueueItemId;
        }
        return response;
    }

    private Task<BcsResponse> AcceptAsync(Cmd command, Kind kind, string? sessionGuid, string? sectionLetters = null) =>
        SendAsync(command, sessionGuid, kind, null, lastPolledIds.GetValueOrDefault((kind, sessionGuid)), sectionLetters);

    private async Task<BcsResponse> SendPerSessionAsync<T>(IEnumerable<T> items, Func<T, string> sessionOf, Kind kind)
    {
        BcsResponse response = new() { RequestCommand = Cmd.SendData, DataType = Kind.NoData };
        foreach (IGrouping<string, T> session in items.GroupBy(sessionOf))
        {
            response = await SendAsync(Cmd.SendData, session.Key, kind, session.ToList());
        }
        return response;
    }

    public Task<BcsResponse> ConnectAsync() => SendAsync(Cmd.Connect);
    public Task<BcsResponse> Ping() => SendAsync(Cmd.Ping);
    public Task<BcsResponse> PollForInitDataAsync() => PollAsync(Cmd.PollInitData, Kind.InitData, null);
    public Task<BcsResponse> AcceptInitData() => AcceptAsync(Cmd.GetInitData, Kind.InitData, null);
    public Task<BcsResponse> PollForContinueDataAsync() => PollAsync(Cmd.PollContinueData, Kind.ContinueData, null);
    public Task<BcsResponse> AcceptContinueData() => AcceptAsync(Cmd.GetContinueData, Kind.ContinueData, null);
    public Task<BcsResponse> PollForPlayerDataAsync(string sessionGuid) => PollAsync(Cmd.GetPlayerData, Kind.Players, sessionGuid);
    public Task<BcsResponse> AcceptPlayerData(string sessionGuid) => AcceptAsync(Cmd.DCAcceptPlayerData, Kind.Players, sessionGuid);
    public Task<BcsResponse> PollForParticipationsAsync(string sessionGuid) => PollAsync(Cmd.GetParticipations, Kind.Participations, sessionGuid);
    public Task<BcsResponse> AcceptParticipations(string sessionGuid) => AcceptAsync(Cmd.DCAcceptParticipations, Kind.Participations, sessionGuid);
    public Task<BcsResponse> PollForHandrecordsAsync(string sessionGuid) => PollAsync(Cmd.GetHandrecords, Kind.Handrecords, sessionGuid);
    public Task<BcsResponse> AcceptHandrecords(string sessionGuid) => AcceptAsync(Cmd.AcceptData, Kind.Handrecords, sessionGuid);
    public Task<BcsResponse> PollForSectionUpdateDataAsync(string sessionGuid) => PollAsync(Cmd.GetSectionUpdateData, Kind.ScoringGroupUpdateData, sessionGuid);
    public Task<BcsResponse> AcceptSectionUpdateData(string sessionGuid) => AcceptAsync(Cmd.AcceptData, Kind.ScoringGroupUpdateData, sessionGuid);
    public Task<BcsResponse> PollForAddedSessionAsync(string eventGuid) => PollAsync(Cmd.GetAddedSessionData, Kind.AddedSessionData, eventGuid);
    public Task<BcsResponse> AcceptAddedSessionData(string eventGuid) => AcceptAsync(Cmd.AcceptData, Kind.AddedSessionData, eventGuid);
    public Task<BcsResponse> GetMovementAsync(string sessionGuid, string sectionLetters) => SendAsync(Cmd.GetMovement, sessionGuid, Kind.Section, null, 0, sectionLetters);
    public Task<BcsResponse> PollForMovementUpdateDataAsync(string sessionGuid) => PollAsync(Cmd.SignalBcsForMovementUpdateData, Kind.MovementUpdateData, sessionGuid);
    public Task<BcsResponse> AcceptMovementUpdateData(string sessionGuid, string? sectionLetters) => AcceptAsync(Cmd.AcceptData, Kind.MovementUpdateData, sessionGuid, sectionLetters);
    public Task<BcsResponse> PollForBridgemate2SettingsUpdateDataAsync(string sessionGuid) => PollAsync(Cmd.SignalBcsForBridgemate2SettingsData, Kind.Bridgemate2SettingsData, sessionGuid);
    public Task<BcsResponse> PollForBridgemate3SettingsUpdateDataAsync(string sessionGuid) => PollAsync(Cmd.SignalBcsForBridgemate3SettingsData, Kind.Bridgemate3SettingsData, sessionGuid);

    public async Task<BcsResponse> AcceptBridgemateSettingsUpdateData(string sessionGuid)
    {
        await AcceptAsync(Cmd.AcceptData, Kind.Bridgemate2SettingsData, sessionGuid);
        return await AcceptAsync(Cmd.AcceptData, Kind.Bridgemate3SettingsData, sessionGuid);
    }

    /// <summary>All results not accepted yet, or only those after the last poll.</summary>
    public Task<BcsResponse> PollForResultsAsync(string sessionGuid, bool all) => all
        ? PollAsync(Cmd.ResultRequest, Kind.ResultsData, sessionGuid)
        : PollAsync(Cmd.ResultSinceRequest, Kind.ResultsData, sessionGuid, null, lastPolledIds.GetValueOrDefault((Kind.ResultsData, sessionGuid)));

    public Task<BcsResponse> AcceptResults(string sessionGuid, int queuePosition) => SendAsync(Cmd.NotifyQueuePositions, sessionGuid, Kind.ResultsData, null, queuePosition);

    public Task<BcsResponse> PollForTdCallStatusUpdateDataAsync(string sessionGuid, bool all) => all
        ? PollAsync(Cmd.GetTdCallStatusUpdatesRequest, Kind.TdCallStatusUpdateData, sessionGuid)
        : PollAsync(Cmd.GetTdCallStatusUpdatesSinceRequest, Kind.TdCallStatusUpdateData, sessionGuid, null, lastPolledIds.GetValueOrDefault((Kind.TdCallStatusUpdateData, sessionGuid)));

    public Task<BcsResponse> AcceptTdCallStatusData(string sessionGuid) => AcceptAsync(Cmd.AcceptData, Kind.TdCallStatusUpdateData, sessionGuid);
    public Task<BcsResponse> PollForShutdownRequest() => SendAsync(Cmd.CloseRequest, null, Kind.CloseRequest);

    /// <summary>Queues the results and sends the queue; when the data connector cannot be reached they stay queued (Enqueued).</summary>
    public async Task<BcsResponse> SendResultsAsync(List<ResultDTO> results, string sessionGuid)
    {
        pendingResults.Enqueue(new RefusedResultsBatch(sessionGuid, results, ""));
        BcsResponse response = await RetrySendEnqueuedResults();
        if (response.ErrorType == ErrorType.ConnectionError)
        {
            response.ErrorType = ErrorType.Enqueued;
        }
        return response;
    }

    /// <summary>Sends the queued results in order; stops at a connection error, and sets aside results the data connector refuses.</summary>
    public async Task<BcsResponse> RetrySendEnqueuedResults()
    {
        BcsResponse response = new() { RequestCommand = Cmd.SendResultData, DataType = Kind.NoData };
        while (pendingResults.TryPeek(out RefusedResultsBatch? batch))
        {
            response = await SendAsync(Cmd.SendResultData, batch.SessionGuid, Kind.Results, batch.Results);
            if (response.ErrorType == ErrorType.ConnectionError || response.DataType == Kind.DataAccessError)
            {
                response.ErrorType = ErrorType.ConnectionError;
                break;
            }
            pendingResults.Dequeue();
            if (response.DataType is Kind.ErrorOccurred or Kind.Error)
            {
                refusedResults.Add(batch with { Reason = response.SerializedData is null ? "" : JsonSerializer.Deserialize<string>(response.SerializedData) ?? "" });
            }
        }
        return response;
    }

    public IReadOnlyList<RefusedResultsBatch> TakeRefusedResults()
    {
        List<RefusedResultsBatch> taken = new(refusedResults);
        refusedResults.Clear();
        return taken;
    }

    public Task<BcsResponse> SendPlayerDataAsync(IEnumerable<PlayerDataDTO> players) => SendPerSessionAsync(players, player => player.SessionGuid, Kind.Players);
    public Task<BcsResponse> SendParticipationsAsync(IEnumerable<ParticipationDTO> participations, string sessionGuid) => SendAsync(Cmd.SendData, sessionGuid, Kind.Participations, participations.ToList());
    public Task<BcsResponse> SendHandrecordsAsync(IEnumerable<HandrecordDTO> handrecords) => SendPerSessionAsync(handrecords, handrecord => handrecord.SessionGuid, Kind.Handrecords);
    public Task<BcsResponse> SendTdCallStatusUpdatesAsync(IEnumerable<TdCallDTO> tdCalls) => SendPerSessionAsync(tdCalls, tdCall => tdCall.SessionGuid, Kind.TdCallStatusUpdateData);
    public Task<BcsResponse> SetStatusInfo(BCSManagementResponseDTO info) => SendAsync(Cmd.SendData, info.EventGuid, Kind.Status, info);
    public Task<BcsResponse> SetAllSessionsInfo(BCSManagementResponseDTO info) => SendAsync(Cmd.SendData, info.EventGuid, Kind.Event, info);

    protected static BcsResponse ConnectionFailed(BcsRequest request, Exception ex) => new()
    {
        RequestCommand = request.Command, SessionGuid = request.SessionGuid, DataType = Kind.Error, ErrorType = ErrorType.ConnectionError, SerializedData = JsonSerializer.Serialize(ex.Message)
    };
}
