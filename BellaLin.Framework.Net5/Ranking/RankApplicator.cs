using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Numerics;

namespace BellaLin.Framework.Ranking
{
    /// <summary>An item that gets a rank, overall and within its sub-group, from its RankableProperty.</summary>
    public interface IRankable<TScore>
    {
        TScore RankableProperty { get; set; }
        int Rank { get; set; }
        bool HasSharedRank { get; set; }
        int SubGroupNumber { get; set; }
        int RankInSubGroup { get; set; }
        bool HasSharedRankInSubGroup { get; set; }
        string CustomSort { get; set; }
        string Identifier { get; }
    }

    public class RankApplicator<TItem, TScore> where TItem : IRankable<TScore> where TScore : INumber<TScore>
    {
        /// <summary>
        /// Orders the items by score (ties by CustomSort) and ranks them from <paramref name="firstRank"/>:
        /// items whose scores differ by at most <paramref name="tolerance"/> share a rank and the next rank
        /// skips the shared places (1, 1, 3). Ranks within each sub-group are set the same way.
        /// </summary>
        public IEnumerable<TItem> ApplyRank(IEnumerable<TItem> items, ListSortDirection direction, int firstRank, TScore tolerance)
        {
            var ordered = (direction == ListSortDirection.Descending
                    ? items.OrderByDescending(i => i.RankableProperty)
                    : items.OrderBy(i => i.RankableProperty))
                .ThenBy(i => i.CustomSort, System.StringComparer.Ordinal)
                .ToList();
            Rank(ordered, firstRank, tolerance, (i, rank, shared) => { i.Rank = rank; i.HasSharedRank = shared; });
            foreach (var group in ordered.GroupBy(i => i.SubGroupNumber))
                Rank(group.ToList(), firstRank, tolerance, (i, rank, shared) => { i.RankInSubGroup = rank; i.HasSharedRankInSubGroup = shared; });
            return ordered;
        }

        private static void Rank(List<TItem> ordered, int firstRank, TScore tolerance, System.Action<TItem, int, bool> set)
        {
            for (int start = 0, end; start < ordered.Count; start = end)
            {
                end = start + 1;
                while (end < ordered.Count && TScore.Abs(ordered[end].RankableProperty - ordered[start].RankableProperty) <= tolerance)
                    end++;
                for (var i = start; i < end; i++)
                    set(ordered[i], firstRank + start, end - start > 1);
            }
        }
    }
}
