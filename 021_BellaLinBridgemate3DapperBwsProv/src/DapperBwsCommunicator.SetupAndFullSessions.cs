/*
 * Reads and writes a Bridgemate .bws database through an OleDb connection with Dapper,
 * implementing the writer, reader, table and event interfaces on one communicator. Writer methods
 * rewrite rows in the Tables, Section, RoundData, ReceivedData and PlayerNumbers tables to match a
 * new scoring group or movement. Reader methods flag shutdown and upload requests and assemble
 * every session, section, table, seating and player into one model. InitializeDatabase stores the
 * database path and sets _isInitialized and _hasSettingsRecordForAllSections, and GetFullSessions
 * later reads that second flag. Most database failures are logged through CompositeErrorLogger and
 * returned as false or null rather than thrown.
 */
using BellaLin.Bridge.Net5.Interfaces;
using BellaLin.Bridgemate.DataConnector.ScoringProgramClient;
using BellaLin.Bridgemate.DataConnectorClasses.SharedDTO;
using BellaLin.Bridgemate3.DapperBwsProvider.Entities;
using BellaLin.Bridgemate3.Infrastructure.Extensions;
using BellaLin.Bridgemate3.Infrastructure.Helpers;
using BellaLin.Bridgemate3.Infrastructure.Interfaces;
using BellaLin.Bridgemate3.Infrastructure.Models;
using BellaLin.Framework.Net5.Extensions;
using BellaLin.Framework.Net5.Interfaces;
using BM3Infrastructure.Enums;
using Dapper;
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using System.Data;
using System.Data.Common;
using System.Data.OleDb;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using RoundData = BellaLin.Bridgemate3.DapperBwsProvider.Entities.RoundData;
using Section = BellaLin.Bridgemate3.DapperBwsProvider.Entities.Section;

namespace BellaLin.Bridgemate3.DapperBwsProvider;

public partial class DapperBwsCommunicator : IBwsReader, IBwsWriter, ITableManagement, IManageLocalEvents, IEventManagement

{
    #region IBwsWriter Members
    /// <summary>
    /// These writer operations do no database work for a .bws: adding a session and the DTO-based
    /// group update report false, and deleting an orphaned scoring group reports success.
    /// </summary>
    public bool AddSession(AddSessionDTO addSessionDto) => false;
    public bool DeleteOrphanedScoringGroup(int scoringGroupId) => true;
    public bool UpdateScoringGroup(SectionUpdateDTO sectionDTO) => false;

    /// <summary>
    /// Maps the section letters to the numeric section ID, moves every table of that section into
    /// the given group, and stores the scoring type translated into the .bws numbering. The row
    /// counts are not checked, so it returns true even when no row matched.
    /// </summary>
    public bool UpdateScoringGroup(string sectionLetters, int scoringGroupId, BM3Infrastructure.Enums.ScoringTypes scoringType)
    {
        DebugLogger.Debug($"{nameof(UpdateScoringGroup)}({sectionLetters},{scoringGroupId})" );
        var scoringTypeBws = ConvertToBwsScoringType((int) scoringType);
        try
        {
            using var connection = GetConnection();
            var sectionLetters2SectionNumberMapping = GetSectionLettersToSectionNumberMapping(connection);
            var sectionNo = sectionLetters2SectionNumberMapping.SafeGet(sectionLetters);
            // Only numbers are interpolated here, and the section number comes from the
            // letters-to-ID mapping.
            var commandText = $"Update [Tables] " +
                              $"Set [Group]={scoringGroupId} " +
                              $"Where [Section]={sectionNo} ";
            var ntablesUpdated = connection.Execute(commandText);
            DebugLogger.Debug($"{ntablesUpdated} tables in section {sectionLetters} updated to group {scoringGroupId}.");
            commandText = $"Update [Section] " +
                          $"Set [ScoringType] ={(int)scoringTypeBws} " +
                          $"Where ID={sectionNo} ";
            ntablesUpdated = connection.Execute(commandText);
            return true;
        }
        catch (Exception ex)
        {
            CompositeErrorLogger.Error(ex);
            return false;
        }
    }

    /// <summary>
    /// Always throws, so callers must not use this path for a .bws database.
    /// </summary>
    public (bool, bool) SetKeepBridgematesAlive(string sectionLetters, bool keepBridgematesAlive)
    {
        throw new NotSupportedException(
            "In a .bws the scoring program sets keep-alive per table through UpdateFromRound.");
    }

    /// <summary>
    /// Brings one section in line with a new movement and returns false on any failure. The section
    /// is created if its letters are unknown. New tables are added and tables without rounds are
    /// removed with their data. RoundData is then rewritten table by table. Stale results are
    /// deleted only when the section already existed.
    /// </summary>
    public bool UpdateMovement(SectionUpdateDTO updatedSection, SectionDTO newMovement )
    {
        DebugLogger.Debug($"{nameof(UpdateMovement)}({updatedSection},{newMovement})");
        try
        {
            using var connection = GetConnection();

            // If the section does not (yet) exist, create it and the session if needed
            var sectionLetters2SectionNumberMapping = GetSectionLettersToSectionNumberMapping(connection);
            // An unknown letter combination yields section number 0, which selects the
            // create-section branch below.
            var existingSectionNumber = (short)sectionLetters2SectionNumberMapping.SafeGet(updatedSection.Letters);
            var sectionNumber = existingSectionNumber;
            if (existingSectionNumber == 0)
            {
                var sectionCommand = $"Select ID From [Session] " +
                                     $"Where GUID=?SessionGuid? ";
                // The ?SessionGuid? marker is Dapper's pseudo-positional parameter syntax for
                // OleDb, which has no named parameters. With no matching session, the default
                // short is 0.
                var sessionId = connection.Query<short>(sectionCommand,
                    new { SessionGuid = Convert.ToString(updatedSection.SessionGuid) }).SingleOrDefault();
                if (sessionId == 0) return false; // The bws table does not contain the session

                sectionCommand = $"Select Max(ID) From [Section] ";
                var maxSectionid = ExecuteQuery<short>(connection, sectionCommand).SingleOrDefault();
                // The new section ID is one past the current maximum. For example, with sections 1
                // to 3 present, Max(ID) is 3 and the new section becomes 4.
                sectionNumber = ++maxSectionid;
                if (maxSectionid == 0) return false; // The bws table does not contain the session

                // Add the new section to the table
                sectionCommand = Section.InsertQuery();
                // A section created here always starts with Pairs scoring. Its table count is the
                // length of updatedSection.Tables, or 0 when that is null.
                var section = new Section
                {
                    ID = sectionNumber,
                    Session = sessionId,
                    Letter = updatedSection.Letters,
                    Winners = updatedSection.Winners,
                    EWMoveBeforePlay = updatedSection.EWMoveBeforePlay ? 1 : 0,
                    MissingPair = updatedSection.MissingPair,
                    ScoringType = Section.BwsScoringTypes.Pairs,
                    Tables = (updatedSection.Tables ?? []).Length
                };
                int recordsChanged = connection.Execute(sectionCommand, section.PersistableObject());
                if (recordsChanged != 1) return false;
            }
            else
            {
                // Remove any stale score not re-posted in this update.
                foreach (var t in updatedSection.Tables ?? [])
                foreach (var updatedRound in t.Rounds)
                {
                    // Clears ReceivedData for each table and round being re-posted. Errors are
                    // logged inside DeleteStaleBoardResults and do not stop the loop.
                    DeleteStaleBoardResults(connection, sectionNumber, updatedRound.TableNumber,
                        updatedRound.RoundNumber);
                }
            }

            // Add any new tables to the section
            var updatedTablesForThisSection = newMovement.Tables.Select(t => t.TableNumber);
            // Each table number in the new movement gets a Tables row unless one already exists. A
            // lookup returning nothing yields 0 and counts as missing. Inserted tables take the
            // movement's scoring group.
            foreach (var tableNumber in updatedTablesForThisSection.OrderDescending())
            {
                var tablesCommand = $"Select [Table] From [Tables] " +
                                    $"Where [Section]={sectionNumber} " +
                                    $"And [Table]={tableNumber}";
                int existingTableNumber = ExecuteQuery<int>(connection, tablesCommand).SingleOrDefault();
                if (existingTableNumber <= 0)
                {
                    tablesCommand = Tables.InsertQuery();
                    var tables = new Tables
                    {
                        Section = sectionNumber,
                        Table = tableNumber,
                        Group = newMovement.ScoringGroupNumber
                    };
                    connection.Execute(tablesCommand, tables.PersistableObject());
                }
            }

            // Remove any appropriate player number references.
            foreach (var deletedTableNumber in newMovement.Tables
                         .Where(t => t.Rounds.Any() == false)
                         .Select(t => t.TableNumber))
            {
                // A table in the new movement with no rounds counts as removed. Its PlayerNumbers,
                // ReceivedData and Tables rows are deleted, in that order.
                var deleteCommand = $"Delete From PlayerNumbers " +
                                          $"Where [Table]={deletedTableNumber} " +
                                          $"And [Section]={sectionNumber} ";
                int recordsDeleted = connection.Execute(deleteCommand);
                DebugLogger.Debug($"{recordsDeleted} records removed from 'PlayerNumbers' having table number {deletedTableNumber}");

                deleteCommand = $"Delete From ReceivedData " +
                                          $"Where [Table]={deletedTableNumber} " +
                                          $"And [Section]={sectionNumber} ";
                recordsDeleted = connection.Execute(deleteCommand);
                DebugLogger.Debug($"{recordsDeleted} records removed from 'ReceivedData' having table number {deletedTableNumber}");


                deleteCommand = $"Delete From [Tables] " +
                                      $"Where [Table]={deletedTableNumber} " +
                                      $"And [Section]={sectionNumber} ";              
                recordsDeleted = connection.Execute(deleteCommand);
                DebugLogger.Debug($"{recordsDeleted} records removed from 'Tables' having table number {deletedTableNumber}");

            }

            // Remove any existing RoundData records for the section (clean start for Rounds).
            foreach (var updatedTable in (updatedSection.Tables ?? []).OrderBy(t => t.TableNumber))
            {
                // Rounds are deleted before reinserting. A table in updatedSection that is absent
                // from newMovement keeps no rounds at all. Duplicate table numbers in newMovement
                // make SingleOrDefault throw, which is caught below as false.
                DeleteRounds(connection, sectionNumber, updatedTable.TableNumber);

                var newTable = newMovement.Tables.SingleOrDefault(t => t.TableNumber == updatedTable.TableNumber);
                if (newTable==null) continue;
                var insertRoundCommand = RoundData.InsertQuery();
                var roundData = new List<RoundData>();
                foreach (var updatedRound in newTable.Rounds.OrderBy(r => r.RoundNumber))
                {
                    roundData.Add(new RoundData
                    {
                        Section = sectionNumber,
                        Table = updatedRound.TableNumber,
                        Round = updatedRound.RoundNumber,
                        NSPair = updatedRound.PairNS,
                        EWPair = updatedRound.PairEW,
                        LowBoard = updatedRound.LowBoardNumber,
                        HighBoard = updatedRound.HighBoardNumber
                    });
                }
                // Dapper runs the insert once per element of the sequence. An empty round list
                // inserts nothing.
                connection.Execute(insertRoundCommand, roundData.Select(r => r.PersistableObject()));
            }

            return true;
        }
        catch (Exception e)
        {
            CompositeErrorLogger.Error(e);
            return false;
        }
    }

    /// <summary>
    /// Passes the optional filters to RoundData.DeleteQuery and returns the number of rows Dapper
    /// reports as affected.
    /// </summary>
    private int DeleteRounds(OleDbConnection connection, int? sectionId=null, int? tableNumber=null, int? roundNumber=null)
    {
        var commandText = RoundData.DeleteQuery(sectionId, tableNumber, roundNumber);
        return connection.Execute(commandText);
    }


    /// <summary>
    /// Deletes ReceivedData rows for the given section, table and round. Exceptions are logged and
    /// turned into CommunicationResult.Error, so a caller's loop is not interrupted.
    /// </summary>
    private CommunicationResult DeleteStaleBoardResults(DbConnection connection, int? sectionId=null, int? tableNumber=null, int? roundNumber=null)
    {
        try
        {
            var commandText = ReceivedData.DeleteQuery(sectionId, tableNumber, roundNumber);
            connection.Execute(commandText);
            return CommunicationResult.Completed;
        }
        catch (Exception e)
        {
            CompositeErrorLogger.Error(e);
            return CommunicationResult.Error;
        }
    }


    #endregion IBwsWriter Members
    #region IBwsReader Members

    public string GetFullDbPath() => _dbFullPath;


    /// <summary>
    /// Throws FileNotFoundException for a missing file. The path is stored before the initialized
    /// check, so a new path is remembered even when the rest is skipped. With force false, a second
    /// call does nothing further. If the schema updater fails, the instance is marked uninitialized
    /// and the method returns without an exception.
    /// </summary>
    public void InitializeDatabase(string fullDbPath, bool force=false)
    {
        if(!File.Exists(fullDbPath)) throw new FileNotFoundException(fullDbPath);

        _dbFullPath = fullDbPath;
        if (_isInitialized && !force) return;

        if (BwsDatabaseUpdater.Update(fullDbPath) == false)
        {
            _isInitialized = false;
            return;
        }

        using var connection = GetConnection();
        if (connection==null)
            throw new InvalidOperationException("No connection could be established with database '" + _dbFullPath + "'. ");
        // The settings layout must be known before putting devices offline, because both steps
        // read the Settings table.
        DetermineSettingsConfiguration(connection);
        SetBridgematesToOfflineMode(connection);
        _isInitialized = true;
    }

    /// <summary>
    /// A Settings row with Section 0 or null is taken as one record shared by all sections.
    /// GetFullSessions uses this flag to avoid a settings query per section.
    /// </summary>
    protected void DetermineSettingsConfiguration(OleDbConnection connection)
    {
        var commandText = $"Select [Section] From Settings Where [Section]=0 Or [Section] Is Null";
        connection.Query(commandText);
        var ids = connection.Query<int?>(commandText);
        _hasSettingsRecordForAllSections = ids.Any();
    }

    /// <summary>
    /// Puts each section offline when its BM3 settings carry BM3ConnectionMode "1". A null settings
    /// dictionary or a missing key counts as "0", and a null section key becomes an empty string.
    /// </summary>
    protected void SetBridgematesToOfflineMode(OleDbConnection connection)
    {
        var settings = GetBridgemateSettingsDictionary(connection, BmType.BM3, null);
        foreach (var sectionSettings in settings)
        {
            var letters = sectionSettings.Key ?? "";
            if ((sectionSettings.Value??new Dictionary<string, string>()).SafeGet("BM3ConnectionMode", "0") == "1")
            {
                SetBridgematesToOfflineMode(letters, connection);
            }
        }
    }

    /// <summary>
    /// Resets ShutDownBPCNow on every Clients row. Failures are only logged.
    /// </summary>
    public void ClearCloseRequest()
    {
        DebugLogger.Debug("Enter ClearCloseRequest");
        using var connection = GetConnection();
        try
        {
            var commandText = $"Update Clients ";
            commandText += $"Set ShutDownBPCNow=false";
            connection.Execute(commandText);
        }
        catch (Exception ex)
        {
            CompositeErrorLogger.Error(ex);
        }
    }


    /// <summary>
    /// True when at least one Clients row has ShutDownBPCNow set. An empty table or a query error
    /// gives false.
    /// </summary>
    public bool IsCloseRequested()
    {
        DebugLogger.Trace("Enter IsCloseRequested");
        using var connection = GetConnection();
        try
        {
            var commandText = $"Select ShutDownBPCNow from Clients ";
            return ExecuteQuery<bool>(connection, commandText).Any(r => r);
        }
        catch (Exception ex)
        {
            CompositeErrorLogger.Error(ex);
            return false;
        }
    }

    /// <summary>
    /// True when any session has ShowInApp set. No sessions, or an error, gives false.
    /// </summary>
    public bool HaveAnySessionsBeenMarkedForCloudUpload()
    {
        try
        {
            using var connection = GetConnection();
            var commandText = $"Select ShowInApp From [Session] ";
            return ExecuteQuery<Boolean>(connection, commandText).Any(mark=>mark);
        }
        catch (Exception ex)
        {
            CompositeErrorLogger.Error(ex);
            return false;
        }
    }


    /// <summary>
    /// True if any Settings row has AutoShutDownBPC set, so one section's setting is enough.
    /// </summary>
    public bool AutoShutDownBPC()
    {
        DebugLogger.Trace("Enter AutoShutDownBPC");
        using var connection = GetConnection();
        try
        {
            var commandText = $"Select AutoShutDownBPC from Settings ";
            return ExecuteQuery<bool>(connection, commandText).Any(r => r);
        }
        catch (Exception ex)
        {
            CompositeErrorLogger.Error(ex);
            return false;
        }
    }

    /// <summary>
    /// Always returns null; single sessions are not read this way.
    /// </summary>
    public ModelBasedEventData?  GetFullSession(string sessionGuid, bool includeResults=false) => null;

    // This is the expensive command that reads everything!
    public ModelBasedEventData GetFullSessions(bool includeResults=false, IEnumerable<string> sectionFilter=null)
    {
        try
        {
            // The timing covers both the database read and the conversion to ModelBasedEventData.
            // The connection is disposed before the conversion runs. Any exception yields null.
            Stopwatch stopwatch = new Stopwatch();
            stopwatch.Start();
            Bridgemate2BwsModel result;
            using (var connection = GetConnection())
            {
                result = GetFullSessions(connection, includeResults, default);
            }

            var modelBasedEventData = _converter.Convert(result);
            stopwatch.Stop();
            PerformanceLogger.Debug($"Time to execute {nameof(GetFullSessions)}: {stopwatch.ElapsedMilliseconds}ms.");
            return modelBasedEventData;

        }
        catch (Exception ex)
        {
            CompositeErrorLogger.Error(ex);
            return null;
        }
    }

    /// <summary>
    /// Clears cached data, then loads players and session entities. For each section that passes
    /// the letter filter, it fills tables, combi flag, player numbers, settings, connection mode,
    /// hand records, evaluations and seatings with player names. A null or empty filter reads every
    /// section.
    /// </summary>
    protected Bridgemate2BwsModel GetFullSessions(DbConnection connection, bool includeResults, IEnumerable<string> sectionFilter = null)
    {
        Stopwatch stopwatch = new Stopwatch();
        stopwatch.Start();
        var isFilteredReadProcess = sectionFilter != null && sectionFilter.Any();
        ClearCachedData();

        var allPlayers = GetPlayers(connection);
        var sessions = GetSessionEntities(connection, null, false);
        var sectionMapping = new SectionEntityMapping(sessions);
        var settingsForAllSections = new Dictionary<string, string>();
        if (_hasSettingsRecordForAllSections)
        {
            // Settings for section 0 are read once and reused for every section below.
            settingsForAllSections = GetSettingsForSection(connection, 0, BmType.All);
        }
        foreach (var session in sessions)
        {
            foreach (var section in session.Sections)
            {
                if (isFilteredReadProcess)
                {
                    if(sectionFilter.Contains(section.Letter)==false ) continue;
                }

                section.SectionTables = GetTablesForSection(connection, section, true);
                // A section is a combi section when any of its table numbers reaches
                // MinimumCombiTableNumber.
                section.IsCombiSection = section.SectionTables.Any(t => t.Table >= MinimumCombiTableNumber);
                section.PlayerNumbers = GetPlayersForSection(connection, (int)section.ID);
                
                if (_hasSettingsRecordForAllSections)
                    section.Settings = settingsForAllSections;
                else
                    section.Settings = GetSettingsForSection(connection, (int)section.ID, BmType.All);

                // Must run after Settings and SectionTables are set, since it reads the first and
                // flags the second.
                SetConnectionMode(section);

                section.Handrecords = GetHandrecordsForSection(connection, (int)section.ID, null, true);

                section.HandEvaluations = GetHandEvaluationsForSection(connection, section.ID, null, true);
                // Winners equal to 2 is passed to the player lookup as moving players.
                var isMovingPlayers = section.Winners == 2;
                foreach (var table in section.SectionTables)
                {
                    table.Seatings = GetRoundDataForTable(connection, table.Section, table.Table, null, true).ToList();
                }

                foreach (var table in section.SectionTables)
                foreach (var roundData in table.Seatings)
                {
                    // Must never use round zero....
                    int round = Math.Max(1, roundData.Round);
                    // The round used for the lookup is clamped to at least 1. For example, a
                    // seating with Round 0 looks up players for round 1.
                    var nsPlayers =
                        section.GetPlayersForPairNumber(roundData.NSPair, 'N', isMovingPlayers, round);
                    if (nsPlayers.Count() == 0 && roundData.NSPair!=0 && roundData.EWPair!=0)
                    {
                        section.GetPlayersForPairNumber(roundData.NSPair, 'N', isMovingPlayers, round);
                    }

                    var ewPlayers =
                        section.GetPlayersForPairNumber(roundData.EWPair, 'E', isMovingPlayers, round);

                    if (ewPlayers.Count() == 0 && roundData.NSPair != 0 && roundData.EWPair != 0)
                    {
                        section.GetPlayersForPairNumber(roundData.EWPair, 'E', isMovingPlayers, round);
                    }
                    // North-south players are listed before east-west players in PlayerNames.
                    roundData.PlayerNames = nsPlayers.Concat(ewPlayers).ToList();
                }
            }
        }

        Bridgemate2BwsModel combinedResult = new Bridgemate2BwsModel
        {
            Sessions = sessions,
            Players = allPlayers
        };
        if (includeResults)
        {
            // When requested, board results are attached with the highest ID first.
            var orderedReceivedData = GetOrderedReceivedData(connection, false, sectionMapping, null, false, false, null);
            combinedResult.OrderedBoardResults = orderedReceivedData
                .OrderByDescending(pr => pr.ID)
                .ToList();
        }
        return combinedResult;
    }

    /// <summary>
    /// Marks every table of the section offline when BM3ConnectionMode parses to 1. A missing key
    /// counts as 0. A non-numeric value raises a parse error that is logged, leaving the tables
    /// unchanged.
    /// </summary>
    private void SetConnectionMode(Section sec)
    {
        try
        {
            var connectionMode = int.Parse(sec.Settings.SafeGet("BM3ConnectionMode") ?? "0");
            if (connectionMode == 1)
            {
                foreach (var t in sec.SectionTables)
                {
                    t.OfflineMode = true;
                }
            }
        }
        catch (Exception e)
        {
            CompositeErrorLogger.Error(e);
        }
    }

    /// <summary>
    /// Opens its own connection, disposed after the read, for one-off table reads.
    /// </summary>
    public List<TEntity> GetRecords<TEntity>(string filter = null) where TEntity: class
    {
        using (var connection = this.GetConnection())
        {
            return GetRecords<TEntity>(connection, filter);
        }
    }

    protected List<TEntity> GetRecords<TEntity>(DbConnection connection, string filter = null) where TEntity: class
    {
        // The table name is the entity type's name, and the filter is appended as raw SQL. For
        // example, GetRecords<Section>("Where ID=1") runs "Select * From [Section] Where ID=1".
        var commandText = $"Select * From [{typeof(TEntity).Name}] ";
        if (!string.IsNullOrWhiteSpace(filter))
        {
            commandText += filter;
        }
        return ExecuteQuery<TEntity>(connection, commandText);
    }

    #endregion
    #region IEventManagement Members
    /// <summary>
    /// Deleting an event touches no data here and always reports success.
    /// </summary>
    async Task<bool> IEventManagement.DeleteEvent(string eventGuid, string fullPath)
    {
        await Task.CompletedTask;
        return true;
    }


    #endregion IEventManagement Members
    #region ITableManagement Members
    /// <summary>
    /// Opens a connection and converts every session in the database to a SessionModel.
    /// </summary>
    public List<SessionModel> GetSessionsWithSections()
    {
        using var connection = GetConnection();

        return GetSessionModels(connection);
    }

    /// <summary>
    /// No events overview exists for a .bws, so the list is always empty.
    /// </summary>
    public List<SessionModel> GetEventsOverview() => [];

    /// <summary>
    /// Keeps the order returned by GetSessionEntities, converting each session with the same open
    /// connection.
    /// </summary>
    protected List<SessionModel> GetSessionModels(OleDbConnection connection)
    {
        var sessions = GetSessionEntities(connection, null, false);
        var models = new List<SessionModel>();
        foreach (var session in sessions)
        {
            var model = ConvertToSession(connection, session);
            models.Add(model);
        }

        return models;
    }
    /// <summary>
    /// Reads all sessions and picks the one with a matching GUID. It returns null when none matches
    /// and throws if two sessions share the GUID.
    /// </summary>
    public SessionModel GetSession(string sessionGuid)
    {
        // This can be done way more efficient, but for testing purposes this is
        // the simplest solution.
        return GetSessionsWithSections()
            .SingleOrDefault(s => s.SessionGuid == sessionGuid);
    }

    #endregion ITableManagement Members
}
