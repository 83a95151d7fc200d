/*
 * Recomputes suspicion levels for board results after new results arrive. RecalculateAsync maps
 * each new result's section letters to a scoring group and loads every stored result for the
 * affected boards of those groups. When deviation from double-dummy analysis is enabled, it also
 * loads hand evaluations per group and board. For each accepted new result, the monitor then
 * checks all results of that board in its group, and those whose suspicion level changed are
 * written back. Step timings of 100 ms or more go to the performance logger.
 */
using System.Diagnostics;
using BellaLin.BCS.Net.Application.Common;
using BellaLin.Bridgemate3.Infrastructure.Interfaces;
using BellaLin.Bridgemate3.Infrastructure.Models;
using BellaLin.Framework.Net5.Extensions;
using BellaLin.Framework.Net5.Interfaces;
using BellaLin.Framework.Net5.Logging;

namespace BellaLin.BCS.Net.Application.Net;

public sealed class BoardResultSuspicionRecalculator
{
    private readonly ClientServerMonitor _monitor;
    private readonly Func<IBwsReader> _getReader;
    private readonly ISuspiciousContractSettings _settings;

    private static readonly ILoggingService PerformanceLogger =
        LoggingProvider.GetLogger("PerformanceLogger");

    public BoardResultSuspicionRecalculator(
        ClientServerMonitor monitor,
        Func<IBwsReader> getReader,
        ISuspiciousContractSettings settings)
    {
        _monitor = monitor;
        _getReader = getReader;
        _settings = settings;
    }

    public async Task<List<TwinnedBoardResult>> RecalculateAsync(
        List<TwinnedBoardResult> newBoardResults,
        IDictionary<string, int> scoringGroupMapping,
        bool acceptBackupScores)
    {
        // A null reader ends the call with a NullReferenceException before any work is done.
        var reader = _getReader() ?? throw new NullReferenceException(nameof(IBwsReader));
        // One stopwatch runs across all steps, so each logged time is cumulative since the start,
        // not per step.
        var sw = Stopwatch.StartNew();
        var affectedResults = new List<TwinnedBoardResult>();

        // Identify which scoring groups and boards are involved.
        var groups = newBoardResults
            .GroupBy(br => scoringGroupMapping.SafeGet(br.SectionLetters))
            .Select(g => (g.Key, Boards: g.Select(el => el.BoardNumber).Distinct()));

        // Fetch all existing results for those groups.
        var allBoardsPerScoringGroup = new Dictionary<int, List<TwinnedBoardResult>>();
        // Each distinct group is queried once, on a thread-pool task, and only for its distinct
        // board numbers.
        foreach (var scoringGroup in groups)
        {
            var allBoards =
                await Task.Run(() => reader.GetBoardResults(scoringGroup.Key, true, scoringGroup.Boards));
            allBoardsPerScoringGroup.Add(scoringGroup.Key, allBoards);
        }

        LogPerformance(sw.ElapsedMilliseconds, "Get other boardresults for all new results");

        // Keyed by scoring group and board number so the per-result loop can find the deal for its
        // board; it stays empty when the double-dummy setting is off.
        var allHandEvaluations = new Dictionary<(int scoringGroup, int boardNumber), HandRecordModel>();
        if (_settings.UseDeviationFromDoubleDummyAnalysis)
        {
            // Fetch deal info per scoring group once; reuse across matching boards.
            foreach (var scoringGroup in newBoardResults
                         .GroupBy(br => scoringGroupMapping.SafeGet(br.SectionLetters)))
            {
                // Each board in the group is represented by its result with the smallest section
                // letters.
                var uniqueBoardResults = scoringGroup
                    .GroupBy(br => br.BoardNumber)
                    .Select(g => g.MinBy(br => br.SectionLetters)!);
                // All boards of the group are looked up in its lowest section, so one section's
                // deals serve the whole scoring group.
                var firstSection = uniqueBoardResults.Min(br => br.SectionLetters);

                var handEvaluations =
                    reader.GetHandEvaluations(firstSection, uniqueBoardResults.Select(br => br.BoardNumber).Distinct());
                foreach (var handEval in handEvaluations)
                {
                    // Add throws on a repeated group and board pair, so the reader must return at
                    // most one evaluation per board.
                    allHandEvaluations.Add((scoringGroup.Key, handEval.BoardNumberId), handEval);
                }
            }
        }

        LogPerformance(sw.ElapsedMilliseconds, "Get handevaluations");

        foreach (var boardResult in newBoardResults
                     .Where(br => acceptBackupScores || !br.IsBackupScore))
        {
            // A deleted result is returned itself and still goes on through the recalculation, so
            // the remaining results of its board are rechecked.
            if (boardResult.IsDeleted)
            {
                affectedResults.Add(boardResult);
            }

            var scoringGroup = scoringGroupMapping.SafeGet(boardResult.SectionLetters);
            // A group of 0 is skipped, apart from a deleted result already added above.
            if (scoringGroup != 0)
            {
                // This is null when no results were fetched for the group.
                var allResultsInGroup = allBoardsPerScoringGroup.SafeGet(scoringGroup)?
                    .Where(br => br.BoardNumber == boardResult.BoardNumber)
                    .ToList();
                if (allResultsInGroup != null)
                {
                    var handEval =
                        allHandEvaluations.SafeGet((scoringGroupMapping.SafeGet(boardResult.SectionLetters),
                            boardResult.BoardNumber));
                    // The filter below reads SuspicionLevelHasChanged after this call, so only
                    // results whose level changed are written back.
                    _monitor.GetSuspiciousResults(allResultsInGroup, _settings, handEval);
                    var boardResultsWithSuspicionChanged = allResultsInGroup
                        .Where(br => br.SuspicionLevelHasChanged).ToList();
                    await _monitor.UpdateSuspiciousScoresAsync(boardResultsWithSuspicionChanged);
                    // Every result of the board is returned, changed or not. If two new results
                    // share a board, that board's results are added twice.
                    affectedResults.AddRange(allResultsInGroup);
                }
            }
        }

        PerformanceLogger.Debug($"Suspicious result calculation:{sw.ElapsedMilliseconds}");
        return affectedResults;
    }

    private static void LogPerformance(long elapsedMilliseconds, string extraInfo)
    {
        // Steps under 100 ms are not logged; the closing total is logged regardless.
        if (elapsedMilliseconds < 100) return;
        PerformanceLogger.Debug(
            $"{nameof(BoardResultSuspicionRecalculator)}.{nameof(RecalculateAsync)} " +
            $"completed after {elapsedMilliseconds}ms. {extraInfo}");
    }
}
