using BellaLin.BCS.Net.Application.Common;
using BellaLin.BCS.Net.Application.Common.Interfaces;
using BellaLin.BCS.Net.Application.Net;
using BellaLin.Bridgemate3.Infrastructure.Extensions;
using BellaLin.Bridgemate3.Infrastructure.Interfaces;
using BellaLin.Bridgemate3.Infrastructure.Models;
using BellaLin.Bridgemate3.Infrastructure.Models.EventQueue;
using BellaLin.Framework.WinUI.Interfaces;
using BellaLin.Framework.WinUI.Helpers;
using BellaLin.Framework.Net5.Interfaces;
using BellaLin.Framework.Net5.Logging;
using BellaLin.Framework.WinUI.Viewmodels;
using BellaLin.Framework.Net5.Extensions;
using BM3Infrastructure.Enums;
using System.Diagnostics;
using Task = System.Threading.Tasks.Task;
using BridgemateServerType = BellaLin.Bridgemate3.Infrastructure.ValueTypes.ServerInfo.BridgemateServerType;

#nullable enable
namespace BellaLin.BCS.UI.Viewmodels
{
    public partial class Viewmodel
        : NotifyingObject
        , IDisposable
        , IStoreBoardResultInDatabase
        , ITableManagement
        , INotify
    {
        #region logger

        private static readonly ILoggingService VeldaNiaLogger = App.VeldaNiaLogger;
        public static readonly ILoggingService ErrorLogger = App.ErrorLogger;
        public static readonly ILoggingService DebugLogger = App.DebugLogger;
        public static readonly ILoggingService PerformanceLogger = App.PerformanceLogger;
        public static readonly BellaLin.Framework.Net5.Services.ErrorLogger CommandErrorLogger = new(ErrorLogger);

        private static readonly ILoggingService CompositeErrorLogger = new CompositeLogger([ErrorLogger, DebugLogger]);
        #endregion

        #region private fields
        private static readonly object _isDisposingLock = new();

        private bool UsesExternalPlayerData()
        {
            return UseExternalPlayerData;
        }

        private string GetExternalPlayerDatabasePath()
        {
            return Path.Combine(ExternalPlayerDataFileLocation, _externalPlayerDatabaseName);
        }
        #endregion

        /// <summary>
        /// Applies the changes of one completed synchronization cycle: discards external profile
        /// tweaks when the Bridgemate settings changed, updates the event queue log, refreshes the
        /// monitors (fully or in place), and processes board results, connection events, TD calls
        /// and player registrations.
        /// </summary>
        /// <param name="outcome">
        ///     The outcome of a completed synchronization cycle.
        /// </param>
        /// <returns>True when new board results were processed.</returns>
        private async Task<bool> ApplySynchronizationOutcomeAsync(SynchronizationOutcome outcome)
        {
            bool newResults = false;

            // If the Bridgemate settings changed, discard the external profile tweaks on all active servers.
            if (outcome.TableDomain.BridgemateSettingsChanged)
            {
                // Runs before any refresh so the servers rebuild their content from the changed
                // settings rather than from stale tweaks.
                foreach (var server in ActiveServers())
                {
                    server.DiscardExternalProfileTweaks();
                }
            }

            // Add the new board results to the event queue log and select the last one.
            if (outcome.ExternalBoardResults.NewBoardResults.Any())
            {
                EventQueueLog.AddRange(outcome.ExternalBoardResults.NewBoardResults.Select(br => new ObservableEventQueueLogItem(br)));
                // Selects the last item of the whole log, which is the last new result because
                // AddRange appends in order.
                SetSelectedEventqueueItem(EventQueueLog.Last());
            }

            // The player numbers whose data came from the scoring program.
            var scoringProgramNameNumbers = outcome.NamesFromScoringProgram
                ? outcome.Harvest.SetPlayerNumberEvents
                    .Cast<SetPlayerDataBaseEventQueueItem>()
                    .Concat(outcome.Harvest.SetPlayerDataEvents)
                    .Select(item => item.PlayerNumber)
                    .ToHashSet()
                : null;

            // The path chosen here decides whether names and handrecords are rebuilt with the
            // monitors or patched in place, so the log line records every flag that feeds that
            // choice.
            LogSeatingStep(
                $"cycle takes the {(outcome.NeedsFullRefresh ? "full refresh" : "in place")} path " +
                $"(newTableData: {outcome.TableDomain.NewTableData}, newSession: {outcome.TableDomain.NewSession}, " +
                $"bridgemateSettings: {outcome.TableDomain.BridgemateSettingsChanged}, " +
                $"scoringGroups: {outcome.TableDomain.ScoringGroupsUpdate}); " +
                $"names: {outcome.NewNamesProcessed}, from the scoring program: {outcome.NamesFromScoringProgram}, " +
                $"movement update: {outcome.IsMovementUpdate}");

            if (outcome.NeedsFullRefresh)
            {
                await RefreshUI(outcome.IsMovementUpdate, scoringProgramNameNumbers);
            }
            else
            {
                // No full refresh is needed: update the monitor names and the handrecords in place.
                if (outcome.NewNamesProcessed)
                {
                    await UpdateMonitorNamesInPlace(scoringProgramNameNumbers);
                }

                if (outcome.NewHandrecordsProcessed)
                {
                    await UpdateHandrecordsInPlace();
                }
            }

            // Stops the cycle after the monitor refresh and before board results, connection
            // events, TD calls and registrations are applied, so a cancelled cycle leaves them
            // unprocessed.
            _cancellationToken.ThrowIfCancellationRequested();

            if (outcome.BoardResultsForMonitors.Any())
            {
                newResults = await HandleNewBoardReults(
                    outcome.BoardResultsForMonitors,
                    outcome.Rankings,
                    outcome.PlayerRankings,
                    outcome.TopsPerScoringGroup);
            }

            // this must occur after the table data are updated because otherwise the correct bridgemate pictures do not show
            if (outcome.Harvest.ConnectionEvents.Any())
            {
                HandleConnectionChanges(outcome.Harvest.ConnectionEvents);
            }

            if (outcome.Harvest.TdCallEvents.Any())
            {
                await HandleTdCallEvents(outcome.Harvest.TdCallEvents);
            }

            if (outcome.ExternalTdCalls.NewTdCallStatuses.Any())
            {
                await HandleTdCallModels(outcome.ExternalTdCalls.NewTdCallStatuses);
            }

            // Registrations are applied last, after the refresh has rebuilt the seating they are
            // shown in.
            if (outcome.Harvest.NewPlayerData)
            {
                ApplyPlayerRegistrations(outcome.Harvest.SetPlayerNumberEvents, outcome.Harvest.SetPlayerDataEvents);
            }

            return newResults;
        }

        /// <summary>
        /// Builds the player registration records for the harvested set-player events, shows them,
        /// shows the later round registrations in round one and adds the player log rows.
        /// </summary>
        /// <param name="setPlayerNumberEvents">The set-player-number events of this cycle.</param>
        /// <param name="setPlayerDataEvents">The set-player-data (name) events of this cycle.</param>
        private void ApplyPlayerRegistrations(
            List<SetPlayerNumberEventQueueItem> setPlayerNumberEvents,
            List<SetPlayerDataEventQueueItem> setPlayerDataEvents)
        {
            var registrationRecords =
                PlayerRegistrationRecordBuilder.Build(setPlayerNumberEvents, setPlayerDataEvents, _reader, AddToLog);

            ShowRegistrationRecords(registrationRecords);
            ShowLaterRoundRegistrationsInRoundOne(registrationRecords);

            AddPlayerLogRows(setPlayerNumberEvents
                .Cast<SetPlayerDataBaseEventQueueItem>()
                .Concat(setPlayerDataEvents),
                PlayerCorrectionScope.None);
        }

        #region Helper methods
        /// <summary>
        /// Waits at most 1000 ms for server access; a false result means the caller skips this
        /// cycle instead of blocking.
        /// </summary>
        private async Task<bool> TryObtainLock()
        {
            bool locked = await GetServerAccessAsync(1000, nameof(TryObtainLock));
            if (!locked)
            {
                AddToLog("Could not lock semaphore in SynchronizeServersAndClient", B3I_Source.AppServer, LogCategory.General, LogLevel.Warning);
                return false;
            }
            return true;
        }

        /// <summary>
        /// Rebuilds the table monitor, restores the seating or applies the scoring program changes,
        /// and refreshes the options and content of the active servers.
        /// </summary>
        /// <param name="movementUpdate"></param>
        /// <param name="scoringProgramChangesExcept">
        /// If provided, the changes already known by the scoring program are applied to the cached event data
        /// </param>
        private async Task RefreshUI(bool movementUpdate, IReadOnlySet<string>? scoringProgramChangesExcept = null)
        {
            string refreshReason = _refreshTableMonitor
                ? "Error in previous cycle"
                : "New movement and/or name data";
            AddToLog($"{refreshReason}: tablemonitor will be refreshed.", B3I_Source.AppServer, LogCategory.UI, LogLevel.Info);
            // The monitor refresh is started without awaiting so the session info can load at the
            // same time; it must finish before the seating is restored below.
            Task<bool> refreshTask = RefreshMonitors();

            // Session info only changes with a new movement, so it is skipped for name-only
            // refreshes.
            if (movementUpdate && _reader is not null)
            {
                await SetAllSessionsInfo(_reader);
            }

            await refreshTask;

            if (_reader is not null && CachedEventData is not null)
            {
                // After a movement update the seating is restored as a whole; otherwise only the
                // scoring program changes and the later round seats are applied to the cached
                // data.
                if (movementUpdate)
                {
                    await RestoreSeatingAfterMovementUpdateAsync();
                }
                else
                {
                    if (scoringProgramChangesExcept is not null)
                    {
                        await ApplyScoringProgramChangesAsync(CachedEventData, scoringProgramChangesExcept);
                    }

                    RefreshLaterRoundSeats(CachedEventData);
                }
            }

            // Refresh the server options and reset the content of all active servers.
            foreach (ObservableServer server in ActiveServers())
            {
                await server.RefreshServerOptionsAsync();
            }
            foreach (ObservableServer server in ActiveServers())
            {
                server.ResetServerContent();
            }
        }

        private async Task<bool> HandleNewBoardReults(
            List<TwinnedBoardResult> newBoardResultsForMonitors,
            ParticipantListModel newRankings,
            ParticipantListModel newPlayerRankings,
            Dictionary<int, int?> topPerScoringGroup)
        {
            bool newResults = false;

            var updateTimer = Stopwatch.StartNew();

            try
            {
                // Update the score reader with the new board results
                ScoreReader?.UpdateResults(newBoardResultsForMonitors);

                bool acceptBackupScores = _scoreSettingsManager.AcceptBackupScores;

                // Backup scores are still passed on below; this only tells the user for 10 seconds
                // that they were not processed.
                if (!acceptBackupScores && newBoardResultsForMonitors.Any(br => br.IsBackupScore))
                {
                    // backup scores are not processed: show this to the user
                    DoShowMainUIText(SafeResourceLoader.Instance.GetString("Monitoring_Text_BackupsNotProcessed"), InfoLevel.Warning, true, 10000);
                }

                var allResults = new List<TwinnedBoardResult>();
                // The reader is passed as a delegate so the recalculator sees the current reader
                // rather than the one present when it was built.
                BoardResultSuspicionRecalculator suspicionRecalculator = new(
                    _monitor,
                    () => _reader,
                    _suspicousContractsSettingsManager);

                foreach (var observableSession in DatabaseSessions)
                {
                    // Find the section letters for this session, to filter the board results we need to feed to this session's observable collections
                    var sectionLetters = observableSession.Sections.Select(section => section.Letter).ToList();

                    // Recalculate the suspicion state of the board results for the scoring groups of this session.
                    var res = await suspicionRecalculator.RecalculateAsync(
                        newBoardResultsForMonitors,
                        observableSession.ScoringGroupMapping,
                        acceptBackupScores);

                    var stopwatch = new Stopwatch();
                    stopwatch.Start();
                    observableSession.UpdateBoardResultsAndRankings(
                        res.Where(br => sectionLetters.Contains(br.SectionLetters)).ToList(),
                        newRankings,
                        topPerScoringGroup,
                        newPlayerRankings);
                    stopwatch.Stop();
                    // Only results of this session's own sections are collected, as for the update above,
                    // so the score reader below gets each result from its own session's pass.
                    allResults.AddRange(res.Where(br => sectionLetters.Contains(br.SectionLetters)));
                    AddToLog($"Time to update the observable events: {stopwatch.ElapsedMilliseconds}", B3I_Source.AppServer, LogCategory.Performance, LogLevel.Info);
                }

                // now that we've updated the results for all sessions, update the score reader
                ScoreReader?.UpdateResults(allResults);

                // Keyed on board number only, so a board with a new result in any section has its
                // suspicion refreshed in every section.
                var boardNumbersWithNewResults = newBoardResultsForMonitors.Select(br => br.BoardNumber).ToHashSet();

                // Refresh the calculated suspicion cache for the boards with new results.
                RefreshCalculatedSuspicionCache(boardNumbersWithNewResults);

                // Reapply the calculated suspicion for the boards with new results.
                ReapplyCalculatedSuspicion(boardNumbersWithNewResults);

                // Apply the current suspicion state to the event queue log.
                ApplyCurrentSuspicionToEventQueue();

                // Apply the new board results to all scoring groups of all sessions
                foreach (var scoringGroup in DatabaseScoringGroups)
                {
                    foreach (var boardResult in newBoardResultsForMonitors.Where(r => scoringGroup.Sections.Any(s => s.Letter == r.SectionLetters)))
                    {
                        scoringGroup.UpdateBoardResult(boardResult);
                    }
                }

                // Add the new board results to the server contents of all active servers, so that the UI can show them
                foreach (var server in ActiveServers())
                {
                    await server.AddBoardResultsToServerContentView(newBoardResultsForMonitors.Select(r => (r.SectionLetters, r.TableNumber, r.RoundNumber, r.BoardNumber)));
                }

                // Set only when every step above succeeded; any exception leaves it false.
                newResults = true;

            }
            catch (Exception ex)
            {
                AddToLog(ex.CreateFullErrorMessage(), B3I_Source.AppServer, LogCategory.Error, LogLevel.Error, ex);
                // Make sure the next cycle refreshes the table monitor.
                _refreshTableMonitor = true;
            }

            return newResults;
        }

        private void HandleConnectionChanges(List<ConnectionEventQueueItem> connectionEventsForMonitors)
        {
            var boardNumbersOnline = new List<(string SectionLetters, int TableNumber, B3I_Source Source)>();
            var boardNumbersOffline = new List<(string SectionLetters, int TableNumber, B3I_Source Source)>();

            // First update the gui, based on the information we have in the sessions
            foreach (var observableSession in DatabaseSessions)
            {
                observableSession.UpdateBridgemateConnections(connectionEventsForMonitors);
            }

            var activeServerTypes = ActiveServerTypes()
                .Select(s => (s.ToSource(), s))
                .ToList();
            // Update the bridgemate status for each connection event.
            foreach (var connectionEvent in connectionEventsForMonitors)
            {
                // Only connect and disconnect events are expected; any other connection event type
                // stops the whole handler with an exception.
                var isConnected = connectionEvent switch
                {
                    ConnectEventQueueItem => true,
                    DisconnectEventQueueItem => false,
                    _ => throw new InvalidOperationException("Invalid eventqueitemtype: " + connectionEvent.GetType().Name),
                };

                BridgematesViewmodel.UpdateBridgemateStatus(
                    connectionEvent.SectionLetters,
                    connectionEvent.TableNumber,
                    connectionEvent.Source,
                    isConnected
                    );
            }

            foreach (var serverGroup in connectionEventsForMonitors.GroupBy(ev => ev.Source))
            {
                // SingleOrDefault throws if two active server types map to the same source. When
                // none matches, the default tuple gives BridgemateServerType.Unknown, assumed to
                // be the enum's default, and the group is skipped.
                var serverType = activeServerTypes.SingleOrDefault(ast => ast.Item1 == serverGroup.Key).Item2;
                if (serverType == BridgemateServerType.Unknown)
                {
                    continue;
                }

                var server = GetServer(serverType);
                if (server is null)
                {
                    continue;
                }

                // Each server's own sessions get only the events from that server's source.
                foreach (var observableSession in server.Sessions!)
                {
                    observableSession.UpdateBridgemateConnections(serverGroup);
                }
            }
        }

        /// <summary>
        /// Processes the TD call events of one cycle: notifies the user when a call is made and
        /// stores the TD calls.
        /// </summary>
        /// <param name="tdCallEventsForMonitors">The TD call events of the harvest.</param>
        private async Task HandleTdCallEvents(List<CallTDEventQueueItem> tdCallEventsForMonitors)
        {
            // Start the notification first; it is awaited at the end
            Task notificationTask = tdCallEventsForMonitors
                .Any(call => call.TDCallStatus == TDCallStatus.New)
                ? ShowNotification(SafeResourceLoader.Instance.GetString("Monitoring_Text_TdCall"), InfoLevel.Info, 7000)
                : Task.CompletedTask;

            // update the viewmodel
            if (BridgematesViewmodel != null)
            {
                foreach (var tdCall in tdCallEventsForMonitors)
                {
                    // Stored with the status the event queue gave it: New for a call just made.
                    TDCallModel tdCallModel = new(tdCall);

                    await InsertOrUpdateTDCallAsync(tdCallModel);
                }
            }

            await notificationTask;
        }

        /// <summary>
        /// Processes the TD call models of one cycle: notifies the user when a call is made and
        /// stores the TD calls.
        /// </summary>
        /// <param name="tdCalls">The TD call models of the harvest.</param>
        private async Task HandleTdCallModels(List<TDCallModel> tdCalls)
        {
            // Start the notification first; it is awaited at the end
            Task notificationTask = tdCalls
                .Any(call => call.Status == TDCallStatus.New)
                ? ShowNotification(SafeResourceLoader.Instance.GetString("Monitoring_Text_TdCall"), InfoLevel.Info, 7000)
                : Task.CompletedTask;

            // update the viewmodel
            if (BridgematesViewmodel != null)
            {
                // These models are stored with their own status, as the harvested events are.
                foreach (var tdCall in tdCalls)
                {
                    await InsertOrUpdateTDCallAsync(tdCall);
                }
            }

            await notificationTask;
        }

        #endregion

        /// <summary>
        /// Servers that fail to process data too many times are taken offline, instead of the
        /// whole application.
        /// </summary>
        private void HandleServerCommunicationErrors()
        {
            foreach (ObservableServer server in Servers!)
            {
                // Uninitialized servers are skipped, so a server that was never started is not
                // marked offline.
                if (!server.IsInitialized || !server.HasTooManyCommunicationErrors())
                {
                    continue;
                }

                string serverInfo = server.ServerType.ToString();
                AddToLog($"Server '{serverInfo} has failed to process data too many times and will be taken offline. Please reinitialize this server seperately.'", B3I_Source.AppServer, LogCategory.General, LogLevel.Error);
                // Only this server goes offline; the others and the application keep running. The
                // notification task is not awaited, so the loop does not wait for it.
                server.SyncStatus = ServerSyncStatus.Offline;
                ShowNotification(
                    string.Format(SafeResourceLoader.Instance.GetString("Monitoring_Text_ServerDisabled"), server.ServerType),
                    InfoLevel.Error,
                    7000);
            }
        }

        /// <summary>
        /// Counts the calls and, on every eighth call when a Bridgemate 3 server is present,
        /// synchronizes the timer states of the servers with the application.
        /// </summary>
        private async Task SynchronizeBridgeTimerTime()
        {
            _timerSynchronizationCounter++;

            // The counter reaches 8 before the check passes, so synchronization runs on every
            // eighth call. Without a Bridgemate 3 server the counter keeps growing and is never
            // reset.
            if (_timerSynchronizationCounter > TimerSynchronizationThreshold && HasBridgemate3Server)
            {
                _timerSynchronizationCounter = 0;

                await SynchronizeServerTimerStatesWithApplication();
            }
        }
    }
}
