/*
 * Adds three server operations to the communicator, and all of them follow the same pattern. Each
 * one first asks GetServerAccessAsync for access and returns a TimeOutResponse tuple if it is
 * refused. Otherwise it does its work through _bm3ServerClient inside a try block, turns
 * exceptions into ExternalErrorResponse, and calls ReleaseServerAccess in finally.
 * CheckForServerUpdateAsync sends an Inquiry and then polls GetResult up to 25 times, reporting
 * each step to the progress sink. ConnectToServiceAsync connects and, only on success, sets the
 * date/time and the SystemDebug variable while access is still held. DeleteAllPlayersAsync calls
 * DeletePlayersLockedAsync with an empty string.
 */
using BM3Infrastructure.Enums;
using BellaLin.Bridgemate3.Client.Requests;
using BellaLin.Bridgemate3.Client.Responses;
using BellaLin.Bridgemate3.Infrastructure.Common;
using BellaLin.Bridgemate3.Infrastructure.ValueTypes;
using static BellaLin.Bridgemate3.Infrastructure.ValueTypes.ServerInfo;
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Threading;
using System.Threading.Tasks;

namespace BellaLin.Bridgemate3.Client.Net
{
    public partial class Bridgemate3Communicator
    {
        /// <summary>
        /// Checks for software updates on the server.
        /// </summary>
        public async Task<(BridgemateServerType bridgemateServerType,
            ResultCode resultCode,
            bool isUpdateAvailable,
            string userString,
            string fileName,
            List<(string id, string shortMessage, string text)> messages)
            > CheckForServerUpdateAsync(
            CancellationToken cancellationToken,
#pragma warning disable IDE0060 // Remove unused parameter
            string fileName,
#pragma warning restore IDE0060 // Remove unused parameter
            bool enableMTP,
            IProgress<(SystemUpdateResponse, string)>? progress)
        {
            // The fileName parameter is only logged here; the file name this method returns comes
            // from the server response instead.
            DebugLogger.Debug($"{nameof(Bridgemate3Communicator)}.{nameof(CheckForServerUpdateAsync)}" +
                $"({nameof(fileName)}: {fileName}; {nameof(enableMTP)}: {enableMTP}");

            // This check sits outside the try block, so a refused request returns without reaching
            // the finally that calls ReleaseServerAccess.
            if (!await GetServerAccessAsync(null, nameof(CheckForServerUpdateAsync)))
            {
                // TimeOutResponse supplies the server type, the code and a detail text, and the
                // detail text becomes userString.
                var (bridgemateServerType, timeOutResultCode, resultDetail) = TimeOutResponse
                    (ServerType, nameof(CheckForServerUpdateAsync));

                return (
                    bridgemateServerType: bridgemateServerType,
                    resultCode: timeOutResultCode,
                    isUpdateAvailable: false,
                    userString: resultDetail,
                    fileName: string.Empty,
                    messages: new());

            }
            // From here on, access is held, and the finally releases it on every exit, including
            // the early returns inside the polling loop.
            try
            {
                // A Progress instance with no handler stands in for a null sink, so the Report
                // calls below need no null checks.
                if (progress == null)
                { progress = new Progress<(SystemUpdateResponse, string)>(); }

                // enableMTP picks the BM3Sync update method, otherwise Foreground; the same method is
                // sent with the Inquiry and with every GetResult poll.
                SystemUpdateRequest.SystemUpdateMethod systemUpdateMethod =
                    enableMTP
                        ? SystemUpdateRequest.SystemUpdateMethod.BM3Sync
                        : SystemUpdateRequest.SystemUpdateMethod.Foreground;

                // The Inquiry only starts the check; the result is fetched later by GetResult
                // polls.
                var response = await _bm3ServerClient.SystemUpdateAsync(
                    SystemUpdateRequest.SystemUpdateAction.Inquiry,
                    systemUpdateMethod, "");

                DebugLogger.Debug($"Result of Update.Inquiry:'{response.UpdateResult}':'{response.ResultDetail}'");

                // Any Inquiry result other than Started is reported and then turned into an
                // external error built from the server's ResultDetail.
                if (response.UpdateResult != SystemUpdateResponse.SystemUpdateResult.Started)
                {
                    progress.Report((response, response.ResultDetail));
                    DebugLogger.Warn($"Returning after Update.Inquiry due to unexpected server response");

                    // This waits one second after the report, while access is still held, before
                    // building the error result.
                    await Task.Delay(1000);
                    var (bridgemateServerType, responseCode, resultDetail) = ExternalErrorResponse
                        (ServerType, new Exception(response.ResultDetail), nameof(CheckForServerUpdateAsync));

                    return (
                        bridgemateServerType: bridgemateServerType,
                        resultCode: responseCode,
                        isUpdateAvailable: false,
                        userString: resultDetail,
                        fileName: string.Empty,
                        messages: new());
                }

                bool updateWasFound = false;
                DebugLogger.Debug($"Start of scanning for update result...");

                string updateFoundMessage = string.Empty;
                // There are 25 attempts with a 2-second delay before each, so the time-out comes
                // after at least 50 seconds plus the request times.
                for (int i = 1; i <= 25; i++)
                {
                    await Task.Delay(2000);
                    // Cancellation is checked only after each delay, because the token is not
                    // passed to Task.Delay or to the server call. It ends with NoAction rather
                    // than an error.
                    if (cancellationToken.IsCancellationRequested)
                    {
                        DebugLogger.Debug($"Cancellation of update requested during scan for updateds. Stopped.");

                        return (
                        bridgemateServerType: ServerType,
                        resultCode: ResultCode.NoAction,
                        isUpdateAvailable: false,
                        userString: $"Update was cancelled.",
                        fileName: string.Empty,
                        messages: new());
                    }

                    // Each poll overwrites response, so after the loop it holds the last reply,
                    // which both the time-out report and the final return use.
                    response = await _bm3ServerClient.SystemUpdateAsync(
                        SystemUpdateRequest.SystemUpdateAction.GetResult,
                        systemUpdateMethod, "");

                    DebugLogger.Debug($"Result of attempt {i} for Update.Inquiry:" +
                        $"'{response.UpdateResult}':'{response.ResultDetail}'");

                    // Busy keeps polling. The else-if chain has no final else, so any result not
                    // listed here also moves on to the next attempt without a report.
                    if (response.UpdateResult == SystemUpdateResponse.SystemUpdateResult.Busy)
                    {
                        progress.Report((response, $"Busy..."));
                    }
                    else if (response.UpdateResult == SystemUpdateResponse.SystemUpdateResult.GeneralError)
                    {
                        // GeneralError and ServiceError are handled the same way, and both return
                        // ResultCode.GeneralError with the server's detail text.
                        DebugLogger.Error($"Error when checking for update: '{response.ResultDetail}'");

                        return (
                        bridgemateServerType: ServerType,
                        resultCode: ResultCode.GeneralError,
                        isUpdateAvailable: false,
                        userString: response.ResultDetail,
                        fileName: string.Empty,
                        messages: new());
                    }
                    else if (response.UpdateResult == SystemUpdateResponse.SystemUpdateResult.ServiceError)
                    {
                        DebugLogger.Error($"Error when checking for update: '{response.ResultDetail}'");

                        return (
                        bridgemateServerType: ServerType,
                        resultCode: ResultCode.GeneralError,
                        isUpdateAvailable: false,
                        userString: response.ResultDetail,
                        fileName: string.Empty,
                        messages: new());
                    }
                    else if (response.UpdateResult == SystemUpdateResponse.SystemUpdateResult.NoUpdate)
                    {
                        // Finding no update is reported as NoAction, not as an error.
                        DebugLogger.Warn($"No update: returning.");

                        return (
                        bridgemateServerType: ServerType,
                        resultCode: ResultCode.NoAction,
                        isUpdateAvailable: false,
                        userString: $"No update",
                        fileName: string.Empty,
                        messages: new());
                    }
                    else if (response.UpdateResult == SystemUpdateResponse.SystemUpdateResult.Updated)
                    {
                        // Holds the file name and update type, for example "'x.bin': Full", reused
                        // below in the user string.
                        updateFoundMessage = $"'{response.FileName}': {response.SystemUpdateType}";

                        progress.Report((response,
                            $"Update found:{Environment.NewLine}" +
                            $"{updateFoundMessage}"));

                        updateWasFound = true;
                        // After an update is found, this waits another 2 seconds before leaving
                        // the loop.
                        await Task.Delay(2000);
                        break;
                    }
                }
                // This is reached only when all 25 attempts ended without an Updated result.
                if (!updateWasFound)
                {
                    DebugLogger.Warn($"Update timed out, returning...");
                    progress.Report((response, "Time-out"));

                    return (
                        bridgemateServerType: ServerType,
                        resultCode: ResultCode.NoAction,
                        isUpdateAvailable: false,
                        userString: $"Time-out",
                        fileName: string.Empty,
                        messages: new());
                }

                // A found update still returns ResultCode.NoAction, so callers must check
                // isUpdateAvailable rather than the code. The file name and messages come from the
                // Updated response.
                return (
                bridgemateServerType: ServerType,
                resultCode: ResultCode.NoAction,
                isUpdateAvailable: true,
                userString: $"Update found:{Environment.NewLine}{updateFoundMessage}",
                fileName: response.FileName,
                messages: response.Messages);
            }
            catch (Exception e)
            {
                // The exception is logged and then converted, so the caller gets a tuple and never
                // a thrown exception.
                CompositeErrorLogger.Error(e);
                var (bridgemateServerType, resultCode, resultDetail) = ExternalErrorResponse
                    (ServerType, e, nameof(CheckForServerUpdateAsync));

                return (
                    bridgemateServerType: bridgemateServerType,
                    resultCode: resultCode,
                    isUpdateAvailable: false,
                    userString: resultDetail,
                    fileName: string.Empty,
                    messages: new());
            }
            finally
            {
                // This runs after every return inside the try block, including cancellation,
                // time-out and errors.
                ReleaseServerAccess();
            }
        }

        /// <summary>
        /// Connects to the service on the server.
        /// </summary>
        public async Task<(BridgemateServerType,
            ResultCode,
            string)> ConnectToServiceAsync()
        {
            // This flag is passed to ConvertCommunicationResult when the raw connect result is
            // converted.
            const bool becomeClientType = true;

            DebugLogger.Debug($"{nameof(Bridgemate3Communicator)}.{nameof(ConnectToServiceAsync)}()");

            if (!await GetServerAccessAsync(null, nameof(ConnectToServiceAsync)))
                return TimeOutResponse(ServerType, nameof(ConnectToServiceAsync));

            try
            {
                var bridgemateServerType = ServerType;
                // ConfigureAwait(false) lets the rest of the method run on a thread-pool thread
                // instead of the caller's context.
                var resultDetail = await _bm3ServerClient.ConnectToServiceAsync()
                    .ConfigureAwait(false);

                var result = ConvertCommunicationResult(bridgemateServerType, resultDetail, becomeClientType);
                if (result.resultCode == ResultCode.Success)
                {
                    // On success, the result is replaced by SetDateTimeLocked's result, so a
                    // failure to set the date/time turns a successful connect into that failure.
                    // The SetVariable result is discarded. Both calls run before the finally
                    // releases access.
                    result = await SetDateTimeLocked();
                    await SetVariable("SystemDebug", ServerVariableValue.SystemDebug_True);
                }
                return result;
            }
            catch (Exception e)
            {
                // Exceptions from the connect, SetDateTimeLocked or SetVariable all become an
                // external error here. Unlike the other two methods, this catch does not call
                // CompositeErrorLogger.
                return ExternalErrorResponse(ServerType, e, nameof(ConnectToServiceAsync));
            }
            finally
            {
                ReleaseServerAccess();
            }
        }

        /// <summary>
        /// Deletes all players.
        /// </summary>
        public async Task<(BridgemateServerType,
            ResultCode,
            string)> DeleteAllPlayersAsync()
        {
            if (!await GetServerAccessAsync(null, nameof(DeleteAllPlayersAsync)))
                return TimeOutResponse(ServerType, nameof(DeleteAllPlayersAsync));

            try
            {
                // The helper returns a code and a message instead of throwing for an ordinary
                // failure.
                var (resultCode, errorMessage) = await DeletePlayersLockedAsync("").ConfigureAwait(false);
                // Any code other than Success is reported as GeneralError, carrying the helper's
                // message.
                return resultCode == ResultCode.Success
                    ? SuccessResponse(ServerType, nameof(DeleteAllPlayersAsync))
                    : InternalErrorResponse(ServerType, errorMessage, ResultCode.GeneralError, nameof(DeleteAllPlayersAsync));
            }
            catch (Exception e)
            {
                CompositeErrorLogger.Error(e);
                return ExternalErrorResponse(ServerType, e, nameof(DeleteAllPlayersAsync));
            }
            finally
            {
                ReleaseServerAccess();
            }
        }
    }
}
