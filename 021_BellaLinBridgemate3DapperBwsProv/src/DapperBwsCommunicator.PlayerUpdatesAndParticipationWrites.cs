/*
 * Reads and writes player seat records in the PlayerNumbers table over OleDb, and turns them into
 * player and participation models. The read side builds per-section maps of players keyed by pair
 * number and direction. It also returns rows flagged Updated and clears that flag, either at once
 * for some rows or later through ResetPlayerDomainUpdateRequests. The write side turns
 * participations into PlayerNumbers inserts or updates, and also upserts player name data. Public
 * methods open and dispose their own connection, while the helpers use the connection the caller
 * passes in. The shared _updateStopwatch gates GetUpdatedPlayers.
 */
using System.Data;
using System.Data.Common;
using System.Data.OleDb;
using System.Diagnostics;
using System.Security;
using BM3Infrastructure.Enums;
using BellaLin.Bridgemate3.DapperBwsProvider.Entities;
using BellaLin.Bridgemate3.DapperGeneralSupport;
using BellaLin.Bridgemate3.Infrastructure.Extensions;
using BellaLin.Bridgemate3.Infrastructure.Interfaces;
using BellaLin.Bridgemate3.Infrastructure.Models;
using BellaLin.Bridgemate.DataConnector.ScoringProgramClient;
using BellaLin.Framework.Net5.Extensions;
using Dapper;
using BellaLin.Bridgemate3.Infrastructure;

namespace BellaLin.Bridgemate3.DapperBwsProvider
{
    public partial class DapperBwsCommunicator : IBwsReader, IBwsWriter, ITableManagement, IManageLocalEvents, IEventManagement
    {
        #region IBwsForReader implementation

        /// <summary>
        /// Builds one map per section letter from (pair number, direction) to player, using only
        /// the lowest round's seating. North and South are keyed by the table's NS pair and East
        /// and West by its EW pair. For example, table 3 with NSPair 5 and EWPair 12 yields keys
        /// (5, North), (5, South), (12, East) and (12, West).
        /// </summary>
        private Dictionary<string, Dictionary<(int pairNumber, B3I_Direction direction), PlayerModel>> GetPlayersPerSection(int? selectedSectionId)
        {
            using (OleDbConnection connection = GetConnection())
            {
                Dictionary<string, Dictionary<(int, B3I_Direction), PlayerModel>> dataPerSection = [];
                // With selectedSectionId null every section is read; otherwise only the section
                // whose ID matches.
                List<Section> sections = GetSectionsWithPlayerNumbers(connection, selectedSectionId);
                Dictionary<int, string> sectionLetterDic = GetSectionNumberToSectionLettersMapping(connection);

                foreach (Section section in sections)
                {
                    short sectionNumber = section.SectionId;
                    string sectionLetter = sectionLetterDic.SafeGet(sectionNumber);
                    List<RoundData> seatingsLowestRound = GetSeatingsForLowestRound(connection, sectionNumber);

                    // Dictionary.Add throws if two sections resolve to the same letter, so letters
                    // must be unique per section.
                    dataPerSection.Add(sectionLetter, []);
                    foreach (RoundData seating in seatingsLowestRound)
                    {
                        // Seatings marked empty contribute no players.
                        if (seating.IsEmpty)
                        {
                            continue;
                        }

                        List<PlayerNumbers> playersInThisRound = section.PlayerNumbers
                            .Where(pn => pn.Section == sectionNumber && pn.Table == seating.Table).ToList();

                        // SingleOrDefault throws if the table holds more than one row for a
                        // direction, so at most one row per seat is expected here.
                        PlayerNumbers? north = playersInThisRound.SingleOrDefault(p => p.Direction == 'N');
                        if (north is not null)
                        {
                            PlayerModel northPlayer = Bm2ToBm3Converter.ConvertToPlayer(north);
                            // Add throws on a repeated key, for instance if the same NS pair
                            // number appears at two tables in the lowest round.
                            dataPerSection[sectionLetter].Add((seating.NSPair, B3I_Direction.North), northPlayer);
                        }

                        PlayerNumbers? south = playersInThisRound.SingleOrDefault(p => p.Direction == 'S');
                        if (south is not null)
                        {
                            PlayerModel southPlayer = Bm2ToBm3Converter.ConvertToPlayer(south);
                            dataPerSection[sectionLetter].Add((seating.NSPair, B3I_Direction.South), southPlayer);
                        }

                        PlayerNumbers? east = playersInThisRound.SingleOrDefault(p => p.Direction == 'E');
                        if (east is not null)
                        {
                            PlayerModel eastPlayer = Bm2ToBm3Converter.ConvertToPlayer(east);
                            dataPerSection[sectionLetter].Add((seating.EWPair, B3I_Direction.East), eastPlayer);
                        }

                        PlayerNumbers? west = playersInThisRound.SingleOrDefault(p => p.Direction == 'W');
                        if (west is not null)
                        {
                            PlayerModel westPlayer = Bm2ToBm3Converter.ConvertToPlayer(west);
                            dataPerSection[sectionLetter].Add((seating.EWPair, B3I_Direction.West), westPlayer);
                        }
                    }
                }

                return dataPerSection;
            }
        }

        private List<Section> GetSectionsWithPlayerNumbers(DbConnection connection, int? sectionId = null)
        {
            // Sections are gathered across all session entities, and the null sectionId case acts
            // as "no filter".
            List<Section> sections = GetSessionEntities(connection, null, false)
                .SelectMany(ev => ev.Sections)
                .Where(s => s.ID == sectionId || sectionId is null)
                .ToList();

            foreach (Section section in sections)
            {
                // The player lists are attached to the section objects themselves, which the
                // caller then reads through section.PlayerNumbers.
                List<PlayerNumbers> players = GetPlayersForSection(connection, section.SectionId);
                section.PlayerNumbers = players;
            }

            return sections;
        }
        #endregion
        /// <summary>
        /// Returns every row of the names table. On any exception it logs and returns an empty
        /// list, so callers see a failure the same way as an empty table.
        /// </summary>
        protected List<PlayerNames> GetPlayers(DbConnection connection)
        {
            try
            {
                string query = $"Select * From {PlayerNames.TableName}";
                return ExecuteQuery<PlayerNames>(connection, query)
                    .ToList();
            }
            catch (Exception dbex)
            {
                CompositeErrorLogger.Error(dbex);
                return new List<PlayerNames>();
            }
        }

        public (List<PlayerModel> updatedPlayers, List<ParticipationModel> raceInformation) GetUpdatedPlayers()
        {
            // While the update stopwatch runs, no updates are reported and no flags are reset.
            if (_updateStopwatch.IsRunning)
            {
                return ([]
                , []);
            }

            using (OleDbConnection connection = GetConnection())
            {
                // Only rows still carrying the Updated flag are picked up, so a row is reported
                // again on each call until its flag is cleared.
                string query = "Select * From PlayerNumbers Where Updated=True";
                List<PlayerNumbers> players = ExecuteQuery<PlayerNumbers>(connection, query);
            foreach (PlayerNumbers pn in players)
            {
                NameLogger.Debug($"Updated player in {nameof(GetUpdatedPlayers)}: " + 
                    $"section: {pn.Section}, table: {pn.Table}, direction {pn.Direction} {pn.GetRecordPlayerNumber()}: {pn.Name}");
            }

            // Only rows with a generated number id get their flag cleared here. Other rows stay
            // flagged until ResetPlayerDomainUpdateRequests is called with them.
            IEnumerable<PlayerNumbers> toBeUpdated = players.Where(p => p.HasGeneratedNumberId);
            if (toBeUpdated.Any())
            {
                var queryFeedback = PlayerNumbers.ResetUpdateFlagQuery(toBeUpdated.Select(p => (p.Table, p.Direction)));
                connection.Execute(queryFeedback);
            }

            // This Select is deferred and runs at the ToList in the return statement, after the
            // flag reset has been executed.
            IEnumerable<PlayerModel> result = players
                .Select(player => Bm2ToBm3Converter.ConvertToPlayer(player));

            var sectionDic = GetSectionNumberToSectionLettersMapping(connection);
                // Each participation gets its section letter through the section-number mapping
                // read from the same connection.
                IEnumerable<ParticipationModel> participations = players
                    .Select(player => Bm2ToBm3Converter.ConvertToParticipation(player, sectionDic.SafeGet(player.Section)));

                return (result.ToList(), participations.ToList());
            }
        }

        /// <summary>
        /// Returns the single row for a section, table and direction, or null when there is none.
        /// Values are placed directly into the SQL text.
        /// </summary>
        protected PlayerNumbers GetPlayerNumber(DbConnection connection, int sectionId, int tableNumber, char direction)
        {
            string query = $"Select * From {PlayerNumbers.TableName} Where [{PlayerNumbers.PropertyName_Section}]={sectionId} And ";
            query += $"{PlayerNumbers.PropertyName_Table}={tableNumber} And ";
            query += $"{PlayerNumbers.PropertyName_Direction}='{direction}'";
            return ExecuteQuery<PlayerNumbers>(connection, query)
                .ToList()
                .SingleOrDefault();
        }

        public void ResetPlayerDomainUpdateRequests(List<PlayerModel>? players = null)
        {
            // A null list is treated as an empty one.
            if (players is null)
            {
                players = [];
            }
            // Players with a blank id or a generated key are left out, because rows with generated
            // ids are already cleared in GetUpdatedPlayers.
            string query = PlayerNumbers.ResetUpdateFlagQuery(players
                .Where(p => !p.PlayerNumberId.IsNullOrWhiteSpace() && !p.HasGeneratedKey)
                .Select(p => p.PlayerNumberId)
                .ToList());

            using (OleDbConnection connection = GetConnection())
            {
                connection.Execute(query);
            }
        }

        protected void UpdatePlayerName(DbConnection connection, PlayerNumbers player)
        {
            // The flag is set on the object and in the row, so the renamed seat is reported by the
            // next GetUpdatedPlayers.
            player.Updated = true;
            string query = $"Update {PlayerNumbers.TableName} Set {PlayerNumbers.PropertyName_Name}=@Name, {PlayerNumbers.PropertyName_Updated}=True ";
            query += $"Where [{PlayerNumbers.PropertyName_Section}]={player.Section} And ";
            query += $"[{PlayerNumbers.PropertyName_Table}]={player.Table} And ";
            query += $"[{PlayerNumbers.PropertyName_Direction}]='{player.Direction}' And ";
            query += $"[{PlayerNumbers.PropertyName_Round}]={player.Round} ";
            // Only the name is sent as a parameter. The key columns section, table, direction and
            // round are inlined, and together they select the row.
            connection.Execute(query, new { player.Name });
        }

        /// <summary>
        /// Inserts or update the player information, bound to specific participations.
        /// </summary>
        public SaveRecordsResult AddOrUpdateParticipations(IEnumerable<ParticipationModel> participations)
        {
            using (OleDbConnection connection = GetConnection())
            {
            // The connection is disposed once the overload below returns, so nothing may keep
            // using it afterwards.
            return AddOrUpdateParticipations(connection, participations);
            }
        }

        /// <summary>
        /// Inserts or update the player information, bound to specific participations.
        /// </summary>
        public SaveRecordsResult AddOrUpdateParticipations(DbConnection? connection, IEnumerable<ParticipationModel> participations)
        {
            // Count() enumerates the input once before it is materialized on the next line.
            DebugLogger.Debug($"{nameof(AddOrUpdateParticipations)}: {participations.Count()} participations");
            // Sorting by section letter, table and position fixes the order in which updates run
            // and log lines appear. ToList also keeps later Any and foreach calls from enumerating
            // the source again.
            participations = participations.OrderBy(p => p.SectionLetterId).ThenBy(p => p.TableNumberId).ThenBy(p => p.Position).ToList();
            var result = new SaveRecordsResult();

            // Empty input succeeds with zero counts and never touches the connection, so a null
            // connection is not an error in that case.
            if (!participations.Any())
            {
                result.NumberOfInsertedRecords = 0;
                result.NumberOfUpdatedRecords = 0;
                result.Success = true;
                return result;
            }

            try
            {
                if (connection == null)
                {
                    // Counts are left at their defaults when no connection is given.
                    result.Success = false;
                    return result;
                }

                SectionEntityMapping sectionMapping = GetSectionEntityMapping( connection,false);
                List<PlayerNumbers> allInserts = new();
                // Existing rows are read once, before the loop, and the list is not extended as
                // inserts are queued. As a result, two participations for the same section, table
                // and direction in one call both end up in allInserts.
                List<PlayerNumbers> allPlayerNumbersInDbase = GetRecords<PlayerNumbers>(connection, null);

                foreach (var participation in participations)
                {
                    (string sectionLetterId, int sectionId, string sectionIdentification, short registrationCode, WinnersType winnersType, Section.BwsScoringTypes BwsScoringType, int numberOfRounds) sectionData
                    = sectionMapping.GetMappingBySectionLetters(participation.SectionLetterId);

                    #region Add players, if not exist yet

                    // A participation with an id but no last name gets its name from the names
                    // table when a match exists.
                    if (   !participation.PlayerNumberId.IsNullOrWhiteSpace()
                        && participation.PlayerLastName.IsNullOrWhiteSpace()
                        )
                    {
                        PlayerNames? playerName = FindPlayerById(connection, participation.PlayerNumberId)
                            .FirstOrDefault();
                        if (playerName is not null)
                        {
                            participation.PlayerLastName = playerName.Name;
                        }
                    }

                    // Player data is upserted only when both the id and the last name are known,
                    // and this happens one participation at a time.
                    if (!participation.PlayerNumberId.IsNullOrWhiteSpace()
                        && !participation.PlayerLastName.IsNullOrWhiteSpace()
                        )
                    {
                        PlayerModel player = new();
                        player.Source = participation.Source;
                        player.FirstName = participation.PlayerFirstName;
                        player.LastName = participation.PlayerLastName;
                        player.PlayerNumberId = participation.PlayerNumberId;
                        AddOrUpdatePlayerData(connection, new[] { player });
                    }
                    #endregion

                    int sectionNumber = sectionData.sectionId;
                    // A section id of 0 means the letter did not resolve to a section, so the
                    // participation is skipped with a warning.
                    if (sectionNumber == 0)
                    {
                        CompositeErrorLogger.Warn($"Invald section letter '{participation.SectionLetterId}'.");
                        continue;
                    }

                    ParticipationModel adjustedParticipation;
                    if (participation.RoundId > 1)
                    {
                        // IMPORTANT: a round insert comes only with one player number:
                        // we must obtain the second player number from round one.
                        ParticipationModel? firstRoundParticipation = FindParticipationForRoundOne(connection, participation, sectionNumber, sectionData.winnersType);
                        if (firstRoundParticipation is null)
                        {
                            // Without a round-one participation there is no second player number,
                            // so the entry is silently skipped.
                            continue;
                        }
                        adjustedParticipation = firstRoundParticipation;
                    }
                    else
                    {
                        // For rounds up to 1, the participation's own data is used.
                        adjustedParticipation = participation.Clone(null);
                    }

                    // Check if the PlayerNumbers entry already exists.
                    char direction = ConvertToBwsDirection(adjustedParticipation.Position);

                    // A seat counts as existing when any row matches section, table and direction.
                    // The round is not part of this match.
                    bool requiresInsert = allPlayerNumbersInDbase
                        .FirstOrDefault(pn => pn.Section == sectionNumber
                            && pn.Table == adjustedParticipation.TableNumberId
                            && pn.Direction == direction
                            ) is null;

                    // Written rows get Updated and Processed set to false, so these writes are not
                    // reported back by GetUpdatedPlayers.
                    var entity = new PlayerNumbers
                    {
                        Section = sectionNumber,
                        Table = adjustedParticipation.TableNumberId,
                        Direction = direction,
                        Name = adjustedParticipation.CompositeName,
                        Updated = false,
                        Processed = false,
                    };
                    entity.SetNumber(adjustedParticipation.PlayerNumberId);

                    string updateQuery = string.Empty;

                    if (requiresInsert)
                    {
                        allInserts.Add(entity);
                    }
                    else
                    {
                        // Existing seats are updated immediately, one statement per participation,
                        // and the counter adds the affected rows.
                        updateQuery = PlayerNumbers.Ast_UpdateQuery(sectionNumber, adjustedParticipation.TableNumberId, direction);
                        int updatedRows = connection.Execute(updateQuery, entity.Ast_PersistableObject());
                            result.NumberOfUpdatedRecords += updatedRows;
                        NameLogger.Debug($"Player {entity.GetRecordPlayerNumber()}({entity.Name}) updated in {PlayerNumbers.TableName} " +
                            $"for table {participation.SectionLetterId}{entity.Table}{entity.Direction} round: {entity.Round}.");
                    }
                }

                var query = PlayerNumbers.Ast_InsertQuery();
                // Inserts are sent after the loop as one Dapper call. With a sequence of
                // parameters, Dapper runs the command once per element and returns the summed row
                // count. An empty list inserts nothing.
                int insertedRows = connection.Execute(query, allInserts.Select(entity => entity.Ast_PersistableObject()));

                // This mapping is used only to print the section letter in the insert log lines.
                var sectionDic = sectionMapping.GetSectionIdToLetterMappingWithMissingPair();
                foreach (var entity in allInserts)
                {
                    NameLogger.Debug($"Player {entity.GetRecordPlayerNumber()}({entity.Name}) added to {PlayerNumbers.TableName} " +
                        $"for table {sectionDic.SafeGet(entity.Section).Letter}{entity.Table}{entity.Direction} round: {entity.Round}.");
                }

                result.NumberOfInsertedRecords += insertedRows;
                result.Success = true;

                return result;
            }
            catch (Exception ex)
            {
                // Any exception logs and reports failure. Updates already executed earlier in the
                // loop are not undone here, and queued inserts may not have been written.
                CompositeErrorLogger.Error(ex);
                result.Success = false;
                return result;
            }
        }
    }
}
