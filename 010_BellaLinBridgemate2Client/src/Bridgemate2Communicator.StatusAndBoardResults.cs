/*
 * Reads status from a Bridgemate 2 server (battery level, heartbeat, region and channel), deletes
 * rounds and pushes board results through _service. Every method that contacts the server first
 * awaits GetServerAccessAsync and releases access in a finally block, so server calls run one at a
 * time. If access is not granted, the method returns a failure or timeout tuple without touching
 * the server. Exceptions are logged and turned into failure tuples rather than thrown, and every
 * tuple starts with ServerType.
 */
using static BellaLin.Bridgemate2.Client.Bm2USBService;
using BellaLin.Bridgemate3.Infrastructure.Common;
using BellaLin.Bridgemate3.Infrastructure.Interfaces;
using BellaLin.Bridgemate3.Infrastructure.Models;
using static BellaLin.Bridgemate3.Infrastructure.ValueTypes.ServerInfo;
using BellaLin.Framework.Net5.Extensions;
using BM3Infrastructure.Enums;
using BM3Infrastructure.Extensions;

namespace BellaLin.Bridgemate2.Client
{
    public partial class Bridgemate2Communicator : BridgemateServerCommunicator, IServerCommunication, ITableManagement
    {
        #region ITableManagement

        public async Task<(BridgemateServerType, int)> GetBatteryLevelAsync()
        {
            // This returns before the try block, so ReleaseServerAccess runs only when access was
            // actually granted.
            if (!await GetServerAccessAsync())
            {
                return (ServerType, -1);
            }

            try
            {
                var batteryLevel = await _service.GetBatteryStatusAsync();
                // Item2 is the service's success flag; an unsuccessful read reports -1, the same
                // value used for timeouts and exceptions.
                if (!batteryLevel.Item2)
                {
                    return (ServerType, -1);
                }
                // The raw level is scaled so that 7 maps to 100 percent, using integer division: a
                // raw 5 gives 500 / 7 = 71.
                int batteryStatusPercentage = batteryLevel.Item1 * 100 / 7;
                return (ServerType, batteryStatusPercentage);
            }
            catch (Exception e)
            {
                DebugLogger.Error(e);
                ErrorLogger.Error(e);
                return (ServerType, -1);
            }
            finally
            {
                ReleaseServerAccess();
            }
        }

        /// <inheritdoc />
        public async Task<(BridgemateServerType, bool)> HeartbeatAsync()
        {
            if (!await GetServerAccessAsync())
            {
                return (ServerType, false);
            }

            try
            {
                // The service call is synchronous, and its boolean is passed straight through as
                // the connectivity result.
                bool connectivity = _service.TestCommunication();
                return (ServerType, connectivity);
            }
            catch (Exception e)
            {
                // A failed heartbeat is written only to the debug log, unlike the other
                // operations, which also write to ErrorLogger.
                DebugLogger.Error(e);
                return (ServerType, false);
            }
            finally
            {
                ReleaseServerAccess();
            }
        }

        /// <inheritdoc />
        public async Task<(BridgemateServerType, Regions, int)> GetRegionChannelAsync()
        {
            if (!await GetServerAccessAsync())
            {
                return (ServerType, Regions.NotApplicable, -1);
            }

            try
            {
                var serverResponse = await _service.GetServerChannelAsync();
                // The service tuple holds the channel in Item2 and the region in Item3, so they
                // are reordered here to match the declared return order.
                return (ServerType, serverResponse.Item3, serverResponse.Item2);
            }
            catch (Exception e)
            {
                DebugLogger.Error(e);
                ErrorLogger.Error(e);
                return (ServerType, Regions.NotApplicable, -1);
            }
            finally
            {
                ReleaseServerAccess();
            }
        }

        public async Task<(BridgemateServerType, ResultCode, Endpoint)> MoveTableManagerAsync()
        {
            // The method reports NotSupported at once and never requests server access.
            await Task.CompletedTask;
            return (ServerType, ResultCode.NotSupported, default(Endpoint));
        }

        public async Task<(BridgemateServerType, ResultCode, string)> DeleteRoundAsync(string? sectionLetterId, int? tableNumberId, bool subsequentDelete, int startingFromRound)
        {
            if (!await GetServerAccessAsync())
            {
                return TimeOutResponse(ServerType, nameof(DeleteRoundAsync));
            }

            try
            {
                // The argument checks sit inside the try block, so a NotSupportedException becomes
                // an ExternalErrorResponse and access is still released.
                if (sectionLetterId.IsNullOrWhiteSpace())
                {
                    throw new NotSupportedException("For the Bridgemate 2 server the section to delete rounds from must be specified.");
                }

                if (!tableNumberId.HasValue)
                {
                    throw new NotSupportedException("For the Bridgemate 2 server the table to delete rounds from must be specified.");
                }

                if (!subsequentDelete)
                {
                    throw new NotSupportedException("For the Bridgemate 2 server subsequent delete is mandatory");
                }

                // The section letter is converted to a section number before the table and
                // starting round are passed to the service.
                var serverResponse = await _service.DeleteRoundsFromServerAsync(sectionLetterId!.ConvertToSectionNumber(), tableNumberId.Value, startingFromRound);

                return HandleExecutionResult(ServerType, serverResponse.Result);
            }
            catch (Exception e)
            {
                DebugLogger.Error(e);
                ErrorLogger.Error(e);
                return ExternalErrorResponse(ServerType, e, nameof(DeleteRoundAsync));
            }
            finally
            {
                ReleaseServerAccess();
            }
        }

        public override async Task<(BridgemateServerType, ResultCode, string)> InitializeBoardResultsAsync(System.Collections.Generic.List<TwinnedBoardResult> twinnedResults)
        {
            if (!await GetServerAccessAsync())
            {
                return TimeOutResponse(ServerType, nameof(InitializeBoardResultsAsync));
            }

            try
            {
                DebugLogger.Debug($"{nameof(Bridgemate2Communicator)}.{nameof(InitializeBoardResultsAsync)}({twinnedResults.Count} results)");

                // Only the NorthSouthResult of each twinned pair is sent to the server.
                foreach (var result in twinnedResults.Select(r => r.NorthSouthResult))
                {
                    var sectionNumber = result.SectionLetterId!.ConvertToSectionNumber();
                    // A deleted result is erased instead of added; a failed erase is only logged
                    // as a warning, and the loop moves on to the next result.
                    if (result.IsDeleted)
                    {
                        var serverResponse = await _service.EraseResultFromServerAsync(sectionNumber, result.TableNumberId, result.RoundId, result.BoardId);
                        var resultCode = HandleExecutionResult(ServerType, serverResponse.Result);
                        if (resultCode.Item2 != ResultCode.Success)
                        {
                            ErrorLogger.Warn($"Result {result} could not be deleted from the Bridgemate 2 server.");
                        }
                        continue;
                    }
                    // The boolean argument is true when the declarer is North or South, and false
                    // for East or West.
                    var boardResponse = await _service.AddResultToServerAsync(sectionNumber, result.TableNumberId, result.RoundId, result.BoardId, result.ToContract(), result.DeclarerDirection == B3I_Direction.North || result.DeclarerDirection == B3I_Direction.South, result.PairSwitch);
                    var response = HandleExecutionResult(ServerType, boardResponse.Result);
                    if (response.Item2 != ResultCode.Success)
                    {
                        ErrorLogger.Warn($"Result {result} ({result.ToContract()}) could not be added to the Bridgemate 2 server.");
                        // The first failed add stops the loop and returns that failure; results
                        // already sent earlier in the list stay on the server.
                        return response;
                    }
                }
                return SuccessResponse(ServerType, nameof(InitializeBoardResultsAsync));
            }
            catch (Exception e)
            {
                DebugLogger.Error(e);
                ErrorLogger.Error(e);
                return ExternalErrorResponse(ServerType, e, nameof(InitializeBoardResultsAsync));
            }
            finally
            {
                ReleaseServerAccess();
            }
        }

        /// <summary>
        /// Updating uses exactly the same erase-or-add pass as initializing, including its access
        /// handling and its stop on the first failed add.
        /// </summary>
        public override Task<(BridgemateServerType, ResultCode, string)> UpdateBoardResultsAsync(System.Collections.Generic.List<TwinnedBoardResult> twinnedResults) => InitializeBoardResultsAsync(twinnedResults);

        #endregion
    }
}
