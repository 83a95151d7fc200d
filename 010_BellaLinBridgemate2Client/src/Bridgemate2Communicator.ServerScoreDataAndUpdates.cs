/*
 * Holds one board result (section, table, round, board, pairs, contract) in ServerScoreData, and
 * implements the Bridgemate 2 communicator's update operations that push participation names,
 * section pair numbering and external player names to the server. Each working update first waits
 * for server access and returns a timeout response if it is not granted. Access is released in a
 * finally block, so it is handed back on success, early return or exception. Rankings, server and
 * TD-call updates only return a not-implemented response.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net.NetworkInformation;
using System.Runtime.InteropServices;
using System.Threading.Tasks;
using static BellaLin.Bridgemate2.Client.BasSession;
using static BellaLin.Bridgemate2.Client.Bm2USBService;
using BM3Infrastructure.Enums;
using BellaLin.Bridge.Net5.Domain;
using BellaLin.Bridgemate2.Client.Extensions;
using BellaLin.Bridgemate3.Infrastructure.Common;
using BellaLin.Bridgemate3.Infrastructure.Extensions;
using BellaLin.Bridgemate3.Infrastructure.Interfaces;
using BellaLin.Bridgemate3.Infrastructure.Models;
using BellaLin.Bridgemate3.Infrastructure.ValueTypes;
using static BellaLin.Bridgemate3.Infrastructure.ValueTypes.ServerInfo;
using BellaLin.Framework.Net5.Extensions;
using static BellaLin.Bridgemate3.Infrastructure.Common.BridgemateServerCommunicator;

namespace BellaLin.Bridgemate2.Client;

public class ServerScoreData
{
    public int SectionNumber;
    public int TableNumber;
    public int RoundNumber;
    public int BoardNumber;
    public int PairNs;
    public int PairEw;
    public bool HasBeenPlayed;
    public bool IsSwitched;
    public BridgeContract Contract;

    /// <summary>
    /// Creating the BridgeContract here means a freshly built instance never has a null Contract.
    /// </summary>
    public ServerScoreData()
    {
        Contract = new BridgeContract();
    }
}

public partial class Bridgemate2Communicator : BridgemateServerCommunicator
{
    public override async Task<(BridgemateServerType, ResultCode, string)> UpdateParticipationsAsync(
        MovementListModel movements)
    {
        DebugLogger.Debug("Bridgemate2Communicator.UpdateParticipationsAsync()");
        if (await GetServerAccessAsync(caller: nameof(UpdateParticipationsAsync)) == false)
            return TimeOutResponse(ServerType, nameof(UpdateParticipationsAsync));

        try
        {
            // Both section sets are resolved once before the loops and passed to every write, so
            // they are not looked up again for each participation; the placeholder lookup is
            // derived from the explicit sections.
            var explicitSections = GetExplicitSections();
            var placeholderSections = await GetPlaceholderSectionsAsync(explicitSections);
            int updatedParticipations = 0;

            foreach (var movement in movements)
            {
                foreach (var singleParticipation in movement.Participations)
                {
                    // SingleOrDefault yields null when no participation sits at that position and
                    // throws when more than one does; the catch below turns such an exception into
                    // an external error response.
                    var participation = DataReader.GetParticipationsForRound(singleParticipation.SectionLetterId,
                            singleParticipation.TableNumberId, singleParticipation.RoundId)
                        .Where(participation => participation.Position == singleParticipation.Position).SingleOrDefault();
                    // One missing participation ends the whole update with a warning, while names
                    // already written for earlier participations remain on the server.
                    if (participation == null)
                        return (ServerType, ResultCode.GeneralWarning, 
                        "No participation could be found for " +
                        $"table {singleParticipation.SectionLetterId}{singleParticipation.TableNumberId} round {singleParticipation.RoundId} position {singleParticipation.Position}.");

                    // The counter only grows when the write returns true, so the reported number
                    // counts writes that succeeded, not participations visited.
                    if (await WriteParticipationNameLockedAsync(participation, singleParticipation.SectionLetterId,
                            singleParticipation.TableNumberId,
                            singleParticipation.RoundId, explicitSections, placeholderSections))
                        updatedParticipations++;
                }
            }

            return (ServerType, ResultCode.Success, $"Updated players: {updatedParticipations}");
        }
        catch (Exception e)
        {
            CompositeErrorLogger.Error(e);
            return ExternalErrorResponse(ServerType, e, nameof(UpdateParticipationsAsync));
        }
        finally
        {
            ReleaseServerAccess();
        }
    }

    public override async Task<(BridgemateServerType, ResultCode, string)> UpdateRankings()
    {
        return NotImplementedResponse(ServerType, nameof(UpdateRankings));
    }

    public override async Task<(BridgemateServerType, ResultCode, string)> UpdateSectionsAsync(SessionListModel events)
    {
        if (await GetServerAccessAsync(caller: nameof(UpdateSectionsAsync)) == false)
            return TimeOutResponse(ServerType, nameof(UpdateSectionsAsync));

        try
        {
            // Sections from all sessions are flattened into one sequence. Pair numbering is
            // requested for every winners type except IndividualStrict. The first non-success
            // result is returned at once, leaving earlier sections already changed. This method
            // has no catch, so exceptions reach the caller, but the finally block still releases
            // access.
            foreach (var section in events.SelectMany(e => e.Sections))
            {
                Bm2USBService.ServerResponse response = await _service.SetPairNumberingForSectionAsync(
                    section.SectionLetterId.ConvertToSectionNumber(),
                    section.Winners != WinnersType.IndividualStrict);

                var executionResult = HandleExecutionResult(ServerType, response.Result);
                if (executionResult.resultCode != ResultCode.Success)
                    return executionResult;
            }

            return SuccessResponse(ServerType, nameof(UpdateSectionsAsync));
        }
        finally
        {
            ReleaseServerAccess();
        }
    }

    public override async Task<(BridgemateServerType, ResultCode, string)> UpdateServerAsync(
        string sectionLetter, int tableNumber, int round, DateTime requestTimeUtc)
    {
        await Task.CompletedTask;
        return NotImplementedResponse(ServerType, nameof(UpdateServerAsync));
    }

    public override async Task<(BridgemateServerType, ResultCode, string)> UpdateTDCall(string sectionLetter, int tableNumber, int round, TDCallType callType)
    {
        await Task.CompletedTask;
        return NotImplementedResponse(ServerType, nameof(UpdateTDCall));
    }

    public override async Task<(BridgemateServerType, ResultCode, string)> UploadExternalPlayerData(List<PlayerModel> players, bool clearFirst)
    {
        DebugLogger.Trace("Enter UploadExternalPlayerData");
        // A request to clear first is rejected before the initialization check and before taking
        // server access.
        if (clearFirst)
            return NotImplementedResponse(ServerType, nameof(UploadExternalPlayerData));

        if (IsInitialized == false)
            return InternalErrorResponse(ServerType, "For an external player update the server must be initialized.",
                ResultCode.GeneralError, nameof(UploadExternalPlayerData));

        if (await GetServerAccessAsync(caller: nameof(UploadExternalPlayerData)) == false)
            return TimeOutResponse(ServerType, nameof(UploadExternalPlayerData));

        try
        {
            // DistinctBy keeps only the first participation per player number, which stops
            // ToDictionary from throwing on duplicates; for example, two participations for player
            // 12 leave just the first one in the lookup.
            Dictionary<string, ParticipationModel> participationsWithZero = DataReader
                .GetFirstParticipations()
                .DistinctBy(p => p.PlayerNumberId)
            .ToDictionary(p => p.PlayerNumberId);

            var updatedPlayers = 0;
            foreach (var player in players)
            {
                // Players with no matching participation are skipped silently and are not counted
                // as updated.
                var participation = participationsWithZero.SafeGet(player.PlayerNumberId);
                if (participation == null)
                    continue;

                var sectionLetters = participation.SectionLetterId;
                var tableNumber = participation.TableNumberId;
                _ = participation.Position.ToScoringSide();
                Bridgemate2PlayerDirection direction = participation.Position.ToBridgemate2Direction();
                // The direction and player number are taken from the participation, not the player
                // model, so the name lands on the seat that participation occupies.
                var specificNumber = ExtractBridgemate2SpecificPlayerNumber(participation);

                Bm2USBService.ServerResponse response = await _service.SetPlayerNumbersNamesAsync (
                    sectionLetters.ConvertToSectionNumber (),
                    tableNumber,
                    direction,
                    specificNumber,
                    player.CompositeName ());

                // The first failing server response ends the loop and is returned; names written
                // for earlier players stay in place.
                var executionResult = HandleExecutionResult (ServerType, response.Result);
                if (executionResult.resultCode != ResultCode.Success)
                    return executionResult;

                updatedPlayers++;
            }

            return (ServerType, ResultCode.Success, $"Updated players: {updatedPlayers}");
        }
        catch (Exception e)
        {
            CompositeErrorLogger.Error(e);
            return ExternalErrorResponse(ServerType, e, nameof(UploadExternalPlayerData));
        }
        finally
        {
            ReleaseServerAccess();
        }
    }
}
