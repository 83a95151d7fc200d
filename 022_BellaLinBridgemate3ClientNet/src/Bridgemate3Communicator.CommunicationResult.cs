/*
 * Logs which member called it and then reports ResultCode.Disabled with the detail "disabled",
 * without contacting any server or checking any state.
 */
using BellaLin.Bridgemate3.Infrastructure.Common;
using BM3Infrastructure.Enums;
using System.Runtime.CompilerServices;

namespace BellaLin.Bridgemate3.Client.Net;

public partial class Bridgemate3Communicator : BridgemateServerCommunicator
{
    public async Task<(ResultCode result, string detail)> EndUpdateAsync
        ([CallerMemberName] string caller = "")
    {
        DebugLogger.Trace($"EndUpdateAsync called by '{caller}'");
        return (ResultCode.Disabled, "disabled");
    }
}
