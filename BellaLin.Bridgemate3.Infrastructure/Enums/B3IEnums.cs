namespace BM3Infrastructure.Enums;

// Members spelled more than one way across the code share one value.
public enum B3I_Direction
{
    None = 0, NotDefined = None, NotSpecified = None, Undertermined = None, Unknown = None,
    North = 1, N = North, NorthPlayer = North, PairHN = North,
    East = 2, E = East, EastPlayer = East, PairHE = East,
    South = 3, S = South, SouthPlayer = South, PairHS = South,
    West = 4, W = West, WestPlayer = West, PairHW = West,
    NS = 5, Ns = NS, NorthSouth = NS, fromNS = NS,
    EW = 6, EastWest = EW,
    All = 7, ToBridgemate = All,
    DatabaseToMonitor = 8, Here = 9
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
    ReceivedFromDevice, Bridgemate2, Bridgemate2Server, BAS_350, Bcs = BCS,
    AdminForUser, App, AppServer, AppWindow, B2_Server, B3_Client, B3_Server, BcsCoreLib, BcsInterface, Bm3, Bridgemate, Bridgemate2_Client,
    Bridgemate3, Bridgemate3WinUI, BridgemateAppServer, BridgemateServer, BridgemateServer3, Communication, Connect, DapperProvider, Database,
    FromHandRecordFile, Generic, Invalid, Local_scoring, Managed_Internal, Mediator, Miscellaneous, MobileScanDevice, Mock, MockServer, Mocking,
    Net7Client, Other, Scoring, Server, Synthetic, Test, UISpecific, UserInterface, Viewmodel, WinUI
}

public enum B3I_Moment
{
    Unknown = 0, NotSpecified = Unknown, POST_UNKNOWN = Unknown, Placeholder, AtStart, Start = AtStart, BeforeOfficialStartOfSession, PreRound,
    BeforePlay, Live, Clock, Scoreboard, Changed, AfterCalculation, Close, EndSitout, ViewingBoards,
    StartOfRound, AfterArrivals, BoardPlayIn, Current, Later, OnOrAfter, Round
}

public enum B3I_Suit { Undefined = 0, NotDefined = Undefined, NotDenominated = Undefined, Clubs = 1, Diamonds = 2, Hearts = 3, Spades = 4 }

public enum B3I_Denomination
{
    Undefined = 0, Unknown = Undefined, AllPass = Undefined, Clubs = 1, Club = Clubs, Diamonds = 2, Diamond = Diamonds, Hearts = 3, Heart = Hearts,
    Spades = 4, Spade = Spades, NoTrump = 5, NotTrump = NoTrump
}

public enum B3I_Stake { Undoubled = 0, NotDefined = Undoubled, Passed = Undoubled, NoStake = Undoubled, Normal = Undoubled, Doubled = 1, Double = Doubled, Redoubled = 2 }

public enum B3I_CardRank
{
    Undefined = 0, None = Undefined, NotSet = Undefined, NoCard = Undefined, AllPass = 1,
    Two = 2, R2 = Two, Three = 3, R3 = Three, Four = 4, R4 = Four, Five = 5, R5 = Five, Six = 6, R6 = Six, Seven = 7, R7 = Seven,
    Eight = 8, R8 = Eight, Nine = 9, R9 = Nine, Ten = 10, R10 = Ten, Jack = 11, R11 = Jack, Queen = 12, R12 = Queen,
    King = 13, R13 = King, Ace = 14, R14 = Ace
}

public enum B3I_ContractLevel
{
    Pass = 0, ContractPass = Pass, Passed = Pass,
    Level1 = 1, Contract1 = Level1, One = Level1, Level2 = 2, Two = Level2, Level3 = 3, Level4 = 4, Four = Level4, Level5 = 5, Level6 = 6, Level7 = 7, Contract7 = Level7,
    NotPlayed = 8, ContractNoPlay = NotPlayed, CancelledBoard = NotPlayed,
    Artificial40 = 9, ContractAverageMinus = Artificial40, Forty = Artificial40,
    Artificial50 = 10, ContractAverage = Artificial50, AvgScoring = Artificial50, Fifty = Artificial50,
    Artificial60 = 11, ContractAveragePlus = Artificial60, Sixty = Artificial60, AllPass
}
