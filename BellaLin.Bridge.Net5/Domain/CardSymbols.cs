using System;
using System.Collections.Generic;
using System.Linq;
using BellaLin.Bridge.Net5.Interfaces;

namespace BellaLin.Bridge.Net5.Domain;

/// <summary>
/// The text of each rank, ace first, in one file format or display.
/// </summary>
public class CardSymbols
{
    public static readonly CardFlags[] Ranks =
    {
        CardFlags.Ace, CardFlags.King, CardFlags.Queen, CardFlags.Jack, CardFlags.Ten, CardFlags.Nine, CardFlags.Eight,
        CardFlags.Seven, CardFlags.Six, CardFlags.Five, CardFlags.Four, CardFlags.Three, CardFlags.Two
    };

    private readonly string[] _symbols;

    private CardSymbols(string ten)
    {
        _symbols = new[] { "A", "K", "Q", "J", ten, "9", "8", "7", "6", "5", "4", "3", "2" };
    }

    public static CardSymbols PbnSymbols() => new("T");
    public static CardSymbols DupSymbols() => new("T");
    public static CardSymbols CsvSymbols() => new("T");
    public static CardSymbols BwsSymbols() => new("10");
    public static CardSymbols Bridgemate3Symbols() => new("10");

    public string GetSymbol(CardFlags card) => _symbols[Array.IndexOf(Ranks, card)];

    /// <summary>
    /// Reads the cards of a suit text in any case, skipping white space; an unknown symbol throws.
    /// </summary>
    public IEnumerable<CardFlags> Parse(string text)
    {
        var position = 0;
        while (position < (text?.Length ?? 0))
        {
            if (char.IsWhiteSpace(text[position]))
            {
                position++;
                continue;
            }

            var index = Array.FindIndex(_symbols, s => string.Compare(text, position, s, 0, s.Length, StringComparison.OrdinalIgnoreCase) == 0);
            if (index < 0)
            {
                throw new FormatException($"Unknown card symbol '{text[position]}' in '{text}'.");
            }

            position += _symbols[index].Length;
            yield return Ranks[index];
        }
    }
}
