/*
 * Maps one section's scoring-handset settings onto a row of the Settings table for Dapper. Static
 * helpers build insert and update SQL from three name lists: every column, the BM2 group and the
 * BM3 group. Three matching instance methods return anonymous parameter objects whose member names
 * equal those column names, so a caller pairs, for example, Ast_Bridgemate2UpdateQuery with
 * Ast_PersistableBridgemate2Object. The Apply methods fill the instance from transfer objects or
 * another settings object before it is saved. Explicit IBridgemate3Settings members forward to the
 * BM3-prefixed properties, so the interface view and the persisted values share the same storage.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.ComponentModel.DataAnnotations.Schema;
using BellaLin.Bridgemate.DataConnectorClasses.SharedDTO;
using BellaLin.Bridgemate3.Infrastructure.Interfaces;
using BellaLin.Bridgemate3.Infrastructure.Models;
using static BellaLin.Bridgemate3.Infrastructure.Models.BridgemateModel;
using BellaLin.Framework.Net5.Extensions;
using Dapper;

namespace BellaLin.Bridgemate3.DapperBwsProvider.Entities
{
    /// <summary>
    /// Implements both settings interfaces on one object. The BM2 members are plain public
    /// properties. Most IBridgemate3Settings members are explicit and forward to BM3-prefixed
    /// public properties, and those properties are what the column lists and parameter objects
    /// name.
    /// </summary>
    internal class Settings : IBridgemate2Settings, IBridgemate3Settings // while it's not bad DDD they do cause quite a bit of trouble for dapper, .Insert generates insert statements for all of the separate properties
    {
        /// <summary>
        /// Table name that every query built here puts in square brackets. All Ast_* builders read
        /// it, so changing it retargets every insert and update.
        /// </summary>
        internal const string TableName = "Settings";
        private const string SectionColumnName = "Section";
        /// <summary>
        /// Three aliases for the same two strings: ConstTables equals TableName, while ConstSection
        /// and SectionFieldName both equal the Section column name.
        /// </summary>
        internal const string ConstTables = TableName, ConstSection = SectionColumnName, SectionFieldName = SectionColumnName;

        public static string Ast_InsertAllQuery()
        {
            return $"Insert into [{TableName}] ({Ast_AllFields()}) Values({Ast_AllParameters()})";
        }

        /// <summary>
        /// Insert for the BM2 group and Section only. Columns outside that list are not written and
        /// get whatever the table supplies. Pair it with Ast_PersistableBridgemate2Object.
        /// </summary>
        public static string Ast_Bridgemate2InsertQuery()
        {
            return $"Insert into [{TableName}] ({Ast_AllBridgemate2Fields()}) Values({Ast_AllBridgemate2Parameters()})";
        }

        /// <summary>
        /// Insert for the BM3 group and Section only; pair it with
        /// Ast_PersistableBridgemate3Object.
        /// </summary>
        public static string Ast_Bridgemate3InsertQuery()
        {
            return $"Insert into [{TableName}] ({Ast_AllBridgemate3Fields()}) Values({Ast_AllBridgemate3Parameters()})";
        }

        public static string Ast_Bridgemate2UpdateQuery(int sectionNumber)
        {
            // UPDATE Settings SET AutopoweroffTime=@AutopoweroffTime, AutoShutDownBPC=@AutoShutDownBPC WHERE Id = @Id
            var fieldList = new List<string>();
            // ToArray gives indexed access for the loop. Count() on an array is the LINQ extension
            // and returns its length.
            var fieldNames = Ast_Bridgemate2FieldNamesList().ToArray();
            for (var i = 0; i < fieldNames.Count(); i++)
            {
                // Brackets go only on the column side. The parameter name stays bare so Dapper can
                // match it by name to a member of the parameter object.
                fieldList.Add("[" + fieldNames[i] + "]=@" + fieldNames[i]);
            }

            // Pairs are joined with a comma and a space. The name lists are fixed arrays that each
            // start with Section, so the Set clause is never empty.
            var fields = string.Join(", ", fieldList);
            // The Where column is not bracketed, unlike the Set columns. When no row has this
            // section, the statement changes no rows instead of raising an error.
            return $"Update [{TableName}] Set {fields} " + $"Where {SectionColumnName}={sectionNumber}";
        }

        public static string Ast_Bridgemate3UpdateQuery(int sectionNumber)
                {
            // UPDATE Settings SET AutopoweroffTime=@AutopoweroffTime, AutoShutDownBPC=@AutoShutDownBPC WHERE Id = @Id
            var fieldList = new List<string>();
            var fieldNames = Ast_Bridgemate3FieldNamesList().ToArray();
            for (var i = 0; i < fieldNames.Count(); i++)
            {
                fieldList.Add("[" + fieldNames[i] + "]=@" + fieldNames[i]);
            }

            var fields = string.Join(", ", fieldList);
            // Only Section and the BM3 columns change. The BM2 columns of the same row keep their
            // stored values, so the two groups can be saved separately into one section row.
            return $"Update [{TableName}] Set {fields} " + $"Where {SectionColumnName}={sectionNumber}";
            }

        /// <summary>
        /// Passes '[' and ']' as the text placed before and after each column name.
        /// </summary>
        private static string Ast_AllFields()
        {
            return Ast_AllFieldsString("[", "]");
        }

        /// <summary>
        /// Bracketed column list for the BM2 insert.
        /// </summary>
        private static string Ast_AllBridgemate2Fields()
        {
            return Ast_Bridgemate2FieldsString("[", "]");
        }

        /// <summary>
        /// Bracketed column list for the BM3 insert.
        /// </summary>
        private static string Ast_AllBridgemate3Fields()
        {
            return Ast_Bridgemate3FieldsString("[", "]");
        }

        /// <summary>
        /// Parameter list for the full insert: each name gets the '@' prefix and an empty suffix.
        /// Unlike the other list builders, it is public.
        /// </summary>
        public static string Ast_AllParameters()
        {
            return Ast_AllFieldsString("@");
        }

        /// <summary>
        /// '@'-prefixed list matching Ast_AllBridgemate2Fields name for name.
        /// </summary>
        private static string Ast_AllBridgemate2Parameters()
        {
            return Ast_Bridgemate2FieldsString("@");
        }

        /// <summary>
        /// '@'-prefixed list matching Ast_AllBridgemate3Fields name for name.
        /// </summary>
        private static string Ast_AllBridgemate3Parameters()
        {
            return Ast_Bridgemate3FieldsString("@");
        }


        /// <summary>
        /// Shared by the bracket variant and the parameter variant. Both come from the same name
        /// array, so an insert's column list and value list stay the same length and order. Entries
        /// are joined with a bare comma.
        /// </summary>
        private static string Ast_AllFieldsString(string before="", string after="")
        {
            var fieldNamesList = Ast_AllFieldNamesList().ToList();
            return string.Join(",", fieldNamesList.Surround(before, after));
        }

        /// <summary>
        /// BM2 counterpart of Ast_AllFieldsString; same joining, with the BM2 name array.
        /// </summary>
        private static string Ast_Bridgemate2FieldsString(string before="",string after = "")
        {
            var fieldNamesList = Ast_Bridgemate2FieldNamesList().ToList();
            return string.Join(",", fieldNamesList.Surround(before,after));
        }

        /// <summary>
        /// BM3 counterpart of Ast_AllFieldsString; same joining, with the BM3 name array.
        /// </summary>
        private static string Ast_Bridgemate3FieldsString(string before="",string after = "")
        {
            var fieldNamesList = Ast_Bridgemate3FieldNamesList().ToList();
            return string.Join(",", fieldNamesList.Surround(before,after));
        }
        /// <summary>
        /// Every persisted column: the BM2 names, then the BM3 names, with Section once at the
        /// start. nameof yields the property identifier, so each table column must be spelled
        /// exactly like its property, and renaming a property renames the column the SQL targets.
        /// Properties not listed, such as GroupSections, IntermediateResults, NumberValidation,
        /// BM2ValidateRecording, BM3ConnectionMode and the timer options, are not written by these
        /// queries.
        /// </summary>
        private static IEnumerable<string> Ast_AllFieldNamesList()
        {
            return new[]
            {
                nameof(Section), // column names not property names
                nameof(AutopoweroffTime),
                nameof(AutoShutDownBPC),
                nameof(BM2AutoBoardNumber),
                nameof(BM2AutoShowScoreRecap),
                nameof(BM2ConfirmNP),
                nameof(BM2EnterHandRecord),
                nameof(BM2EnterHandRecordWhen),
                nameof(BM2FirstBoardManually),
                nameof(BM2GameSummary),
                nameof(BM2NameSource),
                nameof(BM2NextSeatings),
                nameof(BM2NumberEntryEachRound),
                nameof(BM2NumberEntryPreloadValues),
                nameof(BM2PairNumberEntry),
                nameof(BM2PINcode),
                nameof(BM2Ranking),
                nameof(BM2RecordBidding),
                nameof(BM2RecordPlay),
                nameof(BM2RemainingBoards),
                nameof(BM2ResetFunctionKey),
                nameof(BM2ResultsOverview),
                nameof(BM2ScoreCorrection),
                nameof(BM2ScoreRecap),
                nameof(BM2ShowHands),
                nameof(BM2ShowPlayerNames),
                nameof(BM2SummaryPoints),
                nameof(BM2TDCall),
                nameof(BM2TextBasedNumber),
                nameof(BM2ValidateLeadCard),
                nameof(BM2ViewHandRecord),
                nameof(BoardOrderVerification),
                nameof(EnterResultsMethod),
                nameof(HandRecordValidation),
                nameof(LeadCard),
                nameof(MaximumResults),
                nameof(MemberNumbers),
                nameof(MemberNumbersNoBlankEntry),
                nameof(RepeatResults),
                nameof(ScorePoints),
                nameof(ShowContract),
                nameof(ShowOwnResult),
                nameof(ShowPairNumbers),
                nameof(ShowPercentage),
                nameof(ShowResults),
                nameof(VerificationTime),
                nameof(BM3AudioVolume),
                nameof(BM3ScreenDimMode),
                nameof(BM3Language),
                nameof(BM3LeadCardEntry),
                nameof(BM3NextSeatings),
                nameof(BM3PlayerNumberEntry),
                nameof(BM3PlayerNumberEntryDuringPlay),
                nameof(BM3Ranking),
                nameof(BM3ResultMethod),
                nameof(BM3BoardResultReentry),
                nameof(BM3ScoreRecap),
                nameof(BM3ScreenBrightness),
                nameof(BM3ScreenOffMode),
                nameof(BM3SleepMode),
                nameof(BM3ConfirmNP),
                nameof(BM3TDCall),
                nameof(BM3PINcode),
                nameof(BM3ViewPercentages),
                nameof(BM3ViewResults),
                nameof(BM3ScoreColumn),
                nameof(BM3ViewHandrecord),
                nameof(BM3EnterHandrecord),
                nameof(BM3StartingPositions),
                nameof(BM3PlayerView),
                nameof(BM3PlayerNumberEntryMandatory),
                nameof(BM3SessionSummary),


            };
        }
        /// <summary>
        /// BM2 columns plus Section, in the same order as the BM2 part of the full list. Both the
        /// BM2 insert and the BM2 update read it.
        /// </summary>
        private static IEnumerable<string> Ast_Bridgemate2FieldNamesList()
        {
            return new[]
            {
                nameof(Section), // column names not property names
                nameof(AutopoweroffTime),
                nameof(AutoShutDownBPC),
                nameof(BM2AutoBoardNumber),
                nameof(BM2AutoShowScoreRecap),
                nameof(BM2ConfirmNP),
                nameof(BM2EnterHandRecord),
                nameof(BM2EnterHandRecordWhen),
                nameof(BM2FirstBoardManually),
                nameof(BM2GameSummary),
                nameof(BM2NameSource),
                nameof(BM2NextSeatings),
                nameof(BM2NumberEntryEachRound),
                nameof(BM2NumberEntryPreloadValues),
                nameof(BM2PairNumberEntry),
                nameof(BM2PINcode),
                nameof(BM2Ranking),
                nameof(BM2RecordBidding),
                nameof(BM2RecordPlay),
                nameof(BM2RemainingBoards),
                nameof(BM2ResetFunctionKey),
                nameof(BM2ResultsOverview),
                nameof(BM2ScoreCorrection),
                nameof(BM2ScoreRecap),
                nameof(BM2ShowHands),
                nameof(BM2ShowPlayerNames),
                nameof(BM2SummaryPoints),
                nameof(BM2TDCall),
                nameof(BM2TextBasedNumber),
                nameof(BM2ValidateLeadCard),
                nameof(BM2ViewHandRecord),
                nameof(BoardOrderVerification),
                nameof(EnterResultsMethod),
                nameof(HandRecordValidation),
                nameof(LeadCard),
                nameof(MaximumResults),
                nameof(MemberNumbers),
                nameof(MemberNumbersNoBlankEntry),
                nameof(RepeatResults),
                nameof(ScorePoints),
                nameof(ShowContract),
                nameof(ShowOwnResult),
                nameof(ShowPairNumbers),
                nameof(ShowPercentage),
                nameof(ShowResults),
                nameof(VerificationTime)
            };
        }
        /// <summary>
        /// BM3 columns plus Section. BM3TDCall and BM3ConfirmNP come in the reverse order from the
        /// full list. That does no harm, because each query takes its columns and its parameters
        /// from one list, and Dapper binds parameters by name.
        /// </summary>
        private static IEnumerable<string> Ast_Bridgemate3FieldNamesList()
        {
            return new[]
            {
                nameof(Section), // column names not property names

                nameof(BM3AudioVolume),
                nameof(BM3ScreenDimMode),
                nameof(BM3Language),
            
                nameof(BM3LeadCardEntry),
                nameof(BM3NextSeatings),
                nameof(BM3PlayerNumberEntry),
                nameof(BM3PlayerNumberEntryDuringPlay),
                nameof(BM3Ranking),
                nameof(BM3ResultMethod),
                nameof(BM3BoardResultReentry),
                nameof(BM3ScoreRecap),
                nameof(BM3ScreenBrightness),
                nameof(BM3ScreenOffMode),
                nameof(BM3SleepMode),

                nameof(BM3TDCall),
                nameof(BM3ConfirmNP),
                nameof(BM3PINcode),
                nameof(BM3ViewPercentages),
                nameof(BM3ViewResults),
                
                nameof(BM3ScoreColumn),
                nameof(BM3ViewHandrecord),
                nameof(BM3EnterHandrecord),

                nameof(BM3StartingPositions),
                nameof(BM3PlayerView),
                nameof(BM3PlayerNumberEntryMandatory),

                nameof(BM3SessionSummary)


            };
        }
        public object Ast_PersistableFullObject()
        {
            // Needed for dapper, does not like the proper "anonymous" objects, but apparently anonymous classes are fine...
            return new
            {
                Section,
                AutopoweroffTime,
                AutoShutDownBPC,
                BM2AutoBoardNumber,
                BM2AutoShowScoreRecap,
                BM2ConfirmNP,
                BM2EnterHandRecord,
                BM2EnterHandRecordWhen,
                BM2FirstBoardManually,
                BM2GameSummary,
                BM2NameSource,
                BM2NextSeatings,
                BM2NumberEntryEachRound,
                BM2NumberEntryPreloadValues,
                BM2PairNumberEntry,
                BM2PINcode,
                BM2Ranking,
                BM2RecordBidding,
                BM2RecordPlay,
                BM2RemainingBoards,
                BM2ResetFunctionKey,
                BM2ResultsOverview,
                BM2ScoreCorrection,
                BM2ScoreRecap,
                BM2ShowHands,
                BM2ShowPlayerNames,
                BM2SummaryPoints,
                BM2TDCall,
                BM2TextBasedNumber,
                BM2ValidateLeadCard,
                BM2ViewHandRecord,
                BoardOrderVerification,
                EnterResultsMethod,
                HandRecordValidation,
                LeadCard,
                MaximumResults,
                MemberNumbers,
                MemberNumbersNoBlankEntry,
                RepeatResults,
                ScorePoints,
                ShowContract,
                ShowOwnResult,
                ShowPairNumbers,
                ShowPercentage,
                ShowResults,
                VerificationTime,
                BM3AudioVolume,
                BM3ScreenDimMode,
                BM3Language,
                BM3LeadCardEntry,
                BM3NextSeatings,
                BM3PlayerNumberEntry,
                BM3PlayerNumberEntryDuringPlay,
                BM3Ranking,
                BM3ResultMethod,
                BM3BoardResultReentry,
                BM3ScoreRecap,
                BM3ScreenBrightness,
                BM3ScreenOffMode,
                BM3SleepMode,
                BM3ConfirmNP,
                BM3TDCall,
                BM3PINcode,
                BM3ViewPercentages,
                BM3ViewResults,
                BM3ScoreColumn,
                BM3ViewHandrecord,
                BM3EnterHandrecord,
                BM3StartingPositions,
                BM3PlayerView,
                BM3PlayerNumberEntryMandatory,
                BM3SessionSummary
            };
        }
        
        public object Ast_PersistableBridgemate2Object()
        {
            // Needed for dapper, does not like the proper "anonymous" objects, but apparently anonymous classes are fine...
            return new
            {
                Section,
                AutopoweroffTime,
                AutoShutDownBPC,
                BM2AutoBoardNumber,
                BM2AutoShowScoreRecap,
                BM2ConfirmNP,
                BM2EnterHandRecord,
                BM2EnterHandRecordWhen,
                BM2FirstBoardManually,
                BM2GameSummary,
                BM2NameSource,
                BM2NextSeatings,
                BM2NumberEntryEachRound,
                BM2NumberEntryPreloadValues,
                BM2PairNumberEntry,
                BM2PINcode,
                BM2Ranking,
                BM2RecordBidding,
                BM2RecordPlay,
                BM2RemainingBoards,
                BM2ResetFunctionKey,
                BM2ResultsOverview,
                BM2ScoreCorrection,
                BM2ScoreRecap,
                BM2ShowHands,
                BM2ShowPlayerNames,
                BM2SummaryPoints,
                BM2TDCall,
                BM2TextBasedNumber,
                BM2ValidateLeadCard,
                BM2ViewHandRecord,
                BoardOrderVerification,
                EnterResultsMethod,
                HandRecordValidation,
                LeadCard,
                MaximumResults,
                MemberNumbers,
                MemberNumbersNoBlankEntry,
                RepeatResults,
                ScorePoints,
                ShowContract,
                ShowOwnResult,
                ShowPairNumbers,
                ShowPercentage,
                ShowResults,
                VerificationTime,
            };
        }
        /// <summary>
        /// Parameter object for the newer model's insert and update. BM3ConnectionMode is left out:
        /// no settings transfer object carries it, so the file's value (or the column default) stays.
        /// </summary>
        public object Ast_PersistableBridgemate3Object()
        {
            // Needed for dapper, does not like the proper "anonymous" objects, but apparently anonymous classes are fine...
            return new
                {
                    Section,
                    BM3AudioVolume,
                    BM3ScreenDimMode,
                    BM3Language,
                    BM3LeadCardEntry,
                    BM3NextSeatings,
                    BM3PlayerNumberEntry,
                    BM3PlayerNumberEntryDuringPlay,
                    BM3Ranking,
                    BM3ResultMethod,
                    BM3BoardResultReentry,
                    BM3ScoreRecap,
                    BM3ScreenBrightness,
                    BM3ScreenOffMode,
                    BM3SleepMode,
                    BM3TDCall,
                    BM3ConfirmNP,
                    BM3PINcode,
                    BM3ViewPercentages,
                    BM3ViewResults,
                    BM3ScoreColumn,
                    BM3ViewHandrecord,
                    BM3EnterHandrecord,
                    BM3StartingPositions,
                    BM3PlayerView,
                    BM3PlayerNumberEntryMandatory,
                    BM3SessionSummary
                }
                ;
        }
        /// <summary>
        /// Returns a blank settings object with the section set
        /// </summary>
        public Settings Create(int sectionId, Dictionary<string, string> settingsDictionary)
        {
            // Builds a new object and leaves this one unchanged. The constructor runs, so
            // LastUpdated gets the current time and SettingsDictionary starts empty. Every setting
            // other than Section stays null.
            var output = new Settings()
            {
                Section = sectionId
            };
            return output;
        }

        /// <summary>
        /// SettingsDictionary has no setter, so this constructor is the only place it is created.
        /// </summary>
        public Settings()
        {
            SettingsDictionary = new Dictionary<string, object>();
            // Local clock time, not UTC. It keeps the creation moment until a caller assigns
            // another value.
            LastUpdated = DateTime.Now;
        }

        // Still not great DDD but it works for just the two project types that communicate with the scoring programs and the other methods for doing this conversion are either very inefficient or even more code.
        public void ApplyBridgemate2Settings(Bridgemate2SettingsDTO settingsDto, int sectionId)
        {
            // Section comes from the argument, not from the transfer object, so the caller decides
            // which section row the values belong to.
            Section = sectionId;
            
            // Straight copies: a null in the transfer object becomes null here and overwrites any
            // earlier value. BM3 properties are not touched, so BM2 and BM3 values can be applied
            // to the same object in either order.
            AutopoweroffTime = settingsDto.AutopoweroffTime;
            AutoShutDownBPC = settingsDto.AutoShutDownBPC;
            BM2AutoBoardNumber = settingsDto.BM2AutoBoardNumber;
            BM2AutoShowScoreRecap = settingsDto.BM2AutoShowScoreRecap;
            BM2ConfirmNP = settingsDto.BM2ConfirmNP;
            BM2EnterHandRecord = settingsDto.BM2EnterHandRecord;
            BM2EnterHandRecordWhen = settingsDto.BM2EnterHandRecordWhen;
            BM2FirstBoardManually = settingsDto.BM2FirstBoardManually;
            BM2GameSummary = settingsDto.BM2GameSummary;
            BM2NameSource = settingsDto.BM2NameSource;
            BM2NextSeatings = settingsDto.BM2NextSeatings;
            BM2NumberEntryEachRound = settingsDto.BM2NumberEntryEachRound;
            BM2NumberEntryPreloadValues = settingsDto.BM2NumberEntryPreloadValues;
            BM2PairNumberEntry = settingsDto.BM2PairNumberEntry;
            BM2PINcode = settingsDto.BM2PINcode;
            BM2Ranking = settingsDto.BM2Ranking;
            BM2RecordBidding = settingsDto.BM2RecordBidding;
            BM2RecordPlay = settingsDto.BM2RecordPlay;
            BM2RemainingBoards = settingsDto.BM2RemainingBoards;
            BM2ResetFunctionKey = settingsDto.BM2ResetFunctionKey;
            BM2ResultsOverview = settingsDto.BM2ResultsOverview;
            BM2ScoreCorrection = settingsDto.BM2ScoreCorrection;
            // Both score-recap flags are copied directly, and ScoreRecapOption reflects them
            // afterwards. This overload does not go through the option setter, unlike the
            // interface overload.
            BM2ScoreRecap = settingsDto.BM2ScoreRecap;
            BM2ShowHands = settingsDto.BM2ShowHands;
            BM2ShowPlayerNames = settingsDto.BM2ShowPlayerNames;
            BM2SummaryPoints = settingsDto.BM2SummaryPoints;
            BM2TDCall = settingsDto.BM2TDCall;
            BM2TextBasedNumber = settingsDto.BM2TextBasedNumber;
            BM2ValidateLeadCard = settingsDto.BM2ValidateLeadCard;
            // BM2ValidateRecording, GroupSections, IntermediateResults and NumberValidation are
            // kept on the object but are absent from every column list, so the queries built here
            // do not send them to the table.
            BM2ValidateRecording = settingsDto.BM2ValidateRecording;
            BM2ViewHandRecord = settingsDto.BM2ViewHandRecord;
            BoardOrderVerification = settingsDto.BoardOrderVerification;
            EnterResultsMethod = settingsDto.EnterResultsMethod;
            GroupSections = settingsDto.GroupSections;
            HandRecordValidation = settingsDto.HandRecordValidation;
            IntermediateResults = settingsDto.IntermediateResults;
            LeadCard = settingsDto.LeadCard;
            MaximumResults = settingsDto.MaximumResults;
            MemberNumbers = settingsDto.MemberNumbers;
            MemberNumbersNoBlankEntry = settingsDto.MemberNumbersNoBlankEntry;
            NumberValidation = settingsDto.NumberValidation;
            RepeatResults = settingsDto.RepeatResults;
            ScorePoints = settingsDto.ScorePoints;
            ShowContract = settingsDto.ShowContract;
            ShowOwnResult = settingsDto.ShowOwnResult;
            ShowPairNumbers = settingsDto.ShowPairNumbers;
            ShowPercentage = settingsDto.ShowPercentage;
            ShowResults = settingsDto.ShowResults;
            VerificationTime = settingsDto.VerificationTime;

        }

        /// <summary>
        /// Same copy from any IBridgemate2Settings, including another Settings instance. It differs
        /// from the transfer-object overload only in the score-recap step further down.
        /// </summary>
        public void ApplyBridgemate2Settings(IBridgemate2Settings settings,int sectionId)

        {
            // Section again comes from the argument, so values copied from another section's
            // settings are retargeted to sectionId.
            Section = sectionId;
            
            AutopoweroffTime = settings.AutopoweroffTime;
            AutoShutDownBPC = settings.AutoShutDownBPC;
            BM2AutoBoardNumber = settings.BM2AutoBoardNumber;
            BM2AutoShowScoreRecap = settings.BM2AutoShowScoreRecap;
            BM2ConfirmNP = settings.BM2ConfirmNP;
            BM2EnterHandRecord = settings.BM2EnterHandRecord;
            BM2EnterHandRecordWhen = settings.BM2EnterHandRecordWhen;
            BM2FirstBoardManually = settings.BM2FirstBoardManually;
            BM2GameSummary = settings.BM2GameSummary;
            BM2NameSource = settings.BM2NameSource;
            BM2NextSeatings = settings.BM2NextSeatings;
            BM2NumberEntryEachRound = settings.BM2NumberEntryEachRound;
            BM2NumberEntryPreloadValues = settings.BM2NumberEntryPreloadValues;
            BM2PairNumberEntry = settings.BM2PairNumberEntry;
            BM2PINcode = settings.BM2PINcode;
            BM2Ranking = settings.BM2Ranking;
            BM2RecordBidding = settings.BM2RecordBidding;
            BM2RecordPlay = settings.BM2RecordPlay;
            BM2RemainingBoards = settings.BM2RemainingBoards;
            BM2ResetFunctionKey = settings.BM2ResetFunctionKey;
            BM2ResultsOverview = settings.BM2ResultsOverview;
            BM2ScoreCorrection = settings.BM2ScoreCorrection;
            BM2ScoreRecap = settings.BM2ScoreRecap;
            BM2ShowHands = settings.BM2ShowHands;
            BM2ShowPlayerNames = settings.BM2ShowPlayerNames;
            BM2SummaryPoints = settings.BM2SummaryPoints;
            BM2TDCall = settings.BM2TDCall;
            BM2TextBasedNumber = settings.BM2TextBasedNumber;
            BM2ValidateLeadCard = settings.BM2ValidateLeadCard;
            BM2ValidateRecording = settings.BM2ValidateRecording;
            BM2ViewHandRecord = settings.BM2ViewHandRecord;
            BoardOrderVerification = settings.BoardOrderVerification;
            EnterResultsMethod = settings.EnterResultsMethod;
            GroupSections = settings.GroupSections;
            HandRecordValidation = settings.HandRecordValidation;
            IntermediateResults = settings.IntermediateResults;
            LeadCard = settings.LeadCard;
            MaximumResults = settings.MaximumResults;
            MemberNumbers = settings.MemberNumbers;
            MemberNumbersNoBlankEntry = settings.MemberNumbersNoBlankEntry;
            NumberValidation = settings.NumberValidation;
            RepeatResults = settings.RepeatResults;
            ScorePoints = settings.ScorePoints;
            // This assignment runs after BM2ScoreRecap and BM2AutoShowScoreRecap have been copied,
            // and its setter rewrites both flags from the option. A null option falls to the
            // setter's default branch and leaves the copied flags as they are. On a source whose
            // flags are both null the option is not read, since its getter would throw
            // InvalidOperationException.
            if (settings.BM2ScoreRecap != null || settings.BM2AutoShowScoreRecap != null)
                ScoreRecapOption = settings.ScoreRecapOption;
            // The remaining copies can run in any order, because each target is an auto-property
            // whose setter touches nothing else.
            ShowContract = settings.ShowContract;
            ShowOwnResult = settings.ShowOwnResult;
            ShowPairNumbers = settings.ShowPairNumbers;
            ShowPercentage = settings.ShowPercentage;
            ShowResults = settings.ShowResults;
            VerificationTime = settings.VerificationTime;

        }

        /// <summary>
        /// Copies Section and the BM3 options from a transfer object and leaves the BM2 properties
        /// as they are. Several source members have names that differ from their targets
        /// (BMViewPercentages, BM3PlayerNumberMandatory, BM3ScoreColum), so a copy that matched
        /// names alone would miss them.
        /// </summary>
        public void ApplyBridgemate3Settings(Bridgemate3SettingsDTO settingsDto,int sectionId)
        {
            Section = sectionId;

            // Every target here is a plain auto-property, so the order of these lines has no
            // effect. BM3ConnectionMode and the timer and bar options are not assigned.
            BM3AudioVolume = settingsDto.BM3AudioVolume;
            BM3BoardResultReentry = settingsDto.BM3BoardResultReentry;
            BM3Language = settingsDto.BM3Language;
            BM3LeadCardEntry = settingsDto.BM3LeadCardEntry;
            BM3NextSeatings = settingsDto.BM3NextSeatings;
            BM3ViewPercentages = settingsDto.BMViewPercentages;
            BM3PINcode = settingsDto.BM3PINcode;
            BM3PlayerNumberEntry = settingsDto.BM3PlayerNumberEntry;
            BM3PlayerNumberEntryDuringPlay = settingsDto.BM3PlayerNumberEntryDuringPlay;
            BM3PlayerNumberEntryMandatory = settingsDto.BM3PlayerNumberMandatory;
            BM3Ranking = settingsDto.BM3Ranking;
            BM3ResultMethod = settingsDto.BM3ResultMethod;
            BM3ScoreRecap = settingsDto.BM3ScoreRecap;
            BM3ScreenBrightness = settingsDto.BM3ScreenBrightness;
            BM3ScreenDimMode = settingsDto.BM3ScreenDimMode;
            BM3ScreenOffMode = settingsDto.BM3ScreenOffMode;
            BM3SleepMode = settingsDto.BM3SleepMode;
            BM3ConfirmNP = settingsDto.BM3ConfirmNP;
            BM3TDCall = settingsDto.BM3TDCall;
            BM3ViewResults = settingsDto.BM3ViewResults;
            BM3SessionSummary = settingsDto.BM3SessionSummary;
            BM3ScoreColumn = settingsDto.BM3ScoreColum;
            BM3ViewHandrecord = settingsDto.BM3ViewHandrecord;
            BM3EnterHandrecord = settingsDto.BM3EnterHandrecord;
            BM3StartingPositions = settingsDto.BM3StartingPositions;
            BM3PlayerView = settingsDto.BM3PlayerView;
        }



        #region properties



        /// <summary>
        /// Nullable section number. The update queries filter on it, and every Apply method sets
        /// it. ToString prints 0 when it is null.
        /// </summary>
        public int? Section { get; set; }

        /// <summary>
        /// Created in the constructor and never replaced. Clone copies only the reference, so a
        /// clone and its source share one dictionary.
        /// </summary>
        public Dictionary<string,Object> SettingsDictionary { get; }
        /// <summary>
        /// Appears in no column list and no parameter object, so these queries do not store it.
        /// </summary>
        public string Profile { get; set; }
        // ReSharper disable once UnusedMember.Local ... we store this for syncing purposes...
        public DateTime LastUpdated { get; set; }

        #region Text Options for the BM2

        public bool? ShowResults { get; set; }
        public bool? ShowOwnResult { get; set; }
        public bool? RepeatResults { get; set; }
        /// <summary>
        /// Every option in this region is nullable, so null means "not set" and is sent as a
        /// database NULL through the parameter objects.
        /// </summary>
        public int? MaximumResults { get; set; }
        public bool? ShowPercentage { get; set; }
        public bool? GroupSections { get; set; }
        public Bm2PointScorePerspectiveOption? ScorePoints { get; set; }
        public BM2ResultEntryMethod? EnterResultsMethod { get; set; }

        /// <summary>
        /// The column name given here equals the property name. The SQL built in this class takes
        /// its names from nameof and does not read this attribute.
        /// </summary>
        [Column("ShowPairNumbers")]
        public bool? ShowPairNumbers { get; set; }

        public bool? IntermediateResults { get; set; }
        public int? AutopoweroffTime { get; set; }
        public int? VerificationTime { get; set; }
        public Bm2ContractRepresentationOption? ShowContract { get; set; }
        public bool? LeadCard { get; set; }
        public bool? MemberNumbers { get; set; }
        public bool? MemberNumbersNoBlankEntry { get; set; }
        public bool? BoardOrderVerification { get; set; }
        public bool? HandRecordValidation { get; set; }
        public bool? AutoShutDownBPC { get; set; }
        /// <summary>
        /// Plain string; Validate requires exactly four characters.
        /// </summary>
        public string BM2PINcode { get; set; }
        public bool? BM2ConfirmNP { get; set; }
        public bool? BM2RemainingBoards { get; set; }
        public bool? BM2NextSeatings { get; set; }
        /// <summary>
        /// Together with BM2AutoShowScoreRecap, this is the stored form of the three-way
        /// score-recap choice. ScoreRecapOption reads and writes both flags.
        /// </summary>
        public bool? BM2ScoreRecap { get; set; }
        public bool? BM2AutoShowScoreRecap { get; set; }
        public bool? BM2ScoreCorrection { get; set; }
        public bool? BM2AutoBoardNumber { get; set; }
        public bool? BM2FirstBoardManually { get; set; }
        public bool? BM2ValidateLeadCard { get; set; }
        public Bm2ResultsOverviewOption? BM2ResultsOverview { get; set; }
        public Bm2ShowPlayerNamesOption? BM2ShowPlayerNames { get; set; }

        public Bm2ShowRankingOption? BM2Ranking { get; set; }
        public bool? BM2GameSummary { get; set; }
        public Bm2SummaryPointOption? BM2SummaryPoints { get; set; }
        public Bm2PairNumberEntryOption? BM2PairNumberEntry { get; set; }
        public bool? BM2ResetFunctionKey { get; set; }
        public bool? BM2RecordBidding { get; set; }
        public bool? BM2RecordPlay { get; set; }
        public bool? BM2ValidateRecording { get; set; }
        public bool? BM2ShowHands { get; set; }
        public bool? BM2NumberEntryEachRound { get; set; }
        public Bm2NumberValidationOption? NumberValidation { get; set; }
        public bool? BM2NumberEntryPreloadValues { get; set; }
        /// <summary>
        /// NameSourceOption - only used on the Bridgemate II
        /// </summary>
        public Bm2NameSource? BM2NameSource { get; set; }
        public bool? BM2ViewHandRecord { get; set; }
        public bool? BM2EnterHandRecord { get; set; }
        public Bm2EnterHandrecordWhenOption? BM2EnterHandRecordWhen { get; set; }
        public bool? BM2TextBasedNumber { get; set; }
        public bool? BM2TDCall { get; set; }

        /// <summary>
        /// Combined view of the two recap flags. It is in no name list, so it is never a column.
        /// Getter: BM2AutoShowScoreRecap true gives AutoScoreRecap whatever BM2ScoreRecap holds.
        /// BM2ScoreRecap true with the other flag not true gives Enabled. Otherwise any false flag
        /// gives Disabled; both flags null throws.
        /// </summary>
        [NotMapped]
        public Bm2ScoreRecapOption? ScoreRecapOption
        {
            get // the props as they exist are much better for the way we use Dapper, the other way would require so much more overhead.
            {
                // The outer test admits either true flag, and the inner checks then give the auto
                // flag priority. Example: BM2ScoreRecap false with BM2AutoShowScoreRecap true
                // yields AutoScoreRecap.
                if (BM2ScoreRecap == true || BM2AutoShowScoreRecap == true)
                {
                    if (BM2AutoShowScoreRecap == true)
                    {
                        return Bm2ScoreRecapOption.AutoScoreRecap;
                    }
                    if (BM2ScoreRecap == true)
                    {
                        return Bm2ScoreRecapOption.Enabled;
                    }
                }

                // Reached only when neither flag is true, so one false flag is enough. Example:
                // BM2ScoreRecap null and BM2AutoShowScoreRecap false gives Disabled.
                if (BM2ScoreRecap == false || BM2AutoShowScoreRecap == false)
                {
                    return Bm2ScoreRecapOption.Disabled;
                }

                // Both flags are null, so there is no option to report. A caller holding a
                // possibly unset object must check the flags first, as the interface overload of
                // ApplyBridgemate2Settings does.
                throw new InvalidOperationException();
            }
            set
            { // the props as they exist are much better for the way we use Dapper, the other way would require so much more overhead.
                // Each named option sets both flags, so reading the getter straight afterwards
                // returns the same option. Null or any other value reaches default and changes
                // nothing.
                switch (value)
                {
                    case Bm2ScoreRecapOption.Disabled:
                        BM2ScoreRecap = false;
                        BM2AutoShowScoreRecap = false;
                        break;
                    case Bm2ScoreRecapOption.Enabled:
                        BM2ScoreRecap = true;
                        BM2AutoShowScoreRecap = false;
                        break;
                    // Auto mode sets the plain flag as well, so code that reads only BM2ScoreRecap
                    // still sees the recap as on.
                    case Bm2ScoreRecapOption.AutoScoreRecap:
                        BM2ScoreRecap = true;
                        BM2AutoShowScoreRecap = true;
                        break;
                    default:
                        break;
                }
            }
        }
        #endregion

        #region Text Options for the BM3

        /// <summary>
        /// Fixed value for this type; it is not computed from the stored settings.
        /// </summary>
        bool IBridgemate3Settings.IsDefault => false;

        /// <summary>
        /// Explicit members like this one keep the interface names (DimMode, ScreenOffMode and so
        /// on) off the public surface. Their values go into the BM3-prefixed properties that the
        /// column lists name, so writing through the interface changes what the next BM3 insert or
        /// update sends.
        /// </summary>
        byte? IBridgemate3Settings.DimMode
        {
            get => BM3ScreenDimMode;
            set => BM3ScreenDimMode = value;
        }

        public byte? BM3ScreenDimMode { get; set; }

        byte? IBridgemate3Settings.ScreenOffMode
        {
            get => BM3ScreenOffMode;
            set => BM3ScreenOffMode = value;
        }

        public byte? BM3ScreenOffMode { get; set; }

        byte? IBridgemate3Settings.SleepMode
        {
            get => BM3SleepMode;
            set => BM3SleepMode = value;
        }

        public byte? BM3SleepMode { get; set; }

        byte? IBridgemate3Settings.AudioVolume
        {
            get => BM3AudioVolume;
            set => BM3AudioVolume = value;
        }
        public byte? BM3AudioVolume { get; set; }

        byte? IBridgemate3Settings.ScreenBrightness
        {
            get => BM3ScreenBrightness;
            set => BM3ScreenBrightness = value;
        }

        public byte? BM3ScreenBrightness { get; set; }

        /// <summary>
        /// The BM3 PIN is stored apart from BM2PINcode, and Validate checks only the BM2 one.
        /// </summary>
        string IBridgemate3Settings.TdPinCode
        {
            get => BM3PINcode;
            set => BM3PINcode = value;
        }

        public string BM3PINcode { get; set; }


        BM3ResultEntryMethod? IBridgemate3Settings.ResultMethod
        {
            get => BM3ResultMethod;
            set => BM3ResultMethod = value;
        }

        public BM3ResultEntryMethod? BM3ResultMethod { get; set; }


        Bm3LeadCardEntryOption? IBridgemate3Settings.LeadcardEntry
        {
            get => BM3LeadCardEntry;
            set => BM3LeadCardEntry = value;
        }

        public Bm3LeadCardEntryOption? BM3LeadCardEntry { get; set; }


        Bm3PlayerRegistrationOption? IBridgemate3Settings.PlayerRegistration
        {
            get => BM3PlayerNumberEntry;
            set => BM3PlayerNumberEntry = value;
        }

        public Bm3PlayerRegistrationOption? BM3PlayerNumberEntry { get; set; }


        Bm3PlayerRegistrationOptionDuringPlay? IBridgemate3Settings.PlayerRegistrationDuringPlay
        {
            get => BM3PlayerNumberEntryDuringPlay;
            set => BM3PlayerNumberEntryDuringPlay = value;
        }


        public Bm3PlayerRegistrationOptionDuringPlay? BM3PlayerNumberEntryDuringPlay { get; set; }

        public Bm3PlayerNumberMandatoryOption? BM3PlayerNumberEntryMandatory { get; set; }

        Bm3PlayerNumberMandatoryOption? IBridgemate3Settings.PlayerRegistrationMandatory
        {
            get => BM3PlayerNumberEntryMandatory;
            set => BM3PlayerNumberEntryMandatory = value;
        }


        BM3ConfirmNPOption? IBridgemate3Settings.ConfirmNP
        {
            get => BM3ConfirmNP;
            set => BM3ConfirmNP = value;
        }


        BM3TdCallOption? IBridgemate3Settings.TdCall
        {
            get => BM3TDCall;
            set => BM3TDCall = value;
        }

        public BM3TdCallOption? BM3TDCall { get; set; }

        public BM3ConfirmNPOption? BM3ConfirmNP { get; set; }

        Bm3RankingDisplayOption? IBridgemate3Settings.RankingDisplay
        {
            get => BM3Ranking;
            set => BM3Ranking = value;
        }


        public Bm3RankingDisplayOption? BM3Ranking { get; set; }


        Bm3ResultReentryOption? IBridgemate3Settings.ResultReentry
        {
            get => BM3BoardResultReentry;
            set => BM3BoardResultReentry = value;
        }


        public Bm3ResultReentryOption? BM3BoardResultReentry { get; set; }


        Bm3NextRoundSeatingOption? IBridgemate3Settings.NextRoundSeating
        {
            get => BM3NextSeatings;
            set => BM3NextSeatings = value;
        }


        public Bm3NextRoundSeatingOption? BM3NextSeatings { get; set; }

        Bm3ScoreRecapOption? IBridgemate3Settings.ScoreRecap
        {
            get => BM3ScoreRecap;
            set => BM3ScoreRecap = value;
        }


        public Bm3ScoreRecapOption? BM3ScoreRecap { get; set; }


        Bm3ViewPercentagesOption? IBridgemate3Settings.ViewPercentages
        {
            get => BM3ViewPercentages;
            set => BM3ViewPercentages = value;
        }


        public Bm3ViewPercentagesOption? BM3ViewPercentages { get; set; }

        Bm3ViewResultsOption? IBridgemate3Settings.ViewResults
        {
            get => BM3ViewResults;
            set => BM3ViewResults = value;
        }


        public Bm3ViewResultsOption? BM3ViewResults { get; set; }


        Bm3SessionSummaryOption? IBridgemate3Settings.SessionSummary
        {
            get => BM3SessionSummary;
            set => BM3SessionSummary = value;
        }


        public Bm3SessionSummaryOption? BM3SessionSummary { get; set; }

        Bm3ScoreColumnOption? IBridgemate3Settings.ScoreColumn
        {
            get => BM3ScoreColumn;
            set => BM3ScoreColumn = value;
        }


        public Bm3ScoreColumnOption? BM3ScoreColumn { get; set; }


        Bm3LanguageOption? IBridgemate3Settings.Language
        {
            get => BM3Language;
            set => BM3Language = value;
        }


        public Bm3LanguageOption? BM3Language { get; set; }


        Bm3ViewHandrecordOption? IBridgemate3Settings.ViewHandrecord
        {
            get => BM3ViewHandrecord;
            set => BM3ViewHandrecord = value;
        }


        public Bm3ViewHandrecordOption? BM3ViewHandrecord { get; set; }


        Bm3EnterHandrecordOption? IBridgemate3Settings.EnterHandrecord
        {
            get => BM3EnterHandrecord;
            set => BM3EnterHandrecord = value;
        }


        public Bm3EnterHandrecordOption? BM3EnterHandrecord { get; set; }

        /// <summary>
        /// Has no interface forwarder and appears in no column list or parameter object, and no
        /// Apply method in this class sets it.
        /// </summary>
        public ConnectionMode? BM3ConnectionMode { get; set; }

        BM3StartingPositionsOption? IBridgemate3Settings.StartingPositions
        {
            get => BM3StartingPositions;
            set => BM3StartingPositions = value;
        }


        public BM3StartingPositionsOption? BM3StartingPositions { get; set; }

        BM3PlayerViewOption? IBridgemate3Settings.PlayerView
        {
            get => BM3PlayerView;
            set => BM3PlayerView = value;
        }


        public BM3PlayerViewOption? BM3PlayerView { get; set; }

        /// <summary>
        /// These keep-alive, bar-ordering and timer options have no forwarders and are outside
        /// every column list, so they live only on the object.
        /// </summary>
        public Bm3KeepAliveOption? WaitingForMovement { get; set; }

        public Bm3BarOrderingOption? BarOrdering { get; set; }

        public Bm3HaltPlayOption? TimerHaltPlay { get; set; }

        public byte? TimerDuration { get; set; }

        public byte? TimerAlarm { get; set; }

        public byte? TimerBreak { get; set; }

        #endregion


        #endregion

        /// <summary>
        /// Shallow copy made by MemberwiseClone: values and string references are duplicated, and
        /// SettingsDictionary is shared. It is returned through the BM2 interface, so a caller
        /// needs a cast to reach the BM3 members.
        /// </summary>
        public IBridgemate2Settings Clone()
        {
            return (IBridgemate2Settings)MemberwiseClone();
        }

        /// <summary>
        /// Probably not necessary unless we use a formal RDBMS tbh
        /// </summary>
        public void SetDefaultsForUnspecifiedValues(IBridgemate2Settings defaults = null)
        {
            // don't think we need this for this at the Dapper layer as the various defaults should align exactly with the SQLite ones
        }

        /// <summary>
        /// DataAnnotations validation hook. It returns an empty list when the PIN is accepted,
        /// otherwise a single result that names BM2PINcode as the member. Example: null, "" or
        /// "12345" each give that error, while "1234" passes.
        /// </summary>
        public IEnumerable<global::System.ComponentModel.DataAnnotations.ValidationResult> Validate(
            global::System.ComponentModel.DataAnnotations.ValidationContext validationContext)
        {
            var output = new List<global::System.ComponentModel.DataAnnotations.ValidationResult>();
            // A null, empty or non-four-character BM2PINcode produces the error.
            if (BM2PINcode == null || BM2PINcode.Length != 4)
            {
                output.Add(new global::System.ComponentModel.DataAnnotations.ValidationResult("The number of digits for the pincode must be 4", new[] { "BM2PINcode" }));
            }
            return output;
        }

        /// <summary>
        /// Returns a new defaults object on each call; the values on this instance have no effect
        /// on it.
        /// </summary>
        public IBridgemate3Settings DefaultBM3Settings()
        {
            return new DefaultBridgemate3Options();
        }

        public Dictionary<string, string> GetBM3SettingsDictionary()
        {
            // Delegates to DefaultBridgemate3Options.GetSettingsDictionary with this instance as
            // the argument; the contents of the dictionary are decided there.
            return DefaultBridgemate3Options.GetSettingsDictionary(this);
        }

        public override string ToString()
        {
            // A null section prints as "0", so an unset object looks like section 0 when printed.
            return $"{Section.GetValueOrDefault()}";
        }
    }
}
