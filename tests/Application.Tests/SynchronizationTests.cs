using System.Reflection;
using BellaLin.BCS.Net.Application.Common;
using BellaLin.BCS.Net.Application.Common.Interfaces;
using BellaLin.BCS.Net.Application.Common.Logging;
using BellaLin.BCS.Net.Application.Net;
using BellaLin.Bridgemate.EfSqLiteDataProvider;
using BellaLin.Bridgemate.EfSqLiteDataProvider.Context;
using BellaLin.Bridge.Net5.Domain;
using BellaLin.Bridge.Net5.Interfaces;
using BellaLin.Bridgemate3.Infrastructure.Interfaces;
using BellaLin.Bridgemate3.Infrastructure.Models;
using BellaLin.Bridgemate3.Infrastructure.Models.CommunicationResults;
using BellaLin.Bridgemate3.Infrastructure.Models.EventQueue;
using BellaLin.Framework.Net5.Interfaces;
using BM3Infrastructure.Enums;
using Bws.Tests;
using Xunit;

namespace Application.Tests;

/// <summary>Logs nothing: the loggers the monitor and the event-queue logger are given.</summary>
public class SilentLogger : DispatchProxy
{
    protected override object? Invoke(MethodInfo? targetMethod, object?[]? args) => null;
    public static ILoggingService<B3I_Source, LogCategory> Create() => Create<ILoggingService<B3I_Source, LogCategory>, SilentLogger>();
}

public class SynchronizationTests
{
    private class NoUpdatesLog : UpdatesLoggerBase
    {
        public override void LogExternalBoardResults(IEnumerable<ServerUpdatedResult> results) { }
        public override void LogExternalTdCallStatusUpdates(IEnumerable<ServerUpdatedResult> results) { }
        public override void LogHandrecordUpdates(IEnumerable<ServerUpdatedResult> results) { }
        public override void LogNameUpdates(IEnumerable<ServerUpdatedResult> results) { }
        public override void LogTableDomainUpdates(List<ServerUpdatedResult> results) { }
    }

    private static readonly BridgeContract FourSpadesMade = new(ContractLevel.Four, Denomination.Spades, ContractStake.Undoubled, (ContractTricksMade)10,
        PairDirection.NorthSouth, PlayerDirection.North, false, Suit.Hearts, CardFlags.King);

    [Fact]
    public async Task EventQueueOfAServerIsWrittenToTheScoringFileAndAcknowledged()
    {
        using var file = new BwsFile();
        var bws = BwsFile.Open(file.Path);
        var server = MockServerCommunicator.Instance;
        server.NumberOfEventqueueItemsPerCycle = 10;
        server.SetEventqueueOrdered([new SaveBoardResultEventQueueItem(BwsFile.SessionGuid, 1, B3I_Source.Bm3, "A", 1,
            B3I_Direction.North, 1, 2, FourSpadesMade, false, false, 1, 2)]);
        server.SyncStatus = ServerSyncStatus.NotSynchronized; // not initialised: the results go to the scoring file only
        var monitor = new ClientServerMonitor(() => BwsFile.SessionGuid, () => bws, () => bws, server);
        var cycle = new SynchronizationCycle(monitor, (_, _, _, _, _) => { }, new EventQueueLogger(SilentLogger.Create()), new NoUpdatesLog(), () => Task.CompletedTask);

        var outcome = await cycle.RunAsync([server], false, false, false, CancellationToken.None);

        Assert.Equal(2, Assert.Single(outcome.BoardResultsForMonitors).BoardNumber);
        var result = Assert.Single(bws.GetBoardResults(BwsFile.SessionGuid, false)).NorthSouthResult;
        Assert.Equal((2, B3I_ContractLevel.Level4, 10), (result.BoardId, result.Level, result.Tricks));
        Assert.Empty(await server.PollNewEventDataAsync());
    }

    [Fact]
    public void ARegistrationByTheNumberOfAPlayerEnteredByNameOnlyCarriesTheName()
    {
        BcsSqLiteDataContext.FullDbatabasePath = Path.Combine(Directory.CreateTempSubdirectory().FullName, BcsSqLiteDataContext.DatabaseFileName);
        BcsSqLiteDataContext.UpdateDatabase();
        var events = new EntityFrameworkSqLiteBwsDataProvider("E1", () => false, () => "");
        var number = PlayerNumberRules.GenerateForSeat("A", 1, 1, B3I_Direction.North);
        events.HandlePlayerEventQueueItem(new SetPlayerDataEventQueueItem("S1", 1, B3I_Source.Bm3, "A", 1, B3I_Direction.North, 1, B3I_Moment.Changed, number, B3I_Direction.North, "Ann", "Lee"));

        var records = PlayerRegistrationRecordBuilder.Build([new SetPlayerNumberEventQueueItem("S1", 2, B3I_Source.Bm3, "A", 1, B3I_Direction.North, 1, B3I_Moment.Changed, number, B3I_Direction.North)],
            [], events, (_, _, _, _, _) => { });

        Assert.Equal(("Ann", "Lee"), (Assert.Single(records).FirstName, records[0].LastName));
    }

    [Fact]
    public async Task ADeletedHandRecordIsHandledAsAHandRecordEvent()
    {
        using var file = new BwsFile();
        var bws = BwsFile.Open(file.Path);
        var server = MockServerCommunicator.Instance;
        var monitor = new ClientServerMonitor(() => BwsFile.SessionGuid, () => bws, () => bws, server);
        var handler = new EventqueueHandler(monitor, new EventQueueLogger(SilentLogger.Create()), [server], false);

        var batch = await handler.HandleEventQueueAsync([new DeleteHandRecordBoardEventQueueItem(BwsFile.SessionGuid, 1, B3I_Source.Bm3, 2, 1)], false);

        Assert.True(batch.NewHandrecords);
    }

    [Fact]
    public async Task AResultSavedTwiceThenDeletedInOneBatchGoesToNoServer()
    {
        using var file = new BwsFile();
        var bws = BwsFile.Open(file.Path);
        var server = MockServerCommunicator.Instance;
        var monitor = new ClientServerMonitor(() => BwsFile.SessionGuid, () => bws, () => bws, server);
        var handler = new EventqueueHandler(monitor, new EventQueueLogger(SilentLogger.Create()), [server], false);
        SaveBoardResultEventQueueItem Save(int id) => new(BwsFile.SessionGuid, id, B3I_Source.Bm3, "A", 1, B3I_Direction.North, 1, 2, FourSpadesMade, false, false, 1, 2);

        var batch = await handler.HandleEventQueueAsync([Save(1), Save(2),
            new DeleteBoardResultEventQueueItem(BwsFile.SessionGuid, 3, B3I_Source.Bm3, "A", 1, B3I_Direction.North, 1, 2)], false);

        Assert.Empty(batch.NewBoardResults);
    }

    /// <summary>Records the name of each logging method called.</summary>
    public class CallRecordingLogger : DispatchProxy
    {
        public List<string> Calls { get; } = [];
        protected override object? Invoke(MethodInfo? targetMethod, object?[]? args) { Calls.Add(targetMethod!.Name); return null; }
    }

    [Fact]
    public void WarningsAndCriticalMessagesOfTheEventQueueKeepTheirSeverity()
    {
        var logger = DispatchProxy.Create<ILoggingService<B3I_Source, LogCategory>, CallRecordingLogger>();
        var eventQueueLogger = new EventQueueLogger(logger);

        eventQueueLogger.Log(LogLevel.Warning, B3I_Source.Bm3, LogCategory.Handrecord, "Update handrecord failed");
        eventQueueLogger.Log(LogLevel.Critical, B3I_Source.Bm3, LogCategory.Player, "Update player data failed");

        Assert.Equal(["Warn", "Fatal"], ((CallRecordingLogger)(object)logger).Calls);
    }
}
