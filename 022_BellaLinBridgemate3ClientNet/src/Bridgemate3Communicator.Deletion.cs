/*
 * Deletes tables, events, movements, participations, players, rounds and scoring groups on a
 * Bridgemate server, and reports each outcome as a tuple of server type, result code and message.
 * Most methods first request exclusive server access and return a timeout response if it is
 * refused. They then do their work inside try, turn any exception into an external error response,
 * and release access in finally. The table and scoring-group deletions skip that lock and call the
 * server client directly. Movement, participation and round deletions pass their work to Locked
 * helpers that return a two-part result.
 */
using BM3Infrastructure.Enums;
using BellaLin.Bridgemate3.Client.Responses;
using BellaLin.Bridgemate3.Infrastructure.Common;
using BellaLin.Bridgemate3.Infrastructure.Interfaces;
using static BellaLin.Bridgemate3.Infrastructure.ValueTypes.ServerInfo;

namespace BellaLin.Bridgemate3.Client.Net
{
    /// <inheritdoc cref="IBridgemateServer"/>
    /// <inheritdoc cref="BridgemateServerCommunicator"/>
    /// <inheritdoc cref="IGuidMapper"/>
    /// <inheritdoc cref="IServerCommunication"/>
    public partial class Bridgemate3Communicator
        : BridgemateServerCommunicator, IBridgemateServer
    {
        /// <summary>
        /// Takes no server access and has no try block, so it can overlap with locked operations,
        /// and an exception from the client reaches the caller unconverted.
        /// </summary>
        public async Task<(BridgemateServerType, ResultCode, string)> DeleteBridgeTableAsync(string? sectionLetterId, int? tableNumberId)
        {
            DebugLogger.Debug("Entering DeleteBridgeTable in Bm3Adapter");
            var response = await _bm3ServerClient.DeleteBridgeTableAsync(sectionLetterId, tableNumberId).ConfigureAwait(false);
            // ConvertCommunicationResult maps the raw client response into the three-part tuple
            // tagged with ServerType.
            return ConvertCommunicationResult(ServerType, response);
        }


        public async Task<(BridgemateServerType serverType, ResultCode resultCode, string resultMessage)> DeleteEventsAsync(string guid)
        {
            // A false result means access was not granted, so the method returns before the try
            // and finally never releases a lock it does not hold.
            var keepLocked = await GetServerAccessAsync().ConfigureAwait(false);
            if (!keepLocked)
                return TimeOutResponse(ServerType, nameof(DeleteEventsAsync));
            try
            {
                DebugLogger.Debug("Entering DeleteEvents in Bm3Adapter");

                var response = await _bm3ServerClient.DeleteEventAsync(guid).ConfigureAwait(false);
                return ConvertCommunicationResult(ServerType, response);
            }
            catch (Exception ex)
            {
                return ExternalErrorResponse(ServerType, ex, nameof(DeleteEventsAsync));
            }
            finally
            {
                // Runs on the success, error and exception paths alike, so one call cannot leave
                // server access held for later operations.
                ReleaseServerAccess();
            }
        }

        public async Task<(BridgemateServerType, ResultCode, string)> DeleteMovementAsync(int startingFromRound, string? sectionLetterId, int? tableNumberId, bool subsequentDelete = false)
        {
            var keepLocked = await GetServerAccessAsync().ConfigureAwait(false);
            if (!keepLocked)
                return TimeOutResponse(ServerType, nameof(DeleteMovementAsync));
            try
            {
                // The Locked variant assumes the caller already holds server access.
                var (resultCode, resultMessage) = await DeleteMovementLockedAsync(startingFromRound, sectionLetterId, tableNumberId, subsequentDelete);
                // PrependServerTypeTo widens the helper's (code, message) pair into the public
                // tuple by placing ServerType first, so the helper's code and message pass through
                // unchanged.
                return PrependServerTypeTo((resultCode, resultMessage));
            }
            catch (Exception ex)
            {
                return ExternalErrorResponse(ServerType, ex, nameof(DeleteMovementAsync));
            }
            finally
            {
                ReleaseServerAccess();
            }
        }

        public async Task<(BridgemateServerType, ResultCode, string)> DeleteParticipationsAsync(string? sectionId, int? tableNumber, int? roundNumber, B3I_Direction? position, bool deleteSubsequent)
        {
            var keepLocked = await GetServerAccessAsync().ConfigureAwait(false);
            if (!keepLocked)
                return TimeOutResponse(ServerType, nameof(DeleteParticipationsAsync));
            try
            {
                // The sectionId, tableNumber, roundNumber and position filters are all passed
                // through unchecked, so any null handling happens in the Locked helper.
                var (resultCode, resultMessage) = await DeleteParticipationsLockedAsync(sectionId, tableNumber, roundNumber, position, deleteSubsequent);
                return PrependServerTypeTo((resultCode, resultMessage));
            }
            catch (Exception ex)
            {
                return ExternalErrorResponse(ServerType, ex, nameof(DeleteParticipationsAsync));
            }
            finally
            {
                ReleaseServerAccess();
            }
        }

        public async Task<(BridgemateServerType, ResultCode, string)> DeletePlayerAsync(string playerNumberId)
        {
            var keepLocked = await GetServerAccessAsync().ConfigureAwait(false);
            if (!keepLocked)
                return TimeOutResponse(ServerType, nameof(DeletePlayerAsync));
            try
            {
                var (resultCode, resultMessage) = await DeletePlayersLockedAsync(playerNumberId).ConfigureAwait(false);
                // Unlike the other locked methods, this one does not pass the helper's result
                // through: Ok becomes a generic success response, and any other code becomes an
                // internal error that carries the helper's message and ResultCode.NoLog.
                return resultCode == ResultCode.Ok ? SuccessResponse(ServerType, nameof(DeletePlayerAsync))
                    : InternalErrorResponse(ServerType, resultMessage, ResultCode.NoLog, nameof(DeletePlayerAsync));
            }
            catch (Exception ex)
            {
                // Only this method logs the exception to CompositeErrorLogger before building the
                // external error response.
                CompositeErrorLogger.Error(ex);
                return ExternalErrorResponse(ServerType, ex, nameof(DeletePlayerAsync));
            }
            finally
            {
                ReleaseServerAccess();
            }
        }

        public async Task<(BridgemateServerType, ResultCode, string)> DeleteRoundAsync(int fromRoundNumber, string? sectionLetterId, int? tableNumberId, bool deleteConsecutiveRounds)
        {
            var keepLocked = await GetServerAccessAsync().ConfigureAwait(false);
            if (!keepLocked)
                return TimeOutResponse(ServerType, nameof(DeleteRoundAsync));
            try
            {
                // deleteConsecutiveRounds is forwarded as is, so the choice between deleting one
                // round and deleting from fromRoundNumber onward is made in
                // DeleteRoundLockedAsync.
                var (resultCode, resultMessage) = await DeleteRoundLockedAsync(fromRoundNumber, sectionLetterId, tableNumberId, deleteConsecutiveRounds);
                return PrependServerTypeTo((resultCode, resultMessage));
            }
            catch (Exception ex)
            {
                return ExternalErrorResponse(ServerType, ex, nameof(DeleteRoundAsync));
            }
            finally
            {
                ReleaseServerAccess();
            }
        }


        public async Task<(BridgemateServerType serverType, ResultCode resultCode, string resultMessage)> DeleteScoringGroupAsync(int scoringGroupId)
        {
            // Like DeleteBridgeTableAsync, this takes no lock and does not catch client
            // exceptions.
            var response = await _bm3ServerClient.DeleteScoringGroupAsync(scoringGroupId).ConfigureAwait(false);
            return ConvertCommunicationResult(ServerType, response);
        }

    }
}
