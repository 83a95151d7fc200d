/*
 * Brings changes made outside the application into it and sends hand records out to the data
 * connector. Board results come either from the scoring file or, when the data connector is in
 * use, from the data connector session by session. They are applied through
 * UpdateBoardResultsAsync, and they are acknowledged only after every update succeeded: through
 * AcceptResults per session with the data connector, or through ResetBoardResultUpdateRequests on
 * the scoring file. TD call statuses come from the data connector alone. Retrying enqueued results
 * also turns any refused batches into monitoring errors.
 */
using BellaLin.Bridgemate.DataConnector.ScoringProgramClient;
using BellaLin.Bridgemate.DataConnectorClasses;
using BellaLin.Bridgemate.DataConnectorClasses.Interfaces;
using BellaLin.Bridgemate.DataConnectorClasses.SharedDTO;
using BellaLin.Bridgemate3.Infrastructure.Extensions;
using BellaLin.Bridgemate3.Infrastructure.Interfaces;
using BellaLin.Bridgemate3.Infrastructure.Models;
using BellaLin.Bridgemate3.Infrastructure.Models.CommunicationResults;
using BellaLin.Bridgemate3.Infrastructure.Models.EventQueue;
using static BellaLin.Bridgemate3.Infrastructure.ValueTypes.ServerInfo;
using BellaLin.Framework.Net5.Interfaces;
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using BM3Infrastructure.Enums;
using BellaLin.Framework.Net5.Extensions;

namespace BellaLin.BCS.Net.Application.Common
{
    /// <summary>
    /// Client-server monitoring related utilities belonging to further up the the Application hierarchy.
    /// </summary>
    public partial class ClientServerMonitor
    {
        #region Board result handling

        /// <summary>
        /// Process any board results that may have been updated outside of BCS.Net
        /// </summary>
        /// <returns></returns>
        public async Task<(List<ServerUpdatedResult> updateResults, 
            List<TwinnedBoardResult> externalChanges, 
            ParticipantListModel pairPlayerRankings, 
            ParticipantListModel playerRankings, 
            Dictionary<int, int?> topsPerScoringGroup)>
            ProcessNewExternalBoardResultsAsync(IEnumerable<BridgemateServerType> filter = null, bool reprocess = false)
        {
            // These start empty, so the early return and the scoring-file failure path both hand
            // back empty collections rather than nulls.
            var externalBoardResults = new List<TwinnedBoardResult>();
            var rankings = new ParticipantListModel();
            var playerRankings = new ParticipantListModel();
            var topsPerScoringGroup = new Dictionary<int, int?>();

            /* Only the scoring file keeps track of this info (the data connector does not retain it). 
             * And the scoring file can't be retrieved from the data connector.
             * So we don't ask for new results when the data connector is active. */
            if (!IsDataConnectorInUse)
            {
                // A failure reading the scoring file is only logged and leaves the list empty. The
                // method still reads the session guids and then takes the early "no results"
                // return.
                try
                {
                    // ask for modified eventqueue results, because they'll have their own handling below
                    externalBoardResults = BwsReader.GetUpdatedBoardResults(true);
                }
                catch (Exception ex)
                {
                    CompositeErrorLogger.Error(ex, "Error while retrieving external boardresults from the scoring file.");
                }
            }

            var sessionGuids = new List<string>();
            // Holds the queue position returned with each session's results. Only sessions listed
            // here are acknowledged later, so a session whose position came back null is never
            // accepted.
            var queuePositionsPerSession = new Dictionary<string, int>();

            try
            {
                sessionGuids = BwsReader.GetSessionGuids();
                if (IsDataConnectorInUse)
                {
                    // get updates from data connector
                    foreach (var sessionGuid in sessionGuids)
                    {
                        // The reprocess flag is only passed through here; the results are also
                        // added to the shared list, so they are applied by UpdateBoardResultsAsync
                        // below.
                        var (dataConnectorBoardResults, receivedResultsQueuePosition) = await GetDataConnectorResults(sessionGuid, reprocess);
                        if (receivedResultsQueuePosition != null)
                        {
                            queuePositionsPerSession[sessionGuid] = receivedResultsQueuePosition.Value;
                        }
                        externalBoardResults.AddRange(dataConnectorBoardResults);

                        // we must sending these boardresults AS EVENTS, because otherwise they would reset the start time of boards (in BWSBase.BWSHandleBmWriter).
                        foreach (var result in dataConnectorBoardResults)
                        {
                            BoardEventQueueItem eventQueueItem;
                            // Deleted results become delete events and every other result becomes
                            // a save event. Both use queue position 0 and the ScoringProgram
                            // source.
                            if (result.IsDeleted)
                            {
                                eventQueueItem = new DeleteBoardResultEventQueueItem(result.NorthSouthResult, sessionGuid, 0, B3I_Source.ScoringProgram);
                            }
                            else
                            {
                                eventQueueItem = new SaveBoardResultEventQueueItem(result.NorthSouthResult, sessionGuid, 0, B3I_Source.ScoringProgram);
                            }

                            // If no writer is available, the null-conditional skips the event, but
                            // the result still stays in the list and is applied below.
                            _getWriter.Invoke()?.HandleEventQueueItem(eventQueueItem, true);
                        }
                    }
                }

                var updatedSections = new List<SectionInfo>();
                
                // With nothing collected, nothing is updated, accepted or reset.
                if (!externalBoardResults.Any())
                {
                    DebugLogger.Trace("No new externally updated boardresults.");
                    return (new List<ServerUpdatedResult>(), externalBoardResults, rankings, playerRankings, topsPerScoringGroup);
                }

                // UpdateBoardResultsAsync is called with false and the caller's filter, and its
                // fifth tuple element is discarded. The rankings and tops it returns replace the
                // empty ones declared at the start.
                DebugLogger.Debug($"{externalBoardResults.Count} externally updated boardresults");
                (List<ServerUpdatedResult> updateResults, rankings, playerRankings, topsPerScoringGroup, _) =
                    await UpdateBoardResultsAsync(externalBoardResults, false, filter);

                foreach (var updateResult in updateResults)
                {
                    if (updateResult.Success)
                    {
                        updateResult.UpdatedSections = updatedSections;
                    }
                }

                // If any server update failed, nothing is accepted with the data connector and the
                // scoring file requests are not reset.
                if (updateResults.All(ur => ur.Success))
                {
                    CommunicationResult resultCode;
                    if (IsDataConnectorInUse)
                    {
                        // resultCode starts as Success and turns into TCPConnectionError when any
                        // AcceptResults response is not ResultsWithQueuePosition. Later sessions
                        // are still accepted and logged. For example, with three sessions where
                        // the second returns another type, the code ends as TCPConnectionError,
                        // and the third session is still accepted.
                        resultCode = CommunicationResult.Success;
                        foreach (var sessionGuid in sessionGuids)
                        {
                            if (queuePositionsPerSession.TryGetValue(sessionGuid, out var dataConnectorReceivedDataQueuePosition))
                            {
                                var response = await DataConnectorClient.AcceptResults(sessionGuid, dataConnectorReceivedDataQueuePosition);
                                if (response.DataType != DataConnectorResponseData.ResultsWithQueuePosition)
                                {
                                    resultCode = CommunicationResult.TCPConnectionError;
                                }
                                LogDataConnectorResponse(response, DataConnectorCommunicator.DataConnectorCommandsFromBCS.NotifyQueuePositions);
                            }
                        }
                    }
                    else
                    {
                        // Without the data connector, acknowledging means resetting the update
                        // requests in the scoring file. Success and SuccessAlternative both count
                        // as done below.
                        resultCode = BwsWriter.ResetBoardResultUpdateRequests();
                    }

                    if (resultCode == CommunicationResult.Success || resultCode == CommunicationResult.SuccessAlternative)
                    {
                        DebugLogger.Trace("Reset of extenal boardresult updates completed.");
                    }
                    else
                    {
                        ErrorLogger.Error("Reset of extenal boardresult updates failed.");
                    }
                }

                return (updateResults, externalBoardResults, rankings, playerRankings, topsPerScoringGroup);
            }
            catch (Exception ex)
            {
                // Any exception in the block collapses the outcome into one failed result with
                // server type Invalid and empty changes. Events already handled by the writer
                // before the exception stay handled.
                CompositeErrorLogger.Error(ex);
                var failedResult = new ServerUpdatedResult(BridgemateServerType.Invalid, false, ResultCode.Uncategorized, false);
                return (new List<ServerUpdatedResult> { failedResult }, new List<TwinnedBoardResult>(), new ParticipantListModel(), new ParticipantListModel(), new Dictionary<int, int?>());
            }
        }

        #endregion

        #region TD calls handling

        /// <summary>
        /// Process any td calls that may have been updated outside of BCS.Net
        /// </summary>
        /// <returns></returns>
        public async Task<(List<ServerUpdatedResult> updateResults, List<TDCallModel> externalChanges)>
            ProcessNewExternalTdCallStatusUpdatesAsync(IEnumerable<BridgemateServerType> filter = null, bool reprocess = false)
        {
            var externalTdCalls = new List<TDCallModel>();

            // TD call updates come from the data connector alone, so without it there are none.
            if (!IsDataConnectorInUse)
            {
                return (new List<ServerUpdatedResult>(), externalTdCalls);
            }

            // Session guids come from the section mapping here, not from the scoring file reader
            // as they do for board results.
            var sectionMapping = await GetSectionMapping();
            foreach (var sessionGuid in sectionMapping.GetSessionGuids())
            {
                externalTdCalls.AddRange(await GetDataConnectorTdCallStatusUpdates(sessionGuid, reprocess));
            }

            if (!externalTdCalls.Any())
            {
                DebugLogger.Trace("No new externally updated TD call statuses.");
                return (new List<ServerUpdatedResult>(), externalTdCalls);
            }

            DebugLogger.Info($"{externalTdCalls.Count} externally updated TD call statuses.");
            var updateResults = new List<ServerUpdatedResult>();
            // Calls are updated one at a time in list order. Each call can add several results,
            // one list per server update.
            foreach (var tdCall in externalTdCalls)
            {
                updateResults.AddRange(await _serverCommunicator.UpdateTDCallAsync(tdCall, B3I_Source.ScoringProgram, filter));
            }
            return (updateResults, externalTdCalls);
        }

        #endregion

        #region Handrecord handling

        public async Task<List<ServerUpdatedResult>> UpdateHandrecordsAsync(HandRecordListModel handrecords)
        {
            // The server update starts before the section mapping is awaited, so it runs while the
            // DTOs are built and sent. It is awaited last.
            var asyncServerUpdatedResultListTask = _serverCommunicator.UpdateHandrecordDomainDataAsync(handrecords);

            var sectionMapping = await GetSectionMapping();
            // Each scoring group is sent under its first section letter and that section's session
            // guid. For example, a group covering sections A and B produces DTOs carrying section
            // A and A's guid. Groups with no section or no guid are skipped with a warning.
            var scoringgroups = handrecords.GroupBy(hr => hr.ScoringGroupId).ToList();
            List<HandrecordDTO> dtos = new List<HandrecordDTO>();
            foreach (var scoringGroupHandrecords in scoringgroups)
            {
                var scoringgroup = scoringGroupHandrecords.Key;
                var sections = sectionMapping.GetSectionLettersForScoringGroup(scoringgroup);
                if(!sections.Any())
                {
                    CompositeErrorLogger.Warn($"No sections could be found for scoringgroup with id {scoringGroupHandrecords.Key}");
                    continue;
                }
                var section = sections.First();
                var sessionGuid = sectionMapping.GetSessionGuid(section);
                if (sessionGuid.IsNullOrWhiteSpace())
                {
                    CompositeErrorLogger.Warn($"No session guid could be found for scoringgroup with id {scoringGroupHandrecords.Key}");
                    continue;
                }
                // DTOs that fail Validate are dropped without a log entry.
                dtos.AddRange(scoringGroupHandrecords.Select(hr => hr.ToHandrecordDto(sessionGuid, section)).Where(dto => dto.Validate()));
            }
            // The DTOs are sent even when the list is empty.
            await DataConnectorClient.SendHandrecordsAsync(dtos);

            return await asyncServerUpdatedResultListTask;
        }
        #endregion

        #region DataConnector helpers

        /// <summary>
        /// Returns true exactly when the retry response reports a ConnectionError. Every other
        /// response, and the case where the data connector is not in use, gives false.
        /// </summary>
        public async Task<bool> RetrySendEnqueuedBoardResultsAsync()
        {
            var result = false;
            if (!IsDataConnectorInUse) return result;

            var response = await DataConnectorClient.RetrySendEnqueuedResults();
            // Refused results are reported whatever the retry response was.
            ReportRefusedResults();
            return response.ErrorType == ErrorType.ConnectionError;
        }

        /// <summary>
        /// Each batch taken from TakeRefusedResults becomes one monitoring error under its session
        /// guid, carrying the batch reason. The results are listed as distinct labels, so a result
        /// at section A, table 3, round 2, board 5 reads "A3 round 2 board 5", and repeats of the
        /// same label appear once.
        /// </summary>
        private void ReportRefusedResults()
        {
            foreach (var batch in DataConnectorClient.TakeRefusedResults())
            {
                MonitoringErrors.Add(
                    MonitoringErrorKind.ResultsRefusedByDataConnector,
                    batch.SessionGuid,
                    batch.Results.Select(r => $"{r.SectionLetters}{r.TableNumber} round {r.RoundNumber} board {r.BoardNumber}").Distinct(),
                    batch.Reason
                    );
            }
        }

        #endregion
    }
}
