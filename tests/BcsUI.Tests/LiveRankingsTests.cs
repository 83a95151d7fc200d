using System.Net;
using System.Net.Sockets;
using BellaLin.BCS.UI.Reporting;
using Xunit;

public class LiveRankingsTests
{
    [Fact]
    public async Task ServesThePageAndTheCurrentRankingsOnThisMachine()
    {
        var listener = new TcpListener(IPAddress.Loopback, 0);
        listener.Start();
        int port = ((IPEndPoint)listener.LocalEndpoint).Port;
        listener.Stop();
        var row = new RankingRow(1, true, "3", "Ann & Bob", "62.5%", 24);
        var snapshot = new RankingsSnapshot("Club night", DateTime.UtcNow,
            [new RankingsSessionSnapshot("g", "Session 1", "1-1-2026", [new RankingsGroupSnapshot(1, "A", "MP", "Pair", [row])])]);
        await using var server = new RankingsWebServer(() => Task.FromResult(snapshot), pollSeconds: 5);
        await server.StartAsync(port, lanAccessible: false);

        using var http = new HttpClient { BaseAddress = new Uri(server.PrimaryUrl), Timeout = TimeSpan.FromSeconds(10) };
        Assert.Contains("setInterval(load,5000)", await http.GetStringAsync("/"));
        string json = await http.GetStringAsync("/api/rankings");
        Assert.Contains("\"eventName\":\"Club night\"", json);
        Assert.Contains("\"pairNames\":\"Ann \\u0026 Bob\"", json);
        Assert.Contains("\"hasSharedRank\":true", json);

        await server.StopAsync();
        Assert.False(server.IsRunning);
    }
}
