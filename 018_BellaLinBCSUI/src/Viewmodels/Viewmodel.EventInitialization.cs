using System.Globalization;
using System.Runtime.CompilerServices;
using BellaLin.BCS.Net.Application.Common.Interfaces;
using BellaLin.BCS.Net.Application.Common.Logging;
using BellaLin.BCS.Net.Application.Net.HandrecordImport;
using BellaLin.BCS.Net.WinUI.Viewmodels;
using BellaLin.BCS.UI.Logging;
using BellaLin.BCS.UI.Reporting;
using BellaLin.BCS.UI.Settings;
using BellaLin.BCS.UI.Support;
using BellaLin.Bridgemate3.Infrastructure;
using BellaLin.Bridgemate3.Infrastructure.Extensions;
using BellaLin.Bridgemate3.Infrastructure.Interfaces;
using BellaLin.Bridgemate3.Infrastructure.Models;
using BellaLin.Framework.Net5.Extensions;
using BellaLin.Framework.Net5.Interfaces;
using BellaLin.Framework.WinUI.Extensions;
using BellaLin.Framework.WinUI.Helpers;
using BellaLin.Framework.WinUI.Interfaces;
using BellaLin.Framework.WinUI.Viewmodels;
using BM3Infrastructure.Enums;
using BridgeTimerControls.Viewmodels;
using Microsoft.UI.Dispatching;
using Microsoft.UI.Xaml;
using Microsoft.UI.Xaml.Media.Imaging;
using Windows.ApplicationModel.DataTransfer;
using Windows.Storage.Pickers;

namespace BellaLin.BCS.UI.Viewmodels;

public partial class Viewmodel : NotifyingObject, IDisposable , IStoreBoardResultInDatabase, ITableManagement, INotify
    {
    private void RefreshLaterRoundSeats( ModelBasedEventData eventData )
      {
      var existingKeys = SectionsWithPlayersPerRound();
      // Later-round seats are matched by SeatKey. When several rows share a key, only the first
      // one in Seats is kept in the lookup, so only that row receives the update.
      var seatLookup = Seats.Where( record => record.RoundNumber > 1 )
                            .GroupBy( SeatKey )
                            .ToDictionary( group => group.Key,
                                           group => group.First() );
      // Incoming records are built starting from round 2, which matches the RoundNumber > 1 filter
      // applied to the existing rows.
      var incomingSeats = BuildSeatRecords( eventData, 2, existingKeys );
      foreach( var updated in incomingSeats )
        {
        // Incoming seats without a matching existing row are skipped, so this refresh never adds
        // rows. It only updates rows that are already present.
        if( !seatLookup.TryGetValue( SeatKey( updated ), out var existing ) )
          { continue; }
        existing.FirstName = updated.FirstName;
        existing.LastName = updated.LastName;
        existing.PlayerNumber = updated.PlayerNumber;
        existing.PairNumber = updated.PairNumber;
        // Status and Source are overwritten only when the existing seat is NotParticipating or
        // Unavailable. Any other status set on the existing row is preserved.
        if( existing.Status is PlayerRegistrationStatus.NotParticipating or PlayerRegistrationStatus.Unavailable )
          {
          existing.Status = updated.Status;
          existing.Source = updated.Source;
          }
        }
      }

    /// <summary>
    /// Opens the scoring file (if given), optionally connects to the app server,
    /// and completes the initialization of the event.
    /// </summary>
    /// <returns></returns>
    private async Task InitializeForScoringFile( string fullPath , bool showInApp , bool reset , bool startReading , StartUpTabItem startUpTabItem )
      {
      var steps = MeasureSteps( "Event load > InitializeForScoringFile" );
      // Load the file
      if( !fullPath.IsNullOrWhiteSpace() )
        {
        // If a file is given , it must exist
        if( !File.Exists( fullPath ) )
          { throw new FileNotFoundException( fullPath ); }
        await SelectEventAsync( reset , fullPath , completeInitialization: false );
        }
      steps.Step( "SelectEventAsync (file only)" );
      if( showInApp )
        {
        // If 'showinApp' has been requested, we should do the server discovery
        // and the connection.
        SetUseAppServer( true , offerRegistration: false );
        ShowSessionsInApp = true;
        await DiscoverAppServer( HasEventBeenLoaded && reset );
        if( !IsAppServerRegistered )
          {
          AddToLog( "Upload to the Bridgemate App was requested, but this installation has not been registered " +
                    "with the app. Register it through Options > Bridgemate App.",
                    B3I_Source.AppWindow,
                    LogCategory.Network,
                    Framework.Net5.Interfaces.LogLevel.Error );
          }
        else if( AppServer is null )
          {
          AddToLog( "Upload to the Bridgemate App requested, but the server could not be found.",
                    B3I_Source.AppWindow,
                    LogCategory.Network,
                    Framework.Net5.Interfaces.LogLevel.Error );
          }
        }
      steps.Step( "App server discovery (showInApp only)" );
      await CompleteEventInitializationAsync( reset , startReading , startUpTabItem );
      steps.Step( "CompleteEventInitializationAsync" );
      }

    // This runs the part of setting up a scoring session that is common between opening an existing
    // event and starting a new one: loading event data, restoring seats and results, activating
    // servers, and optionally starting monitoring.
    private async Task CompleteEventInitializationAsync( bool reset , bool startReading , StartUpTabItem startUpTabItem )
      {
      var steps = MeasureSteps( "Event load > CompleteEventInitialization" );
      // Get everything from event. If event is already known, CachedEventData will not be null,
      // so event does not need to be read again.
      CachedEventData ??= await Task.Run( () => GetFullSessions( B3I_Source.Bws , true ) );
      // GetFullSessions may still yield null, for example when no reader is available. Everything
      // after this point depends on the event data, so stop here.
      if( CachedEventData is null )
        { throw new InvalidOperationException( "_reader must be initialized before calling InitializeServersAsync" ); }
      steps.Step( "GetFullSessions(includeResults)" , DescribeEventSize( CachedEventData ) );
      // Add hand evaluations
      await HandrecordSupport.AddHandEvaluations( CachedEventData , _writer );
      steps.Step( "AddHandEvaluations" );
      // Defaults to an already-completed task, so the await below costs nothing when this is not a
      // reset.
      var serversTask = Task.CompletedTask;
      if( reset )
        {
        // If this is a reset, re-create the servers
        await DoShowMainUITextAsync( SafeResourceLoader.Instance.GetString( "Servers_Status_Initializing" ) , InfoLevel.WaitCursor );
        serversTask = InitializeServersAsync();
        }
      // Refresh the monitors while the servers are being initialized
      var monitorTask = RefreshMonitors( CachedEventData );
      // RefreshMonitors was started before this await, so the monitor refresh and server
      // initialization run at the same time. The servers are awaited first, then the monitor
      // result.
      await serversTask;
      steps.Step( "InitializeServersAsync (reset only; RefreshMonitors runs alongside)" );
      // This result decides the outcome of CheckInitialization. When it is false, DatabasePath is
      // cleared and monitoring is not started.
      var success = await monitorTask;
      steps.Step( "RefreshMonitors (remainder)" );
      // Cleared before the seats are restored.
      PushToLaterRounds = false;
      // Copy Seat data
      await RestoreSeats( reset );
      steps.Step( "RestoreSeats" , $"{Seats.Count} seat rows" );
      // Copy board result and log data
      await RestoreEventQueueBoardResults( reset );
      steps.Step( "RestoreEventQueueBoardResults" , $"{EventQueueLog.Count} log rows" );
      // Recover the Bridge Timers when the event is reopened, not when it is reset.
      if( !reset )
        {
        await RecoverBridgeTimersOnEventOpenAsync();
        }
      steps.Step( "RecoverBridgeTimersOnEventOpenAsync" );
      // Done reading, update the servers
      // The next call also determines whether sessions are started or not
      if( startReading )
        {
        var sessions = GetSessions();
        // Iterates over a snapshot, because the awaits inside the loop could let the Servers
        // collection change while it is being enumerated.
        foreach( var server in Servers.ToList() )
          {
          if( server.IsInitialized ) {
            continue;
            }
          var message = $"Reading requested for non initialized {server.ServerType} server. Checking for tables " +
                        "in server and database...";
          var log = new VeldaNiaLogRecord( server.ServerType.ToSource() , LogCategory.Network , message );
          AddToLog( log , true );
          // Gives a server that is not yet initialized one more chance to find tables. Servers
          // that are still uninitialized afterwards are only logged, not removed.
          await server.CheckSynchronizationAsync( sessions );
          if( server.IsInitialized ) {
            continue;
            }
          message = $"{server.ServerType} has no tables, reading cancelled.";
          log = new VeldaNiaLogRecord( server.ServerType.ToSource() , LogCategory.Network , message );
          AddToLog( log , true );
          }
        // Done: we can check the servers
        var keepGoing = await CheckInitialization( success , reset );
        steps.Step( "server table checks + CheckInitialization (startReading)" );
        // A failed initialization skips monitoring and the startup tab selection.
        if( !keepGoing ) {
          return;
          }
        // Now we can start monitoring
        StartMonitoringCommand.DoExecute( null );
        // A short pause after starting monitoring, before the requested startup tab is shown.
        await Task.Delay( 100 );
        if( startUpTabItem == StartUpTabItem.TableMonitor )
          {
          ShowTableMonitor = true;
          }
        else if( startUpTabItem == StartUpTabItem.Pairs )
          {
          ShowPairsResults = true;
          }
        }
      else
        {
        // Initialization and reading the content are two separate actions.
        CheckInitialization( success , reset ).FireAndForgetSafeAsync( this , CommandErrorLogger );
        }
      }
    private static string DescribeEventSize( ModelBasedEventData eventData )
      {
      // Build a small size summary for step output. Only informative, so cheap enumerations are fine.
      var movements = eventData.GetMovements().ToList();
      // DefaultIfEmpty makes Max return 0 for an event without movements instead of throwing. For
      // example, movements with round ids 1, 2 and 3 report "rounds 3".
      return $"sessions {eventData.Sessions.Count}, " +
             $"sections {eventData.Sessions.Sum( session => session.Sections.Count )}, " +
             $"tables x rounds {movements.Select( mov => (mov.SectionLetterId, mov.TableNumberId, mov.RoundId) ).Distinct().Count()}, " +
             $"rounds {movements.Select( mov => mov.RoundId ).DefaultIfEmpty().Max()}, " +
             $"participations {eventData.GetParticipations().Count()}";
      }

    /// <summary>
    /// Perform the last steps in the startup sequence:
    /// - Check the servers for tables (when not resetting)
    /// - Update the recent events list.
    /// </summary>
    /// <returns>True if all went well</returns>
    private async Task<bool> CheckInitialization( bool success , bool reset )
      {
      // A failed monitor refresh takes the else branch. That branch clears DatabasePath and
      // returns false.
      if( success )
        {
        var serverTasks = new List<Task>();
        // After a reset, the servers were just re-created and already checked, so only a reopen
        // needs the table check here.
        if( !reset )
          {
          var sessions = GetSessions();
          // If not a reset, we still need to check for the presence of tables and ask for a box scan
          foreach( var server in Servers.ToList() )
            {
            // Indicate table check is upcoming
            server.SyncStatus = ServerSyncStatus.Checking;
            // The checks run in parallel and are not awaited until the recent events list has been
            // saved.
            serverTasks.Add( server.CheckSynchronizationAsync( sessions ) );
            }
          }

        // Update the 'Recent events' list, if readings are from a file
        if( !UseDataConnector )
          {
          // When there is no database name, the DataConnector event guid identifies the event in
          // the recent events list.
          var eventName = DatabaseName.IsNullOrEmpty() ? CurrentDataConnectorEventGuid : EventGuid;
          var info = new RecentEventInformation( eventName , EventName , DatabasePath , EventDate , DateTime.Now , UseDataConnector );
          AddOrUpdateToRecentEvents( info );
          SaveRecentEvents();
          }
        // ServersChanged is raised only after every server check has finished. If any check
        // throws, the event is not raised.
        await Task.WhenAll( serverTasks );
        // Now all is done, so advertise the change in the servers
        ServersChanged?.Invoke( this , EventArgs.Empty );
        }
      else
        {
        // First, put the caption back to orginal state.
        DatabasePath = string.Empty;
        // The caller treats false as a signal to stop the startup sequence.
        return false;
        }
      return true;
      }
    /// <summary>
    /// Can be used to inform the pane that byte logging is enabled of disabled
    /// </summary>
    private void LogByteLoggingStatus()
      {
      AddToLog( $"Byte logging {( DoByteLogging ? "enabled" : "disabled" )}." , B3I_Source.AppWindow , LogCategory.Network , Framework.Net5.Interfaces.LogLevel.Info );
      }

    /// <summary>
    /// Cancels the running tasks and stops the timers.
    /// </summary>
    public void SignalShutDown()
      {
      // All stops share a single try block. If one throws, the remaining timers and tokens are not
      // stopped, and the exception is logged.
      try
        {
        // Cancel any running tasks
        _cancellationTokenSource.Cancel();
        // Stop the timers.
        _updateTimer.Stop();
        _connectionTimer.Stop();
        _appDiscoveryTimer.Stop();
        // Stop the DataConnector polling loop.
        _dataConnectorPollCts?.Cancel();
        _wifiTimer.Stop();
        _intervalCountingTimer.Stop();
        }
      catch( Exception ex )
        {
        CompositeErrorLogger.Error( ex );
        }
      }

    #region Server access
    /// <summary>
    /// Get the rights to access the server.
    /// This call may hang indefinitely without a timeout.
    /// </summary>
    /// <param name="timeOut">The time out in ms. There is no timeout when no time out is given.</param>
    /// <returns>True if the access could be acquired. False otherwise</returns>
    public async Task<bool> GetServerAccessAsync( int? timeOut = null , [CallerMemberName] string caller = "" )
      {
      // Use 'caller' to identify the calling function
      var stopwatch = System.Diagnostics.Stopwatch.StartNew();
      // A null timeout passes straight to the gate. The doc comment says this waits without limit.
      var access = await _gate.GetServerAccessAsync( timeOut , caller );
      stopwatch.Stop();
      // Waits longer than 2 seconds are also logged as a performance record.
      if( stopwatch.ElapsedMilliseconds > 2000)
        {
        var longMessage = new VeldaNiaLogRecord( B3I_Source.AppWindow , LogCategory.Performance ,
                       $"Server access granted to {caller} after {stopwatch.ElapsedMilliseconds}ms." );
        AddToLog( longMessage );
        }
      // A granted lock is logged at Debug level, and a refusal at Info level together with the
      // current holder.
      var record = new VeldaNiaLogRecord( B3I_Source.AppWindow , LogCategory.Access , "" ,
                                       level: access ? Framework.Net5.Interfaces.LogLevel.Debug : Framework.Net5.Interfaces.LogLevel.Info )
                   {
                   Description = access ? $"Semaphore locked by '{caller}'" :
                                          $"Semaphore refused to '{caller}' after {stopwatch.ElapsedMilliseconds}ms. " +
                                          $"Held by {_gate.CurrentHolder}"
                   };
      AddToLog( record );
      return access;
      }

    /// <summary>
    /// Throws an exception if the exclusive access cannot be acquired
    /// </summary>
    private async Task ThrowOnNoExclusiveAccess( [CallerMemberName] string caller = "" )
      {
      // Waits at most 10 seconds (10000 ms) for the lock.
      var success = await GetServerAccessAsync( 10000 , caller ); // Wait ten seconds for the access
      if( !success )
        { throw new InvalidOperationException( "Could not get access to the UI thread to add or remove new servers. " +
                                               $"Requested by '{caller}', currently held by '{_gate.CurrentHolder}'." ); }
      }

    /// <summary>
    /// Releases blocked server access
    /// </summary>
    public void ReleaseServerAccess( [CallerMemberName] string caller = "" )
      {
      // Read before releasing, so the log can show whether the gate was actually held.
      var alreadyHeld = _gate.IsHeld;
      _gate.ReleaseServerAccess();
      var record = new VeldaNiaLogRecord( B3I_Source.AppWindow,
        LogCategory.Access , (alreadyHeld ? $"Semaphore release by '{caller}'." : $"Semaphore released by '{caller}', but it was not 'red'."),
        level: Framework.Net5.Interfaces.LogLevel.Debug );
      AddToLog( record );
      }
    #endregion Server access

    /// <summary>
    /// Returns the two-letter ISO language name of the current UI culture.
    /// </summary>
    public string CurrentLanguage => CultureInfo.CurrentUICulture.TwoLetterISOLanguageName;

    #region Handrecord export/import

    /// <summary>
    /// Handles the handrecord export/import
    /// </summary>
    public ExportHandrecordsViewmodel? ExportHandrecordsViewModel
      {
      get; protected set;
      }
    /// <summary>
    /// Handles the handrecord export/import
    /// </summary>
    public ImportHandrecordsViewmodel? ImportHandrecordsViewModel
      {
      get; protected set;
      }

    /// <summary>
    /// Create the handrecord import VM after a load
    /// and sets the scoring groups.
    /// </summary>
    public void SetImportHandrecordsViewmodel()
      {
      try
        {
        var newVm = new ImportHandrecordsViewmodel( pickFile: PickFile , progress: _progressReporter ,
                                                    applicationSettings: ApplicationSettingsManager.Instance ,
                                                    getReader: GetReader ,
                                                    getWriter: GetWriter );
        // Unsubscribe from the previous viewmodel, if any
        if( ImportHandrecordsViewModel is not null )
          { ImportHandrecordsViewModel.HandrecordsImported -= async (s, e) => await OnHandrecordsImported( s , e ); }
        ImportHandrecordsViewModel = newVm;
        ImportHandrecordsViewModel.HandrecordsImported += async (s, e) => await OnHandrecordsImported( s , e );
        // And the scoring groups
        newVm.ScoringGroups = new RangeObservableCollection<ObservableScoringGroup>( DatabaseScoringGroups );
        }
      catch( Exception exp )
        {
        CompositeErrorLogger.Error( exp );
        }
      }
    /// <summary>
    /// Informs all servers that the handrecords have been updated.
    /// </summary>
    private async Task OnHandrecordsImported( object? sender, EventArgs e )
      {
      try
        {
        // Only when needed
        if( ImportHandrecordsViewModel is null )
          {
          return;
          }
        if( !ImportHandrecordsViewModel.HandrecordsPerScoringGroup.Any() )
          {
          return;
          }
        // When access is refused within 10 seconds, the handrecords are not pushed to the servers,
        // but the monitors below are still refreshed.
        var access = await GetServerAccessAsync( 10000 , "OnHandrecordsImported");
        if( access )
          {
          try
            {
            // Assume that a new set of handrecords has been made per group
            foreach( var group in ImportHandrecordsViewModel.HandrecordsPerScoringGroup )
              {
              var records = group.HandRecords;
              // One update is made per scoring group, in the order of HandrecordsPerScoringGroup.
              await _monitor.UpdateHandrecordsAsync( new HandRecordListModel( records ) );
              }
            // Make sure the new handrecord is put in every table (handrecord is associated with Table, not Section)
            var servers = ActiveServers();
            foreach( var server in servers )
              {
              server.ResetServerContent();
              }
            }
          catch( Exception ex )
            {
            CompositeErrorLogger.Error( ex );
            }
          finally
            {
            // Released in finally, so an exception while updating cannot leave the gate held.
            ReleaseServerAccess("OnHandrecordsImported");
            }
          }
        // And refresh the monitors
        await RefreshMonitors();
        }
      catch( Exception ex )
        {
        CompositeErrorLogger.Error( ex );
        }
      }

    /// <summary>
    /// Create the export VM after a load
    /// </summary>
    public void SetExportHandrecordsViewmodel()
      {
      // Instantiate the export PDF generator
      var newVm = new ExportHandrecordsViewmodel( pickSaveFile: PickSaveFile , progress: _progressReporter ,
                                                  DebugLogger , ErrorLogger , PerformanceLogger ,
                                                  getReader: GetReader , showReport: payload => ShowReport?.Invoke( payload ) ?? Task.CompletedTask );
      // Each load replaces the previous export viewmodel. Its scoring groups are a copy of
      // DatabaseScoringGroups taken at this moment.
      ExportHandrecordsViewModel = newVm;
      // And the scoring groups
      newVm.ScoringGroups = new RangeObservableCollection<ObservableScoringGroup>( DatabaseScoringGroups );
      }

    #endregion Handrecord export/import
    #region Timers
    /// <summary>
    /// Returns whether the application 'BridgeTimer' has been installed and found in the app folder
    /// </summary>
    /// <returns></returns>
    private bool IsBridgeTimerApplicationPresent()
      {
      // Only checks whether the file exists under the application folder. It does not check
      // whether the file can run.
      var file = Path.Combine( App.AppPath , App.BridgeTimerApplicationSubPath );
      return File.Exists( file );
      }

    #region Timer viewmodels
    /// <summary>
    /// Contains a (interlinked) list of viewmodel wrappers.
    /// This list is shown in the table on the 'Timer' tab page when it is attached.
    /// The list is also shown in the itembar at the bottom of all tab pages
    /// </summary>
    public RangeObservableCollection<BridgeTimerWrapperViewmodel> BridgeTimerWrapperViewmodels
      {
      get => _bridgeTimerWrapperViewmodels;
      set
        {
        _bridgeTimerWrapperViewmodels = value;
        this.OnPropertyChanged( nameof( BridgeTimerWrapperViewmodels ) );
        }
      }
    /// <summary>
    /// Contains all the timer viewmodels, but only the 'live' ones
    /// </summary>
    public RangeObservableCollection<BridgeTimerViewmodel> BridgeTimerViewmodels =>
                        new (BridgeTimerWrapperViewmodels.Where( vm => vm.IsInUse ).Select( vm => vm.BridgeTimerViewmodel ));

    // True when any timer is in use.
    public bool HasActiveTimers => BridgeTimerWrapperViewmodels.Any( vm => vm.IsInUse );

    public BridgeTimerWrapperViewmodel SelectedRoundTimer
      {
      get => _selectedRoundTimer;
      set
        {
        if( ReferenceEquals( _selectedRoundTimer , value ) ) {
          return;
          }
        _selectedRoundTimer = value;
        this.OnPropertyChanged( nameof( SelectedRoundTimer ) );
        }
      }
    #endregion Timer viewmodels

    #region State vars for the timers
    /// <summary>
    /// Returns the cached event data
    /// </summary>
    private ModelBasedEventData? CachedEventData
      {
      get => _cachedEventData;
      set => _cachedEventData = value;
      }
    /// <summary>
    /// Returns the current score reader
    /// </summary>
    public IBwsReader? ScoreFileReader => _reader;
    /// <summary>
    /// Returns the current score writer (it is connected to updates)
    /// </summary>
    public IBwsWriter? ScoreFileWriter => _writer;

    /// <summary>
    /// True when the table monitor must be shown.
    /// </summary>
    public bool ShowTableMonitor
      {
      get => _showTableMonitor;
      set
        {
        if( value == _showTableMonitor ) {
          return;
          }
        _showTableMonitor = value;
        this.OnPropertyChanged();
        }
      }
    /// <summary>
    /// True when the unified Pairs results window must be shown (or brought to front).
    /// </summary>
    public bool ShowPairsResults
      {
      get => _showPairsResults;
      set
        {
        if( value == _showPairsResults ) {
          return;
          }
        _showPairsResults = value;
        this.OnPropertyChanged();
        }
      }

    /// <summary>
    /// The GUID of the event currently read from the DataConnector.
    /// Only meaningful when <see cref="UseDataConnector"/> is true.
    /// </summary>
    public string CurrentDataConnectorEventGuid
      {
      get => _currentEventGuid;
      set
        {
        if( value == _currentEventGuid ) {
          return;
          }
        _currentEventGuid = value;
        this.OnPropertyChanged();
        RaiseEventLoadingStatusPropertyChanged();
        }
      }

    /// <summary>
    /// Controls the acceptance of backup scores, used when no score has been found on a Bridgemate
    /// </summary>
    public bool AcceptBackupScores
      {
      get => _scoreSettingsManager?.AcceptBackupScores ?? false;
      set
        {
        if( value == _scoreSettingsManager.AcceptBackupScores ) {
          return;
          }
        // The setting is written before PushBackupScoresToServer is changed, because that property
        // is only meaningful while backup scores are accepted.
        _scoreSettingsManager.AcceptBackupScores = value;
        // When back-up scoring is no longer accepted, pushing backup scores to the server is disabled too.
        if( !value )
          { PushBackupScoresToServer = false; }
        this.OnPropertyChanged();
        }
      }
    /// <summary>
    /// Controls forced submission of backup scores to the AppServer (only meaningful when
    /// <see cref="AcceptBackupScores"/> is on)
    /// </summary>
    public bool PushBackupScoresToServer
      {
      get => _scoreSettingsManager?.PushBackupScoresToServer ?? false;
      set
        {
        if( value == _scoreSettingsManager.PushBackupScoresToServer ) {
          return;
          }
        _scoreSettingsManager.PushBackupScoresToServer = value;
        this.OnPropertyChanged();
        }
      }
    /// <summary>
    /// Returns the viewmodel for the event selection UI
    /// </summary>
    public EventSelectionViewmodel? EventSelectionViewmodel
      {
      get => _selectionViewmodel;
      set
        {
        if( _selectionViewmodel is not null )
          { _selectionViewmodel.Confirmed -= _selectionViewmodel_Confirmed; }
        _selectionViewmodel = value;
        if( _selectionViewmodel is not null )
          { _selectionViewmodel.Confirmed += _selectionViewmodel_Confirmed; }
        this.OnPropertyChanged();
        }
      }
    /// <summary>
    /// Called when a confirmation is given in the view for the event selection.
    /// </summary>
    private void _selectionViewmodel_Confirmed( object? sender, EventArgs e )
      {
      if( sender is not EventSelectionViewmodel eventSelectionViewmodel )
        { return; }
      var eventGuid = eventSelectionViewmodel?.SelectedEvent?.EventGuid;
      var fullPath = eventSelectionViewmodel?.SelectedEvent?.FullFilename;
      // DatabaseChanging is raised before the guid or path is validated, so it fires even when the
      // selection then returns without loading anything.
      DatabaseChanging?.Invoke( this , EventArgs.Empty );
      if( UseDataConnector )
        {
        if( eventGuid.IsNullOrWhiteSpace() )
          { return; }
        CurrentDataConnectorEventGuid = eventGuid!;
        var options = App.StartupOptions;
        // Started fire-and-forget. Errors go to CommandErrorLogger and are not returned to the
        // view.
        StartDataConnectorBasedMonitoring( options , eventGuid! ).FireAndForgetSafeAsync( this, CommandErrorLogger);
        }
      else
        {
        // An empty path ends the handler, but DatabaseChanging has already been raised above.
        if( fullPath.IsNullOrWhiteSpace() )
          { return; }
        // Read the file, do not set as default file
        SelectEventAsync( fullPath! ).FireAndForgetSafeAsync( this , CommandErrorLogger );
        }
      }
    /// <summary>
    /// Contains the saved contract settings
    /// </summary>
    public SuspicousContractSettingsViewmodel? SuspicousContractSettingsViewmodel
      {
      get => _suspicousContractSettingsViewmodel;
      set
        {
        _suspicousContractSettingsViewmodel = value;
        this.OnPropertyChanged();
        }
      }
    /// <summary>
    /// Contains the settings for the scoring engine
    /// </summary>
    public SettingsProfileViewmodel? ScoreSettingsViewmodel
      {
      get => _scoreSettingsViewmodel;
      set
        {
        _scoreSettingsViewmodel = value;
        this.OnPropertyChanged();
        }
      }
    /// <summary>
    /// Contains the WiFi settings
    /// </summary>
    public WifiConnectionsViewmodel? WifiConnectionsViewmodel
      {
      get => _wifiConnectionsViewmodel;
      set
        {
        _wifiConnectionsViewmodel = value;
        }
      }
    /// <summary>
    /// Contains the Server registration settings
    /// </summary>
    public ServerRegistrationViewmodel? ServerRegistrationViewmodel
      {
      get => _serverRegistrationViewmodel;
      set
        {
        _serverRegistrationViewmodel = value;
        this.OnPropertyChanged();
        }
      }
    #endregion Public state variables
    #endregion Timers
    #region About page
    /// <summary>
    /// Returns the version for the About page
    /// </summary>
    public Version Version => App.Version;
    /// <summary>
    /// Returns the description of the product, window.
    /// </summary>
    public string AboutProductDescription => $"Bridgemate Control Software {Version}";
    #endregion About page
    }
