using System.Collections.Generic;
using System.Linq;
using BM3Infrastructure.Enums;

namespace BellaLin.BCS.UI.Viewmodels;

/// <summary>
/// The suspicion level of the board results under investigation, per section, table, round and board; kept between
/// refreshes of the table monitor.
/// </summary>
public sealed class SuspiciousResultCache : Dictionary<(string SectionLetters, int TableNumber, int RoundNumber, int BoardNumber), SuspicionLevel>
{
    /// <summary>Drops the entries of the boards that the last refresh brought no results for.</summary>
    public void ClearNonRefreshedBoards(ISet<int> refreshedBoardNumbers)
    {
        foreach (var key in Keys.Where(key => !refreshedBoardNumbers.Contains(key.BoardNumber)).ToList())
        {
            Remove(key);
        }
    }
}
