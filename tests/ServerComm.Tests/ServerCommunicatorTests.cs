using BellaLin.Bridgemate3.Infrastructure.Common;
using BellaLin.Bridgemate3.Infrastructure.Models;
using BellaLin.Bridgemate3.Infrastructure.Models.CommunicationResults;
using BM3Infrastructure.Enums;
using Xunit;
using BridgemateServerType = BellaLin.Bridgemate3.Infrastructure.ValueTypes.ServerInfo.BridgemateServerType;

namespace ServerComm.Tests;

public class ServerCommunicatorTests
{
    /// <summary>A client written the way the server clients are: take the gate, work, release it in finally.</summary>
    private class Client(CancellationToken ct = default) : BridgemateServerCommunicator(null, null, ct)
    {
        public override BridgemateServerType ServerType => BridgemateServerType.MockServer;
        public readonly List<(string, int?)> Resets = new();

        public async Task<(BridgemateServerType, ResultCode, string)> WorkAsync(Task work, int? ms = null)
        {
            if (!await GetServerAccessAsync(ms, nameof(WorkAsync)))
                return TimeOutResponse(ServerType, nameof(WorkAsync));
            try
            {
                await work;
                return SuccessResponse(ServerType, nameof(WorkAsync));
            }
            finally
            {
                ReleaseServerAccess();
            }
        }

        public override Task<(BridgemateServerType, ResultCode, string)> ResetBridgemateAsync(string section = null, int? table = null, B3I_Direction? direction = null)
        {
            Resets.Add((section, table));
            return Task.FromResult((ServerType, table == 2 ? ResultCode.Busy : ResultCode.Success, ""));
        }

        public ServerUpdatedResult UpdateTimedOut() => TimeOutForUpdateResult(ServerType, "update");
        public ServerSyncStatus Compare(int[] local, int[] server)
            => CompareTables(local.Select(t => new BridgeTableModel("A", t)), server.Select(t => new BridgeTableModel("A", t)).ToList());
    }

    [Fact]
    public async Task WaitingCallGivesUpWhenTheClientIsCancelled()
    {
        using var cts = new CancellationTokenSource();
        var client = new Client(cts.Token);
        var firstDone = new TaskCompletionSource();
        _ = client.WorkAsync(firstDone.Task);

        var second = client.WorkAsync(Task.CompletedTask, 60000);
        cts.Cancel();
        Assert.Equal(ResultCode.TIMEOUT, (await second).Item2);
    }

    [Fact]
    public async Task ResetBridgematesResetsEveryTableAndReportsTheFirstFailure()
    {
        var client = new Client();
        var result = await client.ResetBridgematesAsync("A", new[] { 1, 2, 3 });
        Assert.Equal(ResultCode.Busy, result);
        Assert.Equal(new[] { ("A", (int?)1), ("A", 2), ("A", 3) }, client.Resets);
    }

    [Fact]
    public void ServerIsInSyncWhenItHoldsEveryLocalTable()
    {
        var client = new Client();
        Assert.Equal(ServerSyncStatus.Ok, client.Compare([1, 2], [1, 2, 3]));
        Assert.Equal(ServerSyncStatus.Partial, client.Compare([1, 2], [2]));
        Assert.Equal(ServerSyncStatus.SessionMismatch, client.Compare([1, 2], [3]));
        Assert.Equal(ServerSyncStatus.NoTablesReadYet, client.Compare([1, 2], []));
    }

    [Fact]
    public void TimedOutUpdateIsNotUpdatedAndCarriesTheReason()
    {
        var result = new Client().UpdateTimedOut();
        Assert.False(result.IsUpdated);
        Assert.Equal(ResultCode.TIMEOUT, result.ResultCode);
        Assert.Contains("update", result.Exception.Message);
        var init = new ServerInitializationResult(result);
        Assert.False(init.IsInitialized);
        Assert.Equal(ResultCode.TIMEOUT, init.ResultCode);
    }
}
