using BM3Infrastructure.Enums;

namespace BellaLin.Bridgemate3.Infrastructure.Models;

/// <summary>Rules for player numbers, including the numbers generated for seats whose player gave none.</summary>
public static class PlayerNumberRules
{
    private const string GeneratedPrefix = "#";

    /// <summary>A number that names the seat: section, table, round and direction.</summary>
    public static string GenerateForSeat(string sectionLetters, int tableNumber, int roundNumber, B3I_Direction position)
        => $"{GeneratedPrefix}{sectionLetters}-{tableNumber}-{roundNumber}-{position}";

    public static bool IsSeatGenerated(string playerNumber) => playerNumber?.StartsWith(GeneratedPrefix) == true;

    /// <summary>Only players with a real number are kept in a player store.</summary>
    public static bool IsEligibleForPlayerStore(PlayerModel player)
        => !string.IsNullOrWhiteSpace(player?.PlayerNumberId) && !player.HasGeneratedKey && !IsSeatGenerated(player.PlayerNumberId);
}
