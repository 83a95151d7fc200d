namespace BM3Infrastructure.Enums;

// Members spelled more than one way across the code share one value.
public enum B3I_Direction
{
    None = 0, NotDefined = None, NotSpecified = None, Undertermined = None, Unknown = None,
    North = 1, N = North, NorthPlayer = North,
    East = 2, E = East, EastPlayer = East,
    South = 3, S = South, SouthPlayer = South,
    West = 4, W = West, WestPlayer = West,
    NS = 5, Ns = NS, NorthSouth = NS, fromNS = NS,
    EW = 6, EastWest = EW,
    All = 7, ToBridgemate = All,
    PairHN = 8, PairHE = 9, PairHS = 10, PairHW = 11
}

public enum B3I_ScoringSide
{
    Unknown = 0, None = Unknown, NoSide = Unknown, NotDefined = Unknown, Undefined = Unknown, Undertermined = Unknown, Undetermined = Unknown,
    NS = 1, NorthSouth = NS,
    EW = 2, EastWest = EW,
    Both = 3, Neutral = 4
}

public enum B3I_Source
{
    Unknown = 0, BCS, BCSCentralCommunicationServer, BWS, Bws = BWS, Bwsdb, Db, CalculatedInternally, External, Manager, Master,
    ScoringProgram, TableManager, TableServer, WinformsUI, Bm2, bridgemate__v2_2, Manual, Online, Ui, SystemEmpty, Federation,
    ReceivedFromDevice, Bridgemate2, Bridgemate2Server, BAS_350
}

public enum B3I_Moment
{
    Unknown = 0, NotSpecified = Unknown, POST_UNKNOWN = Unknown, Placeholder, AtStart, Start = AtStart, BeforeOfficialStartOfSession, PreRound,
    BeforePlay, Live, Clock, Scoreboard, Changed, AfterCalculation, Close, EndSitout, ViewingBoards
}

public enum B3I_Suit { Undefined = 0, NotDefined = Undefined, NotDenominated = Undefined, Clubs = 1, Diamonds = 2, Hearts = 3, Spades = 4 }

public enum B3I_Denomination { Undefined = 0, Unknown = Undefined, Clubs = 1, Diamonds = 2, Hearts = 3, Spades = 4, NoTrump = 5, NotTrump = NoTrump }

public enum B3I_Stake { Undoubled = 0, NotDefined = Undoubled, Passed = Undoubled, Doubled = 1, Redoubled = 2 }

public enum B3I_CardRank
{
    Undefined = 0, None = Undefined, NotSet = Undefined,
    Two = 2, R2 = Two, Three = 3, R3 = Three, Four = 4, R4 = Four, Five = 5, R5 = Five, Six = 6, R6 = Six, Seven = 7, R7 = Seven,
    Eight = 8, R8 = Eight, Nine = 9, R9 = Nine, Ten = 10, R10 = Ten, Jack = 11, R11 = Jack, Queen = 12, R12 = Queen,
    King = 13, R13 = King, Ace = 14, R14 = Ace
}

public enum B3I_ContractLevel
{
    Pass = 0, ContractPass = Pass, Passed = Pass,
    Level1 = 1, Contract1 = Level1, Level2 = 2, Level3 = 3, Level4 = 4, Level5 = 5, Level6 = 6, Level7 = 7, Contract7 = Level7,
    NotPlayed = 8, ContractNoPlay = NotPlayed, CancelledBoard = NotPlayed,
    Artificial40 = 9, ContractAverageMinus = Artificial40,
    Artificial50 = 10, ContractAverage = Artificial50, AvgScoring = Artificial50,
    Artificial60 = 11, ContractAveragePlus = Artificial60
}
