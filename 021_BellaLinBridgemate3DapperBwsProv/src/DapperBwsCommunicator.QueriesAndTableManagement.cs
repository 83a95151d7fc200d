/*
 * Reads pairs, players and sections from a Bridgemate scoring database through Dapper and updates
 * table-level flags in it. Player reading joins RoundData with PlayerNumbers, turns each row's
 * direction letter into a scoring side and a top or bottom seat, and nests the players by section
 * letter and pair key before converting them to a participant list. ExecuteScalar and ExecuteQuery
 * wrap Dapper's Execute and Query with retries on failure. A shared failure counter for
 * integrity-check writes decides whether regular and repair checksum writes are still tried.
 * Several table-management interface members only report that they are not implemented.
 */
using System;
using System.Collections.Generic;
using System.Data.Common;
using System.Data.OleDb;
using System.Diagnostics;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using BM3Infrastructure.Enums;
using BellaLin.Bridge.Net5.Interfaces;
using BellaLin.Bridgemate3.Infrastructure.Helpers;
using BellaLin.Bridgemate3.Infrastructure.Interfaces;
using BellaLin.Bridgemate3.Infrastructure.Models;
using BellaLin.Framework.Net5.Extensions;
using Dapper;

namespace BellaLin.Bridgemate3.DapperBwsProvider;

public partial class DapperBwsCommunicator : IBwsReader, IBwsWriter, ITableManagement, IManageLocalEvents, IEventManagement
{
    /// <summary>
    /// Collects the distinct section numbers used by the scoring group and passes them, with the
    /// still-open connection, to CalculateHighestTop, which produces the returned value.
    /// </summary>
    public int GetHightestTop(int scoringGroupId)
    {
        var query = $@"Select Distinct [Section] From [Tables] " +
                    $@"Where [Group] = {scoringGroupId}";

        using var connection = GetConnection();
        var results = connection.Query(query);

        var sections = new List<int>();
        foreach (var data in results)
        {
            // The Section column is read as dynamic, so a null or non-integer value makes this
            // cast throw.
            sections.Add((int)data.Section);
        }

        return CalculateHighestTop(connection, sections);
    }


    /// <summary>
    /// Keeps only the current local hour, minute and second and places them on the first day of
    /// baseYear, so values taken on different days compare by time of day alone; milliseconds are
    /// dropped.
    /// </summary>
    private DateTime GetTime(int baseYear = 2001)
    {
        var now = DateTime.Now;
        return new DateTime(baseYear, 1, 1, now.Hour, now.Minute, now.Second);
    }



    public ParticipantListModel GetPairsWithPlayers()
    {
        var watch = new Stopwatch();
        watch.Start();
        // Nesting is section letter, then (pair number, side), then seat within the pair, then
        // player.
        var pairsDic = new Dictionary<string, Dictionary<(int pairNumber, B3I_ScoringSide direction), Dictionary<PlayerInPairDirection, PlayerModel>>>();

        using (var connection = GetConnection())
        {
            // Used per row to turn the numeric section id into its letter and its winners count.
            var sectionMapping = GetSectionEntityMapping(connection, false);

            // Each RoundData row is paired with every PlayerNumbers row at the same section and
            // table, so one player row comes back once per round played at that table. Rounds
            // where both pair numbers are zero are left out.
            var rawPairsWithPlayerQuery =
@"Select Ro.[Section] As Section_Id, Ro.[Table] As Tablenumber, " +
         @" Ro.NSPair As NSPair, Ro.EWPair As EWPair, " +
         @" PN.[Direction] As PlayerPosition,  PN.[Number] As PlayerNumber, " +
         @" PN.[Name] As PlayerName,  PN.[Round] As PlayerRound, " +
         @" PN.[Updated] As PlayerIsUpdated,  PN.[Processed] As PlayerIsProcessed " +
         @" From RoundData Ro, PlayerNumbers PN " +
         @" Where Ro.[Section] = PN.[Section] " +
         @" And Ro.[Table] = PN.[Table] " +
         @" And (Ro.NSPair <> 0 Or Ro.EWPair <> 0) " +
         @" Order By Ro.[Section], Ro.[Round]," +
         @"Ro.Table, PN.[Direction]";


            var rawPairsWithPlayers = connection.Query(rawPairsWithPlayerQuery);
            foreach (var playerrecord in rawPairsWithPlayers)
            {
                var sectionData = sectionMapping.GetMappingBySectionId((int)playerrecord.Section_Id);
                var sectionLetter = sectionData.Item3;
                var winners = sectionData.Item5;
                // A section's bucket is created the first time one of its rows is seen, which
                // AddToPairsDictionary relies on.
                if (!pairsDic.ContainsKey(sectionLetter))
                {
                    pairsDic.Add(sectionLetter, new Dictionary<(int pairNumber, B3I_ScoringSide direction), Dictionary<PlayerInPairDirection, PlayerModel>>());
                }

                var scoringSideIdentification = (string)playerrecord.PlayerPosition;
                var side = ConvertBwsDirectionToScoringside(scoringSideIdentification);
                // For example "S" gives the NS side and the Bottom seat, while "E" gives the EW
                // side and the Top seat.
                var positionKey = ConvertBwsDirectionToPlayerinPairDirection(scoringSideIdentification);

                // Only the last name is filled, from the PlayerName column; the first name is
                // always empty.
                var playerModel = new PlayerModel((string)playerrecord.PlayerNumber, B3I_Source.Bws)
                {
                    FirstName ="", 
                    LastName = playerrecord.PlayerName
                };

                // Stays 0 when the direction letter is not N, S, E or W, and is also 0 when this
                // side has no pair at the table; AddToPairsDictionary ignores both cases.
                var pairNumber = 0;
                switch (side)
                {
                    case B3I_ScoringSide.NS:
                        pairNumber = (int)playerrecord.NSPair;
                        break;
                    case B3I_ScoringSide.EW:
                        pairNumber = (int)playerrecord.EWPair;
                        break;
                }
                AddToPairsDictionary(pairsDic, sectionLetter, (int)winners, pairNumber, side, positionKey, playerModel);
            }

            ParticipantListModel result = pairsDic.ConvertToParticipants();
            watch.Stop();
            PerformanceLogger.Debug($"Time to execute {nameof(GetPairsWithPlayers)}: {watch.ElapsedMilliseconds}ms.");
            return result;
        }
    }

    /// <summary>
    /// Requires that pairsDic already holds sectionLetter, otherwise the indexer throws. Unless the
    /// section has two winners, the side is replaced by Undertermined, so with winners 1 NS pair 3
    /// and EW pair 3 both land on key (3, Undertermined).
    /// </summary>
    private void AddToPairsDictionary(Dictionary<string, Dictionary<(int pairNumber, B3I_ScoringSide direction), Dictionary<PlayerInPairDirection, PlayerModel>>> pairsDic, string sectionLetter, int winners, int pairNumber, B3I_ScoringSide direction, PlayerInPairDirection positionKey, PlayerModel playerModel)
    {
        if (pairNumber != 0)
        {
            if (winners != 2)
            {
                direction = B3I_ScoringSide.Undertermined;
            }
            var pairKey = (pairNumber, direction);
            if (!pairsDic[sectionLetter].ContainsKey(pairKey))
            {
                pairsDic[sectionLetter].Add(pairKey, new Dictionary<PlayerInPairDirection, PlayerModel>());
            }
            pairsDic[sectionLetter][pairKey].SafeAdd(positionKey, playerModel);
        }
    }



    /// <summary>
    /// Counts consecutive failed integrity-check writes: a success resets the counter to 0 and logs
    /// a recovery if failures came before it, and a failure increments it and warns with the new
    /// count.
    /// </summary>
    private void HandleCheckSumWritingResult(bool success)
    {
        if (success)
        {
            if (_failedChecksumWritings > 0)
            {
                DebugLogger.Info("Integrity check succeeded after previous error.");
            }
            _failedChecksumWritings = 0;
        }
        else
        {
            _failedChecksumWritings++;
            CompositeErrorLogger.Warn($"Integrity check failed {_failedChecksumWritings} times.");
        }
    }

    /// <summary>
    /// Returns false once ten consecutive failures have been counted, and stays false until a
    /// success resets the counter.
    /// </summary>
    private bool TryRegularChecksumWrite()
    {
        return _failedChecksumWritings < 10;
    }

    /// <summary>
    /// True only while the counter is between 1 and 9, that is after at least one failure but
    /// before the regular limit is hit.
    /// </summary>
    private bool TryRepairChecksumWrite()
    {
        return _failedChecksumWritings > 0 && TryRegularChecksumWrite();
    }
    /// <summary>
    /// Matching is exact and case-sensitive, so "n" or an empty string gives Undertermined.
    /// </summary>
    private B3I_ScoringSide ConvertBwsDirectionToScoringside(string bwsDirection)
    {
        return bwsDirection switch
        {
            "N" => B3I_ScoringSide.NS,
            "S" => B3I_ScoringSide.NS,
            "E" => B3I_ScoringSide.EW,
            "W" => B3I_ScoringSide.EW,
            _ => B3I_ScoringSide.Undertermined,
        };
    }
    private PlayerInPairDirection ConvertBwsDirectionToPlayerinPairDirection(string bwsDirection)
    {
        return bwsDirection switch
        {
            "N" => PlayerInPairDirection.Top,
            "E" => PlayerInPairDirection.Top,
            "S" => PlayerInPairDirection.Bottom,
            "W" => PlayerInPairDirection.Bottom,
            _ => PlayerInPairDirection.Undertermined,
        };
    }
    /// <summary>
    /// Maps each letter to its own compass point rather than to a side or seat.
    /// </summary>
    private B3I_Direction ConvertBwsDirectionToDirection(string bwsDirection)
    {

        return bwsDirection switch
        {
            "N" => B3I_Direction.North,
            "S" => B3I_Direction.South,
            "E" => B3I_Direction.East,
            "W" => B3I_Direction.West,
            _ => B3I_Direction.Undertermined,
        };
    }

    /// <summary>
    /// Returns the affected-row count from Execute. After each OleDbException it waits 100 ms,
    /// including after the third attempt, and tries up to three times; any other exception
    /// propagates at once.
    /// </summary>
    internal static int ExecuteScalar(DbConnection connection, string query)
    {
        for (var i = 1; i <= 3; i++)
        {
            try
            {
                return connection.Execute(query);
            }
            catch (OleDbException ex)
            {

                CompositeErrorLogger.Warn($"Caught locked database exception in iteration {i}");
                CompositeErrorLogger.Warn(ex);
                Thread.Sleep(100);
                if (i == 3)
                {
                    CompositeErrorLogger.Error($"Retrieval of data failed after {i} attempts ({i * 100}ms). Giving up. ");
                }
            }
        }

        // Reached only when all three attempts threw OleDbException, so callers see this exception
        // rather than the database error.
        throw new NotSupportedException("The code will never get here.");
    }

    /// <summary>
    /// Materialises the rows inside the try, so errors raised while reading rows are retried too.
    /// Every exception type is caught; the waits grow 100, 200 and 300 ms between the four
    /// attempts, with no wait after the last.
    /// </summary>
    internal static List<TReturnType> ExecuteQuery<TReturnType>(DbConnection connection, string query)
    {
        var maxIterations = 4;
        for (var i = 1; i <= maxIterations; i++)
        {
            try
            {
                return connection.Query<TReturnType>(query).ToList();
            }
            catch (OleDbException ex)
            {

                CompositeErrorLogger.Warn($"Caught locked database exception in iteration {i}");
                CompositeErrorLogger.Warn(ex);
                if (i == maxIterations)
                {
                    CompositeErrorLogger.Error($"Retrieval of data failed after {i} attempts ({i * 100}ms). Giving up. ");
                }
                else
                {
                    Thread.Sleep(i * 100);
                }
            }
            catch (Exception ex)
            {

                CompositeErrorLogger.Warn($"Caught unknown exception ({ex.GetType().Name}) in iteration {i} with message: {ex.Message}");
                CompositeErrorLogger.Warn(ex);
                if (i == maxIterations)
                {
                    CompositeErrorLogger.Error($"Retrieval of data failed after {i} attempts ({i * 100}ms). Giving up. ");
                }
                else
                {
                    Thread.Sleep(i * 100);
                }
            }
        }

        // Reached only after all four attempts failed.
        throw new NotSupportedException("The code will never get here.");
    }



    /// <summary>
    /// Clears the Processed flag on received results for the given tables of one section, then
    /// calls SetCheckSums. A section number below 1 logs a warning and stops. Every exception is
    /// logged and swallowed, and an empty list is returned on every path.
    /// </summary>
    public async Task<List<TwinnedBoardResult>> ResetProcessedBoardsAsync(string sectionLetters, IEnumerable<int> tableNumbers)
    {
        try
        {
            using (var connection = GetConnection())
            {
                var sectionNumber = GetSectionLettersToSectionNumberMapping(connection).SafeGet(sectionLetters);
                if (sectionNumber<1)
                {
                    CompositeErrorLogger.Warn("No section '" + sectionLetters + "' was found in the database.");
                    return new List<TwinnedBoardResult>();
                }

                var query = $@"Update ReceivedData " +
                            $@"Set Processed=False " +
                            $@"Where [Section]={sectionNumber} " +
                            $@"And [Table] In ({string.Join(",", tableNumbers)})";
                var result = ExecuteScalar(connection, query);
                DebugLogger.Debug($"{result} were marked as not having been processed.");

                // Runs only when the update did not throw, since an exception jumps straight to
                // the catch.
                SetCheckSums();

            }
        }
        catch (Exception ex)
        {
            CompositeErrorLogger.Error(ex);
        }
            
        // Nothing is awaited for real, so the whole method runs synchronously on the caller's
        // thread.
        await Task.CompletedTask;
        return new List<TwinnedBoardResult>();
    }

    /// <summary>
    /// A Valid result maps to OperationSuccess and any other result to OperationFailed; the task
    /// completes synchronously.
    /// </summary>
    async Task<ResultCode> ITableManagement.DeleteTablesAsync(string section, IEnumerable<int> tableNumbers)
    {
        var result = DeleteTables(section, tableNumbers);
        await Task.CompletedTask;
        return result == CommunicationResult.Valid ? ResultCode.OperationSuccess : ResultCode.OperationFailed;
    }

    /// <summary>
    /// Same result mapping as DeleteTablesAsync, applied to LogOffTables.
    /// </summary>
    async Task<ResultCode> ITableManagement.LogOffTablesAsync(string section, IEnumerable<int> tableNumbers)
    {
        var result = LogOffTables(section, tableNumbers);
        await Task.CompletedTask;
        return result == CommunicationResult.Valid ? ResultCode.OperationSuccess : ResultCode.OperationFailed;
    }

    /// <summary>
    /// Same result mapping as DeleteTablesAsync, applied to LogOffTables.
    /// </summary>
    async Task<ResultCode> ITableManagement.ResetBridgematesAsync(string section, IEnumerable<int> tableNumbers)
    {
        var result = LogOffTables(section, tableNumbers);
        await Task.CompletedTask;
        return result == CommunicationResult.Valid ? ResultCode.OperationSuccess : ResultCode.OperationFailed;
    }

    /// <summary>
    /// Returns NotImplementedByComponent without opening a connection; the two members below do the
    /// same.
    /// </summary>
    async Task<ResultCode> ITableManagement.ResetSettingsOnBridgematesAsync(string section, IEnumerable<int> tableNumbers)
    {
        await Task.CompletedTask;
        return ResultCode.NotImplementedByComponent;
    }

    async Task<ResultCode> ITableManagement.ResetTDCallAsync(string section, int tableNumber)
    {
        await Task.CompletedTask;
        return ResultCode.NotImplementedByComponent;
    }

    async Task<ResultCode> ITableManagement.InsertOrUpdateTDCallAsync(TDCallModel call)
    {
        await Task.CompletedTask;
        return ResultCode.NotImplementedByComponent;
    }
}
