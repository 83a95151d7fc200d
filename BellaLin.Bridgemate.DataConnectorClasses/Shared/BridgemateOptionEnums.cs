// The Bridgemate II/3 option enums (namespace of the infrastructure interfaces),
// kept in this assembly because the settings DTOs here are typed with them. Names spelled two ways share one value, and so
// do the names that a settings page, its descriptions and the Bridgemate II client give one option.
namespace BellaLin.Bridgemate3.Infrastructure.Interfaces;

public enum Bm2PointScorePerspectiveOption { NorthSouth = 0, North_South = NorthSouth, Declarer = 1 }
public enum BM2ResultEntryMethod { TricksWon = 0, NumberOfTricks = TricksWon, UpAndDownTricks = 1, UpDownTricks = UpAndDownTricks, AmericanStyle = 2 }
public enum Bm2ContractRepresentationOption { Symbols = 0, Text = 1, Letters = Text }
public enum Bm2ResultsOverviewOption
{
    Traveler4Lines1Column = 0, Traveler6Lines1Column, Traveler6Lines2Columns, Frequency4Lines1Column, Frequency6Lines2Columns, Frequency6Lines2ColumnsNoOwnScore,
    IpPercentageMp = Frequency6Lines2ColumnsNoOwnScore, ByContractLevel = IpPercentageMp, TableResultAndTrendMp = Frequency6Lines2Columns, ByContractStakeAndValue = TableResultAndTrendMp,
    DirectionMp = Frequency4Lines1Column, ByContractStake = DirectionMp, IpPercentageIp = Traveler6Lines1Column, ByContractLevelAndResult = IpPercentageIp,
    DirectionIp = Traveler6Lines2Columns, ByContractStakeValueResult = DirectionIp, PointsIp = Traveler4Lines1Column, ByContractStakeResult = PointsIp
}
public enum Bm2ShowPlayerNamesOption { Default = 0, NoNames = Default, DontShowNames = NoNames, FirstHand, FirstRoundOnly = FirstHand, EveryHand, EachRound = EveryHand }
public enum Bm2ShowRankingOption
{
    NoRanking = 0, DoNotShow = NoRanking, Continuously, ShowAfterEachRound = Continuously, Ranking = Continuously, EndOfSession, ShowAfterLastRoundOnly = EndOfSession,
    RankingSimple = EndOfSession
}
public enum Bm2SummaryPointOption { MatchPoints = 0, NorthSouth = MatchPoints, Percentage = MatchPoints, ImpPoints = 1, TableResult = ImpPoints, Matchpoints = ImpPoints, NoSummary }
public enum Bm2PairNumberEntryOption { NotNeeded = 0, NoEntry = NotNeeded, Optional, ObligatoryToStart, EntryRequired = ObligatoryToStart }
public enum Bm2NumberValidationOption { Disabled = 0, Enabled = 1 }
public enum Bm2NameSource { Disabled = 0, Enabled = 1 }
public enum Bm2EnterHandrecordWhenOption { EveryRound = 0, EndOfRound = EveryRound, EveryBoard = 1, EndOfBoard = EveryBoard, DoNotEnter }
public enum Bm2ScoreRecapOption { Disabled = 0, NoScoreRecap = Disabled, Enabled, ScoreRecap = Enabled, AutoScoreRecap, Automatic = AutoScoreRecap }

public enum BM3ResultEntryMethod { UpDownTricks = 0, ManualEntry = UpDownTricks, TotalTricks, GenerateResults = TotalTricks, American, ManualEntryWithCalculation = American }
public enum Bm3LeadCardEntryOption
{
    Bm3LeadCardEntryOption_Disabled = 0, Optional = Bm3LeadCardEntryOption_Disabled, Bm3LeadCardEntryOption_NoValidation, OnlyResult = Bm3LeadCardEntryOption_NoValidation,
    Bm3LeadCardEntryOption_ValidateMustComply, LeadResult = Bm3LeadCardEntryOption_ValidateMustComply, Bm3LeadCardEntryOption_ValidateNoCompliance,
    Mandatory = Bm3LeadCardEntryOption_ValidateNoCompliance
}
public enum Bm3PlayerRegistrationOption
{
    Bm3PlayerRegistrationOption_Disabled = 0, RegistrationDisabled = Bm3PlayerRegistrationOption_Disabled, Bm3PlayerRegistrationOption_FirstRoundOnly,
    EnterBeforeXchg = Bm3PlayerRegistrationOption_FirstRoundOnly, Bm3PlayerRegistrationOption_AllRounds, EnterAfterXchg = Bm3PlayerRegistrationOption_AllRounds
}
public enum Bm3PlayerRegistrationOptionDuringPlay { Disabled = 0, RegistrationDisabled = Disabled, Enabled = 1, RegistrationEnabled = Enabled }
public enum Bm3PlayerNumberMandatoryOption { Disabled = 0, RegistrationNotMandatory = Disabled, Enabled = 1, RegistrationMandatory = Enabled }
public enum BM3ConfirmNPOption { Disabled = 0, ConfirmNPDisabled = Disabled, Enabled = 1, ConfirmNPEnabled = Enabled }
public enum BM3TdCallOption { Disabled = 0, DisableTdCall = Disabled, Enabled = 1, AllowTdCall = Enabled }
public enum Bm3RankingDisplayOption
{
    Bm3_RankingDisplay_Off = 0, Hide = Bm3_RankingDisplay_Off, Bm3_RankingDisplay_EachRound, SectionRanking = Bm3_RankingDisplay_EachRound,
    Bm3_RankingDisplay_LastRoundOnly, Overall = Bm3_RankingDisplay_LastRoundOnly, Bm3_RankingDisplay_Always, MitchellType = Bm3_RankingDisplay_Always
}
public enum Bm3ResultReentryOption { Disabled = 0, NoReentry = Disabled, Enabled = 1, Reentry = Enabled }
public enum Bm3NextRoundSeatingOption { Disabled = 0, Hide = Disabled, Enabled = 1, Show = Enabled }
public enum Bm3ScoreRecapOption
{
    Bm3ScoreRecapOption_Disabled = 0, Hide = Bm3ScoreRecapOption_Disabled, Bm3ScoreRecapOption_EnabledAtEndOfRoundOnly,
    ShowBIT = Bm3ScoreRecapOption_EnabledAtEndOfRoundOnly, Bm3ScoreRecapOption_Always, ShowPlayerUI = Bm3ScoreRecapOption_Always
}
public enum Bm3ViewPercentagesOption { Disabled = 0, HidePercentages = Disabled, Enabled = 1, ShowPercentages = Enabled }
public enum Bm3ViewResultsOption
{
    Bm3ViewResultsOption_Disabled = 0, Hide = Bm3ViewResultsOption_Disabled, Bm3ViewResultsOption_OwnResultOnly, NoComplementaryScores = Bm3ViewResultsOption_OwnResultOnly,
    Bm3ViewResultsOption_OwnResultAndOtherResults, ComplementaryScores = Bm3ViewResultsOption_OwnResultAndOtherResults, Bm3ViewResultsOption_AtEndOfRound,
    ShowResultToPlayer = Bm3ViewResultsOption_AtEndOfRound
}
public enum Bm3SessionSummaryOption { Disabled = 0, Hide = Disabled, Enabled = 1, Show = Enabled }
public enum Bm3ScoreColumnOption
{
    Bm3ScoreColumnOption_NSOnly = 0, NorthSouthColumn = Bm3ScoreColumnOption_NSOnly, Bm3ScoreColumnOption_NSAndEW, EastWestColumn = Bm3ScoreColumnOption_NSAndEW
}
public enum Bm3LanguageOption { English = 0, Dutch, French, German, Italian, Spanish, NorwegianBokmål }
public enum Bm3ViewHandrecordOption
{
    Disabled = 0, Bm3ViewHandrecordOption_Disabled = Disabled, RequireTdConfirmation = Disabled, Enabled = 1, Bm3ViewHandrecordOption_Enabled = Enabled, AllowViewing = Enabled
}
public enum Bm3EnterHandrecordOption
{
    Bm3EnterHandrecordOption_Disabled = 0, AllowEnter = Bm3EnterHandrecordOption_Disabled, Bm3HandrecordOption_AtEndOfRound, WithOkButtonTap = Bm3HandrecordOption_AtEndOfRound,
    Bm3HandrecordOption_AtEndOfBoard, TDConfirmationRequested = Bm3HandrecordOption_AtEndOfBoard
}
public enum BM3StartingPositionsOption { AllowChangesStartingPositions = 0, DisableStartingPositions = 1 }
public enum BM3PlayerViewOption { NorthOnTop = 0, Hide = NorthOnTop, NorthOnTheBottom, Show = NorthOnTheBottom }
