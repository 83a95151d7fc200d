using System;
using System.Collections.Generic;
using System.Linq;
using BellaLin.Bridge.Net5.Extensions;
using BellaLin.Bridge.Net5.Interfaces;
using BellaLin.Bridge.Net5.ScoreCalculation;
using BellaLin.Bridgemate3.Infrastructure.Models;
using BM3Infrastructure.Enums;

namespace BellaLin.Bridgemate3.Infrastructure.ScoreCalculation;

/// <summary>
/// The score of every pair on every board of a scoring group, compared with the other results of the same board:
/// a matchpoint percentage, butler imps against the datum or cross imps against each other result.
/// </summary>
public static class MatchScoreCalculators
{
    /// <summary>The least point difference for 1 to 24 imps.</summary>
    private static readonly int[] ImpScale =
        { 20, 50, 90, 130, 170, 220, 270, 320, 370, 430, 500, 600, 750, 900, 1100, 1300, 1500, 1750, 2000, 2250, 2500, 3000, 3500, 4000 };

    /// <summary>
    /// One score per side of each calculatable result. Artificial scores give their percentage (or the imps of the settings)
    /// and are not compared. A result without comparable scores gets the average, or no score when
    /// <paramref name="giveAverageIfNoComparableScores"/> is false. Matchpoints are scaled (Neuberg) to
    /// <paramref name="numberOfScores"/>, the number of scores of the group's top.
    /// </summary>
    public static List<DomainCalculatableBoardResult> CalculateMatchpointsForScoringGroup(List<TwinnedBoardResult> results,
        Dictionary<string, WinnersType> winnersPerSection, ScoringTypes scoringType, IIMPScoreCalculationSettings impSettings,
        bool giveAverageIfNoComparableScores, int numberOfScores)
    {
        var scores = new List<DomainCalculatableBoardResult>();
        var method = scoringType is ScoringTypes.Butler or ScoringTypes.CrossImp ? ScoreMethodFlags.IMP : ScoreMethodFlags.Percentage;
        foreach (var board in results.Where(r => r.NorthSouthResult.HasCalculatableResult).GroupBy(r => r.BoardNumber))
        {
            var natural = board.Where(r => !r.HasArtificialResult)
                .Select(r => (Result: r, Score: NorthSouthScore(r.NorthSouthResult)))
                .Where(s => s.Score.HasValue).ToList();
            foreach (var result in board)
            {
                var score = natural.FirstOrDefault(s => s.Result == result).Score;
                var others = natural.Where(s => s.Result != result).Select(s => s.Score.Value).ToList();
                if (!result.HasArtificialResult && (score == null || (others.Count == 0 && !giveAverageIfNoComparableScores)))
                {
                    continue;
                }

                var twoWinners = winnersPerSection.TryGetValue(result.SectionLetters, out var winners) && winners == WinnersType.TwoWinners;
                var northSouth = result.HasArtificialResult
                    ? ArtificialScore(result.NorthSouthResult.Level, scoringType, impSettings, natural.Count)
                    : NaturalScore(score.Value, others, scoringType, impSettings, numberOfScores);
                var eastWest = result.HasArtificialResult
                    ? ArtificialScore(result.EastWestResult.Level, scoringType, impSettings, natural.Count)
                    : method == ScoreMethodFlags.IMP ? -northSouth : 100 - northSouth;
                scores.Add(Score(result.NorthSouthResult, B3I_ScoringSide.NS, twoWinners, northSouth, method));
                scores.Add(Score(result.EastWestResult, B3I_ScoringSide.EW, twoWinners, eastWest, method));
            }
        }

        return scores;
    }

    private static DomainCalculatableBoardResult Score(BoardResultModel model, B3I_ScoringSide side, bool twoWinners, decimal score,
        ScoreMethodFlags method)
        => new(model, new ParticipantModel(model.SectionLetterId, model.PairPlayer, twoWinners ? side : B3I_ScoringSide.Unknown))
        {
            CalculatedMatchScore = score,
            ScoreMethod = method
        };

    private static int? NorthSouthScore(BoardResultModel model)
    {
        var contract = model.ToContract();
        var vulnerability = model.BoardId.Vulnerability();
        contract.IsVulnerable = contract.DeclaringSide == PairDirection.NorthSouth
            ? vulnerability.HasFlag(VulnerabilityFlags.VulnerableNorthSouth)
            : vulnerability.HasFlag(VulnerabilityFlags.VulnerableEastWest);
        return contract.NorthSouthPointScore;
    }

    /// <summary>North-South's score of a point score against the other point scores of the board.</summary>
    private static decimal NaturalScore(int score, List<int> others, ScoringTypes scoringType, IIMPScoreCalculationSettings impSettings,
        int numberOfScores)
    {
        if (others.Count == 0)
        {
            // No comparable score: the average
            return scoringType is ScoringTypes.Butler or ScoringTypes.CrossImp ? 0 : 50;
        }

        if (scoringType == ScoringTypes.Butler)
        {
            // The datum is the average of all scores of the board, rounded to tens
            var datum = (int)Math.Round((score + others.Sum()) / (others.Count + 1m) / 10, MidpointRounding.AwayFromZero) * 10;
            return Imps(score - datum);
        }

        if (scoringType == ScoringTypes.CrossImp)
        {
            var imps = others.Sum(other => Imps(score - other));
            return impSettings.CrossImpUseTotalScore ? imps : (decimal)imps / others.Count;
        }

        // Matchpoints: 2 for each score beaten, 1 for each equal score, scaled from this board's scores to the group's
        var matchpoints = others.Sum(other => score > other ? 2 : score == other ? 1 : 0);
        var scoresOnBoard = others.Count + 1;
        var scoresOnTop = Math.Max(numberOfScores, scoresOnBoard);
        var scaled = (matchpoints + 1m) * scoresOnTop / scoresOnBoard - 1;
        return 100 * scaled / (2 * (scoresOnTop - 1));
    }

    private static decimal ArtificialScore(B3I_ContractLevel level, ScoringTypes scoringType, IIMPScoreCalculationSettings impSettings,
        int comparableScores)
    {
        var (plus, average, minus, factor) = scoringType switch
        {
            ScoringTypes.Butler => (impSettings.ButlerImpAveragePlus, impSettings.ButlerImpAverage, impSettings.ButlerImpAverageMinus, 1),
            ScoringTypes.CrossImp => (impSettings.CrossImpAveragePlus, impSettings.CrossImpAverage, impSettings.CrossImpAverageMinus,
                impSettings.CrossImpUseTotalScore ? comparableScores : 1),
            _ => (60, 50, 40, 1)
        };
        return factor * level switch
        {
            B3I_ContractLevel.Artificial60 => plus,
            B3I_ContractLevel.Artificial40 => minus,
            _ => average
        };
    }

    private static int Imps(int difference) => Math.Sign(difference) * ImpScale.Count(least => Math.Abs(difference) >= least);
}
