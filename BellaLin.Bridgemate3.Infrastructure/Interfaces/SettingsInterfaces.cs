using System;
using System.Collections.Generic;
using BM3Infrastructure.Enums;

namespace BellaLin.Bridgemate3.Infrastructure.Interfaces;

public struct SaveRecordsResult
{
    public bool Success { get; set; }
    public int NumberOfInsertedRecords { get; set; }
    public int NumberOfUpdatedRecords { get; set; }

    public CommunicationResult GetCommunicationResult() => Success ? CommunicationResult.Success : CommunicationResult.DatabaseWriteError;
}

public enum UpdateRequest
{
    None = 0, KeepAlive, UpdateFromRound, UpdateSettings, UpdateSettingsOnBridgemate = UpdateSettings, ResetTable, ResetBridgemate = ResetTable,
    DeleteSection, DeleteTable = DeleteSection, DeleteMovements, HandrecordUpdate, Handrecords = HandrecordUpdate
}

public enum DateScoreCalculationOption { DoNotChange = 0, NoDateCorrection = DoNotChange, ShowResultsAs88_100Percent, ShowResultsAs49_95Percent, ShowResultsAs60_156Percent, DateScore10, Weko }

public enum Bm3KeepAliveOption { None = 0, Continue = None, KeepAlive, StopAtEndOfRound, OnMovement }
/// <summary>Bar ordering off (standard, alphabetical) or on (numerical).</summary>
public enum Bm3BarOrderingOption { StandardOrder = 0, Alphabetical = StandardOrder, BarOrder = 1, Numerical = BarOrder }
/// <summary>Where device settings come from.</summary>
public enum SettingsSource { None = 0, Automatic, Auto = Automatic, ApplicationSettings, FromAppSettings = ApplicationSettings, Profile, ScoringFile, LocalSettings, BridgemateType, PreferredSettings, Restart }

public enum Bm3HaltPlayOption { Disabled = 0, Enabled = 1 }

public interface IScoreSettings
{
    bool GiveAverageIfNoComparableScores { get; set; }
    DateScoreCalculationOption DateScoreCalculationOption { get; set; }
    int AveragePlusButlerImps { get; set; }
    int AveragePlusCrossImps { get; set; }
    bool ShowTotalCrossImps { get; set; }
    IScoreSettings DefaultSettings { get; }
}

/// <summary>Settings for the devices at the tables (either generation).</summary>
public interface IBridgemateSettings { }

/// <summary>Score settings when none are stored: the defaults.</summary>
public class EmptyScoreSettings : IScoreSettings
{
    public bool GiveAverageIfNoComparableScores { get; set; } = true;
    public DateScoreCalculationOption DateScoreCalculationOption { get; set; }
    public int AveragePlusButlerImps { get; set; } = 2;
    public int AveragePlusCrossImps { get; set; } = 2;
    public bool ShowTotalCrossImps { get; set; }
    public IScoreSettings DefaultSettings => this;
}

public interface IBridgemate2Settings : IBridgemateSettings
{
    bool? ShowResults { get; set; }
    bool? ShowOwnResult { get; set; }
    bool? RepeatResults { get; set; }
    int? MaximumResults { get; set; }
    bool? ShowPercentage { get; set; }
    bool? GroupSections { get; set; }
    Bm2PointScorePerspectiveOption? ScorePoints { get; set; }
    BM2ResultEntryMethod? EnterResultsMethod { get; set; }
    bool? ShowPairNumbers { get; set; }
    bool? IntermediateResults { get; set; }
    int? AutopoweroffTime { get; set; }
    int? VerificationTime { get; set; }
    Bm2ContractRepresentationOption? ShowContract { get; set; }
    bool? LeadCard { get; set; }
    bool? MemberNumbers { get; set; }
    bool? MemberNumbersNoBlankEntry { get; set; }
    bool? BoardOrderVerification { get; set; }
    bool? HandRecordValidation { get; set; }
    string BM2PINcode { get; set; }
    bool? BM2ConfirmNP { get; set; }
    bool? BM2RemainingBoards { get; set; }
    bool? BM2NextSeatings { get; set; }
    bool? BM2ScoreRecap { get; set; }
    bool? BM2AutoShowScoreRecap { get; set; }
    bool? BM2ScoreCorrection { get; set; }
    bool? BM2AutoBoardNumber { get; set; }
    bool? BM2FirstBoardManually { get; set; }
    bool? BM2ValidateLeadCard { get; set; }
    Bm2ResultsOverviewOption? BM2ResultsOverview { get; set; }
    Bm2ShowPlayerNamesOption? BM2ShowPlayerNames { get; set; }
    Bm2ShowRankingOption? BM2Ranking { get; set; }
    bool? BM2GameSummary { get; set; }
    Bm2SummaryPointOption? BM2SummaryPoints { get; set; }
    Bm2PairNumberEntryOption? BM2PairNumberEntry { get; set; }
    bool? BM2ResetFunctionKey { get; set; }
    bool? BM2RecordBidding { get; set; }
    bool? BM2RecordPlay { get; set; }
    bool? BM2ValidateRecording { get; set; }
    bool? BM2ShowHands { get; set; }
    bool? BM2NumberEntryEachRound { get; set; }
    Bm2NumberValidationOption? NumberValidation { get; set; }
    bool? BM2NumberEntryPreloadValues { get; set; }
    Bm2NameSource? BM2NameSource { get; set; }
    bool? BM2ViewHandRecord { get; set; }
    bool? BM2EnterHandRecord { get; set; }
    Bm2EnterHandrecordWhenOption? BM2EnterHandRecordWhen { get; set; }
    bool? BM2TextBasedNumber { get; set; }
    bool? BM2TDCall { get; set; }
    bool? AutoShutDownBPC { get; set; }
    Bm2ScoreRecapOption? ScoreRecapOption { get; set; }
}

public interface IBridgemate3Settings : IBridgemateSettings
{
    bool IsDefault { get; }
    byte? DimMode { get; set; }
    byte? ScreenOffMode { get; set; }
    byte? SleepMode { get; set; }
    byte? AudioVolume { get; set; }
    byte? ScreenBrightness { get; set; }
    string TdPinCode { get; set; }
    BM3ResultEntryMethod? ResultMethod { get; set; }
    Bm3LeadCardEntryOption? LeadcardEntry { get; set; }
    Bm3PlayerRegistrationOption? PlayerRegistration { get; set; }
    Bm3PlayerRegistrationOptionDuringPlay? PlayerRegistrationDuringPlay { get; set; }
    Bm3PlayerNumberMandatoryOption? PlayerRegistrationMandatory { get; set; }
    BM3ConfirmNPOption? ConfirmNP { get; set; }
    BM3TdCallOption? TdCall { get; set; }
    Bm3RankingDisplayOption? RankingDisplay { get; set; }
    Bm3ResultReentryOption? ResultReentry { get; set; }
    Bm3NextRoundSeatingOption? NextRoundSeating { get; set; }
    Bm3ScoreRecapOption? ScoreRecap { get; set; }
    Bm3ViewPercentagesOption? ViewPercentages { get; set; }
    Bm3ViewResultsOption? ViewResults { get; set; }
    Bm3SessionSummaryOption? SessionSummary { get; set; }
    Bm3ScoreColumnOption? ScoreColumn { get; set; }
    Bm3LanguageOption? Language { get; set; }
    Bm3ViewHandrecordOption? ViewHandrecord { get; set; }
    Bm3EnterHandrecordOption? EnterHandrecord { get; set; }
    BM3StartingPositionsOption? StartingPositions { get; set; }
    BM3PlayerViewOption? PlayerView { get; set; }
    Bm3KeepAliveOption? WaitingForMovement { get; set; }
    DateTime LastUpdated { get; set; }
    Dictionary<string, string> GetBM3SettingsDictionary();
}
