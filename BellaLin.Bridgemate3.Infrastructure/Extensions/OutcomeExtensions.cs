using BM3Infrastructure.Enums;
using static BellaLin.Bridgemate3.Infrastructure.ValueTypes.ServerInfo;

namespace BellaLin.Bridgemate3.Infrastructure.Extensions;

public static class OutcomeExtensions
{
    /// <summary>The first failure counts: a successful outcome takes the failure, a failed one stays.</summary>
    public static (ResultCode, string) WithError(this (ResultCode, string) outcome, (ResultCode, string) failure)
        => outcome.Item1.HasError() ? outcome : failure;

    public static (BridgemateServerType, ResultCode, string) WithServerType(this (ResultCode, string) outcome, BridgemateServerType serverType)
        => (serverType, outcome.Item1, outcome.Item2);
}
