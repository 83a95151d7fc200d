namespace BellaLin.Bridgemate3.Client.Net;

using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using BellaLin.Bridgemate3.Client.Requests;
using BellaLin.Bridgemate3.Client.Responses;
using BellaLin.Bridgemate3.Infrastructure.Common;
using BellaLin.Bridgemate3.Infrastructure.Interfaces;
using BellaLin.Bridgemate3.Infrastructure.Models;
using BellaLin.Bridgemate3.Infrastructure.ValueTypes;
using BellaLin.Framework.Net5.Extensions;

using BM3Infrastructure.Enums;

public partial class Bridgemate3Communicator: BridgemateServerCommunicator, IServerCommunication, IBridgemateServer, ITableManagement
{
    /// <summary>
    /// A static setting, so it is shared by every instance of this communicator.
    /// </summary>
    public static bool DoNotReboot { get; set; }
    private readonly BM3 _bm3ServerClient;
    private readonly IApplicationSettings _applicationSettings;
    private bool _isUpdating;
    private string _currentTransactionOwner = "";
    private HashSet<string> _updatedSections = new HashSet<string>();

    public Bridgemate3Communicator(IBm3Services                                     service,
                                   Func<IBwsWriter>                                 getWriter,
                                   Func<IBwsReader>                                 getReader,
                                   IBridgemateSettingsProvision<IBridgemate3Settings> settingsProvider,
                                   IApplicationSettings                             applicationSettings,
                                   CancellationToken                                cancellationToken,
                                   BellaLin.Framework.Net5.Interfaces.ILoggingService? errorLogger            = null,
                                   BellaLin.Framework.Net5.Interfaces.ILoggingService? debugLogger            = null,
                                   BellaLin.Framework.Net5.Interfaces.ILoggingService? performanceLogger      = null,
                                   BellaLin.Framework.Net5.Interfaces.ILoggingService? nameLogger             = null): base(getWriter, getReader, cancellationToken)
    {
        // The BM3 client is created here from the service and owned by this instance. All server
        // calls go through it.
        _bm3ServerClient     = new(service);
        _applicationSettings = applicationSettings ?? throw new ArgumentNullException(nameof(applicationSettings));
        BridgemateSettingsProvider = settingsProvider ?? throw new ArgumentNullException(nameof(settingsProvider));
        ErrorLogger          = errorLogger          ?? BellaLin.Framework.Net5.Logging.LoggingProvider.GetLogger("ErrorLogger");
        DebugLogger          = debugLogger          ?? BellaLin.Framework.Net5.Logging.LoggingProvider.GetLogger("DebugLogger");
        // Errors logged through the composite logger reach both the debug and the error logs.
        CompositeErrorLogger = new BellaLin.Framework.Net5.Logging.CompositeLogger(DebugLogger, ErrorLogger);
        PerformanceLogger    = performanceLogger    ?? BellaLin.Framework.Net5.Logging.LoggingProvider.GetLogger("PerformanceLogger");
        NameLogger           = nameLogger           ?? BellaLin.Framework.Net5.Logging.LoggingProvider.GetLogger("NameLogger");
    }

    public BM3 BM3 => _bm3ServerClient;

    public IBridgemateSettingsProvision<IBridgemate3Settings> BridgemateSettingsProvider { get; }

    public CommandSet CommandSet => CommandSet.Bm3Command;

    public override ServerInfo.BridgemateServerType ServerType => ServerInfo.BridgemateServerType.Bm3;

    public override bool NeedsNameWriteBackToSource => true;

    public override bool HasPersistentPlayerStore => true;

    /// <summary>
    /// Always zero, since this class queues no updates of its own.
    /// </summary>
    public int NumberOfPendingUpdates => 0;

    public bool SupportsPartialUpdates => true;

    public bool AcceptsMatchScores   => false;

    public bool AcceptsRankings      => false;

    public bool HasUpdatableFirmware => true;

    public bool HasUpdatableChannel  => true;

    public bool HasUpdatableRegion   => true;

    public bool HasReadOnlyChannel   => false;

    /// <summary>
    /// Sets and returns SyncStatus by comparing the local events and their tables with the server's
    /// sessions and tables. NoEvents, Unavailable, SessionMismatch, Partial and Ok are decided in
    /// that order.
    /// </summary>
    public async Task<ServerSyncStatus> CheckInitialization(SessionListModel withEvents)
    {
        DebugLogger.Debug($"{nameof(Bridgemate3Communicator)}.{nameof(CheckInitialization)}({nameof(withEvents)}: '{string.Join(", ", withEvents.Select(ev => ev.Name))}')");

        // No local events means there is nothing to compare, so the server is not contacted and
        // access is never acquired.
        if (!withEvents.Any())
        {
            SyncStatus = ServerSyncStatus.NoEvents;
        }
        else
        if (!await GetServerAccessAsync())
        {
            SyncStatus = ServerSyncStatus.Unavailable;
        }
        else
        {
            try
            {
                var serverEvents = await _bm3ServerClient.GetEventsAsync();

                var serverEventGuids = serverEvents.Select(ev => ev.SessionGuid);

                // Counts local events whose SessionGuid appears among the server's events. If two
                // local events share a GUID, both are counted, so the count is compared against
                // the local total rather than the server total.
                var matchingSessionsCount = withEvents.Count(ev => serverEventGuids.Contains(ev.SessionGuid));

                if (matchingSessionsCount == 0)
                {
                    SyncStatus = ServerSyncStatus.SessionMismatch;
                }
                else
                if (matchingSessionsCount == withEvents.Count)
                {
                    SyncStatus = ServerSyncStatus.Ok;
                }
                else
                {
                    SyncStatus = ServerSyncStatus.Partial;
                }

                // Flattens every table of every section of every event into a single list for
                // comparison with the server's table list.
                var withTables = new BridgeTableListModel(withEvents.SelectMany(ev => ev.Sections.SelectMany(s => s.Tables)));
                
                var bridgeTables = await _bm3ServerClient.GetBridgeTablesAsync();

                // Ghost tables are left out of the comparison, so only real local tables have to
                // exist on the server for the check to pass.
                var syncTest = CompareTables(withTables.Where(t => t.IsGhostTable() == false), bridgeTables.ToList());

                // The table check overrides the session result only when it fails. With matching
                // sessions but differing tables, the table status wins. When tables agree, the Ok,
                // Partial or SessionMismatch status from the session count is kept.
                SyncStatus = syncTest == ServerSyncStatus.Ok ? SyncStatus : syncTest;
            }
            catch (Exception e)
            {
                CompositeErrorLogger.Error(e);

                // On failure, this returns Unavailable without storing it in SyncStatus, so
                // SyncStatus keeps whatever the earlier session comparison set. The finally block
                // still releases server access.
                return ServerSyncStatus.Unavailable;
            }
            finally
            {
                ReleaseServerAccess();
            }
        }

        return SyncStatus;
    }

#if false // repeats AckAsync of Bridgemate3Communicator.Acknowledgement.cs
    public async Task<(ServerInfo.BridgemateServerType ServerType, ResultCode resultCode, string message)> AckAsync()
        => try_((ServerInfo.BridgemateServerType.Bm3,
                 ResultCode.Success,
                 ""));
#endif

#if false // repeats HeartbeatAsync of Bridgemate3Communicator.RegionChannelAndWifi.cs
    public override async Task<(ServerInfo.BridgemateServerType, bool)> HeartbeatAsync()
        => trya_((ServerType,
                  await IsServerAlive()));
#endif

#if false // repeats GetBatteryLevelAsync of Bridgemate3Communicator.DownloadServerUpdate.cs
    /// <summary>
    /// Battery level is never read from the server and always reports the unknown value.
    /// </summary>
    public async Task<(ServerInfo.BridgemateServerType ServerType, int value)> GetBatteryLevelAsync()
        => try_((ServerInfo.BridgemateServerType.Bm3,
                 ServerInfo.BatteryLevelUnknown));
#endif

#if false // repeats GetRegionChannelAsync of Bridgemate3Communicator.RegionChannelAndWifi.cs
    /// <summary>
    /// Region and channel are fixed defaults. GetServerInfoAsync takes its Region and Channel from
    /// here.
    /// </summary>
    public async Task<(ServerInfo.BridgemateServerType ServerType, ServerInfo.Regions region, int)> GetRegionChannelAsync()
        => try_((ServerInfo.BridgemateServerType.Bm3,
                 ServerInfo.DefaultRegion,
                 ServerInfo.DefaultChannel));
#endif

#if false // repeats SetRegionChannelAsync of Bridgemate3Communicator.ServerSettings.cs
    /// <summary>
    /// Reports success without sending the region or channel anywhere.
    /// </summary>
    public async Task<(ServerInfo.BridgemateServerType ServerType, ResultCode resultCode, string message)> SetRegionChannelAsync(ServerInfo.Regions region, int channel)
        => try_((ServerInfo.BridgemateServerType.Bm3,
                 ResultCode.Success,
                 ""));
#endif

#if false // repeats ConnectToServiceAsync of Bridgemate3Communicator.Internal.cs
    /// <summary>
    /// Always reports SystemError, so a connection to the service is never established through this
    /// class.
    /// </summary>
    public async Task<(ServerInfo.BridgemateServerType ServerType, ResultCode resultCode, string message)> ConnectToServiceAsync()
        => try_((ServerInfo.BridgemateServerType.Bm3,
                 ResultCode.SystemError,
                 ""));
#endif

#if false // repeats SetEndpoint of Bridgemate3Communicator.ServerSettings.cs
    public async Task<(ServerInfo.BridgemateServerType ServerType, ResultCode resultCode, string message)>SetEndpoint(Endpoint endpoint)
        => try_((ServerInfo.BridgemateServerType.Bm3,
                 ResultCode.SystemError,
                 "Not implemented"));
#endif

#if false // repeats GetEndpoint of Bridgemate3Communicator.DownloadServerUpdate.cs
    public async Task<(ServerInfo.BridgemateServerType ServerType, ResultCode resultCode, Endpoint endpoint)> GetEndpoint()
        => try_((ServerInfo.BridgemateServerType.Bm3,
                 ResultCode.SystemError,
                 Endpoint.Unknown));
#endif

#if false // repeats SoftResetAsync of Bridgemate3Communicator.ServerSettings.cs
    public async Task<(ServerInfo.BridgemateServerType ServerType, ResultCode resultCode, string message)> SoftResetAsync(byte resetOptions = 0)
        => try_((ServerInfo.BridgemateServerType.Bm3,
                 ResultCode.Success,
                 ""));
#endif
#if false // repeats ResetAndRebootAsync of Bridgemate3Communicator.ServerControl.cs
    /// <summary>
    /// Unlike SoftResetAsync and RebootServerAsync, which report success without doing anything,
    /// this reports SystemError.
    /// </summary>
    public async Task<(ServerInfo.BridgemateServerType ServerType, ResultCode resultCode, string message)> ResetAndRebootAsync()
        => trya_((ServerInfo.BridgemateServerType.Bm3,
                  ResultCode.SystemError,
                  "Capability not implemented"));
#endif

    public async Task<ServerInfo?> GetServerInfoAsync()
    {
        // When access cannot be acquired, this reports a timeout instead of an error, so callers
        // can tell contention apart from a failing server.
        if (!await GetServerAccessAsync())
        {
            return ServerInfo.TimeOut();
        }

        (int SessionsCount, int CommandVersion, Version HardwareVersion, Dictionary<string, string> ServerMessage, string) info;

        try
        {
            DebugLogger.Debug("Entering GetServerInfo in Bm3Adapter");

            info = await _bm3ServerClient.GetServerInfoAsync().ConfigureAwait(false);

            // A negative session count is the server client's failure signal. In that case this
            // returns null, not ServerInfo.Error(), so callers see three outcomes: timeout, error
            // and null.
            if (info.SessionsCount < 0)
            {
                ErrorLogger.Error(new Exception($"Could not retrieve server info from {ServerInfo.BridgemateServerType.Bm3} with message: '{info.ServerMessage}'"));

                return default;
            }
        }
        catch (Exception e)
        {
            CompositeErrorLogger.Error(e);

            return ServerInfo.Error();
        }
        finally
        {
            // Access is released before GetRegionChannelAsync is awaited, since that call takes it
            // itself.
            ReleaseServerAccess();
        }

        var regionChannel = await GetRegionChannelAsync().ConfigureAwait(false);

        var response = info.ServerMessage;

        return new ServerInfo
        {
            ServerType      = ServerInfo.BridgemateServerType.Bm3,
            CommandVersion  = info.CommandVersion,
            NetVersion      = new Version(6, 0),
            HardwareVersion = info.HardwareVersion,
            ServerVersion   = new Version(3, info.CommandVersion),
            Build           = response.SafeGet("Build", "?"),
            SerialNumber    = response.SafeGet("Serial"),
            Channel         = regionChannel.Item3,
            Region          = regionChannel.Item2,
            FirmwareProperties = response
        };
    }

#if false // repeats RebootServerAsync of Bridgemate3Communicator.ServerControl.cs
    public async Task<(ServerInfo.BridgemateServerType ServerType, ResultCode resultCode, string message)>RebootServerAsync(bool enableMTP = false, bool permanentMtpState = false)
        => try_((ServerInfo.BridgemateServerType.Bm3,
                 ResultCode.Success,
                 ""));
#endif

    public async Task<SystemUpdateResponse> GetServerUpdateInformationAsync(bool useMTP = true)
    {
        DebugLogger.Debug($"Enter GetServerUpdateInformationAsync");

        // The error response is built first and only its detail text is changed for each failure
        // path, so every failure carries the same timestamp and Error result.
        var errorResponse = new SystemUpdateResponse   // assume error
        {
            DateTime     = new DateTime(DateTime.Now.Ticks),
            UpdateResult = SystemUpdateResponse.SystemUpdateResult.Error,
            ResultDetail = "Unknown error"
        };

        if (!await GetServerAccessAsync())
        {
            errorResponse.ResultDetail = "Could not get exclusive server access";

            return errorResponse;
        }

        try
        {
            // Using MTP selects the UpdateTransfer method, otherwise Simple. A successful call
            // returns the server client's response directly.
            return await _bm3ServerClient.GetServerUpdateDataAsync(useMTP ?  SystemUpdateRequest.SystemUpdateMethod.UpdateTransfer : SystemUpdateRequest.SystemUpdateMethod.Simple).ConfigureAwait(false);
        }
        catch (Exception e)
        {
            // Only the exception message is kept here, and the exception is not logged.
            errorResponse.ResultDetail = e.Message;

            return errorResponse;
        }
        finally
        {
            ReleaseServerAccess();
        }
    }

#if false // repeats CheckForServerUpdateAsync of Bridgemate3Communicator.Internal.cs
    /// <summary>
    /// This always reports that no update is needed, with a file name of "NONE", today's date and a
    /// single firmware entry of version 0, revision 0. The file name, MTP flag and progress
    /// arguments are not used.
    /// </summary>
    public async Task<(ServerInfo.BridgemateServerType ServerType, ResultCode resultCode, bool updateNeeded, string updateFileName, string updateFileDate, List<(string Type, string Version, string Revision)> updates)> CheckForServerUpdateAsync(CancellationToken cancellationToken, string fileName = "", bool useMTP = true, IProgress<(SystemUpdateResponse progressResponse, string fileName)>? progress = default)

        => HandleBm3.try_((ServerInfo.BridgemateServerType.Bm3,
                           ResultCode.OK,
                           false,
                           "NONE",
                           DateTime.Today.ToDateV2Bridge(),
                           new List<(string, string, string)> {
                               ("Firmware", "0", "0")
                           }));
#endif

#if false // repeats DownloadServerUpdateAsync of Bridgemate3Communicator.DownloadServerUpdate.cs
    /// <summary>
    /// Reports OK with success false and no file, so callers must check the success flag rather
    /// than the result code.
    /// </summary>
    public async Task<(ServerInfo.BridgemateServerType ServerType, ResultCode resultCode, bool success, string file, string message)> DownloadServerUpdateAsync(CancellationToken cancellationToken, string fileName = "", IProgress<(SystemUpdateResponse progressResponse, string fileName)>? progress = default)
        => HandleBm3.try_((ServerInfo.BridgemateServerType.Bm3,
                           ResultCode.OK,
                           false,
                           "NONE",
                           ""));
#endif

#if false // repeats UpdateServerAsync of Bridgemate3Communicator.UpdateServer.cs
    public async Task<(ServerInfo.BridgemateServerType ServerType, ResultCode resultCode, string info)> UpdateServerAsync(CancellationToken cancellationToken, string fileName = "", bool useMTP = true, IProgress<(SystemUpdateResponse progressResponse, string fileName)>? progress = default)
        => HandleBm3.try_((ServerInfo.BridgemateServerType.Bm3,
                           ResultCode.OK,
                           ""));
#endif

#if false // repeats SetDateTime of Bridgemate3Communicator.ServerControl.cs
    /// <summary>
    /// Setting the time always fails with SystemError, and the date and time zone arguments are
    /// ignored.
    /// </summary>
    public async Task<(ServerInfo.BridgemateServerType ServerType, ResultCode resultCode, string message)> SetDateTime(DateTime? dateTime = default, string? timeZone = null)
        => HandleBm3.try_((ServerInfo.BridgemateServerType.Bm3,
                           ResultCode.SystemError,
                           $"This Bridgemate Type does not support setting the time. "));
#endif
}
