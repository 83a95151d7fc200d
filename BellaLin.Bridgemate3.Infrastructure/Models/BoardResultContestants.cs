namespace BellaLin.Bridgemate3.Infrastructure.Models;

public partial class BoardResultModel
{
    /// <summary>The pair (or player) of the result and its opponent, as the result's log line shows them.</summary>
    public (int Contestant1, int Contestant2) GetContestants() => (PairPlayer, Opponent);
}
