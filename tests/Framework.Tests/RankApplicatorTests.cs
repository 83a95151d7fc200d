using System.Linq;
using Xunit;

public class RankApplicatorTests
{
    private class Pair : BellaLin.Framework.Ranking.IRankable<decimal>
    {
        public decimal RankableProperty { get; set; }
        public int Rank { get; set; }
        public bool HasSharedRank { get; set; }
        public int SubGroupNumber { get; set; }
        public int RankInSubGroup { get; set; }
        public bool HasSharedRankInSubGroup { get; set; }
        public string CustomSort { get; set; } = "";
        public string Identifier => "";
    }

    [Fact]
    public void EqualScoresShareARank_AndTheNextRankSkips()
    {
        var pairs = new[] { 40m, 60m, 55m, 60m }.Select((s, i) => new Pair { RankableProperty = s, SubGroupNumber = i % 2 }).ToList();
        var ranked = new BellaLin.Framework.Ranking.RankApplicator<Pair, decimal>()
            .ApplyRank(pairs, System.ComponentModel.ListSortDirection.Descending, 1, 0m).ToList();
        Assert.Equal(new[] { 1, 1, 3, 4 }, ranked.Select(p => p.Rank));
        Assert.Equal(new[] { true, true, false, false }, ranked.Select(p => p.HasSharedRank));
        Assert.Equal(new[] { 2, 1, 1, 1 }, pairs.Select(p => p.RankInSubGroup));
    }
}
