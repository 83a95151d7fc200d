/*
 * Reads participations and player records from a BWS database through Dapper and converts them to
 * BM3 models. Most entries open one connection, run string-built queries against the PlayerNumbers
 * and PlayerNames tables, translate section numbers to section letters through the section
 * mapping, and pass each row through Bm2ToBm3Converter. The public wrappers own the connection and
 * hand it to the protected helpers, which expect an already open connection. Several wrappers log
 * an exception and return an empty list or null, while the player lookups let exceptions reach the
 * caller.
 */
using System;
using System.Collections.Generic;
using System.Data.Common;
using System.Linq;
using BellaLin.Bridgemate3.Infrastructure.Extensions;
using BellaLin.Bridgemate3.DapperBwsProvider.Entities;
using BellaLin.Bridgemate3.DapperGeneralSupport;
using BellaLin.Bridgemate3.Infrastructure.Interfaces;
using BellaLin.Bridgemate3.Infrastructure.Models;
using BellaLin.Framework.Net5.Extensions;
using BellaLin.Framework.Net5.Interfaces;
using BellaLin.Framework.Net5.Services;
using BM3Infrastructure.Enums;
using Dapper;
using BM3Infrastructure.Extensions;

namespace BellaLin.Bridgemate3.DapperBwsProvider
{
    public partial class DapperBwsCommunicator : IBwsReader, IBwsWriter, ITableManagement, IManageLocalEvents, IEventManagement
    {
        /// <summary>
        /// Builds the participations for one section expanded over the movement, starting from the
        /// stored player rows and the round data of every section.
        /// </summary>
        private List<ParticipationModel> GetExpandedParticipationsForSection(DbConnection connection, string sectionLetters)
        {
            // One mapping instance supplies the section id for the letters, the id-to-letter info
            // and the winners type, so all three come from the same read of the section table.
            var mapping = GetSectionEntityMapping(connection, false);
            var sectionInfos = mapping.GetSectionIdToLetterMappingWithMissingPair();
            // Letters that are not in the mapping give whatever SafeGet returns by default, and
            // the query below then matches no rows.
            var sectionId = mapping.GetSectionLettersToSectionNumberDictionary().SafeGet(sectionLetters);
            var whereClause = $"Where [{SQLClauses.Participations.Section}]={sectionId} ";
            var records = GetRecords<PlayerNumbers>(connection, whereClause);
            // Every round in the database is converted and its movement taken at the EndSitout
            // moment, then grouped by section letter so this section's movements can be picked out
            // at the end.
            var movementsBySectionLetters = GetRecords<RoundData>(connection, null)
                .Select(r => Bm2ToBm3Converter.ConvertToRound(r, sectionInfos)).ToList()
                .Select(r => r.GetMovement(B3I_Moment.EndSitout))
                .ToLookup(m => m.SectionLetterId)
                .ToDictionary(el => el.Key, el => el.ToList());
            // Rows without a name are dropped before conversion. The result is ordered by table
            // number before it is expanded.
            var participationsForSection = records
                .Where(e => !e.Name.IsNullOrEmpty())
                .Select(e => Bm2ToBm3Converter.ConvertToParticipation(e, sectionInfos.SafeGet(e.Section).Letter)).OrderBy(p=>p.TableNumberId).ToList();
            
            // A section with no rounds gets an empty movement list rather than a missing key.
            return ParticipationsListModel.ExpandParticipations(mapping.GetMappingBySectionLetters(sectionLetters).Winners, movementsBySectionLetters.SafeGet(sectionLetters, new List<MovementModel>()),participationsForSection);
        }
        /// <summary>
        /// Returns the participations seated at one table in one round. Round 1 is read directly,
        /// and later rounds are rebuilt from where each pair sat in round 1.
        /// </summary>
        protected List<ParticipationModel> GetParticipationsForRound(DbConnection connection, string sectionLetters, int tableNumber, int roundNumber)
        {
            var participations = new List<ParticipationModel>();
            var sectionEntityMapping = GetSectionEntityMapping(connection, false);
            var sectionLettersToSectionNumberDictionary = sectionEntityMapping.GetSectionLettersToSectionNumberDictionary();
            var numberToLetterMapping = sectionEntityMapping.GetSectionNumberToSectionLettersDictionary();
            var sectionId = sectionLettersToSectionNumberDictionary.SafeGet(sectionLetters);
            // A result of 0 from the lookup is treated as an unknown section: a warning is logged
            // and the empty list is returned.
            if (sectionId == 0)
            {
                CompositeErrorLogger.Warn($"No section '{sectionLetters}' is present in the database.");
                return participations;
            }
            // Round 0 is treated as round 1, so both take the direct round-one query below.
            if (roundNumber == 0)
            {
                roundNumber = 1;
            }

            if (roundNumber <= 1)
            {
                // Stored player rows only hold the round-one seating (Round <= 1), so the table
                // number given here is used as stored.
                var sqlPlayerNumbersForRoundOne = $"Select * From {SQLQueries.PlayerNumbers.TableName} " +
                    $"Where [{SQLClauses.Participations.Section}]={sectionId} " +
                    $"And [{SQLClauses.Participations.Table}]={tableNumber} " +
                    $"And {SQLClauses.Participations.Round}<=1 ";
                participations = ExecuteQuery<PlayerNumbers>(connection, sqlPlayerNumbersForRoundOne).ToList().Select(pn=>Bm2ToBm3Converter.ConvertToParticipation(pn, numberToLetterMapping.SafeGet(pn.Section))).ToList();
            }
            else
            { 
                // For later rounds, only the table seating of the requested round says which NS
                // and EW pair numbers are at this table. The players themselves are found through
                // the seat each pair had in round 1.
                var tableSeating = GetSeatingForTableInRound(connection, sectionId, tableNumber, roundNumber);
                if (tableSeating == null)
                {
                    CompositeErrorLogger.Warn($"No seating found for table {sectionLetters}{tableNumber} in round {roundNumber}.");
                    return participations;
                }
                var winners = sectionEntityMapping.GetMappingBySectionId(sectionId).Winners;                
                
                var nsPair = tableSeating.NSPair;
                // With one winner the pair is looked up without a scoring side. The returned
                // nsScoringSide then tells which side the pair actually started on, which picks
                // the direction letters queried below.
                var nsSide = winners == WinnersType.OneWinner ? B3I_ScoringSide.None : B3I_ScoringSide.NorthSouth;
                // Both pair lookups read round 1 regardless of roundNumber, because that is where
                // the player rows are stored.
                var (nsSeating, nsScoringSide) = GetSeatingForPairInRound(connection, sectionId, 1, nsPair, nsSide);
                if (nsSeating == null)
                {
                    CompositeErrorLogger.Warn($"No seating found for pair {sectionLetters}{nsPair} in round 1.");
                    return participations;
                }
                
                var ewPair = tableSeating.EWPair;
                var ewSide = winners == WinnersType.OneWinner ? B3I_ScoringSide.None : B3I_ScoringSide.EastWest;
                var (ewSeating, ewScoringSide) = GetSeatingForPairInRound(connection, sectionId, 1, ewPair, ewSide);
                if (ewSeating == null)
                {
                    CompositeErrorLogger.Warn($"No seating found for pair {sectionLetters}{ewPair} in round 1.");
                    return participations;
                }

                // A pair that started North-South is read from the N and S seats of its round-one
                // table, otherwise from E and W. For example, with nsScoringSide EastWest the loop
                // queries 'E' and then 'W' at nsSeating.Table.
                var direction1 = nsScoringSide == B3I_ScoringSide.NorthSouth ? 'N' : 'E';
                var direction2 = nsScoringSide == B3I_ScoringSide.NorthSouth ? 'S' : 'W';
                var directions = new[] { direction1, direction2 };
                foreach (var direction in directions)
                {
                    var sqlPlayerNumbersForRoundOne = $"Select * From {SQLQueries.PlayerNumbers.TableName} " +
                                                      $"Where [{SQLClauses.Participations.Section}]={sectionId} " +
                                                      $"And [{SQLClauses.Participations.Table}]={nsSeating.Table} " +
                                                      $"And [{SQLClauses.Participations.Direction}]='{direction}' " +
                                                      $"And {SQLClauses.Participations.Round}<=1 ";
                    var nsPlayers = ExecuteQuery<PlayerNumbers>(connection, sqlPlayerNumbersForRoundOne).ToList();
                    // A seat is added only when exactly one row matches. Zero or several rows
                    // leave that seat out of the result without a warning.
                    if (nsPlayers.Count == 1)
                    {
                        var player = nsPlayers.Single();
                        var b3IDirection = direction.ToDirection();
                        // The NS pair sits North-South at this table, so a direction read from an
                        // East-West round-one seat is moved with Previous() before it is recorded.
                        if (b3IDirection.ToScoringSide() == B3I_ScoringSide.EastWest)
                        {
                            b3IDirection = b3IDirection.Previous();
                        }
                        // The participation carries the requested table and round, not the
                        // round-one table the player row came from. Names start empty and are
                        // filled from the stored name on the next line.
                        var participation = new ParticipationModel(player.NumberId, sectionLetters, tableNumber, roundNumber,  b3IDirection, source: B3I_Source.BWS, moment: B3I_Moment.EndSitout, firstName: "", "", "");
                        participation.AssignFirstAndLastNames(player.Name);
                        participations.Add(participation);
                    }
                }

                // Same lookup for the EW pair, using the scoring side returned for it.
                direction1 = ewScoringSide == B3I_ScoringSide.NorthSouth ? 'N' : 'E';
                direction2 = ewScoringSide == B3I_ScoringSide.NorthSouth ? 'S' : 'W';
                directions = new[] { direction1, direction2 };
                foreach (var direction in directions)
                {
                    var sqlPlayerNumbersForRoundOne = $"Select * From {SQLQueries.PlayerNumbers.TableName} " +
                                                      $"Where [{SQLClauses.Participations.Section}]={sectionId} " +
                                                      $"And [{SQLClauses.Participations.Table}]={ewSeating.Table} " +
                                                      $"And [{SQLClauses.Participations.Direction}]='{direction}' " +
                                                      $"And {SQLClauses.Participations.Round}<=1 ";
                    var ewPlayers = ExecuteQuery<PlayerNumbers>(connection, sqlPlayerNumbersForRoundOne).ToList();
                    if (ewPlayers.Count == 1)
                    {
                        var player = ewPlayers.Single();
                        var b3IDirection = direction.ToDirection();
                        // The EW pair sits East-West at this table, so a direction from a
                        // North-South round-one seat is moved with Next() instead.
                        if (b3IDirection.ToScoringSide() == B3I_ScoringSide.NorthSouth)
                        {
                            b3IDirection = b3IDirection.Next();
                        }
                        var participation = new ParticipationModel(player.NumberId, sectionLetters, tableNumber, roundNumber, b3IDirection, source: B3I_Source.BWS, moment: B3I_Moment.EndSitout, firstName: "", "", "");
                        participation.AssignFirstAndLastNames(player.Name);
                        participations.Add(participation);
                    }
                }
            }
            
            return participations;
        }
        /// <summary>
        /// Returns the round-one participations of every section, or an empty list after logging
        /// any exception.
        /// </summary>
        public List<ParticipationModel> GetFirstParticipations()
        {
            try
            {
                using (var connection = GetConnection())
                {
                    // Round <= 1 limits the result to the stored starting seats. There is no
                    // section filter, so all sections are included.
                    var playerNumbers = GetRecords<PlayerNumbers>(connection, "Where  Round<=1 ");
                    var mapping = GetSectionNumberToSectionLettersMapping(connection);
                    return playerNumbers.Select(pn => Bm2ToBm3Converter.ConvertToParticipation(pn, mapping.SafeGet(pn.Section))).ToList();
                }
            }
            catch (Exception ex)
            {
                CompositeErrorLogger.Error(ex);
                return new List<ParticipationModel>();
            }
        }
        
        /// <summary>
        /// Finds the round-one participation of one player number within the given section. It
        /// returns null when the number has no rows, when none of them are in that section, or when
        /// an exception is logged.
        /// </summary>
        public ParticipationModel? GetFirstParticipationForPlayer(string playerNumber, string sectionLetters)
        {
            try
            {
                using (var connection = GetConnection())
                {
                    var sql = PlayerNumbers.SelectPlayerNumberQuery(playerNumber);
                    var records = ExecuteQuery<PlayerNumbers>(connection, sql);
                    if (!records.Any())
                    {
                        return null;
                    }
                    var mapping = GetSectionLettersToSectionNumberMapping(connection);
                    var sectionId = mapping.SafeGet(sectionLetters);
                    // A player number can have rows in several sections, so the row is chosen by
                    // the section id matching the letters. If more than one matches, the first
                    // wins.
                    var record = records.FirstOrDefault(p => p.Section == sectionId);
                    if (record == null)
                    {
                        return null;
                    }
                    return Bm2ToBm3Converter.ConvertToParticipation(record, sectionLetters);
                }
            }
            catch (Exception ex)
            {
                CompositeErrorLogger.Error(ex);
                return null;
            }
        }

        /// <summary>
        /// Opens and disposes a connection around the protected overload, and turns any exception
        /// into a logged error and an empty list.
        /// </summary>
        public List<ParticipationModel> GetParticipationsForRound(string sectionLetters, int tableNumber, int roundNumber)
        {
            try
            {
                using (var connection = GetConnection())
                {
                    return GetParticipationsForRound(connection, sectionLetters, tableNumber, roundNumber);
                }
            }
            catch (Exception ex)
            {
                CompositeErrorLogger.Error(ex);
                return new List<ParticipationModel>();
            }
        }
        /// <summary>
        /// There is no try/catch here, so connection or query errors reach the caller. Duplicate
        /// numbers are logged, and the first row is used.
        /// </summary>
        public PlayerModel? GetPlayerByNumber(string playerNumber)
        {
            using (var connection = GetConnection())
            {
                var records = FindPlayerById(connection, playerNumber);
                if (records.Count > 1)
                {
                    CompositeErrorLogger.Warn($"More than one player with number {playerNumber} is present in the PlayerNames table");
                }
                if (!records.Any())
                {
                    CompositeErrorLogger.Warn($"No player with number {playerNumber} was found in the PlayerNames table");
                    return null;
                }
                return Bm2ToBm3Converter.ConvertToPlayer(records.First());
            }
        }

        /// <summary>
        /// Blank numbers and numbers without a record are skipped, so the returned list can be
        /// shorter than the input and keeps the input order for the numbers it found.
        /// </summary>
        public PlayerListModel GetPlayersByNumbers(IEnumerable<string> playerNumbers)
        {
            using (var connection = GetConnection())
            {
                var playerListModel = new PlayerListModel();
                foreach (var playerNumber in playerNumbers)
                {
                    if (playerNumber.IsNullOrWhiteSpace())
                    {
                        continue;
                    }
                    var records = FindPlayerById(connection, playerNumber);
                    if (records.Count > 1)
                    {
                        CompositeErrorLogger.Warn($"More than one player with number {playerNumber} is present in the PlayerNames table");
                    }
                    if (!records.Any())
                    {
                        CompositeErrorLogger.Warn($"No player with number {playerNumber} was found in the PlayerNames table");
                        continue;
                    }
                    playerListModel.Add(Bm2ToBm3Converter.ConvertToPlayer(records.First()));
                }
                return playerListModel;
            }
        }
        /// <summary>
        /// Looks up a player's name by number and falls back to the external player data when the
        /// table has no row and that option is on.
        /// </summary>
        protected List<PlayerNames> FindPlayerById(DbConnection connection, string numberId)
        {
            // A number that does not parse as an integer gives an empty list without touching the
            // database.
            if (!int.TryParse(numberId, out var id))
            {
                return new List<PlayerNames>();
            }
            // Only the name column is selected, so the ID and strID of the rows are set afterwards
            // from the input.
            string sql = $"Select {SQLClauses.PlayerNames.Name} From {SQLQueries.PlayerNames.TableName} " +
                         $"Where ID={id}";
            var records = ExecuteQuery<PlayerNames>(connection, sql).ToList();
            if (!records.Any() && _useExternalPlayerData())
            {
                var externalRecord = _externalPlayerDataCommunicator.GetPlayer(id);
                if (externalRecord is not null)
                {
                    // The external record's LastName is stored as Name, the only name field the
                    // later conversion sees from this path.
                    records.Add(new PlayerNames(){ID = externalRecord.PlayerNumberId.ToInteger(), Name = externalRecord.LastName, strID = numberId});
                }
            }
            // Every row, whether from the table or the external source, takes the caller's string
            // and its parsed value. For example, "0042" keeps strID "0042" and gets ID 42.
            records.ForEach(p=>p.strID = numberId);
            records.ForEach(p=>p.ID = id);
            return records;
        }
        /// <summary>
        /// Returns all players of one section, or of every section when sectionLetters is null.
        /// Unknown letters give an empty list.
        /// </summary>
        public List<PlayerModel> GetPlayers(string? sectionLetters = null)
        {
            var playerNumbers = new List<PlayerNumbers>();
            using (var connection = GetConnection())
            {
                var sectionLettersToSectionNumberMapping = GetSectionLettersToSectionNumberMapping(connection);
                var sectionIds = new List<int>();
                if (sectionLetters == null)
                {
                    // Each mapped section id is queried separately, and the rows are appended in
                    // the order the mapping yields them.
                    sectionIds = sectionLettersToSectionNumberMapping.Values.ToList();
                }
                else
                {
                    var sectionId = sectionLettersToSectionNumberMapping.SafeGet(sectionLetters);
                    // A lookup result of 0 marks unknown letters, as in the round lookup above.
                    if (sectionId == 0)
                    {
                        return new List<PlayerModel>();
                    }
                    sectionIds = new List<int> { sectionId };
                }
                foreach (var sectionId in sectionIds)
                {
                    playerNumbers.AddRange(GetPlayersForSection(connection, sectionId));
                }
            }
            return playerNumbers.Select(pn => Bm2ToBm3Converter.ConvertToPlayer(pn)).ToList();
        }

        protected List<PlayerNumbers> GetPlayersForSection(DbConnection connection, int sectionId)
        {
            string playerNumbersTable = SQLQueries.PlayerNumbers.TableName;
            // Every PlayerNumbers row of the section is returned, across all rounds and including
            // rows without a name.
            string sql = $"Select * From {playerNumbersTable} Where {playerNumbersTable}.[{SQLClauses.Participations.Section}]={sectionId}";
            return ExecuteQuery<PlayerNumbers>(connection, sql).ToList();
        }

        /// <summary>
        /// Passes a null int? to the other GetPlayersPerSection overload. The sessionGuid argument
        /// is not passed on.
        /// </summary>
        public Dictionary<string, Dictionary<(int tableNumber, B3I_Direction direction), PlayerModel>> GetPlayersPerSection(string? sessionGuid = null)
        {
            return GetPlayersPerSection(default(int?));
        }
    }
}
