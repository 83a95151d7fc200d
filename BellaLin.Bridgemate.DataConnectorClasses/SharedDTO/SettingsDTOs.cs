using BellaLin.Bridgemate3.Infrastructure.Interfaces;

namespace BellaLin.Bridgemate.DataConnectorClasses.SharedDTO;

/// <summary>The Bridgemate II settings of one section.</summary>
public class Bridgemate2SettingsDTO
{
    public string SessionGuid { get; set; }
    public string SectionLetters { get; set; }
    public int AutopoweroffTime { get; set; }
    public bool AutoShutDownBPC { get; set; }
    public bool BM2AutoBoardNumber { get; set; }
    public bool BM2AutoShowScoreRecap { get; set; }
    public bool BM2ConfirmNP { get; set; }
    public bool BM2EnterHandRecord { get; set; }
    public Bm2EnterHandrecordWhenOption BM2EnterHandRecordWhen { get; set; }
    public bool BM2FirstBoardManually { get; set; }
    public bool BM2GameSummary { get; set; }
    public Bm2NameSource BM2NameSource { get; set; }
    public bool BM2NextSeatings { get; set; }
    public bool BM2NumberEntryEachRound { get; set; }
    public bool BM2NumberEntryPreloadValues { get; set; }
    public Bm2PairNumberEntryOption BM2PairNumberEntry { get; set; }
    public string BM2PINcode { get; set; }
    public Bm2ShowRankingOption BM2Ranking { get; set; }
    public bool BM2RecordBidding { get; set; }
    public bool BM2RecordPlay { get; set; }
    public bool BM2RemainingBoards { get; set; }
    public bool BM2ResetFunctionKey { get; set; }
    public Bm2ResultsOverviewOption BM2ResultsOverview { get; set; }
    public bool BM2ScoreCorrection { get; set; }
    public bool BM2ScoreRecap { get; set; }
    public bool BM2ShowHands { get; set; }
    public Bm2ShowPlayerNamesOption BM2ShowPlayerNames { get; set; }
    public Bm2SummaryPointOption BM2SummaryPoints { get; set; }
    public bool BM2TDCall { get; set; }
    public bool BM2TextBasedNumber { get; set; }
    public bool BM2ValidateLeadCard { get; set; }
    public bool BM2ValidateRecording { get; set; }
    public bool BM2ViewHandRecord { get; set; }
    public bool BoardOrderVerification { get; set; }
    public BM2ResultEntryMethod EnterResultsMethod { get; set; }
    public bool GroupSections { get; set; }
    public bool HandRecordValidation { get; set; }
    public bool IntermediateResults { get; set; }
    public bool LeadCard { get; set; }
    public int MaximumResults { get; set; }
    public bool MemberNumbers { get; set; }
    public bool MemberNumbersNoBlankEntry { get; set; }
    public Bm2NumberValidationOption NumberValidation { get; set; }
    public bool RepeatResults { get; set; }
    public Bm2PointScorePerspectiveOption ScorePoints { get; set; }
    public Bm2ContractRepresentationOption ShowContract { get; set; }
    public bool ShowOwnResult { get; set; }
    public bool ShowPairNumbers { get; set; }
    public bool ShowPercentage { get; set; }
    public bool ShowResults { get; set; }
    public int VerificationTime { get; set; }
}

/// <summary>The Bridgemate 3 settings of one section.</summary>
public partial class Bridgemate3SettingsDTO
{
    public string SessionGuid { get; set; }
    public string SectionLetters { get; set; }
    public byte BM3AudioVolume { get; set; }
    public byte BM3ScreenDimMode { get; set; }
    public Bm3LanguageOption BM3Language { get; set; }
    public Bm3LeadCardEntryOption BM3LeadCardEntry { get; set; }
    public Bm3NextRoundSeatingOption BM3NextSeatings { get; set; }
    public Bm3PlayerRegistrationOption BM3PlayerNumberEntry { get; set; }
    public Bm3PlayerRegistrationOptionDuringPlay BM3PlayerNumberEntryDuringPlay { get; set; }
    public BM3StartingPositionsOption BM3StartingPositions { get; set; }
    public BM3PlayerViewOption BM3PlayerView { get; set; }
    public Bm3RankingDisplayOption BM3Ranking { get; set; }
    public BM3ResultEntryMethod BM3ResultMethod { get; set; }
    public Bm3ResultReentryOption BM3BoardResultReentry { get; set; }
    public Bm3ScoreRecapOption BM3ScoreRecap { get; set; }
    public byte BM3ScreenBrightness { get; set; }
    public byte BM3ScreenOffMode { get; set; }
    public byte BM3SleepMode { get; set; }
    public BM3TdCallOption BM3TDCall { get; set; }
    public BM3ConfirmNPOption BM3ConfirmNP { get; set; }
    public string BM3PINcode { get; set; }
    public Bm3ViewPercentagesOption BMViewPercentages { get; set; }
    public Bm3ScoreColumnOption BM3ScoreColum { get; set; }
    public Bm3ViewResultsOption BM3ViewResults { get; set; }
}
