using BM3Infrastructure.Enums;
using BellaLin.BCS.Net.Application.Common;
using BellaLin.BCS.Net.Application.Common.Interfaces;
using static BellaLin.BCS.UI.Controls.LED;
using BellaLin.Bridgemate3.Infrastructure.Extensions;
using BellaLin.Bridgemate3.Infrastructure.Interfaces;
using BellaLin.Bridgemate3.Infrastructure.Models;
using BellaLin.Framework.Net5.Extensions;
using BellaLin.Framework.Net5.Interfaces;
using BellaLin.Framework.WinUI.Commands;
using BellaLin.Framework.WinUI.Helpers;
using BellaLin.Framework.WinUI.Interfaces;
using BellaLin.Framework.WinUI.Viewmodels;
using System.Diagnostics;
using System.Linq;
using static BellaLin.Bridgemate3.Infrastructure.ValueTypes.ServerInfo;

namespace BellaLin.BCS.UI.Viewmodels;

/// <summary>
/// Represents the viewmodel for the main view.
/// </summary>
public partial class Viewmodel : NotifyingObject, IDisposable, IStoreBoardResultInDatabase, ITableManagement, INotify
{
    #region Private methods

    /// <summary>
    /// Brings every timer in use in line with the current round of the sections it serves.
    /// </summary>
    /// <remarks>
    /// <para>Only one step is ever performed per timer:</para>
    /// <list type="bullet">
    ///   <item><description>round one (or no round yet): a timer that was launched is reset.</description></item>
    ///   <item><description>a later round: the timer is set locally to the full play time of the current
    ///   round and, when there is a Bridgemate 3 server, the timers of the tables are reset with the
    ///   timer settings and paused at that play time.</description></item>
    /// </list>
    /// <para>"The current round" is taken from the cached scoring file data and from the sessions the app
    /// manages, for the sections the timer is responsible for. Should the two sources disagree, the later
    /// round wins.</para>
    /// </remarks>
    private async Task RealignBridgeTimersToCurrentRoundAsync()
    {
        try
        {
            if (!HasEventBeenLoaded)
            {
                return;
            }

            // Only timers in use are realigned. A timer with no section in the current sessions is
            // skipped.
            var launchedTimers = BridgeTimerWrapperViewmodels.Where(tim => tim.IsInUse).ToList();
            foreach (var timerVm in launchedTimers)
            {
                var sectionLetters = timerVm.GetSectionsForSessions(SectionLettersInSessions());
                if (!sectionLetters.Any())
                {
                    continue;
                }

                // The current round is the later of the round in the cached scoring file data and the
                // round in the sessions the app manages.
                var modelRound = CachedEventData is null ? 1
                    : CachedEventData.Sessions
                    .SelectMany(session => session.Sections)
                    .Where(section => sectionLetters.Contains(section.SectionLetterId))
                    .Select(section => GetCurrentRoundFromModelData(section))
                    .DefaultIfEmpty(1)
                    .Max();
                var viewModelRound = DatabaseSessions
                    .SelectMany(session => session.Sections)
                    .Where(section => sectionLetters.Contains(section.Letter))
                    .Select(section => section.CurrentRoundNumber)
                    .DefaultIfEmpty(1)
                    .Max();
                // Example: cached data at round 3 and the managed sessions at round 4 give round
                // 4.
                int currentRound = Math.Max(modelRound, viewModelRound);
                DebugLogger.Debug($"Realign: timer '{timerVm.Title}' sections [{string.Join(",", sectionLetters)}] " +
                    $"model round {modelRound}, viewmodel round {viewModelRound} -> using {currentRound}.", []);

                // Round one or below only resets a timer that was launched. A timer that was never
                // launched is left alone.
                if (currentRound <= 1)
                {
                    if (timerVm.WasLaunched())
                    {
                        // Back to the very beginning: the timer is reset.
                        await ResetBridgeTimer(timerVm);
                        DebugLogger.Debug($"Timer '{timerVm.Title}' stopped (round 1) after server initialization.", []);
                    }
                }
                else
                {
                    // A total play time of zero minutes gives zero seconds, and then nothing is
                    // done for a later round. For example, 7 minutes becomes 420 seconds.
                    int fullPlaySeconds = timerVm.BridgeTimerViewmodel.TotalPlayingTimeInMinutes * 60;
                    if (fullPlaySeconds > 0)
                    {
                        // Park at the start of the current round: full play time on the timer, tables
                        // paused there.
                        await timerVm.BridgeTimerViewmodel.SetExternalPlayTime(currentRound, fullPlaySeconds, true);
                        if (HasBridgemate3Server)
                        {
                            var settings = timerVm.GetMaximizedTimerSettings();
                            // The table timers are reset with the timer settings before they are
                            // paused at the play time. The settings are narrowed to byte, so
                            // values above 255 wrap.
                            await Bridgemate3Server.ResetTimers(sectionLetters, (byte)settings.Item1, (byte)settings.Item2, (byte)settings.Item3);
                            await Bridgemate3Server.PauseTimers(currentRound, fullPlaySeconds, false, sectionLetters);
                        }
                        StampBridgeTimerPush(timerVm);
                        DebugLogger.Debug($"Timer '{timerVm.Title}' parked paused at the start of round {currentRound} " +
                            $"({fullPlaySeconds}s) after server initialization.", []);
                    }
                }
            }
        }
        catch (Exception ex)
        {
            // Any failure is logged and stops the realignment for the remaining timers. It is not
            // passed on to the caller.
            CompositeErrorLogger.Error(ex);
        }
    }

    /// <summary>
    /// Initializes one or more servers with the data from the Bridgemate Scoring file <see cref="DatabasePath"/>
    /// </summary>
    /// <param name="filter">If <c>null</c> all servers will be initialized, otherwise only the specified</param>
    private async Task InitializeServersAsync(IEnumerable<BridgemateServerType>? filter = null)
    {
        bool lockObtained = false;
        // A filter that holds only the database presentation server skips the no-sessions check
        // below. An empty filter is treated the same as a null one, so it means all servers.
        bool onlyDatabase = filter is not null && filter.Any() && filter.All(type => type == BridgemateServerType.DatabasePresentationServer);
        var types = (filter is null || !filter.Any() ? Servers.Select(s => s.ServerType) : filter).ToList();
        // When the app does not show sessions, the database presentation server is dropped from
        // this run after the user is told why. Other servers still go ahead.
        if (!onlyDatabase
            && types.Contains(BridgemateServerType.DatabasePresentationServer)
            && !ShowSessionsInApp && HasEventBeenLoaded)
        {
            await NotifyNoSessionsForApp();
            types.Remove(BridgemateServerType.DatabasePresentationServer);
        }
        if (types.Contains(BridgemateServerType.Bridgemate3Server))
        {
            // Check for sections with offline Bridgemates and warn the user
            var offlineLetters = GetLettersForSectionsWithOfflineBridgemates();
            // Offline Bridgemates are only a blocker when offline mode is off. Then the Bridgemate
            // 3 server is left out of this run and the other types carry on.
            if (offlineLetters.Any() && !Bridgemate3Server.UseBridgematesInOfflineMode)
            {
                var sections = string.Join(", ", offlineLetters);
                // The singular or plural resource is picked from the count of distinct offline
                // section letters, for example one letter "A" against "A, B".
                var message = string.Format(
                    offlineLetters.Count == 1
                    ? SafeResourceLoader.Instance.GetString("Servers_Text_OfflineSection")
                    : SafeResourceLoader.Instance.GetString("Servers_Text_OfflineSections"),
                    sections) + Environment.NewLine + SafeResourceLoader.Instance.GetString("Servers_Text_OfflineNotEnabled");
                await Notifier.Notify(message, SafeResourceLoader.Instance.GetString("Servers_Title_Offline"), InfoLevel.Warning | InfoLevel.Error);
                types.Remove(BridgemateServerType.Bridgemate3Server);
            }
        }
        // Nothing is left to initialize, so the method returns before the connection timer is
        // stopped or the lock is taken. The finally block below therefore never runs for this
        // path.
        if (!types.Any())
        { return; }

        // Do the actual server initialization
        try
        {
            // The connection timer is stopped first so its ticks don't talk to the servers while
            // they are being loaded. The finally block always restarts it.
            StopConnectionTimer(nameof(InitializeServersAsync));
            IsReading = true;
            IsInitializing = true;
            await DoShowMainUITextAsync(SafeResourceLoader.Instance.GetString("Servers_Status_Initializing"), InfoLevel.Communication, true);
            // If exclusive access can't be had, this throws and the catch logs it. The lock is
            // then not released because lockObtained is still false.
            await ThrowOnNoExclusiveAccess(nameof(InitializeServersAsync));
            lockObtained = true;
            // Ensure that the timer events are connected
            foreach (var server in types.Select(GetServer).NotNull())
            {
                // Toggling IsPaused on and off makes sure the server's timer events are hooked up
                // before initialization starts. The finally block leaves every server paused again
                // whatever the outcome.
                server.IsPaused = true;
                server.IsPaused = false;
            }
            AddToLog("Server initialization...", source: B3I_Source.Local_scoring, category: LogCategory.Monitoring, logLevel: LogLevel.Debug);
            var sw = new Stopwatch();
            sw.Start();
            // Cached scoring file data is reused when present. Otherwise the full sessions are
            // read once off the UI thread and kept in the cache for later calls and for timer
            // realignment.
            var soeb = CachedEventData ?? await Task.Run(() => _reader?.GetFullSessions(true));
            if (CachedEventData is null)
            { CachedEventData = soeb; }
            if (soeb is null) { throw new InvalidOperationException("_reader must be initialized before calling InitializeServersAsync"); }
            (var results, var pairnumberToPairInfoCombinedDictionary, var pairnumberToPairInfoBridgemateOnly) = await _monitor.InitializeConnectedServersAsync(true, true, false, types, null, soeb);
            var barOrdering = BarOrdering ? Bm3BarOrderingOption.BarOrder : Bm3BarOrderingOption.StandardOrder;
            await _monitor.SetBarOrdering(barOrdering);
            var nameToParticipantInfoCombinedDictionary = pairnumberToPairInfoCombinedDictionary;
            var nameToParticipantInfoBridgemateOnly = pairnumberToPairInfoBridgemateOnly;
            var directionsMapping = new Dictionary<int, int?>();
            sw.Stop();
            AddToLog($"Time to initialize all servers: {sw.ElapsedMilliseconds}", B3I_Source.Local_scoring, LogCategory.Table,
                logLevel: LogLevel.Trace);
            // Each session's board results and rankings are rebuilt from an empty result list,
            // using the pair info returned by the initialization.
            foreach (var session in DatabaseSessions)
            {
                session.UpdateBoardResultsAndRankings(new List<TwinnedBoardResult>(), nameToParticipantInfoCombinedDictionary,
                    directionsMapping, nameToParticipantInfoBridgemateOnly);
            }

            foreach (var result in results)
            {
                var server = GetServer(result.ServerType);
                if (!result.Success)
                {
                    AddToLog($"Initialization of the server with the data from the Bridgemate scoring file failed for server {result.ServerType} " +
                        $"with message: '{result.Exception?.Message ?? ""}'", source: result.ServerType.ToSource(), category: LogCategory.Initialization, logLevel: LogLevel.Error);

                    if (server != null)
                    {
                        server.SyncStatus = ServerSyncStatus.Unsynchronized;
                        // On a first failure the server is only flagged with an error. On a repeat
                        // failure, when the error flag is already set, it is handled as a
                        // disconnected device.
                        if (server.HasError)
                        {
                            await HandleDisconnectedDeviceAsync(false);
                        }
                        else
                        {
                            server.HasError = true;
                        }
                    }
                }
                else
                {
                    // On success the server is left paused, with its error cleared and its content
                    // reset, so monitoring has to be started on purpose.
                    server.SyncStatus = ServerSyncStatus.Synchronized;
                    server.IsPaused = true;
                    server.HasError = false;
                    server.ResetServerContent();

                    foreach (var sectionInfo in result.SectionInfos)
                    {
                        foreach (var tableInfo in sectionInfo.Tables.OrderBy(t => t.TableNumber))
                        {
                            AddToLog($"Table {sectionInfo.SectionLetters}{tableInfo.TableNumber} added for {result.ServerType} ({tableInfo.NumberOfRounds} rounds, {tableInfo.NumberOfBoards} boards)",
                                source: B3I_Source.Bridgemate3, logLevel: LogLevel.Information, category: LogCategory.Exception);
                        }
                    }

                    AddToLog($"Server {server.ServerType} has been initialized with data from {DatabasePath}.", source: server.ServerType.ToSource(), category: LogCategory.Initialization, logLevel: LogLevel.Information);
                }

            }
        }
        catch (Exception ex)
        {
            AddToLog("Exception in InitializeServersAsync: " + ex.Message, B3I_Source.Local_scoring, LogCategory.Initialization, logLevel: LogLevel.Error, exception: ex);
        }
        finally
        {
            IsInitializing = false;
            StartConnectionTimer(nameof(InitializeServersAsync));
            foreach (var server in types.Select(GetServer).NotNull())
            {
                server.IsPaused = true;
            }
            IsReading = false;
            // The server access is released only if it was actually obtained above.
            if (lockObtained)
            { ReleaseServerAccess(nameof(InitializeServersAsync)); }
            ResetMainUIText();
        }
    }

    private List<string> GetLettersForSectionsWithOfflineBridgemates()
    {
        var bms = CachedEventData?.GetBridgemates() ?? [];
        return bms.Where(bm => bm.Mode == BridgemateModel.ConnectionMode.Offline).Select(bm => bm.SectionLetterId).Distinct().ToList(); 
    }

    private bool CanInitializeServer()
    {
        // The change notification for CanInitializeServers is raised on every evaluation so bound
        // controls refresh.
        OnPropertyChanged("CanInitializeServers", true);
        if (InitializeServersCommand is not null)
        {
            // The reasons are checked in a fixed priority order, and the first one that applies is
            // shown. An empty string means the command is enabled.
            InitializeServersCommand.DisabledReason =
                !Servers.Any() ? SafeResourceLoader.Instance.GetString("Servers_Reason_NoServers")
                : !HasEventBeenLoaded ? SafeResourceLoader.Instance.GetString("Servers_Reason_InitializeAllNeedsEvent")
                : IsMonitoring ? SafeResourceLoader.Instance.GetString("Servers_Reason_InitializeNeedsNoMonitoring")
                : Servers.Any(s => s.HasError) ? SafeResourceLoader.Instance.GetString("Servers_Reason_ServerError")
                : "";
        }
        return CanInitializeServers;

    }
    #endregion

    /// <summary>
    /// Property used to determine if the app can initialize servers and therefore whether the command
    /// <see cref="InitializeServersCommand"/> is enabled
    /// </summary>
    public bool CanInitializeServers
        => Servers.Any()
        && HasEventBeenLoaded
        && Servers.All(s => !s.HasError)
        && !IsMonitoring;

    /// <summary>
    /// Command to start monitoring
    /// </summary>
    public UndoableCommand? StartMonitoringCommand { get; set; }

    /// <summary>
    /// Command to stop monitoring
    /// </summary>
    public UndoableCommand? StopMonitoringCommand { get; set; }

    /// <summary>
    /// Determines if monitoring can be stopped
    /// </summary>
    private bool CanStopMonitoring(object? arg)
    {
        if (StopMonitoringCommand is not null)
        {
            StopMonitoringCommand.DisabledReason = IsMonitoring ? "" : SafeResourceLoader.Instance.GetString("Monitoring_Reason_NotMonitoring");
        }
        return IsMonitoring;
    }

    private bool CanStartMonitoring(object? arg)
    {
        var hasBlockingErrors = MonitoringErrors?.HasBlockingErrors ?? false;
        // Servers that don't have to be initialized to monitor never block the start. At least one
        // active server is still required.
        var canStart = !IsMonitoring
            && !hasBlockingErrors
            && HasEventBeenLoaded
            && ActiveServers().Any()
            && Servers.All(s => s.IsInitialized || !s.MustBeInitializedToMonitor);
        if (StartMonitoringCommand is not null)
        {
            // This follows the same order of conditions as canStart, so the reason shown always
            // matches the first check that fails.
            StartMonitoringCommand.DisabledReason = IsMonitoring ? SafeResourceLoader.Instance.GetString("Monitoring_Reason_AlreadyMonitoring")
                : hasBlockingErrors ? SafeResourceLoader.Instance.GetString("Monitoring_Reason_BlockingErrors")
                : !HasEventBeenLoaded ? SafeResourceLoader.Instance.GetString("Monitoring_Reason_NeedsEvent")
                : !ActiveServers().Any() ? SafeResourceLoader.Instance.GetString("Monitoring_Reason_NoInitializedServer")
                : !Servers.All(s => s.IsInitialized || !s.MustBeInitializedToMonitor) ? SafeResourceLoader.Instance.GetString("Monitoring_Reason_ServersNotInitialized")
                : "";
        }
        return canStart;
    }

    /// <summary>
    /// Property that determines if monitoring can be started or stopped
    /// </summary>
    public bool CanMonitor
        => CanStartMonitoring(null) || IsMonitoring;

    /// <summary>
    /// Gets the active monitoring errors, each an individual monitoring error
    /// </summary>
    public MonitoringErrorsViewmodel? MonitoringErrors { get; }

    /// <summary>
    /// Gets the LED status of the monitoring error indicator: the status of the monitoring itself, or the
    /// severity of the active monitoring errors when there are any
    /// </summary>
    public LEDStatus MonitoringIndicatorStatus
        => MonitoringErrors?.HasErrors == true ? MonitoringErrors!.Severity : MonitoringStatus;

    /// <summary>
    /// Gets the tooltip of the monitoring error indicator: a summary of the active monitoring errors, or the
    /// monitoring status description when there are none
    /// </summary>
    public string MonitoringIndicatorToolTip
        => MonitoringErrors?.HasErrors == true ? MonitoringErrors!.ToolTip : MonitoringStatusDescription;

    /// <summary>
    /// Announces the monitoring errors accumulated in <see cref="ClientServerMonitor.MonitoringErrors"/> since
    /// the last time they were announced, and stops monitoring when adding them requires it
    /// </summary>
    private void ShowNewMonitoringErrors()
    {
        // TakeAll drains the accumulated errors, so each error is logged and announced only once.
        var errors = _monitor.MonitoringErrors.TakeAll();
        if (errors.Any())
        {
            foreach (var error in errors)
            {
                AddToLog($"{error.Kind} ({error.Subject}): {error.Reason} {string.Join(", ", error.Items)}".TrimEnd(),
                    source: B3I_Source.Local_scoring, category: LogCategory.Monitoring,
                    logLevel: error.IsBlocking ? LogLevel.Error : LogLevel.Warning);
            }
            // Add reports whether the new errors require monitoring to stop. The stop only happens
            // while monitoring is actually running.
            var shouldStopMonitoring = MonitoringErrors.Add(errors);
            NotificationSoundPlayer.PlayTDCall();
            if (shouldStopMonitoring && IsMonitoring)
            {
                StopMonitoring();
            }
        }
    }

    /// <summary>
    /// Gets the LED status for showing monitoring status
    /// </summary>
    public LEDStatus MonitoringStatus
    {
        get
        {
            // The order matters. Initializing or having no event shows Off even when monitoring is
            // not possible, and Error comes before Busy.
            return IsInitializing ? LEDStatus.Off
                : !HasEventBeenLoaded ? LEDStatus.Off
                : !CanMonitor ? LEDStatus.Error
                : IsReading ? LEDStatus.Busy
                : !IsMonitoring ? LEDStatus.Off
                : LEDStatus.Ready;
        }
    }

    /// <summary>
    /// Gets a description of the monitoring status
    /// </summary>
    public string MonitoringStatusDescription
    {
        get
        {
            // An event being monitored reads as Monitoring before any check on the servers is
            // made.
            return
                !HasEventBeenLoaded ? SafeResourceLoader.Instance.GetString("Monitoring_Status_NoScoringFile")
                : IsMonitoring ? SafeResourceLoader.Instance.GetString("Monitoring_Status_Monitoring")
                : !ActiveServers().Any() ? SafeResourceLoader.Instance.GetString("Monitoring_Status_NoServerInitialized")
                : !CanMonitor ? SafeResourceLoader.Instance.GetString("Monitoring_Status_NotAllInitialized")
                : SafeResourceLoader.Instance.GetString("Monitoring_Status_Paused");
        }
    }

    /// <summary>
    /// Starts the monitoring properly
    /// </summary>
    private void StartMonitoring(IUndoableCommand arg1, object? arg2)
    {
        StartMonitoring();
    }
}
