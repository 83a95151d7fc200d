using System.Collections.Generic;
using System.Linq;
using BellaLin.Bridge.Net5.Interfaces;

namespace BellaLin.Bridge.Net5.Domain;

/// <summary>
/// One deal: the cards of every seat per suit (null when not given), board data and the double-dummy tricks.
/// </summary>
public class BridgeHandrecord
{
    public const CardFlags AllCards = (CardFlags)0x7FFC;

    private static readonly PlayerDirection[] Seats = { PlayerDirection.North, PlayerDirection.East, PlayerDirection.South, PlayerDirection.West };
    private static readonly Suit[] Suits = { Suit.Spades, Suit.Hearts, Suit.Diamonds, Suit.Clubs };
    private static readonly Denomination[] Denominations = { Denomination.Spades, Denomination.Hearts, Denomination.Diamonds, Denomination.Clubs, Denomination.NoTrump };

    private readonly Dictionary<(PlayerDirection, Denomination), int?> _optimalTricks = new();

    public int? BoardNumber { get; set; }
    public int? HandrecordNumber { get; set; }
    public PlayerDirection Dealer { get; set; }
    public VulnerabilityFlags Vulnerability { get; set; }

    public CardFlags? NorthSpades { get; set; }
    public CardFlags? NorthHearts { get; set; }
    public CardFlags? NorthDiamonds { get; set; }
    public CardFlags? NorthClubs { get; set; }
    public CardFlags? EastSpades { get; set; }
    public CardFlags? EastHearts { get; set; }
    public CardFlags? EastDiamonds { get; set; }
    public CardFlags? EastClubs { get; set; }
    public CardFlags? SouthSpades { get; set; }
    public CardFlags? SouthHearts { get; set; }
    public CardFlags? SouthDiamonds { get; set; }
    public CardFlags? SouthClubs { get; set; }
    public CardFlags? WestSpades { get; set; }
    public CardFlags? WestHearts { get; set; }
    public CardFlags? WestDiamonds { get; set; }
    public CardFlags? WestClubs { get; set; }

    public int? OptimalTricksNorthSpades { get => GetOptimalTricks(PlayerDirection.North, Denomination.Spades); set => SetOptimalTricks(PlayerDirection.North, Denomination.Spades, value); }
    public int? OptimalTricksNorthHearts { get => GetOptimalTricks(PlayerDirection.North, Denomination.Hearts); set => SetOptimalTricks(PlayerDirection.North, Denomination.Hearts, value); }
    public int? OptimalTricksNorthDiamonds { get => GetOptimalTricks(PlayerDirection.North, Denomination.Diamonds); set => SetOptimalTricks(PlayerDirection.North, Denomination.Diamonds, value); }
    public int? OptimalTricksNorthClubs { get => GetOptimalTricks(PlayerDirection.North, Denomination.Clubs); set => SetOptimalTricks(PlayerDirection.North, Denomination.Clubs, value); }
    public int? OptimalTricksNorthNoTrump { get => GetOptimalTricks(PlayerDirection.North, Denomination.NoTrump); set => SetOptimalTricks(PlayerDirection.North, Denomination.NoTrump, value); }
    public int? OptimalTricksEastSpades { get => GetOptimalTricks(PlayerDirection.East, Denomination.Spades); set => SetOptimalTricks(PlayerDirection.East, Denomination.Spades, value); }
    public int? OptimalTricksEastHearts { get => GetOptimalTricks(PlayerDirection.East, Denomination.Hearts); set => SetOptimalTricks(PlayerDirection.East, Denomination.Hearts, value); }
    public int? OptimalTricksEastDiamonds { get => GetOptimalTricks(PlayerDirection.East, Denomination.Diamonds); set => SetOptimalTricks(PlayerDirection.East, Denomination.Diamonds, value); }
    public int? OptimalTricksEastClubs { get => GetOptimalTricks(PlayerDirection.East, Denomination.Clubs); set => SetOptimalTricks(PlayerDirection.East, Denomination.Clubs, value); }
    public int? OptimalTricksEastNoTrump { get => GetOptimalTricks(PlayerDirection.East, Denomination.NoTrump); set => SetOptimalTricks(PlayerDirection.East, Denomination.NoTrump, value); }
    public int? OptimalTricksSouthSpades { get => GetOptimalTricks(PlayerDirection.South, Denomination.Spades); set => SetOptimalTricks(PlayerDirection.South, Denomination.Spades, value); }
    public int? OptimalTricksSouthHearts { get => GetOptimalTricks(PlayerDirection.South, Denomination.Hearts); set => SetOptimalTricks(PlayerDirection.South, Denomination.Hearts, value); }
    public int? OptimalTricksSouthDiamonds { get => GetOptimalTricks(PlayerDirection.South, Denomination.Diamonds); set => SetOptimalTricks(PlayerDirection.South, Denomination.Diamonds, value); }
    public int? OptimalTricksSouthClubs { get => GetOptimalTricks(PlayerDirection.South, Denomination.Clubs); set => SetOptimalTricks(PlayerDirection.South, Denomination.Clubs, value); }
    public int? OptimalTricksSouthNoTrump { get => GetOptimalTricks(PlayerDirection.South, Denomination.NoTrump); set => SetOptimalTricks(PlayerDirection.South, Denomination.NoTrump, value); }
    public int? OptimalTricksWestSpades { get => GetOptimalTricks(PlayerDirection.West, Denomination.Spades); set => SetOptimalTricks(PlayerDirection.West, Denomination.Spades, value); }
    public int? OptimalTricksWestHearts { get => GetOptimalTricks(PlayerDirection.West, Denomination.Hearts); set => SetOptimalTricks(PlayerDirection.West, Denomination.Hearts, value); }
    public int? OptimalTricksWestDiamonds { get => GetOptimalTricks(PlayerDirection.West, Denomination.Diamonds); set => SetOptimalTricks(PlayerDirection.West, Denomination.Diamonds, value); }
    public int? OptimalTricksWestClubs { get => GetOptimalTricks(PlayerDirection.West, Denomination.Clubs); set => SetOptimalTricks(PlayerDirection.West, Denomination.Clubs, value); }
    public int? OptimalTricksWestNoTrump { get => GetOptimalTricks(PlayerDirection.West, Denomination.NoTrump); set => SetOptimalTricks(PlayerDirection.West, Denomination.NoTrump, value); }

    /// <summary>The par score from North-South's view, set by the double-dummy analysis with best contracts.</summary>
    public int? ParScore { get; set; }

    /// <summary>True when no seat holds a card.</summary>
    public bool IsEmpty => Seats.All(seat => Suits.All(suit => (GetSuit(seat, suit) ?? CardFlags.None) == CardFlags.None));

    /// <summary>True when every seat holds 13 cards and the four hands together hold each card once.</summary>
    public bool IsNotEmptyAndValid() =>
        Suits.All(suit => Seats.Aggregate(CardFlags.None, (all, seat) => all | (GetSuit(seat, suit) ?? CardFlags.None)) == AllCards
                          && Seats.Sum(seat => CountCards(GetSuit(seat, suit))) == 13)
        && Seats.All(seat => Suits.Sum(suit => CountCards(GetSuit(seat, suit))) == 13);

    private static int CountCards(CardFlags? holding) => System.Numerics.BitOperations.PopCount((uint)(holding ?? CardFlags.None));

    public static CardFlags? SetCard(List<CardFlags> cards) => cards.Aggregate(CardFlags.None, (holding, card) => holding | card);

    /// <summary>The cards of a suit that none of the three given holdings has.</summary>
    public static CardFlags? CalculateRemainingHand(CardFlags? first, CardFlags? second, CardFlags? third) =>
        AllCards & ~((first ?? CardFlags.None) | (second ?? CardFlags.None) | (third ?? CardFlags.None));

    public CardFlags? GetSuit(PlayerDirection owner, Suit suit) => (owner, suit) switch
    {
        (PlayerDirection.North, Suit.Spades) => NorthSpades,
        (PlayerDirection.North, Suit.Hearts) => NorthHearts,
        (PlayerDirection.North, Suit.Diamonds) => NorthDiamonds,
        (PlayerDirection.North, Suit.Clubs) => NorthClubs,
        (PlayerDirection.East, Suit.Spades) => EastSpades,
        (PlayerDirection.East, Suit.Hearts) => EastHearts,
        (PlayerDirection.East, Suit.Diamonds) => EastDiamonds,
        (PlayerDirection.East, Suit.Clubs) => EastClubs,
        (PlayerDirection.South, Suit.Spades) => SouthSpades,
        (PlayerDirection.South, Suit.Hearts) => SouthHearts,
        (PlayerDirection.South, Suit.Diamonds) => SouthDiamonds,
        (PlayerDirection.South, Suit.Clubs) => SouthClubs,
        (PlayerDirection.West, Suit.Spades) => WestSpades,
        (PlayerDirection.West, Suit.Hearts) => WestHearts,
        (PlayerDirection.West, Suit.Diamonds) => WestDiamonds,
        (PlayerDirection.West, Suit.Clubs) => WestClubs,
        _ => null
    };

    public void SetSuit(PlayerDirection owner, Suit suit, CardFlags? cards)
    {
        switch (owner, suit)
        {
            case (PlayerDirection.North, Suit.Spades): NorthSpades = cards; break;
            case (PlayerDirection.North, Suit.Hearts): NorthHearts = cards; break;
            case (PlayerDirection.North, Suit.Diamonds): NorthDiamonds = cards; break;
            case (PlayerDirection.North, Suit.Clubs): NorthClubs = cards; break;
            case (PlayerDirection.East, Suit.Spades): EastSpades = cards; break;
            case (PlayerDirection.East, Suit.Hearts): EastHearts = cards; break;
            case (PlayerDirection.East, Suit.Diamonds): EastDiamonds = cards; break;
            case (PlayerDirection.East, Suit.Clubs): EastClubs = cards; break;
            case (PlayerDirection.South, Suit.Spades): SouthSpades = cards; break;
            case (PlayerDirection.South, Suit.Hearts): SouthHearts = cards; break;
            case (PlayerDirection.South, Suit.Diamonds): SouthDiamonds = cards; break;
            case (PlayerDirection.South, Suit.Clubs): SouthClubs = cards; break;
            case (PlayerDirection.West, Suit.Spades): WestSpades = cards; break;
            case (PlayerDirection.West, Suit.Hearts): WestHearts = cards; break;
            case (PlayerDirection.West, Suit.Diamonds): WestDiamonds = cards; break;
            case (PlayerDirection.West, Suit.Clubs): WestClubs = cards; break;
        }
    }

    /// <summary>Makes every holding an empty suit.</summary>
    public void ClearToVoids()
    {
        foreach (var seat in Seats)
        {
            foreach (var suit in Suits)
            {
                SetSuit(seat, suit, CardFlags.None);
            }
        }
    }

    /// <summary>The seat holding each card, keyed by suit and rank.</summary>
    public Dictionary<(Suit Suit, CardFlags Card), PlayerDirection> GetOwnerForCards() =>
        Seats.SelectMany(seat => Suits.SelectMany(suit => CardSymbols.Ranks
                .Where(card => ((GetSuit(seat, suit) ?? CardFlags.None) & card) != 0)
                .Select(card => (Key: (suit, card), Seat: seat))))
            .ToDictionary(owner => owner.Key, owner => owner.Seat);

    /// <summary>Every card of the deal with the seat that holds it, suit by suit.</summary>
    public IEnumerable<DomainTypes.BridgeCards> NextSuitOfCards() =>
        GetOwnerForCards().Select(owner => new DomainTypes.BridgeCards(owner.Value, owner.Key.Suit, Extensions.CardFlagsExtensions.ToCardNumber(owner.Key.Card)));

    /// <summary>High-card points per seat: ace 4, king 3, queen 2, jack 1.</summary>
    public Dictionary<PlayerDirection, int> GetHonourCountPointsDictionary() =>
        Seats.ToDictionary(seat => seat, seat => Suits.Sum(suit =>
        {
            var holding = GetSuit(seat, suit) ?? CardFlags.None;
            return (holding.HasFlag(CardFlags.Ace) ? 4 : 0) + (holding.HasFlag(CardFlags.King) ? 3 : 0)
                + (holding.HasFlag(CardFlags.Queen) ? 2 : 0) + (holding.HasFlag(CardFlags.Jack) ? 1 : 0);
        }));

    public int? GetOptimalTricks(PlayerDirection declarer, Denomination denomination) =>
        _optimalTricks.TryGetValue((declarer, denomination), out var tricks) ? tricks : null;

    public void SetOptimalTricks(PlayerDirection declarer, Denomination denomination, int? tricks) => _optimalTricks[(declarer, denomination)] = tricks;

    public Dictionary<(PlayerDirection Declarer, Denomination Denomination), int?> GetOptimalTricksDictionary() =>
        Seats.SelectMany(seat => Denominations.Select(denomination => (seat, denomination)))
            .ToDictionary(key => key, key => GetOptimalTricks(key.seat, key.denomination));

    /// <summary>True when all twenty double-dummy values are trick counts (0 to 13).</summary>
    public bool HasCalculatedOptimalTricks() => GetOptimalTricksDictionary().Values.All(tricks => tricks is >= 0 and <= 13);
}
