/*
 * Reads and writes a scoring database over OleDb: it polls for tables and players flagged as
 * updated, collects tables asking for new hand records, reads and saves per-section Bridgemate 2
 * and Bridgemate 3 settings, and loads round seatings for one table or for whole sections. Each
 * public method opens its own connection through GetConnection and disposes it before returning.
 * Raw rows are turned into models by Bm2ToBm3Converter, using a section mapping read on the same
 * connection. GetUpdatedTables shares _updateStopwatch and _numberOfGetUpdatedTablesCycles across
 * calls, so its result depends on when and how often it is polled.
 */
using System;
using System.Collections.Generic;
using System.Data.OleDb;
using System.Diagnostics;
using System.Linq;
using BellaLin.Bridgemate3.DapperBwsProvider.Entities;
using BellaLin.Bridgemate3.Infrastructure;
using BellaLin.Bridgemate.DataConnectorClasses.SharedDTO;
using BellaLin.Bridgemate3.Infrastructure.Interfaces;
using BellaLin.Bridgemate3.Infrastructure.Models;
using BellaLin.Framework.Net5;
using BellaLin.Framework.Net5.Extensions;
using BellaLin.Framework.Net5.Interfaces;
using Dapper;

namespace BellaLin.Bridgemate3.DapperBwsProvider;

public partial class DapperBwsCommunicator : IBwsReader, IBwsWriter, ITableManagement, IManageLocalEvents, IEventManagement
{
    #region IBridgemate3TableManagement

    /// <summary>
    /// Returns tables whose UpdateFromRound is neither 0 nor 996, plus one model per distinct
    /// section, table and round with updated players. When updated tables exist and
    /// SkipUpdateReportingDelay is false, the first call only starts _updateStopwatch and returns
    /// an empty list, and calls return empty until 3000 ms have passed. Then results are returned
    /// on two calls in a row before the stopwatch is reset. For example: a call at 0 s starts the
    /// watch, a call at 3.2 s returns the list with the counter at 1, and the next call returns it
    /// again and resets both.
    /// </summary>
    public List<BridgeTableModel> GetUpdatedTables()
    {
        try
        {
            using var connection = GetConnection();
            // get all updated tables
            var tableQuery = $"Select * From {Tables.ConstTables} Where {Tables.ConstUpdateFromRound}<>0 ";
            // Rows marked 996 are left out here and are collected by GetHandrecordUpdateRequests
            // instead.
            tableQuery += $"And {Tables.ConstUpdateFromRound}<>996 ";
            var tableList = ExecuteQuery<Tables>(connection, tableQuery);

            // get all updated players
            var playerNumbersQuery = $"Select Distinct [Section], [Table], Round From PlayerNumbers Where Updated=true ";
            // Distinct on section, table and round gives one row per changed table and round,
            // however many of its players were updated.
            var playerList = ExecuteQuery<PlayerNumbers>(connection, playerNumbersQuery);

            var listTableList = tableList.ToList();
            // Only updated Tables rows start the delay; if nothing but players changed, they are
            // returned at once.
            if (listTableList.Any() && !SkipUpdateReportingDelay)
            {
                // BellaLin.Control.Bridgemate2 BwsFacade reads stop every 2 secs
                // But there were stops of 4+ seconds
                if (_updateStopwatch.IsRunning)
                {
                    // The delay is kept longer than the 2-second read interval, because reads were
                    // seen to stop for 4 seconds or more.
                    if (_updateStopwatch.ElapsedMilliseconds < 3000)
                    {
                        // wait till 3 second has elapsed
                        return new();
                    }
                }
                else
                {
                    _updateStopwatch.Start();
                    return new();
                }
            }

            // The mapping from section numbers to letters is read once and passed to every
            // conversion below.
            var sectionDic = GetSectionNumberToSectionLettersMapping(connection);

            var bridgeTableList = listTableList.Select(table =>
                {
                    // Marked as a client update, so the table's UpdateFromRound is passed on.
                    return Bm2ToBm3Converter.ConvertToTable(table, sectionDic, setClientUpdate: true, setServerUpdate: false);
                })
                .ToList()
                ;

            var listPlayerList = playerList.ToList();
            foreach (PlayerNumbers item in listPlayerList)
            {
                // Logs one debug line for each updated player row before the rows are converted.
                NameLogger.Debug($"Updated player in {nameof(GetUpdatedTables)}: "
                                 + $"section: {item.Section}, table: {item.Table}, "
                                 + $"direction {item.Direction} {item.GetRecordPlayerNumber()}: {item.Name}");
            }

            var updatedTableList = listPlayerList.Select(player =>
                {
                    // Player rows are turned into table models with the same client-update flags
                    // as the Tables rows.
                    return Bm2ToBm3Converter.ConvertToTable(player, sectionDic, setClientUpdate: true, setServerUpdate: false);
                })
                .ToList()
                ;
            // Player-based models are appended after the table-based ones, and nothing removes a
            // table that appears in both lists.
            bridgeTableList.AddRange(updatedTableList);

            // The counter also advances when no delay was applied, so any second successful result
            // resets the stopwatch.
            _numberOfGetUpdatedTablesCycles += 1;
            if (_numberOfGetUpdatedTablesCycles > 1)
            {
                _numberOfGetUpdatedTablesCycles = 0;
                // Reset stops the watch as well as clearing it, so the next batch of updated
                // tables starts a new 3-second wait.
                _updateStopwatch.Reset();
            }
            return bridgeTableList;
        }
        catch (Exception e)
        {
            CompositeErrorLogger.Error(e);
            // After a failure the watch restarts from zero, so the next call that finds updated
            // tables waits another 3 seconds.
            _updateStopwatch.Restart();
            return new();
        }
    }

    /// <summary>
    /// Returns every table whose UpdateFromRound is 996, with no delay and no try/catch, so
    /// database errors reach the caller.
    /// </summary>
    public List<BridgeTableModel> GetHandrecordUpdateRequests()
    {
        using var connection = GetConnection();

        // get tables requesting new hand records
        var tablesQuery = $"Select * From {Tables.ConstTables} Where {Tables.ConstUpdateFromRound}=996 ";

        var tableList = ExecuteQuery<Tables>(connection, tablesQuery);

        var sectionDic = GetSectionNumberToSectionLettersMapping(connection);

        return tableList.Select(table =>
        {
            return Bm2ToBm3Converter.ConvertToTable(table, sectionDic, setClientUpdate: true, setServerUpdate: false);
        })
        .ToList();
    }

    #endregion

        #region IBridgemate3SettingsManagement
        /// <summary>
        /// Reads all settings columns for the requested section letters (all sections when ids is
        /// null), keeps the columns with the Bridgemate 3 prefix, and passes them through
        /// CompositeBridgemate3Options. The dictionary it returns per section is the one
        /// GetBM3SettingsDictionary produces, keyed by section letters.
        /// </summary>
        public Dictionary<string, Dictionary<string, string>> GetBridgemate3SettingsDictionary(IEnumerable<string>? ids = null)
        {
            var rawSettings = GetBridgemateSettingsDictionary(BmType.All, ids);

            var result = new Dictionary<string, Dictionary<string, string>>();
            foreach (var (letter, dict) in rawSettings)
            {
                var allSettings = FieldConverter.ConvertoBm3SettingsDictionary(dict.Where(kvp => kvp.Key.StartsWith(Bridgemate3SettingsPrefix))
                        .ToDictionary())
                    ;

                var settings = CompositeBridgemate3Options.CreateFromDictionary(allSettings, null);
                result.Add(letter, settings.GetBM3SettingsDictionary());
            }

            return result;
        }
        /// <summary>
        /// Returns only the columns without the Bridgemate 3 prefix, keyed by section letters.
        /// </summary>
        public Dictionary<string, Dictionary<string, string>> GetBridgemate2SettingsDictionary(IEnumerable<string>? sectionLettersIds)
        {
            return GetBridgemateSettingsDictionary(BmType.BM2, sectionLettersIds);
        }

        private Dictionary<string, Dictionary<string, string>> GetBridgemateSettingsDictionary(BmType bmType, IEnumerable<string>? sectionLettersIds = null)
        {

            // The connection is disposed when this method returns, after the overload below has
            // read all sections.
            using var connection = GetConnection();

            return GetBridgemateSettingsDictionary(connection, bmType, sectionLettersIds);
        }

        /// <summary>
        /// Builds one settings dictionary per section letter. When _hasSettingsRecordForAllSections
        /// is set, the section-0 settings are read once and the same dictionary instance is added
        /// under every letter, so a change made through one letter shows under all of them.
        /// Otherwise each letter is resolved to its section number and read on its own. A duplicate
        /// letter in sectionLettersIds makes Add throw.
        /// </summary>
        private Dictionary<string, Dictionary<string, string>> GetBridgemateSettingsDictionary(OleDbConnection connection, BmType bmType, IEnumerable<string>? sectionLettersIds = null)
        {

            var settingsDictionary	= new Dictionary<string, Dictionary<string, string>>();

            var mapDictionary = GetSectionLettersToSectionNumberMapping(connection);
            // With no letters given, every section known to the mapping is included.
            sectionLettersIds ??= mapDictionary.Keys;

            if (_hasSettingsRecordForAllSections)
            {
                var settingsValues = GetSettingsForSection(connection, 0, bmType);
                if (settingsValues != null)
                {
                    foreach (string section in sectionLettersIds)
                    {
                        settingsDictionary.Add(section, settingsValues);
                    }
                }
            }
            else
            {
                foreach (string section in sectionLettersIds)
                {
                    // A letter missing from the mapping is looked up with the value SafeGet
                    // returns, and this code does not skip it.
                    int sectionId = mapDictionary.SafeGet(section);
                    var settingsValues = GetSettingsForSection(connection, sectionId, bmType);

                    if (settingsValues != null)
                    {
                        settingsDictionary.Add(section, settingsValues);
                    }
                }
            }

            return settingsDictionary;
        }

        /// <summary>
        /// Reads the settings row whose Section equals sectionId; if there is none, it reads the
        /// general row whose Section is null, and if that is missing too it returns an empty
        /// dictionary. The Section column itself is left out. BM2 drops columns with the Bridgemate
        /// 3 prefix, BM3 keeps only those, and any other type keeps every column. Values become
        /// strings: bools as "true" or "false", ints and shorts as numbers, strings unchanged.
        /// </summary>
        protected Dictionary<string, string> GetSettingsForSection(System.Data.Common.DbConnection connection, int sectionId, BmType bmType)
        {
            string[] excludeColumns = { Settings.ConstSection };
            string settingsTableName = Settings.ConstTables;

            // settings query for this section
            string settingsQuery = $"Select * From {settingsTableName} Where [{settingsTableName}].[{Settings.ConstSection}]={sectionId}";
#pragma warning disable BRABBB3
            IDictionary<string, object> settingsRecord = (IDictionary<string, object>)connection.Query(settingsQuery).FirstOrDefault() ?? new Dictionary<string, object>();

            // An empty record means no row matched this section, so the general row is used as the
            // fallback.
            if (settingsRecord.Count == 0)
            {
                // No settings for this table, so read general settings which is the column with Section Is Null
                settingsQuery = $"Select * From {settingsTableName} Where [{settingsTableName}].[{Settings.ConstSection}] Is Null";
                settingsRecord = (IDictionary<string, object>)connection.Query(settingsQuery).FirstOrDefault() ?? new Dictionary<string, object>();
            }
#pragma warning restore BRABBB3

            var settingsDictionary = new Dictionary<string, string>();
            // adds the settings fields and their values
            foreach (var (key, value) in settingsRecord)
            {
                if (!excludeColumns.Contains(key))
                {
                    switch (bmType)
                    {
                        case BmType.BM2:
                            if (key.StartsWith(Bridgemate3SettingsPrefix))
                            {
                                continue;
                            }
                            break;
                        case BmType.BM3:
                            if (!key.StartsWith(Bridgemate3SettingsPrefix))
                            {
                                continue;
                            }
                            break;
                    }

                    // Any other value type, including a null column value (which matches no typed
                    // pattern), throws InvalidOperationException and stops the whole read.
                    var kvp = value switch
                        {
                            bool => new KeyValuePair<string, string>(key, (bool)value ? "true" : "false"),
                            int => new KeyValuePair<string, string>(key, value.ToString()), // nationality
                            short => new KeyValuePair<string, string>(key, ((short)value).ToString()), // arrowswitcher
                            string s => new KeyValuePair<string, string>(key, s),
                            _ => throw new InvalidOperationException($"Invalid value '{value}' for key '{key}'")
                        };
                    settingsDictionary.Add(kvp.Key, kvp.Value);
                }
            }

            return settingsDictionary;
        }

        #endregion

        #region repository methods
        /// <summary>
        /// Saves Bridgemate 3 settings per section. Empty input returns success with zero counts
        /// and opens no connection. Existing Section values are read once before the loop. A DTO
        /// for a section already in the table is updated at once, and the rest are queued for a
        /// single insert at the end. Nothing wraps these statements in a transaction, so updates
        /// already run stay in place if a later statement throws.
        /// </summary>
        public SaveRecordsResult AddOrUpdateBridgemate3Settings(IEnumerable<Bridgemate3SettingsDTO> bm3Settings)
        {
            SaveRecordsResult result = new SaveRecordsResult();
            if (!bm3Settings.Any())
            {
                result.NumberOfInsertedRecords = 0;
                result.NumberOfUpdatedRecords = 0;
                result.Success = true;
                return result;
            }

            int settingsId = 0;

            try
            {
                using var connection = GetConnection();

                if (connection == null)
                {
                    return new SaveRecordsResult { Success = false };
                }

                var s = new Stopwatch();
                s.Start();
                var sectionLettersToSectionIdDictionary = GetSectionLettersToSectionNumberMapping(connection);

                // get the existing settings
                string settingsQuery = $"Select [{Settings.ConstSection}] from [{Settings.ConstTables}] ";
                // This snapshot is not refreshed inside the loop, so two DTOs for the same new
                // section are both queued for insert.
                var dbSettings = ExecuteQuery<int?>(connection, settingsQuery);
                
                var sectionIds = sectionLettersToSectionIdDictionary.Values.ToList();
                
                var time = s.ElapsedMilliseconds;
                
                var insertSettings = new List<Settings>();
                // make the insert and update entity list
                foreach (var setting in bm3Settings)
                {
                    int sectionId = sectionLettersToSectionIdDictionary.SafeGet(setting.SectionLetters);
                    // Zero is taken to mean the section letters are unknown; such a DTO is logged
                    // and skipped without failing the call.
                    if (sectionId == 0)
                    {
                        CompositeErrorLogger.Error("Bridgemate 2 settings passed for non existing section '" + setting.SectionLetters + "'");
                        continue;
                    }

                    var entityModel = new Settings();

                    entityModel.ApplyBridgemate3Settings(setting, sectionId);

                    if (dbSettings.Contains(sectionId))
                    {
                        // record exists, so update with action query
                        var updateQuery = Settings.Ast_Bridgemate3UpdateQuery(sectionId);

                        // The count adds the rows each update statement reports.
                        int numberOfUpdatedRecords = connection.Execute(updateQuery, entityModel.Ast_PersistableBridgemate3Object());
                        result.NumberOfUpdatedRecords += numberOfUpdatedRecords;
                    }
                    else
                    {
                        insertSettings.Add(entityModel);
                    }
                }

                // insert the remaining records
                var insertQuery = Settings.Ast_Bridgemate3InsertQuery();
                // Dapper runs the insert once for each queued entity and returns the sum of
                // affected rows.
                int numberOfInsertedRecords = connection.Execute(insertQuery, insertSettings.Select(e => e.Ast_PersistableBridgemate3Object()));
                result.NumberOfInsertedRecords = numberOfInsertedRecords;

                s.Stop();
                var actionTime = s.ElapsedMilliseconds;
                result.Success = true;

                return result;
            }
            catch (Exception e)
            {
                CompositeErrorLogger.Error(e);
                ErrorLogger.Error($"Error in insert/update Bridgemate 3 settings etId = {settingsId} ");

                result.Success = false;
                return result;
            }
        }

        /// <summary>
        /// Uses the same flow as the Bridgemate 3 save: skip unknown sections, update rows that
        /// exist, then insert the rest in one call. It differs only in using the Bridgemate 2 apply
        /// method, queries and persistable object.
        /// </summary>
        public SaveRecordsResult AddOrUpdateBridgemate2Settings(IEnumerable<Bridgemate2SettingsDTO> bm2Settings)
        {
            SaveRecordsResult result = new SaveRecordsResult();
            if (!bm2Settings.Any())
            {
                result.NumberOfInsertedRecords = 0;
                result.NumberOfUpdatedRecords = 0;
                result.Success = true;
                return result;
            }

            int settingsId = 0;

            try
            {
                using var connection = GetConnection();

                if (connection == null)
                {
                    return new SaveRecordsResult { Success = false };
                }

                var s = new Stopwatch();
                s.Start();
                var sectionLettersToSectionIdDictionary = GetSectionLettersToSectionNumberMapping(connection);

                // get the existing settings
                string settingsQuery = $"Select [{Settings.ConstSection}] from [{Settings.ConstTables}] ";
                var dbSettings = ExecuteQuery<int?>(connection, settingsQuery);

                var sectionIds = sectionLettersToSectionIdDictionary.Values.ToList();

                var time = s.ElapsedMilliseconds;
                
                var insertSettings = new List<Settings>();
                // make the insert and update entity list
                foreach (var setting in bm2Settings)
                {
                    int sectionId = sectionLettersToSectionIdDictionary.SafeGet(setting.SectionLetters);
                    if (sectionId == 0)
                    {
                        CompositeErrorLogger.Error("Bridgemate 2 settings passed for non existing section '" + setting.SectionLetters + "'");
                        continue;
                    }

                    var entityModel = new Settings();

                    entityModel.ApplyBridgemate2Settings(setting, sectionId);


                    if (dbSettings.Contains(sectionId))
                    {
                        // record exists, so update with action query
                        var updateQuery = Settings.Ast_Bridgemate2UpdateQuery(sectionId);

                        int numberOfUpdatedRecords = connection.Execute(updateQuery, entityModel.Ast_PersistableBridgemate2Object());
                        result.NumberOfUpdatedRecords += numberOfUpdatedRecords;
                    }
                    else
                    {
                        insertSettings.Add(entityModel);
                    }
                }

                // insert the remaining records
                var insertQuery = Settings.Ast_Bridgemate2InsertQuery();
                // One insert execution runs per queued entity, and the affected rows are summed.
                int numberOfInsertedRecords = connection.Execute(insertQuery, insertSettings.Select(e => e.Ast_PersistableBridgemate2Object()));
                result.NumberOfInsertedRecords = numberOfInsertedRecords;

                s.Stop();
                var actionTime = s.ElapsedMilliseconds;
                result.Success = true;

                return result;
            }
            catch (Exception e)
            {
                CompositeErrorLogger.Error(e);
                ErrorLogger.Error($"Error in insert/update Bridgemate 2 settings etId = {settingsId} ");

                result.Success = false;
                return result;
            }
        }

        #endregion

        #region

        /// <summary>
        /// Resolves the section letters to a section number and reads that table's round data, from
        /// startingWithRound on when it is given. The rows are converted to RoundModel objects
        /// after the connection is closed, using the id-to-letter mapping that includes the missing
        /// pair.
        /// </summary>
        public List<RoundModel> GetSeatingsForTable(string sectionLetters, int tableId, int? startingWithRound = null, bool useCache = false)
        {
            IEnumerable<RoundData> seatings = new List<RoundData>();
            Dictionary<int, (string, int)> sectionDictionary = new();
            using (var connection = GetConnection())
            {

                SectionEntityMapping sectionEntityMapping = GetSectionEntityMapping(connection, false);
                var sectionLettersToSectionIdDictionary = sectionEntityMapping.GetSectionLettersToSectionNumberDictionary();
                // The conversion needs this mapping outside the using block, so it is copied to
                // the outer variable here.
                sectionDictionary = sectionEntityMapping.GetSectionIdToLetterMappingWithMissingPair();
                var sectionId = sectionLettersToSectionIdDictionary.SafeGet(sectionLetters);
                seatings = GetRoundDataForTable(connection, sectionId, tableId, startingWithRound, useCache);
            }

            return seatings.Select(seating => Bm2ToBm3Converter.ConvertToRound(seating, sectionDictionary)).ToList();
        }

        /// <summary>
        /// Returns the seatings of every section when sectionLetters is blank, or of one section
        /// otherwise. Unknown letters give an empty list.
        /// </summary>
        public List<RoundModel> GetMovements(string eventGuid, string? sectionLetters = null)
        {
            IEnumerable<RoundData> seatings = new List<RoundData>();
            Dictionary<int, (string, int)> sectionDictionary = new();
            using (var connection = GetConnection())
            {
                var sectionEntityMapping = GetSectionEntityMapping(connection, false);

                var sectionIdMapping = sectionEntityMapping.GetSectionLettersToSectionNumberDictionary();
                sectionDictionary = sectionEntityMapping.GetSectionIdToLetterMappingWithMissingPair();

                var sectionIdList = new List<int>();
                if (string.IsNullOrWhiteSpace(sectionLetters))
                {
                    sectionIdList.AddRange(sectionIdMapping.Values);
                }
                else
                {
                    var sectionId = sectionIdMapping.SafeGet(sectionLetters);
                    if (sectionId == 0)
                    {
                        return new();
                    }
                    sectionIdList = new List<int> { sectionId };
                }

                // ToList runs the per-section reads while the connection is still open, before the
                // using block disposes it.
                seatings = sectionIdList.SelectMany(id => GetSeatingsForSection(connection, id)).ToList();

            }
            return seatings.Select(data => Bm2ToBm3Converter.ConvertToRound(data, sectionDictionary)).ToList();
        }

        #endregion
}
