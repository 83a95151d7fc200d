using System.Collections.Generic;
using System.Linq;
using BellaLin.Bridge.Net5.Domain;
using BellaLin.Bridge.Net5.Interfaces;

namespace BellaLin.Bridge.Net5.Extensions;

public static class CardFlagsExtensions
{
    /// <summary>The cards of a holding from the ace down in the given symbols; no holding gives "".</summary>
    public static string ToSuitString(this CardFlags? holding, CardSymbols symbols) =>
        string.Concat(CardSymbols.Ranks.Where(rank => ((holding ?? CardFlags.None) & rank) != 0).Select(symbols.GetSymbol));

    public static string ToSuitString(this CardFlags holding, CardSymbols symbols) => ((CardFlags?)holding).ToSuitString(symbols);

    /// <summary>The rank number of a single card: 2 for the two up to 14 for the ace.</summary>
    public static int ToCardNumber(this CardFlags card) => System.Numerics.BitOperations.Log2((uint)card);

    /// <summary>The card of a rank number 2 (two) to 14 (ace).</summary>
    public static CardFlags ToCardFlags(this int cardNumber) => (CardFlags)(1 << cardNumber);

    /// <summary>The single cards written in a suit text; null or "" gives none.</summary>
    public static IEnumerable<CardFlags> ToIndividualCards(this string cards, CardSymbols symbols) => symbols.Parse(cards);
}
