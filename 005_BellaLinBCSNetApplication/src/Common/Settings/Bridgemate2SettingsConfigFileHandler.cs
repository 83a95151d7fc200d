/*
 * Converts Bridgemate II settings to and from the lines of an INI-style text file.
 * CreateConfigFile writes a "[Bridgemate]" section and a "[BridgemateII]" section of key=value
 * lines. Flags become yes/no, numbers and enum members become invariant-culture integers, and
 * absent values take fixed fallbacks. ParseToSettings reads such lines into a key/value table,
 * ignoring section headers, then starts from the default settings and overrides each property only
 * when its key is present and its value parses. Both directions share the key constants, so a
 * setting round-trips only if the writer and the reader use the same constant for it.
 */
using System;
using System.Collections.Generic;
using BellaLin.Bridgemate3.Infrastructure.Interfaces;

namespace BellaLin.BCS.Net.Application.Common.Settings
{
    public static class Bridgemate2SettingsConfigFileHandler
    {
        /// <summary>
        /// Key names used on both sides of the file: each constant is emitted by CreateConfigFile
        /// and looked up by ParseToSettings, so renaming one changes both the written key and the
        /// key that is read. Several keys differ from the property they carry; for example
        /// IntermediateContract holds IntermediateResults and AllowScoreErase holds
        /// BM2ScoreCorrection.
        /// </summary>
        private const string AutoPowerOffPeriod = "AutoPowerOffPeriod";
        private const string PreviousResults = "PreviousResults";
        private const string OwnResult = "OwnResult";
        private const string VerificationMessage = "VerificationMessage";
        private const string RepeatResult = "RepeatResult";
        private const string ShowPercentage = "ShowPercentage";
        private const string LeadCardEntry = "LeadCardEntry";
        private const string MemberNumbers = "MemberNumbers";
        private const string MemberNumbersRequired = "MemberNumbersRequired";
        private const string Contract = "Contract";
        /// <summary>
        /// The suit and no-trump character keys are written with fixed letters and are not read by
        /// ParseToSettings, so editing them in a file does not change the parsed settings.
        /// </summary>
        private const string ClubsCharacter = "ClubsCharacter";
        private const string DiamondsCharacter = "DiamondsCharacter";
        private const string HeartsCharacter = "HeartsCharacter";
        private const string SpadesCharacter = "SpadesCharacter";
        private const string NoTrumpCharacter = "NoTrumpCharacter";
        private const string ScorePerspective = "ScorePerspective";
        private const string MaxResults = "MaxResults";
        private const string GroupSections = "GroupSections";
        private const string ResultEntry = "ResultEntry";
        private const string IntermediateContract = "IntermediateContract";
        private const string ShowPairNumbers = "ShowPairNumbers";
        private const string BoardOrderVerification = "BoardOrderVerification";
        private const string HandRecordValidation = "HandRecordValidation";
        private const string MemberNumberValidation = "MemberNumberValidation";
        private const string MemberNumberEachRound = "MemberNumberEachRound";
        private const string MemberNumberPreload = "MemberNumberPreload";
        private const string ValidateLeadCard = "ValidateLeadCard";
        private const string BM2OverviewResults= "BM2OverviewResults";
        private const string PairNumberEntry= "PairNumberEntry";
        private const string ShowPlayerNames = "ShowPlayerNames";
        private const string LookupBMPlayerDB = "LookupBMPlayerDB";
        private const string TextBasedNumber= "TextBasedNumber";
        private const string ShowRank= "ShowRank";
        private const string GameSummary= "GameSummary";
        private const string SummaryPoints= "SummaryPoints";
        private const string ViewHandRecord = "ViewHandRecord";
        private const string EnterHandRecord = "EnterHandRecord";
        private const string EnterHandRecordEndOf = "EnterHandRecordEndOf";
        private const string PIN = "PIN";
        private const string NoPlayByTD = "NoPlayByTD";
        private const string TDCall = "TDCall";
        private const string BoardsToGo = "BoardsToGo";
        private const string NextSeatings = "NextSeatings";
        private const string ScoreRecap = "ScoreRecap";
        private const string AutoShowScoreRecap = "AutoShowScoreRecap";
        private const string AllowScoreErase= "AllowScoreErase";
        private const string AutoBoardNumber = "AutoBoardNumber";
        private const string FirstBoardManually = "FirstBoardManually";
        private const string ResetFunctionKey = "ResetFunctionKey";
        private const string RecordBidding = "RecordBidding";
        private const string RecordPlay= "RecordPlay";
        private const string ValidateRecording= "ValidateRecording";
        private const string ShowHands= "ShowHands";

        /// <summary>
        /// Builds the file as a list of lines in a fixed order, one key=value pair per setting,
        /// with an empty line between the two sections. Unset values never produce an empty entry.
        /// A null flag is written as "no". A null number or enum takes the fallback passed beside
        /// it: AutopoweroffTime 20, VerificationTime 2, MaximumResults 0, ShowContract and
        /// ScorePoints 1, and 0 for the other enums. A null or blank PIN is written as "0000".
        /// </summary>
        public static List<string> CreateConfigFile(IBridgemate2Settings settings)
        {
            return new List<string>
            {
                "[Bridgemate]",
                $"{AutoPowerOffPeriod}={Int(settings.AutopoweroffTime, 20)}",
                $"{PreviousResults}={YesNo(settings.ShowResults)}",
                $"{OwnResult}={YesNo(settings.ShowOwnResult)}",
                $"{VerificationMessage}={Int(settings.VerificationTime, 2)}",
                $"{RepeatResult}={YesNo(settings.RepeatResults)}",
                $"{ShowPercentage}={YesNo(settings.ShowPercentage)}",
                $"{LeadCardEntry}={YesNo(settings.LeadCard)}",
                $"{MemberNumbers}={YesNo(settings.MemberNumbers)}",
                $"{MemberNumbersRequired}={YesNo(settings.MemberNumbersNoBlankEntry)}",
                $"{Contract}={EnumInt(settings.ShowContract, 1)}",
                $"{ClubsCharacter}=C",
                $"{DiamondsCharacter}=D",
                $"{HeartsCharacter}=H",
                $"{SpadesCharacter}=S",
                $"{NoTrumpCharacter}=NT",
                $"{ScorePerspective}={EnumInt(settings.ScorePoints, 1)}",
                $"{MaxResults}={Int(settings.MaximumResults, 0)}",
                $"{GroupSections}={YesNo(settings.GroupSections)}",
                $"{ResultEntry}={EnumInt(settings.EnterResultsMethod, 0)}",
                $"{IntermediateContract}={YesNo(settings.IntermediateResults)}",
                $"{ShowPairNumbers}={YesNo(settings.ShowPairNumbers)}",
                $"{BoardOrderVerification}={YesNo(settings.BoardOrderVerification)}",
                $"{HandRecordValidation}={YesNo(settings.HandRecordValidation)}",
                "",
                "[BridgemateII]",
                $"{MemberNumberValidation}={EnumInt(settings.NumberValidation, 0)}",
                $"{MemberNumberEachRound}={YesNo(settings.BM2NumberEntryEachRound)}",
                $"{MemberNumberPreload}={YesNo(settings.BM2NumberEntryPreloadValues)}",
                $"{ValidateLeadCard}={YesNo(settings.BM2ValidateLeadCard)}",
                $"{BM2OverviewResults}={EnumInt(settings.BM2ResultsOverview, 0)}",
                $"{PairNumberEntry}={EnumInt(settings.BM2PairNumberEntry, 0)}",
                $"{ShowPlayerNames}={EnumInt(settings.BM2ShowPlayerNames, 0)}",
                $"{LookupBMPlayerDB}={EnumInt(settings.BM2NameSource, 0)}",
                $"{TextBasedNumber}={YesNo(settings.BM2TextBasedNumber)}",
                $"{ShowRank}={EnumInt(settings.BM2Ranking, 0)}",
                $"{GameSummary}={YesNo(settings.BM2GameSummary)}",
                $"{SummaryPoints}={EnumInt(settings.BM2SummaryPoints, 0)}",
                $"{ViewHandRecord}={YesNo(settings.BM2ViewHandRecord)}",
                $"{EnterHandRecord}={YesNo(settings.BM2EnterHandRecord)}",
                $"{EnterHandRecordEndOf}={EnumInt(settings.BM2EnterHandRecordWhen, 0)}",
                $"{PIN}={(string.IsNullOrWhiteSpace(settings.BM2PINcode) ? "0000" : settings.BM2PINcode)}",
                $"{NoPlayByTD}={YesNo(settings.BM2ConfirmNP)}",
                $"{TDCall}={YesNo(settings.BM2TDCall)}",
                $"{BoardsToGo}={YesNo(settings.BM2RemainingBoards)}",
                $"{NextSeatings}={YesNo(settings.BM2NextSeatings)}",
                $"{ScoreRecap}={YesNo(settings.BM2ScoreRecap)}",
                $"{AutoShowScoreRecap}={YesNo(settings.BM2AutoShowScoreRecap)}",
                $"{AllowScoreErase}={YesNo(settings.BM2ScoreCorrection)}",
                $"{AutoBoardNumber}={YesNo(settings.BM2AutoBoardNumber)}",
                $"{FirstBoardManually}={YesNo(settings.BM2FirstBoardManually)}",
                $"{ResetFunctionKey}={YesNo(settings.BM2ResetFunctionKey)}",
                $"{RecordBidding}={YesNo(settings.BM2RecordBidding)}",
                $"{RecordPlay}={YesNo(settings.BM2RecordPlay)}",
                $"{ValidateRecording}={YesNo(settings.BM2ValidateRecording)}",
                $"{ShowHands}={YesNo(settings.BM2ShowHands)}"
            };
        }

        /// <summary>
        /// Parses lines written by CreateConfigFile, or edited by hand, back into a settings
        /// object. Parsing is lenient: blank lines, section headers, lines without a key and values
        /// that do not parse are skipped rather than rejected. Every setting whose key is missing
        /// or unreadable keeps its value from Bridgemate2Settings.DefaultSettings().
        /// </summary>
        public static Bridgemate2Settings ParseToSettings(IEnumerable<string> lines)
        {
            // Keys are compared case-insensitively, so "pin" and "PIN" fill the same entry.
            var values = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);

            foreach (var rawLine in lines)
            {
                // Trimming first lets indented lines still be recognised; "  [BridgemateII] " is
                // treated as a header.
                var line = rawLine.Trim();
                // Section headers are skipped, so keys from both sections land in one flat table
                // and a key is found whichever section it appears in.
                if (line.Length == 0 || line[0] == '[')
                    continue;

                var equalsIndex = line.IndexOf('=');
                // A result of -1 means the line has no '='. A result of 0 means the key is empty,
                // as in "=5". Both kinds of line are ignored.
                if (equalsIndex <= 0)
                    continue;

                // Splitting at the first '=' keeps later '=' signs in the value: "PIN=12=34" gives
                // key "PIN" and value "12=34". Spaces around the '=' are trimmed, so "MaxResults =
                // 8" reads as "8".
                var key = line.Substring(0, equalsIndex).Trim();
                var value = line.Substring(equalsIndex + 1).Trim();
                // Indexer assignment, not Add, so a repeated key does not throw and the last
                // occurrence in the file wins.
                values[key] = value;
            }

            // Defaults are loaded before any override, so a setting absent from the file, or one
            // whose text does not parse, keeps its default instead of becoming null.
            var settings = Bridgemate2Settings.DefaultSettings();

            // Every assignment below follows one pattern: the reader returns null for a missing or
            // unreadable value, and ?? falls back to the default already held.
            // "AutoPowerOffPeriod=abc" leaves AutopoweroffTime at its default, while
            // "AutoPowerOffPeriod=15" sets it to 15.
            settings.AutopoweroffTime = ReadInt(AutoPowerOffPeriod, values) ?? settings.AutopoweroffTime;
            settings.ShowResults = ReadBool(PreviousResults, values) ?? settings.ShowResults;
            settings.ShowOwnResult = ReadBool(OwnResult, values) ?? settings.ShowOwnResult;
            settings.VerificationTime = ReadInt(VerificationMessage, values) ?? settings.VerificationTime;
            settings.RepeatResults = ReadBool(RepeatResult, values) ?? settings.RepeatResults;
            settings.ShowPercentage = ReadBool(ShowPercentage, values) ?? settings.ShowPercentage;
            settings.LeadCard = ReadBool(LeadCardEntry, values) ?? settings.LeadCard;
            settings.MemberNumbers = ReadBool(MemberNumbers, values) ?? settings.MemberNumbers;
            settings.MemberNumbersNoBlankEntry = ReadBool(MemberNumbersRequired, values) ?? settings.MemberNumbersNoBlankEntry;
            // Enum settings are stored as their integer value, so "Contract=1" becomes the member
            // whose number is 1.
            settings.ShowContract =
                ReadEnum<Bm2ContractRepresentationOption>(Contract, values) ?? settings.ShowContract;
            settings.ScorePoints =
                ReadEnum<Bm2PointScorePerspectiveOption>(ScorePerspective, values) ?? settings.ScorePoints;
            settings.MaximumResults = ReadInt(MaxResults, values) ?? settings.MaximumResults;
            settings.GroupSections = ReadBool(GroupSections, values) ?? settings.GroupSections;
            settings.EnterResultsMethod =
                ReadEnum<BM2ResultEntryMethod>(ResultEntry, values) ?? settings.EnterResultsMethod;
            settings.IntermediateResults = ReadBool(IntermediateContract, values) ?? settings.IntermediateResults;
            settings.ShowPairNumbers = ReadBool(ShowPairNumbers, values) ?? settings.ShowPairNumbers;
            settings.BoardOrderVerification = ReadBool(BoardOrderVerification, values) ?? settings.BoardOrderVerification;
            settings.HandRecordValidation = ReadBool(HandRecordValidation, values) ?? settings.HandRecordValidation;

            settings.NumberValidation =
                ReadEnum<Bm2NumberValidationOption>(MemberNumberValidation, values) ?? settings.NumberValidation;
            settings.BM2NumberEntryEachRound = ReadBool(MemberNumberEachRound, values) ?? settings.BM2NumberEntryEachRound;
            settings.BM2NumberEntryPreloadValues = ReadBool(MemberNumberPreload, values) ?? settings.BM2NumberEntryPreloadValues;
            settings.BM2ValidateLeadCard = ReadBool(ValidateLeadCard, values) ?? settings.BM2ValidateLeadCard;
            settings.BM2ResultsOverview =
                ReadEnum<Bm2ResultsOverviewOption>(BM2OverviewResults, values) ?? settings.BM2ResultsOverview;
            settings.BM2PairNumberEntry =
                ReadEnum<Bm2PairNumberEntryOption>(PairNumberEntry, values) ?? settings.BM2PairNumberEntry;
            settings.BM2ShowPlayerNames =
                ReadEnum<Bm2ShowPlayerNamesOption>(ShowPlayerNames, values) ?? settings.BM2ShowPlayerNames;
            settings.BM2NameSource = ReadEnum<Bm2NameSource>(LookupBMPlayerDB, values) ?? settings.BM2NameSource;
            settings.BM2TextBasedNumber = ReadBool(TextBasedNumber, values) ?? settings.BM2TextBasedNumber;
            settings.BM2Ranking = ReadEnum<Bm2ShowRankingOption>(ShowRank, values) ?? settings.BM2Ranking;
            settings.BM2GameSummary = ReadBool(GameSummary, values) ?? settings.BM2GameSummary;
            settings.BM2SummaryPoints =
                ReadEnum<Bm2SummaryPointOption>(SummaryPoints, values) ?? settings.BM2SummaryPoints;
            settings.BM2ViewHandRecord = ReadBool(ViewHandRecord, values) ?? settings.BM2ViewHandRecord;
            settings.BM2EnterHandRecord = ReadBool(EnterHandRecord, values) ?? settings.BM2EnterHandRecord;
            settings.BM2EnterHandRecordWhen =
                ReadEnum<Bm2EnterHandrecordWhenOption>(EnterHandRecordEndOf, values) ?? settings.BM2EnterHandRecordWhen;
            // The PIN is kept as text so leading zeros survive, and a missing or blank value keeps
            // the default PIN. Because CreateConfigFile writes "0000" for a blank PIN, a blank PIN
            // comes back as "0000" after a round trip.
            settings.BM2PINcode = ReadString(PIN, settings.BM2PINcode, values);
            settings.BM2ConfirmNP = ReadBool(NoPlayByTD, values) ?? settings.BM2ConfirmNP;
            settings.BM2TDCall = ReadBool(TDCall, values) ?? settings.BM2TDCall;
            settings.BM2RemainingBoards = ReadBool(BoardsToGo, values) ?? settings.BM2RemainingBoards;
            settings.BM2NextSeatings = ReadBool(NextSeatings, values) ?? settings.BM2NextSeatings;
            settings.BM2ScoreRecap = ReadBool(ScoreRecap, values) ?? settings.BM2ScoreRecap;
            settings.BM2AutoShowScoreRecap = ReadBool(AutoShowScoreRecap, values) ?? settings.BM2AutoShowScoreRecap;
            settings.BM2ScoreCorrection = ReadBool(AllowScoreErase, values) ?? settings.BM2ScoreCorrection;
            settings.BM2AutoBoardNumber = ReadBool(AutoBoardNumber, values) ?? settings.BM2AutoBoardNumber;
            settings.BM2FirstBoardManually = ReadBool(FirstBoardManually, values) ?? settings.BM2FirstBoardManually;
            settings.BM2ResetFunctionKey = ReadBool(ResetFunctionKey, values) ?? settings.BM2ResetFunctionKey;
            settings.BM2RecordBidding = ReadBool(RecordBidding, values) ?? settings.BM2RecordBidding;
            settings.BM2RecordPlay = ReadBool(RecordPlay, values) ?? settings.BM2RecordPlay;
            settings.BM2ValidateRecording = ReadBool(ValidateRecording, values) ?? settings.BM2ValidateRecording;
            settings.BM2ShowHands = ReadBool(ShowHands, values) ?? settings.BM2ShowHands;

            return settings;
        }

        /// <summary>
        /// Only true gives "yes"; false and null both give "no", so a null flag is read back as
        /// false rather than as the default.
        /// </summary>
        private static string YesNo(bool? value)
        {
            return value == true ? "yes" : "no";
        }

        /// <summary>
        /// Formats with the invariant culture so the digits carry no culture-specific formatting;
        /// null with fallback 20 gives "20".
        /// </summary>
        private static string Int(int? value, int fallback)
        {
            return (value ?? fallback).ToString(System.Globalization.CultureInfo.InvariantCulture);
        }

        /// <summary>
        /// Writes an enum by its underlying number via Convert.ToInt32, so a member with value 2 is
        /// written as "2"; null takes the fallback instead.
        /// </summary>
        private static string EnumInt<TEnum>(TEnum? value, int fallback) where TEnum : struct, Enum
        {
            var numeric = value.HasValue ? Convert.ToInt32(value.Value) : fallback;
            return numeric.ToString(System.Globalization.CultureInfo.InvariantCulture);
        }

        /// <summary>
        /// Returns true for "yes" and false for "no" in any letter case. Any other text, such as
        /// "true" or "1", and a missing key give null, so the caller keeps the default.
        /// </summary>
        private static bool? ReadBool(string key, Dictionary<string, string> values)
        {
            if (!values.TryGetValue(key, out var raw))
                return null;

            return raw.ToLowerInvariant() switch
            {
                "yes" => true,
                "no" => false,
                _ => null
            };
        }

        /// <summary>
        /// Returns null when the key is missing or the text is not a valid int, such as "abc" or a
        /// number beyond int range, both of which int.TryParse rejects.
        /// </summary>
        private static int? ReadInt(string key, Dictionary<string, string> values)
        {
            if (!values.TryGetValue(key, out var raw))
                return null;
            return int.TryParse(raw, out var parsed) ? parsed : null;
        }

        /// <summary>
        /// Unlike the other readers, this returns the fallback itself rather than null, and it
        /// treats an empty or whitespace-only value the same as a missing key.
        /// </summary>
        private static string ReadString(string key, string fallback, Dictionary<string, string> values)
        {
            if (!values.TryGetValue(key, out var raw))
                return fallback;
            return string.IsNullOrWhiteSpace(raw) ? fallback : raw;
        }

        /// <summary>
        /// Reads the value as an integer through ReadInt and converts it to TEnum, so a missing key
        /// or non-numeric text gives null and the caller keeps the default.
        /// </summary>
        private static TEnum? ReadEnum<TEnum>(string key, Dictionary<string, string> values)
            where TEnum : struct, Enum
        {
            var raw = ReadInt(key, values);
            if (raw is null)
                return null;
            // Enum.ToObject does not check that the number names a member, so "ResultEntry=7"
            // yields an enum value of 7 even if no member has that number.
            return (TEnum)Enum.ToObject(typeof(TEnum), raw.Value);
        }
    }
}
