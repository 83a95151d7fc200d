using System.Reflection;
using System.Text.Json.Nodes;
using BellaLin.BCS.App;
using BellaLin.Bridge.Net5.Interfaces;
using BellaLin.Bridgemate3.Infrastructure.Interfaces;
using BellaLin.Bridgemate3.Infrastructure.Models;
using BellaLin.Bridgemate3.Infrastructure.Models.EventQueue;
using BellaLin.Bridgemate3.Infrastructure.ScoreCalculation;
using BM3Infrastructure.Enums;
using CloudAppServer;
using Xunit;

namespace App.Tests;

public sealed class CloudFixture : IAsyncLifetime
{
    public AppServerStub Server { get; } = new("1234", "secret");
    public async Task InitializeAsync()
    {
        await Server.StartAsync();
        Environment.SetEnvironmentVariable("BCS_APP_ENDPOINT", Server.BaseUrl);
    }
    public async Task DisposeAsync() => await Server.DisposeAsync();
}

public class Settings : IAppSettings
{
    public bool UseApp { get; set; } = true;
    public bool IsRegistered { get; set; }
    public string AppClubNumber { get; set; } = "1234";
    public string AppPassword { get; set; } = "secret";
    public int AppEndpointIndex { get; set; } = 3;
    public int AppTimeout { get; set; } = 5;
    public string LoggingPath { get; set; }
    public int TimeoutMs => 5000;
    public int MaxLiveDataRefreshesInSeconds => 10;
}

/// <summary>The scoring database as the cloud client reads it: the sessions, and in a Mitchell pair n sits at table n.</summary>
public class FakeReader : DispatchProxy
{
    public List<SessionModel> Sessions = new();
    public ParticipantListModel Pairs = new();
    protected override object Invoke(MethodInfo method, object[] args) => method.Name switch
    {
        nameof(IBwsReader.GetSessionsWithSections) => Sessions,
        nameof(IBwsReader.GetPairsWithPlayers) => Pairs,
        nameof(IBwsReader.GetSectionMapping) => new SectionModelMapping(Sessions.SelectMany(s => s.Sections)),
        nameof(IBwsReader.GetSessionGuid) => Sessions.First(s => s.GetSectionLetters().Contains((string)args[0])).SessionGuid,
        nameof(IBwsReader.GetTableForPair) => ((int)args[2], (B3I_ScoringSide)args[3]),
        _ => throw new NotSupportedException(method.Name)
    };
}

public class CloudServerTests(CloudFixture cloud) : IClassFixture<CloudFixture>
{
    private readonly AppServerStub _server = cloud.Server;

    private static (BridgemateCloudServerCommunicator, FakeReader) Communicator(params SessionModel[] sessions)
    {
        var settings = new Settings();
        var reader = DispatchProxy.Create<IBwsReader, FakeReader>();
        ((FakeReader)reader).Sessions.AddRange(sessions);
        return (new BridgemateCloudServerCommunicator(settings, () => null, () => reader, new CloudSessionCommunicator(settings, CancellationToken.None), CancellationToken.None), (FakeReader)reader);
    }

    private static SessionModel Session(string guid)
    {
        var movement = new MovementModel("A", 1, 1, B3I_Moment.Start) { PairNorthSouth = 1, PairEastWest = 2 };
        movement.Participations.Add(new ParticipationModel("101", "A", 1, 1, B3I_Direction.North, B3I_Source.BCS, B3I_Moment.Start, "Ann", "Smith"));
        var table = new BridgeTableModel("A", 1);
        table.Rounds.Add(new RoundModel("A", 1, 1, [1, 2], [movement]));
        var section = new SectionModel(guid, "A", 1) { Winners = WinnersType.Two };
        section.Tables.Add(table);
        return new SessionModel(guid, "Club night") { EventDate = new DateTime(2025, 2, 1, 19, 30, 0), ShowInApp = true, Sections = new SectionListModel { section } };
    }

    private AppServerStub.Session Seeded(string guid)
    {
        lock (_server.Sessions) return _server.Sessions[guid] = new AppServerStub.Session { Name = "Club night" };
    }

    private static async Task Until(Func<bool> condition)
    {
        for (var i = 0; i < 100 && !condition(); i++) await Task.Delay(100);
        Assert.True(condition());
    }

    private static JsonNode Row(string side, string pair, string score) => JsonNode.Parse(
        $$"""{"scoreId":"X1","sectionNumber":"1","pairNumber":"{{pair}}","direction":"{{side}}","board":"3","round":"1","contractLevel":"4","contractTrump":"H","contractDoubleRedouble":"","tricks":"10","declarer":"N","leadcard":"","score":"{{score}}","directionPlayed":"{{side}}","result":"999","unusualScore":"0"}""");

    [Fact]
    public async Task UploadsEventWithSectionsPlayersAndMovements()
    {
        var (communicator, _) = Communicator();
        var result = await communicator.InitializeTableDomainDataAsync(new ModelBasedEventData { Sessions = new SessionListModel { Session("S-UP") } });

        Assert.True(result.IsInitialized);
        var session = _server.Sessions["S-UP"];
        Assert.Equal(("Club night", "01-02-2025", "19:30:00"), (session.Name, session.StartDate, session.StartTime));
        await Until(() => session.Rows("movements").Count == 2 && session.Rows("players").Count == 2);
        Assert.Equal("1", (string)session.Rows("sections").Single()["sectionNumber"]);
        Assert.Contains(session.Rows("players"), p => (string)p["playerName"] == "Ann Smith" && (string)p["direction"] == "NS");
    }

    [Fact]
    public async Task UploadsBoardResultsOfShownSessions()
    {
        var (communicator, _) = Communicator(Session("S-BR"));
        var stored = Seeded("S-BR");
        await communicator.ConnectToServiceAsync();
        BoardResultModel Side(B3I_ScoringSide side, int pair) => new(0, 0, "A", 1, 1, 2, side, B3I_Source.BCS)
            { PairPlayer = pair, Level = B3I_ContractLevel.Level4, Denomination = B3I_Denomination.Hearts, Tricks = 10, DeclarerDirection = B3I_Direction.North };

        var (_, code, _) = await communicator.UpdateBoardResultsAsync([new TwinnedBoardResult(Side(B3I_ScoringSide.NS, 1), Side(B3I_ScoringSide.EW, 2))]);

        Assert.Equal(ResultCode.Success, code);
        await Until(() => stored.Rows("boardresults").Count == 2);
        var ns = stored.Rows("boardresults").Single(r => (string)r["directionPlayed"] == "NS");
        Assert.Equal(("4", "H", "N", "10", "1"), ((string)ns["contractLevel"], (string)ns["contractTrump"], (string)ns["declarer"], (string)ns["tricks"], (string)ns["pairNumber"]));
    }

    [Fact]
    public async Task TdCallIsQueuedForTheSessionOfItsSection()
    {
        var (communicator, _) = Communicator(Session("S-TD"));
        var stored = Seeded("S-TD");
        await communicator.ConnectToServiceAsync();

        var (_, code, _) = await communicator.UpdateTDCall(new TDCallModel("A", 3, 2) { Status = TDCallStatus.Open });

        Assert.Equal(ResultCode.Enqueued, code);
        await Until(() => stored.Rows("tdCalls").Count == 1);
        Assert.Equal(("1", "3", "2"), ((string)stored.Rows("tdCalls")[0]["sectionNumber"], (string)stored.Rows("tdCalls")[0]["table"], (string)stored.Rows("tdCalls")[0]["round"]));
    }

    [Fact]
    public async Task RegistersLocalSessionWithAnOnlineEventOfTheClub()
    {
        var (communicator, _) = Communicator();
        var stored = Seeded("S-ON");
        _server.OnlineEvents.Add(new JsonObject { ["Guid"] = "E1", ["Name"] = "Online drive" });
        _server.CreditBalance = 25;
        await communicator.ConnectToServiceAsync();

        var events = await communicator.GetOnlineEvents();
        var registered = await communicator.RegisterOnlineEvent("E1", "S-ON", "A", 420);
        var unknown = await communicator.RegisterOnlineEvent("E9", "S-ON", "A", 420);

        Assert.Equal(("Online drive", 25L), (events.Single().Name, events.Single().CreditBalance));
        Assert.Equal(BellaLin.BCS.App.Results.SessionInitializeOnlineEventResult.OnlineEventInitResult.Success, registered.Item1);
        Assert.Equal("E1", stored.OnlineEventGuid);
        Assert.Equal(BellaLin.BCS.App.Results.SessionInitializeOnlineEventResult.OnlineEventInitResult.OnlineEventNotFound, unknown.Item1);
    }

    [Fact]
    public async Task PollReturnsPlayersAndResultsEnteredInTheApp()
    {
        var (communicator, _) = Communicator(Session("S-POLL"));
        Seeded("S-POLL");
        _server.EnterOnline("S-POLL",
            [JsonNode.Parse("""{"sectionNumber":"1","pairNumber":"1","playerNumber":"1","direction":"NS","memberNumber":"555","playerName":"Bob  de Jong"}""")],
            [Row("NS", "1", "420"), Row("EW", "2", "-420")]);

        Assert.Empty(await communicator.PollNewEventDataAsync());
        await Task.Delay(10100);
        var items = await communicator.PollNewEventDataAsync();

        var player = Assert.Single(items.OfType<SetPlayerDataEventQueueItem>());
        Assert.Equal(("555", B3I_Direction.North, 1, "Bob", "de Jong"), (player.PlayerNumber, player.Position, player.TableNumber, player.FirstName, player.LastName));
        var result = Assert.Single(items.OfType<SaveBoardResultEventQueueItem>());
        Assert.Equal(((int?)1, (int?)2, 3, 1), (result.PairNS, result.PairEW, result.BoardNumber, result.TableNumber));
    }

    private static ParticipantModel Pair(int number, B3I_ScoringSide side, string player)
    {
        var pair = new ParticipantModel("A", number, side) { Rank = 1, TotalMatchScore = 62.5m };
        pair.Players[PlayerInPairDirection.Player1] = new PlayerModel(player, B3I_Source.BCS) { FirstName = "Cor", LastName = "Vos" };
        return pair;
    }

    [Fact]
    public async Task UploadsRankingsAndPercentages()
    {
        var (communicator, _) = Communicator(Session("S-RK"));
        var stored = Seeded("S-RK");
        await communicator.ConnectToServiceAsync();
        var score = new DomainCalculatableBoardResult(new BoardResultModel(0, 0, "A", 1, 1, 2, B3I_ScoringSide.NS, B3I_Source.BCS), Pair(1, B3I_ScoringSide.NS, "7"))
            { ScoreMethod = ScoreMethodFlags.Percentage, CalculatedMatchScore = 66.66m };

        var (_, rankingCode, _) = await communicator.UpdateRankings(new ParticipantListModel([Pair(1, B3I_ScoringSide.NS, "7")]));
        var (_, percentageCode, _) = await communicator.UpdateBoardMatchscores([score], new() { ["A"] = (10, WinnersType.Two) });

        Assert.Equal((ResultCode.Success, ResultCode.Success), (rankingCode, percentageCode));
        await Until(() => stored.Rows("rankings").Count == 1 && stored.Rows("boardresults").Count == 1);
        var ranking = stored.Rows("rankings")[0];
        Assert.Equal(("1", "NS", "1", "62.5"), ((string)ranking["pairNumber"], (string)ranking["direction"], (string)ranking["rankNumber"], (string)ranking["result"]));
        Assert.Equal(("2", "66.7"), ((string)stored.Rows("boardresults")[0]["board"], (string)stored.Rows("boardresults")[0]["result"]));
    }

    [Fact]
    public async Task UploadsHandRecordsPerSectionOfTheScoringGroup()
    {
        var (communicator, _) = Communicator(Session("S-HR"));
        var stored = Seeded("S-HR");
        await communicator.ConnectToServiceAsync();
        var deal = new HandRecordModel(1, 5, B3I_Source.BCS)
        {
            NorthSpades = "AK10", NorthHearts = "QJ9", NorthDiamonds = "8765", NorthClubs = "432", EastSpades = "QJ9", EastHearts = "AK10", EastDiamonds = "432", EastClubs = "8765",
            SouthSpades = "8765", SouthHearts = "432", SouthDiamonds = "AK10", SouthClubs = "QJ9", WestSpades = "432", WestHearts = "8765", WestDiamonds = "QJ9", WestClubs = "AK10"
        };

        var result = await communicator.InitializeHandrecordDomainDataAsync(new HandRecordListModel([deal]));

        Assert.True(result.IsInitialized);
        await Until(() => stored.Rows("handrecords").Count == 1);
        Assert.Equal(("1", "5", "AKT"), ((string)stored.Rows("handrecords")[0]["sectionNumber"], (string)stored.Rows("handrecords")[0]["board"], (string)stored.Rows("handrecords")[0]["northSpades"]));
    }

    [Fact]
    public async Task UploadsThePairsWithTheirPlayers()
    {
        var (communicator, reader) = Communicator(Session("S-PR"));
        var stored = Seeded("S-PR");
        reader.Pairs.Add(Pair(4, B3I_ScoringSide.EW, "808"));
        await communicator.ConnectToServiceAsync();

        var (_, code, _) = await communicator.UploadExternalPlayerData();

        Assert.Equal(ResultCode.Success, code);
        await Until(() => stored.Rows("players").Count == 2);
        Assert.Contains(stored.Rows("players"), p => (string)p["memberNumber"] == "808" && (string)p["pairNumber"] == "4" && (string)p["direction"] == "EW");
    }

    [Fact]
    public async Task CheckInitializationTellsWhichSessionsAreOnTheServer()
    {
        var (communicator, _) = Communicator();
        Seeded("S-CI");

        var synched = await communicator.CheckInitialization(new SessionListModel { Session("S-CI") });
        var partly = await communicator.CheckInitialization(new SessionListModel { Session("S-CI"), Session("S-NONE") });
        var none = await communicator.CheckInitialization(new SessionListModel { Session("S-NONE") });

        Assert.Equal((ServerSyncStatus.Synched, ServerSyncStatus.Synching, ServerSyncStatus.NotInitialized), (synched, partly, none));
    }
}
