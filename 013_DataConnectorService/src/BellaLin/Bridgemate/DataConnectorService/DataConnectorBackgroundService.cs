/*
 * Runs the named-pipe side of the service as a hosted background task. It sends the communicator's
 * notifications to the host logger, the named logger and the console. It then starts the pipe
 * servers tied to the host's stopping token and waits on the communicator's tasks until shutdown.
 * Cancellation ends it quietly as a normal stop. Any other exception is logged and ends the whole
 * process with exit code 1.
 */
using BellaLin.Bridgemate.DataConnector.ScoringProgramClient;
using BellaLin.Bridgemate.DataConnectorClasses;
using Microsoft.Extensions.Hosting;
using System.Text.Json;
using Microsoft.Extensions.Logging;
using BellaLin.Framework.Net5.Interfaces;
using BellaLin.Framework.Net5.Logging;


namespace BellaLin.Bridgemate.DataConnectorService;

/// <summary>
/// Hosted service that keeps the named-pipe IPC endpoints open for as long as the program runs.
/// </summary>
public sealed class DataConnectorBackgroundService : BackgroundService
{
    private readonly ILogger<DataConnectorBackgroundService> logger;
    private readonly DataConnectorCommunicator communicator;
    private const string ServerName = "BellaLin.Bridgemate.DataConnectorService";
    private static readonly ILoggingService NLogger = LoggingProvider.GetLogger("BellaLin.Bridgemate.DataConnector");

    public DataConnectorBackgroundService(
        ILogger<DataConnectorBackgroundService> logger,
        DataConnectorCommunicator communicator)
    {
        this.logger = logger;
        this.communicator = communicator;
    }


    protected override async Task ExecuteAsync(CancellationToken stoppingToken)
    {
        #region Program start

        try
        {
            NLogger.Debug($"ExecuteAsync");

            // Subscribed before the pipe servers are created, so notifications raised while they
            // start also reach the logs and console.
            communicator.Notify += (sender, message) =>
            {
                logger.LogWarning(message);
                NLogger.Warn(message);
                Console.WriteLine(message);
            };
            NLogger.Debug($"Creating pipe servers: {ServerName}");
            // The stopping token is passed on so the pipe servers can observe the same shutdown
            // request as this loop.
            communicator.CreatePipeServers(serverName: ServerName, stoppingToken: stoppingToken);


            NLogger.Info($"Pipes started");

            while (!stoppingToken.IsCancellationRequested)
            {
                // WaitAsync lets a shutdown request interrupt the wait while pipe tasks are still
                // running. It throws OperationCanceledException, which the first catch treats as a
                // normal stop.
                await Task.WhenAll(communicator.Tasks).WaitAsync(stoppingToken);
                logger.LogWarning($"Server tasks completed, looping.");
                await Task.Delay(5000, stoppingToken);
            }
        }
        catch (OperationCanceledException)
        {
            // graceful stop (Ctrl+C / service shutdown) - not an error.
            logger.LogWarning("Service stopped.");
            NLogger.Warn("Service stopped.");
        }
        catch (Exception ex)
        {
            NLogger.Error(ex);
            Console.WriteLine(ex);
            logger.LogError(ex, "{Message}", ex.Message);
            Environment.Exit(1); // Error.
        }

        #endregion Program start

    }
}
