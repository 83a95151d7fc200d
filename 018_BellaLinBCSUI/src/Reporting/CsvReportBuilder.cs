using System.Collections.Generic;
using System.Linq;
using System.Text;

namespace BellaLin.BCS.UI.Reporting;

/// <summary>Turns the report snapshots into the CSV saved next to a printed report, one row per line.</summary>
public static class CsvReportBuilder
{
    /// <summary>One row per ranked pair: session, group, rank, pair, names, score, boards.</summary>
    public static string BuildRankings(RankingsSnapshot snapshot, string delimiter)
    {
        var csv = new StringBuilder();
        Line(csv, delimiter, "Session", "Group", "Rank", "Pair", "Names", "Score", "Boards");
        foreach (var session in snapshot.Sessions)
            foreach (var group in session.ScoringGroups)
                foreach (var row in group.Rows)
                    Line(csv, delimiter, session.Name, group.Name, ReportFormat.Rank(row.Rank, row.HasSharedRank), row.PairLabel, row.PairNames,
                        row.MatchScore, row.NumberOfBoards.ToString());
        return csv.ToString();
    }

    /// <summary>One row per board a pair played: pair, round, table, board, contract, declarer, lead, score, match score.</summary>
    public static string BuildPairResults(IReadOnlyList<PairResultsSnapshot> pairs, string delimiter)
    {
        var csv = new StringBuilder();
        Line(csv, delimiter, "Pair", "Names", "Rank", "Round", "Table", "Board", "Contract", "Declarer", "Lead", "Score", "Match score");
        foreach (var pair in pairs)
            foreach (var round in pair.Rounds)
                foreach (var board in round.Boards)
                    Line(csv, delimiter, pair.PairLabel, pair.PairNames, ReportFormat.Rank(pair.Rank, pair.HasSharedRank), round.RoundNumber.ToString(),
                        round.TableNumber.ToString(), board.BoardLabel, board.Contract, board.Declarer, board.Lead, board.PointScore, board.MatchScore);
        return csv.ToString();
    }

    private static void Line(StringBuilder csv, string delimiter, params string[] fields) =>
        csv.AppendLine(string.Join(delimiter, fields.Select(field => Quote(field, delimiter))));

    /// <summary>A field holding the delimiter, a quote or a line break is quoted, its quotes doubled.</summary>
    private static string Quote(string field, string delimiter)
    {
        field ??= string.Empty;
        return field.Contains(delimiter) || field.Contains('"') || field.Contains('\n') || field.Contains('\r')
            ? "\"" + field.Replace("\"", "\"\"") + "\""
            : field;
    }
}
