using System;
using BellaLin.Bridge.Net5.Interfaces;
using BM3Infrastructure.Enums;

namespace BM3Infrastructure.Extensions;

public static class EnumerableExtensions
{
    public static T[] SubArray<T>(this T[] array, int start, int length) => array.AsSpan(start, length).ToArray();

    public static B3I_Direction ConvertToInfrastructure(this PlayerDirection direction) => (B3I_Direction)(int)direction;
    public static B3I_Denomination ConvertToInfrastructure(this Denomination denomination) => (B3I_Denomination)(int)denomination;
    public static B3I_Suit ConvertToInfrastructure(this Suit suit) => (B3I_Suit)(int)suit;
    public static B3I_Stake ConvertToInfrastructure(this ContractStake stake) => (B3I_Stake)(int)stake;

    public static B3I_ContractLevel ConvertToInfrastructure(this ContractLevel level) => level switch
    {
        >= ContractLevel.One and <= ContractLevel.Seven => (B3I_ContractLevel)(int)level,
        ContractLevel.Pass => B3I_ContractLevel.Pass,
        _ => B3I_ContractLevel.NotPlayed
    };

    public static B3I_ContractLevel ConvertToInfrastructure(this ArtificialScoreType type) => type switch
    {
        ArtificialScoreType.Artificial40 => B3I_ContractLevel.Artificial40,
        ArtificialScoreType.Artificial60 => B3I_ContractLevel.Artificial60,
        _ => B3I_ContractLevel.Artificial50
    };

    public static B3I_ContractLevel? ConvertToInfrastructure(this ArtificialScoreType? type) => type?.ConvertToInfrastructure();

    /// <summary>The ranks of the cards flagged.</summary>
    public static System.Collections.Generic.IEnumerable<B3I_CardRank> ConvertToInfrastructure(this CardFlags cards)
    {
        for (var rank = B3I_CardRank.Two; rank <= B3I_CardRank.Ace; rank++)
            if (cards.HasFlag((CardFlags)(1 << (int)rank))) yield return rank;
    }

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
