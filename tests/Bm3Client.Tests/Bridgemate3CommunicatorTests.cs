using BellaLin.Bridgemate3.Client;
using BellaLin.Bridgemate3.Client.Net;
using BellaLin.Bridgemate3.Client.Responses;
using BellaLin.Bridgemate3.Infrastructure.Interfaces;
using BellaLin.Bridgemate3.Infrastructure.Models;
using BellaLin.Bridgemate3.Infrastructure.Models.EventQueue;
using BM3Infrastructure.Enums;
using System.Reflection;
using Xunit;

namespace Bm3Client.Tests;

public class Bridgemate3CommunicatorTests
{
    private const string Guid = "0A1B2C3D";
    private readonly Bm3USBDotNetService _server = new();
    private readonly Bridgemate3Communicator _client;

    public Bridgemate3CommunicatorTests()
        => _client = new Bridgemate3Communicator(_server, () => null, () => null, new NoSettings(), new EmptyApplicationSettings(), CancellationToken.None);

    private sealed class NoSettings : IBridgemateSettingsProvision<IBridgemate3Settings>
    {
        public SettingsSource Source => SettingsSource.None;
        public Task<Dictionary<(string sectionLetters, int? tableNumber), IBridgemate3Settings>> GetBridgemateSettingsAsync(string profileName = "",
            SettingsSource source = SettingsSource.None, string sectionLetters = "", int? tableNumber = default) => Task.FromResult(new Dictionary<(string, int?), IBridgemate3Settings>());
    }

    /// <summary>The scoring file of section A, which holds Ann on North of table 3.</summary>
    public class AnnOnNorth : DispatchProxy
    {
        protected override object Invoke(MethodInfo? method, object?[]? args) => method!.Name switch
        {
            nameof(IBwsReader.GetSectionMapping) => new SectionModelMapping(new[] { new SectionModel { SectionLetterId = "A", SessionGuid = Guid } }),
            nameof(IBwsReader.GetParticipationsForSection) => new List<ParticipationModel> { Ann(B3I_Direction.North) },
            _ => throw new NotSupportedException(method.Name)
        };
    }

    private static ParticipationModel Ann(B3I_Direction seat)
        => new("1001", "A", 3, 1, seat, B3I_Source.Ui, B3I_Moment.AtStart) { Player = new PlayerModel("1001") { FirstName = "Ann", LastName = "Lee" } };

    [Fact]
    public async Task UpdateParticipations_PutsThePlayerOnTheSeatGiven()
    {
        var reader = DispatchProxy.Create<IBwsReader, AnnOnNorth>();
        var client = new Bridgemate3Communicator(_server, () => null, () => reader, new NoSettings(), new EmptyApplicationSettings(), CancellationToken.None);
        var movement = new MovementModel("A", 3, 1, B3I_Moment.AtStart) { Participations = { Ann(B3I_Direction.East) } };

        Assert.Equal(ResultCode.Success, (await client.UpdateParticipationsAsync(new MovementListModel { movement }, reader.GetSectionMapping())).Item2);
        Assert.Equal(B3I_Direction.East, Assert.Single(await client.GetParticipationsAsync("A", 3)).Position);
    }

    /// <summary>The server, refusing the player upload as it does an invalid player.</summary>
    private sealed class RefusesPlayers(IBm3Services server) : IBm3Services
    {
        public Task<object> RequestAsync(string command, object[] arguments) => command == "PutMultiplePlayersAsync"
            ? Task.FromResult<object>((CommunicationResult.InvalidModelError, "Invalid player")) : server.RequestAsync(command, arguments);
    }

    [Fact]
    public async Task UpdateParticipations_ReportsARefusedPlayerUploadAndStillPutsTheSeat()
    {
        var reader = DispatchProxy.Create<IBwsReader, AnnOnNorth>();
        var client = new Bridgemate3Communicator(new RefusesPlayers(_server), () => null, () => reader, new NoSettings(), new EmptyApplicationSettings(), CancellationToken.None);
        var movement = new MovementModel("A", 3, 1, B3I_Moment.AtStart) { Participations = { Ann(B3I_Direction.East) } };

        Assert.NotEqual(ResultCode.Success, (await client.UpdateParticipationsAsync(new MovementListModel { movement }, reader.GetSectionMapping())).Item2);
        Assert.Equal(B3I_Direction.East, Assert.Single(await client.GetParticipationsAsync("A", 3)).Position);
    }

    private static ModelBasedEventData OneTableEvent()
    {
        var table = new BridgeTableModel("A", 1);
        table.Bridgemates.Add(new BridgemateModel { SectionLetterId = "A", TableNumberId = 1, Direction = B3I_Direction.North });
        table.Rounds.Add(new RoundModel("A", 1, 1, new[] { 1, 2 }, new[] { new MovementModel("A", 1, 1, B3I_Moment.Scoreboard) { PairNorthSouth = 1, PairEastWest = 2 } }));
        var section = new SectionModel(Guid, "A", 1) { Tables = { table } };
        var session = new SessionModel(Guid, "Club night") { EventDate = new DateTime(2026, 12, 14), Sections = { section } };
        return new ModelBasedEventData { Sessions = { session }, ScoringGroups = { new ScoringGroupModel(1, ScoringTypes.MP) } };
    }

    [Fact]
    public async Task Connect_SetsUpTheServerAndIdentifiesIt()
    {
        Assert.False((await _client.HeartbeatAsync()).Item2);
        Assert.Equal(ResultCode.Success, (await _client.ConnectToServiceAsync()).Item2);
        Assert.True((await _client.HeartbeatAsync()).Item2);
        Assert.Equal("True", (await _client.GetServerVariable("SystemDebug")).value);
        Assert.Equal(_server.SerialNumber, (await _client.GetServerInfoAsync()).SerialNumber);
    }

    [Fact]
    public async Task InitializeTableDomainData_LoadsTheMovementAndTheEventIsThenInSync()
    {
        var data = OneTableEvent();
        Assert.Equal(ResultCode.Success, (await _client.InitializeTableDomainDataAsync(data)).ResultCode);
        Assert.Equal(ServerSyncStatus.Ok, await _client.CheckInitialization(data.Sessions));
        var movement = Assert.Single(await _client.GetMovementsAsync("A", 1));
        Assert.Equal((1, 2), (movement.PairNorthSouth, movement.PairEastWest));
        Assert.Equal(new[] { 1, 2 }, Assert.Single(await _client.GetBoardsAsync("A", 1)).BoardIds);
    }

    [Fact]
    public async Task PollAndAck_ReturnNewItemsUntilAcknowledged()
    {
        _server.Enqueue(new CallTDEventQueueItem(Guid, 0, B3I_Source.ReceivedFromDevice, "A", 1, B3I_Direction.North, 1, true));
        var item = Assert.Single(await _client.PollNewEventDataAsync());
        Assert.Equal(ResultCode.Success, (await _client.AckNewEventDataAsync(item.Id)).Item2);
        Assert.Empty(await _client.PollNewEventDataAsync());
    }

    [Fact]
    public async Task UpdateBoardResults_AreReadBackAsTwinnedResults()
    {
        var ns = new BoardResultModel(1, 1, "A", 1, 1, 2, B3I_ScoringSide.NS, B3I_Source.Ui) { PairPlayer = 1, Opponent = 2 };
        Assert.Equal(ResultCode.Success, (await ((IServerCommunication)_client).UpdateBoardResultsAsync(new List<TwinnedBoardResult> { TwinnedBoardResult.Create(ns) })).Item2);
        var result = Assert.Single(await _client.GetBoardResultsAsync("A", 1, 1, 2));
        Assert.Equal((1, 2), (result.NorthSouthResult.PairPlayer, result.EastWestResult.PairPlayer));
    }

    [Fact]
    public async Task SetEmptyResultsToNotPlayed_WithNoBoardGiven_FillsEveryBoardWithoutResults()
    {
        await _client.InitializeTableDomainDataAsync(OneTableEvent());
        Assert.Equal(ResultCode.NoChange, (await _client.SetEmptyResultsToNotPlayed()).Code);
        var results = await _client.GetBoardResultsAsync("A", 1, 1);
        Assert.Equal(new[] { 1, 2 }, results.Select(r => r.BoardNumber).Order());
        Assert.All(results, r => Assert.Equal(B3I_ContractLevel.NotPlayed, r.NorthSouthResult.Level));
    }

    [Fact]
    public async Task UploadPlayers_StoresThemAndDeleteAllRemovesThem()
    {
        var players = new PlayerListModel { new PlayerModel("1001") { FirstName = "Ann", LastName = "Lee" }, new PlayerModel("1002") { LastName = "Roe" } };
        await _client.UploadPlayersAsync(players);
        Assert.Equal("Ann Lee", (await _client.GetPlayerAsync("1001")).CompositeName());
        Assert.Equal(2, await _client.GetTotalNumberOfPlayersAsync());
        await _client.DeleteAllPlayersAsync();
        Assert.Equal(0, await _client.GetTotalNumberOfPlayersAsync());
    }

    [Fact]
    public async Task DeleteEvents_RemovesTheSessionWithItsTables()
    {
        await _client.InitializeTableDomainDataAsync(OneTableEvent());
        Assert.Equal(ResultCode.Success, (await _client.DeleteEventsAsync(Guid)).Item2);
        Assert.Empty(await _client.GetSessionsAsync());
        Assert.Empty(await _client.GetBridgeTablesAsync("A"));
    }

    [Fact]
    public async Task Timers_ResumeSetsTheStateOfEachSection()
    {
        await _client.InitializeTableDomainDataAsync(OneTableEvent());
        await _client.ResumeTimers(3, 420, false, new[] { "A" });
        var state = Assert.Single(await _client.GetTimerStatuses(new[] { "A" }));
        Assert.Equal((3, 420, true), (state.RoundId, state.RemainingTime, state.Running));
    }

    [Fact]
    public async Task RegisterServer_IsReportedByTheRegistrationStatus()
    {
        Assert.Equal(ResultCode.Verified, (await _client.RegisterServer("club7", "code")).Item2);
        var (status, _, club, _) = await _client.GetServerRegistrationStatus();
        Assert.Equal((DeviceRegistrationResult.Success, "club7"), (status, club));
    }

    /// <summary>As the Wi-Fi screen runs it: scan, then set the chosen network; a wrong password is refused.</summary>
    [Fact]
    public async Task SetWifiNetwork_ConnectsTheServerToAScannedNetwork()
    {
        _server.Networks.Add(("clubnet", 80, "secret"));
        var (code, networks) = await _client.GetWifiDataAsync(false, CancellationToken.None);
        Assert.Equal((ResultCode.Success, ("clubnet", 80, true)), (code, Assert.Single(networks!)));

        Assert.NotEqual(ResultCode.Success, (await _client.SetWifiNetwork("clubnet", "wrong")).resultCode);
        Assert.Equal("", (await _client.GetCurrentWifiConnectionData()).info!.IpAddress);
        Assert.Equal(ResultCode.Success, (await _client.SetWifiNetwork("clubnet", "secret")).resultCode);
        var info = (await _client.GetCurrentWifiConnectionData()).info!;
        Assert.Equal(("clubnet", true), (info.SSID, info.IpAddress != ""));
    }

    private sealed class Reports<T>(Action<T> report) : IProgress<T>
    {
        public void Report(T value) => report(value);
    }

    /// <summary>As the server screen runs it: check for an update, then update; the server reboots once the download is whole.</summary>
    [Fact]
    public async Task ServerUpdate_FoundByTheCheck_IsDownloadedAndInstalled()
    {
        Assert.False((await _client.CheckForServerUpdateAsync(CancellationToken.None, "", false, null)).isUpdateAvailable);
        _server.Update = ("bm3-2.1.upd", "Full", "2.1");
        var check = await _client.CheckForServerUpdateAsync(CancellationToken.None, "", false, null);
        Assert.True(check.isUpdateAvailable, check.userString);

        using var disconnection = new CancellationTokenSource();
        var progress = new Reports<(SystemUpdateResponse response, string)>(r =>
        {
            if (r.response.UpdateResult == SystemUpdateResponse.SystemUpdateResult.PartDone) disconnection.Cancel();
        });
        var (_, code, message) = await _client.UpdateServerAsync(disconnection.Token, "", false, progress);
        Assert.Equal(ResultCode.Cancelled, code);
        Assert.Equal("2.1", (await _client.GetServerInfoAsync())!.Build);
    }
}
