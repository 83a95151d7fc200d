using BM3Infrastructure.Enums;

namespace BM3Infrastructure.Extensions;

public static class EnumerableExtensions
{
    /// <summary>'N', 'E', 'S', 'W' (either case) to a seat; anything else is None.</summary>
    public static B3I_Direction ToDirection(this char direction) => char.ToUpperInvariant(direction) switch
    {
        'N' => B3I_Direction.North, 'E' => B3I_Direction.East, 'S' => B3I_Direction.South, 'W' => B3I_Direction.West, _ => B3I_Direction.None
    };
}
