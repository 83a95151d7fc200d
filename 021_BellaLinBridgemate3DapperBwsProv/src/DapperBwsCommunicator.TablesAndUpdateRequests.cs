using System;
using System.Collections.Generic;
using System.Data.Common;
using System.Data.OleDb;
using System.Diagnostics;
using System.Linq;
using BM3Infrastructure.Enums;
using BellaLin.Bridgemate3.DapperBwsProvider.Entities;
using BellaLin.Bridgemate3.Infrastructure.Interfaces;
using BellaLin.Bridgemate3.Infrastructure.Models;
using BellaLin.Framework.Net5;
using BellaLin.Framework.Net5.Extensions;
using Dapper;

namespace BellaLin.Bridgemate3.DapperBwsProvider
{
    public partial class DapperBwsCommunicator : IBwsReader, IBwsWriter, ITableManagement, IManageLocalEvents, IEventManagement
    {
        /// <summary>
        /// Adds a section with all its dependent items into the file
        /// </summary>
        /// <param name="section"></param>
        protected void AddSection(DbConnection connection, Section section)
        {
            // A null section is a no-op; no statements are executed and nothing is reported to the
            // caller.
            if (section == null) return;

            // Parent rows go in before their children: the section first, then each table, then
            // that table's seatings. Reordering would insert tables or round data for a section or
            // table not yet present.
            connection.Execute(section.InsertionQuery);
            foreach (Tables t in section.SectionTables)
            {
                connection.Execute(t.InsertionQuery);
                foreach (RoundData r in t.Seatings)
                {
                    // Each insert runs as its own statement with no transaction, so a failure part
                    // way leaves the rows inserted so far in the database.
                    connection.Execute(r.InsertionQuery);
                }
            }
        }

        #region Implementation of IBwsReader

        /// <summary>
        /// Gets a list of all tables, optionally restricted to one section
        /// </summary>
        /// <param name="sectionLetters">The section letters of the requested section</param>
        /// <returns>A list of the requested tables, or all tables if the parameter is null</returns>
        public List<BridgeTableModel> GetAllTables(string? sectionLetters = null)
        {
            var tables = new List<Tables>();
            var mapping = new Dictionary<int, string>();
            using (var connection = GetConnection())
            {
                var sectionClause = "";
                // First determine the section letters-to-number mapping
                if (sectionLetters != null)
                {
                    var sectionNumber = GetSectionLettersToSectionNumberMapping(connection).SafeGet(sectionLetters);
                    // SafeGet yields 0 for letters with no mapping, so an unknown section returns
                    // an empty list rather than falling back to every table.
                    if (sectionNumber == 0)
                    {
                        return new List<BridgeTableModel>();
                    }
                    // The section number is a database integer from the mapping, so it is
                    // formatted straight into the clause.
                    sectionClause = $"Where [{Tables.SectionFieldName}]={sectionNumber} ";
                }

                // With no section requested the clause stays empty and every table in the database
                // is read.
                tables = GetRecords<Tables>(connection, sectionClause);
                // The reverse mapping, number to letters, is read on the same connection so the
                // converted tables can carry their section letters.
                mapping = GetSectionNumberToSectionLettersMapping(connection);
            }

            return tables.Select(t => Bm2ToBm3Converter.ConvertToTable(t, mapping, false, false)).ToList();
        }


        /// <summary>
        /// Extracts the database table-to-BW3 table mapping.  
        /// The database knows tables in a section as ranging 1-x for all sections alike.  
        /// BW3 knows tables as ranging from 1-x per section, but using U(nknown) for one section alike.
        /// <para>This function returns the mapping keyed by section letters, round, and NSPair.  The reason is that there is no guarantee
        /// that a pair number can not occur twice, in both N/S and E/W</para>
        /// </summary>
        /// <returns></returns>
        public Dictionary<(string SectionLetters, int Round, int NSPair), int> GetTableMapping()
        {
            var mapping = new Dictionary<(string SectionLetters, int Round, int NSPair), int>();

            using (var connection = GetConnection())
            {
                // Determine the section number to letters mapping
                var sectionIndexMap = GetSectionNumberToSectionLettersMapping(connection);

                // Find all the RoundData records in the database
                foreach (var rd in sectionIndexMap.Keys.SelectMany(sectionId => GetSectionTablesRoundData(connection, new List<int>{ sectionId }, true)))
                {
                    // Seatings with either pair number at 0 are skipped and get no entry in the
                    // mapping.
                    if (rd.NSPair == 0 || rd.EWPair == 0) continue;

                    // Key: section letters + round + NS pair
                    var key = (sectionIndexMap[rd.Section], rd.Round, rd.NSPair);
                    // The value stored is the table number as the database holds it for that
                    // section.
                    var tableNr = rd.Table;

                    // No matter the section, the NS and EW pairs must be unique for a round
                    try
                    {
                        // Add throws on a duplicate key. The exception is logged and the first
                        // table found for that section, round and NS pair is kept, so the loop
                        // carries on.
                        mapping.Add(key, tableNr);
                    }
                    catch (Exception e)
                    {
                        CompositeErrorLogger.Error(e);
                    }
                }

            }
            return mapping;
        }

        public (int TableNumber, B3I_ScoringSide Side) GetTableForPair(
            string sectionLetters, int roundNumber, int pairNumber, 
            B3I_ScoringSide scoringSide = B3I_ScoringSide.Unknown)
        {
            // Find the Section number of the section with the requested letters
            using var connection = GetConnection();
            // An unknown section maps to 0 through SafeGet, and that 0 is passed on to the seating
            // lookup unchanged.
            var mapping = GetSectionLettersToSectionNumberMapping(connection);
            var sectionId = mapping.SafeGet(sectionLetters);

            var result = GetSeatingForPairInRound(connection, sectionId, roundNumber, pairNumber, scoringSide);
            if (result.roundData == null)
            {
                // When no seating is found the result is (-1, Unknown), so callers have to check
                // for -1 instead of expecting an exception.
                return (-1, B3I_ScoringSide.Unknown);
            }
            return (result.roundData.Table, result.scoringSide);
        }

        /// <summary>
        /// Resets the update requests to <see cref="UpdateFromRound.NoUpdate"/>,
        /// for the specified section and table (or for all sections, tables, in case of null parameters).
        /// </summary>
        /// <param name="updateRequests">The update request to reset</param>
        /// <param name="sectionLetters">The letters of the section the update must be restricted to, if any</param>
        /// <param name="tableNumber">The number of the table the update must be restricted to, if any</param>
        /// <returns></returns>
        public CommunicationResult ResetUpdateRequests(IEnumerable<UpdateRequest> updateRequests
            , string sectionLetters = null, int? tableNumber = null)
        {
            var updateRequestsSql = "";
            // An empty request list adds no filter, so the reset covers every row, subject only to
            // the section and table restriction below.
            if (updateRequests.Any())
            {
                var hasRoundUpdateRequest = updateRequests.Contains(UpdateRequest.UpdateFromRound);
                var hasMovementDeletionRequest = updateRequests.Contains(UpdateRequest.DeleteMovements);

                if (hasMovementDeletionRequest)
                {
                    // A movement deletion reset stops the shared update stopwatch before the query
                    // runs, even if no row is cleared afterwards.
                    _updateStopwatch.Stop();
                }

                // The request conditions are ORed inside one bracket, so any section or table
                // restriction added later is ANDed with the whole group.
                updateRequestsSql = "Where (";
                // The flag keeps "Or" off the first condition, whichever one comes first.
                var hasPreviousClause = false;
                // Every other request stands for one flag value.
                foreach (var updateRequest in updateRequests.Except([UpdateRequest.UpdateFromRound, UpdateRequest.DeleteMovements]))
                {
                    updateRequestsSql += $"{(hasPreviousClause ? "Or" : "")} ({Tables.UpdateFromRoundFieldName}={Tables.ToTableUpdateFromdRound(updateRequest)}) ";
                    hasPreviousClause = true;
                }
                if (hasMovementDeletionRequest)
                {
                    // Movement deletions are the negative flag values, except -256, which is the
                    // keep-alive request.
                    updateRequestsSql += $"{(hasPreviousClause ? "Or" : "")} ({Tables.UpdateFromRoundFieldName}<0 And {Tables.UpdateFromRoundFieldName}<>{Tables.StopWaitingForNewRoundInfo}) ";
                    hasPreviousClause = true;
                }
                if (hasRoundUpdateRequest)
                {
                    // Round requests match the flag values 1 to 989, which leaves out 0 and the
                    // values from 990 upward.
                    updateRequestsSql += $"{(hasPreviousClause ? "Or" : "")} ({Tables.UpdateFromRoundFieldName}>0 And {Tables.UpdateFromRoundFieldName}<990) ";
                }
                updateRequestsSql += ")";
            }

            var resetUpdateQuery = $"Update {Tables.TableName} Set {Tables.UpdateFromRoundFieldName}=0 ";

            using (var connection = GetConnection())
            {
                // The table number only applies when section letters are given; a table number on
                // its own is ignored and all tables are reset.
                if (!sectionLetters.IsNullOrWhiteSpace())
                {
                    var sectionId = GetSectionLettersToSectionNumberMapping(connection).SafeGet(sectionLetters);
                    if (sectionId == 0)
                    {
                        throw new ArgumentException("There is no section '" + sectionLetters + "' in the database");
                    }
                    // The connector depends on whether a request filter was built; without one
                    // this becomes the first Where clause.
                    updateRequestsSql += updateRequestsSql.IsNullOrWhiteSpace() ? "Where " : "And ";
                    updateRequestsSql += $"[{Tables.SectionFieldName}]={sectionId} ";
                    if (tableNumber.HasValue)
                    {
                        updateRequestsSql += $"And [{Tables.TableFieldName}]={tableNumber} ";
                    }
                }
                resetUpdateQuery += updateRequestsSql;

                var queryResult = connection.Execute(resetUpdateQuery);

                // Zero affected rows is reported as CouldNotClearMessageFlag, even when there was
                // simply nothing set to clear.
                return queryResult > 0 ? CommunicationResult.Successful : CommunicationResult.CouldNotClearMessageFlag;
            }
        }

        /// <summary>
        /// Clears the Update Handrecord conditions for the requested section/table
        /// </summary>
        /// <param name="sectionLetters">The section letters, if restricted to a section</param>
        /// <param name="tableNumber">The table number, if restricted to a table</param>
        /// <returns></returns>
        public CommunicationResult ResetHandrecordRequest(string sectionLetters = null, int? tableNumber = null)
        {
            return ResetUpdateRequests(new[] { UpdateRequest.Handrecords }, 
                sectionLetters, tableNumber);
        }

        /// <summary>
        /// Resets the board result update flag for all BoardResults
        /// </summary>
        /// <returns></returns>
        public CommunicationResult ResetBoardResultUpdateRequests()
        {
            try
            {
                // This query will set all ExternalUpdate fields to false regardless of BWS clients
                var query = "Update ReceivedData Set ExternalUpdate=false Where ExternalUpdate=true";
                using (var connection = GetConnection())
                {
                    var queryResult = connection.Execute(query);
                    // No row changed is reported as CouldNotClearMessageFlag, the same as a
                    // failure. Exceptions are logged and give the same result.
                    return queryResult > 0 ? CommunicationResult.Successful : CommunicationResult.CouldNotClearMessageFlag;
                }

            }
            catch (Exception e)
            {
                CompositeErrorLogger.Error(e);
                return CommunicationResult.CouldNotClearMessageFlag;
            }
        }

        /// <summary>
        /// Sets UpdateFromRound to the specified value
        /// </summary>
        /// <param name="updateFromRound">The update request</param>
        /// <param name="sectionLetters">The letters of the section the update must be restricted to, if any</param>
        /// <param name="tableNumber">The number of the table the update must be restricted to, if any</param>
        public CommunicationResult SetUpdateFromRound(int updateFromRound, string sectionLetters = null, int? tableNumber = null)
        {
            using (var connection = GetConnection())
            {
                // The public overload always passes true, so it never overwrites a pending 996
                // value.
                return SetUpdateFromRound(connection, updateFromRound, true,
                    sectionLetters, tableNumber);
            }
        }

        /// <summary>
        /// Sets UpdateFromRound to the specified value, optionally restricted to a section and table.
        /// </summary>
        /// <param name="connection">The connection to the database</param>
        /// <param name="updateFromRound"></param>
        /// <param name="excludeHandrecordUploadRequest">If set to true, does not overwrite Handrecord Upload Request</param>
        /// <param name="sectionLetters">The letters of the section the update must be restricted to, if any</param>
        /// <param name="tableNumber">The number of the table the update must be restricted to, if any</param>
        protected CommunicationResult SetUpdateFromRound(DbConnection connection, int updateFromRound, bool excludeHandrecordUploadRequest, string sectionLetters = null, int? tableNumber = null)
        {
            try
            {
                var mapping = GetSectionLettersToSectionNumberMapping(connection);
                var query = $"Update {Tables.TableName} Set {Tables.UpdateFromRoundFieldName}={updateFromRound} ";
                if (excludeHandrecordUploadRequest)
                {
                    // Rows already holding 996 are left alone when excludeHandrecordUploadRequest
                    // is set.
                    query += $"Where {Tables.UpdateFromRoundFieldName}<>996 ";
                }
                if (!sectionLetters.IsNullOrWhiteSpace())
                {
                    // The connector depends on whether the 996 filter already opened a Where
                    // clause.
                    query += excludeHandrecordUploadRequest ? "And " : "Where ";
                    var sectionId = mapping.SafeGet(sectionLetters);
                    if (sectionId == 0)
                    {
                        // An unknown section throws inside the try, so the caller gets
                        // CouldNotSetMessageFlag rather than the exception.
                        throw new ArgumentException("There is no section '" + sectionLetters + "' in the database");
                    }
                    query += $"[{Tables.SectionFieldName}]={sectionId} ";
                    if (tableNumber.HasValue)
                    {
                        // As with the reset, a table number only narrows the update when section
                        // letters are also given.
                        query += $"And [{Tables.TableFieldName}]={tableNumber} ";
                    }
                }

                // No transaction needed - there is just this single update...
                connection.Execute(query);
                // The trace is written only after the update ran without throwing.
                DebugLogger.Trace(Bridgemate3Support.UpdateFromRoundLogText(updateFromRound, sectionLetters, tableNumber));
                return CommunicationResult.Successful;
            }
            catch (Exception e)
            {
                CompositeErrorLogger.Error(e);
                return CommunicationResult.CouldNotSetMessageFlag;
            }
        }

        /// <summary>
        /// Updates the section settings that were sent to us by the software.
        /// </summary>
        /// <param name="sectionId">The ID of the section to update</param>
        /// <param name="settings">The dictionary of settins where key= SettingsTable column and Value» field content</param>
        public void UpdateSettings(
            int sectionId, 
            Dictionary<string, string> settings)
        {
            using (var connection = GetConnection())
            {
                foreach (var setting in settings)
                {
                    // Keys are placed inside square brackets in the SQL. Empty keys and keys
                    // containing a bracket are refused so a key cannot close the bracket early.
                    if (setting.Key.IsNullOrWhiteSpace() || setting.Key.IndexOfAny(new[] { '[', ']' }) >= 0)
                    {
                        throw new ArgumentException("'" + setting.Key + "' is not a valid settings field name");
                    }
                    // The setting value is passed as a parameter, while the key and section id are
                    // formatted into the text. Each setting is its own update, so a bad key stops
                    // the loop after the earlier settings were already written.
                    var sql = $"Update {Settings.TableName} Set [{setting.Key}]=@value Where [{Settings.SectionFieldName}]={sectionId} ";

                    connection.Execute(sql, new { value = setting.Value });
                }
            }
        }

        #endregion // IBwsReader

        #region Implementation of IBwsWriter

        /// <summary>
        /// Deletes the requested section completely
        /// </summary>
        /// <param name="sectionLetters">The letter of the section to delete</param>
        public CommunicationResult DeleteSection(string sectionLetters)
        {
            try
            {
                using (var connection = GetConnection())
                {
                    // If the requested section is not in the database, return
                    var sectionId = GetSectionLettersToSectionNumberMapping(connection).SafeGet(sectionLetters);
                    // SafeGet gives 0 for unknown letters. Anything below 1 counts as a missing
                    // section, and only a warning is logged.
                    if (sectionId < 1)
                    {
                        CompositeErrorLogger.Warn($"No section '{sectionLetters}' known in the database.");
                        return CommunicationResult.CouldNotSetMessageFlag;
                    }
                    // Delete all board results stale after the removal of this section
                    DeleteStaleBoardResults(connection, sectionId);

                    // Delete all RoundDatas
                    DeleteRoundData(connection, sectionId);

                    // Delete all tables
                    DeleteTables(connection, sectionId);

                    // Delete the Section record itself
                    var updateQuery = $"Update [{Section.TableName}] Set [{Section.TablesFieldName}]=0 " +
                                      $"Where [ID]={sectionId} ";
                    // The section row is kept; only its table count is set to 0.
                    var result = connection.Execute(updateQuery);
                    // Exactly one updated row counts as success.
                    return result == 1 ? CommunicationResult.Successful : CommunicationResult.CouldNotClearMessageFlag;
                }
            }
            catch (Exception e)
            {
                CompositeErrorLogger.Error(e);
                return CommunicationResult.CouldNotSetMessageFlag;
            }
        }

        /// <summary>
        /// Deletes the requested tables (or all of them, if no table numbers are provided)
        /// </summary>
        public CommunicationResult DeleteTables(string sectionLetters, IEnumerable<int> tableNumbers = null)
        {
            using (var connection = GetConnection())
            {
                // Find the requested section
                var sectionNumber = GetSectionLettersToSectionNumberMapping(connection).SafeGet(sectionLetters);
                if (sectionNumber < 1)
                {
                    CompositeErrorLogger.Warn("No section '" + sectionLetters + "' was found in the database.");
                    return CommunicationResult.CouldNotClearMessageFlag;
                }

                var count = 0;
                // A null table list deletes every table of the section, together with its stale
                // board results and round data.
                if (tableNumbers == null)
                {
                    DeleteStaleBoardResults(connection, sectionNumber);
                    DeleteRoundData(connection, sectionNumber);
                    count += DeleteTables(connection, sectionNumber);
                }
                foreach (var table in tableNumbers ?? new List<int>())
                {
                    // Delete all board results stale after the removal of this section and these tables
                    DeleteStaleBoardResults(connection, sectionNumber, table);

                    // Delete all RoundDatas
                    DeleteRoundData(connection, sectionNumber, table);

                    // Delete all tables
                    count += DeleteTables(connection, sectionNumber, table);
                }


                // Update the Section counter
                var query = $"Select Count([{Tables.TableFieldName}]) From [{Tables.TableName}] " +
                      $"Where [{Tables.SectionFieldName}]={sectionNumber} ";
                // The count is taken from the rows that remain after the deletes, not by
                // subtracting the deleted ones.
                var remainingTables = ExecuteQuery<int>(connection, query).SingleOrDefault();
                query = $"Update [{Section.TableName}] Set [{Section.TablesFieldName}]={remainingTables} " +
                      $"Where [ID]={sectionNumber} ";
                ExecuteScalar(connection, query);

                // Success depends only on table rows deleted, not on the results or round data
                // removed.
                return count > 0? CommunicationResult.Successful : CommunicationResult.CouldNotClearMessageFlag;
            }
        }

        /// <summary>
        /// Run the DeleteQuery of Tables to drop the tables of the provided section and - optionally - table
        /// </summary>
        /// <param name="connection">The connection to the database</param>
        /// <param name="sectionId">The section number</param>
        /// <param name="tableNumber">The optional table number</param>
        protected int DeleteTables(DbConnection connection, int sectionId, int? tableNumber = null)
        {
            return connection.Execute(Tables.DeleteQuery(sectionId, tableNumber));
        }

        /// <summary>
        /// Logs off the specified tables on the Bridgemate.  These will appear as 'unknown'
        /// if the BW3 software requests them, though the BW2 application will keep complaining about lost connections
        /// </summary>
        /// <param name="sectionLetters"></param>
        /// <param name="tableNumbers"></param>
        public CommunicationResult LogOffTables(string sectionLetters, IEnumerable<int> tableNumbers = null)
        {
            using (var connection = GetConnection())
            {
                // Find the requested section
                var sectionNumber = GetSectionLettersToSectionNumberMapping(connection).SafeGet(sectionLetters);
                if (sectionNumber < 1)
                {
                    CompositeErrorLogger.Warn("No section '" + sectionLetters + "' was found in the database.");
                    return CommunicationResult.CouldNotClearMessageFlag;
                }

                var query = $"Update [{Tables.TableName}] ";
                // The value 2 marks the tables as logged off. Results and seatings are left in
                // place.
                query += $"Set [{Tables.LogOnOffFieldName}]=2 ";
                query += $"Where [{Tables.SectionFieldName}]={sectionNumber} ";
                // With no table numbers the clause is empty, so every table in the section is
                // logged off.
                query += GetTableClause(Tables.TableFieldName, tableNumbers);

                var count = connection.Execute(query);
                return count > 0? CommunicationResult.Successful: CommunicationResult.CouldNotClearMessageFlag;
            }
        }

        /// <summary>
        /// Creates a where clause based on a list of tables numbers
        /// </summary>
        /// <param name="tableFieldName">Name of the Table field as defined in the database</param>
        /// <param name="tableNumbers">The list of table numbers to create a clause for</param>
        /// <returns></returns>
        private string GetTableClause(string tableFieldName, IEnumerable<int> tableNumbers)
        {
            // Then for each requested table, create a clause like: "and [Table] in (x,y,z)"
            var innerClause = "";
            if (tableNumbers != null && tableNumbers.Any())
            {
                // Example: tables 3, 5 and 7 give "And [Table] In (3,5,7) ". The numbers are ints,
                // so they can be joined into the text directly.
                var tables = string.Join(",", tableNumbers);
                innerClause = $"And [{tableFieldName}] In ({tables}) ";
            }
            return innerClause;
        }

        /// <summary>
        /// Deletes all handrecords and evaluations from the database
        /// </summary>
        public void DeleteHandrecords()
        {
            using (var connection = GetConnection())
            {
                if (connection == null)
                {
                    throw new Exception("Connection to the database failed.");
                }
                // Every hand record and evaluation is deleted, with no section filter, in two
                // separate statements.
                var query = "Delete * From " + Handrecord.TableName;
                connection.Execute(query);
                query = "Delete * From " + HandEvaluation.TableName;
                connection.Execute(query);
            }
        }


        /// <summary>
        /// Deletes the round data from the database. All data if all parameters are null.
        /// </summary>
        /// <param name="sectionLetters">The letters of the section to restrict the delete command to</param>
        /// <param name="tableNumber">The number of the Table to restrict the delete command to</param>
        /// <param name="startingFromRound">The number of the starting round restrict the delete command to</param>
        /// <param name="deleteSubsequentRounds">Whether the data from subsequent rounds must be deleted</param>
        /// <returns>The number of rows affected</returns>
        public CommunicationResult DeleteRoundData(string sectionLetters, int? tableNumber = null, int? startingFromRound = null, bool deleteSubsequentRounds = true)
        {
            try {
                using (var connection = GetConnection())
                {
                    var mapping = GetSectionLettersToSectionNumberMapping(connection);
                    // An unknown section is passed on as 0 rather than rejected. It still returns
                    // Successful unless the query throws.
                    DeleteRoundData(connection, mapping.SafeGet(sectionLetters), tableNumber, startingFromRound, deleteSubsequentRounds);

                    DebugLogger.Trace(Bridgemate3Support.DeleteRoundDataLogText(sectionLetters, tableNumber, startingFromRound, deleteSubsequentRounds));
                    return CommunicationResult.Successful;
                }
            }
            catch (Exception e)
            {
                CompositeErrorLogger.Error(e);
                return CommunicationResult.CouldNotSetMessageFlag;
            }
        }

        /// <summary>
        /// Run the DeleteQuery of RoundData to drop the RoundData records of the provided section and - optionally - table
        /// </summary>
        /// <param name="connection">The connection to the database</param>
        /// <param name="sectionId">The section number</param>
        /// <param name="tableNumber">The optional table number</param>
        /// <param name="startingFromRound">The starting round, if the boundary is important</param>
        /// <param name="deleteSubsequentRounds">If set to true, deletes all rounds after the provided round.</param>
        protected int DeleteRoundData(DbConnection connection, int sectionId, int? tableNumber = null, 
            int? startingFromRound = null, bool deleteSubsequentRounds = false)
        {
            var query = RoundData.DeleteQuery(sectionId, tableNumber, startingFromRound, deleteSubsequentRounds);
            return connection.Execute(query);
        }

        #endregion // IBwsWriter

        #region Implementation of IBwsWhiteBoard

        /// <summary>
        /// Gets the list of all tables that a pair is at in the requested section.
        /// </summary>
        /// <param name="section">The letters designating the section we are interested in</param>
        /// <param name="pair">The number of the pair we are interested in</param>
        /// <returns></returns>
        public List<(string Section, int Table, int Round, B3I_ScoringSide Side)> 
            GetTablesForPair(string section, (int Number, B3I_ScoringSide Side) pair)
        {
            using (var connection = GetConnection())
            {
                // First determine the number of the section so we can find the seatings
                var (_, sectionNr, _, _, winnersType, _, _) = GetSectionEntityMapping(connection, false).GetMappingBySectionLetters(section);
                // In match point sections the side is ignored, so the pair is looked up in either
                // direction.
                var side = winnersType == WinnersType.MatchPoint ? B3I_ScoringSide.Unknown : pair.Side;

                var seatings = GetSeatingsForPair(connection, sectionNr, pair.Number, side);

                // The side comes from the NS pair number. Any seating where the pair is not NS is
                // reported as EastWest.
                return seatings.Select(rd => (section, rd.Table, rd.Round, pair.Number == rd.NSPair ? B3I_ScoringSide.NorthSouth : B3I_ScoringSide.EastWest))
                    .ToList();
            }
        }

        /// <summary>
        /// Determins the pair number that sits most probably at the requested table
        /// </summary>
        /// <param name="sectionLetters">The letters of the current table</param>
        /// <param name="playerNumber">The player ID</param>
        public (int Pair, B3I_ScoringSide Side) GetPairForPlayer(string sectionLetters, string playerNumber)
        {
            try
            {
                using (var connection = GetConnection())
                {
                    // First determine the section letters-to-number mapping
                    var sectionMap = GetSectionLettersToSectionNumberMapping(connection);

                    var query = PlayerNumbers.SelectPlayerNumberQuery(sectionMap.SafeGet(sectionLetters), playerNumber);
                    var playersMatchingQuery = connection.Query<PlayerNumbers>(query);
                    // Only the first matching player row is used if several match.
                    var matchingPlayer = playersMatchingQuery.FirstOrDefault();
                    if (matchingPlayer == null)
                    {
                        return (0, B3I_ScoringSide.Unknown);
                    }
                    // A round below 1 is raised to 1, so a player with no round yet is matched
                    // against the first round's seating.
                    var round = Math.Max(1, matchingPlayer.Round);
                    // Any direction other than N or S, including unset, counts as EastWest.
                    var side = matchingPlayer.Direction=='N' || matchingPlayer.Direction=='S'? B3I_ScoringSide.NorthSouth : B3I_ScoringSide.EastWest;

                    // Find the seating that gives the pair for the requested player at the start of the round
                    query = $"Select * From {RoundData.TableName} " +
                        $"Where [{Tables.SectionFieldName}]={matchingPlayer.Section} " +
                        $"And [{Tables.TableFieldName}]={matchingPlayer.Table} " +
                        $"And Round={round}";

                    var roundDataMatchingQuery = connection.Query<RoundData>(query);
                    var roundData = roundDataMatchingQuery.FirstOrDefault();
                    // No seating at that table and round gives the same (0, Unknown) as an unknown
                    // player.
                    if (roundData == null)
                    {
                        return (0, B3I_ScoringSide.Unknown);
                    }

                    return side==B3I_ScoringSide.NorthSouth? 
                        (roundData.NSPair, side) : 
                        (roundData.EWPair, side);
                }
            }
            catch (Exception e)
            {
                CompositeErrorLogger.Error(e);
                return (0, B3I_ScoringSide.Unknown);
            }
        }

        #endregion // IBwsWhiteBoard
    }
}
