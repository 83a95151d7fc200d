/*
 * Wraps server-control calls (reboot, full-wipe reboot, bar ordering, date and time, registration)
 * so each returns a (server type, result code, message) tuple. Most methods follow one pattern.
 * They wait for exclusive server access and return a timeout response if it isn't granted. Then
 * they call _bm3ServerClient, convert its result, turn any exception into an external error
 * response, and release access in finally. SetDateTimeLocked and RegisterServer call the client
 * without taking access themselves. The two reset methods only report not implemented.
 */
using BM3Infrastructure.Enums;
using BellaLin.Bridgemate3.Infrastructure.Common;
using BellaLin.Bridgemate3.Infrastructure.Interfaces;
using static BellaLin.Bridgemate3.Infrastructure.ValueTypes.ServerInfo;
using System;
using System.Threading.Tasks;

namespace BellaLin.Bridgemate3.Client.Net;

public partial class Bridgemate3Communicator : BridgemateServerCommunicator
{
    public async Task<(BridgemateServerType, ResultCode, string)> RebootServerAsync(bool enableMTP, bool permanentMtpState)
    {
        // Access is requested before the try block, so returning here skips the finally and
        // ReleaseServerAccess runs only after a successful acquire.
        if (!await GetServerAccessAsync(null, nameof(RebootServerAsync)))
            return TimeOutResponse(ServerType, nameof(RebootServerAsync));

        try
        {
            DebugLogger.Debug($"{nameof(Bridgemate3Communicator)}.{nameof(RebootServerAsync)}({nameof(enableMTP)}:{enableMTP}, {nameof(permanentMtpState)}:{permanentMtpState})");
            var result = await _bm3ServerClient.RebootServerAsync(enableMTP, permanentMtpState).ConfigureAwait(false);
            // Release happens only in finally, so this delay keeps access held for one more second
            // after the reboot request returns; callers waiting for access start no sooner than
            // that.
            await Task.Delay(1000);
            return ConvertCommunicationResult(ServerType, result, true);

        }
        catch (Exception ex)
        {
            return ExternalErrorResponse(ServerType, ex, nameof(RebootServerAsync));
        }
        finally
        {
            ReleaseServerAccess();
        }
    }

    public async Task<(BridgemateServerType, ResultCode, string)> ResetAndRebootAsync()
    {
        if (!await GetServerAccessAsync(null, nameof(ResetAndRebootAsync)))
            return TimeOutResponse(ServerType, nameof(ResetAndRebootAsync));

        try
        {
            var (result, info) = await _bm3ServerClient.RebootServerWithFullDataWipeAsync().ConfigureAwait(false);

            // Only Success counts as success; any other result becomes an internal error carrying
            // the client's info text and ResultCode.Cancel.
            if (result == CommunicationResult.Success)
                return SuccessResponse(ServerType, nameof(ResetAndRebootAsync));
            else
                return InternalErrorResponse(ServerType, info, ResultCode.Cancel, nameof(ResetAndRebootAsync));

        }
        catch (Exception ex)
        {
            // Unlike the other handlers in this file, this one also logs the exception before
            // building the response.
            CompositeErrorLogger.Error(ex);
            return ExternalErrorResponse(ServerType, ex, nameof(ResetAndRebootAsync));
        }
        finally
        {
            ReleaseServerAccess();
        }
    }

    public async Task<(BridgemateServerType, ResultCode, string)> ResetBridgemateAsync()
    {
        // Completes at once; the await only keeps the method async, and the result is always a
        // not-implemented response.
        await Task.CompletedTask;

        return NotImplementedResponse(ServerType, nameof(ResetBridgemateAsync));
    }

    public async Task<(BridgemateServerType, ResultCode, string)> ResetSettingsOnBridgemateAsync()
    {
        await Task.CompletedTask;

        return NotImplementedResponse(ServerType, nameof(ResetSettingsOnBridgemateAsync));
    }

    public async Task<(BridgemateServerType, ResultCode, string)> SetBarOrdering(Bm3BarOrderingOption option)
    {
        if (!await GetServerAccessAsync(null, nameof(SetBarOrdering)))
            return TimeOutResponse(ServerType, nameof(SetBarOrdering));

        try
        {
            var result = await _bm3ServerClient.SetBarOrderingAsync(option).ConfigureAwait(false);

            return ConvertCommunicationResult(ServerType, result, true);
        }
        catch (Exception ex)
        {
            return ExternalErrorResponse(ServerType, ex, nameof(SetBarOrdering));
        }
        finally
        {
            ReleaseServerAccess();
        }
    }

    public async Task<(BridgemateServerType, ResultCode, string)> SetDateTime(DateTime? dateTime, string timeZone)
    {
        if (!await GetServerAccessAsync(null, nameof(SetDateTime)))
            return TimeOutResponse(ServerType, nameof(SetDateTime));

        try
        {

            return await SetDateTimeLocked(dateTime, timeZone);
        }
        catch (Exception ex)
        {
            return ExternalErrorResponse(ServerType, ex, nameof(SetDateTime));
        }
        finally
        {
            ReleaseServerAccess();
        }
    }

    /// <summary>
    /// Takes no server access itself, so callers must already hold it, as SetDateTime does; both
    /// arguments default to null.
    /// </summary>
    public async Task<(BridgemateServerType, ResultCode, string)> SetDateTimeLocked(DateTime? dateTime = default, string timeZone = default)
    {
        var result = await _bm3ServerClient.SetDateTime(dateTime, timeZone);

        return ConvertCommunicationResult(ServerType, result, true);
    }

    public async Task<(BridgemateServerType, ResultCode, string)> RegisterServer(
    string clubId, string verificationCode)
    {
        var (result, message) = await _bm3ServerClient.RegisterServer(clubId, verificationCode);

        // On failure the client's result and message are converted first, and the server type is
        // then prepended to form the tuple.
        if (result != CommunicationResult.Success)
            return PrependServerTypeTo(ConvertCommunicationResult((result, message)));

        var (regResult, serverName, orgLicence, orgName) = await GetServerRegistrationStatus();

        // Verified only if the follow-up status query reports Success, otherwise Failure; the
        // third element is the licence value rather than a message, and the server and
        // organisation names are dropped.
        return (ServerType, regResult == DeviceRegistrationResult.Success ? ResultCode.Verified : ResultCode.Failure, orgLicence);
    }
}
