/*
 * Stub IManageOnlineEvents that never contacts a server. Event lists are empty and no local event
 * counts as uploaded. Registration returns NotSet, and the connect and acknowledge calls return
 * NotImplemented tagged with the Empty server type.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using BellaLin.BCS.App.Results;
using BM3Infrastructure.Enums;
using static BellaLin.Bridgemate3.Infrastructure.ValueTypes.ServerInfo;

namespace BellaLin.BCS.App.Interfaces;

public class EmptyManageOnlineEvents : IManageOnlineEvents
{
    /// <summary>
    /// Returns a new empty list on each call, never null.
    /// </summary>
    public async Task<List<OnlineEvent>> GetOnlineEvents()
    {
        await Task.CompletedTask;
        return new List<OnlineEvent>();
    }

    public async Task<bool> HasLocalEventBeenUploaded(string localEventGuid)
    {
        await Task.CompletedTask;
        return false;
    }

    public async Task<(SessionInitializeOnlineEventResult.OnlineEventInitResult, string)> 
        RegisterOnlineEvent(string onlineEventGuid, string localEventGuid, string section, int roundDuration)
    {
        await Task.CompletedTask;
        return (SessionInitializeOnlineEventResult.OnlineEventInitResult.NotSet, "");
    }

    /// <summary>
    /// These two return completed tasks directly instead of using async.
    /// </summary>
    public Task<(BridgemateServerType type, ResultCode result, string errorDescription)> AckNewEventDataAsync() =>
        Task.FromResult((BridgemateServerType.Empty, ResultCode.NotImplemented, ""));

    public Task<(BridgemateServerType type, ResultCode result, string errorDescription)> ConnectToServiceAsync() =>
        Task.FromResult((BridgemateServerType.Empty, ResultCode.NotImplemented, ""));

}
