using BellaLin.Bridge.Net5.Domain;
using BellaLin.Bridgemate3.Infrastructure.Models.EventQueue;

namespace BellaLin.Bridgemate3.DapperBwsProvider;

/// <summary>Log lines for the changes written to the .bws.</summary>
internal static class Bridgemate3Support
{
    public static string BoardResultLogFileText(string sectionLetters, BridgeContract contract, int table, int round, int board, object declarer,
        object leadRank, object leadSuit, bool erased, int pairNS, int pairEW, object declaringPair) =>
        $"Section {sectionLetters} table {table} round {round} board {board} NS {pairNS} EW {pairEW}: " +
        (erased ? "result erased" : $"{contract} by {declarer} ({declaringPair}), lead {leadSuit} {leadRank}");

    public static string HandrecordLogFileText(string sectionLetters, int board, bool wasDeleted) =>
        $"Section {sectionLetters} board {board}: hand record {(wasDeleted ? "deleted" : "saved")}";

    public static string GetConnectionLogText(EventQueueItem item, short newStatus) =>
        $"Section {item.SectionLetters} table {item.TableNumber}: {item.GetType().Name}, status {newStatus}";

    public static string UpdateFromRoundLogText(int updateFromRound, string sectionLetters, int? tableNumber) =>
        $"UpdateFromRound set to {updateFromRound} for section {(string.IsNullOrWhiteSpace(sectionLetters) ? "(all)" : sectionLetters)} table {tableNumber?.ToString() ?? "(all)"}";

    public static string DeleteRoundDataLogText(string sectionLetters, int? tableNumber, int? startingFromRound, bool deleteSubsequentRounds) =>
        $"Round data deleted for section {sectionLetters} table {tableNumber?.ToString() ?? "(all)"} " +
        $"{(deleteSubsequentRounds ? "from" : "in")} round {startingFromRound?.ToString() ?? "(all)"}";
}
