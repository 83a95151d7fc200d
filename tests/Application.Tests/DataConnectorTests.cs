using System.Diagnostics;
using System.Net;
using System.Net.Http.Json;
using System.Net.Sockets;
using System.Text.Json;
using BellaLin.BCS.Net.Application.Common;
using BellaLin.Bridgemate.DataConnector.ScoringProgramClient;
using BellaLin.Bridgemate.DataConnectorClasses;
using BellaLin.Bridgemate.DataConnectorClasses.Communication;
using BellaLin.Bridgemate.DataConnectorClasses.SharedDTO;
using Xunit;

namespace Application.Tests;

public class DataConnectorTests
{
    /// <summary>Starts the built data-connector service (013) on a free loopback port with its data in a temporary folder.</summary>
    private static Process StartService(out string url)
    {
        TcpListener probe = new(IPAddress.Loopback, 0);
        probe.Start();
        int port = ((IPEndPoint)probe.LocalEndpoint).Port;
        probe.Stop();
        string testDir = Path.GetDirectoryName(typeof(DataConnectorTests).Assembly.Location)!;
        string exe = Path.GetFullPath(Path.Combine(testDir, "../../../../../013_DataConnectorService/bin", new DirectoryInfo(testDir).Parent!.Name, "net10.0/BellaLin.Bridgemate.DataConnectorService"));
        ProcessStartInfo start = new(exe) { ArgumentList = { "--httpbinding", "local", "--httpport", port.ToString() }, RedirectStandardOutput = true, RedirectStandardInput = true };
        start.Environment["XDG_DATA_HOME"] = Directory.CreateTempSubdirectory().FullName;
        var process = Process.Start(start)!;
        process.StandardInput.Close();
        var ready = Task.Run(() => { string? line; while ((line = process.StandardOutput.ReadLine()) != null && !line.StartsWith("Ready for scoring programs")) { } return line; });
        Assert.True(ready.Wait(30000) && ready.Result != null, "the service did not start");
        url = $"http://localhost:{port}";
        return process;
    }

    [Fact]
    public async Task MonitorReadsPlayersTheScoringProgramPutInTheDataConnector()
    {
        using var service = StartService(out var url);
        try
        {
            var client = BcsDataConnectorClientProvider.GetClient(DataConnectorConnectionMode.LocalHttp, "club", "key", url);
            Assert.True(SpinWait.SpinUntil(() => client.Ping().Result.DataType == DataConnectorResponseData.Info, 20000));
            using (HttpClient http = new())
                await http.PostAsJsonAsync($"{url}/dc-scoringprogram", new ScoringProgramRequest
                {
                    Command = ScoringProgramCommand.Put, DataType = DataConnectorResponseData.Players, SessionGuid = "S1",
                    SerializedData = JsonSerializer.Serialize(new[] { new PlayerDataDTO { SessionGuid = "S1", PlayerNumber = "12", LastName = "Smith" } })
                });
            using var file = new BwsFile();
            var monitor = new ClientServerMonitor(() => "E1", () => file.Bws, () => file.Bws, MockServerCommunicator.Instance) { DataConnectorClient = client };

            var players = await monitor.GetDataConnectorPlayerData(["S1"]);

            Assert.Equal(("12", "Smith"), (Assert.Single(players).PlayerNumberId, players[0].LastName));
        }
        finally { service.Kill(); }
    }
}
