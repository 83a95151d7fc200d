using BellaLin.Bridge.Net5.Domain;
using BellaLin.Bridge.Net5.Interfaces;
using BellaLin.Bridge.Net5.ScoreCalculation;
using BellaLin.Bridgemate3.Infrastructure.Models;
using BellaLin.Bridgemate3.Infrastructure.ScoreCalculation;
using BellaLin.Framework.Net5.Extensions;
using BM3Infrastructure.Enums;
using Xunit;

namespace ScoreCalc.Tests;

/// <summary>The calculators called the way 005 BoardResultCalculator calls them, on section A of one scoring group.</summary>
public class ScoreCalculatorTests
{
    private sealed class ImpSettings : IIMPScoreCalculationSettings
    {
        public int ButlerImpAveragePlus => 2;
        public int ButlerImpAverage => 0;
        public int ButlerImpAverageMinus => -2;
        public int CrossImpAveragePlus => 2;
        public int CrossImpAverage => 0;
        public int CrossImpAverageMinus => -2;
        public bool CrossImpUseTotalScore => false;
    }

    private static readonly Dictionary<string, WinnersType> TwoWinners = new() { ["A"] = WinnersType.TwoWinners };

    /// <summary>A result at table = NS pair = EW pair - 10, declared by North in spades (none vulnerable on board 1).</summary>
    private static TwinnedBoardResult Result(int board, int table, B3I_ContractLevel level, int tricks,
        B3I_ContractLevel? opponentArtificial = null) =>
        TwinnedBoardResult.Create(new BoardResultModel(1, table, "A", table, 1, board, B3I_ScoringSide.NS, B3I_Source.Bws, false)
        {
            Level = level, Tricks = tricks, Denomination = B3I_Denomination.Spades, DeclarerDirection = B3I_Direction.North,
            PairPlayer = table, Opponent = table + 10, OpponentArtificialResult = opponentArtificial
        });

    // Board 1: 420, 420, 450, 170 (NS 1-4)
    private static IEnumerable<TwinnedBoardResult> Board1() => new[]
    {
        Result(1, 1, B3I_ContractLevel.Level4, 10), Result(1, 2, B3I_ContractLevel.Level4, 10),
        Result(1, 3, B3I_ContractLevel.Level4, 11), Result(1, 4, B3I_ContractLevel.Level3, 10)
    };

    private static List<DomainCalculatableBoardResult> Calculate(List<TwinnedBoardResult> results, ScoringTypes scoringType,
        int top, bool giveAverage = true) =>
        MatchScoreCalculators.CalculateMatchpointsForScoringGroup(results, TwoWinners, scoringType.ToSupportedScoringType(),
            new ImpSettings(), giveAverage, top.ToNumberOfScores());

    private static decimal Score(List<DomainCalculatableBoardResult> scores, int board, int pair, B3I_ScoringSide side) =>
        Math.Round(scores.Single(s => s.BoardResultModel.BoardId == board && s.Participant.ParticipantNumber == pair
                                      && s.Participant.ScoringSide == side).CalculatedMatchScore, 2);

    [Fact]
    public void MatchpointsArePercentagesOverComparableScoresWithAverageArtificialAndScaling()
    {
        var results = Board1().Concat(new[]
        {
            Result(2, 1, B3I_ContractLevel.Level3, 9),  // alone on board 2
            Result(3, 1, B3I_ContractLevel.Artificial60, 0, B3I_ContractLevel.Artificial40), Result(3, 2, B3I_ContractLevel.Level2, 8),
            Result(4, 1, B3I_ContractLevel.Level4, 10), Result(4, 2, B3I_ContractLevel.Level4, 11), Result(4, 3, B3I_ContractLevel.Level3, 10)
        }).ToList();
        var scores = Calculate(results, ScoringTypes.Matchpoints, 6);

        Assert.Equal(new[] { 50m, 50m, 100m, 0m }, new[] { 1, 2, 3, 4 }.Select(p => Score(scores, 1, p, B3I_ScoringSide.NS)));
        Assert.Equal(new[] { 50m, 50m, 0m, 100m }, new[] { 11, 12, 13, 14 }.Select(p => Score(scores, 1, p, B3I_ScoringSide.EW)));
        Assert.Equal(50m, Score(scores, 2, 1, B3I_ScoringSide.NS));
        Assert.Equal((60m, 40m, 50m), (Score(scores, 3, 1, B3I_ScoringSide.NS), Score(scores, 3, 11, B3I_ScoringSide.EW),
            Score(scores, 3, 2, B3I_ScoringSide.NS)));
        // Three scores on a top of four scores: (matchpoints + 1) * 4 / 3 - 1 on a top of 6
        Assert.Equal(new[] { 50m, 94.44m, 5.56m }, new[] { 1, 2, 3 }.Select(p => Score(scores, 4, p, B3I_ScoringSide.NS)));
        Assert.All(scores, s => Assert.Equal(ScoreMethodFlags.Percentage, s.ScoreMethod));

        var withoutAverage = Calculate(results, ScoringTypes.Matchpoints, 6, giveAverage: false);
        // Board 2 and the natural score of board 3 have nothing to compare with; the artificial score stays
        Assert.DoesNotContain(withoutAverage, s => s.BoardResultModel.BoardId == 2 || s.BoardResultModel.TableNumberId == 2 && s.BoardResultModel.BoardId == 3);
        Assert.Equal(scores.Count - 4, withoutAverage.Count);
    }

    [Fact]
    public void ButlerScoresImpsAgainstTheRoundedDatumAndCrossImpsAverageOverTheOtherScores()
    {
        // 420, 450, 170: datum 346.67 -> 350; and an artificial 60/40 that is not compared
        var results = Board1().Where(r => r.TableNumber != 2)
            .Append(Result(1, 5, B3I_ContractLevel.Artificial60, 0, B3I_ContractLevel.Artificial40)).ToList();

        var butler = Calculate(results, ScoringTypes.Butler, 4);
        Assert.Equal(new[] { 2m, 3m, -5m, 2m }, new[] { 1, 3, 4, 5 }.Select(p => Score(butler, 1, p, B3I_ScoringSide.NS)));
        Assert.Equal(new[] { -2m, -3m, 5m, -2m }, new[] { 11, 13, 14, 15 }.Select(p => Score(butler, 1, p, B3I_ScoringSide.EW)));
        Assert.All(butler, s => Assert.Equal(ScoreMethodFlags.IMP, s.ScoreMethod));

        // 420: -1 (vs 450) +6 (vs 170); 450: +1 +7; 170: -6 -7
        var cross = Calculate(results, ScoringTypes.CrossImp, 4);
        Assert.Equal(new[] { 2.5m, 4m, -6.5m }, new[] { 1, 3, 4 }.Select(p => Score(cross, 1, p, B3I_ScoringSide.NS)));
    }

    [Fact]
    public void RankingAveragesThePercentagesPerPairAndSharesTheRankOfEqualScores()
    {
        var results = Board1().Append(Result(2, 1, B3I_ContractLevel.Level3, 9)).Append(Result(2, 2, B3I_ContractLevel.Level3, 9)).ToList();
        var calculatable = Calculate(results, ScoringTypes.Matchpoints, 6).Where(ms => ms.HasCalculatableResult);
        var participants = new ParticipantListModel(results.SelectMany(br => br.GetParticipants(WinnersType.TwoWinners)));

        var rankings = RankingCalculators.CalculateRankings(ScoringTypes.MP,
            participants.Where(p => p.ScoringSide == B3I_ScoringSide.NorthSouth), calculatable, 6);

        Assert.Equal(new[] { (3, 1, false), (1, 2, true), (2, 2, true), (4, 4, false) },
            rankings.Select(p => (p.ParticipantNumber, p.Rank, p.HasSharedRank)).OrderBy(r => r.Rank).ThenBy(r => r.ParticipantNumber));
        var pair1 = rankings.Single(p => p.ParticipantNumber == 1);
        Assert.Equal((50m, 2, ScoringTypes.MP), (pair1.MatchScore, pair1.CalculatedResults.Count, pair1.ScoringType));
    }

    [Theory]
    [InlineData(ContractLevel.Four, Denomination.Spades, ContractStake.Undoubled, 10, false, 420)]
    [InlineData(ContractLevel.Three, Denomination.NoTrump, ContractStake.Undoubled, 7, false, -100)]
    [InlineData(ContractLevel.Three, Denomination.NoTrump, ContractStake.Undoubled, 7, true, -200)]
    [InlineData(ContractLevel.Four, Denomination.Hearts, ContractStake.Doubled, 7, false, -500)]
    [InlineData(ContractLevel.Two, Denomination.Clubs, ContractStake.Redoubled, 9, true, 1160)]
    [InlineData(ContractLevel.Six, Denomination.NoTrump, ContractStake.Undoubled, 13, true, 1470)]
    public void PointScoreFollowsTheDuplicateScoringTable(ContractLevel level, Denomination strain, ContractStake stake,
        int tricks, bool vulnerable, int expected) =>
        Assert.Equal(expected, new PointScoreCalculator().CalculateScore(
            new BridgeContract { Level = level, Denomination = strain, Stake = stake, TricksMade = (ContractTricksMade)tricks }, vulnerable));
}
