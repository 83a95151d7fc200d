using System;
using System.Threading.Tasks;
using BM3Infrastructure.Enums;
using BellaLin.Bridgemate3.Infrastructure.Common;
using BellaLin.Bridgemate3.Infrastructure.Interfaces;
using static BellaLin.Bridgemate3.Infrastructure.ValueTypes.ServerInfo;

#pragma warning disable CS1591

namespace BellaLin.Bridgemate3.Client.Net;
public partial class Bridgemate3Communicator :
    BridgemateServerCommunicator,
    IServerCommunication,
    IEquatable<IServerCommunication>, IBridgemateServer, IDisposable, ITableManagement
{
    public async Task<(BridgemateServerType, ResultCode, string)> AckAsync()
    {
        // Only one server call may run at a time. If access is not granted, nothing is sent and a
        // time-out result is returned instead.
        if (!await GetServerAccessAsync(caller: nameof(AckAsync)))
        {
            return TimeOutResponse(ServerType, nameof(AckAsync));
        }

        try
        {
            var result = await _bm3ServerClient.AckAsync().ConfigureAwait(false);
            return ConvertCommunicationResult(ServerType, result, true);
        }
        catch (Exception e)
        {
            return ExternalErrorResponse(ServerType, e, nameof(AckAsync));
        }
        finally
        {
            // Runs on every path that got past the access check, including exceptions, so the
            // exclusive server access is always handed back. The early time-out return above never
            // acquired access and so must not release it.
            ReleaseServerAccess();
        }
    }
    
    public async Task<(BridgemateServerType, ResultCode, string)> AckNewEventDataAsync(int lastAckedId)
    {
        if (!await GetServerAccessAsync(caller: nameof(AckNewEventDataAsync)))
        {
            return TimeOutResponse(ServerType, nameof(AckNewEventDataAsync));
        }

        try
        {
            var result = await _bm3ServerClient.AckNewEventDataAsync(lastAckedId).ConfigureAwait(false);
            return ConvertCommunicationResult(ServerType, result, true);
        }
        catch (Exception e)
        {
            return ExternalErrorResponse(ServerType, e, nameof(AckNewEventDataAsync));
        }
        finally
        {
            ReleaseServerAccess();
        }
    }
    
#if false // repeats BeginUpdateAsync of Bridgemate3Communicator.WifiAndVariables.cs
    /// <summary>
    /// Does not touch the server or take server access. It always reports OK with the text
    /// "disabled".
    /// </summary>
    public Task<(ResultCode, string)> BeginUpdateAsync(string caller)
    {
        DebugLogger.Trace($"BeginUpdateAsync called by '{caller}'");
        return Task.FromResult<(ResultCode, string)>(
            (ResultCode.OK, "disabled"));
    }
#endif
}
