using System.Diagnostics;
using System.Net;
using System.Net.Http.Json;
using System.Net.Sockets;
using System.Text.Json;
using BellaLin.Bridgemate.DataConnector.ScoringProgramClient;
using BellaLin.Bridgemate.DataConnectorClasses;
using BellaLin.Bridgemate.DataConnectorClasses.Communication;
using BellaLin.Bridgemate.DataConnectorClasses.SharedDTO;
using Microsoft.Data.Sqlite;
using Xunit;
using static BellaLin.Bridgemate.DataConnectorClasses.DataConnectorCommunicator;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public class DataConnectorServiceTests : IClassFixture<RunningService>
{
    private readonly RunningService service;

    public DataConnectorServiceTests(RunningService service) => this.service = service;

    [Fact]
    public void ThePortTheServiceListensOnIsPublishedForBcs()
    {
        // the service keeps it under HKEY_CURRENT_USER: off Windows, a file of the config folder it was started with
        Environment.SetEnvironmentVariable("XDG_CONFIG_HOME", Path.Combine(service.DataHome, "config"));

        Assert.Equal(new Uri(service.Url).Port, BcsDataConnectorHttpClient.PublishedLocalHttpPort);
    }

    [Fact]
    public async Task ScoringProgramDataIsReadAndAcceptedByBcs_AndBcsResultsReachTheScoringProgram()
    {
        await service.ScoringProgram(ScoringProgramCommand.Put, DataConnectorResponseData.Players, "S1", new[] { new PlayerDataDTO { SessionGuid = "S1", PlayerNumber = "12", LastName = "Smith" } });
        BcsDataConnectorClient bcs = service.Bcs();

        BcsResponse players = await bcs.PollForPlayerDataAsync("S1");
        Assert.Equal(DataConnectorCommandsFromBCS.GetPlayerData, players.RequestCommand);
        Assert.Equal(DataConnectorResponseData.Players, players.DataType);
        Assert.Equal("Smith", Assert.Single(JsonSerializer.Deserialize<List<PlayerDataDTO>>(players.SerializedData!)!).LastName);
        await bcs.AcceptPlayerData("S1");
        Assert.Equal(DataConnectorResponseData.NoData, (await bcs.PollForPlayerDataAsync("S1")).DataType);

        Assert.Equal(ErrorType.NoError, (await bcs.SendResultsAsync([new ResultDTO { SessionGuid = "S1", SectionLetters = "A", BoardNumber = 3 }], "S1")).ErrorType);
        BcsResponse results = await service.ScoringProgram(ScoringProgramCommand.Get, DataConnectorResponseData.Results, "S1");
        Assert.Equal(3, Assert.Single(JsonSerializer.Deserialize<List<ResultDTO>>(results.SerializedData!)!).BoardNumber);
    }

    [Fact]
    public async Task ConnectIsAcknowledged_AndPingAnsweredWithInfo()
    {
        // what BCS's readers of these replies (DataConnectorManager, DataConnectorViewmodel, Viewmodel) take as connected
        BcsDataConnectorClient bcs = service.Bcs();
        BcsResponse connect = await bcs.ConnectAsync();
        Assert.Equal((DataConnectorCommandsFromBCS.Connect, DataConnectorResponseData.AcknowledgeConnection), (connect.RequestCommand, connect.DataType));
        BcsResponse ping = await bcs.Ping();
        Assert.Equal((DataConnectorCommandsFromBCS.Ping, DataConnectorResponseData.Info), (ping.RequestCommand, ping.DataType));
    }

    [Fact]
    public async Task CloseRequestIsAnsweredOnce()
    {
        await service.ScoringProgram(ScoringProgramCommand.Put, DataConnectorResponseData.CloseRequest, null!, "close");
        BcsDataConnectorClient bcs = service.Bcs();
        Assert.Equal(DataConnectorResponseData.CloseRequest, (await bcs.PollForShutdownRequest()).DataType);
        Assert.Equal(DataConnectorResponseData.NoData, (await bcs.PollForShutdownRequest()).DataType);
    }

    [Fact]
    public async Task DatabaseIsCreatedByTheStartupMigration()
    {
        using HttpClient http = new();
        Assert.StartsWith("Bridgemate dataconnector service version", await http.GetStringAsync(service.Url + "/"));
        using SqliteConnection connection = new($"Data Source={service.DatabasePath};Mode=ReadOnly");
        connection.Open();
        using SqliteCommand command = new("SELECT MigrationId FROM __EFMigrationsHistory", connection);
        Assert.Equal("20250622141809_InitialSetup", command.ExecuteScalar());
    }

    [Fact]
    public async Task BadRequestsAreRefused()
    {
        using HttpClient http = new();
        HttpResponseMessage malformed = await http.PostAsync(service.Url + "/dc-bcs", new StringContent("{\"Command\":", System.Text.Encoding.UTF8, "application/json"));
        Assert.Equal(HttpStatusCode.BadRequest, malformed.StatusCode);

        HttpResponseMessage unknown = await http.PostAsJsonAsync(service.Url + "/dc-bcs", new BcsRequest { Command = (DataConnectorCommandsFromBCS)999 });
        BcsResponse answer = JsonSerializer.Deserialize<BcsResponse>(await unknown.Content.ReadAsStringAsync())!;
        Assert.Equal(DataConnectorResponseData.ErrorOccurred, answer.DataType);
    }

    [Fact]
    public async Task DataThatIsNotJsonIsRefused_AndLaterDataOfItsKindIsRead()
    {
        using HttpClient http = new();
        foreach (string bad in new[] { "", "not json" })
        {
            HttpResponseMessage reply = await http.PostAsJsonAsync(service.Url + "/dc-scoringprogram", new ScoringProgramRequest
            {
                Command = ScoringProgramCommand.Put, DataType = DataConnectorResponseData.Players, SessionGuid = "S3", SerializedData = bad
            });
            Assert.Equal(DataConnectorResponseData.ErrorOccurred, JsonSerializer.Deserialize<BcsResponse>(await reply.Content.ReadAsStringAsync())!.DataType);
        }
        await service.ScoringProgram(ScoringProgramCommand.Put, DataConnectorResponseData.Players, "S3", new[] { new PlayerDataDTO { SessionGuid = "S3", LastName = "Jones" } });

        BcsResponse players = await service.Bcs().PollForPlayerDataAsync("S3");
        Assert.Equal(DataConnectorResponseData.Players, players.DataType);
        Assert.Equal("Jones", Assert.Single(JsonSerializer.Deserialize<List<PlayerDataDTO>>(players.SerializedData!)!).LastName);
    }

    [Fact]
    public async Task ResultsWaitInTheQueueWhileTheServiceIsUnreachable()
    {
        BcsDataConnectorHttpClient bcs = new("club", "key", "http://127.0.0.1:1");
        Assert.Equal(ErrorType.Enqueued, (await bcs.SendResultsAsync([new ResultDTO { SessionGuid = "Q1", BoardNumber = 7 }], "Q1")).ErrorType);
        Assert.Equal(ErrorType.ConnectionError, (await bcs.RetrySendEnqueuedResults()).ErrorType);

        bcs.BaseAddress = service.Url;
        Assert.Equal(ErrorType.NoError, (await bcs.RetrySendEnqueuedResults()).ErrorType);
        BcsResponse results = await service.ScoringProgram(ScoringProgramCommand.Get, DataConnectorResponseData.Results, "Q1");
        Assert.Equal(7, Assert.Single(JsonSerializer.Deserialize<List<ResultDTO>>(results.SerializedData!)!).BoardNumber);
    }

    [Fact]
    public async Task BcsRequestsAreServedOnTheNamedPipe()
    {
        BcsDataConnectorPipeClient pipe = new("club", "key");
        Assert.Equal(DataConnectorResponseData.Info, (await pipe.Ping()).DataType);
        Assert.True(pipe.IsActive);
        await pipe.DisconnectAsync();
    }
}
