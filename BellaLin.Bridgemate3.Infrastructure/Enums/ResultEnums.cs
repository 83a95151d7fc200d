namespace BM3Infrastructure.Enums;

// Success (and other) codes are spelled several ways across the code; the spellings share one value.
public enum ResultCode
{
    Success = 0, OK = Success, Ok = Success, SUCCESS = Success, Successful = Success, Succeeded = Success, OperationSuccess = Success,
    Error, ERROR = Error, Fail = Error, FAIL = Error, Failed = Error, Failure = Error, GeneralError = Error, GeneralFailure = Error,
    OperationFailed = Error, FatalError = Error, SystemError = Error, Uncategorized = Error, Unspecified = Error,
    InternalError, INTERNAL_ERROR = InternalError, InternalClientError = InternalError, ProcessingError = InternalError,
    ExternalError, ExternalWcfError = ExternalError, BackendFailure = ExternalError, ApiOperationFailed = ExternalError,
    Exception,
    TIMEOUT, RequestTimeOut = TIMEOUT, ServerDidNotRespond, ServerNotResponding = ServerDidNotRespond,
    Busy, ServerBusy = Busy, ServerIsBusy = Busy,
    Cancelled, Cancel = Cancelled, Canceled = Cancelled, Aborted = Cancelled, OperationAborted = Cancelled,
    NotImplemented, NotImplementedByComponent = NotImplemented, NOTIMPLEMENTEDBYSERVER, NotimplementedInServer = NOTIMPLEMENTEDBYSERVER,
    NotSupported, WrongInterface,
    NoChanges, NoChange = NoChanges, NoSettingsChanged = NoChanges, NothingToDo, NoAction = NothingToDo, NotExecuted = NothingToDo,
    NoContent, NoLog, Unknown, UnknownData, InvalidData, ParameterData, BadRequest, Missing, NOTFOUND, TableNotExist,
    ServerNotAvailable, ServerNotFound, NoServerMatch, ServerError, ServerAccessError, AccessRefused, Disabled,
    CommandFailed, SettingFailed, FunctionalError, SQLError, FileWriteErrorOccurred, ConversionFailed, RoundProhibited,
    Cached, Successful_NoRepeat, OKInServerMode, Started, Verified, ValuePresent, ResultSetComplete, GeneralWarning,
    NotInitialized, NoConnection, Enqueued, ServerNotReady, OperationSucceeded = Success, SuccessfullyConfigured = Success, Timeout = TIMEOUT,
    NoResponse = ServerDidNotRespond, UnexpectedError = Error, CommunicationFailed, InvalidParameter, NoResultFound, NoResultFound_StartTimeKnown,
    StartTimeUnknown, OperationSkipped, SourceNotFound, UsingAlternativeServer, AppServerError, InternalServerError, ServiceProblem, InvalidCommand,
    InvalidServer, EventOnServer, UpdateAlreadyLatest,
    SuccessfullyUnregistered = Success, ResetAndRebootGood = Success, ResetTimersGood = Success, UpdateInstalledSuccesfully = Success
}

public static class ResultCodeExtensions
{
    /// <summary>Codes that report neither success nor an outcome the caller may accept (queued, nothing changed, not ready yet).</summary>
    public static bool HasError(this ResultCode resultCode) => resultCode is not (ResultCode.Success or ResultCode.NoChanges or ResultCode.NothingToDo
        or ResultCode.Cached or ResultCode.Successful_NoRepeat or ResultCode.OKInServerMode or ResultCode.Started or ResultCode.Verified
        or ResultCode.ValuePresent or ResultCode.ResultSetComplete or ResultCode.GeneralWarning or ResultCode.Enqueued or ResultCode.ServerNotReady);
}

public enum CommunicationResult
{
    NotSet = 0, Unkonwn = NotSet,
    Success, Succeeded = Success, Succes = Success, OK = Success, Ok = Success, SUCCESS = Success, Successful = Success, Completed = Success,
    Valid = Success, SuccessAlternative = Success,
    Error, GeneralError = Error, Failure = Error, Failure_Any = Error, NotSucceeded = Error,
    Exception, EXCEPTION = Exception, SystemError, InternalError, InvalidModelError, NO_VALID_INPUT, NotConnected, TCPConnectionError,
    NotImplemented, Busy, Skipped, ServerWritingFailed, BwsFailedToSave, CouldNotClearMessageFlag, CouldNotSetMessageFlag,
    DatabaseConnectionError, DatabaseQueryError, DatabaseWriteError, RemovePlayerOnlyInFirstRound, UnknownEventQueueItemType,
    IllegalClientRequest, RefreshRequired
}

public enum ServerSyncStatus
{
    NotSynchronized = 0, NoEvents, NoEventeAndNoTablesRead, NoTablesReadYet, EventButNoTables, HasIncomplete, Partial = HasIncomplete,
    Unavailable, NoServerAccess = Unavailable, SessionMismatch, NeedsSync, Ok, Ready = Ok, IsSynchronized = Ok, Synchronized = Ok, InSync = Ok, Synched = Ok,
    Unsynchronized = NotSynchronized, Unknown, Checking, Initialized, Offline, Error, NotInitialized, Interrupted, Synching
}

public enum SuspicionLevel { None = 0, Void = None, Suspicion = 1, Suspicious = Suspicion, Allayed = 2, SuspicionAllayed = Allayed, Accepted = 4, SuspicionAccepted = Accepted, Calculated = 8 }

public enum TDCallStatus
{
    None = 0, NoCall = None, New, Open, Handled, Requested, Calling, Acknowledged, Attended, Completed, Deferred, Launched, Posted, Resolved,
    TdCallDownloadPending, TdCallDownloadSent, TdCallMasterReceived, TdCallMasterUnserved
}

public enum GameTypes { Matchpoints = 0, IMP, Individual, Team }

public enum WinnersType
{
    NotSet = 0, Undefined = NotSet,
    One = 1, OneWinner = One, Overall = One, Top = One,
    TwoWinners = 2, Two = TwoWinners, Both = TwoWinners, BothScores = TwoWinners, NorthSouthAndEastWest = TwoWinners,
    NorthSouth, EastWest, MatchPoint, WinnersAreBothPlayers, IMPsSeparate, IndividualStrict, PairNumbers, TableNumbers
}


public enum DeviceRegistrationResult
{
    None = 0, Success = 1, RegistrationSucceeded = Success, Registered = Success, ServerRegistered = Success, Invalid = 2, StatusUnknown = 4, Error = 8
}

public enum Endpoint { Unknown = 0, NotApplicable, BridgemateCloud, JsonRpcMulti, Production, Test, Develop, Webserver }




public enum CommandSet { BM2, Bm3Command, OfficialApiAz, V3 }

public enum RefreshOrLiveType { Refresh, Live }

public enum ProcessState { Idle = 0, Active }

public enum TDCallType { }

public enum ResyncMethod { }
