/*
 * Immutable positional records hold per-round pair scores, printable HTML and CSV output, and hand
 * records grouped by name, each board with four hands and double-dummy rows.
 */
using System.Collections.Generic;
using BellaLin.Bridgemate3.DapperGeneralSupport;

namespace BellaLin.BCS.UI.Reporting;

/// <summary>
/// Scores are kept as strings rather than numbers, so no arithmetic is done on them here.
/// </summary>
public sealed record PairRoundSnapshot(int RoundNumber, int TableNumber, string Header, string TotalMatchScore, IReadOnlyList<PairBoardRow> Boards);
public sealed record PairBoardRow(string BoardLabel, string Contract, string Declarer, string Lead, string PointScore, string MatchScore);
/// <summary>
/// Holds both HTML and CSV text alongside a suggested file name.
/// </summary>
public sealed record PrintPayload(string Html, string Csv, string SuggestedFileName);
public sealed record HandrecordsSnapshot(IReadOnlyList<HandrecordGroupSnapshot> Groups);
public sealed record HandrecordGroupSnapshot(string GroupName, IReadOnlyList<HandrecordBoardSnapshot> Boards);
public sealed record HandrecordBoardSnapshot(string BoardLabel, string DealerText, string VulnerabilityText, HandSnapshot North, HandSnapshot East, HandSnapshot South, HandSnapshot West, IReadOnlyList<DoubleDummyRowSnapshot> DoubleDummyRows);
