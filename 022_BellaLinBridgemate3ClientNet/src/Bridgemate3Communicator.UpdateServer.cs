/*
 * Runs two server operations of the communicator, each while holding exclusive server access that
 * is taken before a try block and released in its finally. UpdateServerAsync asks the Bridgemate 3
 * server to download a system update and polls it every two seconds for transfer progress,
 * reporting status text through an IProgress. It then waits out a fixed reboot period before
 * returning success. UploadExternalPlayerData wraps an optional delete of stored players and a
 * bulk upload of filtered players in a begin/end update pair, cancelling the update if anything
 * throws. UpdateTDCall always reports not implemented.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using BellaLin.Bridgemate3.Client.Requests;
using BellaLin.Bridgemate3.Client.Responses;
using BellaLin.Bridgemate3.Infrastructure.Common;
using BellaLin.Bridgemate3.Infrastructure.Interfaces;
using BellaLin.Bridgemate3.Infrastructure.Models;
using static BellaLin.Bridgemate3.Infrastructure.ValueTypes.ServerInfo;
using BM3Infrastructure.Enums;
using static BellaLin.Bridgemate3.Client.Requests.SystemUpdateRequest;

namespace BellaLin.Bridgemate3.Client.Net
{
    public partial class Bridgemate3Communicator : BridgemateServerCommunicator, IServerCommunication
    {
        /// <summary>
        /// Returns a timeout result when access can't be obtained, and Success with "No update"
        /// when the server has nothing to fetch. Cancelling during the download returns Success,
        /// while cancelling during the reboot wait returns Cancelled. enableMTP switches only the
        /// initial download request to ReliableUdp; the inquiry polls always use TCP.
        /// </summary>
        public async Task<(BridgemateServerType server, ResultCode code, string resultMessage)> UpdateServerAsync(
            CancellationToken cancellationToken,
            string fileName,
            bool enableMTP = false,
            IProgress<(SystemUpdateResponse response, string resultMessage)>? progress = null
        )
        {
            DebugLogger.Debug($"{nameof(Bridgemate3Communicator)}.{nameof(UpdateServerAsync)}({nameof(fileName)}: {fileName}; {nameof(enableMTP)}: {enableMTP})");
            // Access is acquired outside the try, so the finally only releases access that was
            // actually taken.
            if (!await GetServerAccessAsync(null, nameof(UpdateServerAsync)))
                return TimeOutResponse(ServerType, nameof(UpdateServerAsync));
            try
            {
                // A Progress with no handler is used when none is given, so the Report calls below
                // need no null checks.
                if (progress is null)
                    progress = new Progress<(SystemUpdateResponse response, string resultMessage)>();
                var method = enableMTP ? SystemUpdateMethod.ReliableUdp : SystemUpdateMethod.Tcp;
                var oldFileName = string.Empty;
                SystemUpdateResponse result;

                // loadingSeconds is a limit on inquiry polls, not seconds: 40 polls two seconds
                // apart is about 80 s. It is raised whenever download progress rises, and
                // lastSecond records the poll at which progress last rose.
                var percentageComplete = 0;
                const int maxSeconds = 40;
                var loadingSeconds = maxSeconds;
                var lastSecond = 0;
                DebugLogger.Debug(
                    $"Download started for file" +
                    $" {oldFileName}"
                );
                if (method == SystemUpdateMethod.Tcp)
                    result = await _bm3ServerClient.SystemUpdateAsync(SystemUpdateAction.Download, SystemUpdateMethod.Tcp);
                else
                {
                    result = await _bm3ServerClient.SystemUpdateAsync(SystemUpdateAction.Download, SystemUpdateMethod.ReliableUdp);
                }
                DebugLogger.Debug($"Result of Update.Download:'{result.UpdateResult}':'{result.ResultDetail}'");
                progress.Report((result, "Checking for update..."));

                var ok = false;
                // currentSecond counts inquiry polls, starting at 1.
                var currentSecond = 1;
                do
                {
                    // Cancellation is checked only after each two-second wait, so a cancel can
                    // take up to two seconds to be noticed.
                    await Task.Delay(2000);
                    if (cancellationToken.IsCancellationRequested)
                    {
                        DebugLogger.Debug("Cancellation of update requested during download of update. Stopped.");
                        return (ServerType, ResultCode.Success, "Update was cancelled.");
                    }

                    result =
                        await _bm3ServerClient.SystemUpdateAsync(SystemUpdateAction.Inquiry, SystemUpdateMethod.Tcp);
                    DebugLogger.Debug(
                        $"Result of attempt {currentSecond} for Update.Inquiry:'{result.UpdateResult}':'{result.ResultDetail}'");
                    // PartNotDone is tested before the cast below and ends the update as a
                    // successful "No update".
                    if (result.UpdateResult == SystemUpdateResponse.SystemUpdateResult.PartNotDone)
                    {
                        progress.Report((result, "No update"));
                        return((ServerType, ResultCode.Success, "No update"));
                    }

                    // The update result is reinterpreted by its integer value as a file-transfer
                    // code. Values that are not Started, Failed or Error reach the default branch,
                    // which accepts only PartDone.
                    switch ((SystemUpdateFileTransferResultCode)(int)result.UpdateResult)
                    {
                        case SystemUpdateFileTransferResultCode.Started: // Update in progress
                            {
                                // A Started result with zero progress is shown as still checking
                                // and does not extend the poll limit.
                                if (result.Progress > 0)
                                {
                                    oldFileName = $"'{result.FileName}' ({result.SystemUpdateType})";
                                    if (result.Progress > percentageComplete)
                                    {
                                        // This keeps loadingSeconds equal to 40 plus the poll of
                                        // the latest rise, so 40 more polls are always allowed
                                        // after progress moves. For example, a first rise at poll
                                        // 5 gives 40 + 5 = 45, and a second rise at poll 7 adds 2
                                        // to reach 47.
                                        loadingSeconds += currentSecond - lastSecond;
                                        lastSecond = currentSecond;
                                    }

                                    percentageComplete = result.Progress;

                                    progress.Report((result, $"{oldFileName}{Environment.NewLine}Downloading {result.Progress}%"));
                                }
                                else
                                {
                                    progress.Report((result, "Checking for update..."));
                                }
                                break;
                            }
                        case SystemUpdateFileTransferResultCode.Failed: // Too little space on BridgeMate3
                            DebugLogger.Error($"Error when checking for update: '{result.ResultDetail}'");
                            return(InternalErrorResponse(ServerType, "Too little storage on the Bridgemate 3 server.", ResultCode.Failed, nameof(UpdateServerAsync)));
                        case SystemUpdateFileTransferResultCode.Error:
                            progress.Report((result, $"Error: {result.ResultDetail}"));
                            return(InternalErrorResponse(ServerType, result.ResultDetail, ResultCode.Failed, nameof(UpdateServerAsync)));
                        default:
                            // PartDone sets ok, which ends polling after the switch.
                            if (result.UpdateResult == SystemUpdateResponse.SystemUpdateResult.PartDone) // 1: Download complete
                            {
                                progress.Report((result, "Download complete, server will process update and reboot."));
                                ok = true;
                            }

                            else
                            {
                                progress.Report((result, $"Unexpected response to inquiry: {result.ResultDetail}"));
                                return(InternalErrorResponse(ServerType, result.ResultDetail, ResultCode.Failed, nameof(UpdateServerAsync)));
                            }

                            break;
                    }

                    // Breaking here skips the counter increment and limit check in the while
                    // condition.
                    if (ok)
                        break;

                } while (++currentSecond <= loadingSeconds);

                // Running out of polls is not treated as an error: it is reported, and execution
                // falls through to the reboot wait.
                if (!ok)
                {
                    progress.Report((result, "Time-out, download may continue"));
                }
                else if (method == SystemUpdateMethod.Tcp)
                {
                    // After a completed TCP download, a Cancel action is sent over ReliableUdp.
                    // Any answer other than CancelOK returns a failure before the reboot wait.
                    result = await _bm3ServerClient.SystemUpdateAsync(SystemUpdateAction.Cancel, SystemUpdateMethod.ReliableUdp);
                    if (result.UpdateResult != SystemUpdateResponse.SystemUpdateResult.CancelOK)
                        return(InternalErrorResponse(ServerType, result.ResultDetail, ResultCode.Failed, nameof(UpdateServerAsync)));
                    await Task.Delay(500);
                }

                // Waits 240 × 400 ms, about 96 s, for the server to process the update and reboot.
                // Cancelling here returns Cancelled along with a warning that the server is still
                // rebooting.
                var loadSeconds = 1;
                do
                {
                    await Task.Delay(400);
                    if (cancellationToken.IsCancellationRequested)
                    {
                        DebugLogger.Debug("Cancellation of update requested. Stopped.");
                        return (ServerType, ResultCode.Cancelled,
                            $"Server will reboot and process update.{Environment.NewLine}Do not close down the program.");
                    }
                } while (++loadSeconds <= 240);

                DebugLogger.Debug("Returning for end of scanning.");
                return SuccessResponse(ServerType, nameof(UpdateServerAsync));
            }
            catch (Exception ex)
            {
                // Any exception is logged and returned as an external error result; the finally
                // still releases access.
                CompositeErrorLogger.Error(ex);
                return(ExternalErrorResponse(ServerType, ex, nameof(UpdateServerAsync)));
            }
            finally
            {
                ReleaseServerAccess();
            }
        }

        public override async Task<(BridgemateServerType, ResultCode, string)> UpdateTDCall(string message)
        {
            // Awaiting a completed task only gives the async body an await; the result is always
            // not implemented.
            await Task.CompletedTask;
            return NotImplementedResponse(ServerType, nameof(UpdateTDCall));
        }

        public override async Task<(BridgemateServerType, ResultCode, string)>
            UploadExternalPlayerData(List<PlayerModel> players, bool clearFirst)
        {
            // Same access gate as UpdateServerAsync: on timeout nothing is changed and no release
            // is needed.
            if (!await GetServerAccessAsync(null, nameof(UploadExternalPlayerData)))
                return TimeOutResponse(ServerType, nameof(UploadExternalPlayerData));
            try
            {
                // Opens the update before any change. EndUpdateAsync in the finally closes it on
                // every path, including the early return after a failed delete.
                await BeginUpdateAsync(nameof(UploadExternalPlayerData)).ConfigureAwait(false);
                DebugLogger.Debug($"{nameof(UploadExternalPlayerData)}({nameof(clearFirst)}: {clearFirst})");
                if (clearFirst)
                {
                    // With clearFirst, stored players are deleted first. A non-Success result is
                    // returned at once and nothing is uploaded.
                    var rDel = await _bm3ServerClient.DeletePlayersAsync().ConfigureAwait(false);
                    if (rDel.Item1 != CommunicationResult.Success)
                    {
                        return ConvertCommunicationResult(ServerType, rDel);
                    }
                }

                // Only players kept by FilterPlayersForStore are sent, in a single call, and its
                // communication result is converted for the caller.
                var rPut = await _bm3ServerClient.PutMultiplePlayersAsync(FilterPlayersForStore(players)).ConfigureAwait(false);
                return ConvertCommunicationResult(ServerType, rPut);
            }
            catch (Exception ex)
            {
                // On an exception the update is cancelled before logging, and the finally still
                // calls EndUpdateAsync afterwards.
                await CancelUpdateAsync(nameof(UploadExternalPlayerData)).ConfigureAwait(false);
                CompositeErrorLogger.Error(ex);
                return ExternalErrorResponse(ServerType, ex, nameof(UploadExternalPlayerData));
            }
            finally
            {
                await EndUpdateAsync(nameof(UploadExternalPlayerData)).ConfigureAwait(false);
                ReleaseServerAccess();
            }
        }
    }
}
