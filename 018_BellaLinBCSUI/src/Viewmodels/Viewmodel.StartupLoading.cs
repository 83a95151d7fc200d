/*
 * Restores the startup state of the main viewmodel and polls the data connector for an event to
 * open. Persisted bridge timers are read from JSON files, wrapped in viewmodels and wired to this
 * viewmodel's handlers. Host-confirmation tasks are returned for the caller to await. The
 * recent-events list and the delimited settings string it comes from are kept in step: saving
 * rewrites the string and then reloads the list from it. At startup the connector is pinged and
 * then asked for init or continue data; a matching reply creates or opens the event, sets the
 * reader and writer, initializes the UI and reports status back to the connector.
 */
using System.Diagnostics;
using System.Runtime.InteropServices;
using System.Text.Json;
using BM3Infrastructure.Enums;
using BellaLin.Bridgemate.DataConnector.ScoringProgramClient;
using BellaLin.Bridgemate.DataConnectorClasses;
using BellaLin.Bridgemate.DataConnectorClasses.Communication;
using BellaLin.Bridgemate.DataConnectorClasses.SharedDTO;
using BellaLin.Bridgemate.EfSqLiteDataProvider;
using BellaLin.Bridgemate.EfSqLiteDataProvider.Entities;
using BellaLin.Bridgemate3.DapperBwsProvider;
using BellaLin.Bridgemate3.DapperGeneralSupport;
using BellaLin.Bridgemate3.Infrastructure;
using BellaLin.Bridgemate3.Infrastructure.Interfaces;
using BellaLin.BCS.Net.Application.Common;
using BellaLin.BCS.Net.Application.Common.Interfaces;
using BellaLin.BCS.UI.Settings;
using BellaLin.BCS.UI.Support;
using BellaLin.Framework.Net5.Extensions;
using BellaLin.Framework.Net5.Interfaces;
using BellaLin.Framework.Net5.Services;
using BellaLin.Framework.WinUI.Dialogs;
using BellaLin.Framework.WinUI.Extensions;
using BellaLin.Framework.WinUI.Helpers;
using BellaLin.Framework.WinUI.Interfaces;
using BellaLin.Framework.WinUI.Viewmodels;
using static BridgeTimerControls.DomainTypes.CountDownTimer;
using BridgeTimerControls.Interfaces;
using BridgeTimerControls.Services;
using BridgeTimerControls.Settings;
using BridgeTimerControls.Viewmodels;
using Microsoft.UI.Dispatching;
using Microsoft.UI.Xaml;
using Microsoft.UI.Xaml.Controls;
using Point = System.Drawing.Point;
using WinRT;
using static BellaLin.Bridgemate.DataConnectorClasses.DataConnectorCommunicator;

// ReSharper disable UseRawString

namespace BellaLin.BCS.UI.Viewmodels;

public partial class Viewmodel : NotifyingObject, IDisposable, IStoreBoardResultInDatabase, ITableManagement, INotify
{
    /// <summary>
    /// Returns the ConfirmHostRunningAsync tasks of timers whose host was launched here. If the
    /// outer block fails it returns an empty list, so the caller gets a list to await in either
    /// case.
    /// </summary>
    private List<Task> LoadBridgeTimers()
    {

        try
        {
            var folder = App.GetBridgeTimerSettingsFolder();
            // Creation-time order keeps the collection order stable from run to run, and with it
            // the default selection made at the end.
            var files = Directory.GetFiles(folder, "*.bridgetimer")
                                 .OrderBy(File.GetCreationTime)
                                 .ToList();

            var loadedTimerWrappers = new List<BridgeTimerWrapperPersistenceObject>();

            foreach (var file in files)
            {
                try
                {
                    var json = File.ReadAllText(file);
                    var wrapper = JsonSerializer.Deserialize<BridgeTimerWrapperPersistenceObject>(json);
                    // A file that deserializes to null, such as the JSON literal null, is skipped
                    // but not deleted.
                    if (wrapper == null) continue;
                    loadedTimerWrappers.Add(wrapper);
                }
                catch (Exception ex)
                {
                    // A read or parse failure deletes the file so it is not tried again on the
                    // next startup. A failed delete is only logged, so that file will fail the
                    // same way next time.
                    CompositeErrorLogger.Error(ex);
                    CompositeErrorLogger.Error($"Timer file '{file}' is corrupt and will be deleted.");
                    try
                    {
                        File.Delete(file);
                        DebugLogger.Debug($"Timer file '{file}' has been deleted.");
                    }
                    catch (Exception ex2)
                    {
                        CompositeErrorLogger.Error(ex2);
                        CompositeErrorLogger.Warn($"Timer file '{file}' could not be deleted.");
                    }
                }
            }

            var tasksToStart = new List<Task>();
            foreach (var wrapper in loadedTimerWrappers)
            {
                try
                {
                    // Each timer gets its own sound notificator from its settings subfolder, while
                    // every timer shares the one _intervalCountingTimer.
                    var notificator = new SoundThresholdNotificator(wrapper.BridgeTimerSettingsContainer.AppSettings.SettingsSubFolder);
                    var viewModel = new BridgeTimerViewmodel(new[] { notificator }, _intervalCountingTimer, wrapper.BridgeTimerSettingsContainer.AppSettings);

                    var wrapperViewModel = new BridgeTimerWrapperViewmodel(viewModel, wrapper.Guid, DatabaseSessions, IsBridgeTimerApplicationPresent(), DebugLogger, ErrorLogger, PerformanceLogger)
                    {
                        IsInUse = wrapper.IsInUse,
                        Description = wrapper.Description,
                        Sections = wrapper.Sections ?? "",
                        LastPushedEventGuid = wrapper.LastPushedEventGuid,
                        LastPushedAtUtc = wrapper.LastPushedAtUtc,
                    };

                    // Runs after the object initializer, so the values copied from the file are
                    // already set when changes are reset.
                    wrapperViewModel.ResetChanges();

                    // Because of short-circuit evaluation, LaunchTimerHost is only called for
                    // timers in Host mode with automatic start enabled. The confirmation task is
                    // collected here rather than awaited.
                    if (wrapperViewModel.BridgeTimerViewmodel.Settings.SelectedRemoteControlMode == BridgeTimerSettings.RemoteControlMode.Host &&
                        wrapperViewModel.BridgeTimerViewmodel.Settings.StartTimeHostAutomatically &&
                        wrapperViewModel.BridgeTimerViewmodel.LaunchTimerHost())
                    {
                        tasksToStart.Add(wrapperViewModel.BridgeTimerViewmodel.ConfirmHostRunningAsync());
                    }

                    // Handlers are attached before the wrapper joins the collection, so its events
                    // are handled as soon as it is visible.
                    SubscribeToBridgeTimerEvents(wrapperViewModel);
                    BridgeTimerWrapperViewmodels.Add(wrapperViewModel);
                }
                catch (Exception ex)
                {
                    // A failure here skips only this timer; the remaining wrappers still load.
                    CompositeErrorLogger.Error(ex);
                    CompositeErrorLogger.Error($"Timer '{wrapper.Guid}' failed to load and was skipped.");
                }
            }

            // The change notifications are raised once, after all timers have been added.
            OnPropertyChanged(nameof(BridgeTimerViewmodels));
            OnPropertyChanged(nameof(HasActiveTimers));

            // ??= keeps a selection that already exists; otherwise the first loaded timer is
            // selected, or null when none loaded.
            SelectedRoundTimer ??= BridgeTimerWrapperViewmodels.FirstOrDefault();
            return tasksToStart;
        }
        catch (Exception e)
        {
            CompositeErrorLogger.Error(e);
            return new List<Task>();
        }
    }

    private void SubscribeToBridgeTimerEvents(BridgeTimerWrapperViewmodel viewmodel)
    {
        viewmodel.PersistenceRequested += PersistBridgeTimer;
        viewmodel.BridgeTimerViewmodel.PropertyChanged += (s, e) =>
        {
            // Only the host-running and web-page flags trigger a host status refresh. The refresh
            // runs unawaited, with errors routed to CommandErrorLogger.
            if (e.PropertyName is nameof(BridgeTimerViewmodel.IsHostConfirmedRunning)
                or nameof(BridgeTimerViewmodel.ServeTimerWebPage))
                RefreshTimerHostStatusAsync().FireAndForgetSafeAsync(CommandErrorLogger);
        };
        // A change to IsInUse refreshes the timer lists and persists the timer. The cast returns
        // null for other senders, and the null-conditional then skips the persist.
        viewmodel.IsInUseChanged += (vm, isInUse) =>
                                    {
                                        OnPropertyChanged(nameof(BridgeTimerViewmodels));
                                        OnPropertyChanged(nameof(HasActiveTimers));
                                        (vm as BridgeTimerWrapperViewmodel)?.PersistCommand.ExecuteAsync().FireAndForgetSafeAsync(CommandErrorLogger);
                                    };
        viewmodel.DeleteRequested += (vm, e) => { DeleteBridgeTimer(vm as BridgeTimerWrapperViewmodel); };
        viewmodel.ResetRequested += async (vm, e) => { await ResetBridgeTimer(vm as BridgeTimerWrapperViewmodel); };
        viewmodel.TimerAdjusted += async (vm, adjustment) => { await AdjustBridgeTimer(adjustment, vm as BridgeTimerWrapperViewmodel); };
        viewmodel.RoundSkipped += async (vm, e) => { await SkipBridgeTimerRound(vm as BridgeTimerWrapperViewmodel); };
        // Running starts the timer. The second argument is false only when resuming from Paused,
        // so a resume is told apart from a fresh start. Ready resets the timer and Paused pauses
        // it; other states are ignored. Exceptions are caught here because nothing awaits this
        // async handler.
        viewmodel.RunningStateChanged += async (vm, state) =>
        {
            try
            {
                if (vm is not BridgeTimerWrapperViewmodel bt) return;

                switch (state.Current)
                {
                    case State.Running:
                        await StartBridgeTimer(bt, state.Previous != State.Paused);
                        break;
                    case State.Ready:
                        await ResetBridgeTimer(bt);
                        break;
                    case State.Paused:
                        await PauseBridgeTimer(bt);
                        break;
                }
            }
            catch (Exception e)
            {
                CompositeErrorLogger.Error(e);
            }

        };
    }

    /// <summary>
    /// Records in the RecentEvents setting are split by recentEventsRecordSeparator and their
    /// fields by "|". Missing fields default to empty text or "False". Records whose file no longer
    /// exists are dropped from the setting, and their event queue is cleared when they carry a
    /// guid.
    /// </summary>
    private void LoadRecentEvents()
    {
        try
        {
            var recentEvents = _applicationSettings.RecentEvents;

            // The list is emptied first and only filled at the end. On an empty setting or an
            // exception it is left empty rather than partly filled.
            _recentEventInformation = [];

            if (recentEvents.IsNullOrEmpty()) return;

            var localRecents = new List<RecentEventInformation>();

            var records = recentEvents.Split(recentEventsRecordSeparator);
            foreach (var record in records)
            {
                var recordComponents = record.Split("|");
                var reInfo = new RecentEventInformation(recordComponents.SafeGetAtIndex(0, ""),
                                                        recordComponents.SafeGetAtIndex(1, ""), recordComponents.SafeGetAtIndex(2, ""),
                                                        new DateTime(recordComponents.SafeGetAtIndex(3, "").ToLong()),
                                                        new DateTime(recordComponents.SafeGetAtIndex(4, "").ToLong()),
                                                        Convert.ToBoolean(recordComponents.SafeGetAtIndex(5, "False")));
                if (!File.Exists(reInfo.FullFileName))
                {
                    // A record is removed by replacing its text together with the following
                    // separator, so only occurrences followed by a separator match.
                    recentEvents = recentEvents.Replace(record + recentEventsRecordSeparator, string.Empty);
                    if (!reInfo.EventGuid.IsNullOrEmpty())
                    {
                        ExternalRegistrationSupport.ClearEventQueue(reInfo.EventGuid);
                    }
                }

                else localRecents.Add(reInfo);
            }

            _recentEventInformation.AddRange(localRecents);

            // Writes the cleaned string back, so stale records are removed from the setting as
            // well as from the list.
            _applicationSettings.RecentEvents = recentEvents;
        }

        catch (Exception e)
        {
            CompositeErrorLogger.Error(e);
        }
    }

    /// <summary>
    /// Records are ordered newest-opened first, and those whose file is missing are skipped. The
    /// running length counts every record plus one separator. Once it passes
    /// _maxLengthRegistryValue, that record and all later ones are skipped, since the length keeps
    /// growing. With a limit of 100, record lengths of 40 each and a one-character separator, the
    /// totals are 41, 82 and 123, so the third record is dropped.
    /// </summary>
    private void SaveRecentEvents()
    {
        var validRecords = new List<string>();
        var length = 0;

        foreach (var recentEventInformation in _recentEventInformation.OrderByDescending(ev => ev.DateOpened))
        {
            if (!File.Exists(recentEventInformation.FullFileName))
                continue;

            var record = recentEventInformation.ToSeparatedString("|");
            length += record.Length + recentEventsRecordSeparator.Length;

            if (length > _maxLengthRegistryValue)
                continue;

            validRecords.Add(record);
        }

        var newRegistryValue = string.Join(recentEventsRecordSeparator, validRecords);

        _applicationSettings.RecentEvents = newRegistryValue;

        // Reloading from the saved string makes the in-memory list match what was stored. The
        // recent-file selection is then refreshed without awaiting.
        LoadRecentEvents();
        SelectRecentFileBasedEventsAsync().FireAndForgetSafeAsync(this);
    }
    /// <summary>
    /// Adds the event when no entry has its guid together with DatabasePath. Otherwise it updates
    /// the one entry that matches the guid and currentEvent.FullFileName. Single throws when that
    /// lookup finds no match or more than one; the exception is logged through the catch.
    /// </summary>
    private void AddOrUpdateToRecentEvents(RecentEventInformation currentEvent)
    {
        try
        {
            if (!_recentEventInformation.Any(ev => ev.EventGuid == currentEvent.EventGuid && ev.FullFileName == DatabasePath))
                _recentEventInformation.Add(currentEvent);
            else
            {
                var reInfo = _recentEventInformation.Where(ev => ev.EventGuid == currentEvent.EventGuid && ev.FullFileName == currentEvent.FullFileName)
                                                    .Single();
                reInfo.EventName = currentEvent.EventName;
                reInfo.EventDate = currentEvent.EventDate;
                reInfo.DateOpened = currentEvent.DateOpened;
            }
        }
        catch (Exception exception)
        {
            AddToLog(exception.Message, B3I_Source.DapperProvider, LogCategory.DataHandling, LogLevel.Error, exception);
        }
    }


    /// <summary>
    /// Makes up to attempts tries, waiting intervalMs between tries but not after the last. With
    /// the defaults of 5 tries and 2000 ms there are at most four waits, about 8 seconds plus call
    /// time. It returns true as soon as one try reports ready. The finally block clears the loading
    /// flag and resets the main text whatever the outcome.
    /// </summary>
    internal async Task<bool> PollDataConnectorForStartupDataAsync(bool lookForInitData, bool initializeServers, int attempts = 5, int intervalMs = 2000)
    {
        _isLookingForInitOrContinueData = true;
        RaiseEventLoadingStatusPropertyChanged();
        // Cancels and replaces the source of any earlier poll. That loop then stops at its next
        // check or during its delay, so only the latest poll keeps running.
        _dataConnectorPollCts?.Cancel();
        _dataConnectorPollCts?.Dispose();
        _dataConnectorPollCts = new CancellationTokenSource();
        var token = _dataConnectorPollCts.Token;

        try
        {
            for (var attempt = 0; attempt < attempts; attempt++)
            {
                if (token.IsCancellationRequested)
                    break;
                
                var ready = await PollDataConnectorOnceAsync(lookForInitData, initializeServers);
                if (ready)
                    return true;
                
                if (attempt < attempts - 1)
                {
                    try
                    {
                        await Task.Delay(intervalMs, token);
                    }
                    catch (TaskCanceledException)
                    {
                        // A cancellation during the delay ends the loop, and the method returns
                        // false.
                        break;
                    }
                }
            }
            
            return false;
        }
        finally
        {
            _isLookingForInitOrContinueData = false;
            RaiseEventLoadingStatusPropertyChanged();
            ResetMainUIText(0);
        }
    }

    /// <summary>
    /// Returns true at once when the connector is not used or an event is already loaded, which
    /// ends the outer loop. The ping reply must echo Ping with Info data; otherwise it returns
    /// false so the caller retries. A reply to the wrong command throws. The catch shows an error
    /// for 5 seconds, logs it and returns false, so the retries go on.
    /// </summary>
    private async Task<bool> PollDataConnectorOnceAsync(bool lookForInitData, bool initializeServers)
    {
        if (!UseDataConnector || HasEventBeenLoaded) 
            return true;

        try
        {
            var response = await _monitor.DataConnectorClient.Ping();

            if (response.RequestCommand != DataConnectorCommandsFromBCS.Ping || response.DataType != DataConnectorResponseData.Info)
                return false; // not available yet, retry

            if (lookForInitData)
            {
                await DoShowMainUITextAsync(SafeResourceLoader.Instance.GetString("Startup_Status_LookingForInit"), InfoLevel.Busy);
                response = await _monitor.DataConnectorClient.PollForInitDataAsync();

                if (response.RequestCommand != DataConnectorCommandsFromBCS.PollInitData)
                    throw new InvalidOperationException($"Invalid reply {response.RequestCommand} " + $"where {DataConnectorCommandsFromBCS.PollInitData} was expected.");

                return await TryHandleInitDataAsync(response, initializeServers);
            }
            else
            {
                // The continue status text is shown only when the StartReading option is set.
                if (App.StartupOptions.StartReading)
                    await DoShowMainUITextAsync(SafeResourceLoader.Instance.GetString("Startup_Status_LookingForContinue"), InfoLevel.Busy);

                response = await _monitor.DataConnectorClient.PollForContinueDataAsync();

                if (response.RequestCommand != DataConnectorCommandsFromBCS.PollContinueData)
                    throw new InvalidOperationException($"Invalid reply {response.RequestCommand} " + $"where {DataConnectorCommandsFromBCS.PollContinueData} was expected.");

                return await TryHandleContinueDataAsync(response);
            }
        }
        catch (Exception ex)
        {
            DoShowMainUIText(SafeResourceLoader.Instance.GetString("Events_Status_InitError"), InfoLevel.Error, true, 5000);
            AddToLog(ex.Message, B3I_Source.DapperProvider, LogCategory.Database, LogLevel.Error, ex);
            return false;
        }
    }

    /// <summary>
    /// Returns false, so the poll retries, when the reply holds no init data or no sessions.
    /// Acceptance is requested before initialization and awaited at the end, so the two overlap. A
    /// refused acceptance is only logged, and the method still returns true.
    /// </summary>
    private async Task<bool> TryHandleInitDataAsync(BcsResponse response, bool initializeServers)
    {
        if (response.DataType != DataConnectorResponseData.InitData)
            return false;

        var initData = JsonSerializer.Deserialize<InitDTO>(response.SerializedData);
        if (initData == null || !initData.Sessions.Any())
            return false;

        await DoShowMainUITextAsync(SafeResourceLoader.Instance.GetString("Events_Status_Creating"), InfoLevel.Busy);
        var (sessions, players, participations, handRecords, bm2Settings, bm3Settings) = await DtoHelper.ExtractEventData(initData);

        if (!initData.AlternativeDataFolder.IsNullOrWhiteSpace())
            AdjustScoringFileLocation(initData.AlternativeDataFolder!);

        // Uses the first session's EventGuid. If that is empty it uses the lowest SessionGuid in
        // the default string order, so sessions "b1" and "a2" give "a2".
        var eventGuid = sessions.First().EventGuid.IsNullOrEmpty()
                            ? sessions.Select(s => s.SessionGuid).Order().First()
                            : sessions.First().EventGuid;

        // The lambdas are passed instead of values, so the external player setting and file
        // location are read when the provider uses them.
        var provider = new EntityFrameworkSqLiteBwsDataProvider(eventGuid,
                                                                () => UseExternalPlayerData,
                                                                () => Path.Combine(ExternalPlayerDataFileLocation, _externalPlayerDatabaseName));

        var writer = provider as IBwsWriter;
        var reader = provider as IBwsReader;

        var success = writer.CreateEvent(sessions, "", players, participations, handRecords, bm2Settings, bm3Settings);
        // A failed CreateEvent returns before acceptance is requested and before the reader,
        // writer or guid are changed.
        if (!success)
            return false;

        var options = App.StartupOptions;
        var acceptTask = _monitor.AcceptDataConnectorInitData();

        _reader = provider;
        _writer = provider;

        // Set to null so no data from a previous event stays cached.
        CachedEventData = null;

        CurrentDataConnectorEventGuid = eventGuid;
        // The loading flag is cleared here, before initialization, rather than waiting for the
        // poll's finally block.
        _isLookingForInitOrContinueData = false;
        RaiseEventLoadingStatusPropertyChanged();

        await InitializeForScoringFile(string.Empty, options.ShowInApp, initializeServers, options.StartReading, options.StartUpTabItem);

        await SetStatusInfo(reader);
        await SetAllSessionsInfo(_reader);
        await CreateDataConnectorEventOverview();

        foreach (var server in ActiveServers())
            await server.RefreshServerOptionsAsync();

        var accepted = await acceptTask;
        if (!accepted)
            AddToLog("The handling of the init data could not be accepted.", B3I_Source.Net7Client, LogCategory.Database, LogLevel.Warning);

        return true;
    }

    /// <summary>
    /// Needs a non-blank EventGuid in the reply; with one, it starts monitoring that event and
    /// reports status back. Any exception is logged and returns false, so the poll retries. A
    /// refused acceptance is only logged.
    /// </summary>
    private async Task<bool> TryHandleContinueDataAsync(BcsResponse response)
    {
        if (response.DataType != DataConnectorResponseData.ContinueData)
            return false;

        try
        {
            var continueDto = JsonSerializer.Deserialize<ContinueDTO>(response.SerializedData);

            var eventId = continueDto?.EventGuid;

            if (eventId.IsNullOrWhiteSpace())
            {
                AddToLog("Invalid event guid '" + eventId + "' in continue dto", B3I_Source.Net7Client, LogCategory.Database, LogLevel.Info);
                return false;
            }

            // continueDto is not null here, since a non-blank eventId can only come from a
            // non-null DTO.
            if (!continueDto.AlternativeDataFolder.IsNullOrWhiteSpace())
                AdjustScoringFileLocation(continueDto.AlternativeDataFolder!);
            
            CurrentDataConnectorEventGuid = eventId;

            var options = App.StartupOptions;
            var acceptTask = _monitor.AcceptDataConnectorContinueData();

            await DoShowMainUITextAsync(SafeResourceLoader.Instance.GetString("Events_Status_Continuing"), InfoLevel.Busy);
            _isLookingForInitOrContinueData = false;

            await StartDataConnectorBasedMonitoring(options, eventId);

            await SetStatusInfo(_reader);
            await SetAllSessionsInfo(_reader);

            var accepted = await acceptTask;
            if (!accepted)
                AddToLog("The handling of the continue data could not be accepted.", B3I_Source.Net7Client, LogCategory.Database, LogLevel.Warning);

            return true;
        }
        catch (Exception e)
        {
            CompositeErrorLogger.Error(e);
            return false;
        }
    }



    /// <summary>
    /// Sends the connector the current event guid, the reader's database path and the connector's
    /// database path. It also sends one entry per item in DatabaseSessions, each marked as
    /// processed.
    /// </summary>
    private async Task SetStatusInfo(IBwsReader reader)
    {
        var infoDto = new BCSManagementResponseDTO
                      {
                          EventGuid = CurrentDataConnectorEventGuid ?? null,
                          ScoringFilePath = reader.GetFullDbPath(),
                          DataConnectorFilePath = DataConnectorCommunicator.FullDatabasePath,
                          SessionInformation = DatabaseSessions.Select(ses => new SessionInfoDTO
                                                                              {
                                                                                  EventGuid = CurrentDataConnectorEventGuid,
                                                                                  SessionGuid = ses.Guid,
                                                                                  SessionName = ses.Name,
                                                                                  SessionDateTime = ses.Date,
                                                                                  HasBeenProcessed = true
                                                                              }).ToArray()
                      };
        await _monitor.DataConnectorClient.SetStatusInfo(infoDto);
    }
}
