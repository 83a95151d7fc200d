using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using System.Threading.Tasks.Dataflow;


using BellaLin.Bridgemate3.Infrastructure.Common;
using BellaLin.Bridgemate3.Infrastructure.Interfaces;
using BellaLin.Bridgemate3.Infrastructure.Models;
using BellaLin.Bridgemate3.Infrastructure.Models.CommunicationResults;
using BellaLin.Bridgemate3.Infrastructure.Models.EventQueue;
using static BellaLin.Bridgemate3.Infrastructure.ValueTypes.ServerInfo;

using BellaLin.Bridge;
using BellaLin.Framework;

using BellaLin.Bridgemate3.Infrastructure.Extensions;
using BellaLin.Framework.Net5.Extensions;


using BellaLin.BCS.App.Interfaces;
using BellaLin.BCS.App.Results;

using static BellaLin.BCS.App.AppConvert;

using BM3Infrastructure.Extensions;
using BM3Infrastructure.Enums;

namespace BellaLin.BCS.App
{
    public partial class BridgemateCloudServerCommunicator : BridgemateServerCommunicator, IManageOnlineEvents
    {
        #region Initialization
        #region IServerCommunication implementation
        /// <summary>
        /// Initialize Bridgemate settings asynchronously
        /// </summary>
        /// <param name="sectionLetters">Section letters for identifying which sections are included</param>
        /// <param name="tableNumber">Optional table number</param>
        /// <param name="profileName">Optional profile name</param>
        /// <param name="source">Source of settings (first time or restart)</param>
        /// <returns>Initialization result</returns>
        public async Task<ServerInitializationResult> InitializeBridgemateSettingsAsync(
            string sectionLetters,
            int? tableNumber = null,
            string profileName = "",
            SettingsSource source = SettingsSource.Restart)
        {
            DebugLogger.Trace($"Enter {nameof(InitializeBridgemateSettingsAsync)}");

            await Task.CompletedTask;

            // This method does not initialize anything yet. It always returns the not-implemented
            // result whatever arguments it is given.
            return NotImplementedInitResult(ServerType, nameof(InitializeBridgemateSettingsAsync));
        }
        #endregion

        #region IBridgemateServer implementation

        /// <summary>
        /// Asynchronously updates the domain data related to hand records.
        /// </summary>
        /// <param name="handrecords">The hand record data to be updated. Cannot be null.</param>
        /// <returns>A task that represents the asynchronous update operation. The task result contains a <see cref="ServerUpdatedResult"/> with the outcome of the update.</returns>
        public async Task<ServerUpdatedResult> UpdateHandrecordDomainDataAsync(HandRecordListModel handrecords)
        {
            DebugLogger.Debug($"{nameof(BridgemateCloudServerCommunicator)}.{nameof(UpdateHandrecordDomainDataAsync)}({handrecords.Count} handrecords.)");

            ServerInitializationResult result = await InitializeHandrecordDomainDataAsync(handrecords);
            return new ServerUpdatedResult(result);
        }
        /// <summary>
        /// Asynchronously initializes the domain data interactions for hand records, including retrieving sessions,
        /// merging boardanalysis-objects, and uploading hand record domain data.
        /// </summary>
        /// <param name="handrecords">The hand record data to be initialized. Cannot be null and must at least contain 1 record.</param>
        /// <returns>
        /// A task representing the asynchronous operation. The task result is a <see cref="ServerInitializationResult"/>
        /// object that indicates the outcome of the initialization process.
        /// </returns>
        public async Task<ServerInitializationResult> InitializeHandrecordDomainDataAsync(HandRecordListModel handrecords)
        {
            // Every path that obtains server access releases it in finally. If access is not
            // obtained, the method reports a timeout instead.
            if (await GetServerAccessAsync(caller:  nameof(InitializeHandrecordDomainDataAsync)))
            {
                try
                {
                    DebugLogger.Debug($"{nameof(BridgemateCloudServerCommunicator)}.{nameof(InitializeHandrecordDomainDataAsync)}({handrecords.Count} handrecords.)");

                    // Only sessions marked ShowInApp take part in the hand record upload.
                    List<SessionModel> validSessions = this.DataReader.GetSessionsWithSections()
                        .Where(evt => evt.ShowInApp).ToList();

                    foreach (SessionModel session in validSessions)
                    {
                        var scoreGroupDict = session.Sections.GetScoringGroupMapping();

                        // With no hand records, no session is uploaded and the method still
                        // reports success.
                        if (handrecords.Any())
                        {
                            var hrs = new List<(handrecord hr, boardanalysis boardanalysis)>();
                            foreach (IGrouping<int, HandRecordModel>? gr in handrecords
                                         .GroupBy(hr => hr.ScoringGroupId))
                            {
                                // A scoring group with no mapped section letters gives no hand
                                // records. A group mapped to several sections has its hand records
                                // copied once per section number.
                                foreach (string letter in scoreGroupDict.SafeGet(gr.Key) ?? new List<string>())
                                {
                                    int number = SectionModelMapping.ConvertToSectionNumber(letter);
                                    hrs.AddRange(gr.ConvertToAppHandrecords(number));
                                }
                            }

                            // Upload
                            var uploadHrs = hrs.Select(a => a.hr).ToList();
                            // Only hand records that carry a board analysis contribute one. The
                            // analysis list can therefore be shorter than the hand record list, or
                            // empty.
                            var uploadAnalyzes = hrs.Where(a => a.boardanalysis != null).Select(a => a.boardanalysis).ToList();
                            (bool success, string errorMessage) = await UploadHandRecordsToAppServer(GetId(session.SessionGuid), 
                                true, session.SessionGuid, true, uploadHrs, uploadAnalyzes);
                            // One failed session upload stops the loop and returns an error.
                            // Sessions uploaded earlier in the loop stay uploaded.
                            if (!success)
                            {
                                return InternalErrorInitResult(ServerType, errorMessage, functionName:  nameof(InitializeHandrecordDomainDataAsync));
                            }
                        }
                    }

                    return SuccessInitResult(ServerType, nameof(InitializeHandrecordDomainDataAsync));
                }
                catch (Exception ex)
                {
                    CompositeErrorLogger.Error(ex);
                    return ExternalErrorInitResult(ServerType, ex, nameof(InitializeHandrecordDomainDataAsync));
                }
                finally
                {
                    ReleaseServerAccess();
                }
            }

            return TimeOutResult(ServerType, nameof(InitializeHandrecordDomainDataAsync));
        }
        /// <summary>
        /// Initialize player domain data asynchronously
        /// </summary>
        /// <param name="players">Player list to initialize</param>
        /// <param name="participations">Participations to initialize</param>
        /// <param name="deleteExistingParticipations">Whether to delete existing participations</param>
        /// <param name="sectionIds">Optional section IDs to filter participations</param>
        /// <returns>Tuple containing server type, result code, and message</returns>
        public async Task<(BridgemateServerType, ResultCode, string)> InitializePlayerDomainDataAsync(
            PlayerListModel players,
            ParticipationsListModel participations,
            bool deleteExistingParticipations,
            IEnumerable<string> sectionIds = null)
        {
            try
            {
                // Provide player data and results to server
                if (participations?.Any() == true)
                {
                    bool playerDataResult = UpdatePlayerDataCMS(this.DataReader, participations, deleteExistingParticipations);
                    if (!playerDataResult)
                    {
                        DebugLogger.Debug($"UpdatePlayerDataCMS");
                        return InternalErrorInitResult(ServerType, $"Error updating players", ResultCode.ExternalError, nameof(InitializePlayerDomainDataAsync));
                    }
                }

                return SuccessInitResult(ServerType, nameof(InitializePlayerDomainDataAsync));
            }
            catch (Exception ex)
            {
                ErrorLogger.Error(ex);
                return ExternalErrorInitResult(ServerType, ex, nameof(InitializePlayerDomainDataAsync));
            }
        }

        /// <summary>
        /// Initialize player data asynchronously
        /// </summary>
        /// <param name="players">Player list to initialize</param>
        /// <returns>Tuple containing server type, result code, and message</returns>
        public async Task<(BridgemateServerType, ResultCode, string)> InitializePlayersAsync(
            PlayerListModel players)
        {
            // No players are uploaded while processing is active or when the list is empty. Both
            // cases report the server as not ready rather than as an error.
            if (ProcessStatus == ProcessState.Active || players.Count == 0)
            {
                return ServerNotReadyResultCode();
            }
            try
            {
                bool retVal = UploadPlayerData(players, true);
                if (!retVal)
                {
                    ErrorLogger.Error(new Exception($"Error uploading players. No details available"));
                    return InternalErrorInitResult(ServerType, $"Error uploading players. No details available", ResultCode.ExternalError, nameof(InitializePlayersAsync));
                }
            }
            catch (Exception ex)
            {
                ErrorLogger.Error(ex);
                return ExternalErrorInitResult(ServerType, ex, nameof(InitializePlayersAsync));
            }

            return SuccessInitResult(ServerType, nameof(InitializePlayersAsync));
        }

        /// <summary>
        /// Clear and initialize external player data asynchronously
        /// </summary>
        /// <param name="players">Player list to upload</param>
        /// <param name="clearFirst">Whether to clear existing players first</param>
        /// <returns>Tuple containing server type, result code, and message</returns>
        public async Task<(BridgemateServerType, ResultCode, string)> UploadExternalPlayerData(List<PlayerModel> players, bool clearFirst)
        {
            try
            {
                bool retVal = UploadPlayerData(new PlayerListModel(players), clearFirst);
                if (!retVal)
                {
                    // Results here carry InitializePlayersAsync as the function name, not this
                    // method's name.
                    return InternalErrorInitResult(ServerType, $"Error uploading players. No details available", ResultCode.ExternalError, nameof(InitializePlayersAsync));
                }
            }
            catch (Exception ex)
            {
                ErrorLogger.Error(ex);
                return ExternalErrorInitResult(ServerType, ex, nameof(InitializePlayersAsync));
            }

            return SuccessInitResult(ServerType, nameof(InitializePlayersAsync));
        }

        #endregion
        #region ITableManagement implementation

        /// <summary>
        /// Initialize table domain data asynchronously
        /// </summary>
        /// <param name="bm3Model">BM3 model containing event data</param>
        /// <param name="sectionsToInitialize">Optional sections to initialize</param>
        /// <returns>Server initialization result</returns>
        public async Task<ServerInitializationResult> InitializeTableDomainDataAsync(
            ModelBasedEventData bm3Model,
            IEnumerable<string> sectionsToInitialize = null)
        {
            if (await GetServerAccessAsync(caller:  nameof(InitializeTableDomainDataAsync)))
            {
                try
                {

                    string stringified = sectionsToInitialize == null ? "all sections" : string.Join(", ", sectionsToInitialize);
                    DebugLogger.Debug($"{nameof(BridgemateCloudServerCommunicator)}.{nameof(InitializeTableDomainDataAsync)}({nameof(sectionsToInitialize)}: '{stringified}')");


                    // The flag stays false if the upload fails or throws. It becomes true only
                    // after a successful upload.
                    _isInitialized = false;

                    var includedSectionsByLetter = GetIncludedSections(bm3Model, sectionsToInitialize).ToList();

                    // Determine included sessions to select correct session guids
                    var includedEvents = bm3Model.GetEventsForSections(includedSectionsByLetter).Where(evt => evt.ShowInApp);

                    // Sections are narrowed to those whose session is shown in the app. The
                    // included letters are rebuilt from that set, so rounds and participants from
                    // hidden sessions are left out.
                    var sections = bm3Model.GetSections(section => includedEvents.Any(evt => evt.SessionGuid == section.SessionGuid));
                    includedSectionsByLetter = sections.Select(s => s.SectionLetterId).ToList();

                    var sectionInfos = new List<SectionInfo>();
                    sectionInfos.AddRange(sections.Select(s => ExtractSectionInfo(s)));
                    SectionModelMapping sectionModelMapping = new SectionModelMapping(sections);

                    PlayerListModel modelPlayers = bm3Model.Players;
                    var modelParticipants = bm3Model.GetParticipants(includedSectionsByLetter);

                    (bool success, string? message) = await UploadNewSessionsToAppServer(_appSettings, new SessionListModel(includedEvents),
                        sectionModelMapping,
                        new RoundListModel(bm3Model.GetRounds(r => includedSectionsByLetter.Contains(r.SectionLetterId))),
                        modelParticipants, includedSectionsByLetter);

                    if (!success)
                    {
                        return ExternalErrorInitResult(ServerType, new Exception(message), nameof(InitializeTableDomainDataAsync));
                    }

                    // The sync status becomes InSync only after a successful upload and
                    // Interrupted only on an exception. An upload that returns false leaves it
                    // unchanged.
                    SyncStatus = ServerSyncStatus.InSync;

                    _isInitialized = true;
                    return SuccessInitResult(ServerType, nameof(InitializeTableDomainDataAsync)) with
                    {
                        SectionInfos = sectionInfos
                    };
                }
                catch (Exception ex)
                {
                    DebugLogger.Error(ex);
                    ErrorLogger.Error(ex);
                    SyncStatus = ServerSyncStatus.Interrupted;
                    return ExternalErrorInitResult(ServerType, ex, nameof(InitializeTableDomainDataAsync));
                }
                finally
                {
                    ReleaseServerAccess();
                }
            }

            return TimeOutResult(ServerType, nameof(InitializeTableDomainDataAsync));
        }


        // 1.2.000.303, 1.2.000.306, 1.2.000.337
        /// <summary>
        /// Poll and process new event data 
        /// </summary>
        /// <param name="fromId">Not in use, may be included if API is changed.</param>
        public async Task<List<EventQueueItem>> PollNewEventDataAsync(int? fromId = null)
        {
            // The stopwatch starts on the first call. Because of that, the first real poll happens
            // only after ten seconds have passed.
            if (!_pollTimer.IsRunning)
            {
                _pollTimer.Start();
            }

            if (CancellationToken.IsCancellationRequested)
            {
                // On cancellation the stopwatch stops and any pending poll is dropped. Every later
                // call then returns an empty list without polling.
                _pollTimer.Stop();
                _advancePollTask?.Dispose();
                return new List<EventQueueItem>();
            }

            // Polls are throttled to one every ten seconds: until the stopwatch reaches 10000 ms,
            // an empty list is returned and the server is not contacted. The stopwatch is
            // restarted only when a look-ahead poll finishes, so the interval runs from the end of
            // one poll to the start of the next.
            if (_pollTimer.ElapsedMilliseconds < 10000)
                return new List<EventQueueItem>();

            DebugLogger.Trace($"{nameof(BridgemateCloudServerCommunicator)}.{nameof(PollNewEventDataAsync)}");

            // Only one look-ahead poll runs at a time. The continuation clears _advancePollTask
            // when the poll finishes, so a later call can start a new one; while it is set, calls
            // only drain results that are already queued.
            if (_advancePollTask == null)
            {
                // Store events in local variable so polling terminates, if events are changed
                var events = DataReader.GetSessionsWithSections();
                // The awaited value is the ContinueWith continuation, not the inner poll. The
                // continuation nulls _advancePollTask on completion, so the field is cleared
                // whether the poll succeeded, failed or returned early.
                _advancePollTask = await Task.Run(async () =>
                {
                    // If server access cannot be obtained, the poll returns without touching the
                    // queue. The finally block is skipped, so the stopwatch is not restarted and
                    // the next call retries straight away.
                    if (!await GetServerAccessAsync(caller: nameof(PollNewEventDataAsync)).ConfigureAwait(false))
                    {
                        return;
                    }

                    try
                    {
                        DebugLogger.Trace($"{nameof(BridgemateCloudServerCommunicator)}.{nameof(PollNewEventDataAsync)} (look ahead)");
                        // The first poll after the queue was inactive moves it to GetAll. Later
                        // polls leave QueueStatus as it is.
                        if (QueueStatus == EventQueuStatus.NotSet)
                        {
                            QueueStatus = EventQueuStatus.GetAll;
                        }

                        List<EventQueueItem> items = new List<EventQueueItem>();

                        foreach (SessionModel evnt in events)
                        {
                            (bool success, BoardResultListModel updatedResults, ParticipationsListModel updatedPlayers, _) =
                                await RetrieveAndProcessOnlineData(GetId(evnt.SessionGuid));

                            if (updatedPlayers.Any())
                            {
                                DebugLogger.Debug($"{updatedPlayers.Count} new players entered on App.");
                                updatedPlayers.ForEach(p => NameLogger.Debug((
                                    $"{string.Empty,6}New playernumber from table: " +
                                    $"{p.SectionLetterId,3}{p.TableNumberId,-4} {p.Position,-5} " +
                                    $"playernumber:  {p.PlayerNumberId,-10}")));
                            }
                            else
                            {
                                DebugLogger.Trace($"No new players entered on App");
                            }

                            if (updatedResults.Any())
                            {
                                DebugLogger.Debug($"{updatedResults.Count} new board results entered on App.");
                            }
                            else
                            {
                                DebugLogger.Trace($"No new board results entered on App");
                            }

                            foreach (var player in updatedPlayers)
                            {
                                // Online player numbers are queued before board results for the
                                // same session. This lets a later step see the player data before
                                // the results that depend on it. The -1 argument is passed the
                                // same way for both item kinds.
                                items.Add(new SetPlayerDataEventQueueItem(evnt.SessionGuid, -1, B3I_Source.Online, player));
                            }
                            foreach (var result in updatedResults)
                            {
                                items.Add(new SaveBoardResultEventQueueItem(result, evnt.SessionGuid, -1, B3I_Source.Online));
                            }
                        }

                        if (items.Any())
                        {
                            // All items from one poll are queued as a single list, so one call to
                            // this method returns a whole poll's worth of data. Empty polls queue
                            // nothing.
                            _eventQueueItemsQueue.Enqueue(items);
                        }

                        DebugLogger.Debug($"{nameof(BridgemateCloudServerCommunicator)}.{nameof(PollNewEventDataAsync)} (3)");
                    }
                    catch (Exception ex)
                    {
                        CompositeErrorLogger.Error(ex);
                    }
                    finally
                    {
                        ReleaseServerAccess();
                        // Restarting here, after access is released, starts the ten-second wait
                        // from the end of this poll whether it succeeded or threw.
                        _pollTimer.Restart();
                    }
                })
                .ContinueWith(task => _advancePollTask = null);
            }

            // Each call takes at most one queued batch. If polls produce batches faster than
            // callers drain them, the extra batches wait for later calls. With nothing queued, an
            // empty list is returned, never null.
            _eventQueueItemsQueue.TryDequeue(out var returnList);
            return returnList ?? new List<EventQueueItem>();

        }

        /// <summary>
        /// This calls PollNewEventDataAsync with no arguments, so the same ten-second throttling
        /// and single-batch draining apply.
        /// </summary>
        public async Task<List<EventQueueItem>> GetNewServerDataAsync()
        {
            return await PollNewEventDataAsync();
        }

#if false // repeats RebootServerAsync of BridgemateCloudServerCommunicator.ServerControl.cs
        /// <summary>
        /// Reboot server asynchronously
        /// </summary>
        /// <param name="enableMTP">Whether to enable MTP</param>
        /// <param name="permanentMtpState">Whether MTP state is permanent</param>
        /// <returns>Tuple containing server type, result code, and message</returns>
        public async Task<(BridgemateServerType server, ResultCode code, string message)> RebootServerAsync(
            bool enableMTP = false,
            bool permanentMtpState = false)
        {
            DebugLogger.Trace($"{nameof(BridgemateCloudServerCommunicator)}.{nameof(RebootServerAsync)}." +
                              $"({nameof(enableMTP)} status: {enableMTP}), " +
                              $"({nameof(permanentMtpState)} status: {permanentMtpState})");

            // This method never contacts the server and never takes server access. Both MTP flags
            // are only logged.
            DebugLogger.Trace($"No effect - {nameof(BridgemateCloudServerCommunicator)}.{nameof(RebootServerAsync)}");
            return SuccessInitResult(ServerType, $"{nameof(ServerType)}.{nameof(RebootServerAsync)}");
        }
#endif

        /// <summary>
        /// Soft reset server asynchronously
        /// </summary>
        /// <param name="resetOptions">Reset options</param>
        /// <returns>Tuple containing server type, result code, and message</returns>
        public async Task<(BridgemateServerType, ResultCode, string)> SoftResetAsync(byte resetOptions = 0x00)
        {
            DebugLogger.Trace($"{nameof(BridgemateCloudServerCommunicator)}.{nameof(SoftResetAsync)}." +
                              $"({nameof(resetOptions)} status: 0x{resetOptions:X4})");

            // A timeout of 0 is passed for access here, unlike the other methods. Whether this
            // fails at once when the server is busy depends on GetServerAccessAsync.
            if (await GetServerAccessAsync(0, caller:  nameof(SoftResetAsync)))
            {
                try
                {
                    // Nothing is sent to the server: the method only writes to the console and
                    // reports success. The resetOptions value is only logged.
                    Console.WriteLine("Reboot Server from CMS");

                    return SuccessInitResult(ServerType, nameof(RebootServerAsync));
                }
                catch (Exception ex)
                {
                    ErrorLogger.Error(ex);
                    return ExternalErrorInitResult(ServerType, ex, nameof(RebootServerAsync));
                }
                finally
                {
                    ReleaseServerAccess();
                }
            }

            return TimeOutResult(ServerType, nameof(RebootServerAsync));
        }
#if false // repeats ResetAndRebootAsync of BridgemateCloudServerCommunicator.ServerControl.cs

        /// <summary>
        /// Reset and reboot server asynchronously
        /// </summary>
        /// <returns>Tuple containing server type, result code, and message</returns>
        public async Task<(BridgemateServerType server, ResultCode code, string message)> ResetAndRebootAsync()
        {
            DebugLogger.Trace($"{nameof(BridgemateCloudServerCommunicator)}.{nameof(ResetAndRebootAsync)}");

            if (await GetServerAccessAsync(caller: nameof(ResetAndRebootAsync)))
            {
                try
                {
                    // As with SoftResetAsync, nothing is sent to the server. The method only
                    // writes to the console and reports success while it holds server access.
                    Console.WriteLine("Reboot Server from CMS");

                    return SuccessInitResult(ServerType, nameof(RebootServerAsync));
                }
                catch (Exception ex)
                {
                    ErrorLogger.Error(ex);
                    return ExternalErrorInitResult(ServerType, ex, nameof(RebootServerAsync));
                }
                finally
                {
                    ReleaseServerAccess();
                }
            }

            return TimeOutResult(ServerType, nameof(RebootServerAsync));
        }
#endif

        #endregion
        #endregion 


        #region Extra server operations
#if false // repeats UpdateParticipationsAsync of BridgemateCloudServerCommunicator.ResultUpdates.cs (this one takes the server access its callers already hold)
        /// <summary>
        /// Update participations asynchronously
        /// </summary>
        /// <param name="movements">List of movements</param>
        /// <param name="sectionMapping">Section model mapping</param>
        /// <returns>Tuple containing server type, result code, and message</returns>
        public async Task<(BridgemateServerType server, ResultCode code, string message)> UpdateParticipationsAsync(
            MovementListModel movements,
            SectionModelMapping sectionMapping)
        {
            {
                if (await GetServerAccessAsync(caller:  nameof(UpdateParticipationsAsync)))
                {
                    try
                    {
                        DebugLogger.Debug($"{nameof(BridgemateCloudServerCommunicator)}.{nameof(UpdateParticipationsAsync)}({movements.Count} movements.)");

                        // Assumes all rounds involved are known to server and not ignored
                        // Check uniqueness
                        {
                            // Chronology movements
                            var sessionParticipations = this.DataReader.GetParticipationsForSessionInternal(movements.SessionIdentifier);

                            // Uploading new movements only query!
                            DateTime? dateOfLastMovement = GetDateOfLastMovement(movements.SessionIdentifier);
                            DateTime tt0 = DateTime.Now;
                            var movementsToUpload = new MovementListModel(movements.SessionIdentifier);

                            // The newest client upload time is kept for each round start time. It
                            // serves as a coarse skip test once the exact seat match below has not
                            // matched.
                            var maxParticipationUploadedTimestampDict = this.DataReader.GetParticipationsForSessionInternal(movements.SessionIdentifier)
                                .GroupBy(participation => participation.SessionSegmentStartTime)
                                .ToDictionary(grp => grp.Key, grp => grp.Max(participation =>
                                    participation.ClientUploadTimestamp));

                            foreach (var movement in movements)
                            {
                                // This only logs placements of movement type 0. If such a movement
                                // were not a TablePlacementModel, placement would be null here.
                                if (movement.AppMovementType == 0)
                                {
                                    var placement = movement as TablePlacementModel;
                                    DebugLogger.Trace(
                                        $"Table place '{placement.BoardTableIdentifier}-{placement.Position}', " +
                                        $"round '{placement.SegmentStartTime.ToShortTimeString()}'.");
                                }

                                // If a movement becomes invalid after adding it, it can change the size of BoardTable, when getting next movement. Good thing AllMovements are materialized.
                                if (movement is TablePlacementModel tpm)
                                {
                                    // Ignore existing TablePlacements that has not changed since they where uploaded last.
                                    if (tpm.Status == MovementStatus.PlayerSwitcherRemoved)
                                    {
                                        // This just tells us that the status has been changed.
                                        continue;
                                    }

                                    // A placement that is not a no-play row is skipped if the
                                    // server already holds a participation for the same seat and
                                    // round. That participation must have been uploaded at or
                                    // after the placement's change time.
                                    if (tpm.IsAssignedNoPlayRow == false && sessionParticipations.Any(p =>
                                            p.SectionLetterId == tpm.BoardTable.Section.SectionLetterId &&
                                            p.TableNumberId == tpm.BoardTable.TableNumber &&
                                            p.Position == tpm.Position &&
                                            p.SessionSegmentStartTime == tpm.SegmentStartTime &&
                                            (p.ClientUploadTimestamp >=
                                             tpm.ChangedServerTime)))
                                    {
                                        continue;
                                    }

                                    // Any placement, no-play rows included, is skipped if some
                                    // participation in the same round was uploaded at or after its
                                    // change time. For example, a placement changed at 10:05 is
                                    // skipped when the round's newest upload is 10:06.
                                    if (maxParticipationUploadedTimestampDict.TryGetValue(tpm.SegmentStartTime,
                                            out var upDateTime) &&
                                        upDateTime >= tpm.ChangedServerTime)
                                    {
                                        continue;
                                    }
                                }

                                // Movements that are not table placements are always passed
                                // through.
                                movementsToUpload.Add(movement);
                            }

                            DateTime tt1 = DateTime.Now;
                            DebugLogger.Trace($"{nameof(UpdateParticipationsAsync)}. Processed uploaded timestamps: {(tt1 - tt0).TotalMilliseconds} ms.");

                            // The upload runs only if at least one table placement remains.
                            // Otherwise nothing is sent and success is reported.
                            if (movementsToUpload.TablePlacements.Any())
                            {
                                // Pull out movements for uploading
                                var participations = movementsToUpload.CreateParticipationsFromMovements();
                                var dict = movementsToUpload.GetMovementDictionary();

                                // A null participation list also ends in success without an
                                // upload.
                                if (participations != null)
                                {
                                    DebugLogger.Trace($"{nameof(UpdateParticipationsAsync)}. Created ({participations.Count}) participations.");
                                    var success = await UploadParticipationsToAppServer(
                                        participations,
                                        sectionMapping,
                                        movementsToUpload.ClearEvents,
                                        movementsToUpload.SessionIdentifier);
                                    if (!success.Item1)
                                    {
                                        DebugLogger.Debug($"{nameof(UpdateParticipationsAsync)}. Internal error: ({success.message}).");
                                        // This error result is built without a function name,
                                        // unlike the other results in this method.
                                        return InternalErrorInitResult(ServerType, $"Internal error or missing section mapping: ({success.message}).");
                                    }

                                    return SuccessInitResult(ServerType, nameof(UpdateParticipationsAsync));
                                }

                                return SuccessInitResult(ServerType, nameof(UpdateParticipationsAsync));
                            }

                            return SuccessInitResult(ServerType, nameof(UpdateParticipationsAsync));

                        }
                    }
                    catch (Exception ex)
                    {
                        CompositeErrorLogger.Error(ex, "Error updating participations");
                        return ExternalErrorInitResult(ServerType, ex);
                    }
                    finally
                    {
                        ReleaseServerAccess();
                    }
                }

                return TimeOutResult(ServerType, nameof(UpdateParticipationsAsync));
            }
        }
#endif

        #endregion
    }
}
