using BellaLin.Bridgemate3.Infrastructure.Common;
using BellaLin.Bridgemate3.Infrastructure.Interfaces;
using BellaLin.Bridgemate3.Infrastructure.Models.EventQueue;
using BellaLin.Framework.Net5.Extensions;
using BellaLin.Framework.Net5.Interfaces;

namespace BellaLin.BCS.Net.Application.Net;

/// <summary>
/// Composition of the player-registration records persisted by the player-data
/// event-queue processor.
/// </summary>
public static class PlayerRegistrationRecordBuilder
{
    /// <summary>
    /// One record per <see cref="SetPlayerDataEventQueueItem"/>, carrying the names the items
    /// themselves contain, followed by one per <see cref="SetPlayerNumberEventQueueItem"/> —
    /// named from the players registered in the database by number, or with empty names if
    /// the number is unknown.
    /// </summary>
    public static List<PlayerRegistrationRecord> Build(
        IReadOnlyList<SetPlayerNumberEventQueueItem> setPlayerNumberEvents,
        IReadOnlyList<SetPlayerDataEventQueueItem> setPlayerDataEvents,
        IBwsReader reader,
        Action<string, BM3Infrastructure.Enums.B3I_Source, Common.Interfaces.LogCategory, LogLevel, Exception?> addToLog)
    {
        // Distinct avoids asking for one number twice; ToDictionary would still throw if the
        // reader returned two players with the same number.
        var existingPlayers = reader
            .GetPlayersByNumbers(
                setPlayerNumberEvents
                    .Select(item => item.PlayerNumber)
                    .Distinct())
            .ToDictionary(player => player.PlayerNumberId);

        // Player-data records come first and player-number records after them, each in event
        // order, whatever their order in the queue.
        var registrationRecords = setPlayerDataEvents
            .Select(item => new PlayerRegistrationRecord(item))
            .ToList();

        foreach (var setPlayerNumberEvent in setPlayerNumberEvents)
        {
            // Numbers the database does not know are logged and recorded as unknown numbers.
            var existingPlayer = existingPlayers.SafeGet(setPlayerNumberEvent.PlayerNumber);
            if (existingPlayer == null)
            {
                addToLog($"Player with number {setPlayerNumberEvent.PlayerNumber} not found in database.", BM3Infrastructure.Enums.B3I_Source.WinformsUI, Common.Interfaces.LogCategory.Database, LogLevel.Warning, null);
                // The record is still added with empty names and an UnknownPlayerNumber status, so
                // every player-number event yields exactly one record.
                registrationRecords.Add(new PlayerRegistrationRecord(setPlayerNumberEvent, string.Empty, string.Empty) { Status = PlayerRegistrationStatus.UnknownPlayerNumber });
            }
            else
            {
                registrationRecords.Add(new PlayerRegistrationRecord(setPlayerNumberEvent, existingPlayer.FirstName, existingPlayer.LastName));
            }
        }

        return registrationRecords;
    }
}
