using BellaLin.BCS.Net.Application.Common;
using BellaLin.BCS.Net.Application.Common.Logging;
using BellaLin.BCS.Net.Application.Common.Settings;
using BellaLin.BCS.Net.Application.Net;
using BellaLin.BCS.Net.Application.Net.Bridgemates;
using BellaLin.Bridge.Net5.Domain;
using BellaLin.Bridge.Net5.Interfaces;
using BellaLin.Bridgemate3.Client;
using BellaLin.Bridgemate3.Client.Net;
using BellaLin.Bridgemate3.Infrastructure.Interfaces;
using BellaLin.Bridgemate3.Infrastructure.Models;
using BellaLin.Bridgemate3.Infrastructure.Models.CommunicationResults;
using BellaLin.Bridgemate3.Infrastructure.Models.EventQueue;
using BM3Infrastructure.Enums;
using static BellaLin.Bridgemate3.Infrastructure.ValueTypes.ServerInfo;
using Bws.Tests;
using Xunit;

namespace Application.Tests;

public class MonitoringTests
{
    private class NoUpdatesLog : UpdatesLoggerBase
    {
        public override void LogExternalBoardResults(IEnumerable<ServerUpdatedResult> results) { }
        public override void LogExternalTdCallStatusUpdates(IEnumerable<ServerUpdatedResult> results) { }
        public override void LogHandrecordUpdates(IEnumerable<ServerUpdatedResult> results) { }
        public override void LogNameUpdates(IEnumerable<ServerUpdatedResult> results) { }
        public override void LogTableDomainUpdates(List<ServerUpdatedResult> results) { }
    }

    private static SaveBoardResultEventQueueItem Result(string section, int board) => new(BwsFile.SessionGuid, 0, B3I_Source.TableServer, section, 1,
        B3I_Direction.North, 1, board, new BridgeContract(ContractLevel.Four, Denomination.Spades, ContractStake.Undoubled, (ContractTricksMade)10,
            PairDirection.NorthSouth, PlayerDirection.North, false, Suit.Hearts, CardFlags.King), false, false, 1, 2);

    /// <summary>A monitor joined as the main program joins it, with a Bridgemate 3 that holds the event of the scoring file.</summary>
    internal static async Task<(ClientServerMonitor, Bridgemate3Communicator, Bm3USBDotNetService)> MonitorWithBridgemate3(string path)
    {
        var bws = BwsFile.Open(path);
        var device = new Bm3USBDotNetService();
        var bm3 = new Bridgemate3Communicator(device, () => bws, () => bws,
            new Bridgemate3SettingsProvider(() => bws, RegistryBridgemate3SettingsManager.Instance, () => false), new EmptyApplicationSettings(), CancellationToken.None);
        var monitor = new ClientServerMonitor(() => BwsFile.SessionGuid, () => bws, () => bws, new ServerCommunicator(), ScoreSettingsManager.Instance);
        monitor.AddCommunicator(bm3);
        var (results, _, _) = await monitor.InitializeConnectedServersAsync(true, true, false, null, null, bws.GetFullSessions(true));
        Assert.Equal(ResultCode.Success, Assert.Single(results).ResultCode);
        return (monitor, bm3, device);
    }

    [Fact]
    public async Task AMonitoredSessionStoresEachResultOnceAndClearsWhatItHandled()
    {
        using var file = new BwsFile();
        var (monitor, bm3, device) = await MonitorWithBridgemate3(file.Path);
        device.Enqueue(Result("A", 2));
        device.Enqueue(Result("Z", 3)); // a section the scoring file does not hold: its write fails
        device.Enqueue(new CallTDEventQueueItem(BwsFile.SessionGuid, 0, B3I_Source.TableServer, "A", 1, B3I_Direction.North, 1, true));
        var cycle = new SynchronizationCycle(monitor, (_, _, _, _, _) => { }, new EventQueueLogger(SilentLogger.Create()), new NoUpdatesLog(), () => Task.CompletedTask);
        async Task<SynchronizationOutcome> Cycle() => await cycle.RunAsync([bm3], false, false, false, CancellationToken.None);

        var tdCalls = (await Cycle()).Harvest.TdCallEvents.Count + (await Cycle()).Harvest.TdCallEvents.Count;

        Assert.Equal(1L, BwsFile.Sql(file.Path, "SELECT COUNT(*) FROM ReceivedData"));
        Assert.Equal(1, tdCalls);
        Assert.Empty(await bm3.PollNewEventDataAsync());
        Assert.False(bm3.HasError);

        // The scoring program changes the movement of table A1 and asks for it to be sent from round 1;
        // the scoring file reports it from 3 seconds after it is first seen.
        BwsFile.Sql(file.Path, "UPDATE RoundData SET EWPair = 3; UPDATE Tables SET UpdateFromRound = 1;");
        await Cycle();
        await Task.Delay(3000);
        Assert.True((await Cycle()).IsMovementUpdate);
        Assert.Equal(3, Assert.Single(await bm3.GetMovementsAsync("A", 1)).PairEastWest);
        Assert.Equal(0L, BwsFile.Sql(file.Path, "SELECT COUNT(*) FROM Tables WHERE UpdateFromRound <> 0"));
    }

    [Fact]
    public async Task APlayerRemovedFromASeatIsClearedWithoutAFailure()
    {
        using var file = new BwsFile();
        var (monitor, _, _) = await MonitorWithBridgemate3(file.Path);
        BridgemateServerType[] bm3 = [BridgemateServerType.Bridgemate3];
        await monitor.AssignPlayerToSeatAsync(BwsFile.SessionGuid, "A", 1, 1, B3I_Direction.North, "1001", "Ann", "Lee", bm3);

        var (result, message, removed) = await monitor.RemovePlayerFromSeatAsync(BwsFile.SessionGuid, "A", 1, 1, B3I_Direction.North, bm3);

        Assert.NotEmpty(removed);
        Assert.Equal((CommunicationResult.Success, ""), (result, message));
    }

    [Fact]
    public async Task APlayerNumberGoesOnlyToTheServersAsked()
    {
        using var file = new BwsFile();
        var (monitor, bm3, _) = await MonitorWithBridgemate3(file.Path);
        BwsFile.Sql(file.Path, "INSERT INTO PlayerNames (ID, Name, strID) VALUES (1001, 'Ann Lee', '1001');");

        var (result, _, _) = await monitor.AssignPlayerToSeatAsync(BwsFile.SessionGuid, "A", 1, 1, B3I_Direction.North, "1001", "", "", [BridgemateServerType.BcsApp]);

        Assert.Equal(CommunicationResult.Success, result);
        Assert.Empty(await bm3.GetParticipationsAsync("A", 1, 1));
    }

    [Fact]
    public async Task APlayerTheScoringFileDoesNotKnowIsLookedUpOnTheBridgemate3()
    {
        using var file = new BwsFile();
        var (monitor, bm3, _) = await MonitorWithBridgemate3(file.Path);
        await bm3.UploadPlayersAsync(new PlayerListModel { new PlayerModel("1001") { FirstName = "Ann", LastName = "Lee" } });

        Assert.Equal("Ann Lee", (await monitor.ResolvePlayerByNumberAsync("1001", true))?.CompositeName());
    }
}
