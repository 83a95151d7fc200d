using System.Diagnostics;
using System.Net;
using System.Net.Http.Json;
using System.Net.Sockets;
using System.Text.Json;
using BellaLin.Bridgemate.DataConnector.ScoringProgramClient;
using BellaLin.Bridgemate.DataConnectorClasses;
using BellaLin.Bridgemate.DataConnectorClasses.Communication;
using Xunit;

/// <summary>The built data-connector service (013), started on a free loopback port with its data under a temporary folder.</summary>
public sealed class RunningService : IDisposable
{
    public readonly string DataHome = Directory.CreateTempSubdirectory().FullName;
    public readonly string Url;
    private readonly Process process;

    public RunningService()
    {
        TcpListener probe = new(IPAddress.Loopback, 0);
        probe.Start();
        int port = ((IPEndPoint)probe.LocalEndpoint).Port;
        probe.Stop();
        string testDir = Path.GetDirectoryName(typeof(RunningService).Assembly.Location)!;
        string configuration = new DirectoryInfo(testDir).Parent!.Name;
        string exe = Path.GetFullPath(Path.Combine(testDir, "../../../../../013_DataConnectorService/bin", configuration, "net10.0/BellaLin.Bridgemate.DataConnectorService"));
        ProcessStartInfo start = new(exe) { ArgumentList = { "--httpbinding", "local", "--httpport", port.ToString() }, RedirectStandardOutput = true, RedirectStandardInput = true };
        start.Environment["XDG_DATA_HOME"] = Directory.CreateDirectory(Path.Combine(DataHome, "data")).FullName;
        start.Environment["XDG_CONFIG_HOME"] = Directory.CreateDirectory(Path.Combine(DataHome, "config")).FullName;
        process = Process.Start(start)!;
        process.StandardInput.Close();
        Task<string?> ready = Task.Run(() =>
        {
            string? line;
            while ((line = process.StandardOutput.ReadLine()) != null && !line.StartsWith("Ready for scoring programs"))
            {
            }
            return line;
        });
        Assert.True(ready.Wait(30000) && ready.Result != null, "the service did not start");
        Url = $"http://localhost:{port}";
        // requests are answered once the start-up migration has run
        Assert.True(SpinWait.SpinUntil(() => Bcs().Ping().Result.DataType == DataConnectorResponseData.Info, 20000));
    }

    public string DatabasePath => Path.Combine(DataHome, "data/BCS.Net/ScoringFiles/BellaLin.Bridgemate.DataConnector.db");

    public BcsDataConnectorClient Bcs() => (BcsDataConnectorClient)BcsDataConnectorClientProvider.GetClient(DataConnectorConnectionMode.LocalHttp, "club", "key", Url);

    public async Task<BcsResponse> ScoringProgram(ScoringProgramCommand command, DataConnectorResponseData dataType, string session, object? data = null)
    {
        using HttpClient http = new();
        HttpResponseMessage reply = await http.PostAsJsonAsync($"{Url}/dc-scoringprogram", new ScoringProgramRequest
        {
            Command = command, DataType = dataType, SessionGuid = session, SerializedData = data is null ? null : JsonSerializer.Serialize(data)
        });
        return JsonSerializer.Deserialize<BcsResponse>(await reply.Content.ReadAsStringAsync())!;
    }

    public void Dispose()
    {
        if (!process.HasExited)
        {
            process.Kill();
            process.WaitForExit(5000);
        }
    }
}
