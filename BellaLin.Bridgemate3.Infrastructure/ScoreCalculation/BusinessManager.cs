using System.Collections.Generic;
using BM3Infrastructure.Enums;

namespace BellaLin.Bridgemate3.Infrastructure.ScoreCalculation;

public static class BusinessManager
{
    /// <summary>
    /// Turns calculated matchpoint percentages into the pair's matchpoints on its section's top (highestScore, keyed by section letters);
    /// imp scores are pair scores already.
    /// </summary>
    public static void ConvertToPairScores(IEnumerable<DomainCalculatableBoardResult> boardMatchScores, Dictionary<string, (int, WinnersType)> highestTopAndWinnersPerSection)
    {
        foreach (var score in boardMatchScores)
            if (score.ScoreMethod.HasFlag(ScoreMethodFlags.Percentage) && highestTopAndWinnersPerSection.TryGetValue(score.SectionLetters, out var top))
                score.CalculatedMatchScore = score.CalculatedMatchScore * top.Item1 / 100m;
    }
}
