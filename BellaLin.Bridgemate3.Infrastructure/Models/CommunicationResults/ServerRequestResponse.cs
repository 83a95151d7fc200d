using BM3Infrastructure.Enums;
using BridgemateServerType = BellaLin.Bridgemate3.Infrastructure.ValueTypes.ServerInfo.BridgemateServerType;

namespace BellaLin.Bridgemate3.Infrastructure.Models;

/// <summary>A server's answer to a request; the same as the (server type, result code, message) tuple the communicators return.</summary>
public readonly record struct ServerRequestResponse(BridgemateServerType ServerType, ResultCode ResultCode, string Message)
{
    public static implicit operator ServerRequestResponse((BridgemateServerType, ResultCode, string) r) => new(r.Item1, r.Item2, r.Item3);
    public static implicit operator (BridgemateServerType, ResultCode, string)(ServerRequestResponse r) => (r.ServerType, r.ResultCode, r.Message);
}
