using System.Collections.Generic;
using System.Linq;
using BellaLin.Bridge.Net5.Interfaces;
using BellaLin.Bridgemate3.Infrastructure.Models;
using BM3Infrastructure.Enums;

namespace BM3Infrastructure.Extensions;

public static class EnumerableExtensions
{
    /// <summary>'N', 'E', 'S', 'W' (either case) to a seat; anything else is None.</summary>
    public static B3I_Direction ToDirection(this char direction) => char.ToUpperInvariant(direction) switch
    {
        'N' => B3I_Direction.North, 'E' => B3I_Direction.East, 'S' => B3I_Direction.South, 'W' => B3I_Direction.West, _ => B3I_Direction.None
    };

    public static B3I_ScoringSide ToScoringSide(this B3I_Direction direction) => direction switch
    {
        B3I_Direction.North or B3I_Direction.South or B3I_Direction.NS => B3I_ScoringSide.NS,
        B3I_Direction.East or B3I_Direction.West or B3I_Direction.EW => B3I_ScoringSide.EW,
        _ => B3I_ScoringSide.Unknown
    };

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

    /// <summary>One participant per pair of a section, holding the players of the pair.</summary>
    public static ParticipantListModel ConvertToParticipants(
        this Dictionary<string, Dictionary<(int pairNumber, B3I_ScoringSide direction), Dictionary<PlayerInPairDirection, PlayerModel>>> pairs)
        => new ParticipantListModel(pairs.SelectMany(section => section.Value.Select(pair => new ParticipantModel(section.Key, pair.Key.pairNumber, pair.Key.direction)
        {
            Players = pair.Value,
            Pairname = string.Join(" - ", pair.Value.OrderBy(p => p.Key).Select(p => p.Value.CompositeName()).Where(n => n.Length > 0))
        })));
}
