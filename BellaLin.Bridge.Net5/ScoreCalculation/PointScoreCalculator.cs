using System;
using BellaLin.Bridge.Net5.Domain;
using BellaLin.Bridge.Net5.Interfaces;

namespace BellaLin.Bridge.Net5.ScoreCalculation;

/// <summary>IMP calculation settings a scoring program supplies.</summary>
public partial interface IIMPScoreCalculationSettings
{
}

/// <summary>
/// The duplicate score of a played contract for the declaring side (negative when defeated).
/// </summary>
public class PointScoreCalculator
{
    public int CalculateScore(BridgeContract contract, bool vulnerable = false)
    {
        if (!contract.IsContract || contract.Result is not int result)
        {
            return 0;
        }

        var multiplier = contract.Stake switch { ContractStake.Doubled => 2, ContractStake.Redoubled => 4, _ => 1 };
        if (result < 0)
        {
            return -Undertricks(-result, vulnerable, multiplier);
        }

        var level = (int)contract.Level;
        var trickValue = contract.Denomination is Denomination.Clubs or Denomination.Diamonds ? 20 : 30;
        var contractPoints = (level * trickValue + (contract.Denomination == Denomination.NoTrump ? 10 : 0)) * multiplier;
        var score = contractPoints + (contractPoints >= 100 ? (vulnerable ? 500 : 300) : 50);
        score += level == 6 ? (vulnerable ? 750 : 500) : level == 7 ? (vulnerable ? 1500 : 1000) : 0;
        score += multiplier == 1 ? result * trickValue : result * (vulnerable ? 100 : 50) * multiplier;
        return score + (multiplier == 2 ? 50 : multiplier == 4 ? 100 : 0);
    }

    private static int Undertricks(int down, bool vulnerable, int multiplier)
    {
        if (multiplier == 1)
        {
            return down * (vulnerable ? 100 : 50);
        }

        var doubled = vulnerable
            ? 200 + (down - 1) * 300
            : 100 + Math.Min(down - 1, 2) * 200 + Math.Max(down - 3, 0) * 300;
        return doubled * multiplier / 2;
    }
}
