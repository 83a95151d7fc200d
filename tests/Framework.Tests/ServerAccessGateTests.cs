using System;
using System.Threading;
using System.Threading.Tasks;
using BellaLin.Framework.Net5.Threading;
using Xunit;

public class ServerAccessGateTests
{
    [Fact]
    public async Task OneHolderAtATime_UntilReleased()
    {
        var gate = new ServerAccessGate(50);
        Assert.True(await gate.GetServerAccessAsync(null, "first"));
        gate.ThrowOnUnlockedServer();

        Assert.False(await gate.GetServerAccessAsync(null, "second"));
        Assert.False(gate.GetServerAccess(10, "third"));
        Assert.Equal("first", gate.CurrentHolder);

        var waiting = gate.GetServerAccessAsync(5000, "second");
        gate.ReleaseServerAccess();
        Assert.True(await waiting);
        Assert.Equal("second", gate.CurrentHolder);
    }

    [Fact]
    public async Task FreeGate_ReleaseDoesNothing_AndUnlockedUseThrows()
    {
        var gate = new ServerAccessGate(50);
        gate.ReleaseServerAccess();
        Assert.Throws<InvalidOperationException>(gate.ThrowOnUnlockedServer);
        Assert.True(await gate.GetServerAccessAsync(null, "only"));
        Assert.False(await gate.GetServerAccessAsync(null, "next"));
    }

    [Fact]
    public async Task CancelledToken_GivesUpWaiting()
    {
        using var cancellation = new CancellationTokenSource();
        var gate = new ServerAccessGate(timeOut: 10000, cancellationToken: () => cancellation.Token);
        Assert.True(await gate.GetServerAccessAsync(null, "holder"));
        var waiting = gate.GetServerAccessAsync(null, "waiter");
        cancellation.Cancel();
        Assert.False(await waiting);
    }
}
