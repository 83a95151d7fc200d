/*
 * Sends each request as one JSON-serialized InterprocessDTO line over a shared TCP socket and
 * reads exactly one reply line back. ProduceAsync, PollAsync and PingAsync build the request and
 * call SendAsync, which connects lazily through ConnectAsync when _isConnected is false, then
 * takes _streamGate and hands off to SendLockedAsync for the exchange. ConnectAsync and SendAsync
 * hold the gate in two separate turns, so the connection can change between them and is checked
 * again under the gate. The public Produce, Poll and Ping wrappers turn exceptions into reply DTOs
 * with status commands, and every path that drops the connection goes through DisposeLocked, which
 * clears all socket fields so the next call reconnects.
 */
using System.Net.Sockets;
using System.Text.Json;
using BellaLin.Framework.Net5;
using BellaLin.Framework.Net5.Interfaces;
using BellaLin.Framework.Net5.Logging;
using BellaLin.Framework.Net5.Threading;

namespace BellaLin.InterProcessCommunicationLibrary;

/// <summary>
/// A TCP client that holds ONE long-lived connection to <see cref="TcpQueueServer"/> and reuses it for every
/// payload, instead of opening a fresh connection per payload.
/// <para>
/// Concurrent operations must not interleave their bytes on the shared stream, so each one takes the client's
/// <see cref="ServerAccessGate"/> for the whole write-and-read exchange.
/// </para>
/// <para>
/// A reply that does not arrive within the read timeout drops the connection, so a late reply to an abandoned
/// request is never read as the answer to the next one.
/// </para>
/// </summary>
public class PersistentTcpQueueClient : IDisposable
{
    private static readonly ILoggingService DebugLogger = LoggingProvider.GetLogger("PersistentTcpQueueClient.DebugLogger");
    private static readonly ILoggingService ErrorLogger = LoggingProvider.GetLogger("PersistentTcpQueueClient.ErrorLogger");
    private static readonly ILoggingService CompositeErrorLogger = new CompositeLogger(DebugLogger, ErrorLogger);

    private readonly string _host;
    private readonly int _port;

    /// <summary>
    /// The one connection this client manages to <see cref="TcpQueueServer"/>. Guarded by <see cref="_streamGate"/>.
    /// </summary>
    private TcpClient? _client;
    /// <summary>
    /// The stream, reader and writer all wrap the same socket; ConnectAsync creates them together
    /// and DisposeLocked nulls them together.
    /// </summary>
    private NetworkStream? _stream;
    private StreamReader? _reader;
    private StreamWriter? _writer;

    /// <summary>
    /// Names this client in the log.
    /// </summary>
    private readonly string _owner;

    /// <summary>
    /// Bounds how long a caller waits for the stream gate before giving up.
    /// </summary>
    private const int StreamGateTimeOutMs = 10000;

    /// <summary>
    /// How long <see cref="Dispose"/> waits for the gate before closing anyway.
    /// </summary>
    private const int DisposeGateTimeOutMs = 1000;

    private readonly ServerAccessGate _streamGate = new ServerAccessGate(StreamGateTimeOutMs);

    /// <summary>
    /// Only stores the endpoint and owner; no socket is opened until ConnectAsync runs, either
    /// called directly or triggered by the first SendAsync.
    /// </summary>
    protected PersistentTcpQueueClient(string host, int port, string owner)
    {
        DebugLogger.Debug($"Creating {nameof(PersistentTcpQueueClient)} for {host}:{port} ({owner})");

        _host = host;
        _port = port;
        _owner = owner;
    }

    /// <summary>
    /// Wraps SendAsync and maps exceptions to replies: cancellation becomes Cancelled, IOException
    /// becomes ServerError carrying the full exception text, anything else becomes ExternalError.
    /// </summary>
    public virtual async Task<InterprocessDTO> ProduceAsync(string payload, int connectTimeoutMs = 100, int? readTimeoutMs = null, CancellationToken cancellationToken = default)
    {
        try
        {
            var dto = new InterprocessDTO { Command = InterProcessCommands.Produce, Payload = payload };

            // A null readTimeoutMs makes SendLockedAsync fall back to HangGuardMs, so the exchange
            // is bounded at 5000 ms.
            var response = await SendAsync(dto, readTimeoutMs, cancellationToken);
            return response;
        }
        catch (OperationCanceledException)
        {
            CompositeErrorLogger.Error($"Operation cancelled while sending payload '{payload}' to {_host}:{_port}.");
            return new InterprocessDTO { Command = InterProcessCommands.Cancelled };
        }
        catch (IOException ex)
        {
            CompositeErrorLogger.Error($"IO error while sending payload '{payload}' to {_host}:{_port}: {ex}");
            return new InterprocessDTO { Command = InterProcessCommands.ServerError, Payload = ex.ToString() };
        }
        catch (Exception ex)
        {
            CompositeErrorLogger.Error($"Unexpected error while sending payload '{payload}' to {_host}:{_port}: {ex}");
            Console.WriteLine($"Unexpected error during pipe polling: {ex}");
            return new InterprocessDTO { Command = InterProcessCommands.ExternalError, Payload = ex.ToString() };
        }
    }

    /// <summary>
    /// pollLast selects PeekLast instead of Poll; unlike ProduceAsync, an IOException here maps to
    /// NotConnected and carries only the exception message.
    /// </summary>
    public virtual async Task<InterprocessDTO> PollAsync(int connectTimeoutMs = 100, int? readTimeoutMs = null, bool pollLast = false, CancellationToken cancellationToken = default)
    {
        try
        {
            var dto = new InterprocessDTO { Command = pollLast ? InterProcessCommands.PeekLast : InterProcessCommands.Poll };

            var response = await SendAsync(dto, readTimeoutMs, cancellationToken);
            return response;
        }
        catch (OperationCanceledException)
        {
            CompositeErrorLogger.Error($"Operation cancelled while polling {_host}:{_port}.");
            return new InterprocessDTO { Command = InterProcessCommands.Cancelled };
        }
        catch (IOException ex)
        {
            CompositeErrorLogger.Error($"IO error while polling {_host}:{_port}: {ex}");
            return new InterprocessDTO { Command = InterProcessCommands.NotConnected, Payload = ex.Message };
        }
        catch (Exception ex)
        {
            CompositeErrorLogger.Error($"Unexpected error while polling {_host}:{_port}: {ex}");
            Console.WriteLine($"Unexpected error during pipe polling: {ex}");
            return new InterprocessDTO { Command = InterProcessCommands.ExternalError, Payload = ex.ToString() };
        }
    }

    /// <summary>
    /// Returns true without reconnecting when the current socket still looks usable; otherwise it
    /// tears down whatever is left and builds a new client, stream, reader and writer.
    /// </summary>
    public async Task<bool> ConnectAsync(CancellationToken cancellationToken = default)
    {
        if (!await _streamGate.GetServerAccessAsync(StreamGateTimeOutMs, nameof(ConnectAsync)))
        {
            CompositeErrorLogger.Warn($"Could not get the stream to connect to {_host}:{_port} ({_owner}); " +
                $"it is held by '{_streamGate.CurrentHolder}'.");
            return false;
        }

        try
        {
            // TcpClient.Connected reflects the socket state as of its last operation, so a peer
            // that has gone away can still pass this check; SendLockedAsync notices that later as
            // EOF.
            if (_client?.Connected == true && _stream?.CanWrite == true && _writer != null)
            {
                Console.WriteLine($"Already connected to {_host}:{_port}.");
                CompositeErrorLogger.Warn($"Already connected to {_host}:{_port}.");
                return true;
            }

            // Dispose of any previous connection before connecting again.
            DisposeLocked();

            Console.WriteLine($"Connecting to {_host}:{_port}...");
            DebugLogger.Debug($"Connecting to {_host}:{_port}...");

            _client = new TcpClient();
            await _client.ConnectAsync(_host, _port, cancellationToken);
            _stream = _client.GetStream();
            _reader = new StreamReader(_stream);
            // AutoFlush pushes each WriteLineAsync onto the socket at once; without it the request
            // could sit in the writer's buffer while ReadLineAsync waits for a reply until the
            // timeout.
            _writer = new StreamWriter(_stream) { AutoFlush = true };

            // Set only after every object exists, so SendAsync never sees the flag true while the
            // writer or reader is still null from this method.
            _isConnected = true;

            Console.WriteLine($"Connected to {_host}:{_port}.");
            DebugLogger.Debug($"Connected to {_host}:{_port}.");
            return true;
        }
        catch (Exception ex)
        {
            Console.WriteLine($"Error connecting to {_host}:{_port}: {ex}");
            CompositeErrorLogger.Error($"Error connecting to {_host}:{_port}: {ex}");
            // A refused or cancelled connect leaves a half-built _client behind; this nulls it and
            // keeps _isConnected false so the next call starts over.
            DisposeLocked();
            return false;
        }
        finally
        {
            // Runs on every path after the gate was taken, including the early return for an
            // already-live connection.
            _streamGate.ReleaseServerAccess();
        }
    }

    /// <summary>
    /// Returns NotConnected if the lazy connect fails and Rejected if the gate is not free within
    /// 10000 ms; exceptions other than the timeout case in SendLockedAsync, such as IOException or
    /// JsonException, propagate to the caller.
    /// </summary>
    public async Task<InterprocessDTO> SendAsync(InterprocessDTO dto, int? readTimeoutMs = null, CancellationToken cancellationToken = default)
    {
        DebugLogger.Debug($"Sending {dto} to {_host}:{_port} ({_owner})");

        // Short-circuits, so ConnectAsync runs only when the flag says there is no connection.
        if (!_isConnected && !await ConnectAsync(cancellationToken))
        {
            ErrorLogger.Warn($"Not connected to {_host}:{_port} ({_owner}). Aborting...");
            return new InterprocessDTO { Command = InterProcessCommands.NotConnected };
        }

        // The gate was released at the end of ConnectAsync, so another caller may have used or
        // dropped the connection before this second acquisition.
        if (!await _streamGate.GetServerAccessAsync(StreamGateTimeOutMs, nameof(SendAsync)))
        {
            CompositeErrorLogger.Warn($"Gave up waiting for the stream to {_host}:{_port} ({_owner}); " +
                $"it is held by '{_streamGate.CurrentHolder}'. Dropping {dto.Command}.");
            return new InterprocessDTO { Command = InterProcessCommands.Rejected, Payload = $"The connection was busy with {_streamGate.CurrentHolder}." };
        }

        try
        {
            return await SendLockedAsync(dto, readTimeoutMs, cancellationToken);
        }
        finally
        {
            _streamGate.ReleaseServerAccess();
        }
    }

    /// <summary>
    /// Performs one write-and-read exchange. Assumes the caller holds <see cref="_streamGate"/>: reading or swapping
    /// <see cref="_stream"/>/<see cref="_reader"/>/<see cref="_writer"/> concurrently, or letting <see cref="Dispose"/>
    /// dispose them mid-read, would have two callers share one stream and read each other's responses.
    /// </summary>
    private async Task<InterprocessDTO> SendLockedAsync(InterprocessDTO dto, int? readTimeoutMs, CancellationToken cancellationToken)
    {
        // Re-checks under the gate because a concurrent timeout, EOF or Dispose may have run
        // DisposeLocked after SendAsync decided the connection was up.
        if (!_isConnected || _writer == null || _reader == null)
        {
            ErrorLogger.Warn($"The connection to {_host}:{_port} ({_owner}) went away while waiting for the stream.");
            return new InterprocessDTO { Command = InterProcessCommands.NotConnected };
        }

        int timeout = readTimeoutMs ?? HangGuardMs;
        // The linked source fires on either the caller's token or the timeout, and one deadline
        // covers both the write and the read; for example, with no readTimeoutMs the two together
        // get 5000 ms.
        using var timeOutSource = CancellationTokenSource.CreateLinkedTokenSource(cancellationToken);
        timeOutSource.CancelAfter(timeout);

        try
        {
            // Default serializer output is not indented and escapes newlines inside Payload as \n,
            // so each DTO stays on exactly one line and line framing holds.
            var jsonLine = JsonSerializer.Serialize(dto);
            await _writer.WriteLineAsync(jsonLine.AsMemory(), timeOutSource.Token);

            // The protocol pairs one request line with one reply line, which is why the gate must
            // cover both the write and this read.
            var responseLine = await _reader.ReadLineAsync(timeOutSource.Token);

            if (responseLine == null)
            {
                // EOF: the server closed the connection, so drop it.
                CompositeErrorLogger.Warn($"The connection to {_host}:{_port} ({_owner}) was closed by the server; " +
                    $"dropping it so the next call reconnects.");
                DisposeLocked();
                return new InterprocessDTO { Command = InterProcessCommands.NotConnected, Payload = "The server closed the connection." };
            }

            // A reply of the JSON literal null deserializes to null and becomes NoData below;
            // malformed JSON throws JsonException, which leaves this method uncaught.
            var responseJson = JsonSerializer.Deserialize<InterprocessDTO>(responseLine);
            DebugLogger.Debug($"Received response: {responseJson} from {_host}:{_port} ({_owner})");

            return responseJson ?? new InterprocessDTO { Command = InterProcessCommands.NoData };
        }
        catch (OperationCanceledException)
        {
            CompositeErrorLogger.Warn($"No reply from {_host}:{_port} ({_owner}) within {timeout}ms; " +
                $"dropping the connection so the next call reconnects.");
            // The connection is dropped on both timeout and caller cancellation, since a late
            // reply would otherwise be read as the answer to the next request.
            DisposeLocked();
            // Caller cancellation is rethrown so the public wrappers report Cancelled; a plain
            // timeout is reported as NotConnected instead.
            if (cancellationToken.IsCancellationRequested)
                throw;
            return new InterprocessDTO { Command = InterProcessCommands.NotConnected, Payload = $"No reply within {timeout}ms." };
        }
    }

    /// <summary>
    /// Uses the default 5000 ms read bound, and turns any exception, cancellation included, into
    /// ServerError with the message only.
    /// </summary>
    public async Task<InterprocessDTO> PingAsync(CancellationToken cancellationToken = default)
    {
        try
        {
            var dto = new InterprocessDTO { Command = InterProcessCommands.Ping };
            return await SendAsync(dto, null, cancellationToken);
        }
        catch (Exception ex)
        {
            CompositeErrorLogger.Error($"Error pinging {_host}:{_port}: {ex.Message}");
            return new InterprocessDTO { Command = InterProcessCommands.ServerError, Payload = ex.Message };
        }
    }

    public void Dispose()
    {
        // The wait for the gate is bounded at DisposeGateTimeOutMs; the teardown runs even if the
        // gate was not obtained, and the gate is released only when it was actually acquired.
        var hasAccess = _streamGate.GetServerAccess(DisposeGateTimeOutMs, nameof(Dispose));
        try
        {
            DisposeLocked();
        }
        finally
        {
            if (hasAccess)
                _streamGate.ReleaseServerAccess();
        }
    }

    /// <summary>
    /// Disposes writer, reader, stream and client in that order and logs failures instead of
    /// throwing; the finally block nulls all four fields even when a disposal throws.
    /// </summary>
    private void DisposeLocked()
    {
        DebugLogger.Debug($"Disposing {nameof(PersistentTcpQueueClient)} for {_host}:{_port} ({_owner})");
        try
        {
            _writer?.Dispose();
            _reader?.Dispose();
            _stream?.Dispose();
            _client?.Dispose();
            _isConnected = false;
        }
        catch (Exception ex)
        {
            Console.WriteLine($"Error disposing TCP client: {ex}");
            CompositeErrorLogger.Error($"Error disposing TCP client: {ex}");
        }
        finally
        {
            _writer = null;
            _reader = null;
            _stream = null;
            _client = null;
        }
    }

    /// <summary>
    /// Set true only at the end of a successful ConnectAsync and cleared by DisposeLocked;
    /// SendAsync reads it before taking the gate.
    /// </summary>
    private bool _isConnected;

    /// <summary>
    /// How long to wait for a reply when the caller gives no read timeout.
    /// </summary>
    private const int HangGuardMs = 5000;

}
