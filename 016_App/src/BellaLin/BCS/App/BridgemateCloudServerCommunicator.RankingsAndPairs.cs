using BM3Infrastructure.Enums;
using BellaLin.Bridgemate3.Infrastructure.Common;
using BellaLin.Bridgemate3.Infrastructure.Models;
using BellaLin.Bridgemate3.Infrastructure.ValueTypes;
using static BellaLin.Bridgemate3.Infrastructure.ValueTypes.ServerInfo;
using BellaLin.BCS.App.Interfaces;
using BellaLin.Framework.Net5;
using BellaLin.Framework.Net5.Interfaces;
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Threading.Tasks;

namespace BellaLin.BCS.App
{
    /// <summary>
    /// Communicator to upload session data to the App Server and download results from there.
    /// </summary>
    public partial class BridgemateCloudServerCommunicator : BridgemateServerCommunicator, IManageOnlineEvents
    {
        /// <summary>
        /// The communication status of the session
        /// </summary>
        public enum CommunicationStatus
        {
            /// <summary>The communication status is not set</summary>
            NotSet,
            /// <summary>Connection to the server</summary>
            Connecting,
            /// <summary>Creating a session</summary>
            UploadingSession,
            /// <summary>Uploading sections</summary>
            UploadingSectionsAndPlayers,
            /// <summary>Uploading handrecords</summary>
            UploadingHandrecords,
            /// <summary>Uploading movements</summary>
            UploadingMovements,
            /// <summary>Uploading board results</summary>
            UploadingBoardResults,
            /// <summary>Creating a session failed</summary>
            UploadingSessionFailed,
            /// <summary>Uploading sections and players succeeded</summary>
            UploadingSectionsAndPlayersSucceeded,
            /// <summary>Uploading sections and players failed</summary>
            UploadingSectionsAndPlayersFailed,
            /// <summary>Uploading handrecords succeeded</summary>
            UploadingHandrecordsSucceeded,
            /// <summary>Uploading handrecords failed</summary>
            UploadingHandrecordsFailed,
            /// <summary>Uploading board results succeeded</summary>
            UploadingBoardResultsSucceeded,
            /// <summary>Uploading board results failed</summary>
            UploadingBoardResultsFailed,
            /// <summary>Uploading board percentages</summary>
            UploadingBoardPercenetages,
            /// <summary>'Closing' a session</summary>
            FinishingSession,
            /// <summary>'Closing' a session succeeded</summary>
            FinishingSessionSucceeded,
            /// <summary>'Closing' a session failed</summary>
            FinishingSessionFailed,
            /// <summary>Downloads results</summary>
            DownloadingOnlineResults,
            /// <summary>All data uploaded and stored at the server</summary>
            Success,
            /// <summary>Failed to connect to or to upload to the server</summary>
            Failed,
            /// <summary>Tried to create a session but it already exists</summary>
            SessionAlreadyExists,
            /// <summary>Internal error</summary>
            Error,
        }
        /// <summary>The queu from which to get TD-calls from the online app</summary>
        public enum EventQueuStatus { 
            /// <summary>The queu is not set</summary>
            NotSet, 
            /// <summary>Get all TD-calls for this session</summary>
            GetAll, 
            /// <summary>Get new TD-calls since we last asked</summary>
            GetNew 
        }
        /// <summary>
        /// Updates the RankingData in the app
        /// </summary>
        /// <param name="participants"></param>
        /// <returns></returns>
        public async override Task<(BridgemateServerType, ResultCode, string)> UpdateRankings(ParticipantListModel participants = null)
        {
            DebugLogger.Debug($"{nameof(BridgemateCloudServerCommunicator)}.{nameof(UpdateRankings)}; {participants?.Count} rankings.");
            try
            {
                // The server-access gate is taken inside the try, so the finally releases it even
                // when waiting timed out; in UpdateTDCall and UploadExternalPlayerData it is taken
                // before the try, so a timeout returns without a release.
                if (!await GetServerAccessAsync(caller: nameof(UpdateRankings))) { return TimeOutResponse(ServerType, nameof(UpdateRankings)); }
                // A null list still walks every session, but the empty list yields no rankings, so
                // nothing is uploaded and the call reports success.
                participants ??= new ParticipantListModel();
                // Only sessions flagged to show in the App are uploaded; the list is materialised
                // once before any upload starts.
                foreach (var session in DataReader.GetSessionsWithSections().Where(evt => evt.ShowInApp).ToList())
                {
                    List<ranking> rankings = new();
                    // Rankings are built per scoring group, so sections scored together share one
                    // ranking; e.g. sections A and B in group 1 and C in group 2 give two
                    // conversions, one over the A+B participants and one over C.
                    foreach (var gr in session.Sections.GroupBy(s => s.ScoringGroupId))
                    {
                        List<string> sectionLetters = gr.Select(sg => sg.SectionLetterId).ToList();
                        // A participant whose section letter belongs to no section of this session
                        // is left out of every ranking.
                        ParticipantListModel appParticipations = new(participants.Where(p => sectionLetters.Contains(p.SectionLetterId)));
                        rankings.AddRange(AppConvert.ConvertToAppRankings(appParticipations));
                    }
                    // A session without any matching participants is skipped rather than sent an
                    // empty ranking list.
                    if (rankings.Any())
                    {
                        var result = UploadRankingsToAppServer(GetId(session.SessionGuid), rankings);
                        // The first failing session stops the loop; sessions already uploaded stay
                        // on the server and later sessions are not sent.
                        if (!result.success) { return InternalErrorResponse(ServerType, result.errorMessage, ResultCode.AppServerError, nameof(UpdateRankings)); }
                    }
                }
                return SuccessResponse(ServerType, nameof(UpdateRankings));
            }
            catch (Exception ex)
            {
                BridgemateServerCommunicator.DebugLogger.Error(ex);
                BridgemateServerCommunicator.ErrorLogger.Error(ex);
                return ExternalErrorResponse(ServerType, ex, nameof(UpdateRankings));
            }
            finally { ReleaseServerAccess(); }
        }
        /// <summary>Just adds a request to the data queue, does not assume to contact the App server</summary>
        /// <param name="tdCall">TDCall in App format</param>
        /// <returns></returns>
        public async override Task<(BridgemateServerType, ResultCode, string)> UpdateTDCall(TDCallModel tdCall)
        {
            if (!await GetServerAccessAsync(caller: nameof(UpdateTDCall))) { return TimeOutResponse(ServerType, nameof(UpdateTDCall)); }
            try
            {
                // Only open TD-calls are forwarded; any other status is answered as not supported
                // and nothing is queued.
                if (tdCall.Status != TDCallStatus.Open) { return NotImplementedResponse(ServerType, nameof(UpdateTDCall)); }
                List<tdcall> list = [AppConvert.ConvertToAppTDCall(tdCall)];
                // The session is found through the call's section letter, so the call lands in the
                // session that owns that section.
                var sessionGuid = DataReader.GetSessionGuid(tdCall.SectionLetterId);
                // This only queues the call; the reply is Enqueued, not Success, because the App
                // server has not been contacted yet.
                _sessionCommunicator.UpdateTDCall(GetId(sessionGuid), list);
                return EnqueuedResponse(ServerType, nameof(UpdateTDCall));
            }
            catch (Exception ex)
            {
                CompositeErrorLogger.Error(ex);
                return ExternalErrorResponse(ServerType, ex, nameof(UpdateTDCall));
            }
            finally { ReleaseServerAccess(); }
        }
        /// <summary>Uploads the participations of all sections to the App server</summary>
        /// <param name="sectionMapping">Not used; the mapping is read from the data reader</param>
        /// <param name="clearFirst">Not supported yet</param>
        /// <returns>A result message from <seealso cref="ResultCode"/></returns>
        public async override Task<(BridgemateServerType, ResultCode, string)> UploadExternalPlayerData(SectionModelMapping sectionMapping = null, bool clearFirst = false)
        {
            // The trace names InitializePlayersAsync rather than this method.
            DebugLogger.Trace($"Enter {nameof(InitializePlayersAsync)}");
            // Clearing first is checked before the access gate, so this refusal never waits on or
            // holds server access.
            if (clearFirst) return NotImplementedResponse(ServerType, nameof(UploadExternalPlayerData));
            if (!await GetServerAccessAsync(caller: nameof(UploadExternalPlayerData))) return TimeOutResponse(ServerType, nameof(UploadExternalPlayerData));
            try
            {
                // An empty movement list is passed, so only participations are uploaded; the
                // sectionMapping argument is replaced by the mapping read from the data reader.
                return await UpdateParticipationsAsync(new MovementListModel(), DataReader.GetSectionMapping(true, false));
            }
            catch (Exception ex)
            {
                CompositeErrorLogger.Error(ex);
                return ExternalErrorResponse(ServerType, ex, nameof(UploadExternalPlayerData));
            }
            finally { ReleaseServerAccess(); }
        }

        public async override Task<(BridgemateServerType, ResultCode, string)> UpdateSectionsAsync(SectionModelMapping mapping = null)
        {
            DebugLogger.Debug($"Enter {nameof(UpdateSectionsAsync)}");
            // Awaiting a completed task keeps the async signature while the method always answers
            // not supported.
            await Task.CompletedTask;
            return NotImplementedResponse(ServerType, nameof(UpdateSectionsAsync));
        }

        public async override Task<(BridgemateServerType, ResultCode, string)> UpdateServerAsync()
        {
            DebugLogger.Debug($"Enter {nameof(UpdateServerAsync)}");
            await Task.CompletedTask;
            return NotImplementedResponse(ServerType, nameof(UpdateServerAsync));
        }

        /// <summary>Uploads the pairs with their players of every session shown in the App</summary>
        /// <param name="sectionMapping">Mapping of the sections</param>
        /// <param name="include">Optional filter on the pairs to upload</param>
        /// <returns>A result message from <seealso cref="ResultCode"/></returns>
        private async Task<(BridgemateServerType ServerType, ResultCode ResultCode, string ResultMessage)> UploadPairsAsync(SectionModelMapping sectionMapping, Func<ParticipantModel, bool> include = null)
        {
            // Only sessions shown in the App take part; all pairs are read once and split per
            // session by section letter.
            var sessions = DataReader.GetSessionsWithSections().Where(evt => evt.ShowInApp).ToList();
            var pairs = DataReader.GetPairsWithPlayers();
            foreach (var session in sessions)
            {
                var sectionLetters = session.GetSectionLetters();
                ParticipantListModel sessionPairs = new(pairs.Where(p => sectionLetters.Contains(p.SectionLetterId) && (include is null || include(p))).ToList());
                // With a filter, a session with no matching pairs is skipped; without a filter, a
                // session is uploaded even when it has no pairs.
                if (include != null && sessionPairs.Count == 0) continue;
                DebugLogger.Debug($"{nameof(UploadPairsAsync)}: {sessionPairs.Count} pair(s) of session {session.SessionGuid} to the App.");
                // An empty section list is sent, so this upload carries pairs and players but no
                // section data.
                var (ok, errormessage) = await UploadSectionsAndPlayersToAppServer(GetId(session.SessionGuid), new List<SectionModel>(), sectionMapping, sessionPairs);
                // The first failing session ends the upload; earlier sessions have already been
                // sent.
                if (!ok) { return InternalErrorResponse(ServerType, errormessage, ResultCode.AppServerError, nameof(UploadPairsAsync)); }
            }
            return SuccessResponse(ServerType, nameof(UploadPairsAsync));
        }
    }
}
