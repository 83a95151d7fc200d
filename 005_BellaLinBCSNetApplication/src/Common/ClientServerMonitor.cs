/*
 * Coordinates seat-level player corrections with the local event database, the connected
 * Bridgemate servers and the scoring program's data connector. A player assignment or removal is
 * written to the database through the writer first, then pushed to the servers through the shared
 * server communicator, and, for removals, reported to the scoring program. The reader, writer and
 * event id come from delegates that are called again on every access, so a replaced database is
 * picked up without rebuilding the monitor. The section mapping is read once and cached until
 * SetClientDataPath clears it. The collection of server communicators can be changed at run time,
 * which changes where later pushes go.
 */
using BackgroundUpdater;
using BellaLin.Bridge.Net5.ScoreCalculation;
using BellaLin.Bridgemate.DataConnector.ScoringProgramClient;
using BellaLin.Bridgemate.DataConnectorClasses;
using BellaLin.Bridgemate.DataConnectorClasses.Communication;
using BellaLin.Bridgemate.DataConnectorClasses.Interfaces;
using BellaLin.Bridgemate.DataConnectorClasses.SharedDTO;
using BellaLin.Bridgemate3.Client.Net;
using BellaLin.Bridgemate3.Infrastructure.Common;
using BellaLin.Bridgemate3.Infrastructure.Extensions;
using BellaLin.Bridgemate3.Infrastructure.Interfaces;
using static BellaLin.Bridgemate3.Infrastructure.ValueTypes.ServerInfo;
using BellaLin.Framework.Net5.Extensions;
using BellaLin.Framework.Net5.Interfaces;
using BellaLin.Framework.Net5.Logging;
using System.Collections.Concurrent;
using BM3Infrastructure.Enums;
using System.Diagnostics.CodeAnalysis;
using Microsoft.Win32;
using BellaLin.BCS.Net.Application.Common.Settings;
using BellaLin.Bridgemate3.Infrastructure.ValueTypes;
using BellaLin.Bridgemate3.Infrastructure.Models;
using BellaLin.Bridgemate3.Infrastructure.Models.CommunicationResults;
using BellaLin.Bridgemate3.Infrastructure.Models.EventQueue;
using BellaLin.Framework.Net5;
using Microsoft.VisualBasic;
using System.Text.Json;

namespace BellaLin.BCS.Net.Application.Common
{
    public partial class ClientServerMonitor
    {
        private readonly IScoreSettings _scoreSettings;
        private readonly PlayerNameResolver _nameResolver;
        /// <summary>
        /// Cached section mapping: null until GetSectionMapping first reads it, and reset to null
        /// by SetClientDataPath so that a new data path is read again.
        /// </summary>
        private SectionModelMapping? _sectionMapping;
        /// <summary>
        /// Null while no data connector has been set; the DataConnectorClient getter then returns
        /// an empty client in its place.
        /// </summary>
        private IBcsDataConnectorClient? _bcsDataConnectorClient;

        /// <summary>
        /// Called on every use of BwsReader, so the reader is never held by this class.
        /// </summary>
        private readonly Func<IBwsReader?> _getReader;
        private readonly Func<IBwsWriter?> _getWriter;
        protected readonly Func<string?> _getEventId;
        private readonly ServerCommunicator _serverCommunicator;

        public MonitoringErrorCollector MonitoringErrors { get; } = new MonitoringErrorCollector();

        /// <summary>
        /// Keyed by scoring-group string; built with a limit of 3.
        /// </summary>
        private readonly AttemptCounter<string> _scoringGroupUpdateAttempts = new AttemptCounter<string>(3);
        /// <summary>
        /// Keyed by server type; built with a limit of 3.
        /// </summary>
        private readonly AttemptCounter<BridgemateServerType> _boardResultWriteAttempts = new AttemptCounter<BridgemateServerType>(3);

        /// <summary>
        /// Per server, the ids of the event-queue items already handled from batches not yet
        /// acknowledged; the server delivers them again, and they are then skipped.
        /// </summary>
        public Dictionary<BridgemateServerType, HashSet<int>> HandledEventQueueItems { get; } = new();
        private int _participationStorageAttempts = 0;
        private int _movementUpdateAttempts = 0;

        /// <summary>
        /// Concurrent stack, so handrecord items can be pushed from several threads and are taken
        /// last-in first-out.
        /// </summary>
        private ConcurrentStack<HandrecordBoardEventQueueItem> _newHandrecordEventqueueItems = new ConcurrentStack<HandrecordBoardEventQueueItem>();

        #region Constructors aa settings
        /// <summary>
        /// All arguments except the loggers are required and throw ArgumentNullException when null.
        /// </summary>
        public ClientServerMonitor(
            Func<string?> getEventId,
            Func<IBwsReader?> getReader,
            Func<IBwsWriter?> getWriter,
            ServerCommunicator communicator,
            IScoreSettings scoreSettings,
            ILoggingService? errorLogger = null, ILoggingService? debugLogger = null, ILoggingService? performanceLogger = null)
        {
            this._scoreSettings = scoreSettings ?? throw new ArgumentNullException(nameof(scoreSettings));
            this._serverCommunicator = communicator ?? throw new ArgumentNullException(nameof(communicator));
            _getReader = getReader ?? throw new ArgumentNullException(nameof(getReader));
            _getWriter = getWriter ?? throw new ArgumentNullException(nameof(getWriter));
            // The delegates are stored before the name resolver is built, because _getReader is
            // passed to it by value and would otherwise be null.
            _getEventId = getEventId ?? throw new ArgumentNullException(nameof(getEventId));
            // The resolver asks only the Bridgemate 3 server for players it cannot find locally.
            this._nameResolver = new PlayerNameResolver(_getReader, playerNumber => _serverCommunicator.GetPlayerFromServerAsync(playerNumber, BridgemateServerType.Bm3));
            // A logger left null falls back to the logger of that name from LoggingProvider.
            ErrorLogger = errorLogger ?? LoggingProvider.GetLogger("ErrorLogger");
            DebugLogger = debugLogger ?? LoggingProvider.GetLogger("DebugLogger");
            PerformanceLogger = performanceLogger ?? LoggingProvider.GetLogger("PerformanceLogger");
        }

        /// <summary>
        /// Registers a player at a seat: writes the player (by name, or by number only) and, when a name
        /// is given, also pushes the player to every server with a persistent player store.
        /// </summary>
        public async Task<(CommunicationResult Result, string Message, PlayerRegistrationRecord RecordKey)> AssignPlayerToSeatAsync(
            string sessionGuid, string sectionLetters, int tableNumber, int roundNumber, B3I_Direction position,
            string? playerNumber, string firstName, string lastName,
            IEnumerable<BridgemateServerType> serverFilter,
            PlayerCorrectionScope scope = PlayerCorrectionScope.Auto)
        {
            // True when either part has visible text, for example first "" and last "Smith"; null
            // parts concatenate to "", so two nulls give false.
            bool hasName = (firstName + lastName).IsNullOrWhiteSpace() == false;

            // A null number counts as empty.
            if ((playerNumber ?? "").IsNullOrWhiteSpace())
            {
                // No number supplied: derive the number deterministically from the seat.
                if (!hasName) return (CommunicationResult.NotSucceeded, "Neither a player number nor a name was provided.", null);
                // Round 0 or below becomes round 1 for generating the number only, for example
                // round 0 gives the number for round 1. The queue items below still carry the
                // original roundNumber.
                playerNumber = PlayerNumberRules.GenerateForSeat(sectionLetters, tableNumber, Math.Max(1, roundNumber), position);
            }

            if (hasName)
            {
                //the name is given: write the named identity.
                var setPlayerDataQueueItem = new SetPlayerDataEventQueueItem(sessionGuid, -1, B3I_Source.BCSCentralCommunicationServer, sectionLetters, tableNumber, B3I_Direction.fromNS, roundNumber, B3I_Moment.Changed, playerNumber, position, firstName, lastName) { Scope = scope };

                (CommunicationResult result, string message) = await HandlePlayerDataEventQueueItemsAsync([setPlayerDataQueueItem], serverFilter);

                // Chosen by HasPersistentPlayerStore alone, independently of serverFilter.
                List<BridgemateServerType> bm3Servers = _serverCommunicator.Communicators.Where(c => c.HasPersistentPlayerStore).Select(c => c.ServerType).ToList();
                // With no such server, the player push is skipped and only the seat write is done.
                if (bm3Servers.Any())
                {
                    // Uses the number as given, or as generated from the seat above.
                    PlayerModel player = new PlayerModel(playerNumber, B3I_Source.BCSCentralCommunicationServer) { FirstName = firstName, LastName = lastName };
                    // The outcome of this push is not reflected in the returned result, which
                    // comes from the seat write only.
                    await _serverCommunicator.InitializePlayersAsync(new PlayerListModel([player]), bm3Servers);
                }

                return (result, message, new PlayerRegistrationRecord(setPlayerDataQueueItem));
            }
            else
            {
                //no name is given: write only the player number, keeping any known name.
                var setPlayerNumberQueueItem = new SetPlayerNumberEventQueueItem(sessionGuid, -1, B3I_Source.BCSCentralCommunicationServer, sectionLetters, tableNumber, B3I_Direction.fromNS, roundNumber, B3I_Moment.Changed, playerNumber, position) { Scope = scope };
                (CommunicationResult result, string message) = await HandlePlayerNumberEventQueueItemsAsync([setPlayerNumberQueueItem], serverFilter);
                // The record keeps the first and last name passed in, even though they hold no
                // visible text on this path.
                return (result, message, new PlayerRegistrationRecord(setPlayerNumberQueueItem, firstName, lastName));
            }
        }

        /// <summary>
        /// Removal counterpart of <see cref="AssignPlayerToSeatAsync"/>: empty the seat(s) in the database
        /// and propagate the disappearance to the servers and the scoring program. Each emptied seat is
        /// pushed separately. Returns the participations that were removed.
        /// </summary>
        /// <remarks>
        /// The database is always emptied first; failures to tell the servers or the scoring program are
        /// reported but never change what is saved.
        /// </remarks>
        public async Task<(CommunicationResult Result, string Message, List<ParticipationModel> Removed)> RemovePlayerFromSeatAsync(
            string sessionGuid, string sectionLetters, int tableNumber, int roundNumber, B3I_Direction position,
            IEnumerable<BridgemateServerType> serverFilter,
            PlayerCorrectionScope scope = PlayerCorrectionScope.Auto)
        {
            //An empty number is interpreted as an erasure.
            var setPlayerNumberQueueItem = new SetPlayerNumberEventQueueItem(sessionGuid, -1, B3I_Source.BCSCentralCommunicationServer, sectionLetters, tableNumber, B3I_Direction.fromNS, roundNumber, B3I_Moment.Changed, string.Empty, position) { Scope = scope };

            // The database is written synchronously, before any server is contacted.
            PlayerWriteResult write = BwsWriter.RemovePlayerFromSeat(setPlayerNumberQueueItem);
            if (!write.Succeeded)
            {
                //Nothing was removed from the database, so it would be wrong to propagate anything.
                string failure = $"{nameof(RemovePlayerFromSeatAsync)}: database write failed ({write.Result}) for {setPlayerNumberQueueItem}; nothing is pushed.";
                // The warning goes to both the composite error log and the name log.
                CompositeErrorLogger.Warn(failure);
                NameLogger.Warn(failure);
                // Returns the writer's own result code and an empty removed list.
                return (write.Result, failure, []);
            }

            // An empty seat ends the call as a success without contacting any server or the
            // scoring program.
            if (!write.Participations.Any()) return (CommunicationResult.Succeeded, string.Empty, []);   // nobody there

            // Materialised once so the same filter list is reused for every seat in the loop.
            List<BridgemateServerType> allowedServers = serverFilter.ToList();
            List<string> failures = [];

            // Each removed participation gets its own delete call, so one failing seat does not
            // stop the others.
            foreach (ParticipationModel seat in write.Participations)
            {
                //IsDatabaseUpdate: false, because the database has already been emptied.
                List<ServerUpdatedResult> cleanUpResults = await _serverCommunicator.DeleteParticipationsAsync(
                    seat.SectionLetterId, seat.TableNumberId, seat.RoundId, seat.Position, false, allowedServers);

                // Success, NoServerMatch and RoundProhibited are not counted as failures. Every
                // other result code is listed as a failure.
                failures.AddRange(cleanUpResults
                    .Where(r => r.ResultCode != ResultCode.Success && r.ResultCode != ResultCode.NoServerMatch && r.ResultCode != ResultCode.RoundProhibited)
                    .Select(r => $"Server {r.ServerType} did not clear {seat.SectionLetterId}{seat.TableNumberId} " +
                                 $"round {seat.RoundId} {seat.Position}: {r.ResultCode}."));
            }

            // Derived view: the scoring program.
            if (IsDataConnectorInUse)
            {
                // Maps each section to the session guid that the scoring program expects.
                SectionModelMapping sectionMapping = await GetSectionMapping();
                // Sections listed here have participations recorded for rounds after the first.
                IReadOnlySet<string> explicitSections = BwsReader.GetSectionLettersWithExplicitParticipations();

                // Round 0 and 1 removals are always sent. A later round is sent only for a listed
                // section, so section A round 3 is dropped unless A is in the set. Grouping on
                // section, table, round and position keeps one DTO per seat.
                var dtos = write.Participations
                    .Where(seat => seat.RoundId <= 1 || explicitSections.Contains(seat.SectionLetterId))
                    .GroupBy(seat => (seat.SectionLetterId, seat.TableNumberId, seat.RoundId, seat.Position))
                    .Select(group => group.First())
                    .Select(seat => new ParticipationDTO
                    {
                        SessionGuid = sectionMapping.GetSessionGuid(seat.SectionLetterId),
                        SectionLetters = seat.SectionLetterId,
                        TableNumber = seat.TableNumberId,
                        RoundNumber = seat.RoundId,
                        Direction = seat.Position.ToDTOTableDirection(),
                        IsRemoval = true
                    })
                    .ToList();

                // One send per session guid, because SendParticipationsAsync takes a single
                // session key.
                foreach (var sessionGroup in dtos.GroupBy(dto => dto.SessionGuid))
                {
                    BcsResponse response = await DataConnectorClient.SendParticipationsAsync(sessionGroup, sessionGroup.Key);

                    // Any response type other than Participation is counted as a failure, and its
                    // payload is read as a JSON string for the message.
                    if (response.DataType != DataConnectorResponseData.Participation)
                    {
                        failures.Add("The scoring program was not told of the removal: '" +
                                     JsonSerializer.Deserialize<string>(response.SerializedData) + "'.");
                    }
                }
            }

            // A failure here does not undo the database removal. The removed participations are
            // still returned together with ServerWritingFailed.
            if (failures.Any())
            {
                // All failure texts are joined into one message separated by spaces.
                string message = string.Join(" ", failures);
                CompositeErrorLogger.Warn($"{nameof(RemovePlayerFromSeatAsync)}: " + message);
                NameLogger.Warn($"{nameof(RemovePlayerFromSeatAsync)}: " + message);
                return (CommunicationResult.ServerWritingFailed, message, write.Participations);
            }

            return (CommunicationResult.Succeeded, string.Empty, write.Participations);
        }

        /// <summary>
        /// Resolves a player number to a player, optionally confirming it against the connected
        /// central server.
        /// </summary>
        public Task<PlayerModel?> ResolvePlayerByNumberAsync(string playerNumber, bool useBm3ServerLookup)
            => _nameResolver.ResolveNumberAsync(playerNumber, useBm3ServerLookup);

        /// <summary>
        /// Synchronous batch counterpart of <see cref="ResolvePlayerByNumberAsync"/>.
        /// </summary>
        public Dictionary<string, PlayerModel?> ResolvePlayerNumbers(IEnumerable<string> playerNumbers)
            => _nameResolver.ResolveNumbers(playerNumbers);

        /// <summary>
        /// Wraps the single communicator in a new ServerCommunicator and uses the shared
        /// ScoreSettingsManager instance.
        /// </summary>
        public ClientServerMonitor(
            Func<string?> getEventId,
            Func<IBwsReader?> getReader,
            Func<IBwsWriter?> getWriter,
            IServerCommunication specificCommunicator,
            ILoggingService? errorLogger = null, ILoggingService? debugLogger = null, ILoggingService? performanceLogger = null)
            : this(getEventId, getReader, getWriter, new ServerCommunicator([specificCommunicator]), ScoreSettingsManager.Instance, errorLogger, debugLogger, performanceLogger) { }

        public void SetClientDataPath(string dataPath, bool forceScoringFileCheck = false)
        {
            // Cleared first so the next GetSectionMapping reads from the new path and not from the
            // old database.
            _sectionMapping = null;
            BwsReader.InitializeDatabase(dataPath, forceScoringFileCheck);
            BwsWriter.InitializeDatabase(dataPath, forceScoringFileCheck);
        }
        #endregion

        public string? CurrentEventGuid => _getEventId();

        public async Task<SectionModelMapping> GetSectionMapping()
        {
            // Runs on the thread pool. The first result is stored by ??= and returned on later
            // calls without reading again.
            return await Task.Run<SectionModelMapping>(() => _sectionMapping ??= BwsReader.GetSectionMapping(true));
        }

        /// <summary>
        /// Depends on whichever client the getter returns, which is an empty client when none has
        /// been set.
        /// </summary>
        public bool IsDataConnectorInUse => !DataConnectorClient.IsDummy;

        public IBcsDataConnectorClient DataConnectorClient
        {
            // When no client is set, a new empty client is created on every read, not stored.
            get { return _bcsDataConnectorClient ?? new EmptyBcsDataConnectorClient(); }
            set
            {
                // A null client is rejected, so the field can only go back to null by never being
                // set.
                if (value is null) throw new ArgumentNullException();

                // The previous client is asked to disconnect without awaiting it, and it is
                // replaced at once.
                _bcsDataConnectorClient?.DisconnectAsync();
                _bcsDataConnectorClient = value;
            }
        }

        /// <summary>
        /// Calls the delegate on every access and throws NullReferenceException, named after the
        /// property, when it yields null.
        /// </summary>
        protected IBwsReader BwsReader => _getReader() ?? throw new NullReferenceException(nameof(BwsReader));

        protected IBwsWriter BwsWriter => _getWriter() ?? throw new NullReferenceException(nameof(BwsWriter));

        protected ServerCommunicator Communicator => _serverCommunicator;

        /// <summary>
        /// Returns whatever the communicator collection's Add reports.
        /// </summary>
        public bool AddCommunicator(IServerCommunication communicator) => _serverCommunicator.Communicators.Add(communicator);

        /// <summary>
        /// SingleOrDefault throws when two communicators share the server type. The as-cast yields
        /// null when the match is of a different class.
        /// </summary>
        public TServerCommuicator? GetCommunicator<TServerCommuicator>(BridgemateServerType type) where TServerCommuicator : class, IServerCommunication =>
            _serverCommunicator.Communicators.SingleOrDefault(c => c.ServerType == type) as TServerCommuicator;

        /// <summary>
        /// Returns false when no communicator of this type is present; otherwise every communicator
        /// of that type is removed.
        /// </summary>
        public bool RemoveCommunicator(BridgemateServerType serverType)
        {
            if (!_serverCommunicator.Communicators.Any(cm => cm.ServerType == serverType))
            {
                return false;
            }

            _serverCommunicator.Communicators.RemoveRange(_serverCommunicator.Communicators.Where(cm => cm.ServerType == serverType));
            return true;
        }

        public bool HasCommunicator(BridgemateServerType serverType) =>
            _serverCommunicator.Communicators.Any(cm => cm.ServerType == serverType);

        /// <summary>
        /// Awaits nothing real; the close request is cleared synchronously through the writer.
        /// </summary>
        public async Task ResetCloseRequest()
        {
            await Task.CompletedTask;
            BwsWriter.ClearCloseRequest();
        }
    }
}
