using System;
using BellaLin.Bridge.Net5.Interfaces;
using BM3Infrastructure.Enums;

namespace BM3Infrastructure.Extensions;

public static class EnumerableExtensions
{
    public static T[] SubArray<T>(this T[] array, int start, int length) => array.AsSpan(start, length).ToArray();

    /// <summary>The side of a declarer or declaring pair.</summary>
    public static B3I_ScoringSide ConvertToInfrastructure(this PairOrPlayerDirection direction) => direction switch
    {
        PairOrPlayerDirection.North or PairOrPlayerDirection.South or PairOrPlayerDirection.NorthSouth => B3I_ScoringSide.NS,
        PairOrPlayerDirection.East or PairOrPlayerDirection.West or PairOrPlayerDirection.EastWest => B3I_ScoringSide.EW,
        _ => B3I_ScoringSide.Unknown
    };

    /// <summary>'N', 'E', 'S', 'W' (either case) to a seat; anything else is None.</summary>
    public static B3I_Direction ToDirection(this char direction) => char.ToUpperInvariant(direction) switch
    {
        'N' => B3I_Direction.North, 'E' => B3I_Direction.East, 'S' => B3I_Direction.South, 'W' => B3I_Direction.West, _ => B3I_Direction.None
    };
}
