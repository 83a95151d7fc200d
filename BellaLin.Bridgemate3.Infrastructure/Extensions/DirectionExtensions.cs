using BM3Infrastructure.Enums;
using static BellaLin.Bridgemate3.Infrastructure.ValueTypes.ServerInfo;

namespace BellaLin.Bridgemate3.Infrastructure.Extensions;

public static class DirectionExtensions
{
    public static B3I_ScoringSide ToScoringSide(this B3I_Direction direction) => direction switch
    {
        B3I_Direction.North or B3I_Direction.South or B3I_Direction.NS => B3I_ScoringSide.NS,
        B3I_Direction.East or B3I_Direction.West or B3I_Direction.EW => B3I_ScoringSide.EW,
        _ => B3I_ScoringSide.Unknown
    };

    public static B3I_ScoringSide Opposite(this B3I_ScoringSide side)
        => side == B3I_ScoringSide.NS ? B3I_ScoringSide.EW : side == B3I_ScoringSide.EW ? B3I_ScoringSide.NS : side;

    /// <summary>The next seat clockwise (West is followed by North).</summary>
    public static B3I_Direction Next(this B3I_Direction direction)
        => direction is >= B3I_Direction.North and <= B3I_Direction.West ? (B3I_Direction)((int)direction % 4 + 1) : direction;

    /// <summary>The previous seat clockwise (North is preceded by West).</summary>
    public static B3I_Direction Previous(this B3I_Direction direction)
        => direction is >= B3I_Direction.North and <= B3I_Direction.West ? (B3I_Direction)(((int)direction + 2) % 4 + 1) : direction;

    /// <summary>1 for the first player of a pair (North, East), 2 for the second (South, West), 0 otherwise.</summary>
    public static int ToPairRelatedPosition(this B3I_Direction direction) => direction switch
    {
        B3I_Direction.North or B3I_Direction.East => 1, B3I_Direction.South or B3I_Direction.West => 2, _ => 0
    };

    /// <summary>The kind of server that is the source of an event.</summary>
    public static BridgemateServerType ToServerType(this B3I_Source source) => source switch
    {
        B3I_Source.Bridgemate2 or B3I_Source.Bridgemate2Server or B3I_Source.BAS_350 => BridgemateServerType.Bridgemate2,
        B3I_Source.TableServer or B3I_Source.ReceivedFromDevice => BridgemateServerType.Bridgemate3,
        B3I_Source.Online => BridgemateServerType.BcsApp,
        B3I_Source.TableManager => BridgemateServerType.MockServer,
        _ => BridgemateServerType.None
    };
}
