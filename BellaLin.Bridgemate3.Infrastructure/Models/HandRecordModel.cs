using System.Collections.Generic;
using System.Linq;
using BellaLin.Bridge.Net5.Domain;
using BellaLin.Bridge.Net5.Extensions;
using BellaLin.Bridge.Net5.Interfaces;
using BellaLin.Bridgemate3.Infrastructure.Interfaces;
using BM3Infrastructure.Enums;

namespace BellaLin.Bridgemate3.Infrastructure.Models;

/// <summary>
/// One deal of a scoring group as stored in the scoring file: every suit as text in scoring-file card symbols,
/// and the double-dummy tricks per declarer and denomination, 255 where none is known.
/// </summary>
public partial class HandRecordModel
{
    public const byte NoTricks = 255;
    private static readonly PlayerDirection[] Seats = { PlayerDirection.North, PlayerDirection.East, PlayerDirection.South, PlayerDirection.West };
    private static readonly Denomination[] Denominations = { Denomination.Clubs, Denomination.Diamonds, Denomination.Hearts, Denomination.Spades, Denomination.NoTrump };
    private readonly Dictionary<(PlayerDirection, Denomination), byte> _tricks = new();

    public HandRecordModel(int scoringGroupId, int boardNumberId, B3I_Source source)
    {
        ScoringGroupId = scoringGroupId;
        BoardNumberId = boardNumberId;
        Source = source;
    }

    public HandRecordModel(int scoringGroupId, int boardNumberId, B3I_Source source, BridgeHandrecord handrecord) : this(scoringGroupId, boardNumberId, source)
    {
        var symbols = CardSymbols.BwsSymbols();
        NorthSpades = handrecord.NorthSpades.ToSuitString(symbols); NorthHearts = handrecord.NorthHearts.ToSuitString(symbols);
        NorthDiamonds = handrecord.NorthDiamonds.ToSuitString(symbols); NorthClubs = handrecord.NorthClubs.ToSuitString(symbols);
        EastSpades = handrecord.EastSpades.ToSuitString(symbols); EastHearts = handrecord.EastHearts.ToSuitString(symbols);
        EastDiamonds = handrecord.EastDiamonds.ToSuitString(symbols); EastClubs = handrecord.EastClubs.ToSuitString(symbols);
        SouthSpades = handrecord.SouthSpades.ToSuitString(symbols); SouthHearts = handrecord.SouthHearts.ToSuitString(symbols);
        SouthDiamonds = handrecord.SouthDiamonds.ToSuitString(symbols); SouthClubs = handrecord.SouthClubs.ToSuitString(symbols);
        WestSpades = handrecord.WestSpades.ToSuitString(symbols); WestHearts = handrecord.WestHearts.ToSuitString(symbols);
        WestDiamonds = handrecord.WestDiamonds.ToSuitString(symbols); WestClubs = handrecord.WestClubs.ToSuitString(symbols);
        SetOptimalTricks(handrecord.GetOptimalTricksDictionary());
    }

    public int ScoringGroupId { get; set; }
    public int BoardNumberId { get; set; }
    public string BoardName => BoardNumberId.ToString();
    public B3I_Source Source { get; set; }

    public string NorthSpades { get; set; } = ""; public string NorthHearts { get; set; } = ""; public string NorthDiamonds { get; set; } = ""; public string NorthClubs { get; set; } = "";
    public string EastSpades { get; set; } = ""; public string EastHearts { get; set; } = ""; public string EastDiamonds { get; set; } = ""; public string EastClubs { get; set; } = "";
    public string SouthSpades { get; set; } = ""; public string SouthHearts { get; set; } = ""; public string SouthDiamonds { get; set; } = ""; public string SouthClubs { get; set; } = "";
    public string WestSpades { get; set; } = ""; public string WestHearts { get; set; } = ""; public string WestDiamonds { get; set; } = ""; public string WestClubs { get; set; } = "";

    public byte dd_NorthSpades { get => Tricks(PlayerDirection.North, Denomination.Spades); set => _tricks[(PlayerDirection.North, Denomination.Spades)] = value; }
    public byte dd_NorthHearts { get => Tricks(PlayerDirection.North, Denomination.Hearts); set => _tricks[(PlayerDirection.North, Denomination.Hearts)] = value; }
    public byte dd_NorthDiamonds { get => Tricks(PlayerDirection.North, Denomination.Diamonds); set => _tricks[(PlayerDirection.North, Denomination.Diamonds)] = value; }
    public byte dd_NorthClubs { get => Tricks(PlayerDirection.North, Denomination.Clubs); set => _tricks[(PlayerDirection.North, Denomination.Clubs)] = value; }
    public byte dd_NorthNoTrump { get => Tricks(PlayerDirection.North, Denomination.NoTrump); set => _tricks[(PlayerDirection.North, Denomination.NoTrump)] = value; }
    public byte dd_EastSpades { get => Tricks(PlayerDirection.East, Denomination.Spades); set => _tricks[(PlayerDirection.East, Denomination.Spades)] = value; }
    public byte dd_EastHearts { get => Tricks(PlayerDirection.East, Denomination.Hearts); set => _tricks[(PlayerDirection.East, Denomination.Hearts)] = value; }
    public byte dd_EastDiamonds { get => Tricks(PlayerDirection.East, Denomination.Diamonds); set => _tricks[(PlayerDirection.East, Denomination.Diamonds)] = value; }
    public byte dd_EastClubs { get => Tricks(PlayerDirection.East, Denomination.Clubs); set => _tricks[(PlayerDirection.East, Denomination.Clubs)] = value; }
    public byte dd_EastNoTrump { get => Tricks(PlayerDirection.East, Denomination.NoTrump); set => _tricks[(PlayerDirection.East, Denomination.NoTrump)] = value; }
    public byte dd_SouthSpades { get => Tricks(PlayerDirection.South, Denomination.Spades); set => _tricks[(PlayerDirection.South, Denomination.Spades)] = value; }
    public byte dd_SouthHearts { get => Tricks(PlayerDirection.South, Denomination.Hearts); set => _tricks[(PlayerDirection.South, Denomination.Hearts)] = value; }
    public byte dd_SouthDiamonds { get => Tricks(PlayerDirection.South, Denomination.Diamonds); set => _tricks[(PlayerDirection.South, Denomination.Diamonds)] = value; }
    public byte dd_SouthClubs { get => Tricks(PlayerDirection.South, Denomination.Clubs); set => _tricks[(PlayerDirection.South, Denomination.Clubs)] = value; }
    public byte dd_SouthNoTrump { get => Tricks(PlayerDirection.South, Denomination.NoTrump); set => _tricks[(PlayerDirection.South, Denomination.NoTrump)] = value; }
    public byte dd_WestSpades { get => Tricks(PlayerDirection.West, Denomination.Spades); set => _tricks[(PlayerDirection.West, Denomination.Spades)] = value; }
    public byte dd_WestHearts { get => Tricks(PlayerDirection.West, Denomination.Hearts); set => _tricks[(PlayerDirection.West, Denomination.Hearts)] = value; }
    public byte dd_WestDiamonds { get => Tricks(PlayerDirection.West, Denomination.Diamonds); set => _tricks[(PlayerDirection.West, Denomination.Diamonds)] = value; }
    public byte dd_WestClubs { get => Tricks(PlayerDirection.West, Denomination.Clubs); set => _tricks[(PlayerDirection.West, Denomination.Clubs)] = value; }
    public byte dd_WestNoTrump { get => Tricks(PlayerDirection.West, Denomination.NoTrump); set => _tricks[(PlayerDirection.West, Denomination.NoTrump)] = value; }

    /// <summary>True when all twenty double-dummy values are known.</summary>
    public bool HasHandEvaluationData => Seats.All(s => Denominations.All(d => Tricks(s, d) <= 13));

    public bool IsEmpty => GetHandrecord().IsEmpty;

    /// <summary>The same deal for another scoring group.</summary>
    public HandRecordModel Clone(int scoringGroupId)
    {
        var clone = new HandRecordModel(scoringGroupId, BoardNumberId, Source, GetHandrecord());
        return clone;
    }

    public void SetOptimalTricks(Dictionary<(PlayerDirection Declarer, Denomination Denomination), int?> optimalTricks)
    {
        foreach (var ((declarer, denomination), tricks) in optimalTricks)
            _tricks[(declarer, denomination)] = tricks is >= 0 and <= 13 ? (byte)tricks.Value : NoTricks;
    }

    /// <summary>The deal as a bridge hand record; dealer and vulnerability follow from the board number.</summary>
    public BridgeHandrecord GetHandrecord()
    {
        var symbols = CardSymbols.BwsSymbols();
        CardFlags? Suit(string cards) => BridgeHandrecord.SetCard((cards ?? "").ToIndividualCards(symbols).ToList());
        var handrecord = new BridgeHandrecord
        {
            BoardNumber = BoardNumberId, Dealer = BoardNumberId.GetDealer(), Vulnerability = BoardNumberId.Vulnerability(),
            NorthSpades = Suit(NorthSpades), NorthHearts = Suit(NorthHearts), NorthDiamonds = Suit(NorthDiamonds), NorthClubs = Suit(NorthClubs),
            EastSpades = Suit(EastSpades), EastHearts = Suit(EastHearts), EastDiamonds = Suit(EastDiamonds), EastClubs = Suit(EastClubs),
            SouthSpades = Suit(SouthSpades), SouthHearts = Suit(SouthHearts), SouthDiamonds = Suit(SouthDiamonds), SouthClubs = Suit(SouthClubs),
            WestSpades = Suit(WestSpades), WestHearts = Suit(WestHearts), WestDiamonds = Suit(WestDiamonds), WestClubs = Suit(WestClubs)
        };
        foreach (var ((declarer, denomination), tricks) in _tricks)
            handrecord.SetOptimalTricks(declarer, denomination, tricks <= 13 ? tricks : null);
        return handrecord;
    }

    private byte Tricks(PlayerDirection declarer, Denomination denomination) => _tricks.TryGetValue((declarer, denomination), out var t) ? t : NoTricks;
}
