using System.Text.Json;
using System.Text.Json.Nodes;
using BellaLin.Bridgemate.DataConnector.ScoringProgramClient;
using BellaLin.Bridgemate.DataConnectorClasses.Data;
using static BellaLin.Bridgemate.DataConnectorClasses.DataConnectorCommunicator;

namespace BellaLin.Bridgemate.DataConnectorClasses.Communication;

/// <summary>
/// Handles requests against the data connector database. Data put by one side is kept as data items until the
/// other side accepts it; items for BCS and items for the scoring program are kept apart.
/// </summary>
public abstract class DataConnectorServer<TRequest> where TRequest : DataConnectorRequest
{
    private readonly Func<string, string, bool>? credentialValidator;
    private readonly Action<string> notify;
    private bool credentialMismatchLogged;

    protected DataConnectorServer(Func<string, string, bool>? credentialValidator, Action<string> notify)
    {
        this.credentialValidator = credentialValidator;
        this.notify = notify;
    }

    /// <summary>Answers one request with a serialized <see cref="BcsResponse"/>; KeepReading is false for an empty request.</summary>
    public async Task<(string Response, bool KeepReading)> HandleHttpRequest(TRequest request)
    {
        BcsResponse response;
        if (request is null)
        {
            return (Serialize(Answer(DataConnectorCommandsFromBCS.None, null, DataConnectorResponseData.ErrorOccurred, "Empty request.")), false);
        }
        // Credentials are not enforced in this version: a mismatch is reported once and the request is handled.
        if (credentialValidator != null && !credentialMismatchLogged && !credentialValidator(request.ClubId ?? "", request.LicenceKey ?? ""))
        {
            credentialMismatchLogged = true;
            notify($"A {typeof(TRequest).Name} came with missing or non-matching club credentials; it is accepted.");
        }
        DataConnectorCommandsFromBCS command = request is BcsRequest bcsRequest ? bcsRequest.Command : default;
        try
        {
            response = DataConnectorStartupState.DbReady
                ? await HandleAsync(request)
                : Answer(command, request.SessionGuid, DataConnectorResponseData.DataAccessError, "The data connector database is not ready yet.");
        }
        catch (Exception ex)
        {
            notify(ex.ToString());
            response = Answer(command, request.SessionGuid, DataConnectorResponseData.DataAccessError, ex.Message);
        }
        return (Serialize(response), true);
    }

    protected abstract Task<BcsResponse> HandleAsync(TRequest request);

    protected static string Serialize(BcsResponse response) => JsonSerializer.Serialize(response);

    protected static BcsResponse Answer(DataConnectorCommandsFromBCS command, string? sessionGuid, DataConnectorResponseData dataType, string? message = null) =>
        new() { RequestCommand = command, SessionGuid = sessionGuid, DataType = dataType, SerializedData = message is null ? null : JsonSerializer.Serialize(message) };

    /// <summary>Data to put must be JSON: it is read back as JSON, and one item that is not would fail every read of its kind.</summary>
    protected static bool IsJson(string? data)
    {
        try
        {
            JsonNode.Parse(data ?? "");
            return true;
        }
        catch (JsonException)
        {
            return false;
        }
    }

    protected static async Task<int> PutAsync(bool toBcs, DataConnectorRequest request, DataConnectorResponseData dataType)
    {
        await using SqliteDataConnectorContext context = new();
        DataItem item = new() { ToBcs = toBcs, DataType = dataType, SessionGuid = request.SessionGuid, SectionLetters = request.SectionLetters, SerializedData = request.SerializedData ?? "", Created = DateTime.Now };
        context.DataItems.Add(item);
        await context.SaveChangesAsync();
        return item.Id;
    }

    /// <summary>
    /// The items not accepted yet after <paramref name="afterId"/>; JSON arrays are joined into one array,
    /// otherwise the latest item counts. Null when there are none.
    /// </summary>
    protected static async Task<(string Data, int LastId)?> GetAsync(bool toBcs, DataConnectorResponseData dataType, string? sessionGuid, string? sectionLetters, int afterId)
    {
        await using SqliteDataConnectorContext context = new();
        List<DataItem> items = Select(context, toBcs, dataType, sessionGuid)
            .Where(item => !item.Accepted && item.Id > afterId && (sectionLetters == null || item.SectionLetters == sectionLetters))
            .OrderBy(item => item.Id).ToList();
        if (items.Count == 0)
        {
            return null;
        }
        List<JsonNode?> nodes = items.Select(item => JsonNode.Parse(item.SerializedData)).ToList();
        string data = nodes.All(node => node is JsonArray)
            ? new JsonArray(nodes.SelectMany(node => node!.AsArray().Select(element => element?.DeepClone())).ToArray()).ToJsonString()
            : items[^1].SerializedData;
        return (data, items[^1].Id);
    }

    /// <summary>Marks the items up to <paramref name="upToId"/> (0: all) accepted and returns how many there were.</summary>
    protected static async Task<int> AcceptAsync(bool toBcs, DataConnectorResponseData dataType, string? sessionGuid, string? sectionLetters, int upToId)
    {
        await using SqliteDataConnectorContext context = new();
        List<DataItem> items = Select(context, toBcs, dataType, sessionGuid)
            .Where(item => !item.Accepted && (upToId == 0 || item.Id <= upToId) && (sectionLetters == null || item.SectionLetters == sectionLetters)).ToList();
        items.ForEach(item => item.Accepted = true);
        await context.SaveChangesAsync();
        return items.Count;
    }

    private static IQueryable<DataItem> Select(SqliteDataConnectorContext context, bool toBcs, DataConnectorResponseData dataType, string? sessionGuid) =>
        context.DataItems.Where(item => item.ToBcs == toBcs && item.DataType == dataType && (sessionGuid == null || item.SessionGuid == sessionGuid));
}

/// <summary>Requests of scoring programs: put data for BCS, get and accept the data BCS sent.</summary>
public class ScoringProgramHttpServer : DataConnectorServer<ScoringProgramRequest>
{
    public ScoringProgramHttpServer(Func<string, string, bool>? credentialValidator, Action<string> notify) : base(credentialValidator, notify)
    {
    }

    protected override async Task<BcsResponse> HandleAsync(ScoringProgramRequest request)
    {
        switch (request.Command)
        {
            case ScoringProgramCommand.Put:
                if (!IsJson(request.SerializedData))
                {
                    return Answer(default, request.SessionGuid, DataConnectorResponseData.ErrorOccurred, "The data to put is not JSON.");
                }
                BcsResponse stored = Answer(default, request.SessionGuid, DataConnectorResponseData.SuccessAndNoData);
                stored.LastQueueItemId = await PutAsync(true, request, request.DataType);
                return stored;
            case ScoringProgramCommand.Get:
                var found = await GetAsync(false, request.DataType, request.SessionGuid, request.SectionLetters, request.LastQueueItemId);
                return found is { } data
                    ? new BcsResponse { SessionGuid = request.SessionGuid, DataType = request.DataType, SerializedData = data.Data, LastQueueItemId = data.LastId }
                    : Answer(default, request.SessionGuid, DataConnectorResponseData.NoData);
            case ScoringProgramCommand.Accept:
                await AcceptAsync(false, request.DataType, request.SessionGuid, request.SectionLetters, request.LastQueueItemId);
                return Answer(default, request.SessionGuid, DataConnectorResponseData.SuccessAndNoData);
            default:
                return Answer(default, request.SessionGuid, DataConnectorResponseData.ErrorOccurred, $"Unknown command {request.Command}.");
        }
    }
}

/// <summary>Requests of BCS: poll and accept the data scoring programs put, send data to scoring programs.</summary>
public class BcsHttpServer : DataConnectorServer<BcsRequest>
{
    private static readonly Dictionary<DataConnectorCommandsFromBCS, DataConnectorResponseData> Polls = new()
    {
        [DataConnectorCommandsFromBCS.PollInitData] = DataConnectorResponseData.InitData,
        [DataConnectorCommandsFromBCS.PollContinueData] = DataConnectorResponseData.ContinueData,
        [DataConnectorCommandsFromBCS.GetPlayerData] = DataConnectorResponseData.Players,
        [DataConnectorCommandsFromBCS.GetParticipations] = DataConnectorResponseData.Participations,
        [DataConnectorCommandsFromBCS.GetHandrecords] = DataConnectorResponseData.Handrecords,
        [DataConnectorCommandsFromBCS.GetSectionUpdateData] = DataConnectorResponseData.ScoringGroupUpdateData,
        [DataConnectorCommandsFromBCS.GetAddedSessionData] = DataConnectorResponseData.AddedSessionData,
        [DataConnectorCommandsFromBCS.GetMovement] = DataConnectorResponseData.Section,
        [DataConnectorCommandsFromBCS.SignalBcsForMovementUpdateData] = DataConnectorResponseData.MovementUpdateData,
        [DataConnectorCommandsFromBCS.SignalBcsForBridgemate2SettingsData] = DataConnectorResponseData.Bridgemate2SettingsData,
        [DataConnectorCommandsFromBCS.SignalBcsForBridgemate3SettingsData] = DataConnectorResponseData.Bridgemate3SettingsData,
        [DataConnectorCommandsFromBCS.ResultRequest] = DataConnectorResponseData.ResultsData,
        [DataConnectorCommandsFromBCS.ResultSinceRequest] = DataConnectorResponseData.ResultsData,
        [DataConnectorCommandsFromBCS.GetTdCallStatusUpdatesRequest] = DataConnectorResponseData.TdCallStatusUpdateData,
        [DataConnectorCommandsFromBCS.GetTdCallStatusUpdatesSinceRequest] = DataConnectorResponseData.TdCallStatusUpdateData,
        [DataConnectorCommandsFromBCS.CloseRequest] = DataConnectorResponseData.CloseRequest,
    };

    private static readonly Dictionary<DataConnectorCommandsFromBCS, DataConnectorResponseData> Accepts = new()
    {
        [DataConnectorCommandsFromBCS.GetInitData] = DataConnectorResponseData.InitData,
        [DataConnectorCommandsFromBCS.GetContinueData] = DataConnectorResponseData.ContinueData,
        [DataConnectorCommandsFromBCS.DCAcceptPlayerData] = DataConnectorResponseData.Players,
        [DataConnectorCommandsFromBCS.DCAcceptParticipations] = DataConnectorResponseData.Participations,
        [DataConnectorCommandsFromBCS.NotifyQueuePositions] = DataConnectorResponseData.ResultsData,
    };

    public BcsHttpServer(Func<string, string, bool>? credentialValidator, Action<string> notify) : base(credentialValidator, notify)
    {
    }

    protected override async Task<BcsResponse> HandleAsync(BcsRequest request)
    {
        DataConnectorCommandsFromBCS command = request.Command;
        string? session = request.SessionGuid;
        if (command == DataConnectorCommandsFromBCS.Connect)
        {
            return Answer(command, session, DataConnectorResponseData.AcknowledgeConnection);
        }
        if (command == DataConnectorCommandsFromBCS.Ping)
        {
            return Answer(command, session, DataConnectorResponseData.Info, $"Data connector {typeof(BcsHttpServer).Assembly.GetName().Version}");
        }
        if (Polls.TryGetValue(command, out DataConnectorResponseData polled))
        {
            bool since = command is DataConnectorCommandsFromBCS.ResultSinceRequest or DataConnectorCommandsFromBCS.GetTdCallStatusUpdatesSinceRequest;
            var found = await GetAsync(true, polled, session, request.SectionLetters, since ? request.LastQueueItemId : 0);
            if (found is not { } data)
            {
                return Answer(command, session, polled is DataConnectorResponseData.ResultsData or DataConnectorResponseData.TdCallStatusUpdateData
                    ? DataConnectorResponseData.NoResults : DataConnectorResponseData.NoData);
            }
            if (polled == DataConnectorResponseData.CloseRequest)
            {
                // a close request is handled once
                await AcceptAsync(true, polled, session, null, data.LastId);
            }
            return new BcsResponse { RequestCommand = command, SessionGuid = session, DataType = polled, SerializedData = data.Data, LastQueueItemId = data.LastId };
        }
        if (Accepts.TryGetValue(command, out DataConnectorResponseData accepted) || command == DataConnectorCommandsFromBCS.AcceptData)
        {
            accepted = command == DataConnectorCommandsFromBCS.AcceptData ? request.DataType : accepted;
            int count = await AcceptAsync(true, accepted, session, request.SectionLetters, request.LastQueueItemId);
            BcsResponse response = Answer(command, session, command switch
            {
                DataConnectorCommandsFromBCS.GetInitData or DataConnectorCommandsFromBCS.GetContinueData => count > 0 ? DataConnectorResponseData.Data : DataConnectorResponseData.NoData,
                DataConnectorCommandsFromBCS.NotifyQueuePositions => DataConnectorResponseData.ResultsWithQueuePosition,
                _ => DataConnectorResponseData.SuccessAndNoData
            });
            response.LastQueueItemId = request.LastQueueItemId;
            return response;
        }
        if (command is DataConnectorCommandsFromBCS.SendResultData or DataConnectorCommandsFromBCS.SendData)
        {
            if (!IsJson(request.SerializedData))
            {
                return Answer(command, session, DataConnectorResponseData.ErrorOccurred, "The data to send is not JSON.");
            }
            BcsResponse response = Answer(command, session, DataConnectorResponseData.SuccessAndNoData);
            response.LastQueueItemId = await PutAsync(false, request, command == DataConnectorCommandsFromBCS.SendResultData ? DataConnectorResponseData.Results : request.DataType);
            return response;
        }
        return Answer(command, session, DataConnectorResponseData.ErrorOccurred, $"Unknown command {command}.");
    }
}
