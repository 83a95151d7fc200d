using BellaLin.Bridge.Net5.Interfaces;
using BellaLin.Framework.Net5.SpecialTypes;

namespace BellaLin.Bridge.Net5.EnumDescriptions;

/// <summary>A descriptor with fixed texts and one shared instance.</summary>
public abstract class FixedTextDescriptor<TSelf, TEnum> : EnumDescriptor<TEnum> where TSelf : FixedTextDescriptor<TSelf, TEnum>, new()
{
    private readonly (TEnum Value, string Text)[] _texts;

    protected FixedTextDescriptor(params (TEnum, string)[] texts) => _texts = texts;

    public static TSelf Instance { get; } = new();

    protected override void FillDescriptions()
    {
        foreach (var (value, text) in _texts)
        {
            ItemDictionary[value] = text;
        }
    }
}

internal static class Texts
{
    public static (PlayerDirection, string)[] Seats(string n, string e, string s, string w) =>
        new[] { (PlayerDirection.North, n), (PlayerDirection.East, e), (PlayerDirection.South, s), (PlayerDirection.West, w) };

    public static (Denomination, string)[] Denominations(string s, string h, string d, string c, string nt) =>
        new[] { (Denomination.Spades, s), (Denomination.Hearts, h), (Denomination.Diamonds, d), (Denomination.Clubs, c), (Denomination.NoTrump, nt) };

    public static (Suit, string)[] Suits(string s, string h, string d, string c) =>
        new[] { (Suit.Spades, s), (Suit.Hearts, h), (Suit.Diamonds, d), (Suit.Clubs, c) };

    public static (VulnerabilityFlags, string)[] Vulnerabilities(string none, string ns, string ew, string all) =>
        new[] { (VulnerabilityFlags.None, none), (VulnerabilityFlags.VulnerableNorthSouth, ns), (VulnerabilityFlags.VulnerableEastWest, ew), (VulnerabilityFlags.VulnerableNorthSouth | VulnerabilityFlags.VulnerableEastWest, all) };

    /// <summary>The ranks from the ace down in the given ten symbol.</summary>
    public static (CardFlags, string)[] Cards(string ten)
    {
        var symbols = new[] { "A", "K", "Q", "J", ten, "9", "8", "7", "6", "5", "4", "3", "2" };
        var texts = new (CardFlags, string)[13];
        for (var i = 0; i < 13; i++)
        {
            texts[i] = (Domain.CardSymbols.Ranks[i], symbols[i]);
        }
        return texts;
    }

    public static (ContractLevel, string)[] Levels(string pass, string noPlay, string artificial) =>
        new[]
        {
            (ContractLevel.One, "1"), (ContractLevel.Two, "2"), (ContractLevel.Three, "3"), (ContractLevel.Four, "4"), (ContractLevel.Five, "5"),
            (ContractLevel.Six, "6"), (ContractLevel.Seven, "7"), (ContractLevel.Pass, pass), (ContractLevel.NoPlay, noPlay), (ContractLevel.Artificial, artificial)
        };
}

public class EnglishCompactPlayerDirectionDescriptor() : FixedTextDescriptor<EnglishCompactPlayerDirectionDescriptor, PlayerDirection>(Texts.Seats("N", "E", "S", "W"));
public class CompactPlayerDirectionDescriptor() : FixedTextDescriptor<CompactPlayerDirectionDescriptor, PlayerDirection>(Texts.Seats("N", "E", "S", "W"));
public class BcsPlayerDirectionDescriptor() : FixedTextDescriptor<BcsPlayerDirectionDescriptor, PlayerDirection>(Texts.Seats("N", "E", "S", "W"));

public class CompactPairOrPlayerDescriptor() : FixedTextDescriptor<CompactPairOrPlayerDescriptor, PairOrPlayerDirection>(
    (PairOrPlayerDirection.North, "N"), (PairOrPlayerDirection.East, "E"), (PairOrPlayerDirection.South, "S"), (PairOrPlayerDirection.West, "W"),
    (PairOrPlayerDirection.NorthSouth, "NS"), (PairOrPlayerDirection.EastWest, "EW"))
{
    public static new CompactPairOrPlayerDescriptor Instance() => FixedTextDescriptor<CompactPairOrPlayerDescriptor, PairOrPlayerDirection>.Instance;
}

public class EnglishCompactVulnerabilityDescriptor() : FixedTextDescriptor<EnglishCompactVulnerabilityDescriptor, VulnerabilityFlags>(Texts.Vulnerabilities("None", "NS", "EW", "All"));
public class PbnVulnerabilityDescriptor() : FixedTextDescriptor<PbnVulnerabilityDescriptor, VulnerabilityFlags>(Texts.Vulnerabilities("None", "NS", "EW", "All"));
public class CompactVulnerabilityDescriptor() : FixedTextDescriptor<CompactVulnerabilityDescriptor, VulnerabilityFlags>(Texts.Vulnerabilities("-", "NS", "EW", "All"));

/// <summary>PBN letters; the PBN export writes "NT" itself where a table needs it.</summary>
public class PbnDenominationDescriptor() : FixedTextDescriptor<PbnDenominationDescriptor, Denomination>(Texts.Denominations("S", "H", "D", "C", "N"));
public class BcsDenominationDescriptor() : FixedTextDescriptor<BcsDenominationDescriptor, Denomination>(Texts.Denominations("S", "H", "D", "C", "NT"));
public class DenominationDescriptor() : FixedTextDescriptor<DenominationDescriptor, Denomination>(Texts.Denominations("♠", "♥", "♦", "♣", "NT"));

public class PbnSuitDescriptor() : FixedTextDescriptor<PbnSuitDescriptor, Suit>(Texts.Suits("S", "H", "D", "C"));
public class SuitDescriptor() : FixedTextDescriptor<SuitDescriptor, Suit>(Texts.Suits("♠", "♥", "♦", "♣"));

public class NeutralCardFlagsDescriptor() : FixedTextDescriptor<NeutralCardFlagsDescriptor, CardFlags>(Texts.Cards("T"));
public class CardFlagsDescriptor() : FixedTextDescriptor<CardFlagsDescriptor, CardFlags>(Texts.Cards("10"));

public class ContractLevelDescriptor() : FixedTextDescriptor<ContractLevelDescriptor, ContractLevel>(Texts.Levels("Pass", "Not played", "Artificial"));
public class BCSContractLevelDescriptor() : FixedTextDescriptor<BCSContractLevelDescriptor, ContractLevel>(Texts.Levels("Pass", "Not played", "Artificial"));
