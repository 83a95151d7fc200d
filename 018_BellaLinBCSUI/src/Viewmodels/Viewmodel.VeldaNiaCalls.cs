/*
 * Opens, closes and tracks an event database, and starts, stops and reboots the Bridgemate App
 * cloud server and the other servers. Opening an event is a two-step path: GetDatabaseFile
 * resolves a path and builds a reader/writer pair and event id, and OpenSelectedBwsEvent stores
 * them, points the monitor at the file and refreshes every server. CloseEventAsync clears the
 * event's cached state and can report a detached status to the data connector. StartCloudServer
 * and RemoveCloudServer add and remove the app server and its monitor communicator together.
 * GetCurrentRoundFromModelData infers a section's current round from the results recorded so far.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Threading;
using System.Threading.Tasks;
using BM3Infrastructure.Enums;
using BellaLin.BCS.App;
using BellaLin.BCS.Net.Application.Common.Interfaces;
using BellaLin.BCS.Net.Application.Common.Settings;
using BellaLin.BCS.UI.Pickers;
using BellaLin.BCS.UI.Settings;
using BellaLin.BCS.UI.Support;
using BellaLin.Bridgemate.DataConnectorClasses;
using BellaLin.Bridgemate.DataConnectorClasses.SharedDTO;
using BellaLin.Bridgemate3.DapperBwsProvider;
using BellaLin.Bridgemate3.Infrastructure.Extensions;
using BellaLin.Bridgemate3.Infrastructure.Helpers;
using BellaLin.Bridgemate3.Infrastructure.Interfaces;
using BellaLin.Bridgemate3.Infrastructure.Models;
using BellaLin.Bridgemate3.Infrastructure.ValueTypes;
using BellaLin.Framework.Net5.Extensions;
using BellaLin.Framework.Net5.Interfaces;
using BellaLin.Framework.WinUI.Commands;
using BellaLin.Framework.WinUI.Helpers;
using BellaLin.Framework.WinUI.Interfaces;
using BellaLin.Framework.WinUI.Viewmodels;
namespace BellaLin.BCS.UI.Viewmodels{
    public partial class Viewmodel : NotifyingObject, IDisposable, IStoreBoardResultInDatabase, ITableManagement, INotify
    {
        /// <summary>
        /// Any non-null tuple member replaces the current reader, writer or event guid, and a null
        /// member keeps the previous one. An early return or failure still reaches the finally
        /// block, which clears IsInitializing and the status text.
        /// </summary>
        private async Task OpenSelectedBwsEvent(
            bool reset, 
            (string path, IBwsReader reader, IBwsWriter writer, string eventId) parameters, 
            bool completeInitialization = true)
        {
            try
            {
                await DoShowMainUITextAsync(SafeResourceLoader.Instance.GetString("Events_Status_Loading"));
                var path = parameters.path;
                _reader = parameters.reader ?? _reader;
                _writer = parameters.writer ?? _writer;
                CurrentDataConnectorEventGuid = parameters.eventId ?? CurrentDataConnectorEventGuid;
                // A null reader from GetDatabaseFile, after a picker cancel or a failed open, ends
                // the method here without touching DatabasePath.
                if (_reader is null || _writer is null || path.IsNullOrWhiteSpace()) return;
                DatabasePath = path;
                // If the monitor rejects the path, the file is reported as corrupt and the method
                // returns, but DatabasePath has already been set to it.
                try { _monitor.SetClientDataPath(path, false); }
                catch(Exception e) { CompositeErrorLogger.Error(e); await Notifier.Notify(string.Format(SafeResourceLoader.Instance.GetString("Events_Text_Corrupt"), path)); return; }
                _externalInfoSettings.CurrentSessionFile = path;
                await _monitor.ResetCloseRequest();
                HasError = false;
                Thread.Sleep(1); 
                // The loop walks a copied list, so the awaited refreshes do not enumerate the
                // Servers collection itself.
                var list = Servers.ToList();
                foreach (var server in list) await server.RefreshServerOptionsAsync();
                // Full initialization and the log entry happen only when no event data is cached.
                // If data is already cached, it is kept as it is.
                if (CachedEventData is null) { if (completeInitialization) { await CompleteEventInitializationAsync(reset, false, StartUpTabItem.Unspecified); } AddToLog($"Opened database '{DatabasePath}'.", B3I_Source.BCS, LogCategory.Events, LogLevel.Info); }
            }
            catch (Exception e)
            {
                CompositeErrorLogger.Error(e);
            }
            finally
            {
                IsInitializing = false;
                ResetMainUIText();
            }
        }
        /// <summary>
        /// In data connector mode nothing happens. Otherwise recent events become session models,
        /// entries with an empty file name are dropped, and the rest feed the event selection
        /// viewmodel.
        /// </summary>
        private async Task SelectRecentFileBasedEventsAsync(string possiblePath = null)
        {
            if (UseDataConnector) return;
            await Task.CompletedTask;
            try
            {
                var recentEvents = _recentEventInformation.Select(re => re.ToSessionModel()).ToList();
                recentEvents = recentEvents.Where(ses => ses.FullFilename != "").ToList();
                CreateEventSelectionViewmodel(recentEvents);
            }
            catch (Exception e)
            {
                CompositeErrorLogger.Error(e);
            }            
        }
        public bool CanSelectEvent(string databaseFile) => !HasEventBeenLoaded && !_isLookingForInitOrContinueData;
        /// <summary>
        /// Resolves a path into a reader, writer and event id. A blank or missing path asks the
        /// user through PickFile, and with no picker the nulls come straight back. Only a path with
        /// the classic extension, compared after upper-casing both strings, gets a reader and
        /// writer. A path ending in the SQLite extension, or with any other extension, returns
        /// nulls.
        /// </summary>
        private async Task<(string path, IBwsReader reader, IBwsWriter writer, string eventId)> GetDatabaseFile(string path)
        {
            IBwsWriter writer = null;
            IBwsReader reader = null;
            string eventId = null;
            if (path.IsNullOrWhiteSpace() || !File.Exists(path))
            {
                if (PickFile is null) return (path, reader, writer, eventId);
                await DoShowMainUITextAsync(SafeResourceLoader.Instance.GetString("Events_Status_SelectingFile"));
                path = await PickFile(new PickFileOptions { Title = SafeResourceLoader.Instance.GetString("Events_Picker_BwsFile"), SettingsIdentifier = "BCS.SelectBws", FileTypeFilter = [_classicBwsExtension] });
            }
            if (path.IsNullOrWhiteSpace())return (path, reader, writer, eventId);
            if (!path.EndsWith(_sqliteExtension))
            {
                if (path.ToUpper().EndsWith(_classicBwsExtension.ToUpper()))
                {
                    try
                    {
                        await DoShowMainUITextAsync(SafeResourceLoader.Instance.GetString("Events_Status_OpeningFile"));
                        // One communicator serves as both reader and writer. The external player
                        // data flag and path are passed as delegates, so they are read when the
                        // communicator needs them, not fixed at construction.
                        var nativeBwsMerger = new DapperBwsCommunicator(new Bm2ToBm3Converter(ScoreSettingsManager.Instance), path, ScoreSettingsManager.Instance, 
                            () => UseExternalPlayerData, 
                            () => Path.Combine(ExternalPlayerDataFileLocation, _externalPlayerDatabaseName));
                        reader = nativeBwsMerger;
                        writer = nativeBwsMerger;
                        // Uses the file's first session guid, or a new upper-case undashed guid
                        // when the file has no sessions.
                        eventId = reader.GetSessionGuids().FirstOrDefault() ?? Guid.NewGuid().ToUpperCaseUndashedString();
                    }
                    catch(Exception e)
                    {
                        // All three results are cleared so the caller sees a null reader and
                        // stops. The user gets an error notification naming the path.
                        CompositeErrorLogger.Error(e);
                        reader = null;
                        writer = null;
                        eventId = null;
                        await Notifier.Notify(string.Format(SafeResourceLoader.Instance.GetString("Events_Text_Corrupt"), path), SafeResourceLoader.Instance.GetString("Events_Title_Corrupt"), InfoLevel.Error, false, false);
                    }
                }
            }
            return (path, reader, writer, eventId);
        }
        public AsyncCommand<string> CloseEventCommand { get; set; }
        /// <summary>
        /// Does nothing unless an event is loaded. Otherwise it clears cached data, seats,
        /// sessions, scoring groups and suspected boards, resets the player round to 1 and the path
        /// to empty, and raises DatabaseChanged. The _reader and _writer fields are left as they
        /// are.
        /// </summary>
        public async Task CloseEventAsync(string forget)
        {
            if (!HasEventBeenLoaded) return;
            await Task.CompletedTask;
            CachedEventData = null;
            Seats.Clear();
            SelectedPlayerRound = 1;
            CurrentDataConnectorEventGuid = null;
            var oldDatabasePath = DatabasePath;
            DatabasePath = string.Empty;
            DatabaseSessions.Clear();
            DatabaseScoringGroups.Clear();
            _calculatedSuspectedBoards.Clear();
            BoardResultsOverview.RebuildSectionFilters();
            DatabaseChanged?.Invoke(this, EventArgs.Empty);
            _externalInfoSettings.CurrentSessionFile = string.Empty;
            // The case-insensitive text "FORGET" makes the data connector report a running service
            // with no event guid and an empty session list.
            if (forget.ToUpper() == "FORGET")
            {
                var dataConnected = new BCSManagementResponseDTO
                {
                    IsRunning = true,
                    ScoringFilePath = _reader?.GetFullDbPath() ?? "Reader was closed, scoring file path unknown.",
                    DataConnectorFilePath = DataConnectorCommunicator.FullDatabasePath,
                    EventGuid = null,
                    SessionInformation = Array.Empty<SessionInfoDTO>()
                };
                await _monitor.DataConnectorClient.SetStatusInfo(dataConnected);
            }
            AddToLog($"Database '{oldDatabasePath}' closed.", B3I_Source.BCS, LogCategory.BoardMovement, LogLevel.Info);
            RaiseEventLoadingStatusPropertyChanged();
            BridgematesViewmodel = null;
        }
        /// <summary>
        /// Besides returning the result, it sets the command's disabled reason. "Nothing to close"
        /// takes precedence over "monitoring active", and the reason is empty when closing is
        /// allowed.
        /// </summary>
        private bool CanCloseEvent(string irrelevant)
        {
            if (CloseEventCommand is not null)
            {
                CloseEventCommand.DisabledReason = !HasEventBeenLoaded ? SafeResourceLoader.Instance.GetString("Events_Reason_NothingToClose") :
                   IsMonitoring ? SafeResourceLoader.Instance.GetString("Events_Reason_CloseNeedsNoMonitoring") : "";

            }
            return HasEventBeenLoaded && !IsMonitoring;
        }
        /// <summary>
        /// Reads false when no event is loaded or no reader exists. Otherwise it asks the reader
        /// whether any session is marked for cloud upload. The setter flags every listed session,
        /// and only with a writer does it also mark or unmark the database and refresh
        /// CanBridgematePlayBeConfigured.
        /// </summary>
        public bool ShowSessionsInApp
        {
            get
            {
                return !HasEventBeenLoaded ? false : _reader?.HaveAnySessionsBeenMarkedForCloudUpload() ?? false;
            }
            set
            {
                foreach (ObservableSession os in DatabaseSessions) os.Session.ShowInApp = value;
                if (_writer is null)
                    OnPropertyChanged(); else 
                {
                    if (value) _writer.MarkSessionForCloudUpload(); else _writer.UnmarkSessionForCloudUpload();
                    OnPropertyChanged();
                    OnPropertyChanged(nameof(CanBridgematePlayBeConfigured));
                }
            }
        }
        /// <summary>
        /// _cloudServerIsInitializing blocks re-entry: a call arriving while another is still
        /// awaiting returns at once. The finally block resets the flag even on failure.
        /// </summary>
        private async Task StartCloudServer([CallerMemberName] string caller = "")
        {
            if (_cloudServerIsInitializing) return;
            _cloudServerIsInitializing = true;
            try
            {
                DebugLogger.Debug($"Enter StartCloudServer from {caller}");
                if (!CanStartCloudServer())
                {
                    AddToLog($"Bridgemate App could not be started.", B3I_Source.BCS, LogCategory.Cloud, LogLevel.Error);
                    return;
                }
                var connector = new CloudSessionCommunicator(
                    _appSettingsManager, _cancellationToken, true);
                // The reader and writer are passed as delegates, so the cloud communicator always
                // uses whichever database is open when it calls them.
                var cloud = new BridgemateCloudServerCommunicator(_appSettingsManager,
                    () => _writer, () => _reader,
                    connector, _cancellationToken,
                    ErrorLogger, DebugLogger);
                var server = new ObservableAppServer(this, new ServerInfo
                {
                    ServerType = ServerInfo.BridgemateServerType.BridgematePro,
                    Channel = _appSettingsManager.AppEndpointIndex,
                    CommandVersion = 1
                }, cloud, ApplicationSettingsManager.Instance, async t => await InitializeServersAsync([t]), async () => await RefreshMonitors(), CommandErrorLogger, ()=>Notifier)
                {
                    UriSource = "../Images/Servers/App.ico"
                                };
                // The server gets the local event manager only if a score file writer already
                // exists.
                if (ScoreFileWriter is not null) server.UpdateLocalEventManager(ScoreFileWriter);
                await server.RefreshServerOptionsAsync();
                // Maps the endpoint index to a label: 1 gives "Dev", 3 gives "Production", and any
                // value outside 1–3 gives "?".
                server.PortDescription = _appSettingsManager.AppEndpointIndex switch
                {
                    1 => "Dev",
                    2 => "Test",
                    3 => "Production",
                    _ => "?"
                };
                // The server is added and synchronized with the current sessions before its
                // communicator joins the monitor, and the connection timer starts only if it is
                // not already running.
                AddServer(server);
                await server.CheckSynchronizationAsync(GetSessions());
                _monitor.AddCommunicator(cloud);
                UpdateCommandStatuses();
                UpdateServerProperties();
                AddToLog("Bridgemate App started", B3I_Source.BCS, LogCategory.Cloud, LogLevel.Debug);
                if (!_connectionTimer.IsEnabled)
                {
                    StartConnectionTimer();
                }
            }
            catch (Exception e)
            {
                CompositeErrorLogger.Error(e);
            }
            finally { _cloudServerIsInitializing = false; }
        }
        /// <summary>
        /// Undoes StartCloudServer. The monitor's communicator is removed by server type, then the
        /// server object is removed if one is found.
        /// </summary>
        private void RemoveCloudServer()
        {
            if (!CanStopCloudServer())
            {
                AddToLog($"Bridgemate App could not be stopped.", B3I_Source.BCS, LogCategory.Cloud, LogLevel.Error);
                return;
            }
            _monitor.RemoveCommunicator(ServerInfo.BridgemateServerType.BridgematePro);
            var server = GetServer(ServerInfo.BridgemateServerType.BridgematePro);
            if (server is not null)
                RemoveServer(server);
            UpdateCommandStatuses();
            UpdateServerProperties();
            AddToLog("Bridgemate App removed", B3I_Source.BCS, LogCategory.Cloud, LogLevel.Debug);
        }
        /// <summary>
        /// The app server can start only when the app server is allowed and none exists yet.
        /// </summary>
        private bool CanStartCloudServer() => CanAppServerBeUsed && !HasAppServer;
        private bool CanStopCloudServer() => Servers.Any(s => s.ServerType == ServerInfo.BridgemateServerType.BridgematePro);
        public bool EnableMTP
        {
            get => _enableMTP;
            set
            {
                if (value == _enableMTP) return;
                _enableMTP = value;
            }
        }
        public AsyncCommand<bool> RebootServersCommand { get; set; }
        /// <summary>
        /// Sets the disabled reason with "no servers" taking precedence over "monitoring active",
        /// then allows a reboot only when not monitoring and at least one server exists.
        /// </summary>
        private bool CanReboot(bool arg)
        {
            if (RebootServersCommand is not null)
            {
                RebootServersCommand.DisabledReason = !Servers.Any() ? SafeResourceLoader.Instance.GetString("Servers_Reason_NoServers") :
                    IsMonitoring ? SafeResourceLoader.Instance.GetString("Servers_Reason_RebootNeedsNoMonitoring") : "";
            }
            return IsNotMonitoring && Servers.Any();
        }

        /// <summary>
        /// Timers stop before exclusive server access is requested. If access is refused, only the
        /// connection timer is restarted. Once access is held, every server is reset and rebooted,
        /// and the Bridgemate II server is resynchronized so the log can record whether it still
        /// reports being initialized.
        /// </summary>
        private async Task RebootServers(bool enableMTP)
        {
            StopUpdateTimer(10000);
            StopConnectionTimer();
            if (!await GetServerAccessAsync()) { StartConnectionTimer(); return; }
            try
            {
                foreach (ObservableServer server in Servers) await server.ResetAndRebootAsync();
                var bm2Server = GetServer(ServerInfo.BridgemateServerType.BridgemateII);
                // Without a Bridgemate II server this returns, but the finally block still
                // releases access and restarts the connection timer.
                if (bm2Server is null) return;
                await bm2Server.CheckSynchronizationAsync(GetSessions());
                if (bm2Server.IsInitialized)
                {
                    AddToLog($"Bm2 server is still initialized after reboot/reset. ", B3I_Source.Bridgemate, LogCategory.Cloud, LogLevel.Error);
                }
                else
                {
                    AddToLog("Bm2 server has no more tables after reboot/reset. ", B3I_Source.Bridgemate, LogCategory.Cloud, LogLevel.Debug);
                }
            }
            catch (Exception ex)
            {
                AddToLog(ex.Message, B3I_Source.BCS, LogCategory.Cloud, LogLevel.Error);
            }
            finally
            {
                ReleaseServerAccess();
                StartConnectionTimer();
            }

        }
        public AsyncCommand InitializeServersCommand { get; set; }
        public AsyncCommand PollInitDataCommand { get; set; }
        public AsyncCommand PollContinueDataCommand { get; set; }

        public async Task NotifyNoSessionsForApp()
        {
            var message = SafeResourceLoader.Instance.GetString("BridgemateApp_Text_NoSessions");
            await Notify(message, $"Bridgemate App");
        }

        /// <summary>
        /// Clears cached event data first, then initializes the servers and realigns the bridge
        /// timers to the current round.
        /// </summary>
        private async Task InitializeServersFromCommandAsync()
        {
            CachedEventData = null;
            await InitializeServersAsync();
            await RealignBridgeTimersToCurrentRoundAsync();
        }
    }
    public partial class Viewmodel
    {
        /// <summary>
        /// Groups the rounds of non-ghost tables by RoundId in ascending order. It starts at the
        /// highest round with any north-south result, then moves forward while that round is
        /// complete and the next id exists. A table-round counts as complete when it has no boards,
        /// is a sit-out, or every expected result has a north-south result. Example: with rounds
        /// 1–4, results in rounds 1 and 2, and round 2 complete, it returns 3. If round 2 is
        /// incomplete, it returns 2.
        /// </summary>
        private static int GetCurrentRoundFromModelData(SectionModel section)
        {
            var sectionRoundGroups = section.Tables.Where(table => !table.IsGhostTable())
                .SelectMany(table => table.Rounds)
                .GroupBy(round => round.RoundId)
                .OrderBy(group => group.Key)
                .ToList();
            bool RoundHasAnyResult(IEnumerable<RoundModel> tableRounds) => tableRounds.Any(round => round.BoardModel.GetAllExpectedBoardResults().Any(twinned => twinned.NorthSouthResult is not null));
            bool RoundIsComplete(IEnumerable<RoundModel> tableRounds) => tableRounds.All(round => !round.HasBoards || round.GetMovement(B3I_Moment.Round)?.IsSitOut == true ||
            round.BoardModel.GetAllExpectedBoardResults().All(twinned => twinned.NorthSouthResult is not null));
            // A section with no non-ghost table rounds reports round 1.
            if (!sectionRoundGroups.Any()) return 1;
            // DefaultIfEmpty makes a section with no results at all start from round 1.
            var fromData = sectionRoundGroups.Where(RoundHasAnyResult).Select(g=>g.Key).DefaultIfEmpty(1).Max();
            while (true)
            {
                var grp = sectionRoundGroups.FirstOrDefault(g => g.Key == fromData);
                // The loop stops at a missing or incomplete round. If round id 1 does not exist,
                // the default of 1 is returned unchanged.
                if (grp is null || !RoundIsComplete(grp)) break;
                // The next id must exist exactly, so a complete last round is returned as is and a
                // gap in round ids stops the advance.
                if (!sectionRoundGroups.Any(g => g.Key == fromData + 1)) break;
                fromData++;
            }
            return fromData;
        }
    }
}
