using System.Reflection;
using BellaLin.Bridge.Net5.Domain;
using BellaLin.Bridge.Net5.Interfaces;
using BellaLin.Bridgemate2.Client;
using BellaLin.Bridgemate3.Infrastructure.Interfaces;
using BellaLin.Bridgemate3.Infrastructure.Models;
using BellaLin.Bridgemate3.Infrastructure.Models.EventQueue;
using BellaLin.Bridgemate3.Infrastructure.ValueTypes;
using BM3Infrastructure.Enums;
using Bm2Server;
using Xunit;

namespace Bm2Client.Tests;

/// <summary>The data reader and the settings of section A of one session, as far as the client asks for them here.</summary>
public class OneSection : DispatchProxy
{
    protected override object Invoke(MethodInfo method, object[] args) => method.Name switch
    {
        nameof(IBwsReader.GetSectionMapping) => new SectionModelMapping([new SectionModel { SectionLetterId = "A", SessionGuid = "S1" }]),
        "GetBridgemateSettingsAsync" => Task.FromResult(new Dictionary<(string, int?), IBridgemate2Settings> { [("A", null)] = Bridgemate2Settings.DefaultSettings(1) }),
        "get_Source" => SettingsSource.PreferredSettings,
        nameof(IBwsReader.GetSectionLettersWithExplicitParticipations) => new HashSet<string>(),
        _ => throw new NotSupportedException(method.Name)
    };
}

public class Bridgemate2CommunicatorTests
{
    private static async Task<(Bridgemate2Communicator, Bm2StandIn)> ConnectAsync()
    {
        var station = new Bm2StandIn("bm2-test");
        Environment.SetEnvironmentVariable("BCS_USB_DEVICES", "04D8:FE98=bm2-test");
        Bm2USBService.OpenPort = name => name == station.PortName ? station : null;
        var reader = DispatchProxy.Create<IBwsReader, OneSection>();
        var bm2 = new Bridgemate2Communicator(DispatchProxy.Create<IBridgemateSettingsProvision<IBridgemate2Settings>, OneSection>(),
            () => reader, () => null, CancellationToken.None);
        var (_, code, message) = await bm2.ConnectToServiceAsync();
        Assert.True(code == ResultCode.Success, message);
        return (bm2, station);
    }

    [Fact]
    public async Task Connects_to_the_station_and_checks_it()
    {
        var (bm2, _) = await ConnectAsync();
        var info = await bm2.GetServerInfoAsync();
        Assert.Equal(("3.1.7", 5, "BM2-STANDIN-0001"), (info.Build, info.Channel, info.SerialNumber));
        Assert.True((await bm2.HeartbeatAsync()).Item2);
        Assert.Equal(71, (await bm2.GetBatteryLevelAsync()).Item2);
    }

    [Fact]
    public async Task A_result_written_to_a_table_is_read_back()
    {
        var (bm2, _) = await ConnectAsync();
        await LoadMovementAsync(bm2);
        var contract = new BridgeContract(ContractLevel.Four, Denomination.Spades, ContractStake.Doubled, (ContractTricksMade)9,
            PairDirection.NorthSouth, PlayerDirection.South, false, Suit.None, CardFlags.None);
        var written = new BoardResultModel(1, 0, "A", 2, 2, 4, B3I_ScoringSide.NS, contract, B3I_Source.Ui, false);

        var (_, code, message) = await ((IServerCommunication)bm2).UpdateBoardResultsAsync([TwinnedBoardResult.Create(written)]);
        Assert.True(code == ResultCode.Success, message);

        var read = Assert.Single(await bm2.GetBoardResultsAsync("A", 2, 2, 4)).NorthSouthResult.ToContract();
        Assert.Equal((ContractLevel.Four, Denomination.Spades, ContractStake.Doubled, PlayerDirection.South, -1),
            (read.Level, read.Denomination, read.Stake, read.Declarer, read.Result));

        var notPlayedHere = new BoardResultModel(2, 0, "A", 2, 2, 13, B3I_ScoringSide.NS, contract, B3I_Source.Ui, false);
        Assert.Equal(ResultCode.Fail, (await bm2.InitializeBoardResultsAsync([TwinnedBoardResult.Create(notPlayedHere)])).Item2);
    }

    [Fact]
    public async Task Results_of_a_table_read_for_one_board_hold_that_board_only()
    {
        var (bm2, _) = await ConnectAsync();
        await LoadMovementAsync(bm2);
        var contract = new BridgeContract(ContractLevel.Three, Denomination.NoTrump, ContractStake.Undoubled, (ContractTricksMade)9,
            PairDirection.NorthSouth, PlayerDirection.North, false, Suit.None, CardFlags.None);
        var results = new[] { 3, 4 }.Select(board => TwinnedBoardResult.Create(
            new BoardResultModel(board, 0, "A", 2, 2, board, B3I_ScoringSide.NS, contract, B3I_Source.Ui, false))).ToList();
        Assert.Equal(ResultCode.Success, (await ((IServerCommunication)bm2).UpdateBoardResultsAsync(results)).Item2);

        Assert.Equal(4, Assert.Single(await bm2.GetBoardResultsAsync("A", 2, boardNumber: 4)).BoardNumber);
    }

    [Fact]
    public async Task A_result_entered_at_a_table_arrives_as_new_event_data()
    {
        var (bm2, station) = await ConnectAsync();
        await LoadMovementAsync(bm2);
        station.EnterResult(1, 2, 1, 2, 0x00, 0x0F, 0x00);

        var item = Assert.IsType<SaveBoardResultEventQueueItem>(Assert.Single(await bm2.PollNewEventDataAsync()));
        Assert.Equal(("A", 2, 1, 2, (int?)3, (int?)4, ContractLevel.Pass, "S1"),
            (item.SectionLetters, item.TableNumber, item.RoundNumber, item.BoardNumber, item.PairNS, item.PairEW, item.Contract.Level, item.SessionGuid));
        Assert.Empty(await bm2.PollNewEventDataAsync());
    }

    /// <summary>Section A, scoring group 1 (matchpoints): table 2 plays rounds 1 (pairs 3-4, boards 1-2) and 2 (pairs 5-6, boards 3-4).</summary>
    private static RoundModel Round(int round, int ns, int ew, params int[] boards) => new("A", 2, round, boards,
        [new MovementModel("A", 2, round, B3I_Moment.BeforeOfficialStartOfSession) { PairNorthSouth = ns, PairEastWest = ew }]);

    private static async Task LoadMovementAsync(Bridgemate2Communicator bm2)
    {
        var section = new SectionModel { SectionLetterId = "A", ScoringGroupId = 1,
            Tables = [new BridgeTableModel("A", 2) { Rounds = [Round(1, 3, 4, 1, 2), Round(2, 5, 6, 3, 4)] }] };
        var data = new ModelBasedEventData { Sessions = [new SessionModel { Sections = [section] }],
            ScoringGroups = [new ScoringGroupModel(1, ScoringTypes.MP) { Sections = [section] }] };
        Assert.Equal(ResultCode.Success, (await bm2.InitializeTableDomainDataAsync(data)).ResultCode);
    }

    [Fact]
    public async Task A_movement_sent_to_the_station_is_read_back()
    {
        var (bm2, _) = await ConnectAsync();
        await LoadMovementAsync(bm2);

        Assert.Equal([(1, 3, 4), (2, 5, 6)], (await bm2.GetMovementsAsync("A")).Select(m => (m.RoundId, m.PairNorthSouth, m.PairEastWest)));
        Assert.Equal([3, 4], Assert.Single(await bm2.GetBoardsAsync("A", 2, 2)).BoardIds);
    }

    [Fact]
    public async Task Hand_records_sent_to_the_station_come_back_with_the_full_event()
    {
        var (bm2, _) = await ConnectAsync();
        await LoadMovementAsync(bm2);
        var deal = new BridgeHandrecord { NorthSpades = BridgeHandrecord.AllCards, EastHearts = BridgeHandrecord.AllCards,
            SouthDiamonds = BridgeHandrecord.AllCards, WestClubs = BridgeHandrecord.AllCards };
        var sent = await bm2.InitializeHandrecordDomainDataAsync([new HandRecordModel(1, 3, B3I_Source.Ui, deal)]);
        Assert.Equal(ResultCode.Success, sent.ResultCode);

        var (code, sessions, scoringGroups) = await bm2.GetFullEventAsync();
        Assert.Equal(ResultCode.ResultSetComplete, code);
        Assert.Equal([1, 2], Assert.Single(Assert.Single(Assert.Single(sessions).Sections).Tables).Rounds.Select(r => r.RoundId).Order());
        var group = Assert.Single(scoringGroups);
        Assert.Equal((1, ScoringTypes.MP), (group.ScoringGroupId, group.ScoringGroupMethod));
        var read = Assert.Single(group.HandRecords);
        Assert.Equal(3, read.BoardNumberId);
        Assert.Equal((BridgeHandrecord.AllCards, BridgeHandrecord.AllCards), (read.GetHandrecord().NorthSpades, read.GetHandrecord().WestClubs));
    }

    [Fact]
    public async Task Player_numbers_and_names_sent_to_a_seat_are_read_back()
    {
        var (bm2, _) = await ConnectAsync();
        await LoadMovementAsync(bm2);
        var ann = new PlayerModel("1234") { FirstName = "Ann", LastName = "Smith" };
        var seat = new ParticipationModel("1234", "A", 2, 1, B3I_Direction.East, B3I_Source.Ui, B3I_Moment.AtStart) { Player = ann };
        // a number with a zero inside it
        var bob = new PlayerModel("10005") { FirstName = "Bob", LastName = "Jones" };
        var bobsSeat = new ParticipationModel("10005", "A", 2, 1, B3I_Direction.West, B3I_Source.Ui, B3I_Moment.AtStart) { Player = bob };

        var (_, code, message) = await bm2.InitializePlayerDomainDataAsync([ann, bob], [seat, bobsSeat], false);
        Assert.True(code == ResultCode.Success, message);

        Assert.Equal("Ann Smith", (await bm2.GetPlayerAsync("1234"))?.LastName);
        Assert.Equal("Bob Jones", (await bm2.GetPlayerAsync("10005"))?.LastName);
    }

    [Fact]
    public async Task A_radio_channel_set_on_the_station_is_read_back()
    {
        var (bm2, _) = await ConnectAsync();
        // the top channel of a region of the program's channel table
        var (_, code, message) = await bm2.SetRegionChannelAsync(ServerInfo.Regions.NordicLan, 127);
        Assert.True(code == ResultCode.Success, message);

        var (_, region, channel) = await bm2.GetRegionChannelAsync();
        Assert.Equal((ServerInfo.Regions.NordicLan, 127), (region, channel));
    }

    [Fact]
    public async Task The_wait_for_next_round_flag_is_kept_in_the_settings_of_a_table()
    {
        var (bm2, station) = await ConnectAsync();
        await LoadMovementAsync(bm2);
        // Written, but the table is not logged on to take the change: its attention bit is refused.
        Assert.Equal(ResultCode.Fail, (await bm2.SetWaitForNewRoundInfoAsync(true, "A", 2)).Item2);
        station.LogOn(1, 2);

        Assert.Equal(ResultCode.Success, (await bm2.SetWaitForNewRoundInfoAsync(false, "A", 2)).Item2);
        Assert.Equal(ResultCode.ValuePresent, (await bm2.SetWaitForNewRoundInfoAsync(false, "A", 2)).Item2);
    }

    private sealed class Reports<T>(Action<T> report) : IProgress<T>
    {
        public void Report(T value) => report(value);
    }

    /// <summary>As the firmware screen runs it: upload the unpacked firmware, then broadcast it once until the station ends.</summary>
    [Fact]
    public async Task Firmware_uploaded_to_the_station_is_broadcast_to_the_tables()
    {
        var (bm2, _) = await ConnectAsync();
        var updater = bm2.FirmwareUpdater;
        var reports = new List<(bool InProgress, bool Error, int Progress)>();
        var ended = new TaskCompletionSource();
        var transmission = new Reports<(bool, bool, int)>(r => { reports.Add(r); if (!r.Item1) ended.TrySetResult(); });
        Assert.False(await updater.StartTransmitFirmware(true, transmission)); // refused: no firmware on the station

        var firmware = new FirmwareUpdater.BM2ProgramInfo { HasPageNumber = new bool[255], HighestPage = 3, TotalPages = 1, Pages = [] };
        firmware.HasPageNumber[3] = true;
        for (var paragraph = 0; paragraph < 32; paragraph++) firmware.Pages[(3, paragraph)] = new byte[48];
        Assert.True(await updater.UploadFirmwareToServer(firmware, new Reports<(bool, bool, int)>(_ => { })));
        Assert.True(updater.IsUploadComplete);

        Assert.True(await updater.StartTransmitFirmware(true, transmission));
        await ended.Task.WaitAsync(TimeSpan.FromSeconds(10));
        Assert.True(await updater.StopTransmitFirmware());
        Assert.Equal([(true, false, 49), (false, true, 0)], reports);
    }

    [Fact]
    public async Task A_table_changed_from_a_round_on_gets_its_new_rounds()
    {
        var (bm2, _) = await ConnectAsync();
        await LoadMovementAsync(bm2);
        var table = new BridgeTableModel("A", 2) { UpdateFromRound = 2, Rounds = [Round(2, 7, 8, 5, 6), Round(3, 9, 10, 7, 8)] };

        var updated = await bm2.UpdateSingleTableDomainDataAsync(table, true);
        Assert.Equal(ResultCode.Success, updated.ResultCode);

        Assert.Equal([(1, 3, 4), (2, 7, 8), (3, 9, 10)], (await bm2.GetMovementsAsync("A")).Select(m => (m.RoundId, m.PairNorthSouth, m.PairEastWest)));
    }
}
