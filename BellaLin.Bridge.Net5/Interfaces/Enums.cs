using System;

namespace BellaLin.Bridge.Net5.Interfaces;

/// <summary>Clubs = 1 up to Spades = 4, the numbering the fixed-width hand-record formats count with.</summary>
public enum Suit
{
    None = 0,
    Clubs = 1,
    Diamonds = 2,
    Hearts = 3,
    Spades = 4,
    NOTRUMP = 5,
    NoSuit = None,
    Club = Clubs,
    Diamond = Diamonds,
    Heart = Hearts,
    Spade = Spades,
    CLUBS = Clubs,
    DIAMONDS = Diamonds,
    HEARTS = Hearts,
    SPADES = Spades
}

/// <summary>The suits in their order, then NoTrump = 5.</summary>
public enum Denomination
{
    None = 0,
    Clubs = 1,
    Diamonds = 2,
    Hearts = 3,
    Spades = 4,
    NoTrump = 5,
    NT = NoTrump,
    CLUBS = Clubs,
    DIAMONDS = Diamonds,
    HEARTS = Hearts,
    SPADES = Spades
}

/// <summary>North = 1 clockwise to West = 4; the play roles name the seats as seen with declarer North.</summary>
public enum PlayerDirection
{
    None = 0,
    North = 1,
    East = 2,
    South = 3,
    West = 4,
    NotDefined = None,
    Declarer = North,
    LeftHandDefender = East,
    Dummy = South,
    RightHandDefender = West
}

[Flags]
public enum VulnerabilityFlags
{
    None = 0,
    VulnerableNorthSouth = 1,
    VulnerableEastWest = 2,
    NorthSouth = VulnerableNorthSouth,
    EastWest = VulnerableEastWest,
    Both = VulnerableNorthSouth | VulnerableEastWest
}
