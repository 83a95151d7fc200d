/*
 * Pushes tournament data from local session models to an app server through the shared
 * _sessionCommunicator. UploadNewSessionsToAppServer is the main path: for each session shown in
 * the app it connects, creates the session, uploads sections and players through
 * UploadSectionsAndPlayersToAppServer, and then uploads movements, in that order. The other
 * methods send hand records, board results, board percentages and rankings for an identified
 * session, or finish every shown session. A missing progress sink is replaced by a Progress with
 * no handler, so Report calls need no null checks, and most failures come back as (false, message)
 * rather than as exceptions.
 */
using BellaLin.BCS.App.Interfaces;
using BellaLin.BCS.App.Results;
using BellaLin.Bridge.Net5.ScoreCalculation;
using BellaLin.Bridgemate3.Infrastructure.Common;
using BellaLin.Bridgemate3.Infrastructure.Interfaces;
using BellaLin.Framework.Net5.SpecialTypes;
using BellaLin.Bridgemate3.Infrastructure.Models;
using Newtonsoft.Json;


namespace BellaLin.BCS.App
{
    public partial class BridgemateCloudServerCommunicator : BridgemateServerCommunicator, IManageOnlineEvents
    {
        internal async Task<(bool success, string errorMessage)> UploadNewSessionsToAppServer(IAppSettings settings,
            SessionListModel events, SectionModelMapping sectionMapping, RoundListModel bm3RoundsWithMovements,
            ParticipantListModel pairsWithPlayers, IEnumerable<string> sectionFilter,
            IProgress<(CommunicationStatus status, string message)> progress = null)
        {
            if (!sectionFilter.Any())
            {
                return (false, "No sections marked for upload to the App server");
            }

            // All is true for an empty list, so an empty session list also takes this early
            // return.
            if (events.All(ev => !ev.ShowInApp))
            {
                return (false, "No events marked for upload to the App server.");
            }
            
            progress ??= new Progress<(CommunicationStatus status, string message)>();
            int communicationErrorNumber = 0;

            pairsWithPlayers ??= new ParticipantListModel();
            bm3RoundsWithMovements ??= new RoundListModel();

            // Combination sections keep only the rounds of table 1. For example, if section B is a
            // combination section with rounds for tables 1 to 3, only B's table-1 rounds stay,
            // while every round of a normal section stays.
            var combiSectionLetters = sectionMapping.GetCombiSections().Select(s => s.SectionLetterId);
            bm3RoundsWithMovements = new RoundListModel(bm3RoundsWithMovements.Where(m =>
                !combiSectionLetters.Contains(m.SectionLetterId) || m.TableNumberId == 1
            ));
            
            try
            {
                // Sessions not shown in the app are skipped. Each shown session gets its own
                // connection and id.
                foreach (SessionModel session in events)
                {
                    if (session.ShowInApp)
                    {
                        string zittingGUID = session.SessionGuid;
                        IdentificationData id = GetId(zittingGUID);

                        progress.Report((CommunicationStatus.Connecting, "Connecting to the app service with endpoint " + _sessionCommunicator.Endpoint));
                            
                        (bool success, string message, Exception ex) = await _sessionCommunicator.InitializeCommunication(id);
                        // On a failed connection the whole method returns at once, so later
                        // sessions are not uploaded. ex may be null, and then the message is null
                        // too.
                        if (!success)
                        {
                            progress.Report((CommunicationStatus.Failed, ex?.Message));
                            DebugLogger.Error(ex?.Message);
                            ErrorLogger.Error(ex?.Message);
                            return (false, ex?.Message);
                        }
                        else
                        {
                            progress.Report((CommunicationStatus.Success, ""));
                        }

                        progress.Report((CommunicationStatus.UploadingSession, session.Name));
                        DebugLogger.Info("Start uploading session to app server; GUID=" + session.SessionGuid);

                        // CreateSession reports success and whether the session already exists as
                        // separate flags, so both are checked below.
                        var (upload1Success, exists1, message1) = await _sessionCommunicator.CreateSession(
                            id: id,
                            name: session.Name,
                            sessionDateTime: session.EventDate,
                            bcsVersion: AppUtil.Version3);

                        if (!upload1Success)
                        {
                            // On failure the three digits inside the closing "(nnn)" before the
                            // message's final line break are read as the error number; a shorter
                            // message makes Substring throw, which the outer catch turns into a
                            // failed result. If parsing fails, the number stays 0.
                            int.TryParse(message1.Substring(message1.Length - 4 - Environment.NewLine.Length, 3), out communicationErrorNumber);
                        }

                        // The error number is added to the log only when the session was neither
                        // created nor already present.
                        DebugLogger.Info(
                            $"Session uploaded to Bridgemate app server; GUID={zittingGUID}; " +
                            $"success={upload1Success} " +
                            $"exists={exists1} {(upload1Success | exists1 ? "" : $"error={communicationErrorNumber}")}");

                        // An existing session counts as success here, so its sections, players and
                        // movements are uploaded again.
                        CommunicationStatus status = exists1 ? CommunicationStatus.SessionAlreadyExists : CommunicationStatus.UploadingSessionFailed;
                        if (upload1Success || status == CommunicationStatus.SessionAlreadyExists)
                        {
                            progress.Report((CommunicationStatus.Success, ""));
                        }
                        else
                        {
                            // If creation failed and the session did not already exist, the parsed
                            // error number is reported and the method stops with the server
                            // message.
                            progress.Report((status, communicationErrorNumber.ToString()));
                            if (status != CommunicationStatus.SessionAlreadyExists)
                            {
                                return (false, message1);
                            }
                        }

                        // section, player, movements betreffen zum Teil nur Reise-Mitchells. 
                        // Bei Initialisisiering der Datenbank mit Hilfe der API wird hierfür für jede Reise automatisch ein Rondentabelle angelegt.
                        // Ansonsten hinge die Reihenfolge dann davon ab, wer zuerst hochgeladen wird. Sicherheitshalber zwingen wir diese Reihenfolge ab hier. 
                        (bool success, string errorMessage) uploadSessionResult;

                        // Declared outside the block so it can still be used by the movement
                        // upload after the block.
                        List<movement> appMovements;
                        {
                            progress.Report((CommunicationStatus.UploadingSectionsAndPlayers, ""));

                            // Only sections that are in the filter are uploaded. Players are then
                            // limited to those sections' letters, so no pair from a filtered-out
                            // section is sent.
                            var sections = session.Sections.Where(s => sectionFilter.Contains(s.SectionLetterId));
                            var sectionLetters = sections.Select(section => section.SectionLetterId).ToList();
                            ParticipantListModel sectionPairsWithPlayers = new ParticipantListModel(pairsWithPlayers
                                .Where(pair => sectionLetters.Contains(pair.SectionLetterId)).ToList());

                            // A failed section and player upload is reported and ends the upload
                            // before any movements are sent.
                            uploadSessionResult = await UploadSectionsAndPlayersToAppServer(id, sections,
                                sectionMapping, sectionPairsWithPlayers);
                            if (!uploadSessionResult.success)
                            {
                                progress.Report((CommunicationStatus.UploadingSectionsAndPlayersFailed, uploadSessionResult.errorMessage ?? ""));
                                return (false, uploadSessionResult.errorMessage);
                            }
                            
                            // Player-relatierte App-Objects
                            var moRounds = bm3RoundsWithMovements
                                .Where(bm3Round => sectionLetters.Contains(bm3Round.SectionLetterId)).ToList();

                            appMovements = AppConvert.ConvertToAppMovements(moRounds, sectionMapping).ToList();
                        }
                        progress.Report((CommunicationStatus.UploadingMovements, "Uploaded"));

                        // This second call carries only movements, so it runs after sections and
                        // players are in place.
                        uploadSessionResult =
                            await _sessionCommunicator.InitializeSession(id, movements: appMovements);
                        // A failed movement upload is reported and logged but does not stop the
                        // loop, so the method can still return true afterwards.
                        progress.Report((uploadSessionResult.success ? CommunicationStatus.UploadingSectionsAndPlayersSucceeded
                            : CommunicationStatus.UploadingSectionsAndPlayersFailed,
                            !uploadSessionResult.success ? uploadSessionResult.errorMessage ?? "" : ""));

                        DebugLogger.Info(
                            $"Movement uploaded; GUID={zittingGUID}; colmovement.count={appMovements.Count}; success={uploadSessionResult.success}");
                    }
                }

                // Reached once every shown session has been processed without an early return.
                return (true, "");
            }
            catch (Exception ex)
            {
                // Any exception from the loop, including the Substring parse on a short message,
                // is logged to both loggers and returned as a failed result.
                DebugLogger.Error(ex);
                ErrorLogger.Error(ex);
                return (false, ex.Message);
            }
        }

        internal async Task<(bool success, string errorMessage)> UploadSectionsAndPlayersToAppServer(
            IdentificationData id,
            IEnumerable<SectionModel> sections,
            SectionModelMapping sectionMapping,
            ParticipantListModel pairsWithPlayers)
        {
            List<section> appSections = AppConvert.ConvertToAppSections(sections).ToList();
            List<player> appPlayers = AppConvert.ConvertToAppPlayers(pairsWithPlayers,
                sectionMapping).ToList();

            return await _sessionCommunicator.InitializeSession(id: id, sections: appSections, players: appPlayers);
        }

        internal async Task<(bool success, string errorMessage)> UploadHandRecordsToAppServer(
            IdentificationData id, bool writeToAppLog, string zittingGUID, bool includeHandEvaluation,
            List<handrecord> handrecords, List<boardanalysis> boardanalyses = null, IProgress<(CommunicationStatus status, string message)> progress = null)
        {
            try
            {
                // The progress sink is replaced inside the try, so any exception from Report is
                // also turned into a failed result.
                progress ??= new Progress<(CommunicationStatus status, string message)>();

                // Hand records and board analyses go in one call, and boardanalyses may be passed
                // through as null.
                progress.Report((CommunicationStatus.UploadingHandrecords, ""));
                (bool success, string errorMessage) boardRecordsUploaded = await _sessionCommunicator.InitializeSession(
                    id: id, handrecords: handrecords, boardAnalyses: boardanalyses);
                progress.Report((boardRecordsUploaded.success ? CommunicationStatus.UploadingHandrecordsSucceeded : CommunicationStatus.UploadingHandrecordsFailed,  
                    boardRecordsUploaded.success ? "Upload succeeded" : "Upload failed with error: " + boardRecordsUploaded.errorMessage));

                // writeToAppLog only controls this log line. zittingGUID is used only in the log,
                // while the target session comes from id.
                if (writeToAppLog)
                {
                    DebugLogger.Info($"Hand records uploaded; GUID={zittingGUID}; colhandrecord.count={handrecords.Count}; success={boardRecordsUploaded.success}");
                }
                return boardRecordsUploaded;
            }
            catch (Exception ex)
            {
                DebugLogger.Error(ex);
                ErrorLogger.Error(ex);
                return (false, ex.Message);
            }
        }

        internal async Task<(bool success, string errorMessage)> UploadBoardResultsToAppServer(
            bool writeToAppLog, IdentificationData id,
            List<boardresult> boardResults = null,
            IProgress<(CommunicationStatus status, string message)> progress = null)
        {
            

            boardResults ??= new List<boardresult>();

            try
            {
                progress ??= new Progress<(CommunicationStatus status, string message)>();
                progress.Report((CommunicationStatus.UploadingBoardResults, ""));
                // An empty list is treated as a failure, so callers get false even though nothing
                // went wrong on the server.
                if (boardResults.Any())
                {
                    progress.Report((CommunicationStatus.UploadingBoardResults, ""));
                    (bool uploadSucceeded, string message) uploadBoardResultResult =
                        await _sessionCommunicator.UpdateBoardResults(id: id, boardResults: boardResults);
                    // The server message is shown in progress only on failure, but it is returned
                    // in both cases.
                    progress.Report((uploadBoardResultResult.uploadSucceeded ? CommunicationStatus.UploadingBoardResultsSucceeded : CommunicationStatus.UploadingBoardResultsFailed,
                        uploadBoardResultResult.uploadSucceeded ? "" : uploadBoardResultResult.message));

                    if (writeToAppLog)
                    {
                        DebugLogger.Debug(
                            $"Board results uploaded; GUID={id.InternalId}; " +
                            $"colboardresults.count={boardResults.Count}; " +
                            $"succes{uploadBoardResultResult.uploadSucceeded}");
                    }
                    return (uploadBoardResultResult.uploadSucceeded, uploadBoardResultResult.message);
                }
                else
                {
                    return (false, "No boardresults");
                }
            }
            catch (Exception ex)
            {
                // This method logs through CompositeErrorLogger, while the other methods in this
                // class write to DebugLogger and ErrorLogger separately.
                CompositeErrorLogger.Error(ex);
                return (false, ex.Message);
            }
        }        

        /// <summary>
        /// Runs synchronously, unlike the methods above, and sends no progress reports.
        /// </summary>
        internal (bool success, string errorMessage) UploadBoardPercentagesToAppServer(
            IdentificationData id, List<BoardPercentage> percentages)
        {
            try
            {
                // Unlike board results, an empty percentage list is still sent to the server.
                percentages ??= new List<BoardPercentage>();

                var result = _sessionCommunicator.UpdateBoardPercentages(id: id, boardPercentages: percentages);
                // The communicator's result object is unpacked into the tuple shape used by the
                // other upload methods.
                return (result.Success, result.ResultMessage);
            }
            catch (Exception ex)
            {
                DebugLogger.Error(ex);
                ErrorLogger.Error(ex);
                return (false, ex.Message);
            }
        }

        internal (bool success, string errorMessage) UploadRankingsToAppServer(
            IdentificationData id, List<ranking> rankings)
        {
            try
            {
                // The rankings list is passed on unchanged, including null.
                return _sessionCommunicator.UpdateSessionRankings(id: id, sessionRankings: rankings);
            }
            catch (Exception ex)
            {
                DebugLogger.Error(ex);
                ErrorLogger.Error(ex);
                return (false, ex.Message);
            }
        }

        /// <summary>
        /// Returns nothing, so each session's outcome is visible only through progress reports and
        /// the debug log.
        /// </summary>
        internal async Task FinishSessionInAppServer(IdentificationData id, SessionListModel events,
            IProgress<(CommunicationStatus status, string message)> progress = null)
        {
            progress ??= new Progress<(CommunicationStatus status, string message)>();
            
            var eventGuid = id.InternalId;

            IEnumerable<SessionModel> shownEvents = events.Where(e => e.ShowInApp);
            // Every shown session is finished separately. A failed connection for one session is
            // reported and the loop moves on to the next.
            foreach (SessionModel session in shownEvents)
            {
                // The connection below is made with id as it stands: the incoming InternalId on
                // the first pass and the previous session's GUID after that. InternalId is
                // switched to this session's GUID only just before FinishSession.
                eventGuid = session.SessionGuid;

                (bool success, string message, Exception ex) initializeCommunicationResult = await _sessionCommunicator.InitializeCommunication(id); 
                
                // Connecting is reported only after the connection attempt has already returned.
                progress.Report((CommunicationStatus.Connecting, ""));
                
                if (initializeCommunicationResult.success)
                {
                    progress.Report((CommunicationStatus.FinishingSession, ""));
                    // The change to id.InternalId is not undone, so it carries into the next
                    // iteration and remains after the loop.
                    id.InternalId = eventGuid;
                    var (success, result) = await _sessionCommunicator.FinishSession(id);
                    progress.Report((success ? CommunicationStatus.FinishingSessionSucceeded : CommunicationStatus.FinishingSessionFailed,
                        success ? "" : result));
                    
                    DebugLogger.Info($"Finish session; GUID={eventGuid}; success={success}");
                }
                else
                {
                    // Only the exception message is reported on failure, and it is null when no
                    // exception was returned.
                    progress.Report(
                        (CommunicationStatus.Failed,
                            initializeCommunicationResult.ex?.Message));
                }
            }
        }
    }
}
