/*
 * Wraps a BCSApiClient for one app-server endpoint and turns its calls into tuples of a success
 * flag and a message, logging failures to the shared DebugLogger. InitializeCommunication has to
 * run first. It builds the client for the current Endpoint, or rebuilds it when the endpoint
 * changes, sets its timeout from the settings and asks the server whether it is alive. Session
 * calls then create, initialize and finish a session, while board results, percentages, rankings
 * and TD calls go to the client's enqueue methods, whose upload is started and stopped from here.
 * Online-event calls register sections and poll for players and board results. Most network calls
 * catch exceptions and return them as a failed tuple.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using BellaLin.BCS.App.Interfaces;
using BellaLin.BCS.App.Results;
using BellaLin.Framework.Net5.Interfaces;
using BellaLin.Framework.Net5.Logging;
using BellaLin.Bridgemate3.Infrastructure.Models.CommunicationResults;
using ResultCode = BM3Infrastructure.Enums.ResultCode;
using static BellaLin.Bridgemate3.Infrastructure.ValueTypes.ServerInfo;

namespace BellaLin.BCS.App
{
    public class CloudSessionCommunicator
    {
        /// <summary>
        /// One logger shared by every instance; errors and the debug traces of uploads and polls
        /// are written here.
        /// </summary>
        private static readonly ILoggingService DebugLogger = LoggingProvider.GetLogger("DebugLogger");
        /// <summary>
        /// Handed to each BCSApiClient this instance creates; the communicator itself does not
        /// check it.
        /// </summary>
        private readonly CancellationToken _cancellationToken;

        /// <summary>
        /// Steps reported through the optional progress argument: Connecting before a call, then
        /// Succes, Failed or Error depending on the outcome.
        /// </summary>
        public enum ConnectionStatus
        {
            NotSet=0,
            Connecting,
            Succes,
            Failed,
            Error
        }

        /// <summary>
        /// Chooses how much online data RetrieveOnlineData asks for. New is sent as "new" and All
        /// as "all", while NotSet is rejected with ArgumentOutOfRangeException.
        /// </summary>
        public enum DataRetrievalScope
        {
            NotSet = 0,
            New,
            All
        }

        #region Fields

        /// <summary>
        /// Each endpoint has an index (the number stored as AppEndpointIndex in the settings), a
        /// base URL and a caption; GetAppEndPointURL maps the index to the URL.
        /// </summary>
        public const int APP_APIENDPOINT_BRIDGEMATECOM_VDS_DEV_INDEX = 1;
        public const string APP_APIENDPOINT_BRIDGEMATECOM_VDS_DEV_80 = "https://dev.appserver.example";
        public const string APP_APIENDPOINT_BRIDGEMATECOM_VDS_DEV_CAPTION = "Bridgemate app server (Netherlands) - DEVELOP";

        public const int APP_APIENDPOINT_BRIDGEMATECOM_VDS_DEV2_INDEX = 4;
        public const string APP_APIENDPOINT_BRIDGEMATECOM_VDS_DEV2_80 = "https://dev2.appserver.example";
        public const string APP_APIENDPOINT_BRIDGEMATECOM_VDS_DEV2_CAPTION = "Bridgemate app server (Netherlands) - DEVELOP-v2";

        public const int APP_APIENDPOINT_BRIDGEMATECOM_VDS_TEST_INDEX = 2;
        public const string APP_APIENDPOINT_BRIDGEMATECOM_VDS_TEST_80 = "https://test.appserver.example";
        public const string APP_APIENDPOINT_BRIDGEMATECOM_VDS_TEST_CAPTION = "Bridgemate app server (Netherlands) - TEST";

        public const int APP_APIENDPOINT_BRIDGEMATECOM_VDS_PRODUCTION_INDEX = 3;
        public const string APP_APIENDPOINT_BRIDGEMATECOM_VDS_PRODUCTION_80 = "https://api.appserver.example";
        public const string APP_APIENDPOINT_BRIDGEMATECOM_VDS_PRODUCTION_CAPTION = "Bridgemate app server (Europe)";

        /// <summary>
        /// Created by InitializeCommunication and reused while Endpoint stays the same; until it
        /// exists most methods either throw or return a failure.
        /// </summary>
        private BCSApiClient _clientWrapper;
        private readonly IAppSettings _appSettings;

        public const int APP_TIMEOUT_DEFAULT = 120;

        /// <summary>
        /// A Progress with no handler attached, so Report calls on it have no effect; used whenever
        /// a caller passes no progress.
        /// </summary>
        private static readonly Progress<ConnectionStatus> EmptyConnectionStatusProgress = new Progress<ConnectionStatus>();
        #endregion Fields

        #region Properties
        /// <summary>
        /// Forwards the static command version of BCSApiClient.
        /// </summary>
        public static Version CommandVersion => BCSApiClient.CommandVersion;

        /// <summary>
        /// Maps an endpoint index to its base URL: 1 is develop, 4 develop-v2, 2 test and 3
        /// production. Any other value, such as 0, throws ArgumentOutOfRangeException, which also
        /// makes the Endpoint getter throw.
        /// </summary>
        public static string GetAppEndPointURL(int intID)
        {
            switch (intID)
            {
                case APP_APIENDPOINT_BRIDGEMATECOM_VDS_DEV_INDEX:
                    return APP_APIENDPOINT_BRIDGEMATECOM_VDS_DEV_80;
                case APP_APIENDPOINT_BRIDGEMATECOM_VDS_DEV2_INDEX:
                    return APP_APIENDPOINT_BRIDGEMATECOM_VDS_DEV2_80;
                case APP_APIENDPOINT_BRIDGEMATECOM_VDS_TEST_INDEX:
                    return APP_APIENDPOINT_BRIDGEMATECOM_VDS_TEST_80;
                case APP_APIENDPOINT_BRIDGEMATECOM_VDS_PRODUCTION_INDEX:
                    return APP_APIENDPOINT_BRIDGEMATECOM_VDS_PRODUCTION_80;
                default:
                    throw new ArgumentOutOfRangeException(nameof(intID));
            }
        }
        #endregion Properties

        #region Constructors

        /// <summary>
        /// appSettings must not be null. Its values are read again on every call, so changes to the
        /// endpoint index, timeout or credentials take effect on the next InitializeCommunication.
        /// </summary>
        public CloudSessionCommunicator(IAppSettings appSettings, CancellationToken cancellationToken, bool debugModeOn = false)
        {
            _appSettings = appSettings ?? throw new ArgumentNullException(nameof(appSettings));
            DebugModeOn = debugModeOn;
            _cancellationToken = cancellationToken;
        }
        #endregion Constructors

        public bool DebugModeOn { get; set; }

        /// <summary>
        /// Worked out again on every read, so changing AppEndpointIndex takes effect on the next
        /// InitializeCommunication. An invalid index makes this getter throw. The environment
        /// variable BCS_APP_ENDPOINT, when set, overrides the index (e.g. a local test server).
        /// </summary>
        public string Endpoint => Environment.GetEnvironmentVariable("BCS_APP_ENDPOINT") ?? GetAppEndPointURL(_appSettings.AppEndpointIndex);

        /// <summary>The endpoint of the last successful club registration; empty when not registered.</summary>
        public string LastAddress { get; private set; } = "";

        /// <summary>Taken over from the settings when the service is connected.</summary>
        public int MaxLiveDataRefreshesInSeconds { get; set; }

        /// <summary>
        /// Lets derived classes read or replace the client that every call uses;
        /// InitializeCommunication still replaces it when its Endpoint differs from the current
        /// Endpoint.
        /// </summary>
        protected BCSApiClient ClientWrapper
        {
            get => _clientWrapper;
            set => _clientWrapper = value;
        }

        /// <summary>
        /// Number of entries the current client reports, or 0 before any client has been created.
        /// </summary>
        public int NumberOfPendingUpdates => _clientWrapper?.NumberOfEntries??0;

        #region Session functions

        /// <summary>
        /// Builds or reuses the client, sets TimeOutInSeconds from AppTimeout and sends an alive
        /// request with the given identity; the tuple carries the success flag, the server's reply
        /// text and any exception. The client is created before the request goes out, so it stays
        /// in place even when the server cannot be reached, and later calls then pass their null
        /// checks. eTID records the step reached and is written to the log when an exception is
        /// caught.
        /// </summary>
        public virtual async Task<(bool Success, string Data, Exception Exception) > InitializeCommunication(IdentificationData id, IProgress<ConnectionStatus> progress = null)
        {
            progress ??= EmptyConnectionStatusProgress;

            // Starts as a failure with empty data; only a successful alive reply sets Item1 to
            // true.
            var result = (false , string.Empty, (Exception)null );
            var requestData = new IsApiAliveRequest();
            var eTID = 0;
            try
            {
                progress.Report(ConnectionStatus.Connecting);
                eTID = 1;
                // When BCS_APP_ENDPOINT or the index changed since the last call, a new client
                // replaces the old one, and NumberOfPendingUpdates then reports the new client's
                // count. An invalid index throws while reading Endpoint and is logged with eTID=1.
                if (_clientWrapper == null || _clientWrapper.Endpoint != Endpoint)
                {
                    _clientWrapper = new BCSApiClient(Endpoint, _cancellationToken);
                }

                eTID = 2;
                _clientWrapper.TimeOutInSeconds = _appSettings.AppTimeout;

                eTID = 3;
                eTID = 4;
                requestData.SetIdentity(id);

                eTID = 5;
                var r = await _clientWrapper.IsApiAliveAsync(requestData);
                if (r.Success)
                {
                    eTID = 6;
                    result.Item1 = true;
                    result.Item2 = r.Result;
                    progress.Report(ConnectionStatus.Succes);
                }
                else
                {
                    eTID = 7;
                    // On a refused call the exception slot may stay null; the logged message then
                    // comes from the numbered error list built by SerializeError.
                    result.Item1 = false;
                    result.Item3 = r.Exception;
                    string err = CommunicationResult.SerializeError(r.Errors);
                    var err_exc = r.Exception ?? new Exception(err);
                    DebugLogger.Error(err_exc.Message);
                    progress.Report(ConnectionStatus.Error);
                }

                return result;
            }
            catch (Exception exc)
            {
                result.Item1 = false;
                var hResult = exc.HResult;
                result.Item3 = exc;
                DebugLogger.Error(exc, $"HResult={hResult}; eTID={eTID}: {exc.Message}");
                return result;
            }
        }

        /// <summary>
        /// Requires InitializeCommunication first. The missing-client case is thrown and caught
        /// inside the method, so it comes back as (false, false, message) instead of propagating.
        /// An existing session restarts the upload but is not counted as success: SessionExists is
        /// returned separately, next to ConvertResult's flag.
        /// </summary>
        public async Task<(bool Success, bool SessionExists, string ResultMessage)> CreateSession(IdentificationData id, string name, DateTime sessionDateTime=default, string bcsVersion = "")
        {
            try
            {
                if (_clientWrapper == null)
                {
                    throw new InvalidOperationException(
                        "The CloudSessionCommunicator must be initialized with the InitializeCommunication function before calling this method. ");
                }

                var request = new SessionCreatorRequest();
                request.SetIdentity(id);
                request.name = name;
                // The start moment is sent as text: two-digit day, two-digit month and four-digit
                // year joined by dashes, and the time on a 24-hour clock with seconds. With no
                // sessionDateTime, the default DateTime value is formatted.
                request.startDate = sessionDateTime.ToString("dd-MM-yyyy");
                request.startTime = sessionDateTime.ToString("HH:mm:ss");
                request.bcsversion = bcsVersion;

                var createResult = await _clientWrapper.CreateSessionAsync(request);
                // Whether the session is new or already there, CancelUpload and then StartUpload
                // are called on the client; a failed create leaves the upload as it was.
                if (createResult.Success || createResult.SessionExists)
                {
                    _clientWrapper.CancelUpload();
                    _clientWrapper.StartUpload();
                }

                var tuple = createResult.ConvertResult(DebugLogger);
                return (tuple.Success, createResult.SessionExists, tuple.ErrorMessage);
            }
            catch (Exception exc)
            {
                DebugLogger.Error(exc);
                return (false, false, exc.Message);
            }
        }

        /// <summary>
        /// Unlike CreateSession, this throws InvalidOperationException when no client exists, and
        /// it passes the client's tuple through unchanged.
        /// </summary>
        public async Task<(bool Success, string DataType, string ResultMessage)> DoesSessionExist(string internalId)
        {
            if (_clientWrapper == null)
            {
                throw new InvalidOperationException("No client wrapper initialized.");
            }

            var result = await _clientWrapper.DoesSessionExist(internalId);
            return result;
        }

        /// <summary>
        /// Both queue switches throw InvalidOperationException until InitializeCommunication has
        /// created a client.
        /// </summary>
        public void StartSendQueue()
        {
            if (_clientWrapper == null)
            {
                throw new InvalidOperationException("No client wrapper initialized.");
            }

            _clientWrapper.StartUpload();
        }

        public void StopSendQueue()
        {
            if (_clientWrapper == null)
            {
                throw new InvalidOperationException("No client wrapper initialized.");
            }
            _clientWrapper.CancelUpload();
        }

        /// <summary>
        /// Sends the finish request. Any exception, including the NullReferenceException raised
        /// when no client has been created, is logged and returned as (false, message).
        /// </summary>
        public async Task<(bool Success, string ResultMessage)> FinishSession(IdentificationData id)
        {
            var request = new SessionFinisherRequest();
            try
            {
                request.SetIdentity(id);
                var result = await _clientWrapper.FinishSessionAsync(request);
                return result.ConvertResult(DebugLogger);
            }
            catch (Exception exc)
            {
                DebugLogger.Error(exc);
                return (false, exc.Message);
            }
        }

        /// <summary>
        /// Null lists are sent as empty lists, so the request always carries all five collections.
        /// </summary>
        public async Task<(bool Success, string ResultMessage)> InitializeSession(IdentificationData id, List<section> sections = null, 
            List<player> players= null, List<handrecord> handrecords = null, List<boardanalysis> boardAnalyses = null, List<movement> movements=null)
        {
            var request = new SessionInitializerRequest();
            // tid counts the steps done. It is 0 until SetIdentity returns and goes up by one
            // after each step, then is set to 100 just before the server call. The value reached
            // is logged with any exception to show where the failure happened.
            var tid = 0;
            try
            {
                request.SetIdentity(id);
                tid++;
                request.sections = sections ?? new List<section>();
                tid++;
                request.players = players ?? new List<player>();
                tid++;
                request.handrecords = handrecords ?? new List<handrecord>();
                tid++;
                request.boardAnalysis = boardAnalyses ?? new List<boardanalysis>();
                tid++;
                request.movements = movements ?? new List<movement>();

                tid = 100;
                var result = await _clientWrapper.InitializeSessionAsync(request);
                tid = 164;
                return result.ConvertResult(DebugLogger);
            }
            catch (Exception exc)
            {
                DebugLogger.Error(exc, $"eTID={tid}");
                return (false, exc.Message);
            }
        }

        /// <summary>
        /// The only Update method that initializes by itself. With no client yet, it runs
        /// InitializeCommunication with the same identity, ignoring its result, before enqueueing.
        /// EnqueueBoardResults is called synchronously and its result goes through ConvertResult; a
        /// null list is sent empty.
        /// </summary>
        public async Task<(bool Success, string ResultMessage)> UpdateBoardResults(IdentificationData id, List<boardresult> boardResults = null)
        {
            var request = new BoardResultsUpdaterRequest();
            if (_clientWrapper == null)
            {
                await InitializeCommunication(id);
            }
            try
            {
                request.SetIdentity(id);
                request.boardresults = boardResults ?? new List<boardresult>();
                var result = _clientWrapper.EnqueueBoardResults(request);
                return result.ConvertResult(DebugLogger);
            }
            catch (Exception exc)
            {
                DebugLogger.Error(exc);
                return (false, exc.Message);
            }
        }

        /// <summary>
        /// Enqueues synchronously on the client. A successful result is logged at Debug with the
        /// internal id and the list count, and a failed one is logged by ConvertResult. A null list
        /// is sent empty and logged with count 0.
        /// </summary>
        public (bool Success, string ResultMessage) UpdateBoardPercentages(IdentificationData id, List<BoardPercentage> boardPercentages = null)
        {
            var request = new BoardPercentageUpdaterRequest();
            try
            {
                request.SetIdentity(id);
                request.boardresults = boardPercentages ?? new List<BoardPercentage>();
                var result = _clientWrapper.EnqueueBoardPercentages(request);
                var success = result.Success;
                if (success)
                {
                    DebugLogger.Debug(
                        $"Board percentages uploaded; GUID={id.InternalId}; boardpercentages.count={boardPercentages?.Count??0}; success={success}");
                }

                return result.ConvertResult(DebugLogger);
            }
            catch (Exception exc)
            {
                DebugLogger.Error(exc);
                return (false, exc.Message);
            }
        }

        /// <summary>
        /// Same pattern as UpdateBoardPercentages, for the session rankings.
        /// </summary>
        public (bool Success, string ResultMessage) UpdateSessionRankings(IdentificationData id, List<ranking> sessionRankings = null)
        {
            var request = new SessionRankingsUpdaterRequest();
            try
            {
                request.SetIdentity(id);
                request.rankings = sessionRankings ?? new List<ranking>();
                var result = _clientWrapper.EnqueueSessionRankings(request);
                var success = result.Success;
                if (success)
                {
                    DebugLogger.Debug(
                        $"Rankings uploaded; GUID={id.InternalId}; sessionrankings.count={sessionRankings?.Count??0}; success={success}");
                }

                return result.ConvertResult(DebugLogger);
            }
            catch (Exception exc)
            {
                DebugLogger.Error(exc);
                return (false, exc.Message);
            }
        }

        /// <summary>
        /// Same pattern again, for TD calls.
        /// </summary>
        public (bool Success, string ResultMessage) UpdateTDCall(IdentificationData id, List<tdcall> tdCalls=null )
        {
            var request = new TdCallRequest();
            try
            {
                request.SetIdentity(id);
                request.tdCalls = tdCalls ?? new List<tdcall>();
                var result = _clientWrapper.EnqueueTdCalls(request);
                var success = result.Success;
                if (success)
                {
                    DebugLogger.Debug(
                        $"TD call sent; GUID={id.InternalId}; TDcalls.count={tdCalls?.Count??0}; success={success}");
                }

                return result.ConvertResult(DebugLogger);
            }
            catch (Exception exc)
            {
                DebugLogger.Error(exc);
                return (false, exc.Message);
            }
        }

        /// <summary>
        /// Checks the club's credentials against the app server; on success the endpoint is kept as
        /// LastAddress.
        /// </summary>
        public async Task<(BridgemateServerType, ResultCode, BridgemateInfrastructureResponse)> RegisterClub(string clubNumber, string verificationCode, string ipAddress, int timeoutMs)
        {
            // Registration succeeds exactly when InitializeCommunication with these credentials
            // does. The outcome is mapped to OK or AppServerError and returned with an empty
            // response object.
            var (success, _, _) = await InitializeCommunication(new IdentificationData(clubNumber, verificationCode));
            // Endpoint is read again here, so LastAddress holds the override or indexed URL that
            // is current at this moment.
            LastAddress = success ? Endpoint : "";
            return (BridgemateServerType.BcsApp, success ? ResultCode.OK : ResultCode.AppServerError, new BridgemateInfrastructureResponse());
        }

        /// <summary>The app server keeps no registration, so only the local address is cleared.</summary>
        public Task<(BridgemateServerType, ResultCode, BridgemateInfrastructureResponse)> UnregisterClub(string clubNumber, string verificationCode)
        {
            LastAddress = "";
            return Task.FromResult((BridgemateServerType.BcsApp, ResultCode.OK, new BridgemateInfrastructureResponse()));
        }

        /// <summary>
        /// Connects with the club number and password from the settings and reduces the outcome to
        /// OK or AppServerError.
        /// </summary>
        public async Task<ResultCode> ConnectToServiceAsync()
        {
            var (success, _, _) = await InitializeCommunication(new IdentificationData(_appSettings.AppClubNumber, _appSettings.AppPassword));
            return success ? ResultCode.OK : ResultCode.AppServerError;
        }

        /// <summary>Asks the app server whether it is alive, with the club's credentials.</summary>
        public async Task<(BridgemateServerType, bool)> HeartbeatAsync(int timeoutMs)
        {
            // Each heartbeat goes through InitializeCommunication, so it also reuses or rebuilds
            // the client and refreshes its timeout.
            var (success, _, _) = await InitializeCommunication(new IdentificationData(_appSettings.AppClubNumber, _appSettings.AppPassword));
            return (BridgemateServerType.BcsApp, success);
        }

        /// <summary>The app server API has no call to delete rounds.</summary>
        public Task<(BridgemateServerType, ResultCode, string)> DeleteRoundAsync(int startingFromRound, string sectionLetterId, int? tableNumberId, bool subsequentDelete, int timeoutMs)
            => Task.FromResult((BridgemateServerType.BcsApp, ResultCode.NotImplemented, "The app server cannot delete rounds."));

        #endregion Session functions

        #region Online Event functions

        /// <summary>
        /// Only the club number and verification code are copied into the request; the InternalId
        /// of id is not used.
        /// </summary>
        public async Task<(bool Success, string ResultMessage, OnlineSessionRetrievalResultData Result)> RetrieveOnlineEvents(IdentificationData id)
        {
            var request = new RetrieveOnlineSessionsRequest();
            try
            {
                request.clubNumber = id.ClubNumber;
                request.verificationCode = id.VerificationCode;
                // A missing client is thrown as ArgumentNullException and caught below, so it ends
                // as (false, message, null).
                if (_clientWrapper == null)
                    throw new ArgumentNullException(nameof(_clientWrapper));

                var result = await _clientWrapper.GetOnlineSessionsAsync(request);
                // A null result returns a failure with an empty message, and nothing is logged.
                if (result == null)
                {
                    return (false, "", null );
                }
                if (!result.Success)
                {
                    var tupleFail = result.ConvertResult(DebugLogger);
                    return (tupleFail.Success, tupleFail.ErrorMessage, null);
                }

                // On success the event names are logged comma-separated; for example, two events
                // give "event.count=2 ; events=A,B".
                var names = result.Result.Events.Select(r => r.Name).ToList();
                DebugLogger.Debug(
                    $"Retrieve online events; event.count={result.Result.Events.Count} ; events={string.Join(",", names)}");
                return (true, "", result.Result);
            }
            catch (Exception exc)
            {
                DebugLogger.Error(exc);
                return (false, exc.Message, null);
            }
        }

        /// <summary>
        /// Throws InvalidOperationException before any progress is reported when no client exists.
        /// After that, exceptions are caught and returned as OnlineEventInitResult.Error with Error
        /// progress. Each OnlineEventSectionData becomes one request section carrying its number
        /// and round duration, and a null sections list throws inside the loop and ends on that
        /// Error path.
        /// </summary>
        public async Task<(SessionInitializeOnlineEventResult.OnlineEventInitResult Result, string ResultMessage)> RegisterOnlineEventAsync(IdentificationData id, string onlineEventGUID, List<OnlineEventSectionData> sections, IProgress<ConnectionStatus> progress = null)
        {
            if (_clientWrapper == null)
            {
                throw new InvalidOperationException("_clientWrapper is null");
            }
            var request = new SessionInitializeOnlineEventRequest();

            if (progress == null)
            {
                progress = EmptyConnectionStatusProgress;
            }

            try
            {
                progress.Report(ConnectionStatus.Connecting);
                request.SetIdentity(id);
                request.onlineEventGuid = onlineEventGUID;

                foreach(var sec in sections)
                {
                    request.sections.Add(new SessionInitializeOnlineEventRequest.Section()
                    {
                        sectionNumber=sec.SectionNumber,
                        roundDuration= sec.RoundDuration
                    });
                }

                var result = await _clientWrapper.InitializeOnlineEventAsync(request);
                var success = result.Success;

                // Progress follows the Success flag, while the returned value is the server's
                // InitResult; the two are reported independently.
                if (success)
                {
                    progress.Report(ConnectionStatus.Succes);
                    DebugLogger.Debug($"Initialize online event; local session GUID={onlineEventGUID}; section.count={sections?.Count??0}; success={success}");
                }
                else
                {
                    progress.Report(ConnectionStatus.Failed);
                    string err = CommunicationResult.SerializeError(result.Errors);
                    DebugLogger.Error(err);
                }

                var errorMessage = "";
                // An error message is filled in only when InitResult is Error; any other outcome
                // returns an empty message, even when Success is false.
                if (result.InitResult == SessionInitializeOnlineEventResult.OnlineEventInitResult.Error)
                {
                    var convert = result.ConvertResult();
                    errorMessage = convert.ErrorMessage;
                }
                return (result.InitResult, errorMessage);
            }
            catch (Exception exc)
            {
                progress.Report(ConnectionStatus.Error);
                DebugLogger.Error(exc);
                return (SessionInitializeOnlineEventResult.OnlineEventInitResult.Error, exc.Message);
            }
        }

        /// <summary>
        /// Scope values are converted before the try block, so NotSet throws
        /// ArgumentOutOfRangeException to the caller instead of coming back as a failed tuple.
        /// Other failures return empty, non-null lists.
        /// </summary>
        public async Task<(bool Success, string ResultMessage, List<OnlinePlayer> Players, List<boardresult> BoardResults)> RetrieveOnlineData(IdentificationData id,
            DataRetrievalScope boardResultsRequestScope, DataRetrievalScope playersRequestScope)
        {
            var request = new SessionOnlineDataRetrievalRequest();
            var boardResultsRequest = boardResultsRequestScope switch
            {
                DataRetrievalScope.New => "new",
                DataRetrievalScope.All => "all",
                _ => throw new ArgumentOutOfRangeException(nameof(boardResultsRequestScope))
            };
            var playersRequest = playersRequestScope switch
            {
                DataRetrievalScope.New => "new",
                DataRetrievalScope.All => "all",
                _ => throw new ArgumentOutOfRangeException(nameof(playersRequestScope)),
            };

            try
            {
                request.SetIdentity(id);
                request.boardResults = boardResultsRequest;
                request.players = playersRequest;
                var result = await _clientWrapper.RetrieveOnlineDataAsync(request);
                var success = result.Success;
                if (!success)
                {
                    var tuple = result.ConvertResult(DebugLogger);
                    return (false, tuple.ErrorMessage, new List<OnlinePlayer>(), new List<boardresult>());
                }

                var count = string.Empty;
                // The counts of both lists are added to the log line, for example ";
                // boardresults.count=3; players.count=2".
                if (boardResultsRequest is "all" or "new")
                {
                    count = $"; boardresults.count={result.BoardResults.Count}";
                }
                if (playersRequest is "all" or "new")
                {
                    count += $"; players.count={result.Players.Count}";
                }

                // Polls that brought players or results are logged at Debug, and empty ones only
                // at Trace.
                if (result.Players.Any() || result.BoardResults.Any())
                {
                    DebugLogger.Debug($"Retrieve online data {count}; success={success}");
                }
                else
                {
                    DebugLogger.Trace($"Retrieve online data {count}; success={success}");
                }

                return (true, string.Empty, result.Players, result.BoardResults);
            }
            catch (Exception exc)
            {
                DebugLogger.Error(exc);
                return (false, exc.Message, new List<OnlinePlayer>(), new List<boardresult>());
            }
        }

        /// <summary>
        /// Asks the server for the session of this identity and returns its name on success;
        /// failures and exceptions return an empty name.
        /// </summary>
        public async Task<(bool Success, string ResultMessage, string OnlineTournamentName)> CheckForOnlineSession(IdentificationData id)
        {
            var request = new SessionRetrievalRequest();
            try
            {
                request.SetIdentity(id);
                var result = await _clientWrapper.RetrieveSessionAsync(request);
                var success = result.Success;
                if (!success)
                {
                    var tuple = result.ConvertResult(DebugLogger);
                    return (false, tuple.ErrorMessage, string.Empty);
                }

                DebugLogger.Debug(
                    $"Check for online session: {id.InternalId}; success={success}");

                return (true, string.Empty, result.Result.name);

            }
            catch (Exception exc)
            {
                DebugLogger.Error(exc);
                return (false, exc.Message, string.Empty);
            }
        }
        #endregion Online Event functions

        #region Testing functions

        /// <summary>
        /// Does nothing before a client exists, so the setting must be applied after
        /// InitializeCommunication, and again after a new client replaces the old one.
        /// </summary>
        public void SetQueueOverflowEmulation(bool set)
        {
            if (_clientWrapper == null)
                return;
            _clientWrapper.EmulateQueueOverflow = set;
        }
        #endregion Testing functions
    }
}
