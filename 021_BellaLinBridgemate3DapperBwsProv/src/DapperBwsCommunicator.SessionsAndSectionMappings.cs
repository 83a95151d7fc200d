/*
 * Reads and updates session and section records in a scoring database over a DbConnection, and
 * turns the raw Session, Section and Tables entities into SessionModel and section models. Most
 * public methods open their own connection with GetConnection and pass it to protected or private
 * helpers, so one call reuses one connection. Those helpers build several lookups from the Section
 * and Tables tables: section letters to section ID, section ID to letters, and scoring group to
 * section IDs. Cloud-upload marking toggles Session.ShowInApp, which GetOnlineEvents later filters
 * on. Hybrid-play marking clears every section's online-event link before writing the new ones.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.Common;
using System.Data.OleDb;
using System.Diagnostics;
using System.Linq;
using BellaLin.Bridgemate.DataConnector.ScoringProgramClient;
using BellaLin.Bridgemate3.DapperBwsProvider.Entities;
using BellaLin.Bridgemate3.DapperGeneralSupport;
using BellaLin.Bridgemate3.Infrastructure.Interfaces;
using BellaLin.Bridgemate3.Infrastructure.Models;
using BellaLin.Framework.Net5.Extensions;
using BellaLin.Framework.Net5.Interfaces;
using Dapper;
using BM3Infrastructure.Enums;

namespace BellaLin.Bridgemate3.DapperBwsProvider
{
    public partial class DapperBwsCommunicator : IBwsReader, IBwsWriter, ITableManagement, IManageLocalEvents, IEventManagement
    {
        public List<SessionModel> GetOnlineEvents(string eventGuid = "")
        {
            var sessions = new List<Session>();
            using (var connection = GetConnection())
            {
                // Only sessions flagged ShowInApp are returned. An optional GUID narrows the list
                // further, with single quotes doubled so the value stays inside the SQL string
                // literal.
                var where = $"Where [Session].ShowInApp='True' ";
                if (!eventGuid.IsNullOrWhiteSpace())
                {
                    where += $"And  [{nameof(Session)}].{nameof(Session.GUID)}='{eventGuid.Replace("'", "''")}'";
                }
                sessions = GetRecords<Session>(connection, where);
            }
            // Each entity is converted on its own. Its sections are not loaded here, unlike in the
            // private ConvertToSession overload.
            return sessions.Select(s => Bm2ToBm3Converter.ConvertToSession(s)).ToList();
        }

        public List<string> GetSessionGuids()
        {
            using (var connection = GetConnection())
            {
                // Ordering by ID keeps the GUIDs in the order the sessions were inserted.
                var sql = "Select [GUID] From [Session] Order By ID ";
                return ExecuteQuery<string>(connection,sql);
            }
        }

        /// <summary>
        /// Resolves a section letter to the GUID of its owning session in two queries: first the
        /// section's Session ID, then that session's GUID.
        /// </summary>
        public string GetSessionGuid(string sectionLetters)
        {
            using (var connection = GetConnection())
            {
                // With no connection the caller gets an empty string instead of an exception.
                if (connection == null)
                {
                    return string.Empty;
                }
                var sql = $"Select [{nameof(Session)}] From [{nameof(Section)}] " +
                          $"Where {nameof(Section.Letter)}='{sectionLetters?.Replace("'", "''")}' ";
                // SingleOrDefault yields 0 when no section has that letter, which the next check
                // turns into an empty result. If two sections share the letter it throws.
                var sessionId = ExecuteQuery<int>(connection,sql)
                    .SingleOrDefault();
                if (sessionId <= 0) return string.Empty;
                
                sql = $"Select [{nameof(Session.GUID)}] From [{nameof(Session)}] " +
                      $"Where {nameof(Session.ID)}={sessionId} ";
                return ExecuteQuery<string>(connection,sql).SingleOrDefault() ?? string.Empty;
            }
        }

        /// <summary>
        /// Builds a full session model. For each section it loads the section's Tables rows and its
        /// scoring group, then converts the section and adds it to the session model.
        /// </summary>
        private SessionModel ConvertToSession(DbConnection? connection, Session ses)
        {
            var s = Bm2ToBm3Converter.ConvertToSession(ses);
            foreach (var sec in ses.Sections)
            {
                sec.SectionTables = GetTablesForSection(connection, sec);
                // The group number comes back as an int and is narrowed to short for the entity. A
                // group above short.MaxValue would wrap.
                var scoringGroupNumber = GetGroupNumberForSection(connection, sec.Letter);
                sec.ScoringGroupNumber = (short)scoringGroupNumber;
                // A section counts as a combi section when any of its tables is numbered at or
                // above MinimumCombiTableNumber.
                sec.IsCombiSection = sec.SectionTables.Any(t => t.Table >= MinimumCombiTableNumber);
                var bm3Section = Bm2ToBm3Converter.ConvertToSection(sec, s.SessionGuid,
                    scoringGroupNumber, sec.ScoringType, _scoreSettings);
                s.Sections.Add(bm3Section);
            }
            return s;
        }

        /// <summary>
        /// Loads every session and then runs one query per session for its sections. With
        /// includeTables it also runs one query per section for its Tables rows. The sessionGuid
        /// parameter is not used in the queries, so all sessions are always returned.
        /// </summary>
        protected List<Session> GetSessionEntities(DbConnection? connection, string? sessionGuid = null,
            bool includeTables = false)
        {
            try
            {
                var sw = new Stopwatch();
                sw.Start();
                string sql = $"Select * From [{nameof(Session)}]";
                var sessions = ExecuteQuery<Session>(connection, sql);
                foreach (var session in sessions)
                {
                    sql = $"Select * From [{nameof(Section)}] " +
                          $"Where [{nameof(Session)}]={session.ID}";
                    var sections = ExecuteQuery<Section>(connection, sql);
                    session.Sections = sections;
                }
                if (includeTables)
                {
                    var sections = sessions.SelectMany(ses => ses.Sections);
                    foreach (var section in sections)
                    {
                        // Tables are linked by section.ID here, whereas GetTablesForSection's
                        // uncached path filters on SectionId.
                        sql = $"Select * From [{nameof(Tables)}] " +
                              $"Where [{nameof(Section)}]={section.ID}";
                        var tables = ExecuteQuery<Tables>(connection, sql);
                        section.SectionTables = tables;
                    }
                }
                
                sw.Stop();
                return sessions;
            }
            catch (Exception e)
            {
                // Any database error is logged and turns into an empty list, so callers cannot
                // tell a failure from an empty database.
                CompositeErrorLogger.Error(e);
                return new List<Session>();
            }
        }

        public bool MarkSessionForCloudUpload(string? eventGuid = null)
        {
            return MarkEventForCloudUpload(true, eventGuid);
        }

        /// <summary>
        /// Shared by the mark and unmark methods. Without a GUID the update has no Where clause, so
        /// ShowInApp is set on every session.
        /// </summary>
        private bool MarkEventForCloudUpload(bool mark, string? eventGuid = null)
        {
            try
            {
                using (var connection = GetConnection())
                {
                    // The bool is interpolated as True or False, which matches the 'True' that
                    // GetOnlineEvents compares against.
                    var sql =
                        $"Update [{nameof(Session)}] Set [{nameof(Session)}].{nameof(Session.ShowInApp)}={mark} ";
                    if (!eventGuid.IsNullOrWhiteSpace())
                    {
                        // The GUID is uppercased before matching.
                        sql += $"Where [{nameof(Session)}].{nameof(Session.GUID)}='{eventGuid.ToUpper().Replace("'", "''")}'";
                    }
                    // True only when at least one session row changed. An unknown GUID therefore
                    // gives false, not an exception.
                    return connection.Execute(sql) > 0;
                }
            }
            catch (Exception e)
            {
                CompositeErrorLogger.Error(e);
                return false;
            }
        }

        public bool UnmarkSessionForCloudUpload(string? eventGuid = null)
        {
            return MarkEventForCloudUpload(false, eventGuid);
        }

        public bool MarkSectionsForHybridPlay(IEnumerable<(string onlineEventGuid, string sectionLetters, int playRoundDuration)> registrations)
        {
            using var connection = GetConnection();
            return MarkEventForHybridPlay(connection, registrations);
        }

        /// <summary>
        /// Links sections to online events. The letters-to-ID map is built once, and every existing
        /// link is cleared first. Each registration is then written separately, and processing
        /// continues after a failed one.
        /// </summary>
        private bool MarkEventForHybridPlay(DbConnection? connection, IEnumerable<(string onlineEventGuid, string sectionLetters, int playRoundDuration)> registrations)
        {
            try
            {
                var sectionLettersToSectionNumberMapping = GetSectionLettersToSectionNumberMapping(connection);
                // reset sections if needed
                UnmarkSessionsForHybridPlay(connection);
                // link selected sections to the online event
                var success = true;
                foreach (var (onlineEventGuid, sectionLetter, playRoundDuration) in registrations)
                {
                    var sql = $"Update [{nameof(Section)}] Set [{nameof(Section)}].{nameof(Section.OnlineEventGUID)}='{onlineEventGuid?.Replace("'", "''")}', {nameof(Section.OnlineEventRoundDuration)}={playRoundDuration} " +
                              $"Where {nameof(Section.ID)}={sectionLettersToSectionNumberMapping.SafeGet(sectionLetter)} ";
                    var count = connection.Execute(sql);
                    if (count == 0)
                    {
                        CompositeErrorLogger.Warn($"Section '{sectionLetter}' could not be linked to online event '{onlineEventGuid}' " +
                                                  $"in the database.");
                        success = false;
                    }
                }
                return success;
            }
            catch (Exception e)
            {
                CompositeErrorLogger.Error(e);
                return false;
            }
        }

        /// <summary>
        /// Clears the online-event GUID and round duration on every section. It returns false when
        /// the Section table has no rows to update.
        /// </summary>
        private bool UnmarkSessionsForHybridPlay(DbConnection? connection)
        {
            const string SQL = 
                $"Update [Section] Set [Section].OnlineEventGUID=Null, OnlineEventRoundDuration=0 ";
            return connection.Execute(SQL) > 0;
        }

        public bool UnmarkEventForHybridPlay()
        {
            using (var connection = GetConnection())
            {
                return UnmarkSessionsForHybridPlay(connection);
            }
        }

        /// <summary>
        /// Builds a map from scoring group number to section letters. It combines the
        /// group-to-section-ID map with the ID-to-letters map.
        /// </summary>
        public Dictionary<int, List<string>> GetSectionLettersInScoringGroupMapping()
        {
            using (var connection = GetConnection())
            {
                var scoringGroupsMapping = GetScoringGroupMapping(connection);
                var sectionNumberToSectionLettersMapping = GetSectionNumberToSectionLettersMapping(connection);
                return scoringGroupsMapping.ToDictionary(m=>m.Key,
                    m=> m.Value.Select(v=>sectionNumberToSectionLettersMapping[v]).ToList());
            }
        }

        /// <summary>
        /// Distinct group and section pairs are grouped by group. For example, rows (1,1), (1,2),
        /// (1,2) and (2,3) give {1: [1,2], 2: [3]}.
        /// </summary>
        protected Dictionary<int, List<int>> GetScoringGroupMapping(DbConnection? connection)
        {
            var sql =
                "Select Distinct [Group],[Section] From [Tables]";
            return connection!
                .Query<(int ScoringGroup, int Section)>(sql)
                .ToList()
                .GroupBy(r => r.ScoringGroup)
                .ToDictionary(g => g.Key, g => g.Select(v => v.Section).ToList());
        }

        /// <summary>
        /// Returns both IDs for a letter. Missing values are logged as warnings rather than thrown,
        /// so callers must check for numbers below 1.
        /// </summary>
        protected (int SectionNumber, int ScoringGroupNumber) GetSectionAndScoringGroupId(DbConnection? connection, string sectionLetters)
        {
            var sectionLettersToSectionNumberMapping = GetSectionLettersToSectionNumberMapping(connection);
            _ = GetSectionNumberToSectionLettersMapping(connection);
            var scoringGroupsMapping = GetScoringGroupMapping(connection);
            var sectionNumber = sectionLettersToSectionNumberMapping
                .SafeGet(sectionLetters);
            if (sectionNumber < 1)
            {
                CompositeErrorLogger.Warn($"No mappping to section number found for section '{sectionLetters}'.");
            }
            // If no group lists the section, FirstOrDefault returns a default pair whose Key is 0,
            // which triggers the warning below.
            var scoringGroupNumber = scoringGroupsMapping
                .FirstOrDefault(kvp => kvp.Value.Contains(sectionNumber))
                .Key;
            if (scoringGroupNumber < 1)
            {
                CompositeErrorLogger.Warn($"No scoringgroup id found for section number {sectionNumber} (section '{sectionLetters}').");
            }
            return (sectionNumber, scoringGroupNumber);
        }

        internal SectionEntityMapping GetSectionEntityMapping(DbConnection? connection, bool includeTables = false)
        {
            var sections = GetSessionEntities(connection, includeTables: includeTables);
            return new SectionEntityMapping(sections);
        }

        /// <summary>
        /// Loads all sessions and converts them to section models, querying tables and groups per
        /// section. It then applies the combi-section triples from DetermineCombiSections: each
        /// source section's model gets the combi section's letter and its direction, NorthSouth or
        /// EastWest.
        /// </summary>
        public SectionModelMapping GetSectionMapping(bool includeCombiSections = true, bool useCache = false)
        {
            using var connection = this.GetConnection();
            var sessions = GetSessionEntities(connection);
            var sections = sessions.SelectMany(e => e.Sections);
            var models = sessions
                .Select(ses => ConvertToSession(connection, ses))
                .ToList()
                .SelectMany(ses => ses.Sections)
                .ToList();
            var combiSections = includeCombiSections
                ? DetermineCombiSections(connection)
                : new List<(int CombiSection, int NorthSouthSourceSection, int EastWestSourceSection)>();
            foreach (var info in combiSections)
            {
                // Combi and source sections are matched by entity ID, but their models are matched
                // by letter. Single throws if no model, or more than one, has that letter.
                var combiSectionEntity = sections.SingleOrDefault(s => s.ID == info.CombiSection);
                if (combiSectionEntity != null)
                {
                    combiSectionEntity.IsCombiSection = true;
                    var nsSourceSectionEntity = sections.SingleOrDefault(s => s.ID == info.NorthSouthSourceSection);
                    if (nsSourceSectionEntity != null)
                    {
                        var sectionModel = models.Single(s => s.SectionLetterId == nsSourceSectionEntity.Letter);
                        sectionModel.CombinedSectionDirection = B3I_Direction.NorthSouth;
                        sectionModel.UsesCombiSection = combiSectionEntity.Letter;
                    }
                    var ewSourceSectionEntity = sections.SingleOrDefault(s => s.ID == info.EastWestSourceSection);
                    if (ewSourceSectionEntity != null)
                    {
                        var sectionModel = models.Single(s => s.SectionLetterId == ewSourceSectionEntity.Letter);
                        sectionModel.CombinedSectionDirection = B3I_Direction.EastWest;
                        sectionModel.UsesCombiSection = combiSectionEntity.Letter;
                    }
                }
            }
            return new SectionModelMapping(models);
        }

        protected Dictionary<int, string> GetSectionNumberToSectionLettersMapping(DbConnection? connection)
        {
            // Aliasing ID as SectionId lets Dapper fill the Section entity's SectionId property.
            var sql = "Select ID As SectionId,Letter From [Section]";
            return ExecuteQuery<Section>(connection,sql)
                .ToDictionary(section => (int)section.SectionId, section => section.Letter);
        }

        private Dictionary<string, int> GetSectionLettersToSectionNumberMapping(DbConnection? connection)
        {
            var sql = "Select ID As SectionId,Letter From [Section]";
            // ToDictionary throws ArgumentException if two sections share a letter. Every caller
            // of this map shares that rule.
            return ExecuteQuery<Section>(connection,sql)
                .ToDictionary(section => section.Letter, section => (int)section.SectionId);
        }

        /// <summary>
        /// Returns the lowest scoring group used by the section's tables, never below 1. A section
        /// with no tables gets the next unused group: the highest group in Tables plus 1, or 2 when
        /// Tables is empty.
        /// </summary>
        protected int GetGroupNumberForSection(DbConnection? connection, string sectionLetters)
        {
            var sectionLettersToSectionNumberMapping = GetSectionLettersToSectionNumberMapping(connection);
            var sql = "Select [Group] From [Tables] ";
            sql += $"Where [{nameof(Section)}]={sectionLettersToSectionNumberMapping.SafeGet(sectionLetters)} ";
            var scoringGroupNumbers = ExecuteQuery<int>(connection,sql);
            var maxGroupId = 999;
            if (!scoringGroupNumbers.Any())
            {
                sql = "Select Max([Group]) From [Tables]";
                // Max over an empty table returns NULL, which the ?? turns into 1.
                maxGroupId = ExecuteQuery<int?>(connection,sql)
                    .SingleOrDefault() ?? 1;
            }
            // Traced: a section whose tables carry groups 3, 3 and 2 yields 2. A section with no
            // tables while the highest group is 4 yields DefaultIfEmpty(5), so 5.
            return Math.Max(1,scoringGroupNumbers
                .DefaultIfEmpty(maxGroupId + 1)
                .Min());
        }

        public WinnersType GetWinnersForSection(string sectionLetters)
        {
            using (var connection = GetConnection())
            {
                if (connection == null)
                {
                    // Without a connection the winners type falls back to Top, and the problem is
                    // logged.
                    CompositeErrorLogger.Error("No connection could be established for GetWinnersForSection");
                    return WinnersType.Top;
                }
                return GetWinnersForSection(connection, sectionLetters);
            }
        }

        internal WinnersType GetWinnersForSection(DbConnection connection, string sectionLetters)
        {
            var sql = $"Select [{nameof(Section.Winners)}] from [{nameof(Section)}] " +
                      $"Where {nameof(Section.Letter)}='{sectionLetters?.Replace("'", "''")}' ";
            // A missing section reads as 0 and is cast to WinnersType unchecked. A duplicate
            // letter makes SingleOrDefault throw.
            return (WinnersType)ExecuteQuery<int>(connection,sql)
                .SingleOrDefault();
        }

        public int GetGroupNumberForSection(string sectionLetters)
        {
            using (var connection = GetConnection())
            {
                return GetGroupNumberForSection(connection, sectionLetters);
            }
        }

        /// <summary>
        /// Returns the section's Tables rows with Parent set to the section. With useCache the
        /// whole Tables set is loaded once into _tables, filtered in memory by section.ID, and
        /// never reloaded during this object's lifetime.
        /// </summary>
        protected List<Tables> GetTablesForSection(DbConnection? connection, Section section, bool useCache = false)
        {
            if (useCache)
            {
                // GetRecords is given no where clause, so the cache holds every Tables row.
                _tables ??= GetRecords<Tables>(connection, null);
                var tables = _tables
                    .Where(tbl => tbl.Section == section.ID)
                    .ToList();
                foreach (var t in tables)
                {
                    t.Parent = section;
                }
                return tables;
            }
            else
            {
                var tableName = "Tables";
                // The uncached path filters on section.SectionId rather than section.ID.
                var sql = $"Select * From [{tableName}] Where [{tableName}].[{nameof(Section)}]={section.SectionId}";
                var tables = ExecuteQuery<Tables>(connection,sql);
                foreach (var t in tables)
                {
                    t.Parent = section;
                }
                return tables;
            }
        }
    }
}
