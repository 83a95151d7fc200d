namespace BellaLin.BCS.UI.Reporting;

/// <summary>Shared formatting rules for printed, exported and web-served rankings.</summary>
public static class ReportFormat
{
    /// <summary>"(n)" for results sharing a rank, the plain rank otherwise, "" if unranked.</summary>
    public static string Rank(int rank, bool hasSharedRank) =>
        rank > 0 ? (hasSharedRank ? $"({rank})" : rank.ToString()) : string.Empty;

    /// <summary>
    /// Any unlisted delimiter value falls back to a comma.
    /// </summary>
    public static string Delimiter(ReportCsvDelimiter delimiter) => delimiter switch
    {
        ReportCsvDelimiter.Semicolon => ";",
        ReportCsvDelimiter.Tab => "\t",
        _ => ",",
    };
}
