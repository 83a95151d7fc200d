/*
 * Reads and writes a bridge scoring database through Dapper, in three areas: mapping a seat back
 * to round one, saving player names, and loading hand records with their evaluations. Each public
 * method opens its own connection with GetConnection, disposes it when it returns, and passes it
 * to protected helpers that run the SQL. Player data is written in two passes: first the
 * PlayerNames table, then any PlayerNumbers rows already present for each player. Hand records and
 * evaluations are stored in the instance fields _objectHandrecords and _objectHandEvaluations, so
 * these results are shared between calls and a call with useCache set reuses whatever list is
 * already there.
 */
#nullable disable
using System.Diagnostics;
using BM3Infrastructure.Enums;
using BellaLin.Bridge.Net5;
using BellaLin.Bridge.Net5.Domain;
using BellaLin.Bridge.Net5.Extensions;
using BellaLin.Bridge.Net5.Interfaces;
using BellaLin.Bridgemate3.DapperBwsProvider.Entities;
using BellaLin.Bridgemate3.DapperGeneralSupport;
using BellaLin.Bridgemate3.Infrastructure.Interfaces;
using BellaLin.Bridgemate3.Infrastructure.Models;
using BellaLin.Framework.Net5;
using BellaLin.Framework.Net5.Extensions;
using Dapper;

namespace BellaLin.Bridgemate3.DapperBwsProvider;

public partial class DapperBwsCommunicator
{
    /// <summary>
    /// Finds where the pair in this participation sat in round one, in two lookups: first the
    /// seating at the participation's table and round, to get the pair number for its side, then
    /// that pair's seating in round 1. Returns a copy with the round-one table, round and seat, or
    /// null after a warning when either lookup fails or no pair number is found.
    /// </summary>
    private ParticipationModel FindParticipationForRoundOne(
        System.Data.Common.DbConnection connection, ParticipationModel participation, int sectionId, WinnersType winners)
    {
        var seating = GetSeatingForTableInRound(connection, sectionId, participation.TableNumberId, participation.RoundId);
        if (seating == null)
        {
            CompositeErrorLogger.Warn($"No movement data found for table {participation.SectionLetterId}{participation.TableNumberId} in round {participation.RoundId}.");
            return null;
        }
        (int pairNumber, B3I_ScoringSide side) pairNumberTuple = participation.ScoringSide == B3I_ScoringSide.NorthSouth
            ? (seating.NSPair, B3I_ScoringSide.NorthSouth)
            : participation.ScoringSide == B3I_ScoringSide.EastWest
                ? (seating.EWPair, B3I_ScoringSide.EastWest)
                : (0, B3I_ScoringSide.NoSide);
        // Zero means the scoring side was neither NorthSouth nor EastWest, or the seating row
        // holds 0 for that side.
        if (pairNumberTuple.pairNumber == 0)
        {
            CompositeErrorLogger.Warn($"Invalid position ({participation.Position} for participation {participation}).");
            return null;
        }
        // For Overall winners, NoSide is passed in place of the current side, so the round-one
        // lookup is not tied to a side; the side the pair actually held in round one comes back as
        // sideInRoundOne.
        if (winners == WinnersType.Overall)
        {
            pairNumberTuple = (pairNumberTuple.pairNumber, B3I_ScoringSide.NoSide);
        }
        var (round1Seating, sideInRoundOne) = GetSeatingForPairInRound(connection, sectionId, 1, pairNumberTuple.pairNumber, pairNumberTuple.side);
        if (round1Seating == null)
        {
            CompositeErrorLogger.Warn($"No first round participation could be found for {participation}");
            return null;
        }
        // Works on a copy, so the caller's participation keeps its current table, round and
        // position.
        var roundOneParticipation = participation.Clone(null);
        roundOneParticipation.TableNumberId = round1Seating.Table;
        roundOneParticipation.RoundId = round1Seating.Round;
        // The seat follows the round-one side and whether the player sits in a switched pair. For
        // example, a North-South pair in round one gives NorthPlayer normally and EastPlayer when
        // switched; an East-West pair gives WestPlayer normally and SouthPlayer when switched.
        roundOneParticipation.Position = sideInRoundOne == B3I_ScoringSide.NorthSouth
            ? participation.PlayerInPairDirection == PlayerInPairDirection.InSwitchedPair
                ? B3I_Direction.EastPlayer
                : B3I_Direction.NorthPlayer
            : participation.PlayerInPairDirection == PlayerInPairDirection.InSwitchedPair
                ? B3I_Direction.SouthPlayer
                : B3I_Direction.WestPlayer;
        return roundOneParticipation;
    }

    #region add or update player data

    /// <summary>
    /// Opens a connection, which is disposed when this method returns, and hands the work to the
    /// protected overload below.
    /// </summary>
    public SaveRecordsResult AddOrUpdatePlayerData(IEnumerable<PlayerModel> playerData, B3I_Source source)
    {
        using var connection = this.GetConnection();
        return AddOrUpdatePlayerData(connection, playerData);
    }

    /// <summary>
    /// Filters the input, writes the numeric player numbers to PlayerNames (updating the ones that
    /// exist and inserting the rest in one batch), then refreshes the names in any PlayerNumbers
    /// rows matching each player number.
    /// </summary>
    protected SaveRecordsResult AddOrUpdatePlayerData(System.Data.Common.DbConnection connection, IEnumerable<PlayerModel> playerData)
    {
        const string logCaller = nameof(AddOrUpdatePlayerData);
        DebugLogger.Debug($"{logCaller}: {playerData.Count()} items.");
        var eventId = 0;
        // Entries with a generated key or a blank player number are dropped before any database
        // work.
        var playerDataList = playerData.Where(data => !data.HasGeneratedKey && !data.PlayerNumberId.IsNullOrWhiteSpace())
            .ToList();
        // Changing a player number should be handled by removing the current player number, and then adding a new one (with generated key)
        SaveRecordsResult result = new();
        // An empty filtered list returns success with zero counts before the null-connection
        // check, so it succeeds even without a connection.
        if (!playerDataList.Any())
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
                result.Success = false;
                return result;
            }
            var stopwatch = new Stopwatch();
            var strQuery = "";
            stopwatch.Start();
            strQuery = "Select ID from PlayerNames";
            // Loads every existing ID once, so the loop below can decide between update and insert
            // in memory rather than with one query per player.
            var existingNameRowsTable = ExecuteQuery<int>(connection, strQuery);
            var existingNumbers = existingNameRowsTable
                .ToList();
            var stopTime = stopwatch.ElapsedMilliseconds;
            List<PlayerNames> insertedPlayerNames = new();
            foreach (var player in playerDataList)
            {

                PlayerNames bm2NameRecord = new()
                {
                    strID = player.PlayerNumberId,
                    Name = new[] { player.FirstName, player.LastName }.Concatenate(" "),
                };
                // Only player numbers that parse as integers reach PlayerNames; others skip this
                // pass but are still handled in the PlayerNumbers loop. Lowercasing leaves digits
                // unchanged.
                if (int.TryParse(player.PlayerNumberId.ToLower(), out int numericalId))
                {
                    bm2NameRecord.ID = numericalId;
                    if (existingNumbers.Contains(numericalId))
                    {
                        // record already exists, can only be updated
                        var updateQuery = PlayerNames.Ast_UpdateQuery(player.PlayerNumberId);
                        // The update statement is built for this player number and filled from the
                        // record's persistable object.
                        var updatedPlayerNameRecords = connection.Execute(updateQuery, bm2NameRecord.Ast_PersistableObject());
                        if (updatedPlayerNameRecords > 0)
                        {
                            NameLogger.Debug($"player {bm2NameRecord.ID} ({bm2NameRecord.Name}) updated in {nameof(PlayerNames)}.");
                        }
                        result.NumberOfInsertedRecords += updatedPlayerNameRecords;
                    }
                    else
                    {
                        insertedPlayerNames.Add(bm2NameRecord);
                    }
                }
            }
            //Record does not exist, must be inserted
            var insertQuery = PlayerNames.Ast_InsertQuery();
            // Dapper runs the insert once for each element of the sequence and returns the total
            // of affected rows, so an empty list runs nothing and gives 0.
            var insertedPlayerNameRecords = connection
                .Execute(insertQuery, insertedPlayerNames.Select(e => e.Ast_PersistableObject()));
            foreach (var playerName in insertedPlayerNames)
            {
                NameLogger.Debug($"player {playerName.ID} ({playerName.Name}) inserted in {nameof(PlayerNames)}.");
            }
            result.NumberOfInsertedRecords = insertedPlayerNameRecords;

            stopwatch.Stop();
            stopTime = stopwatch.ElapsedMilliseconds;

            //************************************************************//
            //                     playerNumbers                          //
            //************************************************************//
            foreach (var player in playerDataList)
            {
                // Looks up the PlayerNumbers row for this player number; only the first match is
                // updated, and a player with no row is left alone.
                strQuery = PlayerNumbers.SelectPlayerNumberQuery(player.PlayerNumberId);
                PlayerNumbers playerNumbersRecord = ExecuteQuery<PlayerNumbers>(connection, strQuery).FirstOrDefault();
                if (playerNumbersRecord != null)
                {
                    var newName = player.CompositeName();
                    playerNumbersRecord.Name = player.CompositeName();
                    playerNumbersRecord.Updated = true;
                    // The update is keyed by the section, table and direction of the row found, so
                    // it rewrites that seat's name and sets the Updated flag.
                    strQuery = PlayerNumbers.Ast_UpdateQuery(
                        playerNumbersRecord.Section, playerNumbersRecord.Table, playerNumbersRecord.Direction);
                    var updatedRecords = connection.Execute(strQuery, playerNumbersRecord.Ast_PersistableObject());
                    result.NumberOfUpdatedRecords += updatedRecords;
                    NameLogger.Debug($"Player {(playerNumbersRecord.GetRecordPlayerNumber())}" +
                                           $"({(newName)}) updated to {(playerNumbersRecord.Name)} in table {nameof(PlayerNumbers)} " +
                                           $"for player with number: {player.PlayerNumberId}");
                }
            }
            result.Success = true;
            return result;
        }
        catch (Exception e)
        {
            CompositeErrorLogger.Error(e);
            ErrorLogger.Error($"Error in insert/update handrecord etId = {eventId} ");
            result.Success = false;
            return result;
        }
    }

    #endregion


    #region Handrecords and evaluations

    /// <summary>
    /// Resolves the section letters to a section id and scoring group id and returns an empty list
    /// if either is below 1. An empty boardNumbers returns every board in the section.
    /// </summary>
    public List<HandRecordModel> GetHandrecords(string sectionLetters, IEnumerable<int> boardNumbers, bool includeHandEvaluations)
    {
        using var connection = this.GetConnection();

        var (sectionId, scoringGroupId) = GetSectionAndScoringGroupId(connection, sectionLetters);

        if (sectionId < 1 || scoringGroupId < 1)
        {
            return new List<HandRecordModel>();
        }

        var handrecordsForSection = GetHandrecordsForSection(connection, sectionId, boardNumbers);
        var handEvaluations = new List<HandEvaluation>();
        if (includeHandEvaluations)
        {
            handEvaluations = GetHandEvaluationsForSection(connection, sectionId, boardNumbers);
        }
        return Bm2ToBm3Converter.ConvertHandrecords(scoringGroupId, handrecordsForSection, handEvaluations).ToList();
    }

    /// <summary>
    /// Uses placeholder hand records that carry only section and board, so no deals are read from
    /// the database; only the evaluations for the requested boards are loaded and passed to the
    /// converter.
    /// </summary>
    public List<HandRecordModel> GetHandEvaluations(string sectionLetters, IEnumerable<int> boardNumbers)
    {
        using var connection = this.GetConnection();

        var (sectionNumber, scoringGroupId) = GetSectionAndScoringGroupId(connection, sectionLetters);

        if (sectionNumber < 1 || scoringGroupId < 1)
        {
            return new List<HandRecordModel>();
        }

        var handrecordsForSection = boardNumbers
            .Select(bn => new Handrecord() { Section = sectionNumber, Board = bn }).ToList();
        var handEvaluations = GetHandEvaluationsForSection(connection, sectionNumber, boardNumbers);
        return Bm2ToBm3Converter.ConvertHandrecords(scoringGroupId, handrecordsForSection, handEvaluations).ToList();
    }

    /// <summary>
    /// Loads all boards of the section and pairs each hand record with its evaluation by (Section,
    /// Board). ToDictionary cannot meet a duplicate key here, because the evaluation helper returns
    /// one row per key.
    /// </summary>
    public List<HandRecordModel> GetHandrecordsForSection(string sectionLetters, bool includeHandEvaluations, bool updatedOnly = false)
    {
        using var connection = this.GetConnection();

        var (sectionId, scoringGroupId) = GetSectionAndScoringGroupId(connection, sectionLetters);

        if (sectionId < 1 || scoringGroupId < 1)
        {
            return new List<HandRecordModel>();
        }

        var handrecordsForSection = GetHandrecordsForSection(connection, sectionId);
        Dictionary<(int Section, int Board), HandEvaluation> evaluations = new();
        if (includeHandEvaluations)
        {
            evaluations = GetHandEvaluationsForSection(connection, sectionId).ToDictionary(ev => (ev.Section, ev.Board));
        }
        return handrecordsForSection.Select(handrecord => Bm2ToBm3Converter
            .ConvertToHandrecord(scoringGroupId, handrecord, evaluations.SafeGet((handrecord.Section, handrecord.Board)))).ToList();
    }

    /// <summary>
    /// Without the cache, a query is built for one section, optionally limited to a board list, for
    /// example "Where [Section]=2 And Board In(1,2,3)". The result replaces _objectHandrecords.
    /// With useCache, the field is loaded with every row only when it is still null. The last Where
    /// keeps only this section's rows either way, which matters when the cached list holds several
    /// sections.
    /// </summary>
    protected List<Handrecord> GetHandrecordsForSection(System.Data.Common.DbConnection connection, int sectionId, IEnumerable<int> boardNumbers = null, bool useCache = false)
    {
        {
            boardNumbers ??= new List<int>();
            var keyValues = new[] { nameof(Handrecord.Section), nameof(Handrecord.Board) };

            if (useCache)
            {
                if (_objectHandrecords == null)
                {
                    var handrecordsQuery = $"Select * From {nameof(Handrecord)}";
                    _objectHandrecords = ExecuteQuery<Handrecord>(connection, handrecordsQuery).ToList();
                }
            }
            else
            {
                // sectionId and the board numbers are ints, so the interpolated SQL contains only
                // numbers and commas.
                var handrecordsQuery = $"Select * From {nameof(Handrecord)} Where [{nameof(Handrecord.Section)}]={sectionId} ";
                if (boardNumbers.Any())
                {
                    handrecordsQuery += $"And {nameof(Handrecord.Board)} In({string.Join(",", boardNumbers)}) ";
                }
                _objectHandrecords = ExecuteQuery<Handrecord>(connection, handrecordsQuery).ToList();
            }
            var objectList = new List<Handrecord>();
            return _objectHandrecords.Where(hr => hr.Section == sectionId).ToList();
        }
    }

    /// <summary>
    /// Same query and caching scheme as the hand record helper, with the Section column prefixed by
    /// the table name. The stored list replaces _objectHandEvaluations.
    /// </summary>
    protected List<HandEvaluation> GetHandEvaluationsForSection(System.Data.Common.DbConnection connection, int sectionId, IEnumerable<int> boardNumbers = null, bool useCache = false)
    {
        var keyValues = new[] { nameof(Handrecord.Section), nameof(Handrecord.Board) };
        var tableName = $"{nameof(HandEvaluation)}";
        {
            boardNumbers ??= new List<int>();

            if (useCache)
            {
                if (_objectHandEvaluations == null)
                {
                    var handEvaluationsQuery = $"Select * From {tableName} ";
                    _objectHandEvaluations = ExecuteQuery<HandEvaluation>(connection, handEvaluationsQuery).ToList();
                }
            }
            else
            {
                var handEvaluationsQuery = $"Select * From {tableName} Where [{tableName}].[{nameof(Handrecord.Section)}]={sectionId} ";
                if (boardNumbers.Any())
                {
                    handEvaluationsQuery += $"And {nameof(Handrecord.Board)} In({string.Join(",", boardNumbers)}) ";
                }
                _objectHandEvaluations = ExecuteQuery<HandEvaluation>(connection, handEvaluationsQuery).ToList();
            }
            var objectList = new List<HandEvaluation>();
            // The result is not filtered by section again here. Rows that share a (Section, Board)
            // pair are reduced to the first one found.
            return _objectHandEvaluations.DistinctBy(he => new { he.Section, he.Board }).ToList();
        }
    }

    /// <summary>
    /// Copies all sixteen suit holdings (four hands by four suits) from the domain hand record into
    /// the entity as text written with the BWS card symbols. It changes the passed instance and
    /// returns that same instance.
    /// </summary>
    protected Handrecord FillHandrecordValues(Handrecord newHandRecord, BridgeHandrecord currentHandrecord)
    {
        newHandRecord.NorthSpades = currentHandrecord.NorthSpades.ToSuitString(CardSymbols.BwsSymbols());
        newHandRecord.NorthHearts = currentHandrecord.NorthHearts.ToSuitString(CardSymbols.BwsSymbols());
        newHandRecord.NorthDiamonds = currentHandrecord.NorthDiamonds.ToSuitString(CardSymbols.BwsSymbols());
        newHandRecord.NorthClubs = currentHandrecord.NorthClubs.ToSuitString(CardSymbols.BwsSymbols());
        newHandRecord.SouthSpades = currentHandrecord.SouthSpades.ToSuitString(CardSymbols.BwsSymbols());
        newHandRecord.SouthHearts = currentHandrecord.SouthHearts.ToSuitString(CardSymbols.BwsSymbols());
        newHandRecord.SouthDiamonds = currentHandrecord.SouthDiamonds.ToSuitString(CardSymbols.BwsSymbols());
        newHandRecord.SouthClubs = currentHandrecord.SouthClubs.ToSuitString(CardSymbols.BwsSymbols());
        newHandRecord.EastSpades = currentHandrecord.EastSpades.ToSuitString(CardSymbols.BwsSymbols());
        newHandRecord.EastHearts = currentHandrecord.EastHearts.ToSuitString(CardSymbols.BwsSymbols());
        newHandRecord.EastDiamonds = currentHandrecord.EastDiamonds.ToSuitString(CardSymbols.BwsSymbols());
        newHandRecord.EastClubs = currentHandrecord.EastClubs.ToSuitString(CardSymbols.BwsSymbols());
        newHandRecord.WestSpades = currentHandrecord.WestSpades.ToSuitString(CardSymbols.BwsSymbols());
        newHandRecord.WestHearts = currentHandrecord.WestHearts.ToSuitString(CardSymbols.BwsSymbols());
        newHandRecord.WestDiamonds = currentHandrecord.WestDiamonds.ToSuitString(CardSymbols.BwsSymbols());
        newHandRecord.WestClubs = currentHandrecord.WestClubs.ToSuitString(CardSymbols.BwsSymbols());
        return newHandRecord;
    }

    #endregion Handrecords and evaluations
}
