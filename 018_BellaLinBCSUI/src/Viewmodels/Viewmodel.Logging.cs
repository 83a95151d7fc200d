/*
 * Routes the viewmodel's log records and handles a few related jobs. Each record is written to a
 * debug, performance or error logger according to its level and category. If its level and source
 * pass the filter flags, the record is then either queued for ProcessLogQueue to flush in batches
 * into the visible list, or added to that list straight away. Pushing Bridgemate 3 settings pauses
 * both timers and takes exclusive server access, and restores the timers on every exit path.
 * Board-result events from the event queue become observable log items. When their suspicion level
 * changes, a board result is built and sent to the writer. Dispose stops the timers and unhooks
 * those item handlers.
 */
namespace BellaLin.BCS.UI.Viewmodels;

using System.Collections.Concurrent;
using BM3Infrastructure.Enums;
using BellaLin.BCS.Net.Application.Common;
using BellaLin.BCS.Net.Application.Common.Interfaces;
using BellaLin.BCS.Net.Application.Common.Logging;
using BellaLin.BCS.Net.Application.Net.Bridgemates;
using BellaLin.BCS.Net.WinUI;
using BellaLin.BCS.UI.Logging;
using BellaLin.BCS.UI.Settings;
using BellaLin.Bridgemate3.Client;
using BellaLin.Bridgemate3.Client.Net;
using BellaLin.Bridgemate3.Infrastructure;
using BellaLin.Bridgemate3.Infrastructure.Interfaces;
using BellaLin.Bridgemate3.Infrastructure.Models;
using BellaLin.Bridgemate3.Infrastructure.Models.EventQueue;
using BellaLin.Bridgemate3.Infrastructure.ValueTypes;
using static BellaLin.Bridgemate3.Infrastructure.ValueTypes.ServerInfo;
using BellaLin.Framework.Net5;
using BellaLin.Framework.Net5.Extensions;
using BellaLin.Framework.Net5.Interfaces;
using BellaLin.Framework.WinUI.Extensions;
using BellaLin.Framework.WinUI.Viewmodels;
using Microsoft.UI.Xaml;
using Timer = Microsoft.UI.Xaml.DispatcherTimer;
using Bridgemate3SettingsProvider = BellaLin.BCS.Net.Application.Net.Bridgemates.Bridgemate3SettingsProvider;

public partial class Viewmodel : NotifyingObject, IDisposable, IStoreBoardResultInDatabase, ITableManagement
{
    #region Bridgemate 3 Communication

    /// <summary>
    /// Updates the bridgemate3 settings.
    /// </summary>
    /// <param name="settings">The settings.</param>
    private async Task<bool> UpdateBridgemate3Settings(IBridgemate3Settings settings)
    {
        // The connection and update timers are paused before waiting for server access, so their
        // periodic work does not run while the settings are being pushed.
        StopConnectionTimer();
        // This is read before StopUpdateTimer, because stopping a DispatcherTimer clears
        // IsEnabled. Every restart path below uses this value, so the update timer is restarted
        // only if it was running beforehand.
        var wasMonitoring = _updateTimer.IsEnabled;
        StopUpdateTimer(_updateTimerTimeOut);

        // The try/finally below has not been entered yet, so on failure the timers are restored
        // here by hand and false is returned without calling the monitor.
        var lockObtained = await GetServerAccessAsync(10000);
        if (!lockObtained)
        {
            this.AddToLog("Could not get exclusive server access to push Bridgemate settings. Please try again.", B3I_Source.BcsCoreLib, LogCategory.Networking, LogLevel.Warning);
            StartConnectionTimer();
            if (wasMonitoring)
            {
                StartUpdateTimer();
            }

            return false;
        }

        try
        {
            var communicationResult = await _monitor.UpdateBridgemate3SettingsAsync(settings);
            // Single throws if the results hold no Bridgemate 3 entry or more than one. That
            // exception is caught below, logged as an external error, and reported as false.
            var bm3Result = communicationResult.Single(r => r.ServerType == BridgemateServerType.Bridgemate3);

            if (bm3Result.Success)
            {
                this.AddToLog("Bridgemate 3 settings successfully pushed to the Bridgemates from the application.", B3I_Source.BcsCoreLib, LogCategory.Networking);
            }
            else
            {
                this.AddToLog($"Bridgemate 3 settings failed to push to the Bridgemates from the application with message '{bm3Result.Exception?.Message}'.", B3I_Source.BcsCoreLib, LogCategory.Networking, LogLevel.Error);
            }

            return bm3Result.Success;
        }
        catch (Exception ex)
        {
            this.AddToLog($"External error when trying to push the settings to the Bridgemates from the application with message '{ex.Message}'", B3I_Source.BcsCoreLib, LogCategory.Networking, LogLevel.Error, ex);
            return false;
        }
        finally
        {
            // The finally block runs after success, failure and exceptions alike. Server access is
            // released and the timers are restarted in the same way as on the early-return path.
            if (lockObtained)
            {
                ReleaseServerAccess();
            }

            StartConnectionTimer();
            if (wasMonitoring)
            {
                StartUpdateTimer();
            }
        }
    }

    #endregion


    #region Eventqueue methods

    /// <summary>
    /// Handles the BoardResultDequeued event of the EventQueueHandler.
    /// </summary>
    private void EventQueueHandler_BoardResultDequeued(object sender, BoardEventQueueItem e)
    {
        // This local helper skips null items. Otherwise it appends the item to EventQueueLog,
        // selects it, and subscribes to its suspicion changes. Dispose removes that subscription.
        void AddNewItem(ObservableEventQueueLogItem newItem)
        {
            if (newItem == null)
            {
                return;
            }

            this.EventQueueLog.Add(newItem);
            this.SetSelectedEventqueueItem(newItem);
            newItem.SuspicionLevelChanged += NewItem_SuspicionLevelChanged;
        }

        try
        {
            if (e == null)
            {
                return;
            }

            // Only delete and save items become log entries. Any other subtype of
            // BoardEventQueueItem is reported as a warning and dropped.
            if (e is DeleteBoardResultEventQueueItem deleteEvent)
            {
                var newItem = new ObservableEventQueueLogItem(deleteEvent);
                AddNewItem(newItem);
            }
            else if (e is SaveBoardResultEventQueueItem saveEvent)
            {
                var newItem = new ObservableEventQueueLogItem(saveEvent);
                AddNewItem(newItem);
            }
            else
            {
                this.AddToLog("The eventqueue handler passed an event for a boardResult that was neither a DeleteBoardResultEventQueueItem nor a SaveBoardResultEventQueueItem.", B3I_Source.BcsCoreLib, LogCategory.Eventqueue, LogLevel.Warning);
            }
        }
        catch (Exception exception)
        {
            // Exceptions here are logged under source B3_Client. The source filter in AddToLog
            // always lets that source through.
            this.AddToLog(exception.Message, B3I_Source.B3_Client, LogCategory.Eventqueue, LogLevel.Error, exception);
        }
    }

    private void NewItem_SuspicionLevelChanged(object sender, ObservableEventQueueLogItem.SuspicionLevelEventArgs e)
    {
        // Builds a minimal board result that carries only the location fields from the event. It
        // adds the current tick count, board guid 0, the NS scoring side and the BcsCoreLib
        // source. The three cases below only change its suspicion state.
        var boardResult = new BoardResultModel(
            DateTime.Now.Ticks,
            boardGuid: 0,
            e.SectionLetters,
            e.TableNumber,
            e.RoundNumber,
            e.BoardNumber,
            B3I_ScoringSide.NS,
            B3I_Source.BcsCoreLib,
            false);

        // A level other than the three listed leaves the result as constructed, and it is still
        // sent to the writer.
        switch (e.NewSuspicionLevel)
        {
            case SuspicionLevel.None:
                boardResult.SetToUnsuspicious();
                break;
            case SuspicionLevel.Suspicious:
                boardResult.SetToSuspicious();
                break;

            case SuspicionLevel.SuspicionAllayed:
                boardResult.SetToSuspicionAllayed();
                break;
        }

        // If no writer is assigned, the change is dropped without any log entry.
        this._writer?.UpdateSuspiciousContracts(new[] { boardResult });
    }
    #endregion

    #region Methods
    private string getContractDescription(string level, string denomination, string stake, bool noDenom)
    {
        // Builds fixed-width text: the denomination left-aligned in 2 characters, then the stake
        // right-aligned in 2, then padded to 5. For example, "4", "S" and "X" give "4S  X". With
        // noDenom set, "4" becomes "4" followed by four spaces. PadRight never shortens text that
        // is already longer.
        return (level + (noDenom ? "" : $"{denomination,-2}") + (noDenom ? "" : $"{stake,2}")).PadRight(5);
    }

    private string getResultDescription(int? rslt)
    {
        // The text from ToSignedString, called with "=", is right-aligned in a width of 3.
        return $"{rslt.ToSignedString(@"="),3}";
    }

    /// <summary>
    /// Gets the Bridgemate2SettingsProvider.
    /// </summary>
    private Bridgemate2SettingsProvider GetBridgemate2SettingsProvider()
    {
        // A new provider is built on every call. The last argument is a delegate, so the
        // application-settings flag is read when the provider invokes it, not when the provider is
        // built.
        return new Bridgemate2SettingsProvider(
            this.GetReader,
            RegistryBridgemate2SettingsManager.Instance,
            () => ApplicationSettingsManager.Instance.UseApplicationSettingsForBridgemate2);
    }

    /// <summary>
    /// Gets the Bridgemate3SettingsProvider.
    /// </summary>
    private Bridgemate3SettingsProvider GetBridgemate3SettingsProvider()
    {
        return new Bridgemate3SettingsProvider(
            this.GetReader,
            RegistryBridgemate3SettingsManager.Instance,
            () => ApplicationSettingsManager.Instance.UseApplicationSettingsForBridgemate3);
    }

    internal IBwsWriter GetWriter()
    {
        return _writer;
    }

    /// <summary>
    /// Handed to the settings providers as a method group, so they get whatever _reader holds at
    /// the time of the call.
    /// </summary>
    internal IBwsReader GetReader()
    {
        return _reader;
    }

    internal string GetEventGuId()
    {
        return this.CurrentDataConnectorEventGuid;
    }

    private void LogServerConnectionEvent(BCSDeviceConnectionManager.ConnectionProbingResult probingResult)
    {
        // The label stays "?" when neither server-type flag is set.
        string serverType = "?";

        // The server-type flags set the label. Each connection flag that is present then writes
        // its own Debug line. For example, Bridgemate2 | Bridgemate3 | Connected logs "Bridgemate
        // II server + Bridgemate 3 server was added". If both Connected and Reconnected are set,
        // two lines are written.
        if (probingResult.HasFlag(BCSDeviceConnectionManager.ConnectionProbingResult.Bridgemate2))
        {
            serverType = "Bridgemate II server";
            if (probingResult.HasFlag(BCSDeviceConnectionManager.ConnectionProbingResult.Bridgemate3))
            {
                serverType += " + Bridgemate 3 server";
            }
        }
        else if (probingResult.HasFlag(BCSDeviceConnectionManager.ConnectionProbingResult.Bridgemate3))
        {
            serverType = "Bridgemate 3 server";
        }

        if (probingResult.HasFlag(BCSDeviceConnectionManager.ConnectionProbingResult.Connected))
        {
            this.AddToLog(serverType + " was added", B3I_Source.BcsCoreLib, LogCategory.Networking, LogLevel.Debug);
        }

        if (probingResult.HasFlag(BCSDeviceConnectionManager.ConnectionProbingResult.Disconnected))
        {
            this.AddToLog(serverType + " was removed", B3I_Source.BcsCoreLib, LogCategory.Networking, LogLevel.Debug);
        }

        if (probingResult.HasFlag(BCSDeviceConnectionManager.ConnectionProbingResult.Reconnected))
        {
            this.AddToLog(serverType + " was reconnected", B3I_Source.BcsCoreLib, LogCategory.Networking, LogLevel.Debug);
        }
    }

    /// <summary>
    /// Adds to log.
    /// </summary>
    /// <param name="description">The description.</param>
    [System.Diagnostics.DebuggerStepThrough]
    public void AddToLog(string description, B3I_Source source = B3I_Source.BCS, LogCategory category = LogCategory.NotSet, LogLevel logLevel = LogLevel.Info, Exception exception = null)
    {
        // This overload always enqueues, so its entries reach VeldaNiaLogs only when
        // ProcessLogQueue next runs.
        this.AddToLog(new VeldaNiaLogRecord(source, category, description, level: logLevel), true, exception);
    }

    private PerformanceSteps MeasureSteps(string operation)
    {
        // Messages from the returned measurement are logged as Performance Debug records, which
        // the router sends to PerformanceLogger.
        return new PerformanceSteps(operation, message => this.AddToLog(message, B3I_Source.BcsCoreLib, LogCategory.Performance, LogLevel.Debug));
    }

    private void LogPerformance(long elapsedMilliseconds, [System.Runtime.CompilerServices.CallerMemberName] string caller = "", string extraInfo = "")
    {
        // Durations under 100 ms are ignored. For example, 250 ms from caller "Load" with extra
        // info "x" writes "Load completed after 250ms.  x " with a doubled space, because the
        // interpolation adds its own leading space.
        if (elapsedMilliseconds < 100)
        {
            return;
        }

        PerformanceLogger.Debug($"{caller} completed after {elapsedMilliseconds}ms. {(extraInfo.IsNullOrEmpty() ? "" : " " + extraInfo)} ");
    }

    /// <summary>
    /// AddToLog enqueues into this queue and ProcessLogQueue drains it. ConcurrentQueue allows both
    /// to run without a further lock.
    /// </summary>
    private ConcurrentQueue<VeldaNiaLogRecord> LogQueue { get; set; }

    private void ProcessLogQueue()
    {
        // Once cancellation is requested, draining stops and queued records stay in the queue.
        if (_cancellationToken.IsCancellationRequested)
        {
            return;
        }

        List<VeldaNiaLogRecord> items = new List<VeldaNiaLogRecord>();

        // Everything available at this moment is taken as one batch. The list then gets a single
        // AddRange call, and the selection moves once, to the newest record.
        while (this.LogQueue.TryDequeue(out var logItem))
        {
            items.Add(logItem);
        }

        if (!items.Any())
        {
            return;
        }

        try
        {
            this.VeldaNiaLogs.AddRange(items);
            SelectedLogRecord = VeldaNiaLogs.Last();
        }
        catch (Exception exception)
        {
            // A failure here re-enters AddToLog with enqueue set to true, so the error record
            // waits in the queue for the next pass.
            this.AddToLog(exception.Message, B3I_Source.BcsCoreLib, LogCategory.Error, LogLevel.Error, exception);
        }
    }

    /// <summary>
    /// Adds to log.
    /// </summary>
    /// <param name="record">The log record.</param>
    /// <param name="enqueue">If the method should enqueue the record for processing.</param>
    /// <param name="ex">Adds information about the exception to be logged. This is intended for exception logging.</param>
    [System.Diagnostics.DebuggerStepThrough]
    public void AddToLog(VeldaNiaLogRecord record, bool enqueue = true, Exception ex = null)
    {
        try
        {
            // The source is padded to 3 characters and the category to 11, so the fields line up
            // in the text logs.
            var logstring = $"{record.Source,-3} {record.Category,-11} {record.Description}";

            // Info and any level not listed fall to the default branch, which writes to both the
            // debug and the VeldaNia logger. For Warning, Error and Fatal, a given exception is
            // logged in place of the text line.
            switch (record.Level)
            {
                case LogLevel.Trace:
                    if (record.Category == LogCategory.Performance)
                    {
                        PerformanceLogger.Trace(logstring);
                    }
                    else
                    {
                        DebugLogger.Trace(logstring);
                    }

                    break;
                case LogLevel.Debug:
                    if (record.Category == LogCategory.Performance)
                    {
                        PerformanceLogger.Debug(logstring);
                    }
                    else
                    {
                        DebugLogger.Debug(logstring);
                    }
                    break;
                case LogLevel.Warning:
                    if (record.Category == LogCategory.Performance)
                    {
                        PerformanceLogger.Warn(logstring);
                    }
                    else if (ex == null)
                    {
                        CompositeErrorLogger.Warn(logstring);
                    }
                    else
                    {
                        CompositeErrorLogger.Warn(ex);
                    }

                    break;
                case LogLevel.Error:
                    if (record.Category == LogCategory.Performance)
                    {
                        PerformanceLogger.Error(logstring);
                    }
                    else if (ex == null)
                    {
                        CompositeErrorLogger.Error(logstring);
                    }
                    else
                    {
                        CompositeErrorLogger.Error(ex);
                    }

                    break;
                case LogLevel.Fatal:

                    if (record.Category == LogCategory.Performance)
                    {
                        PerformanceLogger.Fatal(logstring);
                    }
                    else if (ex == null)
                    {
                        CompositeErrorLogger.Fatal(logstring);
                    }
                    else
                    {
                        CompositeErrorLogger.Fatal(ex);
                    }

                    break;
                default:
                    DebugLogger.Info(logstring);
                    VeldaNiaLogger.Info(logstring);

                    break;
            }

            // Info, Warning, Error and Fatal always pass. Trace and Debug pass only when their
            // flags are on, and any other level is not selected.
            var logLevelSelected =
                (record.Level == LogLevel.Trace && this.FilterOnTrace)
                || (record.Level == LogLevel.Debug && this.FilterOnDebug)
                || record.Level == LogLevel.Info
                || record.Level == LogLevel.Warning
                || record.Level == LogLevel.Error
                || record.Level == LogLevel.Fatal;

            // B3_Client passes even when FilterOnExternal is off, because of the last clause.
            // Bridgemate2_Client and Invalid also always pass, while sources that are not named
            // here never pass.
            var sourceSelected = (record.Source == B3I_Source.B3_Server && this.FilterOnBM3)
                               || (record.Source == B3I_Source.B2_Server && this.FilterOnBM2)
                               || (record.Source == B3I_Source.AppServer && this.FilterOnApp)
                               || (record.Source == B3I_Source.BcsCoreLib && this.FilterOnBCS)
                               || (record.Source == B3I_Source.External && this.FilterOnExternal)
                               || (record.Source == B3I_Source.B3_Client && this.FilterOnExternal)
                               || (record.Source == B3I_Source.Mock && this.FilterOnMock)
                               || (record.Source == B3I_Source.Bridgemate2_Client || record.Source == B3I_Source.B3_Client || record.Source == B3I_Source.Invalid);

            // The file loggers above have already received the record whatever the filters say.
            // The filters only decide whether it appears in VeldaNiaLogs.
            if (logLevelSelected && sourceSelected)
            {
                // The Id is the list count at filter time, not at insertion. For example, two
                // records queued while the list holds 10 entries both get Id 10.
                record.Id = VeldaNiaLogs.Count;

                // A direct add skips the queue and moves the selection to this record at once.
                if (enqueue)
                {
                    LogQueue.Enqueue(record);
                }
                else
                {
                    this.VeldaNiaLogs.Add(record);
                    this.SetSelectedLogRecord(record);
                }
            }
        }
        catch (Exception)
        {
        }
    }

    /// <summary>
    /// Each filter setter ignores an assignment of the current value, then raises change
    /// notification and calls ApplyLogFilter. AddToLog reads these flags when a record is logged,
    /// so a change affects only records logged after it.
    /// </summary>
    public bool FilterOnBM2
    {
        get => _filterOnBM2;
        set
        {
            if (value == _filterOnBM2)
            {
                return;
            }

            this._filterOnBM2 = value;
            OnPropertyChanged(nameof(FilterOnBM2), false);

            ApplyLogFilter();
        }
    }

    public bool FilterOnBM3
    {
        get => _filterOnBM3;
        set
        {
            if (value == _filterOnBM3)
            {
                return;
            }

            this._filterOnBM3 = value;
            OnPropertyChanged(nameof(FilterOnBM3), false);

            ApplyLogFilter();
        }
    }

    public bool FilterOnApp
    {
        get => _filterOnApp;
        set
        {
            if (value == _filterOnApp)
            {
                return;
            }

            this._filterOnApp = value;
            OnPropertyChanged(nameof(FilterOnApp), false);

            ApplyLogFilter();
        }
    }

    public bool FilterOnBCS
    {
        get => _filterOnBCS;
        set
        {
            if (value == _filterOnBCS)
            {
                return;
            }

            this._filterOnBCS = value;
            OnPropertyChanged(nameof(FilterOnBCS), false);

            ApplyLogFilter();
        }
    }

    public bool FilterOnExternal
    {
        get => _filterOnExternal;
        set
        {
            if (value == _filterOnExternal)
            {
                return;
            }

            this._filterOnExternal = value;
            OnPropertyChanged(nameof(FilterOnExternal), false);

            ApplyLogFilter();
        }
    }

    public bool FilterOnInfoPlus
    {
        // The getter always reports true, and the setter only raises change notification.
        get => true;
        set
        {
            OnPropertyChanged(nameof(FilterOnInfoPlus), false);
        }
    }

    public bool FilterOnMock
    {
        get => _filterOnMock;
        set
        {
            if (value == _filterOnMock)
            {
                return;
            }

            this._filterOnMock = value;
            OnPropertyChanged(nameof(FilterOnMock), false);

            ApplyLogFilter();
        }
    }

    public bool FilterOnTrace
    {
        get => _filterOnTrace;
        set
        {
            if (value == _filterOnTrace)
            {
                return;
            }

            this._filterOnTrace = value;
            OnPropertyChanged(nameof(FilterOnTrace), false);
            // Turning Trace on also turns Debug on through its setter, which raises its own
            // notification. Turning Trace off leaves Debug as it was, and turning Debug off leaves
            // Trace as it was.
            if (_filterOnTrace)
            {
                this.FilterOnDebug = true;
            }

            ApplyLogFilter();
        }
    }

    public bool FilterOnDebug
    {
        get => _filterOnDebug;
        set
        {
            if (value == _filterOnDebug)
            {
                return;
            }

            this._filterOnDebug = value;
            OnPropertyChanged(nameof(FilterOnDebug), false);

            ApplyLogFilter();
        }
    }

    private void ApplyLogFilter()
    {
    }
    #endregion

    /// <summary>
    /// Gets or sets a value indicating whether this instance is disposing.
    /// </summary>
    /// <value>
    ///   <c>true</c> if this instance is disposing; otherwise, <c>false</c>.
    /// </value>
    private bool IsDisposing
    {
        get
        {
            // The lock guards reads and writes of the disposing flag across threads.
            lock (_isDisposingLock)
            {
                return _isDisposing;
            }
        }
        set
        {
            lock (_isDisposingLock)
            {
                _isDisposing = true;
            }
        }
    }

    public void Dispose()
    {
        // Once the flag is set, later calls return here without stopping anything again.
        if (this.IsDisposing)
        {
            return;
        }

        this.IsDisposing = true;

        try
        {
            this._updateTimer.Stop();
            this._connectionTimer.Stop();

            // Removes the handlers that AddNewItem attached, so these items no longer call back
            // into this viewmodel.
            foreach (var newItem in this.EventQueueLog)
            {
                newItem.SuspicionLevelChanged -= NewItem_SuspicionLevelChanged;
            }
        }
        catch (Exception)
        {
        }
    }

    #region ITableManagement, IAccessDatabase
    /// <summary>
    /// Writing is possible only while a writer is assigned.
    /// </summary>
    public bool CanStoreToDatabase => _writer != null;

    public async Task<CommunicationResult> UpdateBoardResults(IEnumerable<BoardResultModel> results, B3I_Source source)
    {
        try
        {
            // Each result is wrapped by TwinnedBoardResult.Create before it reaches the monitor.
            // Of the returned tuple, only the last element is kept, and it is stored in
            // EnqueuedResults.
            var twinnedResults = results.Select(rslt => TwinnedBoardResult.Create(rslt)).ToList();

            var (_, _, _, _, enqueued) = await _monitor.UpdateBoardResultsAsync(twinnedResults, false);
            EnqueuedResults = enqueued;
            return CommunicationResult.Success;
        }
        catch (Exception e)
        {
            // Any exception, from Create or from the monitor, is logged and reported as
            // CommunicationResult.Error instead of being thrown to the caller.
            CompositeErrorLogger.Error(e);
            return CommunicationResult.Error;
        }
    }

    #endregion
}
