/*
 * Looks up player records by number, first through a reader fetched on each call and optionally
 * through an asynchronous secondary lookup. ResolveNumberAsync passes a single number through
 * ResolveNumbers and falls back to the lookup delegate only when the reader gave no non-empty
 * record.
 */
using BellaLin.Bridgemate3.Infrastructure.Interfaces;
using BellaLin.Bridgemate3.Infrastructure.Models;
using BellaLin.Framework.Net5.Extensions;

namespace BellaLin.BCS.Net.Application.Common;

public sealed class PlayerNameResolver(
    Func<IBwsReader?> getReader,
    Func<string, Task<PlayerModel?>> bm3PlayerLookup)
{
    private readonly Func<IBwsReader?> _getReader =
        getReader ?? throw new ArgumentNullException(nameof(getReader));

    private readonly Func<string, Task<PlayerModel?>> _bm3PlayerLookup =
        bm3PlayerLookup ?? throw new ArgumentNullException(nameof(bm3PlayerLookup));

    public Dictionary<string, PlayerModel> ResolveNumbers(
        IEnumerable<string> playerNumbers)
    {
        var bwsReader = _getReader();
        // Without a reader the result is an empty dictionary, so a single-number lookup sees no
        // match instead of failing.
        if (bwsReader is null)
            return [];

        // ToDictionary throws if the reader returns two records with the same PlayerNumberId.
        return bwsReader
            .GetPlayersByNumbers(playerNumbers)
            .ToDictionary(
                p => p.PlayerNumberId,
                p => p);
    }

    public async Task<PlayerModel?> ResolveNumberAsync(string? playerNumber, bool useBm3ServerLookup)
    {
        // Blank numbers and seat-generated numbers are never looked up.
        if (playerNumber.IsNullOrWhiteSpace() ||
            PlayerNumberRules.IsSeatGenerated(playerNumber))
            return null;

        var idList = new[] { playerNumber };
        var playerKv = ResolveNumbers(idList);

        playerKv.TryGetValue(playerNumber, out var player);

        // An empty record is not returned yet; it stays the fallback when the secondary lookup
        // yields null.
        if (player?.IsEmpty == false)
            return player;

        if (useBm3ServerLookup)
        {
            var bm3Player = await _bm3PlayerLookup(playerNumber);

            return bm3Player ?? player;
        }

        return player;
    }
}
