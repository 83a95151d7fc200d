using BellaLin.BCS.Net.Application.Common;
using BellaLin.BCS.Net.Application.Common.Interfaces;
using BellaLin.BCS.Net.Application.Common.Logging;
using BellaLin.BCS.Net.Application.Net;
using BellaLin.BCS.Net.Application.Net.Pagers;
using BellaLin.BCS.UI;
using BellaLin.BCS.UI.Settings;
using BellaLin.BCS.Net.Application.Common.Settings;

using BellaLin.BCS.Net.WinUI;
using BellaLin.BCS.Net.WinUI.Viewmodels;
using BellaLin.BCS.UI.Pickers;
using BellaLin.BCS.UI.Support;
using BellaLin.Bridgemate.DataConnectorClasses.Interfaces;
using BellaLin.Bridgemate3.Client;
using BellaLin.Bridgemate3.Client.Net;
using BellaLin.Bridgemate.EfSqLiteDataProvider;
using BellaLin.Bridgemate3.Infrastructure;
using BellaLin.Bridgemate3.Infrastructure.Helpers;
using BellaLin.Bridgemate3.Infrastructure.Interfaces;
using BellaLin.Bridgemate3.Infrastructure.Models;
using BellaLin.Framework.Net5;
using BellaLin.Framework.Net5.Threading;
using BellaLin.Framework.WinUI.Helpers;
using BellaLin.Framework.WinUI.Interfaces;
using BellaLin.Framework.WinUI.Viewmodels;
using BridgeTimerControls.DomainTypes;
using Microsoft.UI.Dispatching;
using Microsoft.UI.Xaml;
using System.Collections.Concurrent;
using Windows.Storage;
using AnonymousPlayerIdentifier = (string Name, string MemberId, string Country, string ExternalId);
using AnonymousSessionIdentifier = (string Section, int Round, int Sitting);
using PlayerIdentifier = (string Name, string MemberId, string Country, string ExternalId);
using SessionIdentifier = (string EventGuid, string SessionGuid);
#nullable enable


namespace BellaLin.BCS.UI.Viewmodels
{
    public partial class Viewmodel : NotifyingObject, IDisposable, IStoreBoardResultInDatabase, ITableManagement, INotify
    {
        private readonly ExternalInfoSettingsManager _externalInfoSettings = ExternalInfoSettingsManager.Instance;
        private readonly ScoreSettingsManager _scoreSettingsManager = ScoreSettingsManager.Instance;
        private readonly SuspicousContractsSettingsManager _suspicousContractsSettingsManager = SuspicousContractsSettingsManager.Instance;
        /// <summary>
        /// This holds one key per session, section, round and table. Adding a key that is already
        /// there is a no-op, so checking or adding it again for the same board set never creates a
        /// duplicate.
        /// </summary>
        private readonly HashSet<(string SessionGuid, int SectionId, int Round, int Table)> _calculatedSuspectedBoards = new HashSet<(string, int, int, int)>();

        /// <summary>
        /// The placeholder text is loaded from resources once, when the viewmodel is built.
        /// </summary>
        public string EmptyEventNamePlaceHolder = BellaLin.Framework.WinUI.Helpers.SafeResourceLoader.Instance.GetString("Events_Text_NoEventLoaded");


        private readonly RangeObservableCollection<ObservableSeatSection> _seatSections = new RangeObservableCollection<ObservableSeatSection>();

        public RangeObservableCollection<PillItem> PlayerRoundPills { get; } = new RangeObservableCollection<PillItem>();
        /// <summary>
        /// Starts with the first round selected, so the round numbering here begins at 1.
        /// </summary>
        private int _selectedPlayerRound = 1;

        public TimerHostStatusViewmodel TimerHostStatus { get; } = new TimerHostStatusViewmodel();
        private string _liveRankingsUrl = string.Empty;
        private int _connectionCounter = 5;
        /// <summary>
        /// int.MinValue is the marker for "nothing persisted yet", so the first real cursor value
        /// always compares as different and gets saved.
        /// </summary>
        private int _lastPersistedMockCursor = int.MinValue;
        private int _numberOfEventqueueItemsPerCycle = 10;
        /// <summary>
        /// Starting at -1 makes the first report, including 0%, always differ from the last
        /// reported value.
        /// </summary>
#if false // repeats _lastReportedDownloadPercent of Viewmodel.ProgramUpdates.cs
        private int _lastReportedDownloadPercent = -1;
#endif
        private bool _firstSync = true;
        private int _timerSynchronizationCounter = TimerSynchronizationThreshold;


        public Viewmodel(ClientServerMonitor monitor)
        {
            // The token is taken from the source before the gate, the connection manager and the
            // commands are built, because each of them captures it. Cancelling this one source
            // stops all of them.
            _cancellationTokenSource = new CancellationTokenSource();
            _cancellationToken = _cancellationTokenSource.Token;
            _recentEventInformation = new List<RecentEventInformation>();
            _resourceloader = SafeResourceLoader.Instance;
            // The gate reads the token through a lambda, so it sees the field's current value on
            // every call. A request without its own time-out waits at most 1000 ms.
            _gate = new ServerAccessGate(
                timeOut: 1000,
                cancellationToken: () => _cancellationToken
            );

            _updateTimerTimeOut = 100;

            // This throws on null, so every later use of _monitor can assume an instance. The
            // DataConnectorViewmodel lambda reads _monitor.DataConnectorClient each time it runs,
            // not once here.
            _monitor = monitor ?? throw new ArgumentNullException(nameof(monitor));
            // Progress<T> captures the SynchronizationContext current at construction, so
            // OnProgressChanged is raised on the thread that built this viewmodel.
            _progressReporter = new Progress<string>();
            _progressReporter.ProgressChanged += OnProgressChanged;

            _eventQueueLog = new RangeObservableCollection<ObservableEventQueueLogItem>();
            _eventQueueLog.CollectionChanged += _eventQueueLog_CollectionChanged;

            _applicationSettings = ApplicationSettingsManager.Instance;
            // AppSettingsManager is built from _applicationSettings, so that field must be
            // assigned on the line above first.
            _appSettingsManager = AppSettingsManager.Instance(_applicationSettings);
            // The connection manager gets the token as it is at this point, so cancelling
            // _cancellationTokenSource also reaches the manager.
            _connectionManager = new BCSDeviceConnectionManager(
                    _appSettingsManager,
                    GetWriter,
                    GetReader,
                    _cancellationToken);

            LogQueue = new ConcurrentQueue<VeldaNiaLogRecord>();
            UpdateActionCommand = CommandManager.CreateAsyncCommand(ExecuteUpdateAction, CanExecuteUpdateAction, CommandErrorLogger);

            OpenLoggingPathCommand = CommandManager.CreateUndoableCommand(OpenLoggingPath);
            OpenUserGuideCommand = CommandManager.CreateUndoableCommand(OpenUserGuide);

            SetLoggingPathCommand = CommandManager.CreateAsyncCommand<string>(SetLoggingPath, (p) => { return true; }, CommandErrorLogger);
            SelectExternalPlayerFileCommand = CommandManager.CreateAsyncCommand(SelectBMPlayerDBFile, CanSelecteExternalPlayerFile, CommandErrorLogger);
            UploadExternalPlayerDataCommand = CommandManager.CreateAsyncCommand<string>(UploadExternalPlayerData, CanUploadExternalPlayerData, CommandErrorLogger, true, "", SafeResourceLoader.Instance.GetString("Players_Command_UploadExternal"), SafeResourceLoader.Instance.GetString("Players_Confirm_UploadExternal"));

            // Reset external player database file location
            ResetExternalPlayerDataFileLocationCommand = CommandManager.CreateAsyncCommand(
                ResetExternalPlayerDataFileLocation,
                () => !this.IsMonitoring && this.UseExternalPlayerData,
                CommandErrorLogger,
                true,
                "",
                SafeResourceLoader.Instance.GetString("Players_Command_ResetExternalLocation"),
                string.Format(SafeResourceLoader.Instance.GetString("Players_Confirm_ResetExternalLocation"), _externalPlayerDatabaseName));
            ActivateLogsCommand = CommandManager.CreateUndoableCommand(ActivateLogs, null, CanActivateLogs);
            RefreshTableMonitorCommand = CommandManager.CreateAsyncCommand(RefreshMonitors, CanRefreshMonitors, CommandErrorLogger);
            UpdateBarOrderingNowCommand = CommandManager.CreateAsyncCommand(UpdateBarOrderingNow, () => CanUpdateBarOrdering, CommandErrorLogger);
            RecalculateCommand = CommandManager.CreateAsyncCommand(Recalculate, CanRecalculate, CommandErrorLogger);

            ToggleLiveRankingsCommand = CommandManager.CreateAsyncCommand(ToggleLiveRankings, () => true, CommandErrorLogger);
            PrintRankingsCommand = CommandManager.CreateAsyncCommand(PrintRankings, CanPrintReports, CommandErrorLogger);
            AllowRemoteTimerConnectionsCommand = CommandManager.CreateAsyncCommand(AllowRemoteTimerConnections,
                () => SelectedRoundTimer?.BridgeTimerViewmodel.ServerRemoteControlSelected == true, CommandErrorLogger,
                true, "", SafeResourceLoader.Instance.GetString("RoundTimerOptions_Button_AllowFirewall"),
                SafeResourceLoader.Instance.GetString("Timers_Confirm_AllowFirewall") + Environment.NewLine +
                SafeResourceLoader.Instance.GetString("Common_ClickAgainToConfirm"));
            RefreshTimerHostStatusCommand = CommandManager.CreateAsyncCommand(
                RefreshTimerHostStatusAsync,
                () => SelectedRoundTimer?.BridgeTimerViewmodel.ServerRemoteControlSelected == true,
                CommandErrorLogger);
            RemovePlayerCommand = CommandManager.CreateAsyncCommand<ObservableSeat>(
    (seat) => RemovePlayerFromSeatAsync(seat),
    (seat) => seat?.CanBeRemoved == true, // enable only when a valid, removable seat is selected
    CommandErrorLogger, true, "", "");

            PrintPairResultsCommand = CommandManager.CreateAsyncCommand<ObservablePair>(PrintPairResults, CanPrintPairResults, CommandErrorLogger);
            PrintPairsResultsCommand = CommandManager.CreateAsyncCommand<IReadOnlyList<ObservablePair>>(PrintPairsResults, CanPrintPairsResults, CommandErrorLogger);
            PrintSectionResultsCommand = CommandManager.CreateAsyncCommand<ObservableSection>(PrintSectionResults, CanPrintSectionResults, CommandErrorLogger);

            SelectEventCommand = CommandManager.CreateAsyncCommand<string>(SelectEventAsync, CanSelectEvent, CommandErrorLogger);
            SelectRecentFileBasedEventsCommand = CommandManager.CreateAsyncCommand<string>(SelectRecentFileBasedEventsAsync, CanSelectEvent, CommandErrorLogger);
            SelectSqLiteDatabaseLocationCommand = CommandManager.CreateAsyncCommand<string>(SelectSqLiteDatabaseLocationAsync, CanSelectSqLiteDatabaseLocation, CommandErrorLogger);
            ResetSqLiteDatabaseLocationCommand = CommandManager.CreateAsyncCommand<string>(ResetSqLiteDatabaseLocationAsync, CanResetSqLiteDatabaseLocation, CommandErrorLogger);
            CloseEventCommand = CommandManager.CreateAsyncCommand<string>(CloseEventAsync, CanCloseEvent, CommandErrorLogger, true, "", SafeResourceLoader.Instance.GetString("Events_Command_Close"), SafeResourceLoader.Instance.GetString("Events_Confirm_Close"));

            InitializeServersCommand = CommandManager.CreateAsyncCommand(InitializeServersFromCommandAsync, CanInitializeServer,
                CommandErrorLogger, true, "",
                SafeResourceLoader.Instance.GetString("Servers_Command_InitializeAll"),
                SafeResourceLoader.Instance.GetString("Servers_Confirm_InitializeAll") + Environment.NewLine + SafeResourceLoader.Instance.GetString("Common_ClickAgainToProceed"));

            // Ensure the UI log console is refreshed after an INIT operation completes
            InitializeServersCommand.Executed += (_, __) => { ProcessLogQueue(); };

            // Poll the data connector for startup data
            PollInitDataCommand = CommandManager.CreateAsyncCommand(
                () => PollDataConnectorForStartupDataAsync(lookForInitData: true, initializeServers: true),
                () => CanPollForInitData,
                CommandErrorLogger);

            // This shares PollDataConnectorForStartupDataAsync and its enable rule with
            // PollInitDataCommand. Only the flags differ, here false.
            PollContinueDataCommand = CommandManager.CreateAsyncCommand(
                () => PollDataConnectorForStartupDataAsync(lookForInitData: false, initializeServers: false),
                () => CanPollForInitData,
                CommandErrorLogger);

            StartMonitoringCommand = CommandManager.CreateUndoableCommand(StartMonitoring, null, CanStartMonitoring);
            StopMonitoringCommand = CommandManager.CreateUndoableCommand(StopMonitoring, null, CanStopMonitoring);
            DeleteHandrecordsCommand = CommandManager.CreateAsyncCommand(DeleteHandrecords, CanDeleteHandrecords, CommandErrorLogger, true, "",
                SafeResourceLoader.Instance.GetString("Handrecords_Command_Delete"), SafeResourceLoader.Instance.GetString("Handrecords_Confirm_Delete") + Environment.NewLine + SafeResourceLoader.Instance.GetString("Common_ClickAgainToProceed"));
            RebootServersCommand = CommandManager.CreateAsyncCommand<bool>(RebootServers, CanReboot, CommandErrorLogger, true, "",
                SafeResourceLoader.Instance.GetString("Servers_Command_ResetAll"), SafeResourceLoader.Instance.GetString("Servers_Confirm_ResetAll") + Environment.NewLine + SafeResourceLoader.Instance.GetString("Common_ClickAgainToProceed"));
            ChangeDataExchangeConfigurationCommand = CommandManager.CreateAsyncCommand(SwitchDataExchangeConfiguration, CanChangeDataExchangeConfiguration, CommandErrorLogger, true);
            // This runs after ChangeDataExchangeConfigurationCommand exists, so the description
            // starts out matching the current configuration.
            this.UpdateDataExchangeConfigurationDescription();

            SaveScoreSettingsCommand = CommandManager.CreateAsyncCommand(SaveScoreSettings, CanSaveScoreSettings, CommandErrorLogger);

            AddMockServerCommand = CommandManager.CreateAsyncCommand(SetMockServerActivationRequest, CanAddMockServer, CommandErrorLogger);
            RemoveMockServerCommand = CommandManager.CreateUndoableCommand(RemoveMockServer);
            SelectMockEventqueuDatabaseCommand = CommandManager.CreateAsyncCommand(SelectMockEventqueuDatabase, CanSelectMockEventqueueDatabase, CommandErrorLogger);
            CreateMockFromBwsFileCommand = CommandManager.CreateAsyncCommand(CreateMockFromBwsFile, CanCreateMockFromBwsFile, CommandErrorLogger);
            FillMockEventCommand = CommandManager.CreateAsyncCommand(FillMockEvent, CanFillMockEvent, CommandErrorLogger);
            FillInMockEventCommand = CommandManager.CreateAsyncCommand(FillInMockEvent, CanFillInMockEvent, CommandErrorLogger);
            ResumeMockCommand = CommandManager.CreateAsyncCommand(ResumeMock, CanResumeMock, CommandErrorLogger);


            AddMockPagerCommand = CommandManager.CreateUndoableCommand(AddMockPager, null, CanAddMockPager);

            AddBridgeTimerCommand = CommandManager.CreateUndoableCommand(AddBridgeTimer, null, CanAddBridgeTimer);
            RemoveBridgeTimerCommand = CommandManager.CreateUndoableCommand(RemoveBridgeTimer, null, CanRemoveBridgeTimer);
            StartBridgeTimersCommand = CommandManager.CreateAsyncCommand(StartAllBridgeTimers, CanStartAllTimers, CommandErrorLogger);
            PauseBridgeTimersCommand = CommandManager.CreateAsyncCommand(PauseAllBridgeTimers, () => true, CommandErrorLogger);
            ResetBridgeTimersCommand = CommandManager.CreateAsyncCommand(ResetAllBridgeTimers, () => true, CommandErrorLogger, true, "",
                SafeResourceLoader.Instance.GetString("Timers_Button_ResetAll"), SafeResourceLoader.Instance.GetString("Timers_Confirm_ResetAll") + Environment.NewLine + SafeResourceLoader.Instance.GetString("Common_ClickAgainToProceed"));
            AdjustTimeForAllBridgematesCommand = CommandManager.CreateAsyncCommand<string>(AdjustTimeForAllBridgemates, (v) => true, CommandErrorLogger);

            _bridgeTimerWrapperViewmodels = new RangeObservableCollection<BridgeTimerWrapperViewmodel>();
            DataConnectorViewmodel = new DataConnectorViewmodel(() => _monitor.DataConnectorClient, DebugLogger, ErrorLogger, PerformanceLogger);
            this.CreateBridgemateAppOptionsViewmodel();

            // canScoreByPair is taken from UseDataConnector once, at construction. Switching the
            // data connector later does not rebuild this creator.
            _scoresettingsViewmodelCreator = new ScoreSettingsViewmodelCreator(_resourceloader, _scoreSettingsManager, !UseDataConnector);
            // Exactly one settings entry is passed in. Single() below throws unless exactly one
            // viewmodel comes back, so the list and that call must change together.
            var scoresettingsViewmodel = _scoresettingsViewmodelCreator.GetScoreSettingsViewmodel(
                settings: [("Score settings", true, _scoreSettingsManager)]);

            _scoreSettingsViewmodel = scoresettingsViewmodel.Single();
            SuspicousContractSettingsViewmodel = new SuspicousContractSettingsViewmodel(_suspicousContractsSettingsManager);

            VeldaNiaLogs = new RangeObservableCollection<VeldaNiaLogRecord>();
            Seats = new RangeObservableCollection<ObservableSeat>();

            PagersViewmodel = new PagersViewmodel(
                    PagerManager.Instance(ApplicationSettingsManager.Instance, SectionModelMapping.AllowedSectionLetters),
                    () => PickFolder,
                    () => PickFile,
                    () => PickSaveFile,
                    ErrorLogger,
                    DebugLogger,
                    PerformanceLogger);

            PagersViewmodel.PagerUseChanged += (s, e) =>
            {
                // BridgematesViewmodel can still be null when this event fires, so the update is
                // skipped in that case.
                this.BridgematesViewmodel?.UpdatePagerUse();
            };
            PagerAdded += (s, e) => OnPagerAdded(e.Pager);

            MonitoringErrors = new MonitoringErrorsViewmodel(sessionGuid =>
            {
                // When DatabaseSessions is null or has no session with this Guid, the raw Guid is
                // shown instead of a name.
                var name = DatabaseSessions?.FirstOrDefault(session => session.Guid == sessionGuid)?.Name;
                return name ?? sessionGuid;
            });

            // Each change to the errors raises the property notification and re-evaluates all
            // command enable states, because several CanExecute checks depend on the errors.
            MonitoringErrors.Changed += (s, e) => {
                OnPropertyChanged("MonitoringErrors", true);
                UpdateCommandStatuses();
            };

            _filterableSections = new RangeObservableCollection<string>();
            // GetForCurrentThread returns null off a thread that has a dispatcher queue, so this
            // constructor must run on the UI thread. The DispatcherTimers below need that thread
            // too.
            _dispatcherQueue = DispatcherQueue.GetForCurrentThread();
            // Server/client synchronization runs on a one-second tick, on the UI thread.
            _updateTimer = new DispatcherTimer()
            {
                Interval = new TimeSpan(hours: 0, minutes: 0, seconds: 1)
            };
            _updateTimer.Tick += SynchronizeServersAndClient;

            // The interval is in milliseconds, giving one count per second.
            _intervalCountingTimer = new StopwatchBasedIntervalCountingTimer(interval: 1000);

            // The connection check ticks every 5 seconds, five times slower than the
            // synchronization timer.
            _connectionTimer = new DispatcherTimer()
            {
                Interval = new TimeSpan(hours: 0, minutes: 0, seconds: 5),
            };
            _connectionTimer.Tick += CheckServerConnection;

            // App server discovery polls once per second.
            _appDiscoveryTimer = new DispatcherTimer();
            _appDiscoveryTimer.Interval = TimeSpan.FromSeconds(1);
            _appDiscoveryTimer.Tick += DiscoverAppServer;


            _wifiTimer = new DispatcherTimer();

            _databaseSessions = new RangeObservableCollection<ObservableSession>();
            _databaseScoringGroups = new RangeObservableCollection<ObservableScoringGroup>();
            // Servers stay ordered by SortOrder as items are added.
            Servers = new SortableObservableCollection<ObservableServer>(new List<ObservableServer>(), (server) => server.SortOrder);
            // All log sources except mock and trace are shown by default.
            _filterOnBM2 = true;
            _filterOnBM3 = true;
            _filterOnApp = true;
            _filterOnBCS = true;
            _filterOnExternal = true;
            _filterOnMock = false;
            _filterOnTrace = false;
            _filteredLogs = new();

            IsInitializing = false;
            ImportHandrecordsVisible = false;
            ExportHandrecordsVisible = false;
        }
    }
}
