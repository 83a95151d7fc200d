using BellaLin.Bridgemate3.DapperGeneralSupport;
using BellaLin.Bridgemate3.Infrastructure.Models.EventQueue;
using BM3Infrastructure.Enums;
using PlayerRegistrationDataManagement.Context;
using PlayerRegistrationDataManagement.Entities;
using Xunit;

public class ExternalRegistrationContextTests
{
    // The database path is fixed on first use of the context, so every test points it at the same folder.
    private static readonly string Home = Directory.CreateTempSubdirectory().FullName;

    [Fact]
    public async Task EventRecordsAreQueuedListedAndCleared()
    {
        string home = Home;
        Environment.SetEnvironmentVariable("XDG_DATA_HOME", home);
        Assert.StartsWith(home, ExternalRegistrationContext.LocalAppDataPath);
        Directory.CreateDirectory(ExternalRegistrationContext.LocalAppDataPath);
        await using ExternalRegistrationContext context = new();
        context.Database.EnsureCreated();

        Assert.False(await context.AddEventQueueRecords([]));
        Assert.True(await context.AddEventQueueRecords(
        [
            new EventQueueRecord { EventGuid = "E1", ItemType = EventQueueItemType.SetPlayerData, PlayerLastName = "Smith" },
            new EventQueueRecord { EventGuid = "E1", ItemType = EventQueueItemType.SwapPlayer, Kind = EventQueueRecordKind.MovementUpdate },
            new EventQueueRecord { EventGuid = "E2", ItemType = EventQueueItemType.SetPlayerData }
        ]));

        Assert.Equal("Smith", Assert.Single(await context.GetEventQueueRecords("E1")).PlayerLastName);
        Assert.Equal(2, (await context.GetEventQueueRecords("E1", includeMovementUpdates: true)).Count);
        Assert.Empty(await context.GetEventQueueRecords("E1", [EventQueueItemType.SwapPlayer]));

        Assert.True(await context.ClearEventQueue("E1"));
        Assert.Empty(await context.GetEventQueueRecords("E1", includeMovementUpdates: true));
        Assert.Single(await context.GetEventQueueRecords("E2"));
    }

    [Fact]
    public async Task SupportLogsPlayerItemsAndMovementUpdatesAndClearsThem()
    {
        Environment.SetEnvironmentVariable("XDG_DATA_HOME", Home);
        Directory.CreateDirectory(ExternalRegistrationContext.LocalAppDataPath);
        ExternalRegistrationSupport.UpdateDatabase();
        var player = new SetPlayerDataEventQueueItem("S1", 0, B3I_Source.App, "A", 3, B3I_Direction.ToBridgemate, 2, B3I_Moment.Later,
            "123", B3I_Direction.North, "Ann", "Lee");

        Assert.True(await ExternalRegistrationSupport.PersistEventQueueItems("R1", [player], PlayerCorrectionScope.Section));
        Assert.NotNull(await ExternalRegistrationSupport.PersistMovementUpdate("R1", "S1", "A", 3));

        var log = await ExternalRegistrationSupport.GetEventQueueLog("R1");
        var logged = Assert.IsType<SetPlayerDataEventQueueItem>(log[0].Item);
        Assert.Equal(("A", 3, 2, "123", B3I_Direction.North, "Lee", PlayerCorrectionScope.Section),
            (logged.SectionLetters, logged.TableNumber, logged.RoundNumber, logged.PlayerNumber, logged.Position, logged.LastName, logged.Scope));
        Assert.Equal((PlayerCorrectionScope.Section, 3), (log[0].Scope, log[1].MovementUpdate.FromRound));
        Assert.Single(await ExternalRegistrationSupport.GetPlayerLog("R1"));

        Assert.True(await ExternalRegistrationSupport.ClearEventQueue("R1"));
        Assert.Empty(await ExternalRegistrationSupport.GetEventQueueLog("R1"));
    }
}
