using BellaLin.BCS.App.Interfaces;
using BellaLin.Bridgemate3.Infrastructure.Common;
using BellaLin.Bridgemate3.Infrastructure.Interfaces;
using BellaLin.Bridgemate3.Infrastructure.Models;
using BellaLin.Bridgemate3.Infrastructure.Models.CommunicationResults;
using BellaLin.Bridgemate3.Infrastructure.ValueTypes;
using static BellaLin.Bridgemate3.Infrastructure.ValueTypes.ServerInfo;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using BoardListModel = BellaLin.Bridgemate3.Infrastructure.Models.BoardListModel;
using BridgemateSettingsModel = BellaLin.Bridgemate3.Infrastructure.Models.BridgemateSettingsModel;
using BridgeTableListModel = BellaLin.Bridgemate3.Infrastructure.Models.BridgeTableListModel;
using EventQueueItem = BellaLin.Bridgemate3.Infrastructure.Models.EventQueue.EventQueueItem;
using MovementListModel = BellaLin.Bridgemate3.Infrastructure.Models.MovementListModel;
using ParticipationsListModel = BellaLin.Bridgemate3.Infrastructure.Models.ParticipationsListModel;
using PlayerModel = BellaLin.Bridgemate3.Infrastructure.Models.PlayerModel;
using ScoringGroupListModel = BellaLin.Bridgemate3.Infrastructure.Models.ScoringGroupListModel;
using SectionListModel = BellaLin.Bridgemate3.Infrastructure.Models.SectionListModel;
using SessionListModel = BellaLin.Bridgemate3.Infrastructure.Models.SessionListModel;
using SessionModel = BellaLin.Bridgemate3.Infrastructure.Models.SessionModel;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO.Compression;
using System.Web;

namespace BellaLin.BCS.App;

public partial class BridgemateCloudServerCommunicator : BridgemateServerCommunicator, IServerCommunication, IBridgemateServer, ITableManagement,
  IEquatable<IServerCommunication>, IDisposable, IManageOnlineEvents
{
  private readonly IAppSettings _appSettings;
  private readonly CloudSessionCommunicator _sessionCommunicator;
  private bool _isInitialized;
  private Task _advancePollTask;
  readonly ConcurrentQueue<List<EventQueueItem>> _eventQueueItemsQueue = new();
  private readonly Stopwatch _pollTimer = new();
  private static bool _useQueueOverflowEmulation;
  private static bool _queueOverflowEmulationHasChanged;

#region Constructor(s) and initialization
  public BridgemateCloudServerCommunicator(IAppSettings appSettings, Func<IBwsWriter> getWriter, Func<IBwsReader> getReader,
    CloudSessionCommunicator sessionCommunicator, CancellationToken cancellationToken, BellaLin.Framework.Net5.Interfaces.ILoggingService? errorLogger = null, BellaLin.Framework.Net5.Interfaces.ILoggingService? debugLogger = null) : base(getWriter, getReader, cancellationToken)
  { 
      // Settings are required because registration state, timeouts and refresh limits are all read
      // from them; missing loggers fall back to the named shared loggers.
      _appSettings = appSettings ?? throw new ArgumentNullException(nameof(appSettings));
      _sessionCommunicator = sessionCommunicator;
      ErrorLogger = errorLogger ?? Framework.Net5.Logging.LoggingProvider.GetLogger("ErrorLogger");
      DebugLogger = debugLogger ?? Framework.Net5.Logging.LoggingProvider.GetLogger("DebugLogger");
  }
  #endregion

  #region Constructor(s) and initialization

  public EventQueuStatus QueueStatus { get; set; }

  /// <summary>
  /// Registration state is read from and written to the app settings, not kept on this instance.
  /// </summary>
  public override bool IsRegistered
  {
    get => _appSettings.IsRegistered;
    set => _appSettings.IsRegistered = value;
  }

  public BM3Infrastructure.Enums.CommandSet CommandSet => BM3Infrastructure.Enums.CommandSet.V3;

  public override BridgemateServerType ServerType => BridgemateServerType.BcsApp;

  public int NumberOfPendingUpdates => _sessionCommunicator.NumberOfPendingUpdates;

  public bool SupportsPartialUpdates => false;

  public bool AcceptsMatchScores => true;

  public bool AcceptsRankings => true;

  public bool HasUpdatableFirmware => false;

  public bool HasUpdatableChannel => false;

  public bool HasUpdatableRegion => false;

  public bool HasReadOnlyChannel => false;

  public async Task<(BM3Infrastructure.Enums.DeviceRegistrationResult, string, string, string)> GetServerRegistrationStatus()
  {
    return (BM3Infrastructure.Enums.DeviceRegistrationResult.Registered, "", "", "");
  }

  /// <summary>
  /// The third value returned is the session communicator's last address after the call, not a
  /// message text.
  /// </summary>
  public async Task<(BridgemateServerType, BM3Infrastructure.Enums.ResultCode, string)> RegisterServer(string clubId, string verificationCode)
  {
    (BridgemateServerType serverType, BM3Infrastructure.Enums.ResultCode resultCode, BridgemateInfrastructureResponse response)
      = await _sessionCommunicator.RegisterClub(clubId, verificationCode, IpAddress, _appSettings.TimeoutMs);

    return (serverType, resultCode, _sessionCommunicator.LastAddress);
  }

  public async Task<(BridgemateServerType, BM3Infrastructure.Enums.ResultCode, string)> UnregisterServer(string clubId, string verificationCode)
  {
    (BridgemateServerType serverType, BM3Infrastructure.Enums.ResultCode resultCode, BridgemateInfrastructureResponse response)
      = await _sessionCommunicator.UnregisterClub(clubId, verificationCode);

    return (serverType, resultCode, _sessionCommunicator.LastAddress);
  }

  public async Task<(BridgemateServerType, BM3Infrastructure.Enums.ResultCode, string)> SetEndpoint(BM3Infrastructure.Enums.Endpoint endpoint)
  {
    return (BridgemateServerType.BcsApp, BM3Infrastructure.Enums.ResultCode.OK, "");
  }

  public async Task<(BridgemateServerType, BM3Infrastructure.Enums.ResultCode, BM3Infrastructure.Enums.Endpoint)> GetEndpoint()
  {
    return (BridgemateServerType.BcsApp, BM3Infrastructure.Enums.ResultCode.OK, BM3Infrastructure.Enums.Endpoint.BridgemateCloud);
  }

  public async Task<BM3Infrastructure.Enums.ServerSyncStatus> CheckInitialization(SessionListModel withEvents)
  {
    DebugLogger.Trace("Enter CheckInitialization");

		// Cleared first so that every early return (no access, offline, no shown events,
		// exception) leaves the communicator uninitialized until a successful check sets it again.
		_isInitialized = false;

		// Force the server to be available
    if (!await GetServerAccessAsync())
      return BM3Infrastructure.Enums.ServerSyncStatus.Error;

		try
    {
			// Check the server status
			(var serverType, bool online) = await HeartbeatAsyncLocked();
			if (!online)
			{
				SyncStatus = BM3Infrastructure.Enums.ServerSyncStatus.Offline;
				return SyncStatus;
			}

			// Check to see if we have any events.  App server is happy with no events.
			if (!withEvents.Any(evt => evt.ShowInApp))
			{
				SyncStatus = BM3Infrastructure.Enums.ServerSyncStatus.NotInitialized;
				return SyncStatus;
			}

			// We do have at least one event.  Check to see if each can be accessed on the cloud server
			int numberOfSyncedSessions = 0;
      // Each shown session is checked one at a time; a missing session is only logged and does not
      // stop the check of the remaining ones.
      foreach (var session in withEvents.Where(evt => evt.ShowInApp))
      {
        (bool sessionFound, string descriptor, _) = await _sessionCommunicator.DoesSessionExist(session.SessionGuid);
        if (sessionFound)
        {
          numberOfSyncedSessions += 1;
          DebugLogger.Debug($"Event with Guid {session.SessionGuid} exists on App server as '{descriptor}'");
        }
        else
        {
          CompositeErrorLogger.Warn("Event with guid " + session.SessionGuid + " does not exist on AppServer");
        }
      }

			// At this point either none (configuration error), some (synchronizing) or all (synchronized) will be in sync
			SyncStatus = numberOfSyncedSessions == 0 ? BM3Infrastructure.Enums.ServerSyncStatus.NotInitialized :
			  numberOfSyncedSessions == withEvents.Count(evt => evt.ShowInApp) ? BM3Infrastructure.Enums.ServerSyncStatus.Synched :
				BM3Infrastructure.Enums.ServerSyncStatus.Synching;

      // Synching counts as initialized, so a partial match still restarts the send queue.
      _isInitialized = SyncStatus != BM3Infrastructure.Enums.ServerSyncStatus.NotInitialized;
      if (_isInitialized)
      {
        // Make sure the send queue is running and that there are none left
        _sessionCommunicator.StopSendQueue();
        _sessionCommunicator.StartSendQueue();
      }

      return SyncStatus;
		}
    catch (Exception ex)
		{
			// Any exception is logged and mapped to Error; SyncStatus keeps whatever value it had
			// before the failure.
			CompositeErrorLogger.Error(ex);
			return BM3Infrastructure.Enums.ServerSyncStatus.Error;
		}
    finally
    {
      // Runs on every path after access was obtained, including the early Offline and
      // NotInitialized returns.
      ReleaseServerAccess();
    }
  }

  /// <summary>
  /// Always reports OK; the queue item id is only echoed in the message text.
  /// </summary>
  public async Task<(BridgemateServerType, BM3Infrastructure.Enums.ResultCode, string)> AckNewEventDataAsync(int firstEventQueueItemId)
  {
    // This function has been dropped now. We just provide the error handling we used to have
    return (BridgemateServerType.BcsApp, BM3Infrastructure.Enums.ResultCode.OK, $"Event queue ID :  {firstEventQueueItemId}");
  }

  #endregion

  #region Online event management
  public async Task<(BridgemateServerType, BM3Infrastructure.Enums.ResultCode, string)> ConnectToServiceAsync()
  {
    DebugLogger.Trace("Enter ConnectToServiceAsync");

    // Busy callers get ServerBusy instead of waiting, and nothing is started.
    if (!await GetServerAccessAsync())
      return (BridgemateServerType.BcsApp, BM3Infrastructure.Enums.ResultCode.ServerBusy, "Access not granted");
    
    try
    {
      // The refresh limit is copied before the send queue starts, so the queue runs with the
      // current setting.
      _sessionCommunicator.MaxLiveDataRefreshesInSeconds = _appSettings.MaxLiveDataRefreshesInSeconds;
      // Connecting first creates the client whose send queue is then started.
      var resultCode = await _sessionCommunicator.ConnectToServiceAsync();
      _sessionCommunicator.StartSendQueue();

      // Only OK and EventOnServer count as connected; any other result code reports the Empty
      // server type.
      return (resultCode is BM3Infrastructure.Enums.ResultCode.OK or BM3Infrastructure.Enums.ResultCode.EventOnServer ?
        BridgemateServerType.BcsApp : BridgemateServerType.Empty, resultCode, "");
    }
    finally
    {
      // Set in the finally block, so the communicator is marked initialized even when the connect
      // call returns an error or throws.
      _isInitialized  = true;
      ReleaseServerAccess();
    }
  }

  /// <summary>
  /// Reset requests are acknowledged with OK without any call to the server.
  /// </summary>
  public override async Task<(BridgemateServerType, BM3Infrastructure.Enums.ResultCode, string)> ResetBridgemateAsync(
    string? sectionLetterId = null, int? tableNumberId = null, BM3Infrastructure.Enums.B3I_Direction? direction = null)
  {
    return (ServerType, BM3Infrastructure.Enums.ResultCode.OK, "ResetBridgemateAsync OK");
	}

  public override async Task<(BridgemateServerType, BM3Infrastructure.Enums.ResultCode, string)> ResetSettingsOnBridgemateAsync(
	  string? sectionLetterId = null, int? tableNumberId = null, BM3Infrastructure.Enums.B3I_Direction? direction = null)
  {
    return (ServerType, BM3Infrastructure.Enums.ResultCode.OK, "ResetSettingsOnBridgemateAsync OK");
  }

  /// <summary>
  /// InvalidCommand lets callers tell an unsupported delete apart from a delete that was carried
  /// out.
  /// </summary>
  public async Task<(BridgemateServerType, BM3Infrastructure.Enums.ResultCode, string)> DeleteBridgeTableAsync(
    string sectionLetterId, int? tableNumberId = null)
  {
    // We do not implement this because we do not clear down in the Demo app.
    return (BridgemateServerType.BcsApp, BM3Infrastructure.Enums.ResultCode.InvalidCommand, "");
  }

  public async Task<(BridgemateServerType, BM3Infrastructure.Enums.ResultCode, string)> DeleteRoundAsync(
    int startingFromRound, string sectionLetterId = "", int? tableNumberId = null, bool subsequentDelete = true)
  {
    // Round deletion is the only delete that is forwarded, using the configured timeout.
    return await _sessionCommunicator.DeleteRoundAsync(startingFromRound,
      sectionLetterId, tableNumberId, subsequentDelete, _appSettings.TimeoutMs);
  }

  public async Task<(BridgemateServerType, BM3Infrastructure.Enums.ResultCode, string)> DeleteMovementAsync(int startingFromRound,
    string sectionLetterId = "", int? tableNumberId = null, bool subsequentDelete = true)
  {
    // We do not implement this because we do not clear down in the Demo app.
    return (BridgemateServerType.BcsApp, BM3Infrastructure.Enums.ResultCode.InvalidCommand, "");
  }

  public async Task<(BridgemateServerType, BM3Infrastructure.Enums.ResultCode, string)> DeleteParticipationsAsync(string sectionId = "",
    int? tableNumber = null, int? roundNumber = null, BM3Infrastructure.Enums.B3I_Direction? position = null, bool deleteSubsequent = false)
  {
    // We do not implement this because it is not relevant for the Demo app.
    return (BridgemateServerType.BcsApp, BM3Infrastructure.Enums.ResultCode.InvalidCommand, "");
  }

  /// <summary>
  /// Two communicators are equal when their server types match, regardless of settings or
  /// connection state.
  /// </summary>
  public bool Equals(IServerCommunication? other)
  {
    return ServerType == other!.ServerType;
  }

#if false // repeats GetBatteryLevelAsync of BridgemateCloudServerCommunicator.Device.cs
  /// <summary>
  /// The battery level is a fixed value of 1 for this server type.
  /// </summary>
  public async Task<(BridgemateServerType, int)> GetBatteryLevelAsync()
  {
    return (ServerType, 1);
  }
#endif
  #endregion Online

  #region Event management

  /// <summary>
  /// InvalidServer tells callers that the full event cannot be read back from this server; the
  /// empty lists are never null.
  /// </summary>
  public async Task<(BM3Infrastructure.Enums.ResultCode, SessionListModel, ScoringGroupListModel)> GetFullEventAsync()
  {
    await Task.CompletedTask;
    return (BM3Infrastructure.Enums.ResultCode.InvalidServer, new SessionListModel(), new ScoringGroupListModel());
  }

  #endregion

  #region Result management

  /// <summary>
  /// Results are not read back from the app server, so callers always get an empty list.
  /// </summary>
  public async Task<List<TwinnedBoardResult>> GetBoardResultsAsync(string sectionLetters = "", int? tableNumber = null, int? roundNumber = null, int? boardNumber = null)
  {
    DebugLogger.Trace("Enter GetBoardResultsAsync");
    await Task.CompletedTask;
    return new List<TwinnedBoardResult>();
  }

  #endregion

  #region BWS configuration management

  public async Task<BoardListModel> GetBoardsAsync(string sectionLetterId = "", int? tableNumberid = null, int? roundId = null)
  {
    DebugLogger.Trace("Enter GetBoardsAsync");
    await Task.CompletedTask;
    return new BoardListModel();
  }

  public async Task<BridgeTableListModel> GetBridgeTablesAsync(string sectionLetterId = "", int? tableNumberId = null)
  {
    DebugLogger.Trace("Enter GetBridgeTablesAsync");
    await Task.CompletedTask;
    return new BridgeTableListModel();
  }

  public async Task<MovementListModel> GetMovementsAsync(string sectionLetterId = "", int? tableNumberId = null, int? roundId = null)
  {
    DebugLogger.Trace("Enter GetMovementsAsync");
    await Task.CompletedTask;
    return new MovementListModel();
  }

  public async Task<ParticipationsListModel> GetParticipationsAsync(string sectionLetter = null, int? tableNumber = null, int? roundNumber = null)
  {
    DebugLogger.Trace("Enter GetParticipationsAsync");
    await Task.CompletedTask;
    return new ParticipationsListModel();
  }

  /// <summary>
  /// Returns null for every player number, so callers must handle a missing player.
  /// </summary>
  public async Task<PlayerModel?> GetPlayerAsync(string playerNumberId)
  {
    DebugLogger.Trace("Enter GetPlayerAsync");
    await Task.CompletedTask;
    return null;
  }

  #endregion BWS configuration settingsssss

  #region Bridgemate settings management

#if false // repeats GetRegionChannelAsync of BridgemateCloudServerCommunicator.Device.cs
  /// <summary>
  /// Region and channel do not apply here; None and 0 are returned as fixed values.
  /// </summary>
  public async Task<(BridgemateServerType, Regions, int)> GetRegionChannelAsync()
  {
    // Not implemented
    return (ServerType, Regions.None, 0);
  }
#endif

  /// <summary>
  /// Accepted with OK so callers do not treat the unused setting as a failure.
  /// </summary>
  public async Task<(BridgemateServerType, BM3Infrastructure.Enums.ResultCode, string)> SetRegionChannelAsync(Regions region, int channel)
  {
    // Not implemented
    await Task.CompletedTask;
    return (ServerType, BM3Infrastructure.Enums.ResultCode.OK, "");
  }

  public async Task<SectionListModel> GetSectionsAsync()
  {
    DebugLogger.Trace("Enter GetSectionsAsync");
    await Task.CompletedTask;
    return new SectionListModel();
  }

  public async Task<ServerInfo> GetServerInfoAsync()
  {
    DebugLogger.Trace("Enter GetServerInfoAsync");
    await Task.CompletedTask;
    return new ServerInfo();
  }
  #endregion

  #region Utilities

  public override async Task<(BridgemateServerType, bool)> HeartbeatAsync()
  {
      // Reports offline without contacting the server when access cannot be obtained.
      if (!await GetServerAccessAsync())
          return (ServerType, online: false);

      try
      {
          return await HeartbeatAsyncLocked();
      }
      finally
      {
          // Access is released only on the path where it was obtained.
          ReleaseServerAccess();
      }
  }

  /// <summary>
  /// Pings the server to make sure it is still online. This function assumes the server access token has been obtained.
  /// </summary>
  private async Task<(BridgemateServerType, bool)> HeartbeatAsyncLocked()
  {
      return await _sessionCommunicator.HeartbeatAsync(_appSettings.TimeoutMs);
  }

#if false // repeats InitializeBoardResultsAsync of BridgemateCloudServerCommunicator.Device.cs (which uploads the results)
  public async Task<(BridgemateServerType, BM3Infrastructure.Enums.ResultCode, string)> InitializeBoardResultsAsync(List<TwinnedBoardResult> twinnedResults)
  {
    DebugLogger.Trace("Enter InitializeBoardResultsAsync");
    await Task.CompletedTask;
    // Reports OK so the caller continues, although no results are removed.
    return (ServerType, BM3Infrastructure.Enums.ResultCode.OK, "We do not delete results in the BCS2025 solution");
  }
#endif

  public async Task<ServerInitializationResult> InitializeBridgemateSettingsAsync(BridgemateSettingsModel singleBridgemateSettings)
  {
    DebugLogger.Trace("Enter InitializeBridgemateSettingsAsync");
    await Task.CompletedTask;
    return NotImplementedInitResult(ServerType, "InitializeBridgemateSettingsAsync");
  }
  #endregion

}
