using BellaLin.Bridgemate3.Infrastructure.Models.EventQueue;
using PlayerRegistrationDataManagement.Context;
using PlayerRegistrationDataManagement.Entities;
using Xunit;

public class ExternalRegistrationContextTests
{
    [Fact]
    public async Task EventRecordsAreQueuedListedAndCleared()
    {
        string home = Directory.CreateTempSubdirectory().FullName;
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
}
