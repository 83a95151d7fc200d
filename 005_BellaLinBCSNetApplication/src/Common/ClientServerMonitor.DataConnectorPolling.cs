/*
 * Polls a data connector client for player data, participations and hand records, one session guid
 * at a time, and turns each JSON payload into model objects. It also applies section movement
 * updates that the connector pushes. The three polling methods share one pattern: each response's
 * request command and data type are checked before its SerializedData is deserialized, and a
 * response that fails the check is logged or skipped so the remaining sessions are still read.
 * ProcessDataConnectorMovementUpdate first applies the keep-alive flag through BwsWriter and the
 * server communicator. It may stop there; otherwise it syncs the scoring group, writes the fetched
 * movement and reports the outcome as a bool.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.Json;
using System.Threading.Tasks;
using BellaLin.Bridgemate.DataConnectorClasses;
using BellaLin.Bridgemate.DataConnector.ScoringProgramClient;
using BellaLin.Bridgemate.DataConnectorClasses.Communication;
using BellaLin.Bridgemate.DataConnectorClasses.Interfaces;
using BellaLin.Bridgemate.DataConnectorClasses.SharedDTO;
using BellaLin.Bridgemate3.Infrastructure.Extensions;
using BellaLin.Bridgemate3.Infrastructure.Interfaces;
using BellaLin.Bridgemate3.Infrastructure.Models;
using BellaLin.Bridgemate3.Infrastructure.Models.CommunicationResults;
using BellaLin.Framework.Net5.Interfaces;

namespace BellaLin.BCS.Net.Application.Common;

public partial class ClientServerMonitor
{
    /// <summary>
    /// Concatenates the players of every session in input order, so two sessions returning 3 and 0
    /// players give a list of 3.
    /// </summary>
    public async Task<List<PlayerModel>> GetDataConnectorPlayerData(IEnumerable<string> sessionGuids)
    {
        // Empty input returns an empty list without polling; sessionGuids is enumerated here and
        // again in the loop, so a lazily built sequence is evaluated twice.
        if (!sessionGuids.Any())
        {
            CompositeErrorLogger.Warn("GetDataConnectorResults called without any organization ids.");
            return new List<PlayerModel>();
        }

        try
        {
            List<PlayerModel> playerModels = new();

            foreach (string sessionGuid in sessionGuids)
            {
                // Each poll is awaited before the next starts, so the total time grows with the
                // number of sessions.
                BcsResponse response = await DataConnectorClient.PollForPlayerDataAsync(sessionGuid);
                // A response to a different command is skipped, since its payload would not hold
                // player data.
                if (response.RequestCommand != DataConnectorCommunicator.DataConnectorCommandsFromBCS.GetPlayerData)
                {
                    ErrorLogger.Warn($"The Data connector returned an unexpected command: " +
                                     $"'{response.RequestCommand}': '{response.SerializedData}' ");
                    continue;
                }

                // A poll that found nothing has no payload to read.
                if (response.DataType == DataConnectorResponseData.NoData)
                {
                    continue;
                }

                // Any data type other than Players, None included, is treated as an error report
                // whose payload is deserialized as one JSON string for the log; a payload that is
                // not a JSON string throws there and ends up in the catch below.
                if (response.DataType != DataConnectorResponseData.Players ||
                    response.DataType == DataConnectorResponseData.None)
                {
                    ErrorLogger.Warn($"The Data connector {response.DataType}, {response.ErrorType}: " +
                                     $"'{JsonSerializer.Deserialize<string>(response.SerializedData)}'");
                    continue;
                }

                // A JSON null payload becomes an empty list instead of null.
                List<PlayerDataDTO> rawIncomingPlayerData =
                    JsonSerializer.Deserialize<List<PlayerDataDTO>>(response.SerializedData) ?? new();

                if (rawIncomingPlayerData.Any())
                {
                    List<PlayerModel> modifiedPlayerModels = rawIncomingPlayerData
                        .Select(data => data.ToPlayerModel())
                        .ToList();

                    playerModels.AddRange(modifiedPlayerModels);
                }
            }

            return playerModels;
        }
        catch (Exception exception)
        {
            // Any exception, whether in a poll or in deserialization, also discards players
            // gathered from earlier sessions, because an empty list is returned instead of the
            // partial result.
            CompositeErrorLogger.Error(exception, $"Error while retrieving external boardresults from the MiddleMan.");
            return new List<PlayerModel>();
        }
    }

    /// <summary>
    /// Follows the same check-skip-convert flow as GetDataConnectorPlayerData, but for
    /// participations, with the same all-or-nothing result when an exception is thrown.
    /// </summary>
    public async Task<List<ParticipationModel>> GetDataConnectorParticipations(IEnumerable<string> sessionGuids)
    {
        if (!sessionGuids.Any())
        {
            CompositeErrorLogger.Warn("GetDataConnectorResults called without any session guids.");
            return new List<ParticipationModel>();
        }

        try
        {
            List<ParticipationModel> participationModels = new();

            foreach (string sessionGuid in sessionGuids)
            {
                BcsResponse response = await DataConnectorClient.PollForParticipationsAsync(sessionGuid);
                // Only responses to GetParticipations are read; anything else is logged and the
                // next session is polled.
                if (response.RequestCommand != DataConnectorCommunicator.DataConnectorCommandsFromBCS.GetParticipations)
                {
                    CompositeErrorLogger.Warn($"Dataconnector returned unexpected command: " +
                                              $"'{response.RequestCommand}': '{response.SerializedData}' ");
                    continue;
                }

                // A poll that found nothing has no payload to read.
                if (response.DataType == DataConnectorResponseData.NoData)
                {
                    continue;
                }

                // Any type other than Participations is logged as an error report rather than
                // parsed as participation data.
                if (response.DataType != DataConnectorResponseData.Participations ||
                    response.DataType == DataConnectorResponseData.None)
                {
                    CompositeErrorLogger.Warn($"Dataconnector returned {response.DataType}, {response.ErrorType}: " +
                                              $"'{JsonSerializer.Deserialize<string>(response.SerializedData)}'");
                    continue;
                }

                List<ParticipationDTO> rawIncomingParticipations =
                    JsonSerializer.Deserialize<List<ParticipationDTO>>(response.SerializedData) ?? new();

                if (rawIncomingParticipations.Any())
                {
                    List<ParticipationModel> modifiedParticipationModels = rawIncomingParticipations
                        .Select(participation => participation.ToParticipationModel())
                        .ToList();

                    participationModels.AddRange(modifiedParticipationModels);
                }
            }

            return participationModels;
        }
        catch (Exception exception)
        {
            CompositeErrorLogger.Error(exception, $"Error while retrieving external boardresults from the MiddleMan.");
            return new List<ParticipationModel>();
        }
    }

    /// <summary>
    /// Session guids come from the section mapping for all of its section letters, not from the
    /// caller, and there is no try/catch, so a failed poll or deserialization propagates to the
    /// caller.
    /// </summary>
    public async Task<HandRecordListModel> GetDataConnectorHandrecords(SectionModelMapping sectionMapping)
    {
        List<string> sessionGuids = sectionMapping.GetSessionGuids(sectionMapping.GetSectionLetters());

        HandRecordListModel handrecordsFromMiddleMan = new();
        foreach (string sessionGuid in sessionGuids)
        {
            BcsResponse response = await DataConnectorClient.PollForHandrecordsAsync(sessionGuid);

            // A mismatched command is only logged; the response is still read below if its data
            // type is Handrecords.
            if (response.RequestCommand != DataConnectorCommunicator.DataConnectorCommandsFromBCS.GetHandrecords)
            {
                CompositeErrorLogger.Error($"Invalid command '{response.RequestCommand}' " +
                                           $"in response to a '{DataConnectorCommunicator.DataConnectorCommandsFromBCS.GetHandrecords}' command.");
            }

            // Any data type other than Handrecords, including an error report, adds nothing for
            // that session.
            if (response.DataType == DataConnectorResponseData.Handrecords)
            {
                List<HandrecordDTO> rawIncomingHandrecords =
                    JsonSerializer.Deserialize<List<HandrecordDTO>>(response.SerializedData) ?? new();

                if (rawIncomingHandrecords.Any())
                {
                    // Records whose Validate returns false are dropped without logging; Where and
                    // Select are lazy, so validation and conversion run when AddRange enumerates
                    // them.
                    IEnumerable<HandrecordDTO> validHandrecords =
                        rawIncomingHandrecords.Where(dto => dto.Validate());

                    IEnumerable<HandRecordModel> modifiedHandrecords =
                        validHandrecords.Select(dto => dto.ToHandrecordModel());

                    handrecordsFromMiddleMan.AddRange(modifiedHandrecords);
                }
            }
        }

        return handrecordsFromMiddleMan;
    }

    /// <summary>
    /// Returns true when the update was handled, or ignored for a deleted section, and false when
    /// any step threw; the exception is logged, not rethrown.
    /// </summary>
    private async Task<bool> ProcessDataConnectorMovementUpdate(SectionUpdateDTO updatedSection)
    {
        // Deleted sections need no keep-alive or movement work and count as handled.
        if (updatedSection.IsDeleted)
        {
            return true;
        }

        try
        {
            (bool anyMatch, bool changed) keepAlive = BwsWriter.SetKeepBridgematesAlive(
                updatedSection.Letters, updatedSection.KeepBridgematesAlive);

            // The servers are contacted only when the writer reports the flag as changed; an
            // unchanged flag skips that round trip.
            if (keepAlive.changed)
            {
                await ApplyKeepBridgematesAliveToSection(updatedSection);
            }

            // A keep-alive-only update is one where the writer matched the section and the update
            // carries no tables; nothing else is written. Without a match, processing continues
            // even when there are no tables.
            if (keepAlive.anyMatch)
            {
                if (updatedSection.Tables is null || !updatedSection.Tables.Any())
                {
                    DebugLogger.Debug($"Keep-alive-only update for section '{updatedSection.Letters}' " +
                                      $"({updatedSection.SessionGuid}): {updatedSection.KeepBridgematesAlive}.");
                    return true;
                }
            }

            int scoringGroupNumber = updatedSection.ScoringGroupNumber;
            string sectionLetters = updatedSection.Letters;
            SectionModelMapping sectionMapping = await GetSectionMapping();
            // The scoring group is rewritten only when the mapping's id for these letters differs
            // from the number sent, so mapping 1 and update 2 trigger UpdateScoringGroup, while 2
            // and 2 do not.
            int scoringGroupId = sectionMapping.GetScoringGroupId(sectionLetters);

            if (scoringGroupId != scoringGroupNumber)
            {
                BwsWriter.UpdateScoringGroup(updatedSection);
            }

            // The movement is fetched fresh from the connector by session guid and letters, rather
            // than read from the update itself.
            BcsResponse response = await DataConnectorClient.GetMovementAsync(
                updatedSection.SessionGuid, updatedSection.Letters);

            // Both a wrong data type and a null payload throw, and the catch below turns either
            // into false.
            if (response.DataType != DataConnectorResponseData.Section)
            {
                throw new InvalidOperationException($"Update requested for section '{updatedSection.Letters}' " +
                                                    $"({updatedSection.SessionGuid}) " +
                                                    $"But for that secion no movement is present.");
            }

            SectionDTO? responseMovement =
                JsonSerializer.Deserialize<SectionDTO>(response.SerializedData);

            if (responseMovement is null)
            {
                throw new InvalidOperationException($"Update requested for section '{updatedSection.Letters}' " +
                                                    $"({updatedSection.SessionGuid}) " +
                                                    $"But for that secion no movement is present.");
            }

            // A false result from UpdateMovement is raised as an exception so that it takes the
            // same log-and-return-false path as the other failures.
            if (!BwsWriter.UpdateMovement(updatedSection, responseMovement))
            {
                throw new Exception($"Movement update for section '{updatedSection.Letters}' " +
                                    $"({updatedSection.SessionGuid}) failed.");
            }

            return true;
        }
        catch (Exception exception)
        {
            CompositeErrorLogger.Error(exception);
            return false;
        }
    }

    /// <summary>
    /// Sends the keep-alive value to the servers through SetWaitForNewRoundInfoAsync and logs each
    /// failed result; failures are not thrown, so the caller goes on with the movement update.
    /// </summary>
    private async Task ApplyKeepBridgematesAliveToSection(SectionUpdateDTO updatedSection)
    {
        List<ServerUpdatedResult> results =
            await _serverCommunicator.SetWaitForNewRoundInfoAsync(
                updatedSection.KeepBridgematesAlive, updatedSection.Letters);

        foreach (ServerUpdatedResult r in results.Where(r => !r.Success))
        {
            CompositeErrorLogger
                .Error($"The keep-alive flag ({updatedSection.KeepBridgematesAlive}) could not be set for the " +
                       $"Bridgemates of section '{updatedSection.Letters}' on server {r.ServerType}: " +
                       $"'{r.Exception?.Message}'.");
        }

        // Reports the success count, for example "(2 of 3 servers)" when one server failed, or "(0
        // of 0 servers)" when no results came back.
        DebugLogger.Debug($"Keep-alive {updatedSection.KeepBridgematesAlive} applied to section " +
                          $"'{updatedSection.Letters}' " +
                          $"({results.Count(r => r.Success)} of {results.Count} servers).");
    }
}
