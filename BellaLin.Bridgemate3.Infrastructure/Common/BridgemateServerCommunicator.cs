using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using BellaLin.Bridgemate3.Infrastructure.Interfaces;
using BellaLin.Bridgemate3.Infrastructure.Models;
using BellaLin.Bridgemate3.Infrastructure.Models.CommunicationResults;
using BellaLin.Bridgemate3.Infrastructure.ScoreCalculation;
using BellaLin.Framework.Net5.Interfaces;
using BellaLin.Framework.Net5.Logging;
using BellaLin.Framework.Net5.Threading;
using BM3Infrastructure.Enums;
using BridgemateServerType = BellaLin.Bridgemate3.Infrastructure.ValueTypes.ServerInfo.BridgemateServerType;
using ServerResult = System.ValueTuple<BellaLin.Bridgemate3.Infrastructure.ValueTypes.ServerInfo.BridgemateServerType, BM3Infrastructure.Enums.ResultCode, string>;

namespace BellaLin.Bridgemate3.Infrastructure.Common;

/// <summary>
/// Base of the server clients (Bridgemate 3, Bridgemate II, cloud app, mock): the scoring file, the loggers, the server state,
/// the gate that lets one call at a time work on the server, and the builders of the results the calls return.
/// </summary>
public abstract class BridgemateServerCommunicator
{
    private readonly Func<IBwsWriter> _getWriter;
    private readonly Func<IBwsReader> _getReader;
    private readonly ServerAccessGate _gate;

    protected BridgemateServerCommunicator(Func<IBwsWriter> getWriter = null, Func<IBwsReader> getReader = null, CancellationToken cancellationToken = default)
    {
        _getWriter = getWriter;
        _getReader = getReader;
        CancellationToken = cancellationToken;
        _gate = new ServerAccessGate(ClientOperationWaitTimeMs, () => CancellationToken);
    }

    #region Loggers, scoring file, state

    public static ILoggingService DebugLogger { get; set; } = LoggingProvider.GetLogger("DebugLogger");
    public static ILoggingService ErrorLogger { get; set; } = LoggingProvider.GetLogger("ErrorLogger");
    public static ILoggingService NameLogger { get; set; } = LoggingProvider.GetLogger("NameLogger");
    public static ILoggingService PerformanceLogger { get; set; } = LoggingProvider.GetLogger("PerformanceLogger");
    private static ILoggingService _compositeErrorLogger;
    /// <summary>Writes to the debug and the error log at once (the ones set now, unless a composite was set).</summary>
    public static ILoggingService CompositeErrorLogger { get => _compositeErrorLogger ?? new CompositeLogger(DebugLogger, ErrorLogger); set => _compositeErrorLogger = value; }

    protected IBwsReader DataReader => _getReader();
    protected IBwsWriter DataWriter => _getWriter();
    protected CancellationToken CancellationToken { get; }
    /// <summary>How long a call waits for server access when it names no time-out.</summary>
    protected int ClientOperationWaitTimeMs { get; } = 10000;
    /// <summary>Serialises the writes of a client that does not go through the server access gate.</summary>
    protected SemaphoreSlim WriteAccess { get; } = new SemaphoreSlim(1, 1);

    public abstract BridgemateServerType ServerType { get; }
    public string TypeDescription => ServerType.ToString();
    public ServerSyncStatus SyncStatus { get; set; } = ServerSyncStatus.NotSynchronized;
    /// <summary>The server holds the event: it is in sync, or has new data to be synchronised.</summary>
    public bool IsInitialized => SyncStatus is ServerSyncStatus.Ok or ServerSyncStatus.NeedsSync;
    public bool IsPaused { get; set; }
    public bool HasError { get; set; }
    public string Registree { get; set; }
    public bool EnableMTP { get; set; }
    public bool PermanentMtpState { get; set; }
    public virtual bool IsRegistered { get; set; }
    public string IpAddress { get; set; }
    public ProcessState ProcessStatus { get; set; }

    public virtual bool NeedsNameWriteBackToSource => false;
    public virtual bool NeedsImmediateNameWriteBack => false;
    public virtual bool HasPersistentPlayerStore => false;

    #endregion

    #region Server access

    /// <summary>Waits for exclusive access to the server, at most <paramref name="ms"/> (default <see cref="ClientOperationWaitTimeMs"/>); false on time-out or cancellation.</summary>
    protected async Task<bool> GetServerAccessAsync(int? ms = null, string caller = "")
    {
        if (await _gate.GetServerAccessAsync(ms, caller).ConfigureAwait(false))
            return true;
        DebugLogger.Warn($"{ServerType}: {caller} got no server access; it is held by '{_gate.CurrentHolder}'.");
        return false;
    }

    protected void ReleaseServerAccess() => _gate.ReleaseServerAccess();

    /// <summary>Throws when the caller works on the server without holding the access.</summary>
    protected void ThrowOnUnlockedServer() => _gate.ThrowOnUnlockedServer();

    /// <summary>The message for a call that found the server busy.</summary>
    protected string ErrorMessage() => $"The {ServerType} server is busy with '{_gate.CurrentHolder}'.";

    #endregion

    #region Responses (server type, result code, message)

    protected (BridgemateServerType, ResultCode, string) SuccessResponse(BridgemateServerType type, string message = "") => (type, ResultCode.Success, message);

    protected (BridgemateServerType, ResultCode, string) TimeOutResponse(BridgemateServerType type, string method = "")
    {
        var message = $"{type}: {method} timed out waiting for server access.";
        DebugLogger.Warn(message);
        return (type, ResultCode.TIMEOUT, message);
    }

    protected (BridgemateServerType, ResultCode, string) ExternalErrorResponse(BridgemateServerType type, Exception exception, string method = "")
    {
        CompositeErrorLogger.Error(exception, $"{type}: {method} failed.");
        return (type, ResultCode.ExternalError, exception.Message);
    }

    protected (BridgemateServerType, ResultCode, string) InternalErrorResponse(BridgemateServerType type, string message, ResultCode resultCode = ResultCode.InternalError, string method = "")
    {
        CompositeErrorLogger.Error($"{type}: {method} failed with {resultCode}: {message}");
        return (type, resultCode, message);
    }

    protected (BridgemateServerType, ResultCode, string) NotImplementedResponse(BridgemateServerType type, string method = "")
        => (type, ResultCode.NotImplemented, $"{method} is not implemented for the {type} server.");

    protected (BridgemateServerType, ResultCode, string) NotInitializedResponse(BridgemateServerType type, string method = "")
        => (type, ResultCode.NotInitialized, $"{method}: the {type} server is not initialized.");

    protected (BridgemateServerType, ResultCode, string) EnqueuedResponse(BridgemateServerType type, string method = "")
        => (type, ResultCode.Enqueued, $"{method}: queued for the {type} server.");

    protected (BridgemateServerType, ResultCode, string) ServerNotReadyResultCode()
        => (ServerType, ResultCode.ServerNotReady, $"The {ServerType} server is not ready.");

    protected (BridgemateServerType, ResultCode, string) TimeOutErrorResult(BridgemateServerType type, string method = "") => TimeOutResponse(type, method);

    protected (BridgemateServerType, ResultCode, string) ExternalErrorResult(BridgemateServerType type, Exception exception, string method = "")
        => ExternalErrorResponse(type, exception, method);

    /// <summary>Turns a client call's outcome into the response of this server.</summary>
    protected (BridgemateServerType, ResultCode, string) ClientServerCallResult(BridgemateServerType type, CommunicationResult result, string message)
        => (type, ToResultCode(result), message ?? "");

    protected (ResultCode, string) ClientServerCallResult(BridgemateServerType type, (CommunicationResult result, string message) outcome, string method)
    {
        var resultCode = ToResultCode(outcome.result);
        if (resultCode != ResultCode.Success)
            DebugLogger.Warn($"{type}: {method} returned {outcome.result}: {outcome.message}");
        return (resultCode, outcome.message ?? "");
    }

    private static ResultCode ToResultCode(CommunicationResult result) => result switch
    {
        CommunicationResult.Success => ResultCode.Success,
        CommunicationResult.Busy => ResultCode.Busy,
        CommunicationResult.NotConnected or CommunicationResult.TCPConnectionError => ResultCode.NoConnection,
        CommunicationResult.NotImplemented => ResultCode.NotImplemented,
        CommunicationResult.InvalidModelError or CommunicationResult.NO_VALID_INPUT => ResultCode.InvalidData,
        CommunicationResult.InternalError => ResultCode.InternalError,
        _ => ResultCode.ExternalError
    };

    /// <summary>Keeps the first failure of a sequence of calls.</summary>
    protected static ResultCode UpdateRC(ResultCode resultCode, ResultCode next) => resultCode == ResultCode.Success ? next : resultCode;

    protected static string UpdateMsg(string message, string next) => string.IsNullOrWhiteSpace(next) ? message : $"{message} {next}";

    protected static string GetMessageFromInternalException(Exception exception) => exception.GetBaseException().Message;

    #endregion

    #region Responses without server type (result code, message)

    protected (ResultCode, string) SuccessResponse(string method = "") => (ResultCode.Success, method);

    protected (ResultCode, string) TimeOutResponse(string method)
    {
        var (_, resultCode, message) = TimeOutResponse(ServerType, method);
        return (resultCode, message);
    }

    protected (ResultCode, string) ExternalErrorResponse(Exception exception, string method = "")
    {
        var (_, resultCode, message) = ExternalErrorResponse(ServerType, exception, method);
        return (resultCode, message);
    }

    protected (ResultCode, string) InternalErrorResponse(string message, ResultCode resultCode)
    {
        InternalErrorResponse(ServerType, message, resultCode);
        return (resultCode, message);
    }

    protected (ResultCode, string) NotConnectedResponse() => (ResultCode.NoConnection, $"The {ServerType} server is not connected.");

    protected (ResultCode, string) NotImplementedResponse() => (ResultCode.NotImplemented, $"Not implemented for the {ServerType} server.");

    protected (ResultCode, string) AccessFailResponse(string method)
    {
        var message = $"{ServerType}: {method} got no server access. {ErrorMessage()}";
        DebugLogger.Warn(message);
        return (ResultCode.ServerIsBusy, message);
    }

    #endregion

    #region Initialization and update results

    protected ServerInitializationResult SuccessInitResult(BridgemateServerType type, string method = "") => new(type, ResultCode.Success, true);

    protected ServerInitializationResult TimeOutResult(BridgemateServerType type, string method = "") => InitResult(TimeOutResponse(type, method));

    protected ServerInitializationResult ExternalErrorInitResult(BridgemateServerType type, Exception exception, string method = "")
        => InitResult(ExternalErrorResponse(type, exception, method), exception);

    protected ServerInitializationResult InternalErrorInitResult(BridgemateServerType type, string message, ResultCode resultCode = ResultCode.InternalError, string functionName = "")
        => InitResult(InternalErrorResponse(type, message, resultCode, functionName));

    protected ServerInitializationResult NotImplementedInitResult(BridgemateServerType type, string method = "") => InitResult(NotImplementedResponse(type, method));

    protected ServerUpdatedResult SuccessUpdateResult(BridgemateServerType type, string method = "") => new(type, true, ResultCode.Success);

    protected ServerUpdatedResult TimeOutForUpdateResult(BridgemateServerType type, string method = "") => new(InitResult(TimeOutResponse(type, method)));

    protected ServerUpdatedResult ExternalErrorForUpdateResult(BridgemateServerType type, Exception exception, string method = "")
        => new(ExternalErrorInitResult(type, exception, method));

    protected ServerUpdatedResult InternalErrorForUpdateResult(BridgemateServerType type, string message, ResultCode resultCode = ResultCode.InternalError, string method = "")
        => new(InternalErrorInitResult(type, message, resultCode, method));

    protected ServerUpdatedResult NotImplementedUpdateResult(BridgemateServerType type, string method = "") => new(NotImplementedInitResult(type, method));

    private static ServerInitializationResult InitResult((BridgemateServerType type, ResultCode resultCode, string message) response, Exception exception = null)
    {
        var result = new ServerInitializationResult(response.type, response.resultCode, false);
        result.SetException(response.resultCode, exception ?? new Exception(response.message));
        return result;
    }

    #endregion

    #region Section helpers

    /// <summary>The letters of the event's sections that are to be initialized: all when none are named.</summary>
    protected List<string> GetIncludedSections(ModelBasedEventData data, IEnumerable<string> sectionsToInitialize)
        => data.GetSections().Select(s => s.SectionLetterId).Where(l => sectionsToInitialize == null || sectionsToInitialize.Contains(l)).ToList();

    protected SectionInfo ExtractSectionInfo(SectionModel section) => new()
    {
        SectionLetters = section.SectionLetterId,
        Tables = section.Tables.Select(t => NewTableInfo(t, TableInfo.TableUpdateResult.Added)).ToList()
    };

    /// <summary>The log data of a table that was added to the server.</summary>
    protected SectionInfo CreateNewTableLogData(BridgeTableModel table)
        => new() { SectionLetters = table.SectionLetterId, Tables = { NewTableInfo(table, TableInfo.TableUpdateResult.Added) } };

    /// <summary>The log data of a table whose movement was sent again from its update round on.</summary>
    protected SectionInfo CreateLogDataForUpdatedTable(BridgeTableModel table)
    {
        var info = NewTableInfo(table, TableInfo.TableUpdateResult.SuccessfullyUpdated);
        info.UpdatedRounds = table.Rounds.Select(r => r.RoundId).Where(r => r >= table.UpdateFromRound).ToList();
        info.DeletedRounds = table.DeleteMovementFromRound > 0
            ? table.Rounds.Select(r => r.RoundId).Where(r => r >= table.DeleteMovementFromRound).ToList() : new List<int>();
        return new SectionInfo { SectionLetters = table.SectionLetterId, Tables = { info } };
    }

    private static TableInfo NewTableInfo(BridgeTableModel table, TableInfo.TableUpdateResult result) => new()
    {
        TableNumber = table.TableNumberId,
        NumberOfRounds = table.Rounds.Count,
        NumberOfBoards = table.Rounds.Sum(r => r.GetBoardIds().Count()),
        HasUpdatedRounds = result
    };

    /// <summary>Whether every table of the scoring file is on the server (Ok), some are (Partial) or none are.</summary>
    protected ServerSyncStatus CompareTables(IEnumerable<BridgeTableModel> tables, List<BridgeTableModel> serverTables)
    {
        var local = tables.Select(t => (t.SectionLetterId, t.TableNumberId)).ToHashSet();
        var server = serverTables.Select(t => (t.SectionLetterId, t.TableNumberId)).ToHashSet();
        if (local.IsSubsetOf(server))
            return ServerSyncStatus.Ok;
        if (!server.Any())
            return ServerSyncStatus.NoTablesReadYet;
        return local.Overlaps(server) ? ServerSyncStatus.Partial : ServerSyncStatus.SessionMismatch;
    }

    #endregion

    #region Calls a server may not offer (answered as not implemented unless a client overrides them)

    public virtual Task<(BridgemateServerType, bool)> HeartbeatAsync() => Task.FromResult((ServerType, false));
    public virtual Task<ServerResult> ConnectToServiceAsync() => NotImplementedAsync(nameof(ConnectToServiceAsync));
    public virtual Task<ServerResult> RegisterServer() => NotImplementedAsync(nameof(RegisterServer));
    public virtual Task<ServerResult> UnregisterServer() => NotImplementedAsync(nameof(UnregisterServer));
    public virtual Task<ServerResult> RegisterServer(string clubId, string verificationCode) => NotImplementedAsync(nameof(RegisterServer));
    public virtual Task<ServerResult> UnregisterServer(string clubId, string verificationCode) => NotImplementedAsync(nameof(UnregisterServer));
    public virtual Task<ServerResult> RebootServerAsync(bool enableMTP, bool permanentMtpState) => NotImplementedAsync(nameof(RebootServerAsync));
    public virtual Task<ServerResult> ResetAndRebootAsync() => NotImplementedAsync(nameof(ResetAndRebootAsync));
    public virtual Task<ServerResult> SoftResetAsync() => NotImplementedAsync(nameof(SoftResetAsync));
    public virtual Task<ServerResult> SoftResetAsync(int sectionNumber) => NotImplementedAsync(nameof(SoftResetAsync));
    public virtual Task<ServerResult> UpdateServerAsync() => NotImplementedAsync(nameof(UpdateServerAsync));
    public virtual Task<ServerResult> UpdateServerAsync(string sectionLetter, int tableNumber, int round, DateTime requestTimeUtc) => NotImplementedAsync(nameof(UpdateServerAsync));
    public virtual Task<ServerResult> SetDisplayEnabledAsync(bool enableDisplay) => NotImplementedAsync(nameof(SetDisplayEnabledAsync));
    public virtual Task<ServerResult> SetRegionChannelAsync(string regionChannel) => NotImplementedAsync(nameof(SetRegionChannelAsync));
    public virtual Task<ServerResult> SetBarOrdering(Bm3BarOrderingOption option) => NotImplementedAsync(nameof(SetBarOrdering));
    public virtual Task<ServerResult> SetWaitForNewRoundInfoAsync(bool waitForNewRoundInfo, string sectionLetterId, int? tableNumberId = null) => NotImplementedAsync(nameof(SetWaitForNewRoundInfoAsync));
    public virtual Task<ServerResult> SetWaitForNewRoundInfoAsync(string sectionLetterId, int? tableNumberId, bool waitForNewRoundInfo) => NotImplementedAsync(nameof(SetWaitForNewRoundInfoAsync));
    public virtual Task<ServerResult> ResetBridgemateAsync() => NotImplementedAsync(nameof(ResetBridgemateAsync));
    public virtual Task<ServerResult> ResetBridgemateAsync(string sectionLetterId = null, int? tableNumberId = null, B3I_Direction? direction = null) => NotImplementedAsync(nameof(ResetBridgemateAsync));
    public virtual Task<ServerResult> ResetBridgemateAsync(string sectionLetterId, int? tableNumberId = null) => ResetBridgemateAsync(sectionLetterId, tableNumberId, null);
    public virtual Task<ServerResult> ResetSettingsOnBridgemateAsync() => NotImplementedAsync(nameof(ResetSettingsOnBridgemateAsync));
    public virtual Task<ServerResult> ResetSettingsOnBridgemateAsync(string sectionLetterId = null, int? tableNumberId = null, B3I_Direction? direction = null) => NotImplementedAsync(nameof(ResetSettingsOnBridgemateAsync));
    public virtual Task<ServerResult> ResetSettingsOnBridgemateAsync(string sectionLetterId, int? tableNumberId = null) => ResetSettingsOnBridgemateAsync(sectionLetterId, tableNumberId, null);
    public virtual Task<ServerResult> InitializeEventAsync(SessionModel session) => NotImplementedAsync(nameof(InitializeEventAsync));
    public virtual Task<ServerResult> InitializeBridgeTableAsync(BridgeTableModel table) => NotImplementedAsync(nameof(InitializeBridgeTableAsync));
    public virtual Task<ServerResult> InitializeBridgematesAsync(BridgemateListModel bridgemates) => NotImplementedAsync(nameof(InitializeBridgematesAsync));
    public virtual Task<ServerResult> DeleteBridgeTableAsync(string sectionLetterId, int? tableNumberId) => NotImplementedAsync(nameof(DeleteBridgeTableAsync));
    public virtual Task<ServerResult> DeleteParticipationsAsync(string sectionId, int? tableNumber, B3I_Direction? position, bool deleteSubsequent, int? roundNumber) => NotImplementedAsync(nameof(DeleteParticipationsAsync));
    public virtual Task<ServerResult> InitializePlayersAsync() => NotImplementedAsync(nameof(InitializePlayersAsync));
    public virtual Task<ServerResult> InitializePlayerDomainDataAsync(ParticipationsListModel participations, bool deleteExistingParticipations) => NotImplementedAsync(nameof(InitializePlayerDomainDataAsync));
    public virtual Task<ServerResult> UploadPlayersAsync(PlayerListModel players) => NotImplementedAsync(nameof(UploadPlayersAsync));
    public virtual Task<ServerResult> UploadPlayersAsync(short roundNumber, PlayerListModel players) => NotImplementedAsync(nameof(UploadPlayersAsync));
    public virtual Task<ServerResult> UploadExternalPlayerData(List<PlayerModel> players, bool clearFirst) => NotImplementedAsync(nameof(UploadExternalPlayerData));
    public virtual Task<ServerResult> UploadExternalPlayerData(SectionModelMapping sectionMapping = null, bool clearFirst = false) => NotImplementedAsync(nameof(UploadExternalPlayerData));
    public virtual Task<ServerResult> DeletePlayerAsync(string playerNumberId) => NotImplementedAsync(nameof(DeletePlayerAsync));
    public virtual Task<ServerResult> DeleteAllPlayersAsync() => NotImplementedAsync(nameof(DeleteAllPlayersAsync));
    public virtual Task<List<PlayerModel>> GetPlayersAsync(int? singlePageNumber = null, int? customNumberOfPlayers = null) => Task.FromResult(new List<PlayerModel>());
    public virtual Task<int> GetTotalNumberOfPlayersAsync() => Task.FromResult(0);
    public virtual Task<List<ParticipationModel>> GetParticipationsAsync(string sectionLetters) => Task.FromResult(new List<ParticipationModel>());
    public virtual Task<ServerResult> UpdateParticipationsAsync(MovementListModel movements) => NotImplementedAsync(nameof(UpdateParticipationsAsync));
    public virtual Task<ServerResult> SwapPlayersAsync(string sectionLetters, int tableNumber, int roundNumber, B3I_ScoringSide scoringSide, SectionModelMapping sectionMapping) => NotImplementedAsync(nameof(SwapPlayersAsync));
    public virtual Task<ServerResult> UpdateSectionsAsync(SessionListModel events) => NotImplementedAsync(nameof(UpdateSectionsAsync));
    public virtual Task<ServerResult> UpdateSectionsAsync(SectionModelMapping mapping = null) => NotImplementedAsync(nameof(UpdateSectionsAsync));
    public virtual Task<ServerResult> AckNewEventDataAsync() => NotImplementedAsync(nameof(AckNewEventDataAsync));
    public virtual Task<ServerResult> InitializeBoardResultsAsync(List<TwinnedBoardResult> boardResults) => NotImplementedAsync(nameof(InitializeBoardResultsAsync));
    public virtual Task<ServerResult> UpdateBoardResultsAsync(List<TwinnedBoardResult> boardResults) => NotImplementedAsync(nameof(UpdateBoardResultsAsync));
    public virtual Task<ServerResult> UpdateBoardMatchscores() => NotImplementedAsync(nameof(UpdateBoardMatchscores));
    public virtual Task<ServerResult> UpdateBoardMatchscores(IEnumerable<DomainCalculatableBoardResult> boardMatchScores, Dictionary<string, (int, WinnersType)> highestTopAndWinnersPerSection)
        => NotImplementedAsync(nameof(UpdateBoardMatchscores));
    public virtual Task<ServerResult> UpdateRankings() => NotImplementedAsync(nameof(UpdateRankings));
    public virtual Task<ServerResult> UpdateRankings(ParticipantListModel participants = null) => NotImplementedAsync(nameof(UpdateRankings));
    public virtual Task<ServerResult> UpdateTDCall(TDCallModel tdCall) => NotImplementedAsync(nameof(UpdateTDCall));
    public virtual Task<ServerResult> UpdateTDCall(string message) => NotImplementedAsync(nameof(UpdateTDCall));
    public virtual Task<ServerResult> UpdateTDCall(string sectionLetter, int tableNumber, int round, TDCallType callType) => NotImplementedAsync(nameof(UpdateTDCall));

    private Task<ServerResult> NotImplementedAsync(string method) => Task.FromResult(NotImplementedResponse(ServerType, method));

    #endregion

    #region Table management (ITableManagement)

    public Task<ResultCode> ResetBridgematesAsync(string section, IEnumerable<int> tableNumbers)
        => ForEachTableAsync(tableNumbers, t => ResetBridgemateAsync(section, t, null));

    public Task<ResultCode> ResetSettingsOnBridgematesAsync(string section, IEnumerable<int> tableNumbers)
        => ForEachTableAsync(tableNumbers, t => ResetSettingsOnBridgemateAsync(section, t, null));

    /// <summary>Runs the call for each table in turn; the result is the first failure, or success.</summary>
    private static async Task<ResultCode> ForEachTableAsync(IEnumerable<int> tableNumbers, Func<int, Task<(BridgemateServerType, ResultCode, string)>> call)
    {
        var resultCode = ResultCode.Success;
        foreach (var table in tableNumbers)
            resultCode = UpdateRC(resultCode, (await call(table)).Item2);
        return resultCode;
    }

    #endregion
}
