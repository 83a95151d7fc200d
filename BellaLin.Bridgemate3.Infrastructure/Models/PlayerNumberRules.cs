using System.Collections.Generic;
using System.Linq;
using BM3Infrastructure.Enums;

namespace BellaLin.Bridgemate3.Infrastructure.Models;

/// <summary>Rules for player numbers, including the numbers generated for seats whose player gave none.</summary>
public static partial class PlayerNumberRules
{
    /// <summary>Generated numbers start with a star; a star never starts a real player number (the scoring file stores such numbers as empty).</summary>
    private const string GeneratedPrefix = "*";

    /// <summary>A number that names the seat: section, table, round and direction.</summary>
    public static string GenerateForSeat(string sectionLetters, int tableNumber, int roundNumber, B3I_Direction position)
        => $"{GeneratedPrefix}{sectionLetters}-{tableNumber}-{roundNumber}-{position.ToString()[0]}";

    public static bool IsSeatGenerated(string playerNumber) => playerNumber?.StartsWith(GeneratedPrefix) == true;
    /// <summary>No number for a seat-generated one.</summary>
    public static string BlankIfGenerated(this string playerNumber) => IsSeatGenerated(playerNumber) ? string.Empty : playerNumber;

    /// <summary>Who a player is for a ranking: the real player number, else the name; null when there is neither.</summary>
    public static string GetRankingIdentity(string playerNumberId, string compositeName)
        => !string.IsNullOrWhiteSpace(playerNumberId) && !IsSeatGenerated(playerNumberId) ? "#" + playerNumberId.Trim()
            : !string.IsNullOrWhiteSpace(compositeName) ? "name:" + compositeName.Trim() : null;

    /// <summary>Numbers 1, 2, ... for the distinct identities, in order of first appearance; null identities get none.</summary>
    public static Dictionary<string, int> AssignRankingNumbers(IEnumerable<string> identities)
        => identities.Where(i => i != null).Distinct().Select((identity, index) => (identity, index)).ToDictionary(x => x.identity, x => x.index + 1);

    /// <summary>Only players with a real number are kept in a player store.</summary>
    public static bool IsEligibleForPlayerStore(PlayerModel player)
        => !string.IsNullOrWhiteSpace(player?.PlayerNumberId) && !player.HasGeneratedKey && !IsSeatGenerated(player.PlayerNumberId);
}
