using BM3Infrastructure.Enums;
using static BellaLin.Bridgemate3.Infrastructure.ValueTypes.ServerInfo;

namespace BellaLin.Bridgemate3.Infrastructure.Interfaces;

public static class ServerTypeExtensions
{
    /// <summary>The source that events and results of this kind of server carry.</summary>
    public static B3I_Source ToSource(this BridgemateServerType serverType) => serverType switch
    {
        BridgemateServerType.Bridgemate2 => B3I_Source.Bridgemate2Server,
        BridgemateServerType.Bridgemate3 or BridgemateServerType.BestBM3Server => B3I_Source.TableServer,
        BridgemateServerType.BcsApp => B3I_Source.Online,
        BridgemateServerType.MockServer => B3I_Source.TableManager,
        _ => B3I_Source.Unknown
    };
}
