/*
 * Wraps a JSON-over-HTTP session API behind typed calls, with two paths to the server. Direct
 * calls, such as session creation, alive checks and the GET lookups, build a request and send it
 * at once through PostAsync or GetAsync. Each of those first awaits access from a shared
 * ServerAccessGate and releases it when done. Enqueue calls serialize the request right away and
 * write it, paired with an empty result instance, into a bounded channel. A background loop
 * started by StartUpload reads each pair, picks the PostAsync result type from that instance, and
 * retries every five seconds until the post succeeds or upload is cancelled. The constructor,
 * CancelUpload and the queue-overflow switch replace the channel and its cancellation source, so
 * StartUpload must run after the constructor or CancelUpload before queued data is sent.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.IO.Compression;
using System.Net;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Reflection;
using System.Text;
using System.Threading;
using System.Threading.Channels;
using System.Threading.Tasks;
using System.Web;
using BellaLin.BCS.App.Results;
using BellaLin.Framework.Net5.Extensions;
using BellaLin.Framework.Net5.Interfaces;
using BellaLin.Framework.Net5.Logging;
using BellaLin.Framework.Net5.Threading;
using Newtonsoft.Json;
using CommunicationResult = BellaLin.BCS.App.Results.CommunicationResult;
using System.Runtime.CompilerServices;
using System.Linq;

namespace BellaLin.BCS.App
{
   /// <summary>
   /// Besides LogBytes and the loggers, all state is per instance: each client owns its channel,
   /// cancellation source, gate and alive stopwatch.
   /// </summary>
   public class BCSApiClient
   {
      /// <summary>
      /// Static, so switching it on enables byte-level request and response tracing for every
      /// client instance at once.
      /// </summary>
      public static bool LogBytes { get; set; }
      private bool _emulateQueueOverflow;

      /// <summary>
      /// Setting this rebuilds the queue: the current writer is completed, a channel of capacity 4
      /// (or the default 1000) is created, and a new reader loop starts. Combined with the
      /// four-second delay per item in the upload loop, a capacity of 4 lets a test fill the queue
      /// quickly, so enqueue calls start returning failure.
      /// </summary>
      public bool EmulateQueueOverflow
      {
         get { return _emulateQueueOverflow; }
         set
         {
            _emulateQueueOverflow = value;

            // Completing the old writer lets the earlier reader loop drain what is already queued
            // and then end, because the old cancellation source is replaced rather than cancelled.
            StopUpload();
            InitializeChannel(_emulateQueueOverflow ? 4 : DefaultChannelCapacity);
            StartUpload();
         }
      }

      /// <summary>
      /// Receives raw request and response text, and only while LogBytes is on.
      /// </summary>
      public static readonly ILoggingService AppApiByteLogger = LoggingProvider.GetLogger("AppApiByteLogger");
      private static readonly ILoggingService DebugLogger = LoggingProvider.GetLogger("DebugLogger"); // to provide detailed info about API traffic
      private static readonly ILoggingService ErrorLogger = LoggingProvider.GetLogger("ErrorLogger");
      /// <summary>
      /// Messages written here reach both the debug and the error log.
      /// </summary>
      private static readonly ILoggingService CompositeErrorLogger = new CompositeLogger(DebugLogger, ErrorLogger);

      /// <summary>
      /// Used at construction, after CancelUpload, and whenever queue-overflow emulation is
      /// switched off.
      /// </summary>
      private const int DefaultChannelCapacity = 1000;

      public const string TestEndpoint = "https://sessions.example";

      /// <summary>
      /// Uses reflection to remove Content-Encoding and Content-Length from the private static set
      /// of header names that HttpRequestHeaders refuses, so those names can be added to requests
      /// such as GET. Two private field names are tried in turn; if neither exists, nothing
      /// changes. Because the set is static, the change affects every HttpClient in the process.
      /// </summary>
      public static void AllowContentTypeHeaderOnGetCalls()
      {
         var invalidHeadersField =
            typeof(HttpRequestHeaders).GetField("invalidHeaders",
                  BindingFlags.NonPublic | BindingFlags.Static) ??
            typeof(HttpRequestHeaders).GetField("s_invalidHeaders",
                  BindingFlags.NonPublic | BindingFlags.Static);

         if (invalidHeadersField != null)
         {
            // Get the static hash
            var invalidHeaders = (HashSet<string>)(invalidHeadersField.GetValue(null)
                                                   ?? new List<string>());

            // Remove just Content-Encoding and Content-Length from the hash
            invalidHeaders.Remove("Content-Encoding");
            invalidHeaders.Remove("Content-Length");
         }
      }

      /// <summary>
      /// A new Version 2.1 instance is built on each read.
      /// </summary>
      public static Version CommandVersion =>
         // when creating/updating sessions
         new(2, 1);


      #region endpoints
      public const string SessionCreate = "session/create";
      /// <summary>
      /// Used for GET lookups as session/{internalid}, built by appending '/' and the id.
      /// </summary>
      public const string SessionInfo = "session"; //<-- {internalid}
      public const string SessionInitialize = "session/initialize";
      public const string ApiAlive = "session/alive";
      public const string SessionFinish = "session/finish";
      public const string SessionUpdateRankings = "session/updaterankings";
      public const string SessionUpdateBoardResults = "session/updateboardresults";
      public const string SessionTDCalls = "session/tdcalls";
      public const string SessionSlowResponse = "session/slowresponse";
      public const string SessionRetrieveOnlineEvents = "session/retrieveonlineevents";
      public const string SessionRetrieveBoardResults = "session/retrieveboardresults";
      public const string SessionInitializeOnlineEvent = "session/initializeonlineevent";
      public const string SessionRetrieveOnlineData = "session/retrieveonlinedata";
      #endregion endpoints

      #region fields
      /// <summary>
      /// Shared log throttle. IsApiAliveAsync sets it to 10 after a logged success and counts it
      /// down, and GetAsync logs bytes only while it is zero or below.
      /// </summary>
      private int _getLogCounter;

      /// <summary>
      /// Replaced together with the channel by InitializeChannel. Its token stops the reader loop
      /// and in-flight GET and POST calls, and both helpers refuse to send once it is cancelled.
      /// </summary>
      private CancellationTokenSource _internalCancellationTokenSource;
      private readonly CancellationToken _externalCancellationToken;

      /// <summary>
      /// Each entry pairs an already encoded POST with an empty result instance. The instance's
      /// runtime type only tells the upload loop which PostAsync result type to use.
      /// </summary>
      private ChannelWriter<(HttpRequestMessage request, CommunicationResult response)> _channelWriter;
      private ChannelReader<(HttpRequestMessage request, CommunicationResult response)> _channelReader;
      /// <summary>
      /// Timeout in milliseconds handed to the ServerAccessGate at construction.
      /// </summary>
      private const int _semaphoreTimeOut = 1000;
      private readonly ServerAccessGate _gate;

      // requests with a content size exceeding Threshold will be compressed
      public int CompressionThreshold;
      /// <summary>
      /// Zero means unset; the TimeOutInSeconds getter turns it into 2 seconds.
      /// </summary>
      private int _timeOutInSeconds;
      /// <summary>
      /// Measures time since the last alive check that started a POST. While it is running and
      /// under 30 seconds, IsApiAliveAsync answers without contacting the server.
      /// </summary>
      private readonly Stopwatch _aliveCounter = new();

      #endregion fields

      /// <summary>
      /// Builds a fresh bounded channel and a fresh cancellation source, overwriting the previous
      /// ones without completing or cancelling them. Under the default Wait full-mode of bounded
      /// channels, TryWrite returns false once capacity entries are waiting, which is how enqueue
      /// calls report overflow. SingleReader and SingleWriter hold only while one upload loop reads
      /// and enqueue calls are not made concurrently.
      /// </summary>
      private void InitializeChannel(int capacity = DefaultChannelCapacity)
      {
         var channel =
            Channel.CreateBounded<(HttpRequestMessage request, CommunicationResult response)
            >(new BoundedChannelOptions(capacity)
            {
               // Allow synchronous continuations for performance
               AllowSynchronousContinuations = true,
               // Only one reader is expected
               SingleReader = true,
               SingleWriter = true
            });

         _internalCancellationTokenSource = new CancellationTokenSource();
         _channelWriter = channel.Writer;
         _channelReader = channel.Reader;
      }

      /// <summary>
      /// Counts entries still waiting in the channel, not one the loop is currently posting; 0
      /// before any channel exists.
      /// </summary>
      public int NumberOfEntries => _channelReader?.Count ?? 0;

      public string Endpoint { get; }

      /// <summary>
      /// Creates the first channel but does not start the reader loop, so StartUpload must be
      /// called before queued requests are sent.
      /// </summary>
      public BCSApiClient(string endpoint, CancellationToken cancellationToken)
      {
         Endpoint = endpoint;
         _externalCancellationToken = cancellationToken;
         _gate = new ServerAccessGate(_semaphoreTimeOut);
         InitializeChannel();
      }

      public int TimeOutInSeconds
      {
         // Example: unset or 0 gives a 2-second HttpClient timeout. Only PostAsync applies it; GET
         // calls keep the HttpClient default.
         get => _timeOutInSeconds == 0 ? 2 : _timeOutInSeconds;
         set => _timeOutInSeconds = value;
      }

      /// <summary>
      /// Cancelling stops the reader loop and in-flight requests on that token, and a request being
      /// retried stops after its current wait. The replacement channel starts empty, so entries
      /// still queued are discarded, and nothing reads the new channel until StartUpload is called
      /// again.
      /// </summary>
      public void CancelUpload()
      {
         if (_internalCancellationTokenSource == null)
            return;

         _internalCancellationTokenSource.Cancel();
         InitializeChannel();
      }

      /// <summary>
      /// Starts one background reader for the current channel and returns immediately. Errors
      /// inside the loop are logged per entry and do not stop it.
      /// </summary>
      public void StartUpload()
      {
         try
         {
            if (_channelReader == null)
               throw new InvalidOperationException("The _channelReader must be initialized before starting the upload.");

            if (_internalCancellationTokenSource == null)
               throw new InvalidOperationException("The _internalCancellationTokenSource must be initialized before starting the upload.");

            // Captured so the retry loop keeps checking the source that was current when this loop
            // started, even after CancelUpload or the overflow switch replaces the field.
            var uploadTokenSource = _internalCancellationTokenSource;
            // The task is neither awaited nor stored. The loop ends when its channel is completed
            // and drained, or when the token read here is cancelled.
            Task.Run(async () =>
            {
               // Fire and forget
               await foreach (var pair in _channelReader.ReadAllAsync(_internalCancellationTokenSource.Token))
               {
                  try
                  {
                     var (request, responseType) = pair;

                     // The result instance is the dispatch key, so a null one cannot be routed;
                     // the exception is caught and logged below and the entry is skipped.
                     if (responseType == null)
                        throw new ArgumentNullException();

                     CommunicationResult result = new() { Success = false };

                     // Repeats the same request until the server reports success or this loop's
                     // source is cancelled, waiting five seconds after each failure.
                     do
                     {
                        // Dispatch uses the runtime type of the queued result instance. A request
                        // enqueued with BoardResultsUpdaterResult, board percentages included, is
                        // therefore posted and parsed as that type. A type with no arm throws,
                        // which is logged and ends only this entry.
                        result = responseType switch
                        {
                           IsSessionAliveResult =>
                              await PostAsync<IsSessionAliveResult>(request, nameof(IsApiAliveRequest)),
                           BoardResultsUpdaterResult =>
                              await PostAsync<BoardResultsUpdaterResult>(request, nameof(BoardResultsUpdaterRequest)),
                           SessionCreatorResult =>
                              await PostAsync<SessionCreatorResult>(request, nameof(SessionCreatorRequest)),
                           SessionFinisherResult =>
                              await PostAsync<SessionFinisherResult>(request, nameof(SessionFinisherRequest)),
                           SessionInitializerResult =>
                              await PostAsync<SessionInitializerResult>(request, nameof(SessionInitializerRequest)),
                           SessionRankingsUpdaterResult =>
                              await PostAsync<SessionRankingsUpdaterResult>(request, nameof(SessionRankingsUpdaterRequest)),
                           TdCallResult =>
                              await PostAsync<TdCallResult>(request, nameof(TdCallRequest)),
                           SlowResponseResult =>
                              await PostAsync<SlowResponseResult>(request, "Slow response request"),
                           RetrieveOnlineSessionsResult =>
                              await PostAsync<RetrieveOnlineSessionsResult>(request, nameof(RetrieveOnlineSessionsResult)),
                           SessionInitializeOnlineEventResult =>
                              await PostAsync<SessionInitializeOnlineEventResult>(request, nameof(SessionInitializeOnlineEventRequest)),
                           _ => throw new NotSupportedException(responseType.GetType().Name)
                        };

                        // Item2 supplies the message used in the failure warning below.
                        var resultTuple = result.ConvertResult(ErrorLogger);

                        // emulate a queue overflow
                        if (EmulateQueueOverflow)
                           await Task.Delay(4000);

                        if (!result.Success)
                        {
                           // log the failure and retry the request
                           CompositeErrorLogger.Warn($"Request '{request.RequestUri}'" +
                                                     $" failed with message '{resultTuple.Item2}'.");

                           await Task.Delay(5000); //  wait for a TBD time-span to avoid a screenful of consecutive errors
                           // An HttpRequestMessage cannot be sent twice, so a copy is made for the
                           // next attempt.
                           request = await request.CloneAsync();
                        }
                     } while (!result.Success && !uploadTokenSource.IsCancellationRequested);

                  }
                  catch (Exception e)
                  {
                     // Any exception for this entry, including from the copy or an unsupported
                     // type, is logged and the loop moves on to the next entry.
                     CompositeErrorLogger.Error(e);
                  }
               }
            });
         }
         catch (Exception e)
         {
            CompositeErrorLogger.Error(e);
         }
      }

      /// <summary>
      /// Marks the channel complete: later enqueue calls fail, and the reader loop ends after
      /// draining what is left. No new channel is created here.
      /// </summary>
      public void StopUpload()
      {
         if (_channelWriter == null)
            return;

         // Complete the channel to signal the background task to stop
         _channelWriter.TryComplete();
      }

      #region model management

      /// <summary>
      /// Example: after a successful check at 0 s, calls at 10 s and 29 s return success without
      /// contacting the server. A call at 31 s restarts the stopwatch and posts again. A failed
      /// post stops the stopwatch, so the next call posts straight away.
      /// </summary>
      public virtual async Task<IsSessionAliveResult> IsApiAliveAsync(IsApiAliveRequest aliveRequest)
      {
         try
         {
            // report a live session if we ckeched that a couple of seconds ago.
            if (_aliveCounter.IsRunning && (_aliveCounter.ElapsedMilliseconds < 30000))
               return new() { Success = true };


            // Restarted before the post, so the 30-second window counts from when this check
            // began.
            _aliveCounter.Restart();

            var request = Encode(aliveRequest, ApiAlive, LogLevel.Verbose);
            var response = await PostAsync<IsSessionAliveResult>(request, nameof(IsApiAliveRequest));

            if (response.Success)
            {
               // Logs one success, then skips the next ten: after logging, the counter is set to
               // 10 and counted down to 0, so successes 1, 12, 23 and so on are logged.
               if (_getLogCounter <= 0)
               {
                  DebugLogger.Trace("RCW:  Yes, session is alive!");
                  _getLogCounter = 10;
               }
               else
               {
                  _getLogCounter--;
               }
            }
            else
            {
               // session not alive, we need to check again
               _aliveCounter.Stop();
               CompositeErrorLogger.Warn("Session " + aliveRequest.internalid + " is not alive.");
            }

            return response;
         }
         catch (Exception e)
         {
            CompositeErrorLogger.Error(e.Message);
            // Failures are returned rather than thrown, so callers must check Success.
            return new() { Success = false, Errors = new List<string>() { e.Message }, Exception = e };
         }

      }

      /// <summary>
      /// Sent at once rather than queued, so the result reflects the server's answer.
      /// </summary>
      public virtual async Task<SessionCreatorResult>
                            CreateSessionAsync(SessionCreatorRequest sCReq)
      {
         try
         {
            DebugLogger.Debug($"{nameof(BCSApiClient)}.{nameof(CreateSessionAsync)}(name:'{sCReq.name}', id:{sCReq.internalid})");

            // Serialization errors land in the catch below and come back as a failed result.
            var request = Encode(sCReq, SessionCreate, LogLevel.Debug);

            return await PostAsync<SessionCreatorResult>(request, nameof(SessionCreatorRequest));
         }
         catch (Exception e)
         {
            DebugLogger.Error(e.Message);
            return new() { Success = false, Errors = new List<string>() { e.Message } };
         }


      }

      /// <summary>
      /// Returns (success, session name, message). A failed or timed-out call also gives false,
      /// because GetAsync turns errors into a failed result instead of throwing.
      /// </summary>
      public async Task<(bool, string, string)> DoesSessionExist(string internalId)
      {
         DebugLogger.Debug($"{nameof(BCSApiClient)}.{nameof(DoesSessionExist)} id:{internalId}");

         var response = await GetAsync<SessionInfoResult>(SessionInfo + "/" + internalId);

         // GetAsync can return null when the body deserializes to null.
         if (response == null)
            return (false, "", "");

         return (response.Success, response.Result?.Name, response.ConvertResult().Item2);
      }

      /// <summary>
      /// Unlike the other direct calls there is no try block here, so an exception from Encode
      /// reaches the caller. Failures inside PostAsync are still returned as a result.
      /// </summary>
      public virtual async Task<SessionFinisherResult>
                     FinishSessionAsync(SessionFinisherRequest sFReq)
      {
         var request = Encode(sFReq, SessionFinish, LogLevel.Debug);

         return await PostAsync<SessionFinisherResult>(request, nameof(SessionFinisherRequest));


      }

      /// <summary>
      /// Queues the request rather than sending it. Success only says whether the channel accepted
      /// it; the server's outcome shows up only in the upload loop's logs.
      /// </summary>
      public virtual async ValueTask<SessionInitializerResult>
                     InitializeSessionAsync(SessionInitializerRequest sIReq)
      {
         try
         {
            var result = Enqueue<SessionInitializerRequest, SessionInitializerResult>
                            (sIReq, SessionInitialize, LogLevel.Debug, nameof(InitializeSessionAsync));

            SessionInitializerResult res = new()
            {
               Success = result,
               Errors = result? new List<string>() : new List<string>() { "Data for InitializeSessionAsync could not be enqueued." }
            };

            // Nothing else is awaited, so the method completes synchronously.
            await Task.CompletedTask;
            return res;
         }
         catch (Exception e)
         {
            CompositeErrorLogger.Error(e.Message);
            return new() { Success = false, Errors = new List<string>() { e.Message } };
         }
      }

      /// <summary>
      /// Same URL as DoesSessionExist, parsed into a different result type.
      /// </summary>
      public virtual async Task<SessionRetrievalResult>
                     RetrieveSessionAsync(SessionRetrievalRequest sRReq)
      {
         return await GetAsync<SessionRetrievalResult>(SessionInfo + "/" + sRReq.internalid);
      }

      /// <summary>
      /// Returns at once; a false Success means the channel was full or already completed. There is
      /// no try block, so serialization errors reach the caller.
      /// </summary>
      public SessionRankingsUpdaterResult
         EnqueueSessionRankings(SessionRankingsUpdaterRequest sRUReq)
      {
         DebugLogger.Debug($"{nameof(BCSApiClient)}.{nameof(EnqueueSessionRankings)}: {sRUReq.rankings.Count}");

         bool result = Enqueue<SessionRankingsUpdaterRequest, SessionRankingsUpdaterResult>
            (sRUReq, SessionUpdateRankings, LogLevel.Debug, nameof(EnqueueSessionRankings));

         SessionRankingsUpdaterResult res = new()
         {
            Success = result,
            Errors = result? new List<string>() : new List<string>() { "Data for EnqueueSessionRankings could not be enqueued." }
         };

         return res;
      }

      public virtual BoardResultsUpdaterResult
         EnqueueBoardResults(BoardResultsUpdaterRequest bRUReq)
      {
         DebugLogger.Debug($"{nameof(BCSApiClient)}.{nameof(EnqueueBoardResults)}:  {bRUReq.boardresults.Count}");

         bool result = Enqueue<BoardResultsUpdaterRequest, BoardResultsUpdaterResult>
                  (bRUReq, SessionUpdateBoardResults, LogLevel.Debug, nameof(EnqueueBoardResults));

         BoardResultsUpdaterResult res = new()
         {
            Success = result,
            Errors = result ? new List<string>() : new List<string>() { "Data for EnqueueBoardResults could not be enqueued." }
         };

         return res;
      }

      /// <summary>
      /// Shares the board-results URL and result type, so the upload loop posts it exactly like
      /// EnqueueBoardResults.
      /// </summary>
      public virtual BoardResultsUpdaterResult
         EnqueueBoardPercentages(BoardPercentageUpdaterRequest bRUReq)
      {
         DebugLogger.Debug($"{nameof(BCSApiClient)}.{nameof(EnqueueBoardPercentages)}: {bRUReq.boardresults.Count}");

         bool result = Enqueue<BoardPercentageUpdaterRequest, BoardResultsUpdaterResult>
                  (bRUReq, SessionUpdateBoardResults, LogLevel.Debug, nameof(EnqueueBoardPercentages));

         BoardResultsUpdaterResult res = new()
         {
            Success = result,
            Errors = result ? new List<string>() : new List<string>() { "Data for EnqueueBoardPercentages could not be enqueued." }
         };

         return res;
      }



      /// <summary>
      ///  We enqueue rows here to be picked up by the channel-loop.
      /// </summary>
      /// <param name="tCUReq"></param>
      public virtual TdCallResult
         EnqueueTdCalls(TdCallRequest tCUReq)
      {
         DebugLogger.Debug($"{nameof(BCSApiClient)}.{nameof(EnqueueTdCalls)}: {tCUReq.tdCalls.Count}");

         bool result = Enqueue<TdCallRequest, TdCallResult>
                  (tCUReq, SessionTDCalls, LogLevel.Debug, nameof(EnqueueTdCalls));


         TdCallResult res = new()
         {
            Success = result,
            Errors = result ? new List<string>() : new List<string>() { "Data for EnqueueTdCalls could not be enqueued." }
         };

         return res;
      }

      public virtual void SetLogLevel(LogLevel logLevel, String regex)
      {
      }

      public virtual async Task<SlowResponseResult> SlowResponseAsync()
      {
         var result = await GetAsync<SlowResponseResult>(SessionSlowResponse);
         return result;
      }

      /// <summary>
      /// The endpoint path doubles as the log description.
      /// </summary>
      public virtual async Task<RetrieveOnlineSessionsResult> GetOnlineSessionsAsync(RetrieveOnlineSessionsRequest request)
      {
         var req = Encode(request, SessionRetrieveOnlineEvents, LogLevel.Debug);
         var response = await PostAsync<RetrieveOnlineSessionsResult>(req, SessionRetrieveOnlineEvents);

         return response;
      }

      /// <summary>
      /// Sends the session key as a GET query: the anonymous object is serialized to JSON and
      /// placed, URL-encoded, in the sessionDTO parameter next to resultQueue.
      /// </summary>
      public virtual async Task<SessionBoardResultsRetrievalResult> GetOnlineBoardResultsAsync(SessionBoardResultsRetrievalRequest request)
      {
         var sessionDTO = new
         {
            internalid = request.internalid,
            clubNumber = request.clubNumber,
            verificationCode = request.verificationCode
         };

         // ParseQueryString on an empty string yields an empty collection whose ToString joins
         // name=value pairs with '&' and URL-encodes them, so braces and quotes in the JSON become
         // percent escapes.
         var nameValue = HttpUtility.ParseQueryString(string.Empty);
         nameValue["sessionDTO"] = JsonConvert.SerializeObject(sessionDTO);
         nameValue["resultQueue"] = request.resultQueue;
         string query = nameValue.ToString();

         var response = await GetAsync<SessionBoardResultsRetrievalResult>(SessionRetrieveBoardResults + "?" + query);

         return response;
      }

      /// <summary>
      /// Uses the same query scheme as GetOnlineBoardResultsAsync, with players and boardResults as
      /// extra parameters.
      /// </summary>
      public virtual async Task<SessionOnlineDataRetrievalResult> RetrieveOnlineDataAsync(SessionOnlineDataRetrievalRequest request)
      {
         var sessionDTO = new
         {
            internalid = request.internalid,
            clubNumber = request.clubNumber,
            verificationCode = request.verificationCode
         };

         var nameValue = HttpUtility.ParseQueryString(string.Empty);

         nameValue["sessionDTO"] = JsonConvert.SerializeObject(sessionDTO);
         nameValue["players"] = request.players;
         nameValue["boardResults"] = request.boardResults;

         string query = nameValue.ToString();

         string path = SessionRetrieveOnlineData + "?" + query;
         var response = await GetAsync<SessionOnlineDataRetrievalResult>(path);

         return response;
      }

      /// <summary>
      /// Sent at once, not queued.
      /// </summary>
      public virtual async ValueTask<SessionInitializeOnlineEventResult> InitializeOnlineEventAsync(SessionInitializeOnlineEventRequest request)
      {
         var req = Encode(request, SessionInitializeOnlineEvent, LogLevel.Debug);
         var response = await PostAsync<SessionInitializeOnlineEventResult>(req, nameof(SessionInitializeOnlineEventRequest));

         return response;
      }

      #endregion model management

      #region helpers

      /// <summary>
      /// Sends a GET with a new HttpClient while holding the server gate. Every failure returns a
      /// TResponse with Success false: a gate timeout or any exception gives 'Time-out' with a
      /// TimeoutException, and a non-OK status gives the reason phrase. TimeOutInSeconds is not
      /// applied here, so the HttpClient default timeout holds.
      /// </summary>
      private async Task<TResponse> GetAsync<TResponse>(string resource)
      where TResponse : CommunicationResult, new()
      {
         if (!await GetServerAccessAsync())
         {
            TResponse response = new()
            {
               Success = false,
               Errors = new() { "Time-out" },
               Exception = new TimeoutException()
            };

            return response;
         }

         // This check comes after the gate is acquired, so the gate must still be released;
         // returning here skips the try/finally below, so access is released explicitly on this path.
         if (_internalCancellationTokenSource.IsCancellationRequested)
         {
            TResponse response = new()
            {
               Success = false,
               Errors = new() { "Cancellation requested" },
               Exception = new TimeoutException()
            };

            ReleaseServerAccess();
            return response;
         }


         try
         {
            using HttpClient httpClient = new();

            string requestUri = Endpoint + "/" + resource;
            HttpRequestMessage httpRequest = new(HttpMethod.Get, requestUri);

            var httpResponse = await httpClient.SendAsync(httpRequest, _internalCancellationTokenSource.Token);

            // The body is read before the status check, so it can be byte-logged even for error
            // responses.
            string responseContent = await httpResponse.Content.ReadAsStringAsync(_internalCancellationTokenSource.Token);

            // Shares IsApiAliveAsync's counter, so GET bytes are logged only while that counter is
            // at zero or below.
            if (LogBytes && (_getLogCounter <= 0))
            {
               AppApiByteLogger.Debug("Request: " + requestUri);
               AppApiByteLogger.Debug("Response: " + typeof(TResponse).Name);
               AppApiByteLogger.Trace(responseContent);
            }

            if (httpResponse.StatusCode != HttpStatusCode.OK)
            {
               TResponse response = new()
               {
                  Success = false,
                  Errors = new(1) { httpResponse.ReasonPhrase }
               };


               return response;
            }


            // Returns null if the body is the JSON literal null.
            TResponse res = JsonConvert.DeserializeObject<TResponse>(responseContent);
            return res;
         }
         catch (Exception e)
         {
            // Any exception, including cancellation and network errors, is reported as a time-out.
            CompositeErrorLogger.Error(e);
            TResponse response = new()
            {
               Success = false,
               Errors = new() { "Time-out" },
               Exception = new TimeoutException()
            };

            return response;
         }
         finally
         {
            // Releases the gate on every path that reached the try, including the returns inside
            // it.
            ReleaseServerAccess();
         }
      }

      /// <summary>
      /// Attempts to enqueue a request for later processing.
      /// </summary>
      /// <returns>True if successful.</returns>
      private bool Enqueue<TRequest, TResponse>(TRequest request, string resource,
                                                LogLevel logLevel,
                                                [CallerMemberName] string caller = "")
      where TRequest : CommunicationRequest
      where TResponse : CommunicationResult, new()
      {
         // A missing writer is treated as a usage error and thrown, while a full or completed
         // channel only yields false.
         if (_channelWriter == null)
            throw new InvalidOperationException("The _channelWriter must be initialized before enqueueing.");

         // encode data for later processing
         var httpRequest = Encode(request, resource, logLevel);

         // The request was serialized before queuing, so later changes to the request object do
         // not affect what is sent. The new TResponse carries no data and serves only as the
         // dispatch key. TryWrite never waits; it returns false when the channel is full or
         // completed.
         var result = _channelWriter.TryWrite((httpRequest, (CommunicationResult)new TResponse())); // synchronous

         if (!result)
            CompositeErrorLogger.Error("Enqueuing data from " + caller + " failed.");

         return result;
      }

      /// <summary>
      /// Builds a POST to Endpoint/resource with the JSON body, gzip-compressed when its length
      /// exceeds CompressionThreshold. Example: with a threshold of 1024, an 800-character body
      /// goes as UTF-8 StringContent and a 5000-character one as gzip. With the default of 0, any
      /// non-empty body is compressed.
      /// </summary>
      private HttpRequestMessage Encode<TRequest>(TRequest request, string resource, LogLevel logLevel) where TRequest : CommunicationRequest
      {
         // Verbose calls, such as the frequent alive check, log at trace level so they stay out of
         // debug output.
         if (logLevel == LogLevel.Verbose)
            DebugLogger.Trace("Encoding for endpoint: " + Endpoint + ", Action: " + resource);
         else
            DebugLogger.Debug("Encoding for endpoint: " + Endpoint + ", Action: " + resource);

         if (LogBytes)
            AppApiByteLogger.Trace("Encoding for endpoint: " + Endpoint + ", Action: " + resource); ;
         string plainStringContent = JsonConvert.SerializeObject(request);


         HttpRequestMessage httpRequest = new(HttpMethod.Post, Endpoint + "/" + resource);

         // Length is counted in UTF-16 characters of the JSON string, not in encoded bytes.
         if (plainStringContent.Length > CompressionThreshold)
         {
            byte[] outByte = GetGZipCompressedString(plainStringContent);
            MemoryStream outStream = new(outByte);
            // Content-Encoding is added on the content headers, and the content type is set
            // explicitly because a StreamContent has none by default.
            var content = new StreamContent(outStream);
            content.Headers.Add("Content-Encoding", "gzip");
            content.Headers.ContentType = new MediaTypeHeaderValue("application/json");
            // Set from the compressed bytes, so the declared length matches the body actually
            // sent.
            content.Headers.ContentLength = outStream.Length;
            httpRequest.Content = content;

            if (LogBytes)
            {
               AppApiByteLogger.Trace("   Gzipped content(as base64 string): " + Convert.ToBase64String(outByte));
               // The readable copy is the uncompressed JSON, broken into lines by
               // FormattedRequest.
               AppApiByteLogger.Trace("   Uncompressed: " + Environment.NewLine + FormattedRequest(plainStringContent));
            }
         }
         else
         {
            var content = new StringContent(plainStringContent, Encoding.UTF8, "application/json");
            httpRequest.Content = content;

            if (LogBytes)
            {
               AppApiByteLogger.Trace("   " + plainStringContent);
            }
         }

         return httpRequest;
      }


      /// <summary>
      /// Posts a JSON request to the server and deserializes the response.
      /// </summary>
      /// <remarks>
      /// Obtains server access before sending any request.
      /// </remarks>
      /// <typeparam name="TResponse">Result type of server call.</typeparam>
      /// <param name="httpRequest">The request message.</param>
      /// <param name="requestDescription">Description of the request, used for logging.</param>
      /// <returns>Typed result of the request</returns>
      private async Task<TResponse>
      PostAsync<TResponse>(HttpRequestMessage httpRequest, string requestDescription,
                           LogLevel logLevel = LogLevel.Debug)
      where TResponse : CommunicationResult, new()
      {
         // If the gate cannot be obtained within its timeout, a failed result is returned without
         // sending.
         if (!await GetServerAccessAsync())
         {
            TResponse response = new()
            {
               Success = false,
               Errors = new() { "Time-out" },
               Exception = new TimeoutException()
            };

            return response;
         }

         // As in GetAsync, this early return skips the finally block, so the gate is released here.
         if (_internalCancellationTokenSource.IsCancellationRequested)
         {
            TResponse response = new()
            {
               Success = false,
               Errors = new() { "Cancellation requested" },
               Exception = new TimeoutException()
            };

            ReleaseServerAccess();
            return response;
         }

         try
         {
            var resource = httpRequest.RequestUri;
            using HttpClient client = new();
            // A new client per call lets the timeout follow TimeOutInSeconds each time. A
            // timed-out send throws and is caught below as an external error.
            client.Timeout = TimeSpan.FromSeconds(TimeOutInSeconds);
            if (LogBytes)
            {
               AppApiByteLogger.Debug("Now sending " + requestDescription + " request.");
            }

            var httpResponse = await client.SendAsync(httpRequest, _internalCancellationTokenSource.Token);

            // For non-OK responses the body is still read, but only for byte logging; the result
            // carries just the reason phrase.
            if (httpResponse.StatusCode != HttpStatusCode.OK)
            {
               TResponse response = new()
               {
                  Success = false,
                  Errors = new() { httpResponse.ReasonPhrase ?? "" }
               };

               string responseContent = await httpResponse.Content.ReadAsStringAsync(_internalCancellationTokenSource.Token);

               if (LogBytes)
               {
                  AppApiByteLogger.Debug("Response (" + typeof(TResponse).Name + ")");
                  AppApiByteLogger.Trace("  " + responseContent);
               }

               CompositeErrorLogger.Error($"{resource} rejected by the server: {httpResponse.StatusCode}: '{httpResponse.ReasonPhrase}'");


               return response;
            }

            var responseContent2 = await httpResponse.Content.ReadAsStringAsync(_internalCancellationTokenSource.Token);

            if (LogBytes)
            {
               AppApiByteLogger.Debug("Response (" + typeof(TResponse).Name + ")");
               AppApiByteLogger.Trace("  " + responseContent2);
            }

            // A body of JSON null becomes a failed result instead of a null return.
            var res = JsonConvert.DeserializeObject<TResponse>(responseContent2) ?? new() { Success = false };
            res.ConvertResult();

            // Server-side failures are logged one line per error, each prefixed with a dash.
            if (!res.Success)
            {
               CompositeErrorLogger.Error($"Processing '{resource}' failed:");
               foreach (var s in res.Errors)
                  CompositeErrorLogger.Error("   -" + s);
            }
            else if (logLevel == LogLevel.Verbose)
            {
               DebugLogger.Trace($"Processing '{resource}' succeeded.");
            }

            return res;
         }
         catch (Exception e)
         {
            // Cancellation, HttpClient timeouts and parse errors all end here as a failed result
            // carrying the exception.
            CompositeErrorLogger.Error(e);
            TResponse response = new()
            {
               Success = false,
               Errors = new() { "External error: " + e.Message },
               Exception = e
            };

            return response;
         }
         finally
         {
            // Pairs with the successful GetServerAccessAsync above on every path through the try.
            ReleaseServerAccess();
         }
      }

      /// <summary>
      /// Only used for log output: breaks lines after brackets and after '},' so large arrays are
      /// readable. Brackets inside string values are split too.
      /// </summary>
      private string FormattedRequest(string request)
      {
         request = request.Replace("[", "[" + Environment.NewLine);
         request = request.Replace("]", "]" + Environment.NewLine);
         request = request.Replace("},", "}," + Environment.NewLine);
         return request;
      }

      /// <summary>
      /// Compress the request string using gzip. Returns compressed binary as a byte array.
      /// </summary>
      /// <param name="input">string to be compressed</param>
      private byte[] GetGZipCompressedString(string input)
      {
         using MemoryStream outStream = new();
         byte[] inByteArray = Encoding.UTF8.GetBytes(input);
         // The inner using disposes the GZipStream before ToArray, which flushes the remaining
         // compressed data and the gzip footer; without it the array would be truncated. ToArray
         // still works after the GZipStream has closed the MemoryStream.
         using (GZipStream zipStream = new(outStream, CompressionMode.Compress))
         {
            zipStream.Write(inByteArray, 0, inByteArray.Length);
         }

         return outStream.ToArray();
      }



      /// <summary>
      /// Passes a null timeout through unless the caller supplies one; the gate was built with the
      /// 1000 ms timeout. CallerMemberName supplies the calling method's name.
      /// </summary>
      protected Task<bool> GetServerAccessAsync(int? timeOutInMs = null,
                                              [CallerMemberName] string caller = "")
      => _gate.GetServerAccessAsync(timeOutInMs, caller);

      protected void ThrowOnUnlockedServer() => _gate.ThrowOnUnlockedServer();

      protected void ReleaseServerAccess() => _gate.ReleaseServerAccess();

      private void LogServerLockFailure(string caller, string reason)
      {
         CompositeErrorLogger.Warn(GetType().Name + "." + caller + " could not lock server.");
      }

      private CancellationToken? GetCancellationToken()
      {
         return _internalCancellationTokenSource?.Token;
      }

      #endregion
   }
}
