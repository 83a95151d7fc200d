/*
 * Three server queries: downloading a system update, reading the battery level and reading the
 * endpoint. Each one first waits for exclusive server access through GetServerAccessAsync and
 * gives it back through ReleaseServerAccess in a finally block, so that every path that got access
 * also releases it. When access is not granted, the method returns at once with a time-out result
 * or a -1 battery level, and the finally block is never reached. The update download sends one
 * Check request and then polls Status requests, passing intermediate states to the caller through
 * the optional progress sink.
 */
using BellaLin.Bridgemate3.Client.Requests;
using BellaLin.Bridgemate3.Client.Responses;
using BellaLin.Bridgemate3.Infrastructure.Common;
using static BellaLin.Bridgemate3.Infrastructure.ValueTypes.ServerInfo;
using BM3Infrastructure.Enums;

namespace BellaLin.Bridgemate3.Client.Net;

public partial class Bridgemate3Communicator : BridgemateServerCommunicator
{
    /// <summary>
    /// Success shows up only as updated = true. The ResultCode is Cancelled both on success and on
    /// several failure paths, so callers must read the updated flag rather than the code.
    /// </summary>
    public async Task<(BridgemateServerType serverType, ResultCode resultCode, bool updated, string resultDetail, string updateInfo)> DownloadServerUpdateAsync
    (string? fileName,
        IProgress<(SystemUpdateResponse serverResponse, string progressInfo)>? progress = null,
        CancellationToken cancellationToken = new CancellationToken())
    {
        DebugLogger.Debug($"{nameof(Bridgemate3Communicator)}.{nameof(DownloadServerUpdateAsync)}({nameof(fileName)}: {fileName})");
        // Access is requested outside the try block, so a denied request returns the time-out
        // result without calling ReleaseServerAccess for access it never held.
        if (!await GetServerAccessAsync())
        {
            var (timeOutServerType, timeOutResultCode, timeOutResultDetail) = TimeOutResponse(ServerType, nameof(DownloadServerUpdateAsync));
            return (timeOutServerType, timeOutResultCode, false, timeOutResultDetail, string.Empty);
        }

        try
        {
            // A default Progress instance lets every Report call below run without null checks.
            // When the caller supplied no sink, the reports go nowhere.
            progress ??= new Progress<(SystemUpdateResponse serverResponse, string progressInfo)>();

            // The same Startup method is sent with the initial Check request and with every later
            // Status poll.
            var actionMethod = SystemUpdateRequest.SystemUpdateMethod.Startup;

            var response = await _bm3ServerClient.SystemUpdateAsync(SystemUpdateRequest.SystemUpdateAction.Check,
                actionMethod, "");

            DebugLogger.Debug($"Result of Update.Inquiry:'{response.UpdateResult}':'{response.ResultDetail}'");
            // Any answer to Check other than UpdateStarted ends the call. That answer is reported,
            // the method waits one second, and the server's ResultDetail is turned into an
            // external-error result.
            if (response.UpdateResult != SystemUpdateResponse.SystemUpdateResult.UpdateStarted)
            {
                progress.Report((response, response.ResultDetail));
                DebugLogger.Warn("Returning after Update.Inquiry due to unexpected server response");
                await Task.Delay(1000);
                var (updateServerType, updateResultCode, updateResultDetail) = 
                    ExternalErrorResponse(ServerType, new Exception( response.ResultDetail ), nameof(DownloadServerUpdateAsync));
                return (updateServerType, updateResultCode, false, updateResultDetail, string.Empty);
            }

            var updateFound = false;
            DebugLogger.Debug("Start of scanning for update result...");
            var fileVersion = string.Empty;
            const int timeOutSeconds = 50;
            // timeOutSeconds / 2 gives 25 polls, each preceded by a 2000 ms delay, so polling
            // lasts about 50 seconds plus request time.
            for (var i = 1; i <= (timeOutSeconds/2); i++)
            {
                await Task.Delay(2000);
                // The token is checked only after each delay and is not passed to the delay or to
                // the requests, so a cancel can take up to about two seconds to take effect.
                if (cancellationToken.IsCancellationRequested)
                {
                    DebugLogger.Debug("Cancellation of update requested during scan for updateds. Stopped.");
                    return (ServerType, ResultCode.Cancelled, false, "Update was cancelled.", string.Empty);
                }
                // response is reassigned on each poll, so the time-out report further down carries
                // the last status the server sent.
                response = await _bm3ServerClient.SystemUpdateAsync(SystemUpdateRequest.SystemUpdateAction.Status,
                    actionMethod, "");

                DebugLogger.Debug($"Result of attempt {i} for Update.Inquiry:'{response.UpdateResult}':'{response.ResultDetail}'");
                // The raw transfer codes Started, Error and Failed are compared as ints; only Started
                // keeps polling, with progress reported.
                if ((int)response.UpdateResult == (int)SystemUpdateFileTransferResultCode.Started)
                {
                    // Builds text such as "'name' (type)" for the download progress line. The
                    // finished-download branch builds "'name': type" instead.
                    fileVersion = $"'{response.FileName}' ({response.SystemUpdateType})";
                    progress.Report((response, $"{fileVersion}{Environment.NewLine}Downloading {response.Progress}%"));
                }
                else if ((int)response.UpdateResult == (int)SystemUpdateFileTransferResultCode.Error)
                {
                    DebugLogger.Error($"Error when checking for update: '{response.ResultDetail}'");
                    return (ServerType, ResultCode.Error, false, response.ResultDetail, string.Empty);
                }
                else if ((int)response.UpdateResult == (int)SystemUpdateFileTransferResultCode.Failed)
                {
                    DebugLogger.Error($"Error when checking for update: '{response.ResultDetail}'");
                    return (ServerType, ResultCode.Error, false, response.ResultDetail, string.Empty);
                }
                else if(response.UpdateResult == SystemUpdateResponse.SystemUpdateResult.NoUpdateAvailable)
                {
                    DebugLogger.Warn("No update: returning.");
                    return (ServerType, ResultCode.Cancelled, false ,"No update", string.Empty);
                }
                else if(response.UpdateResult == SystemUpdateResponse.SystemUpdateResult.NewUpdateAvailable)
                {
                    // This text becomes both the result detail and the updateInfo value of the
                    // successful return.
                    fileVersion = $"'{response.FileName}': {response.SystemUpdateType}";
                    progress.Report((response, "Update downloaded:" + Environment.NewLine + fileVersion));
                    // This flag marks success here, and it is what lets the call
                    // skip the time-out result below.
                    updateFound = true;
                    await Task.Delay(2000);
                    break;
                }
                else
                {
                    //No progress made. Continue.
                }
            }

            // Reached only after all 25 polls passed without a decisive status. A poll that
            // matched no branch counts toward the limit and reports no progress.
            if (!updateFound)
            {
                DebugLogger.Warn("Update timed out, returning...");
                progress.Report((response, "Time-out"));
                return (ServerType, ResultCode.Cancelled, false, "Time-out", string.Empty);
            }

            return (ServerType, ResultCode.Cancelled, true, "Update found:" + Environment.NewLine + fileVersion, fileVersion);
        }
        catch (Exception error)
        {
            CompositeErrorLogger.Error(error);
            var (serverType, resultCode, resultDetail) = ExternalErrorResponse(ServerType, error, nameof(DownloadServerUpdateAsync));
            return (serverType, resultCode, false, resultDetail, string.Empty);
        }
        finally
        {
            ReleaseServerAccess();
        }
    }

    /// <summary>
    /// Returns -1 as the battery level for every failure: access denied, a failed request, a wrong
    /// value count, a value that does not parse, or an exception.
    /// </summary>
    public async Task<(BridgemateServerType, int)> GetBatteryLevelAsync()
    {
        DebugLogger.Debug("Bridgemate3Communicator.GetBatteryLevelAsync()");
        if (!await GetServerAccessAsync())
        {
            return (ServerType, -1);
        }

        try
        {
            var (variableResult, returnInfo, variableValues) =
                await _bm3ServerClient.GetVariablesAsync(["BatteryLevel"]);
            // Exactly one value is required because only BatteryLevel was requested. This check
            // also makes the Single calls below safe.
            if (!variableResult || variableValues.Count != 1)
            {
                CompositeErrorLogger.Warn($"Could not get battery level for server {ServerType}.");
                return (ServerType, -1);
            }

            // The text must parse as a plain int, so "85" gives 85 while "85%" gives -1. No range
            // check is applied to the parsed number.
            if (!int.TryParse(variableValues.Single(), out var batteryLevel))
            {
                CompositeErrorLogger.Warn($"The supposed value for the battery level '{variableValues.Single()}' could not be parsed.");
                return (ServerType, -1);
            }

            return (ServerType, batteryLevel);
        }
        catch (Exception error)
        {
            CompositeErrorLogger.Error(error);
            return (ServerType, -1);
        }
        finally
        {
            ReleaseServerAccess();
        }
    }

    /// <summary>
    /// Returns Endpoint.Unknown when access is denied or the request throws. Otherwise it returns
    /// the endpoint exactly as the client reported it.
    /// </summary>
    public async Task<(BridgemateServerType, ResultCode, Endpoint)> GetEndpoint()
    {
        if (!await GetServerAccessAsync())
        {
            var (serverType, resultCode, resultDetail) = TimeOutResponse(ServerType, nameof(GetEndpoint));
            return (serverType, resultCode, Endpoint.Unknown);
        }

        try
        {
            var (comResult, endpoint) = await _bm3ServerClient.GetEndpoint();
            // Only the code from the conversion is kept. Its detail is dropped, and the endpoint
            // is returned next to that code whatever it is.
            var (resultCode, _) = ConvertCommunicationResult((comResult, ""));
            return (ServerType, resultCode, endpoint);
        }
        catch (Exception error)
        {
            var (serverType, resultCode, resultDetail) = ExternalErrorResponse(ServerType, error, nameof(GetEndpoint));
            return (serverType, resultCode, Endpoint.Unknown);
        }
        finally
        {
            ReleaseServerAccess();
        }
    }
}
