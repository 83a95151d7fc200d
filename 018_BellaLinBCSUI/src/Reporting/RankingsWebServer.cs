using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Net.NetworkInformation;
using System.Net.Sockets;
using System.Text.Json;
using Microsoft.AspNetCore.Builder;
using Microsoft.AspNetCore.Hosting;
using Microsoft.AspNetCore.Http;
using Microsoft.Extensions.Logging;

namespace BellaLin.BCS.UI.Reporting;

/// <summary>
/// Embedded one-page web server that serves the live Rankings view over HTTP.
/// </summary>
public sealed class RankingsWebServer : IAsyncDisposable
{
    private static readonly JsonSerializerOptions JsonOptions = new(JsonSerializerDefaults.Web);

    private readonly Func<Task<RankingsSnapshot>> _snapshotProvider;
    /// <summary>
    /// Not range-checked here; passed unchanged to the page shell as its polling interval.
    /// </summary>
    private readonly int _pollSeconds;

    private WebApplication? _app;

    public RankingsWebServer(Func<Task<RankingsSnapshot>> snapshotProvider, int pollSeconds = 3)
    {
        _snapshotProvider = snapshotProvider ?? throw new ArgumentNullException(nameof(snapshotProvider));
        _pollSeconds = pollSeconds;
    }

    public bool IsRunning { get; private set; }

    public int Port { get; private set; }

    public string PrimaryUrl { get; private set; } = string.Empty;

    /// <summary>Returns the requested port if it is free, otherwise the first free port from 8000 to 8999
    /// that is not a commonly used HTTP port, or the requested port if there is none.</summary>
    public static int FindAvailablePort(int preferredPort)
    {
        // Only listening sockets count; a port held by outgoing connections still reads as free.
        var inUse = new HashSet<int>(IPGlobalProperties.GetIPGlobalProperties()
            .GetActiveTcpListeners()
            .Select(e => e.Port));

        // Out-of-range values fall through to the scan rather than throwing.
        if (preferredPort is >= 1 and <= 65535 && !inUse.Contains(preferredPort))
        {
            return preferredPort;
        }

        // Skip the commonly used HTTP ports.
        var excluded = new HashSet<int> { 8000, 8008, 8080, 8081, 8088, 8443, 8888 };
        // Ports 8000 to 8999 are tried in ascending order, so the first free one wins and repeated
        // calls give the same answer while nothing changes.
        for (int port = 8000; port <= 8999; port++)
        {
            if (!inUse.Contains(port) && !excluded.Contains(port))
            {
                return port;
            }
        }

        // Nothing free: the caller gets its own request back, which may be invalid or taken, so
        // StartAsync can still fail to bind.
        return preferredPort;
    }

    public async Task StartAsync(int port, bool lanAccessible)
    {
        // Restarting on a new port or binding replaces the old host instead of leaving two
        // listening.
        if (IsRunning)
        {
            await StopAsync();
        }

        var hostIp = lanAccessible ? "0.0.0.0" : "127.0.0.1";

        var builder = WebApplication.CreateBuilder();
        builder.Logging.ClearProviders(); // no console noise from the embedded server
        builder.WebHost.UseUrls($"http://{hostIp}:{port}");
        var app = builder.Build();

        // The page is only a shell; it polls /api/rankings every _pollSeconds for data.
        app.MapGet("/", () => Results.Content(HtmlRenderer.RenderLiveRankingsShell(_pollSeconds), "text/html; charset=utf-8"));

        app.MapGet("/api/rankings", async () =>
        {
            // The provider runs on each request, so it must tolerate concurrent calls from several
            // browsers.
            var snapshot = await _snapshotProvider().ConfigureAwait(false);
            // A null snapshot becomes the empty one so the page always gets valid JSON; Web
            // defaults give camelCase names.
            return Results.Json(snapshot ?? RankingsSnapshot.Empty, JsonOptions);
        });

        // State is set only after a successful start, so a failed bind leaves IsRunning false and
        // Port unchanged.
        await app.StartAsync().ConfigureAwait(false);

        _app = app;
        Port = port;
        // Without a LAN address the URL falls back to localhost, which other devices cannot reach.
        PrimaryUrl = lanAccessible
            ? $"http://{GetLanIPv4() ?? "localhost"}:{port}"
            : $"http://localhost:{port}";
        IsRunning = true;
    }

    /// <summary>
    /// Safe to call repeatedly; Port keeps its last value after stopping.
    /// </summary>
    public async Task StopAsync()
    {
        if (_app is not null)
        {
            await _app.StopAsync().ConfigureAwait(false);
            await _app.DisposeAsync().ConfigureAwait(false);
            _app = null;
        }

        IsRunning = false;
        PrimaryUrl = string.Empty;
    }

    public async ValueTask DisposeAsync()
    {
        await StopAsync();
    }

    /// <summary>Best-effort primary LAN IPv4 address of this machine, or null if none found.</summary>
    public static string? GetLanIPv4()
    {
        // Prefer the IPv4 address of the default-route interface: connect() a UDP socket (no
        // packets actually sent) so the OS picks the right local address for outbound traffic.
        try
        {
            // Connecting a UDP socket only picks a route and local address; the remote endpoint
            // never needs to exist.
            using var socket = new Socket(AddressFamily.InterNetwork, SocketType.Dgram, ProtocolType.Udp);
            socket.Connect("8.8.8.8", 65530);
            if (socket.LocalEndPoint is IPEndPoint endPoint && !IPAddress.IsLoopback(endPoint.Address))
            {
                return endPoint.Address.ToString();
            }
        }
        catch
        {
        }

        // Fallback: first non-loopback, operational IPv4 among all interfaces.
        var candidate = NetworkInterface.GetAllNetworkInterfaces()
            .Where(ni => ni.OperationalStatus == OperationalStatus.Up && ni.NetworkInterfaceType != NetworkInterfaceType.Loopback)
            .SelectMany(ni => ni.GetIPProperties().UnicastAddresses)
            .Select(ua => ua.Address)
            .FirstOrDefault(ip => ip.AddressFamily == AddressFamily.InterNetwork && !IPAddress.IsLoopback(ip));

        return candidate?.ToString();
    }
}
