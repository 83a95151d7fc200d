/*
 * Holds the server-selection flags, settings pass-through properties, event summaries derived from
 * the loaded sessions, and the seat (player registration) list of the main viewmodel. The
 * Bridgemate3, App and Mock selection setters clear the other flags when one is turned on.
 * Application settings are read and written straight through `_applicationSettings` or
 * `_appSettingsManager`, with change notifications raised on write. Registration records flow
 * through `ShowRegistrationRecords` into `AddOrReplaceRegistrationRecords` and then into `Seats`.
 * Each change to `Seats` triggers `OnSeatsChanged`, which rebuilds the derived seat sections and
 * the round pills.
 */
using System.Collections.Specialized;
using System.ComponentModel;
using System.Formats.Asn1;
using System.IO;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Threading.Tasks;
using BackgroundUpdater;
using BM3Infrastructure.Enums;
using BellaLin.BCS.Net.Application.Common;
using BellaLin.BCS.Net.Application.Common.Interfaces;
using BellaLin.BCS.UI.Settings;
using BellaLin.BCS.UI.Support;
using BellaLin.Bridgemate.DataConnector;
using BellaLin.Bridgemate.DataConnectorClasses;
using BellaLin.Bridgemate3.Infrastructure;
using BellaLin.Bridgemate3.Infrastructure.Common;
using BellaLin.Bridgemate3.Infrastructure.Interfaces;
using BellaLin.Bridgemate3.Infrastructure.Models;
using BellaLin.Bridgemate3.Infrastructure.ValueTypes;
using static BellaLin.Bridgemate3.Infrastructure.ValueTypes.ServerInfo;
using BellaLin.Framework.Net5;
using BellaLin.Framework.Net5.Extensions;
using BellaLin.Framework.Net5.Interfaces;
using BellaLin.Framework.Net5.Services;
using BellaLin.Framework.WinUI.Commands;
using BellaLin.Framework.WinUI.Dialogs;
using BellaLin.Framework.WinUI.Extensions;
using BellaLin.Framework.WinUI.Helpers;
using BellaLin.Framework.WinUI.Interfaces;
using BellaLin.Framework.WinUI.Localization;
using BellaLin.Framework.WinUI.Viewmodels;
using Microsoft.UI.Dispatching;
using Microsoft.UI.Xaml;
using Microsoft.UI.Xaml.Controls;
using Microsoft.UI.Xaml.Media;

namespace BellaLin.BCS.UI.Viewmodels;

public partial class Viewmodel : NotifyingObject, IDisposable, IStoreBoardResultInDatabase, ITableManagement, INotify
{
    #region Servers

    /// <summary>
    /// Evaluated against `Servers` on every read, so it follows servers being added or removed.
    /// </summary>
    public bool HasBridgemate3Server => Servers.Any(s => s.ServerType == BridgemateServerType.Bridgemate3);

    public bool IsBridgemate3ServerSelected
    {
        // A stored true flag reads as false while no Bridgemate3 server is present, so the flag
        // can outlive the server without the UI showing it as selected.
        get => _isBridgemate3ServerSelected && Bridgemate3Server is not null;
        set
        {
            // Clearing the other flags calls their setters with false. For flags that are already
            // false, this early return stops any redundant notification and detail refresh.
            if (value == _isBridgemate3ServerSelected)
            {
                return;
            }

            _isBridgemate3ServerSelected = value;
            OnPropertyChanged(nameof(IsBridgemate3ServerSelected));
            SetShowServerDetails();
            if (value)
            {
                // Cleared through the public setters so that each one raises its own change
                // notification and refreshes the server details.
                IsBridgemate2ServerSelected = false;
                IsAppServerSelected = false;
                IsMockServerSelected = false;
                OnPropertyChanged(nameof(Bridgemate3Server));
            }
        }
    }

    /// <summary>
    /// The first non-null result is cached in `_bridgemate3Server` and kept even if `Servers`
    /// changes later. A null result is not cached, so the lookup repeats until a server appears.
    /// `SingleOrDefault` throws if `Servers` holds more than one Bridgemate3 server.
    /// </summary>
    public ObservableServer Bridgemate3Server => _bridgemate3Server ??= Servers.SingleOrDefault(s => s.ServerType == BridgemateServerType.Bridgemate3);

    public bool UseAppServer
    {
        get => _appSettingsManager.UseApp;
        // Going through the bound property always allows the registration prompt; the private
        // overload can turn the prompt off.
        set => SetUseAppServer(value, offerRegistration: true);
    }

    private void SetUseAppServer(bool value, bool offerRegistration)
    {
        // Notifications fire only on a real change. The sync below still runs every time, so
        // calling with the current value re-applies the setting to the discovery timer and the
        // server list.
        if (value != _appSettingsManager.UseApp)
        {
            _appSettingsManager.UseApp = value;
            OnPropertyChanged(nameof(UseAppServer));

            OnPropertyChanged(nameof(CanAppServerBeUsed));
            OnPropertyChanged(nameof(CanShowSessionInApp));
            OnPropertyChanged(nameof(CanBridgematePlayBeConfigured));
        }

        SyncCloudServerWithSettings();

        // Turning the feature on (or restoring it from settings) without a registration leaves
        // the server with nothing to present.
        if (value && !IsAppServerRegistered && offerRegistration)
        {
            // Runs without being awaited, so the setter returns before the registration flow ends.
            // Exceptions go to `CommandErrorLogger` instead of the caller.
            OfferAppRegistrationAsync().FireAndForgetSafeAsync(this, CommandErrorLogger);
        }
    }

    public bool IsAppServerRegistered
    {
        get => _appSettingsManager.IsRegistered;
    }

    public bool CanAppServerBeUsed
    {
        get => UseAppServer && IsAppServerRegistered;
    }

    /// <summary>
    /// When the app server is enabled and registered but not yet listed, discovery polling starts.
    /// Otherwise polling stops and any existing cloud server entry is removed.
    /// </summary>
    private void SyncCloudServerWithSettings()
    {
        if (CanAppServerBeUsed)
        {
            if (!HasAppServer)
            {
                // The interval is reset to one second before each start, so discovery begins
                // quickly however the timer was left.
                _appDiscoveryTimer.Interval = TimeSpan.FromSeconds(1);
                _appDiscoveryTimer.Start();
            }
        }
        else
        {

            _appDiscoveryTimer.Stop();
            if (HasAppServer)
            {
                RemoveCloudServer();
            }
        }
    }

    public bool CanShowSessionInApp
    {
        get => UseAppServer && HasEventBeenLoaded;
    }

    public bool IsAppServerSelected
    {
        // Like the Bridgemate3 flag, this reads false while no App server is present in `Servers`.
        get => _isAppServerSelected && AppServer is not null;

        set
        {
            if (value == _isAppServerSelected)
            {
                return;
            }

            _isAppServerSelected = value;
            OnPropertyChanged(nameof(IsAppServerSelected));
            SetShowServerDetails();
            if (value)
            {
                IsBridgemate2ServerSelected = false;
                IsBridgemate3ServerSelected = false;
                IsMockServerSelected = false;
                OnPropertyChanged(nameof(AppServer));
            }
        }
    }

    public bool HasAppServer => Servers.Any(server => server.ServerType == BridgemateServerType.App);

    /// <summary>
    /// Depends on `ShowSessionsInApp`, not on `CanShowSessionInApp`. It also requires an App server
    /// to already be listed.
    /// </summary>
    public bool CanBridgematePlayBeConfigured => HasAppServer && HasEventBeenLoaded && ShowSessionsInApp;

    /// <summary>
    /// Not cached, unlike `Bridgemate3Server`; it is looked up again on each read. It throws if
    /// there is more than one App server.
    /// </summary>
    public ObservableServer AppServer => Servers.SingleOrDefault(s => s.ServerType == BridgemateServerType.App);

    public bool HasMockServer => Servers.Any(s => s.ServerType == BridgemateServerType.Mock);

    public bool IsMockServerSelected
    {
        // Unlike the other selection flags, this returns the stored value without checking that a
        // mock server exists.
        get => _isMockServerSelected;

        set
        {
            if (value == _isMockServerSelected)
            {
                return;
            }

            _isMockServerSelected = value;
            OnPropertyChanged(nameof(IsMockServerSelected));
            SetShowServerDetails();
            if (_isMockServerSelected)
            {
                IsBridgemate2ServerSelected = false;
                IsAppServerSelected = false;
                IsBridgemate3ServerSelected = false;
                OnPropertyChanged(nameof(MockServer));
            }
        }
    }

    public ObservableServer MockServer => Servers.SingleOrDefault(s => s.ServerType == BridgemateServerType.Mock);

    #endregion
    #region Properties

    public MemoryScoreReader ScoreReader
    {
        get => _scoreReader;

        set => _scoreReader = value;
    }

    public MemoryHandrecordReader HandRecordReader
    {
        get => _handRecordReader;

        set => _handRecordReader = value;
    }

    public string DatabasePath
    {
        get => _databasePath;
        set
        {
            // Assigned without a change check. Setting even the same path replaces
            // `DatabaseSessions` with an empty collection. That clears `SelectedSession` and
            // pushes the empty list to the board results overview.
            _databasePath = value;
            OnPropertyChanged(nameof(DatabasePath));
            OnPropertyChanged(nameof(DatabaseName));
            DatabaseSessions = new RangeObservableCollection<ObservableSession>();
        }
    }

    public bool UseOfflineModeForBridgemates
    {
        // Also reads true when any section has offline Bridgemates. Writing false can therefore
        // leave the getter true; the setter compares only against the stored setting.
        get => _applicationSettings.UseOfflineMode || GetLettersForSectionsWithOfflineBridgemates().Any();

        set
        {
            if (value == _applicationSettings.UseOfflineMode)
            {
                return;
            }

            _applicationSettings.UseOfflineMode = value;
            OnPropertyChanged();
        }
    }

    public string DatabaseName
    {
        // `Path.GetFileName` returns null for a null path, so this is null until a database path
        // is set.
        get => Path.GetFileName(_databasePath);
    }

    public bool AllEventsAreFinished
    {
        // `All` is true for an empty sequence, so with no sessions loaded every event counts as
        // finished.
        get => DatabaseSessions.All(evt => evt.IsFinished && !evt.KeepsBridgematesAlive);
    }

    public bool AutoShutDownBPC
    {
        get => _applicationSettings.AutoShutDownBPC;

        set
        {
            if (value == _applicationSettings.AutoShutDownBPC)
            {
                return;
            }

            _applicationSettings.AutoShutDownBPC = value;
        }
    }

    public bool AutoDownloadNewVersion
    {
        get => _applicationSettings.AutoDownloadNewVersion;

        set
        {
            if (value == _applicationSettings.AutoDownloadNewVersion)
            {
                return;
            }

            _applicationSettings.AutoDownloadNewVersion = value;
            OnPropertyChanged();
        }
    }

    public bool TreatWifiAsMetered
    {
        get => _applicationSettings.TreatWifiAsMetered;

        set
        {
            if (value == _applicationSettings.TreatWifiAsMetered)
            {
                return;
            }

            _applicationSettings.TreatWifiAsMetered = value;
            OnPropertyChanged();
        }
    }

    /// <summary>
    /// Choices for the UI language selector. Option zero is the Windows default; the
    /// rest follow, with the application language field read by the next launch's
    /// bootstrapper.
    /// </summary>
    public IReadOnlyList<UiLanguageOption> UiLanguageOptions => _uiLanguageOptions ??= UiLanguageBootstrapper.GetOptions(SafeResourceLoader.Instance.GetString("GeneralOptions_Language_WindowsDefault"));

    /// <summary>
    /// The combo's bound index — derived from the current tag by position and written
    /// back as a tag, so the stored value is language-neutral and survives the option
    /// list being regenerated.
    /// </summary>
    public int SelectedUiLanguageIndex
    {
        // `FindIndex` gives -1 for a stored tag that is not among the options, and `Math.Max` maps
        // that to 0. For example, an unknown stored tag shows as option zero, the Windows default.
        get => Math.Max(0, UiLanguageOptions.ToList().FindIndex(option => option.Tag == _applicationSettings.UiLanguage));
        set
        {
            // Out-of-range indices, such as the -1 a cleared selection would send, are ignored and
            // the stored tag is left unchanged.
            if (value < 0 || value >= UiLanguageOptions.Count)
            {
                return;
            }

            // The setting stores the option's tag, not the index, so the saved value does not
            // depend on the order of the option list.
            var tag = UiLanguageOptions[value].Tag;
            if (tag == _applicationSettings.UiLanguage)
            {
                return;
            }

            _applicationSettings.UiLanguage = tag;
            OnPropertyChanged();
            OnPropertyChanged(nameof(IsUiLanguageRestartPending));
        }
    }

    public bool IsUiLanguageRestartPending
    {
        // Compares the chosen tag with the language applied at startup. It stays true until the
        // app restarts with the new setting, and returns to false if the user picks the applied
        // language again.
        get => UiLanguageOptions[SelectedUiLanguageIndex].Tag != UiLanguageBootstrapper.AppliedLanguage;
    }

    public bool BarOrdering
    {
        get => _applicationSettings.BarOrdering;

        set
        {
            if (value == _applicationSettings.BarOrdering)
            {
                return;
            }

            _applicationSettings.BarOrdering = value;
            OnPropertyChanged();
            OnPropertyChanged(nameof(CanUpdateBarOrdering));
        }
    }

    /// <summary>
    /// Requires a Bridgemate3 server and a loaded event, because the update is sent through
    /// `_monitor` to the server.
    /// </summary>
    public bool CanUpdateBarOrdering => HasBridgemate3Server && HasEventBeenLoaded;

    public AsyncCommand UpdateBarOrderingNowCommand { get; set; }

    private async Task UpdateBarOrderingNow()
    {
        // The `BarOrdering` setting maps true to `Numerical` and false to `Alphabetical`.
        var option = BarOrdering ? Bm3BarOrderingOption.Numerical : Bm3BarOrderingOption.Alphabetical;

        var (_, result, error) = await _monitor.SetBarOrdering(option);

        // A failure is only written to the log; nothing is thrown or shown to the user, and the
        // setting keeps its new value.
        if (result != ResultCode.Success)
            AddToLog(
                $"SetBarOrdering failed: {error}",
                B3I_Source.BCS,
                LogCategory.Error,
                Framework.Net5.Interfaces.LogLevel.DebugSource | Framework.Net5.Interfaces.LogLevel.ExceptionOnly);
    }

    public bool UseExternalPlayerData
    {
        get => _applicationSettings.UseExternalPlayerData;

        set
        {
            if (value == _applicationSettings.UseExternalPlayerData)
            {
                return;
            }

            _applicationSettings.UseExternalPlayerData = value;
            OnPropertyChanged();
        }
    }

    public string ExternalPlayerDataFileLocation
    {
        get => _applicationSettings.ExternalPlayerDataFileLocation;

        set
        {
            if (value == _applicationSettings.ExternalPlayerDataFileLocation)
            {
                return;
            }

            _applicationSettings.ExternalPlayerDataFileLocation = value;
            OnPropertyChanged();
            OnPropertyChanged(nameof(ExistsExternalPlayerDataFileLocation));
        }
    }
    /// <summary>
    /// Checks for the file named by `_externalPlayerDatabaseName` inside the configured folder.
    /// Each read touches the file system, so the value can change without any notification.
    /// </summary>
    public bool ExistsExternalPlayerDataFileLocation =>
        !string.IsNullOrEmpty(ExternalPlayerDataFileLocation)
        && File.Exists(Path.Combine(ExternalPlayerDataFileLocation, _externalPlayerDatabaseName));

    public bool CanSetAutoShutDown
    {
        // Only true when both Bridgemate2 and Bridgemate3 use the application settings.
        get => _applicationSettings.UseApplicationSettingsForBridgemate2 && _applicationSettings.UseApplicationSettingsForBridgemate3;
    }

    public string EventName
    {
        // Session names are joined with ", ", so sessions "Mon" and "Tue" give "Mon, Tue". With no
        // sessions the join is empty and the placeholder is returned.
        get => string.Join(", ", DatabaseSessions.Select(session => session.Name)) is var name && name.IsNullOrEmpty() ? EmptyEventNamePlaceHolder : name;
    }

    public DateTime EventDate
    {
        // Returns `default(DateTime)` when no sessions are loaded.
        get => DatabaseSessions.Select(s => s.Date).FirstOrDefault();
    }

    public string EventGuid
    {
        // Returns an empty string when no sessions are loaded.
        get => DatabaseSessions.Any() ? DatabaseSessions.Select(s => s.Guid).FirstOrDefault() : "";
    }

    public RangeObservableCollection<ObservableSession> DatabaseSessions
    {
        get => _databaseSessions;
        set
        {
            _databaseSessions = value;
            OnPropertyChanged(nameof(DatabaseSessions));
            // Keep the overview's sessions in step with this collection once the overview exists.
            if (_boardResultsOverview is not null)
            {
                _boardResultsOverview.Sessions = value;
            }

            // Each replacement resets the selection to the first session, or to null for an empty
            // collection.
            SelectedSession = _databaseSessions.FirstOrDefault();
            OnPropertyChanged(nameof(EventName));
        }
    }

    // Replace the record for the same player in the same table and seat,
    // but otherwise keep the existing registration list intact.
    private void AddOrReplaceRegistrationRecords(IEnumerable<ObservableSeat> newRecords)
    {
        // Only keep records that have a valid player number
        // and that position still exists in the current positions model.
        var sectionTables = GetSections()
            .SelectMany(section => section.Tables.Select(table => (section.SectionLetterId, table.TableNumberId)))
            .ToHashSet();

        // New records are collected first and added in one call after the loop. Matching during
        // the loop therefore only sees seats that already existed, and two incoming records with
        // the same key are both added.
        var recordsToAdd = new List<ObservableSeat>();

        // A record passes only if its player number converts to a positive integer and its
        // (section letters, table number) pair exists among the current sections' tables.
        foreach (var newRecord in newRecords.Where(record =>
                     record.PlayerNumber.ToInteger() > 0 && sectionTables.Contains((record.SectionLetters, record.TableNumber))))
        {
            // The match key is table number, position and player number; section letters are not
            // compared. A different player number at the same table and position is therefore
            // added as a new record.
            var match = Seats.FirstOrDefault(record =>
                record.TableNumber == newRecord.TableNumber &&
                record.Position == newRecord.Position &&
                record.PlayerNumber == newRecord.PlayerNumber);

            if (match is not null)
            {
                // In-place replacement so the change shows as an update rather than
                // as a remove followed by an add.
                match.FirstName = newRecord.FirstName;
                match.LastName = newRecord.LastName;
                match.PlayerNumber = newRecord.PlayerNumber;
                match.Status = newRecord.Status;
                match.DateTime = newRecord.DateTime;
                match.Source = newRecord.Source;
            }
            else
            {
                recordsToAdd.Add(newRecord);
            }
        }

        if (recordsToAdd.Count > 0)
        {
            Seats.AddRange(recordsToAdd);
        }
    }

    public RangeObservableCollection<ObservableSeat> Seats
    {
        get => _seats;

        set
        {
            // The handler is detached from the old collection so it no longer triggers rebuilds
            // after being replaced.
            if (_seats is not null)
            {
                _seats.CollectionChanged -= OnSeatsChanged;
            }

            _seats = value;

            if (_seats is not null)
            {
                // Rebuilds of sections and round pills depend on this subscription to the new
                // collection.
                _seats.CollectionChanged += OnSeatsChanged;
            }

            RebuildSeatSections();
            OnPropertyChanged(nameof(Seats));
        }
    }

    public RangeObservableCollection<ObservableSeatSection> SeatSections => _seatSections;

    public ObservableSeatSection SelectedPlayerSection
    {
        get => _selectedPlayerSection;

        set
        {
            if (_selectedPlayerSection == value)
            {
                return;
            }

            _selectedPlayerSection = value;

            // Only the selected section is marked visible.
            foreach (var section in _seatSections)
            {
                // Every section is updated, including the All section, so exactly the selected one
                // is visible, or none when the value is null.
                section.IsSectionVisible = section == value;
            }

            OnPropertyChanged(nameof(SelectedPlayerSection));
        }
    }

    public ObservableSeatSection AllPlayersSection
    {
        get => _allPlayersSection;

        private set
        {
            if (_allPlayersSection == value)
            {
                return;
            }

            _allPlayersSection = value;
            OnPropertyChanged(nameof(AllPlayersSection));
        }
    }

    private void OnSeatsChanged(object sender, NotifyCollectionChangedEventArgs e)
    {
        // Event details are ignored. Any seat without a remove command gets `RemovePlayerCommand`,
        // which covers newly added seats.
        foreach (var record in Seats.Where(record => record.RemoveCommand is null))
        {
            record.RemoveCommand = RemovePlayerCommand;
        }

        // Both derived views are rebuilt from scratch on every collection change, whatever kind of
        // change it was.
        RebuildSeatSections();
        RebuildPlayerRoundPills();
    }

    public AsyncCommand<ObservableSeat> RemovePlayerCommand { get; private set; }

    public int SelectedPlayerRound
    {
        get => _selectedPlayerRound;

        private set
        {
            if (_selectedPlayerRound == value)
            {
                return;
            }

            _selectedPlayerRound = value;
            OnPropertyChanged(nameof(SelectedPlayerRound));
        }
    }

    public bool PushToLaterRounds
    {
        get => _pushToLaterRounds;

        set
        {
            if (_pushToLaterRounds == value)
            {
                return;
            }

            _pushToLaterRounds = value;
            OnPropertyChanged(nameof(PushToLaterRounds));
        }
    }

    /// <summary>
    /// Rebuild the player-page round pills when the set of distinct round numbers in the
    /// current Seats changes.
    /// </summary>
    private void RebuildPlayerRoundPills()
    {
        // Rounds are reduced to a sorted distinct list; for example, seats in rounds 2, 1, 2 give
        // [1, 2].
        var distinctRounds = Seats
            .Select(record => record.RoundNumber)
            .Distinct()
            .Order()
            .ToList();

        // When the rounds match the existing pill tags in order, the pills and their selection are
        // left untouched.
        if (distinctRounds.SequenceEqual(PlayerRoundPills.Select(pill => (int)pill.Tag)))
        {
            return;
        }

        // Handlers are detached from the old pills before they are dropped, so stale pills no
        // longer change the selected round.
        foreach (var pill in PlayerRoundPills)
        {
            pill.PropertyChanged -= OnPlayerRoundPillChanged;
        }

        // The current round is kept if it still exists; otherwise the first round is used. For
        // example, selected round 3 with rounds [1, 2] becomes 1. With no rounds, the current
        // value is kept.
        var selected = distinctRounds.Count == 0 || distinctRounds.Contains(SelectedPlayerRound)
            ? SelectedPlayerRound
            : distinctRounds[0];

        var pills = distinctRounds
            .Select(round => new PillItem(round.ToString(), round) { IsSelected = round == selected })
            .ToList();

        // `IsSelected` is set in the initializer before this subscription, so building the pills
        // raises no selection events.
        foreach (var pill in pills)
        {
            pill.PropertyChanged += OnPlayerRoundPillChanged;
        }

        PlayerRoundPills.Clear();
        PlayerRoundPills.AddRange(pills);
        // Set after the pills are in place; the setter does nothing when the round is unchanged.
        SelectedPlayerRound = selected;
    }

    private void OnPlayerRoundPillChanged(object sender, PropertyChangedEventArgs e)
    {
        // Only a pill turning selected changes the round; deselection events are ignored.
        if (e.PropertyName == nameof(PillItem.IsSelected) && sender is PillItem { IsSelected: true, Tag: int round })
        {
            SelectedPlayerRound = round;
        }
    }

    // Re-derive the section collection from the Seats collection: one "All" section plus
    // one section per section letter, reusing existing section objects where possible.
    private void RebuildSeatSections()
    {
        // Returns without building anything while `_seatSections` has not been created.
        if (_seatSections is null)
        {
            return;
        }

        var records = Seats
            .OrderBy(record => record.SectionLetters, StringComparer.OrdinalIgnoreCase)
            .ThenBy(record => record.TableNumber)
            .ThenBy(record => record.PositionSortOrder)
            .ToList();

        if (records.Count == 0)
        {
            if (_seatSections.Count > 0)
            {
                _seatSections.Clear();
            }

            // With no seats, both the All section and the selected section become null.
            AllPlayersSection = null;
            SelectedPlayerSection = null;
            return;
        }

        // The All section is found by its flag, not its name, and is reused so bound views keep
        // the same object. A new one is inserted at index 0.
        var all = _seatSections.FirstOrDefault(s => s.IsAllSection);
        if (all is null)
        {
            all = new ObservableSeatSection("All", records) { IsAllSection = true };
            _seatSections.Insert(0, all);
        }
        else
        {
            all.SetRecords(records);
        }

        AllPlayersSection = all;

        // `GroupBy` uses the default string equality, which is case-sensitive, so "a" and "A" form
        // separate groups even though sorting ignores case.
        var groupsBySection = Seats.GroupBy(record => record.SectionLetters).OrderBy(group => group.Key, StringComparer.OrdinalIgnoreCase).ToList();

        foreach (var group in groupsBySection)
        {
            var sectionRecords = group.OrderBy(record => record.TableNumber).ThenBy(record => record.PositionSortOrder);

            var section = _seatSections.FirstOrDefault(s => !s.IsAllSection && s.SectionLetters == group.Key);
            if (section is null)
            {
                // New sections are appended at the end, so a letter that first appears later sits
                // after existing sections regardless of alphabetical order.
                _seatSections.Add(new ObservableSeatSection(group.Key, sectionRecords));
            }
            else
            {
                section.SetRecords(sectionRecords);
            }
        }

        // Sections derived from the data are keyed by letter ("A", "B", … or ""); the "All" section persists with its own key.
        var presentSections = groupsBySection.Select(group => group.Key).ToHashSet();

        // Copied with `ToList` so sections can be removed while the stale ones are enumerated. The
        // All section is never removed here.
        foreach (var section in _seatSections.Where(s => !s.IsAllSection && !presentSections.Contains(s.SectionLetters)).ToList())
        {
            _seatSections.Remove(section);
        }

        // Keep the current selection while it still exists; otherwise fall back to the first section.
        if (SelectedPlayerSection is null || !_seatSections.Contains(SelectedPlayerSection))
        {
            // The fallback is the All section whenever seats exist, because it sits at index 0.
            SelectedPlayerSection = _seatSections.FirstOrDefault();
        }
    }

    private void ShowRegistrationRecords(IReadOnlyCollection<PlayerRegistrationRecord> records)
    {
        if (records.Count == 0)
        {
            return;
        }

        // The projection is lazy and is enumerated only inside `AddOrReplaceRegistrationRecords`.
        var newRecords = records.Select(record => new ObservableSeat(record));
        AddOrReplaceRegistrationRecords(newRecords);
    }

    public async Task<PlayerModel> ResolvePlayerByNumberAsync(string playerNumber, bool useBridgemate3Server)
    {
        // The Bridgemate3 request flag is honoured only when a Bridgemate3 server entry exists;
        // otherwise false is passed.
        return await _monitor.ResolvePlayerByNumberAsync(
            playerNumber,
            useBridgemate3Server && Bridgemate3Server is not null);
    }

    /// <summary>
    /// True once a Bridgemate3 entry exists in `Servers`, via the cached `Bridgemate3Server`. It
    /// does not check the live connection.
    /// </summary>
    public bool IsBridgemate3ServerConnected => Bridgemate3Server is not null;
    #endregion
}
