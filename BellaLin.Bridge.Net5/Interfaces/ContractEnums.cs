namespace BellaLin.Bridge.Net5.Interfaces;

/// <summary>
/// Levels 1 to 7 by number. The results without a played contract take the numbers of the Bridgemate II result codes:
/// a pass 8, a board not played 10, an artificial score 14.
/// </summary>
public enum ContractLevel
{
    Undefined = 0,
    One = 1,
    Two = 2,
    Three = 3,
    Four = 4,
    Five = 5,
    Six = 6,
    Seven = 7,
    Eight = 8,
    Ten = 10,
    Fourteen = 14,
    Pass = Eight,
    NoPlay = Ten,
    CancelledBoard = NoPlay,
    Artificial = Fourteen,
    ArtificialScore = Artificial
}

public enum ContractStake
{
    Undoubled = 0,
    None = Undoubled,
    Passed = Undoubled,
    Doubled = 1,
    Redoubled = 2
}

/// <summary>The number of tricks declarer took, 0 to 13.</summary>
public enum ContractTricksMade
{
    UnKnown = -1
}

/// <summary>An artificial result of 40, 50 or 60 percent (One, Two, Three).</summary>
public enum ArtificialScoreType
{
    NoArtificialScore = 0,
    Artificial40 = 1,
    Artificial50 = 2,
    Artificial60 = 3,
    One = Artificial40,
    Two = Artificial50,
    Three = Artificial60,
    NormalScoring = 4,
    AvgScoring = 5,
    FixedScoring = 6
}

public enum PairDirection
{
    None = 0,
    NorthSouth = 1,
    EastWest = 2
}

/// <summary>A declarer seat (the values of PlayerDirection) or only a declaring side.</summary>
public enum PairOrPlayerDirection
{
    None = 0,
    North = 1,
    East = 2,
    South = 3,
    West = 4,
    NorthSouth = 5,
    EastWest = 6
}

/// <summary>A player's place in a pair: the first (North or East) or second (South or West) player.</summary>
public enum PlayerInPairDirection
{
    Undertermined = 0,
    Top = 1,
    Bottom = 2,
    InSwitchedPair = 3,
    Player1 = Top,
    Player2 = Bottom,
    NS = Top,
    EW = Bottom
}
