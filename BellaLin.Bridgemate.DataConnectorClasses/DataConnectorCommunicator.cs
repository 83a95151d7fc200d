using BellaLin.Bridgemate.DataConnectorClasses.Communication;

namespace BellaLin.Bridgemate.DataConnectorClasses;

/// <summary>
/// The data connector's hub: it creates the http request handlers and the named-pipe servers that pass data
/// between scoring programs and BCS through the data connector database.
/// </summary>
public class DataConnectorCommunicator
{
    public enum DataConnectorCommandsFromBCS
    {
        None,
        Connect,
        Ping,
        PollInitData,
        GetInitData,
        PollContinueData,
        GetContinueData,
        GetPlayerData,
        DCAcceptPlayerData,
        GetParticipations,
        DCAcceptParticipations,
        GetHandrecords,
        GetSectionUpdateData,
        GetAddedSessionData,
        GetMovement,
        SignalBcsForMovementUpdateData,
        SignalBcsForBridgemate2SettingsData,
        SignalBcsForBridgemate3SettingsData,
        ResultRequest,
        ResultSinceRequest,
        NotifyQueuePositions,
        GetTdCallStatusUpdatesRequest,
        GetTdCallStatusUpdatesSinceRequest,
        CloseRequest,
        AcceptData,
        SendResultData,
        SendData
    }

    public static readonly string FullDatabasePath = Path.Combine(
        Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "BCS.Net", "ScoringFiles", "BellaLin.Bridgemate.DataConnector.db");

    private readonly List<Task> tasks = new();

    public DataConnectorCommunicator(DataConnectorConnectionMode connectionMode)
    {
        ConnectionMode = connectionMode;
    }

    public DataConnectorConnectionMode ConnectionMode { get; }

    public event EventHandler<string>? Notify;

    /// <summary>The running server tasks.</summary>
    public IEnumerable<Task> Tasks => tasks;

    public (ScoringProgramHttpServer, BcsHttpServer) CreateHttpServers(DataConnectorConnectionMode connectionMode, Func<string, string, bool>? credentialValidator)
    {
        return (new ScoringProgramHttpServer(credentialValidator, OnNotify), new BcsHttpServer(credentialValidator, OnNotify));
    }

    /// <summary>Starts one pipe server for scoring programs (serverName.ScoringProgram) and one for BCS (serverName.BCS), both running until <paramref name="stoppingToken"/> is cancelled.</summary>
    public void CreatePipeServers(string serverName, CancellationToken stoppingToken = default)
    {
        var (scoringProgramServer, bcsServer) = CreateHttpServers(ConnectionMode, null);
        tasks.Add(new PipeServer<ScoringProgramRequest>($"{serverName}.ScoringProgram", scoringProgramServer.HandleHttpRequest, OnNotify).RunAsync(stoppingToken));
        tasks.Add(new PipeServer<BcsRequest>($"{serverName}.BCS", bcsServer.HandleHttpRequest, OnNotify).RunAsync(stoppingToken));
    }

    private void OnNotify(string message) => Notify?.Invoke(this, message);
}
