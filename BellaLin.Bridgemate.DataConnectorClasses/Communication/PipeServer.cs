using System.IO.Pipes;
using System.Text.Json;

namespace BellaLin.Bridgemate.DataConnectorClasses.Communication;

/// <summary>
/// A named-pipe server: each line a client writes is a JSON request, each line written back its response.
/// A connection ends when the client closes it or the handler stops reading; then the next client is served,
/// until the token given to RunAsync is cancelled.
/// </summary>
public class PipeServer<TRequest>
{
    private readonly string pipeName;
    private readonly Func<TRequest, Task<(string Response, bool KeepReading)>> handle;
    private readonly Action<string> notify;

    public PipeServer(string pipeName, Func<TRequest, Task<(string Response, bool KeepReading)>> handle, Action<string> notify)
    {
        this.pipeName = pipeName;
        this.handle = handle;
        this.notify = notify;
    }

    public async Task RunAsync(CancellationToken stoppingToken = default)
    {
        while (!stoppingToken.IsCancellationRequested)
        {
            try
            {
                await using NamedPipeServerStream pipe = new(pipeName, PipeDirection.InOut, 1, PipeTransmissionMode.Byte, PipeOptions.Asynchronous);
                await pipe.WaitForConnectionAsync(stoppingToken);
                using StreamReader reader = new(pipe);
                await using StreamWriter writer = new(pipe) { AutoFlush = true };
                bool keepReading = true;
                while (keepReading && await reader.ReadLineAsync(stoppingToken) is { } line)
                {
                    TRequest? request = string.IsNullOrWhiteSpace(line) ? default : JsonSerializer.Deserialize<TRequest>(line);
                    (string response, keepReading) = await handle(request!);
                    await writer.WriteLineAsync(response);
                }
            }
            catch (Exception ex) when (ex is IOException or JsonException)
            {
                notify($"Pipe {pipeName}: {ex.Message}");
            }
        }
    }
}
