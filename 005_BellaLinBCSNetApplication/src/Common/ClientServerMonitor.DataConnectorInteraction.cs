/*
 * Pulls pending changes from the data connector and turns them into table models for the scoring
 * file, and pushes player and participation data back to it. GetDataConnectorUpdatedTables polls
 * three feeds in a fixed order (movement updates, then Bridgemate 2 settings, then Bridgemate 3
 * settings), writing the settings through BwsWriter and flagging the affected tables from
 * BwsReader. After that it acknowledges the settings once per session. The upload methods group
 * their input by session or section and send one batch per group, stopping at the first rejected
 * batch. The remaining helpers log timings and connector replies, clear update requests, flag
 * suspicious results and build error results, sharing the static loggers declared at the top.
 */
using BellaLin.Bridge.Net5.Domain;
using BellaLin.Bridgemate.DataConnector.ScoringProgramClient;
using BellaLin.Bridgemate.DataConnectorClasses.Communication;
using static BellaLin.Bridgemate.DataConnectorClasses.DataConnectorCommunicator;
using BellaLin.Bridgemate.DataConnectorClasses.SharedDTO;
using BellaLin.Bridgemate3.Infrastructure.Interfaces;
using BellaLin.Bridgemate3.Infrastructure.Models;
using BellaLin.Bridgemate3.Infrastructure.Models.CommunicationResults;
using BellaLin.Framework.Net5.Extensions;
using BellaLin.Framework.Net5.Logging;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Text.Json;
using System.Threading.Tasks;
using BellaLin.Framework.Net5.Interfaces;
using BellaLin.Bridgemate3.Infrastructure.Extensions;
using BM3Infrastructure.Enums;
using BM3Infrastructure.Extensions;

namespace BellaLin.BCS.Net.Application.Common
{
    public partial class ClientServerMonitor
    {

        // Logger variables
        private static ILoggingService ErrorLogger = LoggingProvider.GetLogger("ErrorLogger");
        public static ILoggingService DebugLogger = LoggingProvider.GetLogger("DebugLogger");
        public static ILoggingService PerformanceLogger = LoggingProvider.GetLogger("PerformanceLogger");
        static private readonly ILoggingService NameLogger = LoggingProvider.GetLogger("NameLogger");
        /// <summary>
        /// Error messages written here go to both the debug and the error logger, so the failures
        /// logged through it show up in both logs.
        /// </summary>
        public static ILoggingService CompositeErrorLogger = new CompositeLogger(DebugLogger, ErrorLogger);
        /// <summary>
        /// Minimum elapsed time, in milliseconds, that LogPerformance needs before it writes
        /// anything; it is public and static, so changing it affects every instance.
        /// </summary>
        public static int PerformanceLogThreshold = 100;


        #region Data connector Interaction

        /// <summary>
        /// Gathers everything the data connector has queued for the session and returns the section
        /// DTOs plus every table model that needs work. If a later poll fails, the lists built so
        /// far are returned, so movement tables can come back without any settings updates. Any
        /// exception is logged and yields two empty lists, so callers never get null.
        /// </summary>
        private async Task<(List<SectionUpdateDTO> updatedSections, List<BridgeTableModel> updatedTables)> GetDataConnectorUpdatedTables(string sessionGuid)
        {
            try
            {
                var updatedSections = new List<SectionUpdateDTO>();
                var updatedTables = new List<BridgeTableModel>();

                var response = await DataConnectorClient.PollForMovementUpdateDataAsync(sessionGuid);
                // The reply must echo the command that was sent; any other command means the reply
                // is out of step, so nothing is processed.
                if (response.RequestCommand != DataConnectorCommandsFromBCS.SignalBcsForMovementUpdateData)
                {
                    ErrorLogger.Warn($"Unexpected response from the Middleman client: '{response.RequestCommand}' " +
                        $"where {DataConnectorCommandsFromBCS.SignalBcsForMovementUpdateData} was expected.");
                    return (updatedSections, updatedTables);
                }

                if (response.DataType == DataConnectorResponseData.ErrorOccurred)
                {
                    CompositeErrorLogger.Error($"Error while retrieving movement update data: ({response.ErrorType}) " +
                        $"'{JsonSerializer.Deserialize<string>(response.SerializedData)}'");
                    return (updatedSections, updatedTables);
                }

                // The connector signals that the BCS should be open; no movement data comes with
                // this reply, so the method stops with empty lists.
                if (response.DataType == DataConnectorResponseData.MessageBcsShouldBeOpen)
                {
                    return (updatedSections, updatedTables);
                }

                if (response.DataType != DataConnectorResponseData.NoData)
                {
                    // A null deserialisation result becomes an empty list, so the loop below
                    // simply does nothing.
                    updatedSections = JsonSerializer.Deserialize<List<SectionUpdateDTO>>(response.SerializedData) ?? new List<SectionUpdateDTO>();
                    foreach (var section in updatedSections)
                    {
                        // A deleted section contributes all of its current tables from the scoring
                        // file, each marked for deletion, rather than the tables carried in the
                        // DTO.
                        if (section.IsDeleted)
                        {
                            var tablesToDelete = this.BwsReader.GetAllTables(section.Letters);
                            tablesToDelete.ForEach(t => t.DeletionRequested = true);
                            updatedTables.AddRange(tablesToDelete);
                        }
                        else
                        {
                            // For a section that still exists, each DTO table is converted and
                            // inherits the section's KeepBridgematesAlive flag.
                            updatedTables.AddRange(section.Tables.Select(table =>
                            {
                                var t = table.ToTableUpdateModel();
                                t.KeepBridgematesAlive = section.KeepBridgematesAlive;
                                return t;
                            }));
                        }

                    }
                }
                // These collect, across both settings polls, which sections need their tables
                // flagged and which sessions must be acknowledged afterwards.
                var settingsUpdatedSectionByLetters = new List<string>();
                var settingsUpdatedSessionsByGuid = new List<string>();

                response = await DataConnectorClient.PollForBridgemate2SettingsUpdateDataAsync(sessionGuid);
                if (response.RequestCommand != DataConnectorCommandsFromBCS.SignalBcsForBridgemate2SettingsData)
                {
                    ErrorLogger.Warn($"Unexpected response from the Middleman client: '{response.RequestCommand}' " +
                        $"where {DataConnectorCommandsFromBCS.SignalBcsForBridgemate2SettingsData} was expected.");
                    return (updatedSections, updatedTables);
                }

                if (response.DataType == DataConnectorResponseData.ErrorOccurred)
                {
                    CompositeErrorLogger.Error($"Error while retrieving Bm2 settings update data: ({response.ErrorType}) " +
                        $"'{JsonSerializer.Deserialize<string>(response.SerializedData)}'");
                    return (updatedSections, updatedTables);
                }

                if (response.DataType != DataConnectorResponseData.NoData)
                {
                    var bm2SettingsDtos = JsonSerializer.Deserialize<List<Bridgemate2SettingsDTO>>(response.SerializedData) ?? new List<Bridgemate2SettingsDTO>();
                    settingsUpdatedSectionByLetters.AddRange(bm2SettingsDtos.Select(dto => dto.SectionLetters));
                    // Distinct is applied to each settings list separately, so a session guid
                    // present in both the Bm2 and Bm3 lists appears twice in the combined list.
                    settingsUpdatedSessionsByGuid.AddRange(bm2SettingsDtos.Select(dto => dto.SessionGuid).Distinct());

                    // The settings are stored in the scoring file before any tables are flagged,
                    // so the flagged tables will find the new values there.
                    BwsWriter.AddOrUpdateBridgemate2Settings(bm2SettingsDtos);
                }

                response = await DataConnectorClient.PollForBridgemate3SettingsUpdateDataAsync(sessionGuid);
                if (response.RequestCommand != DataConnectorCommandsFromBCS.SignalBcsForBridgemate3SettingsData)
                {
                    ErrorLogger.Warn($"Unexpected response from the Middleman client: '{response.RequestCommand}' " +
                        $"where {DataConnectorCommandsFromBCS.SignalBcsForBridgemate3SettingsData} was expected.");
                    return (updatedSections, updatedTables);
                }

                if (response.DataType == DataConnectorResponseData.ErrorOccurred)
                {
                    CompositeErrorLogger.Error($"Error while retrieving Bm3 settings update data: ({response.ErrorType}) " +
                        $"'{JsonSerializer.Deserialize<string>(response.SerializedData)}'");
                    return (updatedSections, updatedTables);
                }

                if (response.DataType != DataConnectorResponseData.NoData)
                {
                    var bm3SettingsDtos = JsonSerializer.Deserialize<List<Bridgemate3SettingsDTO>>(response.SerializedData) ?? new List<Bridgemate3SettingsDTO>();
                    settingsUpdatedSectionByLetters.AddRange(bm3SettingsDtos.Select(dto => dto.SectionLetters));
                    settingsUpdatedSessionsByGuid.AddRange(bm3SettingsDtos.Select(dto => dto.SessionGuid).Distinct());

                    BwsWriter.AddOrUpdateBridgemate3Settings(bm3SettingsDtos);
                }

                // A section listed in both Bm2 and Bm3 settings is reduced to one entry here, so
                // its tables are added and flagged only once.
                settingsUpdatedSectionByLetters = settingsUpdatedSectionByLetters.Distinct().ToList();
                foreach (var letters in settingsUpdatedSectionByLetters)
                {
                    // Table models for a section already added by the movement step are loaded
                    // again, so updatedTables can hold the same table twice with different flags.
                    var tables = this.BwsReader.GetAllTables(letters);
                    foreach (var t in tables)
                    {
                        t.SettingsUpdateRequested = true;
                    }
                    updatedTables.AddRange(tables);
                }

                // notify Middleman that the settings data has been taken care of for all sessions
                if (settingsUpdatedSectionByLetters.Any())
                {
                    // The acknowledgement is sent only after the settings were written and the
                    // tables flagged, so a failure earlier in the method leaves the data queued at
                    // the connector.
                    foreach (var updatedSessionGuid in settingsUpdatedSessionsByGuid)
                    {
                        response = await DataConnectorClient.AcceptBridgemateSettingsUpdateData(updatedSessionGuid);
                    }
                }

                return (updatedSections, updatedTables);
            }
            catch (Exception e)
            {
                CompositeErrorLogger.Error(e);
                return (new List<SectionUpdateDTO>(), new List<BridgeTableModel>());
            }

        }

        /// <summary>
        /// Sends players to the connector in one batch per SessionGuid. It returns false at the
        /// first batch the connector does not answer with SuccessAndNoData, after earlier batches
        /// have already been sent. An empty list sends nothing and returns true.
        /// </summary>
        public async Task<bool> SendNewPlayerDataToDataConnector(List<PlayerModel> players)
        {
            var sessionGroups = players.GroupBy(p => p.SessionGuid);
            foreach (var sessionGroup in sessionGroups)
            {
                var playerDtos = sessionGroup.Select(model => model.ToPlayerDataDto());
                var response = await this.DataConnectorClient.SendPlayerDataAsync(playerDtos);
                if (response.DataType != DataConnectorResponseData.SuccessAndNoData)
                {
                    CompositeErrorLogger.Warn("Participations could not be uploaded:'" +
                    JsonSerializer.Deserialize<string>(response.SerializedData) + "' ");
                    return false;
                }
            }
            return true;
        }


        /// <summary>
        /// Uploads participations in one batch per section letter, sending the matching player data
        /// first. A failed player upload is only logged, while a failed participation upload ends
        /// the method with false. Sections handled before that failure stay uploaded.
        /// </summary>
        public async Task<bool> SendNewParticipationsToDataConnector(List<ParticipationModel> participations, SectionModelMapping sectionMapping)
        {
            var sectionGroups = participations.GroupBy(p => p.SectionLetterId);
            foreach (var sectionGroup in sectionGroups)
            {
                string sessionGuid = string.Empty;
                var letters = sectionGroup.Key;
                // The session guid comes from the mapping, keyed by the group's section letters;
                // it is used for the DTOs, the player data and the upload call.
                sessionGuid = sectionMapping.GetSessionGuid(letters);
                var dtos = sectionGroup.Select(model => model.ToParticipationDTO(sessionGuid));
                var prunedDtos = dtos.ToList();
                foreach (var prunDto in prunedDtos)
                {
                    // Each DTO's SessionGuid is looked up again from its own SectionLetters,
                    // replacing the guid passed to ToParticipationDTO.
                    prunDto.SessionGuid = sectionMapping.GetSessionGuid(prunDto.SectionLetters);
                }

                // Only participations whose player is not empty produce player records; if none
                // do, no player request is made for the section.
                var participationsPlayerDataDTOs = sectionGroup
                    .Where(p => p?.Player.IsEmpty == false)
                    .Select(p => new PlayerDataDTO()
                        {
                            SessionGuid = sessionGuid,
                            PlayerNumber = p.PlayerNumberId,
                            FirstName = p.PlayerFirstName,
                            LastName = p.PlayerLastName,
                            CountryCode = p.PlayerCountryCode
                        })
                    .ToList();
                if (participationsPlayerDataDTOs.Any())
                {
                    var playerDataResponse = await this.DataConnectorClient.SendPlayerDataAsync(participationsPlayerDataDTOs);
                    if (playerDataResponse.DataType != DataConnectorResponseData.SuccessAndNoData)
                    {
                        CompositeErrorLogger.Warn("Player data could not be uploaded:'" +
                        JsonSerializer.Deserialize<string>(playerDataResponse.SerializedData) + "' ");
                    }
                }
                // Participations go out after the player data for the section.
                var response = await this.DataConnectorClient.SendParticipationsAsync(prunedDtos, sessionGuid);
                if (response.DataType != DataConnectorResponseData.SuccessAndNoData)
                {
                    CompositeErrorLogger.Warn("Participations could not be uploaded:'" +
                    JsonSerializer.Deserialize<string>(response.SerializedData) + "' ");
                    return false;
                }
            }
            return true;
        }


        /// <summary>
        /// Writes a timing line only when the elapsed time reaches the threshold. With the
        /// threshold at 100, a call with 99 ms writes nothing, while 150 ms from a caller named
        /// Poll with extraInfo "x" logs "Poll completed after 150 x)". The caller name is filled in
        /// automatically by CallerMemberName.
        /// </summary>
        private void LogPerformance(long elapsedMilliseconds, [CallerMemberName] string caller = "", string extraInfo = "")
        {
            if (elapsedMilliseconds < PerformanceLogThreshold) { return; }

            PerformanceLogger.Debug($"{caller} completed after {elapsedMilliseconds}{(extraInfo.IsNullOrEmpty() ? "" : " " + extraInfo)})");
        }

        /// <summary>
        /// Hands the given update requests to the scoring file writer so they are cleared; the
        /// trace message is the only logging done here.
        /// </summary>
        private void ResetUpdateRequestsInScoringFile(IEnumerable<UpdateRequest> updateRequests)
        {
            DebugLogger.Trace($"Reset Update requests for all tables.");
            this.BwsWriter.ResetUpdateRequests(updateRequests);
        }

        #endregion

        /// <summary>
        /// Marks which twinned results look suspicious, using the given settings. An empty input
        /// returns an empty list without reading anything. A hand record is needed only when
        /// deviation from double dummy analysis is enabled.
        /// </summary>
        public List<TwinnedBoardResult> GetSuspiciousResults(IEnumerable<TwinnedBoardResult> results,
            ISuspiciousContractSettings settings, HandRecordModel handrecord = null)
        {
            if (!results.Any()) return new List<TwinnedBoardResult>();

            // get the handrecord from the function argument or the built-in table
            var hr = handrecord?.GetHandrecord();


            // When no hand record was passed in, it is read from the scoring file for the first
            // result's section and board. This assumes every result in the set belongs to that
            // board.
            if (settings.UseDeviationFromDoubleDummyAnalysis && hr == null)
            {
                var northSouthResult = results.First().NorthSouthResult;
                // Single throws unless exactly one evaluation is returned for the board, while a
                // null reply leaves hr null.
                hr = this.BwsReader.GetHandEvaluations(northSouthResult.SectionLetterId, new[] { northSouthResult.BoardId })?.Single()?.GetHandrecord();
            }

            return results.SetSuspiciousResults(settings, hr);
        }

        private async void CalculateOptimalTricksAsync(List<BridgeHandrecord> handrecords, IProgress<BridgeHandrecord> progress = null)
        {
            // Hands the whole list and the optional progress reporter to HandRecordHelper and
            // awaits it.
            await HandRecordHelper.CalculateOptimalContracts(handrecords, progress, true);
        }

        /// <summary>
        /// Logs the exception to the debug and error loggers, marks the given result as
        /// ExternalError with that exception, and returns it as a one-element list. The result
        /// object itself is changed, not copied.
        /// </summary>
        private List<TCommunicationResult> CreaeteExternalErrorResult<TCommunicationResult>(TCommunicationResult result, Exception ex)
            where TCommunicationResult : CompositeCommunicationResult
        {
            DebugLogger.Error(ex);
            ErrorLogger.Error(ex);
            result.SetException(ResultCode.ExternalError, ex);
            return new[] { result }.ToList();
        }

        /// <summary>
        /// Logs a connector reply at a level that matches its outcome and stops at the first
        /// problem found. A reply echoing the wrong command is logged as an error and its data is
        /// not checked. An ErrorOccurred reply logs its error type and message, and anything else
        /// counts as success at debug level.
        /// </summary>
        private static void LogDataConnectorResponse(BcsResponse response, DataConnectorCommandsFromBCS expectedCommand)
        {
            if (response.RequestCommand != expectedCommand)
            {
                CompositeErrorLogger.Error($"Middleman client responded with a {response.RequestCommand} " +
                                           $"where a {expectedCommand} was expected.");
                return;
            }

            if (response.DataType == DataConnectorResponseData.ErrorOccurred)
            {
                CompositeErrorLogger.Error($"Execution of a {expectedCommand} command returned an error: {response.ErrorType}: " +
                                           $"'{JsonSerializer.Deserialize<string>(response.SerializedData)}'");
                return;
            }

            DebugLogger.Debug($"Execution of the {expectedCommand} command successful.");
        }


    }
}
