/*
 * Immutable records model a rankings report as a tree (event, sessions, scoring groups, ranked
 * rows), plus a per-pair results record that lists its rounds.
 */
using System;
using System.Collections.Generic;

namespace BellaLin.BCS.UI.Reporting;

public sealed record RankingsSnapshot(
    string EventName,
    DateTime GeneratedAtUtc,
    IReadOnlyList<RankingsSessionSnapshot> Sessions)
{
    /// <summary>
    /// One shared instance whose timestamp is read once at initialization, not on each access.
    /// </summary>
    public static RankingsSnapshot Empty { get; } = new(string.Empty, DateTime.UtcNow, Array.Empty<RankingsSessionSnapshot>());
}

public sealed record RankingsSessionSnapshot(string Guid, string Name, string FormattedDate, IReadOnlyList<RankingsGroupSnapshot> ScoringGroups);

public sealed record RankingsGroupSnapshot(int Id, string Name, string ScoringTypeText, string ContestantLabel, IReadOnlyList<RankingRow> Rows);

/// <summary>
/// MatchScore is a preformatted string, while Rank and NumberOfBoards stay numeric.
/// </summary>
public sealed record RankingRow(int Rank, bool HasSharedRank, string PairLabel, string PairNames, string MatchScore, int NumberOfBoards);

public sealed record PairResultsSnapshot(string PairLabel, string PairNames, int Rank, bool HasSharedRank, string MatchScore, string MatchScoreHeader, string SessionName, string GroupName, IReadOnlyList<PairRoundSnapshot> Rounds);
