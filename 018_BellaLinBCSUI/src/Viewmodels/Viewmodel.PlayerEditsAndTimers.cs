using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.Diagnostics.CodeAnalysis;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using BackgroundUpdater;
using BM3Infrastructure.Enums;
using BellaLin.Bridgemate3.Client.Net;
using BellaLin.Bridgemate3.Infrastructure;
using BellaLin.Bridgemate3.Infrastructure.Common;
using BellaLin.Bridgemate3.Infrastructure.Interfaces;
using BellaLin.Bridgemate3.Infrastructure.Models;
using BellaLin.Bridgemate3.Infrastructure.Models.EventQueue;
using static BellaLin.Bridgemate3.Infrastructure.ValueTypes.ServerInfo;
using static BellaLin.BCS.UI.Controls.LED;
using BellaLin.Framework.Net5.Extensions;
using BellaLin.Framework.WinUI;
using BellaLin.Framework.WinUI.Commands;
using BellaLin.Framework.WinUI.Extensions;
using BellaLin.Framework.WinUI.Interfaces;
using BellaLin.Framework.WinUI.Viewmodels;
using BridgeTimerControls;
using BridgeTimerControls.Services;
using BridgeTimerControls.Settings;
using BridgeTimerControls.Viewmodels;
using Windows.Devices.Enumeration;
using Windows.Storage;
using Windows.Storage.Pickers;
using WinRT;
using BellaLin.Bridgemate.DataConnector;
using BellaLin.Bridgemate3.DapperGeneralSupport;
using BellaLin.BCS.Net.Application.Common.Interfaces;
using BellaLin.BCS.Net.Application.Common.Logging;
using BellaLin.Bridge.Net5.ScoreCalculation;
using BellaLin.Framework.Net5;
using Microsoft.Extensions.Configuration;
using Microsoft.UI;
using Microsoft.UI.Xaml;
using Microsoft.UI.Xaml.Controls;
using Microsoft.Windows.Storage.Pickers;


namespace BellaLin.BCS.UI.Viewmodels;

[SuppressMessage("StyleCop.CSharp.ReadabilityRules", "SA1124:Do not use regions",
    Justification = "Reviewed. Suppression is OK here.")]
public partial class Viewmodel : NotifyingObject, IDisposable, IStoreBoardResultInDatabase, ITableManagement,
    INotify
{
    #region Methods

    // Methods that are used in the XAML files, but not used in this file can most probably be found in the other ViewModel partial classes.
    [SuppressMessage("Performance", "CA1822:Mark members as static",
        Justification = "Some parts of the compiler or analyzer are a bit to eager. Sigh...")]
    public ObservableSeat? FindSeatWithPlayerNumber(string playerNumber, ObservableSeat excludeRow)
    {
        if (playerNumber.IsNullOrWhiteSpace())
        {
            return null;
        }

        var trimmed = playerNumber.Trim();
        return Seats.FirstOrDefault(record => record != excludeRow
            && record.RoundNumber == excludeRow.RoundNumber
            && !record.PlayerNumber.IsNullOrWhiteSpace()
            && record.PlayerNumber.Trim() == trimmed);
    }

    public async Task<ResultCode> ApplyManualPlayerNumberAsync(ObservableSeat row, string playerNumber,
        string firstName, string lastName)
    {
        if ((row == null) || (_writer == null))
        {
            return ResultCode.Failed;
        }

        // The session falls back from the section's own session guid to the data connector event,
        // then to the database EventGuid, and finally to an empty string, so the monitor call
        // always receives a non-null guid.
        var sessionGuid = _reader?.GetSessionGuid(row.SectionLetters) ?? CurrentDataConnectorEventGuid
            ?? EventGuid ?? "";
        var scope = ScopeForSeat(row);

        (var result, _, var record) = await _monitor.AssignPlayerToSeatAsync(sessionGuid, row.SectionLetters,
            row.TableNumber, row.RoundNumber, row.Position, playerNumber, firstName, lastName,
            ServerTypesForSeat(row), scope);
        // The record is shown even when the assignment failed, so the grid reflects what the
        // monitor reported; only a successful assignment is written to the correction log.
        if (record != null)
        {
            ShowRegistrationRecords([record]);
            if (result == CommunicationResult.Success)
            {
                await LogPlayerCorrectionAsync(sessionGuid, record, scope);
            }
        }

        // Names are refreshed and server views reset on both success and failure, because a
        // partial assignment may already have reached some devices.
        await UpdateMonitorNamesInPlace();
        RefreshServerViews(ServerTypesForSeat(row));
        return result is CommunicationResult.Success ? ResultCode.Success : ResultCode.Failed;
    }

    public async Task<ResultCode> ApplyManualPlayerNameAsync(ObservableSeat row)
    {
        if ((row == null) || (_writer == null))
        {
            return ResultCode.Failed;
        }

        var sessionGuid = _reader?.GetSessionGuid(row.SectionLetters) ?? CurrentDataConnectorEventGuid
            ?? EventGuid ?? "";
        // A row that already has a player number is corrected only in this row; only a name
        // entered without a number may be pushed to later rounds.
        var scope = (row.PlayerNumber.IsNullOrWhiteSpace())
            ? ScopeForSeat(row)
            : PlayerCorrectionScope.ThisRowOnly;
        (var result, _, var record) = await _monitor.AssignPlayerToSeatAsync(sessionGuid, row.SectionLetters,
            row.TableNumber, row.RoundNumber, row.Position, row.PlayerNumber ?? string.Empty, row.FirstName,
            row.LastName, ServerTypesForSeat(row), scope);
        if (record != null)
        {
            ShowRegistrationRecords([record]);
            if (result == CommunicationResult.Success)
            {
                await LogPlayerCorrectionAsync(sessionGuid, record, scope);
            }
        }

        await UpdateMonitorNamesInPlace();
        RefreshServerViews(ServerTypesForSeat(row));
        return result is CommunicationResult.Success ? ResultCode.Success : ResultCode.Failed;
    }

    public async Task<ResultCode> RemovePlayerFromSeatAsync(ObservableSeat row)
    {
        // Removal is refused before any session lookup when the row reports it cannot be removed.
        if ((row == null) || (_writer == null) || !row.CanBeRemoved)
        {
            return ResultCode.Failed;
        }

        var sessionGuid = _reader?.GetSessionGuid(row.SectionLetters) ?? CurrentDataConnectorEventGuid
            ?? EventGuid ?? "";
        var scope = ScopeForSeat(row);

        // The removed player's data is captured before the monitor call, because ShowRemoval later
        // blanks the row's number and names.
        var removedPlayer = new SetPlayerDataEventQueueItem(sessionGuid, 0, B3I_Source.Bcs,
            row.SectionLetters, row.TableNumber, B3I_Direction.DatabaseToMonitor, row.RoundNumber,
            B3I_Moment.OnOrAfter, row.PlayerNumber ?? string.Empty, row.Position, row.FirstName ?? string.Empty,
            row.LastName ?? string.Empty);

        (var result, _, var participations) = await _monitor.RemovePlayerFromSeatAsync(sessionGuid,
            row.SectionLetters, row.TableNumber, row.RoundNumber, row.Position, ServerTypesForSeat(row), scope);
        // The seat is cleared and logged only when at least one participation was actually
        // removed; a removal that reached nothing leaves the row as it was.
        if (participations.Count > 0)
        {
            ShowRemoval(row, DateTime.Now);

            var eventGuid = CurrentDataConnectorEventGuid ?? EventGuid;
            // Persisting the removal needs a real event guid; unlike the monitor call, there is no
            // empty-string fallback here.
            if (!eventGuid.IsNullOrEmpty())
            {
                var logged = await ExternalRegistrationSupport.PersistPlayerRemoval(eventGuid, removedPlayer,
                    LogScopeFor(row.SectionLetters, scope, SectionsWithPlayersPerRound()));
                // Only a logged item of the set-player-data kind is added to the visible event
                // log; any other result is dropped without being shown.
                if (logged?.Item is SetPlayerDataBaseEventQueueItem entry)
                {
                    var obsItem = new ObservableEventQueueLogItem(entry, logged.TimeStamp, logged.Scope, true);
                    ResolvePlayerLogNames([obsItem]);
                    EventQueueLog.Add(obsItem);
                }
            }
        }

        await UpdateMonitorNamesInPlace();
        RefreshServerViews(ServerTypesForSeat(row));
        return result is CommunicationResult.Success ? ResultCode.Success : ResultCode.Failed;
    }

    private void RefreshServerViews(IEnumerable<BridgemateServerType> reached)
    {
        // Divergent servers see a different session than the persisted one, so their tag cache
        // (including the cached TableId/SessionId/SectionLetterId) goes stale. ResetServerContent
        // drops exactly that stale state.
        var serverTypes = reached.ToHashSet();
        foreach (ObservableServer server in ActiveServers().Where(server => serverTypes.Contains(server.ServerType)))
        {
            server.ResetServerContent();
        }
    }

    private static void ShowRemoval(ObservableSeat seat, DateTime time)
    {
        seat.PlayerNumber = string.Empty;
        seat.FirstName = string.Empty;
        seat.LastName = string.Empty;
        seat.Status = PlayerRegistrationStatus.Vacant;
        seat.Source = B3I_Source.Bcs;
        seat.DateTime = time;
    }

    /// <summary>
    /// Which rows a correction or removal actually has an effect on. Later rounds are normally reached by session
    /// propagation, which replaces players and walks out only of deviating rows; pushing starts a new session and
    /// always covers the later rounds, but never an individual section.
    /// </summary>
    private PlayerCorrectionScope ScopeForSeat(ObservableSeat row)
    {
        // Later rounds are reached only when pushing is on, the seat is past round 1, the row
        // allows players per round and the section is not individual; any one failing keeps the
        // change to this row.
        if (!PushToLaterRounds || (row.RoundNumber <= 1) || !row.AllowsPlayersPerRound
            || IsIndividualSection(row.SectionLetters))
        {
            return PlayerCorrectionScope.ThisRowOnly;
        }

        return PlayerCorrectionScope.LaterRounds;
    }

    private bool IsIndividualSection(string sectionLetters)
    {
        var section = GetSections().FirstOrDefault(section => section.SectionLetterId == sectionLetters);
        // An unknown section letter counts as not individual.
        return (section != null) && IsIndividual(section);
    }

    [SuppressMessage("Performance", "CA1822:Mark members as static",
        Justification = "This method may not be static, even though SONAR believes so. Would change the signatures of many member functions")]
    private IEnumerable<BridgemateServerType> ServerTypesForSeat(ObservableSeat row)
    {
        // Only round 1 triggers a session rollover. Every session's boards share the event's table
        // numbering, so a Bridgemate holds one board at a time whichever session serves it, and
        // later rounds continue in the board's persisted session. Reaching a device to walk out
        // of Scoring therefore matters from the first round on — on Android, BridgemateController
        // already listens through every session that still holds boards the Bridgemate carries,
        // while Bridgemate 1 handles cross-session boards gracefully by itself.
        return (row.RoundNumber > 1)
            ? ActiveServerTypes().Where(type => type != BridgemateServerType.Bridgemate2).ToList()
            : ActiveServerTypes();
    }

    #endregion

    #region Properties

    public List<string> SectionLettersInSessions()
    {
        return DatabaseSessions.SelectMany(ses => ses.Sections.Select(sct => sct.Letter)).ToList();
    }

    public BoardResultsOverviewViewmodel BoardResultsOverview
    {
        get
        {
            // Created lazily on first access; DatabaseScoringGroups keeps it in step afterwards
            // only once it exists.
            return _boardResultsOverview ??= new BoardResultsOverviewViewmodel(false, false)
            {
                Sessions = DatabaseSessions,
                ScoringGroups = DatabaseScoringGroups,
            };
        }
    }

    public RangeObservableCollection<ObservableScoringGroup> DatabaseScoringGroups
    {
        get => _databaseScoringGroups;
        set
        {
            _databaseScoringGroups = value;
            OnPropertyChanged(nameof(DatabaseScoringGroups));

            // The overview may not have been created yet; when it is, the getter picks up the
            // current groups itself.
            if (_boardResultsOverview != null)
            {
                _boardResultsOverview.ScoringGroups = value;
            }
        }
    }

    // Binding the ViewModel here causes in the creation of the VewModel when setting the Binding property
    // in the XAML file. Seems logical. The ViewModel is created at the start of the application when setting up (i.e. MainPage),
    // and there is no need to set it again.
    // When the XAML file is parsed by the Resource Manager, the ViewModel is accessed (i.e. bound). Hence it is created when the time is right. 
    // When switching profiles, the ViewModel is cleared and recreated.
    public BridgematesViewmodel BridgematesViewmodel
    {
        get => _bridgematesViewmodel;
        set
        {
            // The old view-model is cleared only when it is replaced by null; assigning a new one
            // leaves the previous one uncleared.
            if ((value == null) && (_bridgematesViewmodel != null))
            {
                _bridgematesViewmodel.Clear();
            }

            _bridgematesViewmodel = value;
            OnPropertyChanged(nameof(BridgematesViewmodel));
        }
    }

    public ObservableSession SelectedSession
    {
        get => _selectedSession;
        set
        {
            _selectedSession = value;
            OnPropertyChanged(nameof(SelectedSession));
        }
    }

    public int NumberOfSections => DatabaseSessions.SelectMany(ses => ses.Sections).Count();

    public void RaiseEventLoadingStatusPropertyChanged()
    {
        OnPropertyChanged(nameof(HasEventBeenLoaded));
        OnPropertyChanged(nameof(ShowSessionsInApp));
        OnPropertyChanged(nameof(UseAppServer));
        OnPropertyChanged(nameof(CanShowSessionInApp));
        BridgematesViewmodel?.RaiseConnectionModeCommandsCanExecuteChanged();
        OnPropertyChanged(nameof(CanBridgemate2BeUpdated));
        OnPropertyChanged(nameof(CanBridgematePlayBeConfigured));
        OnPropertyChanged(nameof(CanShowEventOverview));
        OnPropertyChanged(nameof(UseOfflineModeForBridgemates));
        SelectEventCommand.RaiseCanExecuteChanged();
        StartBridgeTimersCommand.RaiseCanExecuteChanged();

        foreach (var serverViewmodel in Servers)
        {
            serverViewmodel.RaiseCommandsCanExecuteChanged();
        }

        OnPropertyChanged(nameof(UpdateNotificationText));
        OnPropertyChanged(nameof(UpdateNotificationTooltip));

        // Once an event is loaded, the Bridgemate2 firmware offer is hidden so that the image
        // download offer is shown instead.
        if (HasEventBeenLoaded)
        {
            // We don't want to show the firmware update offer, but the image download offer.
            var bm2Viewmodel = Bridgemate2Server;
            if ((bm2Viewmodel != null) && bm2Viewmodel.ShowDeviceFirmwareUpdateControl)
            {
                bm2Viewmodel.ShowDeviceFirmwareUpdateControl = false;
            }
        }

        // Raised last, after all command states have been refreshed, so listeners see the updated
        // state.
        ServersChanged?.Invoke(this, EventArgs.Empty);
    }

    public bool HasEventBeenLoaded
    {
        get
        {
            return (UseDataConnector)
                ? !(CurrentDataConnectorEventGuid.IsNullOrEmpty())
                : (!DatabasePath.IsNullOrEmpty() && System.IO.File.Exists(DatabasePath));
        }
    }

    private bool _isReading = false;
    public bool IsReading
    {
        get => _isReading;
        set
        {
            _isReading = value;
            OnPropertyChanged(nameof(IsReading));

            // Setting the work indication LED.
            if (UseDataConnector && (DataConnectorViewmodel.IsMonitoring))
            {
                if (_isReading)
                {
                    DataConnectorViewmodel.SignalDataTransfer();
                }
                else
                {
                    // An error state on the LED survives the end of a transfer; otherwise it goes
                    // green while monitoring and off when not.
                    LEDStatus status = (DataConnectorViewmodel.LEDStatus == LEDStatus.Error)
                        ? LEDStatus.Error
                        : (DataConnectorViewmodel.IsMonitoring ? LEDStatus.Ready : LEDStatus.Off);
                    DataConnectorViewmodel.SignalEndDataTransfer(status);
                }
            }
        }
    }

    private bool _isMonitoring = false; // default NO

    public bool IsMonitoring
    {
        get => _isMonitoring;
        set
        {
            // Returning on an unchanged value keeps the data connector from being set again and
            // suppresses duplicate notifications.
            if (value == _isMonitoring)
            {
                return;
            }

            if (UseDataConnector)
            {
                // The data connector is switched before the local flag changes, so its state is
                // already updated when listeners of IsMonitoring are notified.
                DataConnectorViewmodel.IsMonitoring = value;
            }

            _isMonitoring = value;
            OnPropertyChanged(nameof(IsMonitoring));
            OnPropertyChanged(nameof(IsNotMonitoring));
        }
    }

    public bool IsNotMonitoring => !IsMonitoring;

    private bool _hasError;
    public bool HasError
    {
        get => _hasError;
        set
        {
            _hasError = value;
            OnPropertyChanged(nameof(HasError));
        }
    }

    public RangeObservableCollection<VeldaNiaLogRecord> VeldaNiaLogs { get; set; }

    private List<VeldaNiaLogRecord> _filteredLogs;
    public List<VeldaNiaLogRecord> FilteredVeldaNiaLogs
    {
        get
        {
            var filterQuery = VeldaNiaLogs.Where(record =>
            {
                // A record passes the level test when it is not Trace, or when it is Trace and
                // FilterOnTrace is set; the comparison binds as (Level == Trace) == FilterOnTrace.
                var levelOk = (record.Level == BellaLin.Framework.Net5.Interfaces.LogLevel.Trace == FilterOnTrace)
                              || (record.Level != BellaLin.Framework.Net5.Interfaces.LogLevel.Trace);
                // A record passes the source test only when the flag for its own source is set;
                // the four terms are combined with OR.
                var sourceOk = ((record.Source == B3I_Source.Bm3) && FilterOnBM3)
                               || ((record.Source == B3I_Source.Bm2) && FilterOnBM2)
                               || ((record.Source == B3I_Source.Bcs) && FilterOnBCS)
                               || ((record.Source == B3I_Source.Mock) && FilterOnMock);
                return levelOk && sourceOk;
            });
            // The filtered list is rebuilt on every get, so a binding that reads this property
            // twice gets two separate list instances.
            _filteredLogs = filterQuery.ToList();
            return _filteredLogs;
        }
    }

    private VeldaNiaLogRecord _selectedLogRecord = null;
    public VeldaNiaLogRecord SelectedLogRecord
    {
        get => _selectedLogRecord;
        set
        {
            _selectedLogRecord = value;
            OnPropertyChanged(nameof(SelectedLogRecord));
        }
    }

    // Scroll the ListView to the newly added item. We remove the blank row at the bottom of the Grid to select an item.
    // When the user has scrolled to a previous record, the Grid is not forced to scroll to the last item.
    public void SetSelectedLogRecord(VeldaNiaLogRecord item)
    {
        if (SelectedLogRecord == null)
        {
            SelectedLogRecord = item;
        }
        else if (SelectedLogRecord.Id == VeldaNiaLogs.Count - 2)
        {
            SelectedLogRecord = item;
        }
    }

    #endregion

    #region Commands

    public UndoableCommand AddBridgeTimerCommand { get; set; }

    // AddBridgeTimer does not take a parameter, because in the XAML file no initial 'value' is provided to add to the list.
    private void AddBridgeTimer(IUndoableCommand command, object parameter = null)
    {
        var guid = Guid.NewGuid();
        string localAppDataSubfolder = $"BridgeTimer_{guid}";
        var viewmodel = CreateBridgeTimerWrapperViewmodel(guid, localAppDataSubfolder);

        // Copy all default files only to new created timer
        BridgeTimerControls.TimerRoot.CopyDefaultSoundFiles(false, localAppDataSubfolder);

        // Copy default logo's
        CopyDefaultLogos(TimerRoot.LocalAppDataPath, Path.Combine(TimerRoot.LocalAppDataPath, localAppDataSubfolder),
            true);

        // Persisted before it is added to the list, so the timer file exists by the time the timer
        // becomes visible and selected.
        PersistBridgeTimer(viewmodel, EventArgs.Empty);

        BridgeTimerWrapperViewmodels.Add(viewmodel);
        OnPropertyChanged(nameof(BridgeTimerViewmodels));
        OnPropertyChanged(nameof(HasActiveTimers));
        SelectedRoundTimer = viewmodel;
    }

    private BridgeTimerWrapperViewmodel CreateBridgeTimerWrapperViewmodel(Guid guid, string localAppDataSubfolder)
    {
        var notifier = new SoundThresholdNotificator(localAppDataSubfolder);
        var notifierEnumerable = new List<BridgeTimerViewmodel.IThresholdNotification>() { notifier };
        // The settings folder name and the settings key both come from the same guid as the file
        // name, which lets DeleteBridgeTimer find them again from the guid alone.
        var viewmodel = new BridgeTimerViewmodel(notifierEnumerable, _intervalCountingTimer,
            TimerRoot.GetAppSettings(TimerRoot.GetSettingsFolder(""), localAppDataSubfolder,
                guid.ToUpperCaseUndashedString()));

        var bridgeTimerWrapperViewmodel =
            new BridgeTimerWrapperViewmodel(viewmodel, guid, DatabaseSessions, IsBridgeTimerApplicationPresent(),
                DebugLogger, ErrorLogger, PerformanceLogger);

        SubscribeToBridgeTimerEvents(bridgeTimerWrapperViewmodel);

        return bridgeTimerWrapperViewmodel;
    }

    private bool DeleteBridgeTimer(BridgeTimerWrapperViewmodel viewmodel)
    {
        try
        {
            if (viewmodel == null)
            {
                // A null timer counts as deleted, so the caller sees success.
                return true;
            }

            var localAppDataSubfolder = viewmodel.BridgeTimerViewmodel.Settings.SettingsSubFolder;

            // Delete correct settings folder.
            var settingsFolder = TimerRoot.GetSettingsFolder(localAppDataSubfolder);
            // Deletes recursively; if the folder is missing, the exception is logged and the timer
            // stays in the list because Remove is never reached.
            Directory.Delete(settingsFolder, true);

            var guid = viewmodel.Guid;
            var filename = $"BridgeTimer_{guid}.bridgetimer";

            // Delete bridgetimer file
            var storagePath = TimerRoot.LocalAppDataPathForFile(filename);
            File.Delete(storagePath);

            BridgeTimerWrapperViewmodels.Remove(viewmodel);
            OnPropertyChanged(nameof(BridgeTimerViewmodels));
            OnPropertyChanged(nameof(HasActiveTimers));

            // Change selected round timer if current one is deleted
            if (SelectedRoundTimer == viewmodel)
            {
                // Falls back to the first remaining timer, or to null when none are left.
                SelectedRoundTimer = BridgeTimerWrapperViewmodels.FirstOrDefault();
            }

            return true;
        }
        catch (Exception ex)
        {
            CompositeErrorLogger.Error(ex);
            // Any failure leaves the timer in the list and reports false.
            return false;
        }
    }

    private void CopyDefaultLogos(string sourceFolder, string destinationFolder, bool overwrite)
    {
        try
        {
            string[] defaultLogos =
            [
                "Bridgemate_logo_black.png", "roundstarted.png", "warning.png", "roundended.png",
            ];

            foreach (var defaultLogo in defaultLogos)
            {
                var sourcePath = Path.Combine(sourceFolder, defaultLogo);
                var destinationPath = Path.Combine(destinationFolder, defaultLogo);

                // Only copy default (too) if files not already exist in destination folder
                if (overwrite || !File.Exists(destinationPath))
                {
                    File.Copy(sourcePath, destinationPath, overwrite);
                }
            }
        }
        catch (Exception ex)
        {
            // A missing source logo stops the remaining copies, and the error is only logged.
            CompositeErrorLogger.Error(ex);
        }
    }

    private void PersistBridgeTimer(object sender, EventArgs e)
    {
        try
        {
            // Also serves as an event handler, so any sender that is not a timer wrapper is
            // ignored.
            if (sender is not BridgeTimerWrapperViewmodel bridgeTimerViewmodel)
            {
                return;
            }

            var filenameBase = $"BridgeTimer_{bridgeTimerViewmodel.Guid}";
            var filename = $"{filenameBase}.bridgetimer";

            // Store to file.
            var settingsFolder = TimerRoot.GetSettingsFolder("");
            // The timer file lives in the root settings folder, next to the per-timer subfolders.
            var storagePath = Path.Combine(settingsFolder, filename);
            PersistBridgeTimerSettings(bridgeTimerViewmodel, storagePath);
        }
        catch (Exception ex)
        {
            CompositeErrorLogger.Error(ex);
        }
    }

    private void PersistBridgeTimerSettings(BridgeTimerWrapperViewmodel viewmodel, string path)
    {
        var persistObject = new BridgeTimerWrapperPersistenceObject
        {
            Guid = viewmodel.Guid,
            Sections = viewmodel.Sections,
            IsInUse = viewmodel.IsInUse,
            Description = viewmodel.Description,
            LastPushedEventGuid = viewmodel.LastPushedEventGuid,
            LastPushedAtUtc = viewmodel.LastPushedAtUtc,
            BridgeTimerSettingsContainer = new AppSettingsContainer(viewmodel.BridgeTimerViewmodel.Settings),
        };
        var persistText = System.Text.Json.JsonSerializer.Serialize(persistObject,
            new System.Text.Json.JsonSerializerOptions() { WriteIndented = true });
        File.WriteAllText(path, persistText);
    }

    private bool CanAddBridgeTimer(object? parameter = null)
    {
        return true;
    }

    public UndoableCommand RemoveBridgeTimerCommand { get; set; }

    private void RemoveBridgeTimer(IUndoableCommand command, object timer)
    {
        if (timer is not BridgeTimerWrapperViewmodel viewmodelToRemove)
        {
            throw new InvalidCastException("The parameter 'timer' cannot be cast to type BridgeTimerWrapperViewmodel.");
        }

        BridgeTimerWrapperViewmodels.Remove(viewmodelToRemove);
    }

    private bool CanRemoveBridgeTimer(object? parameter = null)
    {
        return true;
    }

    public AsyncCommand StartBridgeTimersCommand { get; set; }

    private async Task StartAllBridgeTimers()
    {
        var controlled = BridgeTimerWrapperViewmodels.Where(tim => tim.IsInUse);
        foreach (var bridgeTimer in controlled)
        {
            // A timer that has not been launched yet gets true as the second argument; timers are
            // started one after another, not in parallel.
            await StartBridgeTimer(bridgeTimer, !bridgeTimer.WasLaunched());
        }
    }

    // The guid stamped on a BridgeTimer's sections: the database's EventGuid once it came from the
    // scoring program (DatabaseName carries the session-sidecar link), else the data connector target's
    // EventGuid. Null while the event is purely a BCS snapshot - such a push is never sent, so staying
    // due is the honest state. A BCS-side DatabaseGuid (loaded database / bundle) is its own copy and
    // likewise unpersistable.
    private string? TimerEventIdentity =>
        !DatabaseName.IsNullOrEmpty() ? EventGuid : CurrentDataConnectorEventGuid;

    // Stamps the timer's send marker once per event identity, after a confirmed successful push only -
    // Apply decides whether the push went through and calls this afterwards. Idempotent: Apply runs on
    // every monitoring pass, so re-sending the same event re-applies silently. Persisted explicitly
    // rather than through the FileSystemWatcher - a device-settings watcher event may have refreshed
    // the settings meanwhile and must not overwrite or delay this write.
    private void StampBridgeTimerPush(BridgeTimerWrapperViewmodel timerVm)
    {
        var eventGuid = TimerEventIdentity;
        // Returning when the guid is unchanged keeps the first push time and avoids rewriting the
        // file on every monitoring pass.
        if (eventGuid.IsNullOrEmpty() || (timerVm.LastPushedEventGuid == eventGuid))
        {
            return;
        }

        timerVm.LastPushedEventGuid = eventGuid;
        // The time is stored in UTC so the stamp does not depend on the machine's time zone.
        timerVm.LastPushedAtUtc = DateTime.UtcNow;
        PersistBridgeTimer(timerVm, EventArgs.Empty);
    }
    #endregion
}
