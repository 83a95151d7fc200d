/*
 * Moves handrecords, scoring groups and added sessions from the scoring program's data connector
 * into the local files through BwsWriter, pushes the changes to the connected servers through
 * _serverCommunicator, and only then accepts the data on the connector. Handrecords come from
 * whichever of three places first has work: the connector, the queued event items, or section
 * requests read through BwsReader. Scoring group updates and added sessions are polled per guid,
 * and a failed scoring-group write is retried across polls by a per-session attempt counter. Board
 * result write failures are counted per server the same way. When attempts run out, an error is
 * logged and a MonitoringErrors entry is added. Paths that change sections set _sectionMapping to
 * null.
 */
using BM3Infrastructure;
using BM3Infrastructure.Enums;
using BellaLin.Bridge.Net5.Domain;
using BellaLin.Bridgemate.DataConnector.ScoringProgramClient;
using BellaLin.Bridgemate.DataConnectorClasses;
using BellaLin.Bridgemate.DataConnectorClasses.Communication;
using static BellaLin.Bridgemate.DataConnectorClasses.DataConnectorCommunicator;
using BellaLin.Bridgemate.DataConnectorClasses.Interfaces;
using BellaLin.Bridgemate.DataConnectorClasses.SharedDTO;
using BellaLin.Bridgemate3.Infrastructure;
using BellaLin.Bridgemate3.Infrastructure.Extensions;
using BellaLin.Bridgemate3.Infrastructure.Interfaces;
using BellaLin.Bridgemate3.Infrastructure.Models;
using BellaLin.Bridgemate3.Infrastructure.Models.CommunicationResults;
using BellaLin.Bridgemate3.Infrastructure.Models.EventQueue;
using static BellaLin.Bridgemate3.Infrastructure.ValueTypes.ServerInfo;
using BellaLin.Framework.Net5.Extensions;
using BellaLin.Framework.Net5.Interfaces;
using System.Text.Json;

namespace BellaLin.BCS.Net.Application.Common;

public partial class ClientServerMonitor
{
    /// <summary>
    /// Accepts any data connector init data. 
    /// This works because the domain data read here is the same as what is represented in the
    /// .NET structs. 
    /// </summary>
    /// <returns>True if the init data was true, false if anything else happened.</returns>
    public async Task<bool> AcceptDataConnectorInitData()
    {
        // The response is logged whatever it holds, and the method returns true only when its
        // DataType is Data; NoData and error responses give false.
        BcsResponse initData = await DataConnectorClient.AcceptInitData();
        LogDataConnectorResponse(initData, DataConnectorCommandsFromBCS.GetInitData);
        return initData.DataType == DataConnectorResponseData.Data;
    }

    /// <summary>
    /// Accepts any data connector continue data.
    /// This works because the domain data read here is the same as what is represented in the
    /// .NET structs. 
    /// </summary>
    /// <returns>True if the init data was true, false if anything else happened.</returns>
    public async Task<bool> AcceptDataConnectorContinueData()
    {
        BcsResponse continueData = await DataConnectorClient.AcceptContinueData();
        LogDataConnectorResponse(continueData, DataConnectorCommandsFromBCS.GetContinueData);
        // As with init data, any DataType other than Data gives false, even though the response
        // was still logged.
        return continueData.DataType == DataConnectorResponseData.Data;
    }

    public bool LastUpdateHadBridgemateSettingsChange { get; private set; }

    /// <summary>
    /// Works in three stages and returns after the first that has work: connector handrecords, then
    /// queued event items plus section requests from the local files. Queued items are pushed to
    /// servers even when no section request follows.
    /// </summary>
    public async Task<List<ServerUpdatedResult>> UpdateHandrecordDomainData()
    {
        SectionModelMapping sectionMapping = await GetSectionMapping();
        List<ServerUpdatedResult> updateResults = new();
        HashSet<string> updatedMiddleManSections = new();
        HandRecordListModel dataConnectorHandrecords = await GetDataConnectorHandrecords(sectionMapping);
        if (dataConnectorHandrecords.Any())
        {
            // Stays true only if every scoring group's local write succeeds; a failed group clears
            // it, but the loop goes on, so the other groups are still written.
            bool updated = true;
            foreach (IGrouping<int, HandRecordModel> scoringGroup in dataConnectorHandrecords.GroupBy(hr => hr.ScoringGroupId))
            {
                IEnumerable<string> sectionLetters = sectionMapping.GetSectionLettersForScoringGroup(scoringGroup.Key);
                // Letters from all groups are gathered so that acceptance below reaches every
                // session the connector handrecords touched.
                updatedMiddleManSections.AddRange(sectionLetters);
                IEnumerable<BridgeHandrecord> handrecords = scoringGroup.Select(hr => hr.GetHandrecord());
                if (!BwsWriter.AddOrUpdateHandrecords(sectionLetters, handrecords, B3I_Source.ScoringProgram).Success)
                {
                    updated = false;
                }
            }
            // All connector handrecords go to the servers in one call, whatever the outcome of the
            // local writes.
            List<ServerUpdatedResult> results = await _serverCommunicator.UpdateHandrecordDomainDataAsync(dataConnectorHandrecords);
            // The connector is told to accept only when both the local writes and every server
            // result succeeded; otherwise nothing is accepted and the server results are still
            // returned.
            if (updated && results.All(r => r.Success))
            {
                List<string> sessionGuids = sectionMapping.GetSessionGuids(updatedMiddleManSections);
                foreach (string sessionGuid in sessionGuids)
                {
                    await DataConnectorClient.AcceptHandrecords(sessionGuid);
                }
            }
            return results;
        }

        var queuedHandrecords = new HandRecordListModel();
        // Each queued item is removed; items not defined by a scoring group, or lacking its id,
        // are dropped without being sent.
        while (_newHandrecordEventqueueItems.TryPop(out HandrecordBoardEventQueueItem? item))
        {
            if (item.IsDefinedByScoringGroup && item.ScoringGroupId.HasValue)
            {
                var handrecord = new HandRecordModel(
                    item.ScoringGroupId.Value,
                    item.BoardNumber,
                    item.Source,
                    item.HandRecord);
                queuedHandrecords.Add(handrecord);
            }
        }
        foreach (IGrouping<B3I_Source, HandRecordModel> sourceGroup in queuedHandrecords.GroupBy(hrm => hrm.Source))
        {
            // One server call per source, with the source mapped to its server type; these results
            // are not added to the returned list.
            await _serverCommunicator.UpdateHandrecordDomainDataAsync(new HandRecordListModel(sourceGroup), null, sourceGroup.Key.ToServerType());
        }

        var hrSections = BwsReader.GetHandrecordUpdateRequests();
        // With no section requests, an empty list is returned even if queued handrecords were sent
        // above.
        if (!hrSections.Any())
        {
            return new List<ServerUpdatedResult>();
        }

        List<string> distinctHrSections = hrSections.Select(hr => hr.SectionLetterId).Distinct().ToList();
        ISet<int> scoringGroupIds = sectionMapping.GetScoringGroupIds(distinctHrSections);
        // Ids below 1 are logged with their sections and removed. Example: sections A and B
        // mapping to 3 and 0 log id 0 for section B, and only group 3 is processed.
        HashSet<int> invalidScoringGroupIds = scoringGroupIds.Where(sId => sId < 1).ToHashSet();
        if (invalidScoringGroupIds.Any())
        {
            IEnumerable<string> invalidSections = distinctHrSections.Where(s => sectionMapping.GetScoringGroupId(s) < 1);
            ErrorLogger.Error($"Invalid scoringGroupId(s): {string.Join(",", invalidScoringGroupIds)} " +
                $"for sections {string.Join(",", invalidSections)}.");
            scoringGroupIds = scoringGroupIds.Except(invalidScoringGroupIds).ToHashSet();
        }

        foreach (int scoringGroupId in scoringGroupIds)
        {
            // Only the group's first section letter is used to read its handrecords; a group with
            // no letters is skipped.
            var sectionLetterId = sectionMapping.GetSectionLettersForScoringGroup(scoringGroupId).FirstOrDefault();
            if (sectionLetterId is not null)
            {
                List<HandRecordModel> hrRequests = BwsReader.GetHandrecordsForSection(sectionLetterId, true, false);
                // Each pass adds its results to updateResults, so the results of every scoring
                // group with a section are returned.
                updateResults.AddRange(await _serverCommunicator.UpdateHandrecordDomainDataAsync(new HandRecordListModel(hrRequests)));
            }
        }

        // The request is reset after all groups are served. Success or Skipped returns the
        // collected results; any other outcome replaces them all with one failed Bridgemate2
        // result carrying FileWriteErrorOccurred.
        CommunicationResult result = BwsWriter.ResetHandrecordRequest();
        switch (result)
        {
            case CommunicationResult.Success:
            case CommunicationResult.Skipped:
                return updateResults;
        }

        var fileWriteError = new ServerUpdatedResult(BridgemateServerType.Bridgemate2, false, ResultCode.FileWriteErrorOccurred);
        return new[] { fileWriteError }.ToList();
    }

    protected async Task<List<ServerUpdatedResult>> UpdateSectionsAsync(IEnumerable<BridgemateServerType>? filter)
    {
        // _sectionMapping is set to null before the sessions are read; filter is passed on to
        // choose which server types receive the sections.
        _sectionMapping = null;
        var sesList = BwsReader.GetSessionsWithSections();
        return await _serverCommunicator.UpdateSectionsAsync(new SessionListModel(sesList), filter);
    }

    /// <summary>
    /// Polls for updates of Section.Scoringgroup and accepts the section once the following are done:
    /// writing the updated scoring group files and updating the open sections accordingly.
    /// </summary>
    protected async Task<bool> HandleScoringGroupUpdates(IEnumerable<string> sessionGuids)
    {
        // No polling happens without a data connector, and the result is false.
        if (!IsDataConnectorInUse)
        {
            return false;
        }

        var responses = new List<BcsResponse>();
        bool updated = false;
        foreach (string guid in sessionGuids)
        {
            var scoringGroupUpdate = await DataConnectorClient.PollForSectionUpdateDataAsync(guid);
            responses.Add(scoringGroupUpdate);
            // Marks that the poll returned usable data; the catch block relies on it so that only
            // a received update is retried or accepted after an exception.
            bool received = false;
            try
            {
                // DataAccessError is logged here because the skip below passes over it without
                // further logging.
                if (scoringGroupUpdate.DataType == DataConnectorResponseData.DataAccessError)
                {
                    LogDataConnectorResponse(scoringGroupUpdate, DataConnectorCommandsFromBCS.GetSectionUpdateData);
                }
                // A mismatched command throws before received is set, so the catch neither retries
                // nor accepts it.
                if (scoringGroupUpdate.RequestCommand != DataConnectorCommandsFromBCS.GetSectionUpdateData)
                {
                    throw new InvalidOperationException($"Invalid command: '{scoringGroupUpdate.RequestCommand}' " +
                                                        $"where {DataConnectorCommandsFromBCS.GetSectionUpdateData}' was expected.");
                }

                if (scoringGroupUpdate.DataType == DataConnectorResponseData.NoData ||
                    scoringGroupUpdate.DataType == DataConnectorResponseData.DataAccessError ||
                    scoringGroupUpdate.DataType == DataConnectorResponseData.Error)
                {
                    continue;
                }
                received = true;

                _sectionMapping = null;
                LogDataConnectorResponse(scoringGroupUpdate, DataConnectorCommandsFromBCS.GetSectionUpdateData);
                // Null deserialization becomes an empty list, which is then accepted without
                // setting updated.
                List<ScoringGroupDTO> scoringGroups = JsonSerializer.Deserialize<List<ScoringGroupDTO>>(scoringGroupUpdate.SerializedData) ?? new();
                bool failed = false;
                // The first failing write stops all further processing for this session. Deleted
                // groups remove the orphaned group; other groups write each section with the
                // group's scoring method.
                foreach (ScoringGroupDTO scoringGroup in scoringGroups)
                {
                    if (scoringGroup.IsDeleted)
                    {
                        failed = !BwsWriter.DeleteOrphanedScoringGroup(scoringGroup.ScoringGroupNumber);
                    }
                    else
                    {
                        foreach (SectionDTO section in scoringGroup.Sections)
                        {
                            var update = SectionUpdateDTO.CreateFromSectionDTO(section, scoringGroup.ScoringMethod);
                            failed = !BwsWriter.UpdateScoringGroup(update);
                            if (failed) { break; }
                        }
                    }
                    if (failed) { break; }
                }

                // Servers are refreshed even after a failed write, so whatever was written reaches
                // them: partial-update servers get sections, the others a full initialization with
                // results.
                if (scoringGroups.Any())
                {
                    await UpdateSectionsAsync(Communicator.PartialUpdateSupportingServers);
                    await InitializeConnectedServersAsync(includeResults: true, resetUpdateRequest: false, false, Communicator.NoPartialUpdateSupportingServers);
                }

                // Accepting after a failed write would silently drop the update, so the
                // update is left unaccepted for a bounded number of retries instead.
                if (failed && RetryScoringGroupUpdateLater(guid, "could not be written"))
                {
                    continue;
                }
                // The attempt counter is cleared whenever the update is accepted, including after
                // retries run out, so the session's next update starts counting from zero.
                _scoringGroupUpdateAttempts.Reset(guid);
                scoringGroupUpdate = await DataConnectorClient.AcceptSectionUpdateData(guid);
                // True once any session had a non-empty list written without failure.
                updated |= scoringGroups.Any() && !failed;
            }
            catch (Exception e)
            {
                CompositeErrorLogger.Error(e);
                // After an exception on received data, the update is left for a retry unless
                // attempts are exhausted, in which case it is accepted and so discarded; an
                // exception from that accept is only logged.
                if (received && !RetryScoringGroupUpdateLater(guid, "could not be processed"))
                {
                    try
                    {
                        await DataConnectorClient.AcceptSectionUpdateData(guid);
                    }
                    catch (Exception e2) { CompositeErrorLogger.Error(e2); }
                }
            }
        }

        return updated;
    }

    /// <summary>
    /// Decides whether a failed scoring-group write is retried on a later poll and records
    /// the outcome for monitoring: a retry is logged as a warning, give-up as an error plus
    /// a monitoring entry. Returns true when the write should be retried.
    /// </summary>
    private bool RetryScoringGroupUpdateLater(string sessionGuid, string failure)
    {
        // The counter is keyed by session guid; attemptsMade is reported in both the warning and
        // the error.
        if (_scoringGroupUpdateAttempts.RetryLater(sessionGuid, out int attemptsMade))
        {
            CompositeErrorLogger.Warn(
                $"The scoring group update for session '{sessionGuid}' {failure} " +
                $"at attempt {attemptsMade}. Will try again.");
            return true;
        }

        CompositeErrorLogger.Error(
            $"The scoring group update for session '{sessionGuid}' {failure} in {attemptsMade} " +
            $"attempts and is discarded. BCS's own matchscore calculation may still use the " +
            $"previous scoring groups; the scoring program's ranking is unaffected. Have the " +
            $"scoring program send its scoring groups again.");
        // The entry lists no items, since the whole session update is discarded.
        MonitoringErrors.Add(
            MonitoringErrorKind.ScoringGroupUpdateDiscarded,
            sessionGuid,
            Array.Empty<string>(),
            failure);
        return false;
    }

    /// <summary>
    /// Decides whether board results that could not be stored are left for the source
    /// server to redeliver, or are given up on and recorded for monitoring.
    /// Returns true when the batch should be left for redelivery.
    /// </summary>
    public bool RetryBoardResultWritesLater(BridgemateServerType server, IReadOnlyList<string> failedWrites)
    {
        // Counts consecutive failures per server; a true result means the batch is kept for the
        // server to redeliver.
        if (_boardResultWriteAttempts.RetryLater(server, out int attemptsMade))
        {
            CompositeErrorLogger.Warn(
                $"{failedWrites.Count} board result(s) from {server} could not be stored at " +
                $"attempt {attemptsMade}; the batch is left for the server to redeliver.");
            return true;
        }

        CompositeErrorLogger.Error(
            $"{failedWrites.Count} board result(s) from {server} could not be stored in {attemptsMade} " +
            $"attempts and are given up on: {string.Join(", ", failedWrites)}.");
        // The entry carries the failed writes so they can be identified after being given up on.
        MonitoringErrors.Add(
            MonitoringErrorKind.BoardResultsNotStored,
            server.ToString(),
            failedWrites,
            $"Not stored in {attemptsMade} attempts.");
        return false;
    }

    /// <summary>Clears a server's result-write failure streak once a batch stored cleanly.</summary>
    public void BoardResultWritesSucceeded(BridgemateServerType server)
    {
        // Only a clean batch clears the streak, so intermittent failures keep accumulating until
        // one succeeds.
        _boardResultWriteAttempts.Reset(server);
    }

    /// <summary>
    /// Handles a session added by the scoring program: validates the payload, writes the
    /// session, and accepts the event once the session was written.
    /// </summary>
    protected async Task<bool> HandleAddedSessions(string eventGuid)
    {
        // No polling happens without a data connector, and the result is false.
        if (!IsDataConnectorInUse)
        {
            return false;
        }
        var sessionAdditionRequest = await DataConnectorClient.PollForAddedSessionAsync(eventGuid);
        try
        {
            if (sessionAdditionRequest.DataType == DataConnectorResponseData.DataAccessError)
            {
                LogDataConnectorResponse(sessionAdditionRequest, DataConnectorCommandsFromBCS.GetAddedSessionData);
            }
            // A mismatched command throws and is caught below, returning false without acceptance.
            if (sessionAdditionRequest.RequestCommand != DataConnectorCommandsFromBCS.GetAddedSessionData)
            {
                throw new InvalidOperationException($"Invalid command: '{sessionAdditionRequest.RequestCommand}' " +
                                                    $"where {DataConnectorCommandsFromBCS.GetAddedSessionData}' was expected.");
            }

            // No data and error responses return false and leave the event unaccepted.
            if (sessionAdditionRequest.DataType == DataConnectorResponseData.NoData ||
                sessionAdditionRequest.DataType == DataConnectorResponseData.DataAccessError ||
                sessionAdditionRequest.DataType == DataConnectorResponseData.Error)
            {
                return false;
            }

            AddSessionDTO? sessionAdd = JsonSerializer.Deserialize<AddSessionDTO>(sessionAdditionRequest.SerializedData);
            if (sessionAdd == null)
            {
                return false;
            }
            // An invalid payload is logged with its validation messages and not accepted, so it is
            // neither written nor acknowledged.
            if (!sessionAdd.Validate())
            {
                CompositeErrorLogger.Warn("Invalid data for new session: " + string.Join(", ", sessionAdd.ValidationMessages));
                return false;
            }

            _sectionMapping = null;
            LogDataConnectorResponse(sessionAdditionRequest, DataConnectorCommandsFromBCS.GetAddedSessionData);
            // The return value of the write decides both acceptance and the method's result.
            var updated = BwsWriter.AddSession(sessionAdd);

            if (updated)
            {
                // The accept call is started without awaiting so it runs while servers are
                // updated; it is awaited at the end so its outcome is observed before returning.
                var sessionPostRequest = DataConnectorClient.AcceptAddedSessionData(eventGuid);
                if (Communicator.PartialUpdateSupportingServers.Any())
                {
                    // Partial-update servers receive only the new session, read back in full after
                    // the write; other servers are fully reinitialized.
                    ModelBasedEventData fullSession = BwsReader.GetFullSession(sessionAdd.Session.SessionGuid);
                    await AddSessionToConnectedServersAsync(fullSession, Communicator.PartialUpdateSupportingServers);
                }
                if (Communicator.NoPartialUpdateSupportingServers.Any())
                {
                    await InitializeConnectedServersAsync(includeResults: true, resetUpdateRequest: false, false, Communicator.NoPartialUpdateSupportingServers);
                }

                await sessionPostRequest;
            }

            return updated;
        }
        catch (Exception e)
        {
            // Any exception, including a mismatched command or failed deserialization, is logged
            // and reported as false.
            CompositeErrorLogger.Error(e);
            return false;
        }
    }
}
