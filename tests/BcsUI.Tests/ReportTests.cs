using BellaLin.BCS.UI;
using BellaLin.BCS.UI.Reporting;
using Xunit;

public class ReportTests
{
    private static RankingsSnapshot Rankings() => new("Club night", DateTime.UtcNow,
        [new RankingsSessionSnapshot("g", "Session 1", "1-1-2026", [new RankingsGroupSnapshot(1, "A", "MP", "Pair",
            [new RankingRow(1, true, "3", "Smith; Jones", "62.5%", 24), new RankingRow(1, true, "5", "Ann \"Jr\" & Bob", "62.5%", 24)])])]);

    [Fact]
    public void PrintedRankingsCarryTheSharedRanksAndTheirCsvQuotesWhatHoldsTheDelimiter()
    {
        var snapshot = Rankings();

        string csv = CsvReportBuilder.BuildRankings(snapshot, ReportFormat.Delimiter(ReportCsvDelimiter.Semicolon));
        string html = HtmlRenderer.RenderRankingsForPrint(snapshot, groupOnNewPage: true);

        var lines = csv.TrimEnd().Split(Environment.NewLine);
        Assert.Equal(3, lines.Length);
        Assert.Equal("Session 1;A;(1);3;\"Smith; Jones\";62.5%;24", lines[1]);
        Assert.Equal("Session 1;A;(1);5;\"Ann \"\"Jr\"\" & Bob\";62.5%;24", lines[2]);
        Assert.Contains("<td>Ann &quot;Jr&quot; &amp; Bob</td>", html);
        Assert.Contains("<td class=\"n\">(1)</td>", html);
    }
}
