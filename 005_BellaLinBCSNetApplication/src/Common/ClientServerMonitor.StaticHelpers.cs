/*
 * Static helpers turn event-queue items into participation records and report servers that failed
 * to initialize. SetParticipationModel files a new participation under the after-calculation
 * movement for the item's section, table and round, creating that movement when it is absent, then
 * adds the player to the player list. ParticipationDTO builds a player-swap DTO whose player
 * number depends on the direction. AddFailedInitializationMessages adds one failure message to the
 * shared setup data for each result that is not initialized.
 */
namespace BellaLin.BCS.Net.Application.Common;

using BM3Infrastructure.Enums;
using BellaLin.Bridgemate.DataConnectorClasses.SharedDTO;
using BellaLin.Bridgemate3.Infrastructure.Extensions;
using BellaLin.Bridgemate3.Infrastructure.Models;
using BellaLin.Bridgemate3.Infrastructure.Models.CommunicationResults;
using BellaLin.Bridgemate3.Infrastructure.Models.EventQueue;
using System.Collections.Generic;
using System.Linq;

public partial class ClientServerMonitor
{
    internal static void SetParticipationModel(PlayerListModel playerList, MovementListModel movements, SetPlayerNumberEventQueueItem item, PlayerModel player)
    {
        ParticipationModel participation =
            new()
            {
                Player = player,
                SectionLetterId = item.SectionLetters,
                TableNumberId = item.TableNumber,
                RoundId = item.RoundNumber,
                Position = item.Position,
            };

        // The lookup key ends in the AfterCalculation moment, so only that moment's movement is
        // found or created here.
        MovementModel? movement = movements.GetById((item.SectionLetters, item.TableNumber, item.RoundNumber, BM3Infrastructure.Enums.B3I_Moment.AfterCalculation));
        if (movement is null)
        {
            // A movement with the same four-part key is created and registered, so the
            // participation always has a movement to belong to.
            movement = new(item.SectionLetters, item.TableNumber, item.RoundNumber, B3I_Moment.AfterCalculation);
            movements.Add(movement);
        }

        movement.Participations.Add(participation);
        playerList.Add(player);
    }

    internal static ParticipationDTO ParticipationDTO(SwapPlayersEventQueueItem item, B3I_Direction direction) =>
        new()
        {
            SessionGuid = item.SessionGuid,
            SectionLetters = item.SectionLetters,
            TableNumber = item.TableNumber,
            RoundNumber = item.RoundNumber,
            Direction = direction.ToDTOTableDirection(),
            IsPlayerSwap = true,
            PlayerNumber = direction switch
            {
                B3I_Direction.East => item.NewNorthOrEastPlayerId,
                B3I_Direction.West => item.NewSouthOrWestPlayerId,
                B3I_Direction.North => item.NewNorthOrEastPlayerId,
                B3I_Direction.South => item.NewSouthOrWestPlayerId,
                _ => string.Empty
            }
        };

    private static void AddFailedInitializationMessages(List<ServerInitializationResult> results, string what, ref SetupClientServerMachineData data)
    {
        foreach (ServerInitializationResult result in results.Where(r => !r.IsInitialized))
        {
            // The exception message is used when there is one; otherwise the result code's text
            // fills its place.
            data.failureMessages.Add($"Server {result.ServerType} did not accept {what}: {result.Exception?.Message ?? result.ResultCode.ToString()}.");
        }
    }
}
