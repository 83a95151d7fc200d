using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;

using BackgroundUpdater.Abstractions;

using BellaLin.BCS.Net.Application.Common.Interfaces;
using BellaLin.BCS.Net.Application.Common.Logging;
using BellaLin.BCS.Net.WinUI;
using BellaLin.BCS.Net.WinUI.Viewmodels;
using BellaLin.BCS.UI.Pickers;
using BellaLin.BCS.UI.Reporting;
using BellaLin.BCS.UI.Settings;
using BellaLin.BCS.UI.Support;
using BellaLin.Bridgemate3.Infrastructure;
using BellaLin.Bridgemate3.Infrastructure.Interfaces;
using BellaLin.Bridgemate3.Infrastructure.Models;
using BellaLin.Framework.Net5.Threading;
using BellaLin.Framework.WinUI.Helpers;
using BellaLin.Framework.WinUI.Interfaces;
using BellaLin.Framework.WinUI.Viewmodels;

using BridgeTimerControls.Interfaces;

using Microsoft.UI.Dispatching;
using Microsoft.UI.Xaml;
using Microsoft.UI.Xaml.Media;

#pragma warning disable CS8618
#pragma warning disable CS4014

namespace BellaLin.BCS.UI.Viewmodels;

public partial class Viewmodel : NotifyingObject, IDisposable, IStoreBoardResultInDatabase, ITableManagement, INotify
{
  public event EventHandler<PagerEventArgs> PagerAdded;
  #region Fields

  private readonly SafeResourceLoader _resourceloader;

  private const string _classicBwsExtension = ".bws";
  private const string _sqliteExtension = ".db";
  private const string _access2016Extension = ".accdb";
  private const string _serverUpdateExtension = ".swu";
  private const string _playerDataDatabaseExtension = ".mdb";
  private const string _playerDataTextFileExtension = ".csv";

  /// <summary>
  /// This is a file name rather than a full path, and it carries the same extension as
  /// _playerDataDatabaseExtension.
  /// </summary>
  private const string _externalPlayerDatabaseName = "BMPlayerDB.mdb";


  /// <summary>
  /// 16383 is the Windows limit, in characters, on the length of a registry value name.
  /// </summary>
  private const int _maxLengthRegistryValue = 16383;

  private readonly BellaLin.BCS.Net.Application.Common.ClientServerMonitor _monitor;
  internal BellaLin.BCS.Net.Application.Common.ClientServerMonitor Monitor => _monitor;

  private readonly DispatcherTimer _updateTimer;
  private readonly DispatcherTimer _connectionTimer;
  private readonly DispatcherTimer _wifiTimer;
  private readonly DispatcherTimer _appDiscoveryTimer;
  private readonly IIntervalCountingTimer _intervalCountingTimer;
  /// <summary>
  /// The token in _cancellationToken is taken from this source, so cancelling this source is what
  /// signals every operation that holds the token.
  /// </summary>
  private readonly CancellationTokenSource _cancellationTokenSource;
  private readonly CancellationToken _cancellationToken;
  private readonly BCSDeviceConnectionManager _connectionManager;

  private bool _initializeBridgemate3Server;
  private bool _signalBridgemate3ServerHasNoDriver;
  private IBwsReader _reader = null;
  private IBwsWriter _writer = null;
  private string _currentEventGuid;

  /// <summary>
  /// Records are split on "||" and fields on "|". Because the record separator contains the field
  /// separator, split records first: "a|b||c|d" gives the records "a|b" and "c|d". Splitting on "|"
  /// first would leave an empty field where each record boundary was.
  /// </summary>
  const string recentEventsRecordSeparator = "||";
  /// <summary>
  /// A field value that itself contains "|" cannot be told apart from a field boundary.
  /// </summary>
  const string recentEventsFieldSeparator = "|";

  private List<RecentEventInformation> _recentEventInformation;
  private readonly ApplicationSettingsManager _applicationSettings;
  private readonly AppSettingsManager _appSettingsManager;
  private readonly ServerAccessGate _gate;
  private readonly int _updateTimerTimeOut;
  /// <summary>
  /// UI-bound state is updated through this queue when work finishes off the UI thread.
  /// </summary>
  private readonly DispatcherQueue _dispatcherQueue;
  private bool _refreshTableMonitor;

  private readonly ScoreSettingsViewmodelCreator _scoresettingsViewmodelCreator;

  protected readonly Progress<string> _progressReporter;

  /// <summary>
  /// This is kept apart from _cancellationTokenSource so the data connector polling can be stopped
  /// on its own.
  /// </summary>
  private CancellationTokenSource _dataConnectorPollCts;

  private bool _transportFallbackDialogShown;

  /// <summary>
  /// This collection is created here, so it is not null before any other initialization runs.
  /// </summary>
  private RangeObservableCollection<BridgeTimerWrapperViewmodel> _bridgeTimerWrapperViewmodels =
     new();

  private BridgeTimerWrapperViewmodel _selectedRoundTimer;

  private ModelBasedEventData _cachedEventData;

  private bool _showTableMonitor;
  private bool _showPairsResults;

  #endregion Fields

  EventSelectionViewmodel _selectionViewmodel;

  private SuspicousContractSettingsViewmodel _suspicousContractSettingsViewmodel;

  private SettingsProfileViewmodel _scoreSettingsViewmodel;


  private WifiConnectionsViewmodel _wifiConnectionsViewmodel;

  private ServerRegistrationViewmodel _serverRegistrationViewmodel;


  public event EventHandler ServersChanged;
  public event EventHandler DatabaseChanged;

  public event EventHandler DatabaseChanging;


  public event EventHandler ConnectionModeChanged;

  #region ConstructionDimension

  bool _doQueueOverflowEmulation;
  bool _doByteLoggings;

  bool _isInitializing;

  RangeObservableCollection<ObservableEventQueueLogItem> _eventQueueLog;

  ObservableEventQueueLogItem _selectedEventqeueItem;

  BoardDetailViewModel _selectedResultBoardDetail;

  bool _showResultBoardDetail;

  RangeObservableCollection<string> _filterableSections;

  #endregion ConstructionDimension

  #region UI

  private bool _showDebugTools;

  private bool _showDataConnectorSwitch;

  private bool _showMainUIText;

  private string _mainUIText;

  private InfoLevel _mainUITextInfoLevel;

  private bool _animateMainUIText;

  private string _statusText;

  private bool _showBridgemateAppOptions;

  private bool _showEventsOverview;

  private bool _showServerDetails;

  private bool _exportHandrecordsVisible;

  private bool _importHandrecordsVisible;


  bool _isBridgemate2ServerSelected;

  bool _isBridgemate3ServerSelected;

  private ObservableServer _bridgemate3Server;

  bool _isAppServerSelected;

  bool _isMockServerSelected;

  #endregion UI


  MemoryScoreReader _scoreReader;

  MemoryHandrecordReader _handRecordReader;

  #region ApplicationDataModels/Collections/ViewmodelsForView



  string _databasePath;

  private IReadOnlyList<BellaLin.Framework.WinUI.Localization.UiLanguageOption> _uiLanguageOptions;

  private RangeObservableCollection<ObservableSession> _databaseSessions;

  private RangeObservableCollection<ObservableSeat> _seats;

  private ObservableSeatSection _selectedPlayerSection;

  private ObservableSeatSection _allPlayersSection;

  bool _pushToLaterRounds;


  BoardResultsOverviewViewmodel _boardResultsOverview;

  RangeObservableCollection<ObservableScoringGroup> _databaseScoringGroups;


  BridgematesViewmodel _bridgematesViewmodel;


  ObservableSession _selectedSession;

  #endregion ApplicationDataModels/Collections/ViewmodelsForView

  #region Debugging

#if false // repeats the fields of Viewmodel.PlayerEditsAndTimers.cs
  bool _isReading;

  private bool _isMonitoring;
  private bool _hasError;
  private List<VeldaNiaLogRecord> _filteredLogs;
  private VeldaNiaLogRecord _selectedLogRecord;
#endif

  #endregion Debugging

  #region BridgeTimers

  /// <summary>
  /// Between pushes the code waits BridgeTimerPushRetryDelayMs, so two retries add 2 × 500 = 1000
  /// ms of waiting before a push is given up.
  /// </summary>
  private const int BridgeTimerPushRetries = 2;
  private const int BridgeTimerPushRetryDelayMs = 500;
  /// <summary>
  /// These limits work together when syncing timers. A difference under TimerSyncNoiseFloorSeconds
  /// is ignored. A larger one is corrected by at most TimerSyncMaxSlewSecondsPerSync per sync. For
  /// example, 5 s of drift is closed over three syncs as 2 + 2 + 1. Beyond
  /// TimerHardResyncThresholdSeconds a hard resync is used.
  /// </summary>
  private const double TimerSyncNoiseFloorSeconds = 1d;
  private const double TimerSyncMaxSlewSecondsPerSync = 2d;
  private const int TimerHardResyncThresholdSeconds = 30;
  /// <summary>
  /// This guards against starting a second timer synchronization while one is running.
  /// </summary>
  private bool _isSynchronizingBridgeTimers;

  #endregion BridgeTimers

  private AppSettingsViewmodel _appSettingsViewmodel;

  #region LiveRankings

  private RankingsWebServer _rankingsWebServer;
  /// <summary>
  /// These names identify the firewall rules for the timer host and timer web server. Changing them
  /// means rules created under the old names are no longer matched.
  /// </summary>
  private const string TimerHostFirewallRuleName = "VeldaNia Timer Host";
  private const string TimerWebFirewallRuleName = "VeldaNia Timer Web";
  private bool _isLiveRankingsRunning;
  private ImageSource _liveRankingsQrImage;

  #endregion LiveRankings

  #region Servers

  private bool _cloudServerIsInitializing;
  private bool _enableMTP;
  private bool _noServersFound;
#if false // repeats _isMockServerActive of Viewmodel.MonitoringAndConnectionCheck.cs
  private bool _isMockServerActive;
#endif
  private EventSelectionViewmodel _mockEventSelectionViewmodel;
  private EventSelectionViewmodel _mockFillEventSelectionViewmodel;
  private string _activeMockEventGuid;

  #endregion Servers

  #region ExternalPlayers

  private bool _isUploading;
  private int _numberOfUploadedExternalPlayers;
  private int _totalNumberOfExternalPlayers;
  private Func<PickFolderOptions, Task<string>> _pickFolder;

  #endregion ExternalPlayers

  private bool _isLookingForInitOrContinueData;
  private bool _unhandledDeviceConnection;
  private bool _unhandledDeviceDisconnection;

  #region BackgroundUpdater

  IUpdateChecker _updateChecker;

  private string _updateNewVersion;

  private string _backgroundUpdateProgress;

#if false // repeats the fields of Viewmodel.ProgramUpdates.cs
  private string _updateReleaseNotes;

  private string _updateReleaseNotesUrl;
#endif

  private bool _isUpdateRequired;
  private bool _canNewVersionUpdateBeExecuted;
  private bool _isMeteredConnection;
  private bool _hasUpdate;

  private bool _updateHasDownloaded;

  /// <summary>
  /// Null means no support end date is known.
  /// </summary>
#if false // repeats _updateSupportedUntilUtc of Viewmodel.ProgramUpdates.cs
  private DateTime? _updateSupportedUntilUtc;
#endif

  /// <summary>
  /// A warning is raised once the current date falls within this many months of
  /// _updateSupportedUntilUtc. When that value is null there is no end date to warn about.
  /// </summary>
  private const int SupportEndWarningMonths = 3;

  private bool _filterOnBM2;
  private bool _filterOnBM3;
  private bool _filterOnApp;
  private bool _filterOnBCS;
  private bool _filterOnExternal;
  private bool _filterOnMock;
  private bool _filterOnTrace;
  private bool _filterOnDebug;

  int _npcCounter = 0;
#if false // repeats _updateDownloadLocation of Viewmodel.ProgramUpdates.cs
  private string _updateDownloadLocation;
#endif

  #endregion BackgroundUpdater

  /// <summary>
  /// This is set during Dispose so that timer and event callbacks still queued can skip their work.
  /// </summary>
  private bool _isDisposing;
  private int syncErrorCounter;
  private int _allFinishedCounter;
  /// <summary>
  /// Compared against a counter, such as syncErrorCounter or _allFinishedCounter, before the code
  /// acts.
  /// </summary>
  private const int TimerSynchronizationThreshold = 7;
  private bool _indeedEnqueued;
}
