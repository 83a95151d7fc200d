/*
 * Device-level members of the cloud server communicator. Battery level and region channel return
 * fixed values. The channel query and the delete and movement-update methods report a
 * not-implemented result. The heartbeat runs under server access that is acquired first and
 * released in a finally block. Communication setup first applies any pending queue-overflow
 * emulation change held in static fields, then hands off to the session communicator.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO.Compression;
using System.Net.Http.Headers;
using System.Threading.Tasks;
using System.Web;
using BM3Infrastructure;
using BM3Infrastructure.Enums;
using BellaLin.Bridge;
using BellaLin.BCS.App.Interfaces;
using BellaLin.Bridgemate3.Infrastructure.Common;
using BellaLin.Bridgemate3.Infrastructure.Interfaces;
using BellaLin.Bridgemate3.Infrastructure.Models;
using static BellaLin.Bridgemate3.Infrastructure.ValueTypes.ServerInfo;
using Newtonsoft.Json;

namespace BellaLin.BCS.App
{
    public partial class BridgemateCloudServerCommunicator : BridgemateServerCommunicator, IManageOnlineEvents
    {
        /// <summary>
        /// Always reports a level of 100 together with the server type; no device is queried.
        /// </summary>
        public new async Task<(BridgemateServerType, int)> GetBatteryLevelAsync()
        {
            DebugLogger.Trace("Enter GetBatteryLevelAsync");

            // The one-millisecond delay is the only await, so the method still completes
            // asynchronously.
            await Task.Delay(1);
            return (ServerType, 100);
        }


        public async Task<(BridgemateServerType Server, ResultCode resultCode, Endpoint Endpoint)> GetBridgemateChannelAsync()
        {
            await Task.CompletedTask;
            // The result code is NotImplemented even though an endpoint is supplied, so callers
            // must check resultCode before using Endpoint.JsonRpcMulti.
            return (ServerType, ResultCode.NotImplemented, Endpoint.JsonRpcMulti);
        }

        public new async Task<(BridgemateServerType, Regions, int)> GetRegionChannelAsync()
        {
            DebugLogger.Trace("Enter GetRegionChannelAsync");

            await Task.CompletedTask;
            // With default Regions, a channel of -1 is the only answer this method ever gives.
            return (ServerType, default(Regions), -1);
        }


        /// <summary>
        /// The tableId argument is never read; the result comes from NotImplementedResponse, tagged
        /// with this method's name.
        /// </summary>
        public new async Task<(BridgemateServerType Server, ResultCode resultCode, string tableId)> DeleteBridgeTableAsync(string tableId)
        {
            DebugLogger.Trace("Enter DeleteBridgeTableAsync");
            
            await Task.Delay(1);
            return NotImplementedResponse(ServerType, "DeleteBridgeTableAsync");
        }


        public new async Task<(BridgemateServerType Server, ResultCode resultCode, string ParticipationUuid)> DeleteMovementAsync(string participationUuid)
        {
            DebugLogger.Trace("Enter DeleteMovementAsync");
            
            await Task.Delay(1);
            return NotImplementedResponse(ServerType, "DeleteMovementAsync");
        }

        public new async Task<(BridgemateServerType Server, ResultCode resultCode, string ParticipationUuid)> DeleteParticipationsAsync(ParticipationsListModel participations)
        {
            DebugLogger.Trace("Enter DeleteParticipationsAsync");
            
            await Task.Delay(1);
            return NotImplementedResponse(ServerType, "DeleteParticipationsAsync");
        }

        public new async Task<(BridgemateServerType Server, ResultCode resultCode, string RoundUuid)> DeleteRoundAsync(string roundUuid)
        {
            DebugLogger.Trace("Enter DeleteRoundAsync");
            
            await Task.Delay(1);
            return NotImplementedResponse(ServerType, "DeleteRoundAsync");
        }
        
        /// <summary>
        /// HeartbeatAsync reports the client's continued activity.
        /// </summary>
        /// <param name="lastResult">Ignored in this implementation</param>
        public new async Task<(BridgemateServerType server, bool success)> HeartbeatAsync(string lastResult = "")
        {
            DebugLogger.Trace("Enter HeartbeatAsync");
            
            // When access is refused, the method returns false before the try block, so
            // ReleaseServerAccess is not called for an access that was never granted.
            if (!await GetServerAccessAsync(null, nameof(HeartbeatAsync)))
                return (ServerType, false);

            bool resolutionOk;
            try
            {
                (_, resolutionOk) = await HeartbeatAsyncLocked();
                return (ServerType, resolutionOk);
            }
            catch (Exception e)
            {
                DebugLogger.Error(e);
                ErrorLogger.Error(e);
                return (ServerType, false);
            }
            finally
            {
                // Runs on every exit after access was granted, including the normal return and the
                // exception path, so each grant is released exactly once.
                ReleaseServerAccess();
            }

        }

        public new async Task<(BridgemateServerType server, bool ok)> InitializeCommunication()
        {
            // These flags are static, so a pending emulation change is shared by all instances;
            // the first instance to initialize clears the flag and applies the setting before the
            // session starts.
            if (BridgemateCloudServerCommunicator._queueOverflowEmulationHasChanged)
            {
                BridgemateCloudServerCommunicator._queueOverflowEmulationHasChanged = false;
                SetQueueOverflowEmulation(BridgemateCloudServerCommunicator._useQueueOverflowEmulation);
            }
            
            // Of the session communicator's three results, only the success flag is used.
            var (ok, _, _) =
                await _sessionCommunicator.InitializeCommunication(this.GetId());

            return (this.ServerType, ok);
        }

        public async Task<(BridgemateServerType, ResultCode, string)>
            InitializeBoardResultsAsync(List<TwinnedBoardResult> twinnedResults)
        {
            // twinnedResults.Count is read for the log message, so a null list throws here before
            // the update is reached.
            DebugLogger.Debug($"{nameof(BridgemateCloudServerCommunicator)}.{nameof(InitializeBoardResultsAsync)}({twinnedResults.Count} results)");
            // The initial upload goes through the same path as later result updates.
            return await UpdateBoardResultsAsync(twinnedResults);
        }

        public async Task<(BridgemateServerType Server, ResultCode resultCode, string result)>
            UpdateMovementAsync(ParticipationsListModel participations, bool deleteExistingParticipations)
        {
            // Neither argument is read, and the method awaits nothing, so it completes
            // synchronously.
            return NotImplementedResponse(ServerType);
        }
    }
}
