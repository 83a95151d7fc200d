// Owned by the "infrastructure" helper: the Bridgemate II/3 option enums (namespace of the infrastructure interfaces),
// kept in this assembly because the settings DTOs here are typed with them.
namespace BellaLin.Bridgemate3.Infrastructure.Interfaces;

public enum Bm2PointScorePerspectiveOption { NorthSouth = 0, North_South = NorthSouth, Declarer = 1 }
public enum BM2ResultEntryMethod { TricksWon = 0, UpAndDownTricks = 1, AmericanStyle = 2 }
public enum Bm2ContractRepresentationOption { Symbols = 0, Text = 1 }
public enum Bm2ResultsOverviewOption
{
    Traveler4Lines1Column = 0, Traveler6Lines1Column, Traveler6Lines2Columns, Frequency4Lines1Column, Frequency6Lines2Columns, Frequency6Lines2ColumnsNoOwnScore
}
public enum Bm2ShowPlayerNamesOption { Default = 0, NoNames, FirstHand, EveryHand }
public enum Bm2ShowRankingOption { NoRanking = 0, Continuously, EndOfSession }
public enum Bm2SummaryPointOption { MatchPoints = 0, ImpPoints = 1 }
public enum Bm2PairNumberEntryOption { NotNeeded = 0, Optional, ObligatoryToStart }
public enum Bm2NumberValidationOption { Disabled = 0, Enabled = 1 }
public enum Bm2NameSource { Disabled = 0, Enabled = 1 }
public enum Bm2EnterHandrecordWhenOption { EveryRound = 0, EveryBoard = 1 }
public enum Bm2ScoreRecapOption { Disabled = 0, Enabled, AutoScoreRecap }

public enum BM3ResultEntryMethod { Disabled = 0, Enabled = 1 }
public enum Bm3LeadCardEntryOption { Disabled = 0, Enabled = 1 }
public enum Bm3PlayerRegistrationOption { Disabled = 0, Enabled = 1 }
public enum Bm3PlayerRegistrationOptionDuringPlay { Disabled = 0, Enabled = 1 }
public enum Bm3PlayerNumberMandatoryOption { Disabled = 0, Enabled = 1 }
public enum BM3ConfirmNPOption { Disabled = 0, Enabled = 1 }
public enum BM3TdCallOption { Disabled = 0, Enabled = 1 }
public enum Bm3RankingDisplayOption { Disabled = 0, Enabled = 1 }
public enum Bm3ResultReentryOption { Disabled = 0, Enabled = 1 }
public enum Bm3NextRoundSeatingOption { Disabled = 0, Enabled = 1 }
public enum Bm3ScoreRecapOption { Disabled = 0, Enabled = 1 }
public enum Bm3ViewPercentagesOption { Disabled = 0, Enabled = 1 }
public enum Bm3ViewResultsOption { Disabled = 0, Enabled = 1 }
public enum Bm3SessionSummaryOption { Disabled = 0, Enabled = 1 }
public enum Bm3ScoreColumnOption { Disabled = 0, Enabled = 1 }
public enum Bm3LanguageOption { English = 0, Dutch, French, German, Italian, Spanish, NorwegianBokm }
public enum Bm3ViewHandrecordOption { Disabled = 0, Enabled = 1 }
public enum Bm3EnterHandrecordOption { Disabled = 0, Enabled = 1 }
public enum BM3StartingPositionsOption { Disabled = 0, Enabled = 1 }
public enum BM3PlayerViewOption { Disabled = 0, Enabled = 1 }
