using System.IO.Pipes;
using System.Net.Http.Json;
using System.Text.Json;
using BellaLin.Bridgemate.DataConnector.ScoringProgramClient;
using BellaLin.Bridgemate.DataConnectorClasses.Interfaces;
using Microsoft.Win32;

namespace BellaLin.Bridgemate.DataConnectorClasses.Communication;

/// <summary>Talks to the data connector's POST /dc-bcs endpoint.</summary>
public class BcsDataConnectorHttpClient : BcsDataConnectorClient
{
    private static readonly HttpClient Http = new() { Timeout = TimeSpan.FromSeconds(10) };
    private static BcsDataConnectorHttpClient? instance;

    public BcsDataConnectorHttpClient(string clubId, string licenceKey, string? baseAddress = null) : base(clubId, licenceKey)
    {
        BaseAddress = baseAddress;
    }

    /// <summary>The shared client for the data connector on this computer.</summary>
    public static BcsDataConnectorHttpClient Instance(string clubId, string licenceKey) =>
        instance is { } shared && shared.ClubId == clubId && shared.LicenceKey == licenceKey ? shared : instance = new(clubId, licenceKey);

    /// <summary>Null: the address the data connector on this computer published.</summary>
    public string? BaseAddress { get; set; }

    public string UrlRoot => BaseAddress ?? LocalHostDiscoveredUrl;

    /// <summary>The binding and port the running data connector wrote under HKCU; null when unknown.</summary>
    public static string? PublishedLocalHttpBinding => ReadPublished("HttpBinding") as string;
    public static int? PublishedLocalHttpPort => ReadPublished("HttpPort") is int port && port > 0 ? port : null;
    public static string LocalHostDiscoveredUrl => $"http://localhost:{PublishedLocalHttpPort ?? 5079}";

    public static string DescribePublication() => $"binding {PublishedLocalHttpBinding ?? "unknown"}, port {PublishedLocalHttpPort?.ToString() ?? "unknown"}";

    private static object? ReadPublished(string name)
    {
        try
        {
            using RegistryKey? key = Registry.CurrentUser.OpenSubKey("Software\\BellaLin BV\\BridgemateDataConnector");
            return key?.GetValue(name);
        }
        catch
        {
            return null;
        }
    }

    protected override async Task<BcsResponse> SendRequestAsync(BcsRequest request)
    {
        try
        {
            using HttpResponseMessage reply = await Http.PostAsJsonAsync($"{UrlRoot.TrimEnd('/')}/dc-bcs", request);
            reply.EnsureSuccessStatusCode();
            return JsonSerializer.Deserialize<BcsResponse>(await reply.Content.ReadAsStringAsync())!;
        }
        catch (Exception ex) when (ex is HttpRequestException or TaskCanceledException or JsonException)
        {
            return ConnectionFailed(request, ex);
        }
    }
}

/// <summary>Talks to the data connector's BCS named pipe, one JSON line per request and per answer.</summary>
public class BcsDataConnectorPipeClient : BcsDataConnectorClient
{
    private readonly string pipeName;
    private readonly SemaphoreSlim gate = new(1, 1);
    private NamedPipeClientStream? pipe;
    private StreamReader? reader;
    private StreamWriter? writer;

    public BcsDataConnectorPipeClient(string clubId, string licenceKey, string serverName = "BellaLin.Bridgemate.DataConnectorService") : base(clubId, licenceKey)
    {
        pipeName = $"{serverName}.BCS";
    }

    public bool IsActive => pipe?.IsConnected == true;

    protected override async Task<BcsResponse> SendRequestAsync(BcsRequest request)
    {
        await gate.WaitAsync();
        try
        {
            if (!IsActive)
            {
                await DisconnectAsync();
                pipe = new NamedPipeClientStream(".", pipeName, PipeDirection.InOut, PipeOptions.Asynchronous);
                await pipe.ConnectAsync(5000);
                reader = new StreamReader(pipe);
                writer = new StreamWriter(pipe) { AutoFlush = true };
            }
            await writer!.WriteLineAsync(JsonSerializer.Serialize(request));
            string line = await reader!.ReadLineAsync() ?? throw new IOException("The data connector closed the pipe.");
            return JsonSerializer.Deserialize<BcsResponse>(line)!;
        }
        catch (Exception ex) when (ex is IOException or TimeoutException or JsonException)
        {
            await DisconnectAsync();
            return ConnectionFailed(request, ex);
        }
        finally
        {
            gate.Release();
        }
    }

    public override async Task DisconnectAsync()
    {
        if (pipe is not null)
        {
            await pipe.DisposeAsync();
            pipe = null;
        }
    }
}

/// <summary>The placeholder when no data connector is used: every request is answered with NoData.</summary>
public class EmptyBcsDataConnectorClient : BcsDataConnectorClient
{
    public EmptyBcsDataConnectorClient() : base("", "")
    {
    }

    public override bool IsDummy => true;

    protected override Task<BcsResponse> SendRequestAsync(BcsRequest request) =>
        Task.FromResult(new BcsResponse { RequestCommand = request.Command, SessionGuid = request.SessionGuid, DataType = DataConnectorResponseData.NoData });
}

public static class BcsDataConnectorClientProvider
{
    /// <summary>A pipe client for the pipe modes, none for None/Unknown/VeldaNia5, otherwise http (to <paramref name="httpBaseAddress"/> when given).</summary>
    public static IBcsDataConnectorClient GetClient(DataConnectorConnectionMode connectionMode, string clubId, string licenceKey, string? httpBaseAddress = null) => connectionMode switch
    {
        DataConnectorConnectionMode.Pipe or DataConnectorConnectionMode.NamedPipes or DataConnectorConnectionMode.LocalDataConnector => new BcsDataConnectorPipeClient(clubId, licenceKey),
        DataConnectorConnectionMode.None or DataConnectorConnectionMode.Unknown or DataConnectorConnectionMode.VeldaNia5 => new EmptyBcsDataConnectorClient(),
        _ => httpBaseAddress is null ? BcsDataConnectorHttpClient.Instance(clubId, licenceKey) : new BcsDataConnectorHttpClient(clubId, licenceKey, httpBaseAddress)
    };
}
