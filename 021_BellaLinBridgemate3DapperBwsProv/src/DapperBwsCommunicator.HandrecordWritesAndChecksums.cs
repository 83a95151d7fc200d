// using programmer defined
using BellaLin.Bridge.Net5.Domain;
using BellaLin.Bridgemate.DataConnector.ScoringProgramClient;
using BellaLin.Bridgemate3.DapperBwsProvider.Entities;
using BellaLin.Bridgemate3.DapperGeneralSupport;
using BellaLin.Bridgemate3.Infrastructure.Interfaces;
using BellaLin.Bridgemate3.Infrastructure.Properties;
using BM3Infrastructure.Enums;
using Dapper;
using BellaLin.Framework.Net5.Extensions;
using System.Collections.Concurrent;
using System.Data;
using System.Data.Common;
using System.Data.OleDb;
using BellaLin.Bridgemate3.Infrastructure;
// using section of .NetCore
using Convert = System.Convert;
using System.Runtime.CompilerServices;

namespace BellaLin.Bridgemate3.DapperBwsProvider
{
public partial class DapperBwsCommunicator : IBwsReader, IBwsWriter, ITableManagement, IManageLocalEvents, IEventManagement
{
    #region Public Properties

    public SaveRecordsResult AddOrUpdateHandrecords(IEnumerable<string> forSections, IEnumerable<BridgeHandrecord> bridgeHandRecords, B3I_Source source)
    {
        // Returns success with zero counts at once when no hand records come in, so an empty batch
        // never opens a connection. Otherwise the method updates existing handrecord rows, updates
        // or deletes existing evaluation rows, and inserts the missing rows for every relevant
        // section and board pair. Any exception, including those from Single on duplicate board
        // numbers, ends in the catch block with Success false.
        SaveRecordsResult result = new SaveRecordsResult();
        if (!bridgeHandRecords.Any())
        {
            result.NumberOfInsertedRecords = 0;
            result.NumberOfUpdatedRecords = 0;
            result.Success = true;
            return result;
        }

        var etId = 0;
        try
        {
            // The requested letters are widened with every letter sharing a scoring group, so
            // hands land in all grouped sections. An unknown letter throws in
            // GetSectionsWithinItsScoringGroup and ends in the catch block.
            var forSectionLetters = forSections.ToHashSet();
            foreach (var sectionLetter in forSections)
            {
                forSectionLetters.AddRange(GetSectionsWithinItsScoringGroup(sectionLetter));
            }

            using (var connection = GetConnection())
            {
                // A failed connection gets a fresh result with Success false, not the shared
                // result object.
                if (connection == null)
                {
                    return new SaveRecordsResult { Success = false };
                }

                var boardNumbers = bridgeHandRecords.Select(h => h.BoardNumber).Distinct().ToList();
                var allSectionNumbers = GetSectionNumberToSectionLettersMapping(connection);
                // relevantSectionIds is a deferred LINQ query over the number-to-letter mapping.
                // It is re-evaluated each time it is enumerated: by both selects, the insert loop
                // and the logging lookup.
                var relevantSectionIds = allSectionNumbers.Where(k => forSectionLetters.Any(f => f == k.Value))
                    .Select(k => k.Key);
                // The select returns only the section and board columns, so the loaded entities
                // carry just their keys until FillHandrecordValues or FillHandEvaluationValues
                // copies the incoming data into them.
                var recordsSelectCondition = HandDataQuery(Handrecord.TableName);
                var existingHandrecordEntities = connection.Query<Handrecord>(recordsSelectCondition, new { boardNumbers, sectionIds = relevantSectionIds }).ToList();
                var evaluationsSelectCondition = HandDataQuery(HandEvaluation.TableName);
                var existingHandEvaluationEntities = connection.Query<HandEvaluation>(evaluationsSelectCondition, new { boardNumbers, sectionIds = relevantSectionIds }).ToList();

                var evaluationsReset = new List<HandEvaluation>();
                foreach (var handrecordEntity in existingHandrecordEntities)
                {
                    // Matching is by board only, so one incoming record is applied to that board
                    // in every relevant section. Single throws if the incoming batch holds the
                    // board twice.
                    var incomingRecord = bridgeHandRecords.Where(hr => hr.BoardNumber == handrecordEntity.Board).Single();
                    FillHandrecordValues(handrecordEntity, incomingRecord);
                }
                foreach (var handEvaluationEntity in existingHandEvaluationEntities)
                {
                    var incomingRecord = bridgeHandRecords.Where(hr => hr.BoardNumber == handEvaluationEntity.Board).Single();
                    // An incoming hand without calculated optimal tricks turns its stored
                    // evaluation into a deletion instead of an update.
                    if (incomingRecord.HasCalculatedOptimalTricks())
                    {
                        FillHandEvaluationValues(handEvaluationEntity, incomingRecord);
                    }
                    else
                    {
                        evaluationsReset.Add(handEvaluationEntity);
                    }
                }
                // Rows queued for deletion are dropped from the update list so they are not
                // written and then deleted.
                foreach (var hr in evaluationsReset)
                {
                    existingHandEvaluationEntities.Remove(hr);
                }
                if (existingHandrecordEntities.Any())
                {
                    var sql = DapperGeneralSupportModule.UpdateQueryString(Handrecord.TableName, Handrecord.KeyFieldNamesList(), Handrecord.ValueFieldNamesList());
                    // Dapper runs the statement once per parameter object and sums the affected
                    // rows. NumberOfUpdatedRecords therefore counts handrecord rows, not incoming
                    // hands.
                    result.NumberOfUpdatedRecords = connection.Execute(sql, existingHandrecordEntities.Select(hr => hr.PersistableObject));
                }
                // etId marks how far the steps got and is written to the error log if an exception
                // occurs.
                etId = 10;
                if (existingHandEvaluationEntities.Any())
                {
                    var sql = DapperGeneralSupportModule.UpdateQueryString(HandEvaluation.TableName, HandEvaluation.KeyFieldNamesList(), HandEvaluation.ValueFieldNamesList());
                    connection.Execute(sql, existingHandEvaluationEntities.Select(he => he.PersistableObject));
                }
                etId = 20;
                if (evaluationsReset.Any())
                {
                    var sql = DapperGeneralSupportModule.DeleteQueryString(HandEvaluation.TableName, HandEvaluation.KeyFieldNamesList());
                    connection.Execute(sql, evaluationsReset.Select(he => he.DeletableObject));
                }
                etId = 40;
                var handrecordEntitiesToAdd = new List<Handrecord>();
                var handEvaluationEntitiesToAdd = new List<HandEvaluation>();
                // Every section and board pair is checked. For example, sections 1 and 2 with
                // boards 1 to 3 give six pairs, and only pairs absent from the loaded rows are
                // inserted.
                foreach (var sectionId in relevantSectionIds)
                {
                    foreach (var boardNumber in boardNumbers)
                    {
                        // First check for the handrecordEntity
                        if (!existingHandrecordEntities.Any(hr => hr.Section == sectionId && hr.Board == boardNumber))
                        {
                            var handrecordToAdd = new Handrecord();
                            handrecordToAdd.Board = (int)boardNumber!;
                            handrecordToAdd.Section = sectionId;
                            var incomingRecord = bridgeHandRecords.Where(hr => hr.BoardNumber == boardNumber).Single();
                            FillHandrecordValues(handrecordToAdd, incomingRecord);
                            handrecordEntitiesToAdd.Add(handrecordToAdd);
                        }
                        etId = 45;
                        // A pair is skipped if it is already queued or still in the update list. A
                        // pair whose evaluation was just deleted is not re-added either, because
                        // its incoming hand still lacks calculated tricks.
                        if (!handEvaluationEntitiesToAdd.Any(hr => hr.Section == sectionId && hr.Board == boardNumber) && !existingHandEvaluationEntities.Any(hr => hr.Section == sectionId && hr.Board == boardNumber))
                        {
                            var incomingRecord = bridgeHandRecords.Where(hr => hr.BoardNumber == boardNumber).Single();
                            if (incomingRecord.HasCalculatedOptimalTricks())
                            {
                                var handEvaluationEntityToAdd = new HandEvaluation();
                                handEvaluationEntityToAdd.Section = sectionId;
                                handEvaluationEntityToAdd.Board = (int)boardNumber!;
                                FillHandEvaluationValues(handEvaluationEntityToAdd, incomingRecord);
                                handEvaluationEntitiesToAdd.Add(handEvaluationEntityToAdd);
                            }
                        }
                    }
                }
                etId = 50;
                if (handrecordEntitiesToAdd.Any())
                {
                    // NumberOfInsertedRecords counts inserted handrecord rows. Evaluation inserts
                    // are not counted in the result.
                    var sql = InsertQuery(Handrecord.TableName, Handrecord.FieldNamesList());
                    result.NumberOfInsertedRecords = connection.Execute(sql, handrecordEntitiesToAdd.Select(hr => hr.PersistableObject));
                }
                etId = 60;
                if (handEvaluationEntitiesToAdd.Any())
                {
                    var sql = InsertQuery(HandEvaluation.TableName, HandEvaluation.FieldNamesList());
                    connection.Execute(sql, handEvaluationEntitiesToAdd.Select(hr => hr.PersistableObject));
                }
                etId = 70;
                // With a single incoming hand, one row is logged. An inserted row is preferred
                // over an updated one because the second assignment overwrites the first.
                if (bridgeHandRecords.Count() == 1)
                {
                    // we only log when there is a single record. Since we most likely added multiple records.
                    var handrecordToLog = new Handrecord();
                    if (existingHandrecordEntities.Count() > 0)
                    {
                        handrecordToLog = existingHandrecordEntities.First();
                    }

                    if (handrecordEntitiesToAdd.Count() > 0)
                    {
                        handrecordToLog = handrecordEntitiesToAdd.First();
                    }
                    // The section letter comes from the first relevant section id. If no section
                    // id matched, First throws and the method reports failure.
                    DebugLogger.Trace(handrecordToLog.LogFileText( allSectionNumbers[relevantSectionIds.First()], false));
                }
                else
                {
                    // With several hands, only the inserted and updated counts are logged, each
                    // only when above zero.
                    if (result.NumberOfInsertedRecords > 0)
                    {
                        DebugLogger.Trace(string.Format(Resources.Logging_HandrecordsAdded, result.NumberOfInsertedRecords));
                    }
                    if (result.NumberOfUpdatedRecords > 0)
                    {
                        DebugLogger.Trace(string.Format(Resources.Logging_HandrecordsModified, result.NumberOfUpdatedRecords));
                    }
                }
                result.Success = true;
                return result;
            }
        }
        catch (Exception ex)
        {
            // Database writes made before the failing step are not undone here. etId tells which
            // step was reached.
            CompositeErrorLogger.Error(ex);
            ErrorLogger.Error($"Error in insert/update handrecord etId = {etId} ");
            result.Success = false;
            return result;
        }
    }

    /// <summary>
    /// Returns the whole scoring-group list that contains the letter, including the letter itself;
    /// the first matching group wins. Throws when no group holds the letter.
    /// </summary>
    public List<string > GetSectionsWithinItsScoringGroup(string sectionLetter) {
        foreach (var scoringGroupSectionLetters in GetSectionLettersInScoringGroupMapping().Values)
        {
            if (scoringGroupSectionLetters.Any(l =>  l == sectionLetter))
            {
                return scoringGroupSectionLetters;
            }
        }
        throw new InvalidOperationException("Sectionletter not found in dictionary.");
    }
    private string HandDataQuery(string tableName)
    {
        var result = "SELECT [" + SectionColumn + "], " + BoardColumn + " ";
        result += $" FROM {tableName} WHERE {BoardColumn} IN @boardNumbers";
        result += $" AND [{SectionColumn}] in @sectionIds";
        return result;
    }
    /// <summary>
    /// May return null; callers check for null or rely on the null-forgiving operator.
    /// </summary>
    internal static OleDbConnection? GetConnection(string dbFullPath)
    {
        return DapperGeneralSupportModule.GetConnection(dbFullPath);
    }
    /// <summary>
    /// Uses the instance database path, so every query in this class goes to the same file.
    /// </summary>
    protected OleDbConnection? GetConnection()
    {
        return GetConnection(_dbFullPath);
    }

    /// <summary>
    /// Writes checksums of the first and last results into the "ServerStatus" database property.
    /// Returns false without writing when TryRegularChecksumWrite refuses. Returns true without
    /// writing when there are no results yet.
    /// </summary>
    protected bool SetCheckSums()
        {
            if (!TryRegularChecksumWrite())
            {
                CompositeErrorLogger.Warn("There have been too many failed integrity checks, "+
                    "These have been cancelled." +
                    "Restarting the program or even the computer may solve this.");
                return false;
            }
            try
            {
                const string propertyName = "ServerStatus";
                byte[] checksums;
                var databasePath = string.Empty;
                bool result;
                using (var connection = GetConnection())
                {
                    // A null connection throws here, and the catch block reports the write as
                    // failed.
                    databasePath = connection!.DataSource;
                    var records = GetFirstAndLastResult(connection);
                    if (records.Count == 0)
                    {
                        // Presumably this is the opening of an existing BWS file without any results 
                        // from an outside program yet.
                        return true;
                    }
                    if (records.Count == 1)
                    {
                        // this may happen when we are the program that adds the first results to an empty
                        // table. Since we have evaluated on ContractNotEmpty==true, we have only one results line.
                        records.Add(records[0]);
                    }
                    // The checksums are computed while the connection is open. The property write
                    // below runs after the using block has closed the connection.
                    checksums = DapperBwsSupport.CalculateChecksums(records);
                }
                result = new DAOCommunicator.DAOCommunicator().WriteDatabaseProperty(databasePath,propertyName, checksums);
                // HandleCheckSumWritingResult sees both successful and failed writes, but not the
                // two early returns above.
                HandleCheckSumWritingResult(result);
                return result;
            }
            catch (Exception ex)
            {
                CompositeErrorLogger.Error(ex);
                HandleCheckSumWritingResult(false);
                return false;
            }
        }

        /// <summary>
        /// Section and Table are always wrapped in square brackets where they appear in the SQL
        /// here; Board is used unbracketed.
        /// </summary>
        private const string SectionColumn = "Section";
        private const string TableColumn = "Table";
        private const string BoardColumn = "Board";

        /// <summary>
        /// Calculate the highest top received based on the given sectionIds
        /// </summary>
        /// <param name="connection"></param>
        /// <param name="sectionIds"> A list with the sections to be taken into account when determining the highest top</param>
        /// <returns> A Int32, the highest Top or zero if no sectionIds have been passed
        /// </returns>
        protected int CalculateHighestTop(DbConnection? connection, List<int> sectionIds)
        {
            // An empty list returns zero without touching the database.
            if (!sectionIds.Any())
            {
                CompositeErrorLogger.Warn("CalculateHighestTop: Empty collection of sectionIds passed.");
                return 0;
            }
            // The section ids are placed directly in the SQL text rather than passed as
            // parameters. Rows marked as erased are left out.
            var selectCondition = "Select [" + SectionColumn + "],[" + TableColumn + "],Round,Board ";
            selectCondition += "From ReceivedData ";
            selectCondition += $"Where [{SectionColumn}] In ({sectionIds.ToEnumerationText(",")}) ";
            selectCondition += "And [Erased]=false ";

            // Rows are de-duplicated per section, table, round and board, so a result sent twice
            // counts once. They are then grouped by board, and the largest count is passed to
            // ToTop. For example, board 1 played at 3 tables and board 2 at 4 give counts 3 and 4,
            // so ToTop receives 4. No rows give 0.
            return NumberExtensions.ToTop(ExecuteQuery<ReceivedData>(connection, selectCondition).DistinctBy(data => new {data.Section, data.Table, data.Round, data.Board})
                .OrderBy(boardResult => boardResult.Board)
                .ToList()
                .GroupBy(boardResult=>boardResult.Board) // we only need counts of board, not of other fields
                .ToList()
                .Select(gr=> gr.Count()) // so we count these counts
                .DefaultIfEmpty(0)
                .Max()); // and find the maximum count, this represents the highest top
        }

        public int GetHightestTop(string section)
        {
            // The using declaration keeps the connection open until the method returns, covering
            // both the mapping lookup and the top calculation.
            using var connection = GetConnection();
            var mapping = GetSectionLettersToSectionNumberMapping(connection);
            // The indexer throws when the letter is not in the mapping. Only that one section is
            // taken into account.
            List<int> sectionIds = new() { mapping[section] };
            return CalculateHighestTop(connection, sectionIds);
        }

        #endregion
    }
}
