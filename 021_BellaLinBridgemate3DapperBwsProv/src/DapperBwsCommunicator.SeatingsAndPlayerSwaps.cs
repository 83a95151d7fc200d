/*
 * Reads seatings from the RoundData table and player seats from the PlayerNumbers table through
 * Dapper, most often with SQL text that has the numbers written into it. It also copies player
 * data from an external source into the PlayerNames table. The public methods open a connection,
 * check it, and pass it to the protected helpers, which never open one of their own.
 * GetMovementForRound turns section letters into a section id, loads the one seating for a table
 * and round, and converts it. SwapPlayers moves one side of a table to the opposite seats and sets
 * the shared hasSwapped field. GetRoundDataForTable can read from the shared _seatings cache
 * instead of the database.
 */
using System;
using System.Collections.Generic;
using System.Data.Common;
using System.Data.OleDb;
using System.Linq;
using Dapper;
using BellaLin.Bridgemate3.DapperGeneralSupport;
using BellaLin.Bridgemate3.Infrastructure.Interfaces;
using BellaLin.Bridgemate3.Infrastructure.Models;
using BellaLin.Framework.Net5.Extensions;
using BellaLin.Framework.Net5.Interfaces;
using BellaLin.Bridgemate3.DapperBwsProvider.Entities;
using BM3Infrastructure.Enums;

namespace BellaLin.Bridgemate3.DapperBwsProvider
{
    public partial class DapperBwsCommunicator : IBwsReader, IBwsWriter, ITableManagement, IManageLocalEvents, IEventManagement
    {
        /// <summary>
        /// Returns null, after logging, when there is no connection, when the section letters match
        /// no section, when there is no seating, or when any exception is thrown.
        /// </summary>
        public RoundModel GetMovementForRound(string sectionLetters, int tableId, int roundNumber)
        {
            try
            {
                using (var connection = GetConnection())
                {
                    #region Check if connection is ok

                    if (connection == null)
                    {
                        CompositeErrorLogger.Error("No connection to the database could be established from GetMovementForRound");
                        return null;
                    }

                    #endregion Check if connection is ok

                    #region Check for real sections

                    var sectionSetup = GetSectionEntityMapping(connection);
                    var sectionData = sectionSetup.GetSectionIdToLetterMappingWithMissingPair();
                    // When no entry matches, SingleOrDefault gives a default pair whose Key is 0,
                    // which the next check catches. When two entries share the letters, it throws
                    // and the catch returns null.
                    var sectionId = sectionData.SingleOrDefault(kvp => kvp.Value.Letter == sectionLetters).Key;
                    if (sectionId == 0)
                    {
                        CompositeErrorLogger.Warn($"No corresponding section id for '{sectionLetters}'");
                        return null;
                    }

                    #endregion Check for real sections

                    #region Get seating to construct round from

                    // The helper raises any round below 1 to 1, so asking for round 0 reads round
                    // 1.
                    var seating = GetSeatingForTableInRound(connection, sectionId, tableId, roundNumber);
                    if (seating == null)
                    {
                        CompositeErrorLogger.Warn($"No round data found for section {sectionId}, table {tableId}, round {roundNumber}");
                        return null;
                    }

                    #endregion Get seating to construct round from

                    #region Convert RoundData to Round

                    // The converter gets the whole id-to-letter mapping and not just this
                    // section's id, so it can look up other sections as well.
                    return Bm2ToBm3Converter.ConvertToRound(seating, sectionData);

                    #endregion Convert RoundData to Round
                }
            }
            catch (Exception ex)
            {
                CompositeErrorLogger.Error(ex);
                return null;
            }
        }

        /// <summary>
        /// Has two paths. With useCache, every RoundData record is loaded into _seatings the first
        /// time it is needed and then filtered in memory. Without it, the filters go into a query.
        /// In both paths startingWithRound is a lower bound: 3 gives rounds 3, 4 and higher.
        /// </summary>
        private IEnumerable<RoundData> GetRoundDataForTable(DbConnection connection, int sectionId,
            int tableId, int? startingWithRound = null, bool useCache = false)
        {
            IEnumerable<RoundData> seatings = null;

            // This method only fills _seatings when it is null, so rows written to the database
            // afterwards do not show up on this path.
            if (useCache)
            {
                //Make cached data is available
                if (_seatings == null)
                {
                    _seatings = GetRecords<RoundData>(connection);
                }
                // Where is deferred, so the filter runs when the caller enumerates the result, not
                // here.
                seatings = _seatings.Where(seating => seating.Table == tableId && seating.Section == sectionId);
                if (startingWithRound.HasValue)
                {
                    seatings = seatings.Where(seating => seating.Round >= startingWithRound.Value);
                }
            }
            else //Fetch from persistance layer
            {
                var roundDataTableName = RoundData.Ast_TableName;
                var query = $"Select * From [{roundDataTableName}] " +
                            $"Where [{roundDataTableName}].[{RoundData.Ast_Table_ColumnName}]={tableId} " +
                            $"And [{roundDataTableName}].[{RoundData.Ast_Section_ColumnName}]={sectionId} ";
                if (startingWithRound.HasValue)
                {
                    query += $"And {RoundData.Ast_Round_ColumnName}>={startingWithRound.Value} ";
                }

                seatings = ExecuteQuery<RoundData>(connection, query);
            }

            return seatings;
        }

        /// <summary>
        /// Two queries run: the lowest round is found first, then every row of the section in that
        /// round is read. For a section with no seated pairs, the lowest round is 0 and the second
        /// query asks for round 0.
        /// </summary>
        protected List<RoundData> GetSeatingsForLowestRound(DbConnection connection, int sectionId)
        {
            var lowestRoundNumber = GetLowestRoundNumber(connection, sectionId);
            var roundDataTableName = RoundData.Ast_TableName;
            var query =
                $"Select * From [{roundDataTableName}] Where [{roundDataTableName}].[{RoundData.Ast_Section_ColumnName}]={sectionId} ";
            query += $"And {RoundData.Ast_Round_ColumnName}={lowestRoundNumber} ";

            return ExecuteQuery<RoundData>(connection, query);
        }

        protected int GetLowestRoundNumber(DbConnection connection, int sectionId)
        {
            // Rows where both NSPair and EWPair are 0 are left out, so tables with no pair seated
            // do not decide the lowest round.
            var roundQuery = $"Select {RoundData.Ast_Round_ColumnName} From {RoundData.Ast_TableName} " +
                             $"Where NOT ({RoundData.Ast_NSPair_ColumnName}=0 AND {RoundData.Ast_EWPair_ColumnName}=0) " +
                             $"AND [{RoundData.Ast_Section_ColumnName}]={sectionId} ";
            // DefaultIfEmpty makes an empty result give 0 instead of throwing in Min. For example,
            // rounds {3, 2, 4} give 2 and no rows give 0.
            return (ExecuteQuery<int>(connection, roundQuery)).DefaultIfEmpty().Min();
        }

        protected List<RoundData> GetSeatingsForSection(DbConnection connection, int sectionId)
        {
            var roundDataTableName = RoundData.Ast_TableName;
            var query = $"Select * From [{roundDataTableName}] Where [{roundDataTableName}].[{RoundData.Ast_Section_ColumnName}]={sectionId} ";
            return ExecuteQuery<RoundData>(connection, query);
        }

        /// <summary>
        /// Filters on NSPair, on EWPair, or on either one for Undetermined. Any other enum value
        /// throws. SingleOrDefault throws if more than one row matches. When nothing is found, the
        /// side returned is the enum's default value.
        /// </summary>
        protected (RoundData roundData, B3I_ScoringSide scoringSide) GetSeatingForPairInRound(DbConnection connection, int sectionId,
    int roundNumber, int pairNumber, B3I_ScoringSide scoringSide)
        {
            var roundDataTableName = RoundData.Ast_TableName;
            var query = $"Select * From [{roundDataTableName}] " +
                        $"Where [{roundDataTableName}].[{RoundData.Ast_Section_ColumnName}]={sectionId} " +
                        $"And {roundDataTableName}.{RoundData.Ast_Round_ColumnName}={roundNumber} ";
            if (scoringSide == B3I_ScoringSide.NS)
            {
                query += $"And {roundDataTableName}.{RoundData.Ast_NSPair_ColumnName}={pairNumber} ";
            }
            else if (scoringSide == B3I_ScoringSide.EW)
            {
                query += $"And {roundDataTableName}.{RoundData.Ast_EWPair_ColumnName}={pairNumber} ";
            }
            else if (scoringSide == B3I_ScoringSide.Undetermined)
            {
                query += $"And ({roundDataTableName}.{RoundData.Ast_EWPair_ColumnName}={pairNumber} " +
                         $"Or {roundDataTableName}.{RoundData.Ast_NSPair_ColumnName}={pairNumber} )";
            }
            else { throw new ArgumentOutOfRangeException(nameof(scoringSide), $"Invalid scoringside: '{scoringSide}'"); }

            var seating = ExecuteQuery<RoundData>(connection, query).SingleOrDefault();
            if (seating == null)
            {
                return (null, default);
            }
            // An Undetermined side is resolved from the row found. Pair 5 in a row with NSPair 5
            // and EWPair 7 gives NS; in a row with NSPair 7 and EWPair 5 it gives EW. A side given
            // as NS or EW is returned unchanged.
            var side = scoringSide == B3I_ScoringSide.Undetermined ? pairNumber == seating.NSPair ? B3I_ScoringSide.NS : B3I_ScoringSide.EW : scoringSide;
            return (seating, side);
        }

        protected RoundData GetSeatingForTableInRound(DbConnection connection, int sectionId,
            int tableNumber, int roundNumber)
        {
            // Round numbers below 1 are clamped, so 0 or -2 both become 1.
            roundNumber = Math.Max(roundNumber, 1);
            var roundDataTableName = RoundData.Ast_TableName;
            var query = $"Select * From [{roundDataTableName}] " +
                        $"Where [{roundDataTableName}].[{RoundData.Ast_Section_ColumnName}]={sectionId} " +
                        $"And {roundDataTableName}.{RoundData.Ast_Round_ColumnName}={roundNumber} " +
                        $"And {roundDataTableName}.{RoundData.Ast_Table_ColumnName}={tableNumber} ";
            // Returns null when the table has no row in that round, and throws if the section,
            // table and round match more than one row.
            return ExecuteQuery<RoundData>(connection, query).SingleOrDefault();
        }

        /// <summary>
        /// Works like GetSeatingForPairInRound but without a round filter. It returns every round's
        /// row for the pair, and an empty list when there are none.
        /// </summary>
        protected List<RoundData> GetSeatingsForPair(DbConnection connection, int sectionId,
            int pairNumber, B3I_ScoringSide scoringSide)
        {
            var roundDataTableName = RoundData.Ast_TableName;
            var query = $"Select * From [{roundDataTableName}] " +
                        $"Where [{roundDataTableName}].[{RoundData.Ast_Section_ColumnName}]={sectionId} ";
            if (scoringSide == B3I_ScoringSide.NS)
            {
                query += $"And {roundDataTableName}.{RoundData.Ast_NSPair_ColumnName}={pairNumber} ";
            }
            else if (scoringSide == B3I_ScoringSide.EW)
            {
                query += $"And {roundDataTableName}.{RoundData.Ast_EWPair_ColumnName}={pairNumber} ";
            }
            else if (scoringSide == B3I_ScoringSide.Undetermined)
            {
                query += $"And ({roundDataTableName}.{RoundData.Ast_EWPair_ColumnName}={pairNumber} " +
                         $"Or {roundDataTableName}.{RoundData.Ast_NSPair_ColumnName}={pairNumber} )";
            }
            else { throw new ArgumentOutOfRangeException(nameof(scoringSide), $"Invalid scoringside: '{scoringSide}'"); }

            return ExecuteQuery<RoundData>(connection, query).ToList();
        }

        /// <summary>
        /// Unlike the other public entry points it has no try/catch, so errors from the external
        /// source or from AddOrUpdatePlayerData reach the caller. The model that is stored is the
        /// same one returned.
        /// </summary>
        public PlayerModel CopyExternalPlayer(int playerId)
        {
            var externalPlayer = _externalPlayerDataCommunicator.GetPlayer(playerId);
            if (externalPlayer == null)
            {
                CompositeErrorLogger.Warn($"No external player found for id {playerId}");
                return null;
            }
            AddOrUpdatePlayerData(new[] { externalPlayer }, B3I_Source.Manual);
            return externalPlayer;
        }

        /// <summary>
        /// Does nothing to the database when external player data is switched off. Otherwise the
        /// whole PlayerNames table is replaced by the external list, with each player's LastName
        /// stored as the Name.
        /// </summary>
        public List<PlayerModel> CopyExternalPlayers()
        {
            try
            {
                if (!_useExternalPlayerData())
                {
                    return new List<PlayerModel>();
                }

                var externalPlayers = GetExternalPlayers();
                var playerNames = externalPlayers.Select(p => new PlayerNames(p.PlayerNumberId) { Name = p.LastName }).ToList();

                using(var conn = GetConnection())
                {
                    // "Delete * From" is the Jet/Access form of DELETE that the OleDb provider
                    // accepts. It has no Where clause, so every row goes.
                    var deletestatement = $"Delete * From PlayerNames";
                    conn.Execute(deletestatement);

                    var insertStatement = PlayerNames.Ast_InsertQuery();
                    // When Dapper's Execute gets a sequence as its parameter, it runs the insert
                    // once for each element.
                    conn.Execute(insertStatement, playerNames.Select(pn => pn.Ast_PersistableObject()));
                    return externalPlayers;
                }
            }
            catch (Exception ex)
            {
                CompositeErrorLogger.Error(ex);
                return new List<PlayerModel>();
            }
        }

        /// <summary>
        /// Passes the call straight to the external communicator, with no logging and no error
        /// handling.
        /// </summary>
        public PlayerModel GetExternalPlayer(int playerNumberID)
        {
            return _externalPlayerDataCommunicator.GetPlayer(playerNumberID);
        }

        public List<PlayerModel> GetExternalPlayers()
        {
            return _externalPlayerDataCommunicator.GetPlayers();
        }

        /// <summary>
        /// Moves the players on one side of a table to the opposite seats. When the table and round
        /// have no PlayerNumbers rows, it finds the pair's table in round 1 or 2 and uses those
        /// rows instead. It returns false when no seating can be found or an exception is thrown,
        /// and true otherwise.
        /// </summary>
        protected bool SwapPlayers(DbConnection connection, int sectionId, int tableNumber,
                            int roundNumber, B3I_ScoringSide scoringSide, WinnersType winners)
        {
            DebugLogger.Debug($"{nameof(SwapPlayers)}({nameof(sectionId)}: {sectionId}, {nameof(tableNumber)}: {tableNumber}, {nameof(roundNumber)}: {roundNumber}, {nameof(scoringSide)}: {scoringSide}, {nameof(winners)}: {winners})");
            try
            {
                //Select all associated players
                var query = $"Select * From {PlayerNumbers.Ast_TableName} " +
                               $"Where [{PlayerNumbers.Ast_Section_ColumnName}]={sectionId} " +
                               $"And [{PlayerNumbers.Ast_Table_ColumnName}]={tableNumber} ";
                // Rounds 0 and 1 are read together. For example, roundNumber 0 or 1 matches rows
                // stored with round 0 or 1, while roundNumber 3 matches only round 3.
                var predicate = roundNumber <= 1 ? $"And [{PlayerNumbers.Ast_Round_ColumnName}]<=1" : $"And [{PlayerNumbers.Ast_Round_ColumnName}]={roundNumber}";
                query+=predicate;
                var playerNumbers = ExecuteQuery<PlayerNumbers>(connection, query).ToList();
                
                // The seating of the requested table and round only supplies the pair number. The
                // pair's own table is then looked up in rounds 1 and 2.
                if (!playerNumbers.Any())
                {
                    //No players found in table, find all players that participate on the current pair
                    var seating = GetSeatingForTableInRound(connection, sectionId, tableNumber, roundNumber);
                    if (seating == null)
                    {
                        CompositeErrorLogger.Warn($"No Rounddata was found for section {sectionId}, table {tableNumber} in round {roundNumber}.");
                        return false;
                    }

                    (int PairNumber, B3I_ScoringSide Side) pair;
                    // With WinnersAreBothPlayers the side is left Undetermined, so the pair can be
                    // found sitting in either direction. Any side other than NS is treated as EW
                    // here.
                    if (winners == WinnersType.WinnersAreBothPlayers)
                    {
                        pair = scoringSide == B3I_ScoringSide.NS
                            ? (seating.NSPair, B3I_ScoringSide.Undetermined)
                            : (seating.EWPair, B3I_ScoringSide.Undetermined);
                    }
                    else if (scoringSide == B3I_ScoringSide.NS)
                    {
                        pair = (seating.NSPair, B3I_ScoringSide.NS);
                    }
                    else
                    {
                        pair = (seating.EWPair, B3I_ScoringSide.EW);
                    }

                    // Round 1 is tried first and round 2 only if round 1 has no row for the pair.
                    // If neither round has one, seating ends up null.
                    for (var round = 1; round <= 2; round++)
                    {
                        seating = GetSeatingForPairInRound(connection, sectionId, round, pair.PairNumber, pair.Side).roundData;
                        if (seating != null)
                        {
                            break;
                        }
                    }

                    if (seating == null)
                    {
                        CompositeErrorLogger.Warn($"No Rounddata was found for pair {pair} in section {sectionId}, in round {roundNumber}.");
                        return false;
                    }

                    // Rows of the table found for the pair are read for rounds up to 2, not for
                    // roundNumber.
                    query = $"Select * From {PlayerNumbers.Ast_TableName} " +
                               $"Where [{PlayerNumbers.Ast_Section_ColumnName}]={sectionId} " +
                               $"And [{PlayerNumbers.Ast_Table_ColumnName}]={seating.Table} " +
                        $"And [{PlayerNumbers.Ast_Round_ColumnName}]<=2";
                    playerNumbers = ExecuteQuery<PlayerNumbers>(connection, query).ToList();

                    //Always take at most the first 4 records
                    if (playerNumbers.Count > 4)
                    {
                        playerNumbers = playerNumbers.Take(4).ToList();
                    }

                    //Update tableid and scoringside
                    tableNumber = seating.Table;
                    // An explicit side is kept. An Undetermined side becomes NS when the pair sits
                    // NS in the seating found, and EW otherwise.
                    if (pair.Side == B3I_ScoringSide.NS)
                    {
                        scoringSide = B3I_ScoringSide.NS;
                    }
                    else if (pair.Side == B3I_ScoringSide.EW)
                    {
                        scoringSide = B3I_ScoringSide.EW;
                    }
                    else if (seating.NSPair == pair.PairNumber)
                    {
                        scoringSide = B3I_ScoringSide.NS;
                    }
                    else
                    {
                        scoringSide = B3I_ScoringSide.EW;
                    }
                }

                //Collect records
                var selectedPlayers = new List<PlayerNumbers>();
                // An Undetermined side selects no rows, so nothing is updated, although the steps
                // after this still run.
                if (scoringSide == B3I_ScoringSide.NS)
                {
                    selectedPlayers.AddRange(playerNumbers.Where(pn => pn.Direction == 'N' || pn.Direction == 'S'));
                }
                else if (scoringSide == B3I_ScoringSide.EW)
                {
                    selectedPlayers.AddRange(playerNumbers.Where(pn => pn.Direction == 'E' || pn.Direction == 'W'));
                }
                else
                {
                    CompositeErrorLogger.Warn($"Invalid scoring side ({scoringSide}).");
                }

                //Update records
                foreach (var player in selectedPlayers)
                {
                    //Reverse direction
                    var newDirection = PlayerDirectionText.Opposite(player.Direction);
                    // The new direction is stored on the record before it is written. The update
                    // is built from the section, the table (possibly the relocated one) and the
                    // new direction.
                    player.Direction = newDirection;
                    player.Processed = true;
                    var updateStatement = PlayerNumbers.Ast_UpdateQuery(sectionId, tableNumber, newDirection);

                    // A debug line is only written when the update changes at least one row.
                    if (connection.Execute(updateStatement, player.Ast_PersistableObject()) > 0)
                    {
                        NameLogger.Debug($"player {player.GetRecordPlayerNumber()} ({player.Name}) swapped in {PlayerNumbers.Ast_TableName} to position {newDirection} " +
                            $"on table {player.Section}-{player.Table} round {player.Round}.");
                    }
                }

                //Reset processed records
                //Only wipe processed records for the rounds and sections in question. Otherwise, wiping round 2 player records destroys the current round
                var rounds = selectedPlayers.Select(p => p.Round);
                // These are read after the swap, so they hold the new directions as quoted
                // character literals. For example, N and S players in round 1 give In(1,1) and
                // In('S','N').
                var directions = selectedPlayers.Select(p => $"'{p.Direction}'");

                // Sets Processed back to False only for the rounds and new directions just
                // written, leaving other rounds' rows alone.
                var resetProcessedQuery = $"Update {PlayerNumbers.Ast_TableName} " +
                                               $"Set {PlayerNumbers.Ast_ProcessedColumnName}=False " +
                                               $"Where [{PlayerNumbers.Ast_Section_ColumnName}]={sectionId} " +
                                               $"And [{PlayerNumbers.Ast_Table_ColumnName}]={tableNumber} " +
                                               $"And {PlayerNumbers.Ast_Round_ColumnName} In({String.Join(",", rounds)}) " +
                                               $"And {PlayerNumbers.Ast_Direction_ColumnName} In({String.Join(",", directions)}) ";

                connection.Execute(resetProcessedQuery);

                // The shared hasSwapped field is set only on this success path.
                hasSwapped = true;

                return true;
            }
            catch (Exception ex)
            {
                CompositeErrorLogger.Error(ex);
                return false;
            }
        }

        /// <summary>
        /// The list is filtered to RoundId &gt;= startingFromRound, so the default of 1 drops
        /// round-0 entries. The list is built before the flags are cleared, so it shows the Updated
        /// values as they were before the reset.
        /// </summary>
        public List<ParticipationModel> GetParticipationsForSection(string sectionLetters, int startingFromRound = 1,
            bool clearUpdateFlags = true)
        {
            try
            {
                using (var connection = GetConnection())
                {
                    var result = GetExpandedParticipationsForSection(connection, sectionLetters).Where(p => p.RoundId >= startingFromRound).ToList();

                    if (clearUpdateFlags)
                    {
                        // Updated is cleared on every PlayerNumbers row of the section, whatever
                        // startingFromRound was.
                        var sectionId = (GetSectionEntityMapping(connection).GetSectionLettersToSectionNumberDictionary()).SafeGet(sectionLetters);
                        var clearUpdatedQuery = $"Update {PlayerNumbers.Ast_TableName} " +
                                                       $"Set {PlayerNumbers.Ast_UpdatedColumnName}=False " +
                                                       $"Where [{PlayerNumbers.Ast_Section_ColumnName}]={sectionId}";
                        connection.Execute(clearUpdatedQuery);
                    }

                    return result;
                }
            }
            catch (Exception ex)
            {
                // On any error the caller gets an empty list, and when clearUpdateFlags was set
                // the flags may have stayed uncleared.
                CompositeErrorLogger.Error(ex);
                return new List<ParticipationModel>();
            }
        }
    }
}
