/*
 * Runs a TCP server that reads newline-delimited JSON InterprocessDTO messages and writes one JSON
 * reply line per message, except for DoNotReply. StartAsync accepts connections and gives each one
 * its own HandleClientAsync task. Those tasks share the consumer-id set, the per-client
 * settings-version map and the PipeDataStore slots. Produce writes a payload into a slot chosen by
 * its prefix, while Poll and PeekLast read the slots back, append the current MonotonicClock tick
 * count and register the caller as a consumer. When a client disconnects, its entries are removed
 * from both maps.
 */
using BellaLin.Framework.Net5;
using BellaLin.Framework.Net5.Interfaces;
using BellaLin.Framework.Net5.Logging;
using System.Collections.Concurrent;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Text.Json;

namespace BellaLin.InterProcessCommunicationLibrary;

public class TcpQueueServer
{
    private static readonly ILoggingService DebugLogger = LoggingProvider.GetLogger("TcpQueueServer.DebugLogger");
    private static readonly ILoggingService ErrorLogger = LoggingProvider.GetLogger("TcpQueueServer.ErrorLogger");
    /// <summary>
    /// Error messages go through this logger, which is built from both DebugLogger and ErrorLogger.
    /// </summary>
    private static readonly ILoggingService CompositeErrorLogger = new CompositeLogger(DebugLogger, ErrorLogger);

    private readonly int _port;
    private TcpListener? _listener;
    /// <summary>
    /// Incremented with Interlocked in HandleClientAsync, so each connection gets a distinct id
    /// starting at 1, even when handlers run concurrently.
    /// </summary>
    private int _lastClientId;

    private const string SettingsPayloadPrefix = "HandleNewSettings;";
    private const string ThemePayloadPrefix = "WebTheme;";
    private const string AssetsPayloadPrefix = "WebAssets;";

    /// <summary>
    /// The ids of the connected clients that have polled (Poll or PeekLast). Their count is reported in the
    /// replies to Ping and Produce. Removed when the client disconnects.
    /// </summary>
    private readonly ConcurrentDictionary<int, byte> _consumerClientIds = new();

    /// <summary>
    /// The newest settings-handoff version handed to each client, so the <i>same</i> handoff is sent once per
    /// client rather than every time that client polls. Entries are removed with the client in the connection
    /// <c>finally</c>.
    /// </summary>
    private readonly ConcurrentDictionary<int, long> _settingsVersionServed = new();

    public TcpQueueServer(int port)
    {
        _port = port;
    }

    public async Task StartAsync(CancellationToken cancellationToken = default)
    {
        // IPAddress.Any accepts connections on every local interface; _listener is only assigned
        // here.
        _listener = new TcpListener(IPAddress.Any, _port);
        _listener.Start();

        Console.WriteLine($"TCP server started on port {_port}.");
        DebugLogger.Debug($"TCP server started on port {_port}.");

        // Counts accepted connections for console output only and is never decremented. It is
        // separate from the clientId that the handlers use.
        int numberOfConnectedClients = 0;

        while (!cancellationToken.IsCancellationRequested)
        {
            numberOfConnectedClients++;

            Console.WriteLine($"Waiting for client {numberOfConnectedClients}...");

            // When the token is cancelled during this wait, AcceptTcpClientAsync throws
            // OperationCanceledException out of StartAsync; the while condition only sees
            // cancellation between accepts.
            var client = await _listener.AcceptTcpClientAsync(cancellationToken);

            // Do not await; handle each client concurrently.
            _ = Task.Run(() => HandleClientAsync(client, cancellationToken), cancellationToken);

            Console.WriteLine($"Client nr. {numberOfConnectedClients} connected.");
            DebugLogger.Debug($"Client nr. {numberOfConnectedClients} connected.");
        }
    }

    private async Task HandleClientAsync(TcpClient client, CancellationToken cancellationToken)
    {
        int clientId = Interlocked.Increment(ref _lastClientId);

        using var stream = client.GetStream();
        using var reader = new StreamReader(stream, Encoding.UTF8);
        // AutoFlush sends each reply line as soon as WriteLineAsync completes, so no explicit
        // Flush is needed before waiting for the next request.
        using var writer = new StreamWriter(stream, Encoding.UTF8) { AutoFlush = true };

        try
        {
            string? line;
            // A null line means the peer closed the connection. The token is checked only after a
            // line arrives, so a pending read is not interrupted by cancellation.
            while ((line = await reader.ReadLineAsync()) != null && !cancellationToken.IsCancellationRequested)
            {
                InterprocessDTO? dto;
                try
                {
                    dto = JsonSerializer.Deserialize<InterprocessDTO>(line);
                    // The JSON literal null deserializes to a null dto; that line is skipped and
                    // no reply is sent.
                    if (dto == null) continue;
                }
                catch (JsonException ex)
                {
                    Console.WriteLine($"Failed to deserialize JSON '{line}': {ex.Message}");
                    CompositeErrorLogger.Error($"Failed to deserialize JSON '{line}': {ex.Message}");
                    // No reply is written for a malformed line; the connection stays open and the
                    // loop reads the next line.
                    continue;
                }

                if (dto.Command == InterProcessCommands.DoNotReply)
                {
                    HandleDoNotReply(dto.Payload ?? "");
                }
                else
                {
                    if (dto.Command == InterProcessCommands.Shutdown)
                    {
                        // Answer the client before the process exits.
                        Console.WriteLine("Shutdown requested by a client; exiting.");
                        DebugLogger.Debug("Shutdown requested by a client; exiting.");
                        // The Accepted reply is written and flushed before Environment.Exit ends
                        // the whole process, including every other client connection.
                        await writer.WriteLineAsync(JsonSerializer.Serialize(new InterprocessDTO { Command = InterProcessCommands.Accepted }));
                        Environment.Exit(0);
                    }

                    // Any command not listed, including reply-type commands sent by a client, gets
                    // a reply with the Unknown command.
                    var response = dto.Command switch
                    {
                        InterProcessCommands.Ping => HandlePing(dto),
                        InterProcessCommands.Produce => HandleProduce(dto),
                        InterProcessCommands.Poll => HandlePoll(clientId),
                        InterProcessCommands.PeekLast => HandlePeekLast(clientId),
                        _ => new InterprocessDTO { Command = InterProcessCommands.Unknown }
                    };

                    var responseAsJson = JsonSerializer.Serialize(response);
                    await writer.WriteLineAsync(responseAsJson);
                }
            }
        }
        catch (Exception ex)
        {
            Console.WriteLine($"Client handler exception: {ex.Message}");
            CompositeErrorLogger.Error($"Client handler exception: {ex.Message}");
        }
        finally
        {
            // This runs on disconnect, on an exception and after cancellation, so the consumer
            // count and the settings-version map only keep live connections.
            _consumerClientIds.TryRemove(clientId, out _);
            _settingsVersionServed.TryRemove(clientId, out _);
            client.Close();
        }
    }

    private void HandleDoNotReply(string payload)
    {
        Console.WriteLine($"Received {nameof(InterProcessCommands.DoNotReply)}: '{payload}'.");
        DebugLogger.Debug($"Received {nameof(InterProcessCommands.DoNotReply)}: '{payload}'.");
    }

    private InterprocessDTO HandlePing(InterprocessDTO dto)
    {
        DebugLogger.Debug($"Received {nameof(InterProcessCommands.Ping)}: '{dto.Payload}'.");
        // The Pong payload is the consumer count as text; for example, two connected clients that
        // have polled give "2".
        return new InterprocessDTO { Command = InterProcessCommands.Pong, Payload = _consumerClientIds.Count.ToString() };
    }

    /// <summary>
    /// Stores a produced payload in the slot its prefix selects: assets and theme payloads without their prefix,
    /// settings and general payloads with a monotonic timestamp appended.
    /// </summary>
    private InterprocessDTO HandleProduce(InterprocessDTO dto)
    {
        // Assets are checked first and logged by length only. They are stored without their prefix
        // and without a timestamp, and the method returns before reading the clock.
        if (dto.Payload != null && dto.Payload.StartsWith(AssetsPayloadPrefix, StringComparison.Ordinal))
        {
            DebugLogger.Debug($"Received {nameof(InterProcessCommands.Produce)}: assets payload ({dto.Payload.Length} chars).");
            PipeDataStore.LastAssetsPayload = dto.Payload.Substring(AssetsPayloadPrefix.Length);
            return new InterprocessDTO { Command = InterProcessCommands.Accepted, Payload = _consumerClientIds.Count.ToString() };
        }

        DebugLogger.Debug($"Received {nameof(InterProcessCommands.Produce)}: '{dto.Payload}'.");

        var timestamp = GetCurrentTicks();

        if (dto.Payload != null && dto.Payload.StartsWith(ThemePayloadPrefix, StringComparison.Ordinal))
        {
            // The theme payload is stored without its prefix, and the timestamp is not used.
            PipeDataStore.LastThemePayload = dto.Payload.Substring(ThemePayloadPrefix.Length);
        }
        else if (dto.Payload != null && dto.Payload.StartsWith(SettingsPayloadPrefix, StringComparison.Ordinal))
        {
            // The settings payload keeps its prefix; for example, "HandleNewSettings;x" at tick
            // 100 is stored as "HandleNewSettings;x;100".
            PipeDataStore.LastSettingsPayload = $"{dto.Payload};{timestamp}";
        }
        else
        {
            // A null payload is stored as ";" followed by the ticks, which is never empty, so
            // later polls return Data rather than NoData.
            PipeDataStore.LastPayload = $"{dto.Payload ?? string.Empty};{timestamp}";
        }

        return new InterprocessDTO { Command = InterProcessCommands.Accepted, Payload = _consumerClientIds.Count.ToString() };
    }

    private static long GetCurrentTicks() => MonotonicClock.Ticks;

    private InterprocessDTO HandlePoll(int clientId)
    {
        // TryAdd does nothing if this client is already registered, so repeated polls are counted
        // once.
        _consumerClientIds.TryAdd(clientId, 0);

        DebugLogger.Debug($"Received {nameof(InterProcessCommands.Poll)}.");

        // Poll only returns the general payload and never the settings handoff.
        return LastStatePayloadResponse();
    }

    /// <summary>
    /// Serves a settings handoff this client has not yet received; otherwise the last general payload.
    /// </summary>
    private InterprocessDTO HandlePeekLast(int clientId)
    {
        _consumerClientIds.TryAdd(clientId, 0);

        DebugLogger.Debug($"Received {nameof(InterProcessCommands.PeekLast)}.");

        var settingsVersion = PipeDataStore.SettingsVersion;
        var settingsPayload = PipeDataStore.LastSettingsPayload;

        if (!string.IsNullOrEmpty(settingsPayload))
        {
            // The payload is served when this client has no recorded version or a different one.
            // For example, a client last served version 3 gets it again once the store reports 4,
            // and gets the general payload while it stays at 4.
            if (!_settingsVersionServed.TryGetValue(clientId, out var servedVersion) || servedVersion != settingsVersion)
            {
                _settingsVersionServed[clientId] = settingsVersion;
                DebugLogger.Debug($"Serving settings payload (version {settingsVersion}) to client {clientId}: '{settingsPayload}'.");
                // Another tick is appended to the stored timestamp; for example,
                // "HandleNewSettings;x;100" read at tick 250 becomes
                // "HandleNewSettings;x;100;250".
                return new InterprocessDTO { Command = InterProcessCommands.Data, Payload = $"{settingsPayload};{GetCurrentTicks()}" };
            }
        }

        return LastStatePayloadResponse();
    }

    private static InterprocessDTO LastStatePayloadResponse()
    {
        var lastPayload = PipeDataStore.LastPayload;
        // An empty or null general slot gives NoData, with no payload.
        if (string.IsNullOrEmpty(lastPayload))
            return new InterprocessDTO { Command = InterProcessCommands.NoData };

        DebugLogger.Debug($"Last payload: '{lastPayload}'.");
        // The read-time tick is appended after the stored one; for example, "abc;100" read at 250
        // is sent as "abc;100;250".
        return new InterprocessDTO { Command = InterProcessCommands.Data, Payload = $"{lastPayload};{GetCurrentTicks()}" };
    }
}
