/*
 * Sends each request from the application to a set of Bridgemate server communicators and gathers
 * one result per server that was called. Most methods take an optional server-type filter and pick
 * the matching communicators from the shared set. They then either await each call in turn, or
 * start every call first and await them together with Task.WhenAll. Raw (server type, result code,
 * message) tuples become ServerUpdatedResult, ServerInitializationResult or ServerRebootedResult
 * objects, and a failure is recorded as an exception that carries the server's message. The board,
 * board-result and movement reads take no filter and merge the data of every server into one list.
 */
using System.Runtime.CompilerServices;
using BM3Infrastructure.Enums;
using BellaLin.Bridgemate.DataConnector.ScoringProgramClient;
using BellaLin.Bridgemate.DataConnectorClasses;
using BellaLin.Bridgemate2.Client;
using BellaLin.Bridgemate3.Client.Net;
using BellaLin.Bridgemate3.Infrastructure.Extensions;
using BellaLin.Bridgemate3.Infrastructure.Interfaces;
using BellaLin.Bridgemate3.Infrastructure.Models;
using BellaLin.Bridgemate3.Infrastructure.Models.CommunicationResults;
using BellaLin.Bridgemate3.Infrastructure.Models.EventQueue;
using BellaLin.Bridgemate3.Infrastructure.ScoreCalculation;
using BellaLin.Bridgemate3.Infrastructure.ValueTypes;
using static BellaLin.Bridgemate3.Infrastructure.ValueTypes.ServerInfo;
using BellaLin.Framework.Net5.Interfaces;
using BellaLin.Framework.Net5.Logging;

namespace BellaLin.BCS.Net.Application.Common
{
/// <summary>
/// The communicator set is the only instance state; the three loggers are static and shared by
/// every instance.
/// </summary>
public class ServerCommunicator
{
	/// <summary>
	/// Members are kept once by the set's equality, so a communicator passed twice is called once.
	/// A HashSet does not guarantee enumeration order, so the order of entries in every result list
	/// can vary.
	/// </summary>
	private readonly HashSet<IServerCommunication> _communicators;

	private static readonly ILoggingService DebugLogger = LoggingProvider.GetLogger("DebugLogger");
	private static readonly ILoggingService ErrorLogger = LoggingProvider.GetLogger("ErrorLogger");
	/// <summary>
	/// One call on this logger writes the same entry to both the debug and the error log.
	/// </summary>
	private static readonly ILoggingService CompositeErrorLogger = new CompositeLogger(new ILoggingService[] { DebugLogger, ErrorLogger });

	public ServerCommunicator(IEnumerable<IServerCommunication>? communicators = null)
	{
		// A null argument gives an empty set; otherwise the input is copied, so later changes to
		// the caller's sequence do not reach this set.
		if (communicators == null)
			_communicators = new HashSet<IServerCommunication>();
		else
			_communicators = new HashSet<IServerCommunication>(communicators);
	}

	/// <summary>
	/// Returns the live set, not a copy; adding or removing here changes which servers every later
	/// call reaches.
	/// </summary>
	public HashSet<IServerCommunication> Communicators => _communicators;

	/// <summary>
	/// Each read builds a new list, so the caller gets a snapshot of the set at that moment;
	/// together with the next property, every communicator appears in exactly one of the two lists.
	/// </summary>
	public IEnumerable<BridgemateServerType> PartialUpdateSupportingServers => Communicators.Where(c => c.SupportsPartialUpdates).Select(s => s.ServerType).ToList();

	public IEnumerable<BridgemateServerType> NoPartialUpdateSupportingServers => Communicators.Where(c => !c.SupportsPartialUpdates).Select(s => s.ServerType).ToList();

	/// <summary>
	/// A null filter checks all communicators, while an empty filter matches none and yields false.
	/// Example: server A accepts match scores and B does not; filter {B} gives false, and no filter
	/// gives true.
	/// </summary>
	public bool AcceptsMatchScores(IEnumerable<BridgemateServerType>? filter = null) => Communicators.Where(c => filter == null || filter.Contains(c.ServerType)).Any(c => c.AcceptsMatchScores);

	/// <summary>
	/// Servers are queried one after another, not in parallel. A null filter means every server; an
	/// empty filter means none and returns an empty list. Only Item2 of each reply is kept, as
	/// Level.
	/// </summary>
	public async Task<List<BatteryLevelResult>> GetBatteryLevelsAsync(IEnumerable<BridgemateServerType>? filter = null)
	{
		var levels = new List<BatteryLevelResult>();
		foreach (var communicator in _communicators)
		{
			if (filter == null || filter.Contains(communicator.ServerType))
			{
				var level = await communicator.GetBatteryLevelAsync();
				levels.Add(new BatteryLevelResult(communicator.ServerType) { Level = level.Item2 });
			}
		}

		return levels;
	}

	/// <summary>
	/// Unlike the Skip-based methods, an empty filter here selects every communicator. The filter
	/// must not be null, because Any is called on it. Region and channel are Item2 and Item3 of
	/// each reply.
	/// </summary>
	public async Task<List<RegionChannelResult>> GetRegionChannelsAsync(IEnumerable<BridgemateServerType> filter)
	{
		var rcs = new List<RegionChannelResult>();
		foreach (var communicator in _communicators.Where(cm => !filter.Any() || filter.Contains(cm.ServerType)))
		{
			var region = await communicator.GetRegionChannelAsync();
			rcs.Add(new RegionChannelResult(communicator.ServerType) { Region = region.Item2, Channel = region.Item3 });
		}

		return rcs;
	}

	public async Task<(ResultCode, string)> AckNewEventDataAsyncPerServer(BridgemateServerType serverType, int firstEventQueueItemId)
	{
		// SingleOrDefault throws InvalidOperationException if two communicators share this server
		// type.
		var svr = _communicators.SingleOrDefault(c => c.ServerType == serverType);
		// With no matching communicator, nothing is called and ServerNotFound comes back with a
		// readable message.
		if (svr == null)
			return (ResultCode.ServerNotFound, $"No server of type {serverType} is connected.");

		var r = await svr.AckNewEventDataAsync(firstEventQueueItemId);
		return (r.Item2, r.Item3);
	}

	/// <summary>
	/// Both a null and an empty filter mean every communicator; calls run in turn, and only the
	/// result code of each reply is kept.
	/// </summary>
	public async Task<List<ServerConnectedResult>> AckNewEventDataAsync(int firstEventQueueItemId, IEnumerable<BridgemateServerType>? filter = null)
	{
		var results = new List<ServerConnectedResult>();
		foreach (var communicator in _communicators)
			if (filter == null || !filter.Any() || filter.Contains(communicator.ServerType))
			{
				var r = await communicator.AckNewEventDataAsync(firstEventQueueItemId);
				results.Add(new ServerConnectedResult(communicator.ServerType, r.Item2));
			}

		return results;
	}

	/// <summary>
	/// Uses Skip, so a null filter connects every server, but an empty filter connects none and
	/// returns an empty list.
	/// </summary>
	public async Task<List<ServerConnectedResult>> ConnectToServicesAsync(IEnumerable<BridgemateServerType>? filter = null)
	{
		var results = new List<ServerConnectedResult>();
		foreach (var communicator in _communicators)
			if (!Skip(communicator, filter))
			{
				var r = await communicator.ConnectToServiceAsync();
				results.Add(new ServerConnectedResult(communicator.ServerType, r.Item2));
			}

		return results;
	}

	/// <summary>
	/// Each heartbeat is awaited in turn; an exception from one stops the loop and the results
	/// gathered so far are lost.
	/// </summary>
	public async Task<List<ServerConnectedResult>> CheckServerConnectionsAsync(IEnumerable<BridgemateServerType>? filter = null)
	{
		var results = new List<ServerConnectedResult>();
		foreach (var communicator in _communicators)
			if (filter == null || !filter.Any() || filter.Contains(communicator.ServerType))
			{
				var r = await communicator.HeartbeatAsync();
				// The heartbeat's flag maps to a code: true gives Success, false gives
				// ServerDidNotRespond.
				var connected = r.Item2 ? ResultCode.Success : ResultCode.ServerDidNotRespond;
				results.Add(new ServerConnectedResult(communicator.ServerType, connected));
			}

		return results;
	}

	/// <summary>
	/// Every call is started inside the loop, so the servers work concurrently.
	/// ConvertToUpdateResults then awaits them together; if any task faults, that await throws and
	/// no list is returned. The same shape is used by the update and delete methods below.
	/// </summary>
	public async Task<List<ServerUpdatedResult>> ResetBridgemateAsync(string? sectionLetterId = null, int? tableNumberId = null, B3I_Direction? direction = null, IEnumerable<BridgemateServerType>? filter = null)
	{
		var tasks = CreateInitTaskList();
		foreach (var communicator in _communicators)
			if (!Skip(communicator, filter))
				tasks.Add(communicator.ResetBridgemateAsync(sectionLetterId, tableNumberId, direction));

		return await ConvertToUpdateResults(tasks);
	}

	public async Task<List<ServerUpdatedResult>> SetWaitForNewRoundInfoAsync(bool waitForNewRoundInfo, string? sectionLetterId, int? tableNumberId = null, IEnumerable<BridgemateServerType>? filter = null)
	{
		var tasks = CreateInitTaskList();
		foreach (var communicator in _communicators)
			if (!Skip(communicator, filter))
				tasks.Add(communicator.SetWaitForNewRoundInfoAsync(waitForNewRoundInfo, sectionLetterId, tableNumberId));
		return await ConvertToUpdateResults(tasks);
	}

	public async Task<List<ServerUpdatedResult>> DeleteBridgeTableAsync(string sectionLetterId = null, int? tableNumberId = null, IEnumerable<BridgemateServerType>? filter = null)
	{
		var tasks = CreateInitTaskList();
		foreach (var communicator in _communicators)
			if (!Skip(communicator, filter))
				tasks.Add(communicator.DeleteBridgeTableAsync(sectionLetterId, tableNumberId));

		return await ConvertToUpdateResults(tasks);
	}

	/// <summary>
	/// Round deletion goes to each communicator's DeleteMovementAsync; startingFromRound and
	/// subsequentDelete are passed on unchanged.
	/// </summary>
	public async Task<List<ServerUpdatedResult>> DeleteRoundAsync(int startingFromRound, string sectionLetterId = "", int? tableNumberId = null, bool subsequentDelete = true, IEnumerable<BridgemateServerType>? filter = null)
	{
		var tasks = CreateInitTaskList();
		foreach (var communicator in _communicators)
			if (!Skip(communicator, filter))
				tasks.Add(communicator.DeleteMovementAsync(startingFromRound, sectionLetterId, tableNumberId, subsequentDelete));

		return await ConvertToUpdateResults(tasks);
	}

	public async Task<List<ServerUpdatedResult>> DeleteParticipationsAsync(string sectionId = "", int? tableNumber = null, int? roundNumber = null, B3I_Direction? position = null, bool deleteSubsequent = false, IEnumerable<BridgemateServerType>? filter = null)
	{
		var tasks = CreateInitTaskList();
		foreach (var communicator in _communicators)
			if (!Skip(communicator, filter))
				tasks.Add(communicator.DeleteParticipationsAsync(sectionId, tableNumber, roundNumber, position, deleteSubsequent));

		return await ConvertToUpdateResults(tasks);
	}

	/// <summary>
	/// Returns null when no communicator has this type; GetBridgemateServer throws if more than one
	/// does.
	/// </summary>
	public async Task<PlayerModel?> GetPlayerFromServerAsync(string playerNumber, BridgemateServerType serverType)
	{
		var communicator = GetBridgemateServer(serverType);
		if (communicator == null)
			return null;
		return await communicator.GetPlayerAsync(playerNumber);
	}

	/// <summary>
	/// There is no filter: every communicator is queried in turn and its results are appended, so
	/// results from different servers are not merged or deduplicated.
	/// </summary>
	public async Task<List<TwinnedBoardResult>> GetBoardResultsAsync(string sectionLetters = "", int? tableNumber = null, int? roundNumber = null, int? boardNumber = null)
	{
		var boardResults = new List<TwinnedBoardResult>();
		foreach (var communicator in _communicators)
			boardResults.AddRange(await communicator.GetBoardResultsAsync(sectionLetters, tableNumber, roundNumber, boardNumber));
		return boardResults;
	}

	/// <summary>
	/// Same pattern as GetBoardResultsAsync: every server in turn, with boards appended into one
	/// BoardListModel.
	/// </summary>
	public async Task<BoardListModel> GetBoardsAsync(string sectionLetterId = "", int? tableNumberid = null, int? roundId = null)
	{
		var boards = new BoardListModel();
		foreach (var communicator in _communicators)
			boards.AddRange(await communicator.GetBoardsAsync(sectionLetterId, tableNumberid, roundId));
		return boards;
	}

	/// <summary>
	/// Movements from every server are appended in set order into one MovementListModel.
	/// </summary>
	public async Task<MovementListModel> GetMovementsAsync(string sectionLetterId = "", int? tableNumberId = null, int? roundId = null)
	{
		var movements = new MovementListModel();
		foreach (var communicator in _communicators)
			movements.AddRange(await communicator.GetMovementsAsync(sectionLetterId, tableNumberId, roundId));

		return movements;
	}

	/// <summary>
	/// A fixed value for this aggregate; SetBarOrderingAsync also uses it as the server type of its
	/// no-match result.
	/// </summary>
	public BridgemateServerType ServerType => BridgemateServerType.ServerCommunicator;

	/// <summary>
	/// Same filter rule as GetRegionChannelsAsync: empty means all, null is not allowed.
	/// ConfigureAwait(false) lets each continuation resume without the captured synchronization
	/// context.
	/// </summary>
	public async Task<List<ServerInfoResult>> GetServerInfosAsync(IEnumerable<BridgemateServerType> filter)
	{
		var infos = new List<ServerInfoResult>();
		foreach (var communicator in _communicators.Where(c => !filter.Any() || filter.Contains(c.ServerType)))
		{
			var info = await communicator.GetServerInfoAsync().ConfigureAwait(false);
			infos.Add(new ServerInfoResult(communicator.ServerType) { ServerInfo = info });
		}

		return infos;
	}

	/// <summary>
	/// Each communicator returns a tuple; the tuple overload of ConvertToInitializationResults
	/// marks a server as initialized when its code does not report HasError.
	/// </summary>
	public async Task<List<ServerInitializationResult>> InitializeBridgemateSettingsAsync(BridgemateSettingsModel singleBridgemateSettings, IEnumerable<BridgemateServerType>? filter = null)
	{
		var tasks = CreateInitResultTaskList();
		foreach (var communicator in _communicators)
			if (!Skip(communicator, filter))
				tasks.Add(communicator.InitializeBridgemateSettingsAsync(singleBridgemateSettings));

		return await ConvertToInitializationResults(tasks);
	}

	public async Task<List<ServerInitializationResult>> InitializeBridgemateSettingsAsync(IBridgemateSettings? settings, string? sectionLetters = null, int? tableNumber = null, IEnumerable<BridgemateServerType>? filter = null)
	{
		// If settings is null, or matches neither interface, no task is added and the result is an
		// empty list.
		var tasks = CreateInitResultTaskList();
		foreach (var communicator in _communicators)
			if (!Skip(communicator, filter))
			{
				// The settings type and the communicator's concrete type decide which call is made.
				// A communicator of the other concrete type gets no task for these settings.
				if (settings is IBridgemate2Settings && communicator is Bridgemate2Communicator)
				{
					tasks.Add(((Bridgemate2Communicator)communicator).InitializeBridgemate2SettingsAsync(sectionLetters, tableNumber, (IBridgemate2Settings)settings));
				}

				if (settings is IBridgemate3Settings && communicator is Bridgemate3Communicator)
				{
					tasks.Add(((Bridgemate3Communicator)communicator).InitializeBridgemate3SettingsAsync((IBridgemate3Settings)settings, sectionLetters, tableNumber));
				}
			}

		return await ConvertToInitializationResults(tasks);
	}

	/// <summary>
	/// Only the section and table are passed on; no settings object is sent to the communicators.
	/// </summary>
	public async Task<List<ServerInitializationResult>> InitializeBridgemateSettingsAsync(string sectionLetters, int? tableNumber = null, IEnumerable<BridgemateServerType>? filter = null)
	{
		var tasks = CreateInitResultTaskList();
		foreach (var communicator in _communicators)
			if (!Skip(communicator, filter))
				tasks.Add(communicator.InitializeBridgemateSettingsAsync(sectionLetters, tableNumber));

		return await ConvertToInitializationResults(tasks);
	}

	/// <summary>
	/// Tuple results go through the HasError-based conversion, so success here depends on that
	/// extension rather than on a fixed list of codes.
	/// </summary>
	public async Task<List<ServerInitializationResult>> InitializeBoardResultsAsync(List<TwinnedBoardResult> boardResults, IEnumerable<BridgemateServerType>? serverFilter = null)
	{
		var tasks = CreateInitTaskList();
		foreach (var communicator in _communicators)
			if (!Skip(communicator, serverFilter))
				tasks.Add(communicator.InitializeBoardResultsAsync(boardResults));

		return await ConvertToInitializationResults(tasks);
	}

	/// <summary>
	/// Communicators already return ServerInitializationResult objects; the overload used here only
	/// awaits them and lists them as they are.
	/// </summary>
	public async Task<List<ServerInitializationResult>> InitializeHandrecordDomainDataAsync(HandRecordListModel handrecords, IEnumerable<BridgemateServerType>? serverFilter = null)
	{
		var tasks = CreateInitResultTaskList();
		foreach (var communicator in _communicators)
			if (!Skip(communicator, serverFilter))
				tasks.Add(communicator.InitializeHandrecordDomainDataAsync(handrecords));

		return await ConvertToInitializationResults(tasks);
	}

	/// <summary>
	/// A null excludedServer compares unequal to every server type, so no server is left out. When
	/// it is set, that server gets no call and no entry.
	/// </summary>
	public async Task<List<ServerUpdatedResult>> UpdateHandrecordDomainDataAsync(HandRecordListModel handrecords, IEnumerable<BridgemateServerType>? includeServerFilter = null, BridgemateServerType? excludedServer = null)
	{
		var tasks = CreateUpdateResultTaskList();

		foreach (var communicator in _communicators)
			if (!Skip(communicator, includeServerFilter))
				if (communicator.ServerType != excludedServer)
					tasks.Add(communicator.UpdateHandrecordDomainDataAsync(handrecords));

		return await ConvertToUpdateResults(tasks);
	}

	/// <summary>
	/// sectionIds is forwarded as given, null included; each communicator decides what a null
	/// section list means.
	/// </summary>
	public async Task<List<ServerInitializationResult>> InitializePlayerDomainDataAsync(PlayerListModel players, ParticipationsListModel participations, bool deleteExistingParticipations, IEnumerable<string>? sectionIds = null, IEnumerable<BridgemateServerType>? serverFilter = null)
	{
		var tasks = CreateInitTaskList();
		foreach (var communicator in _communicators)
			if (!Skip(communicator, serverFilter))
				tasks.Add(communicator.InitializePlayerDomainDataAsync(players, participations, deleteExistingParticipations, sectionIds));
		return await ConvertToInitializationResults(tasks);
	}

	public async Task<List<ServerInitializationResult>> InitializePlayersAsync(PlayerListModel players, IEnumerable<BridgemateServerType>? serverFilter = null)
	{
		var tasks = CreateInitTaskList();
		foreach (var communicator in _communicators)
			if (!Skip(communicator, serverFilter))
				tasks.Add(communicator.InitializePlayersAsync(players));
		return await ConvertToInitializationResults(tasks);
	}

	/// <summary>
	/// The cache is cleared by calling DeleteAllPlayersAsync on each selected server; the outcome
	/// is reported as initialization results.
	/// </summary>
	public async Task<List<ServerInitializationResult>> ClearPlayerCache(IEnumerable<BridgemateServerType>? serverFilter = null)
	{
		var tasks = CreateInitTaskList();
		foreach (var communicator in _communicators)
			if (!Skip(communicator, serverFilter))
				tasks.Add(communicator.DeleteAllPlayersAsync());
		return await ConvertToInitializationResults(tasks);
	}

	public async Task<List<ServerInitializationResult>> UploadExternalPlayerData(List<PlayerModel> players, bool clearFirst, IEnumerable<BridgemateServerType>? serverFilter = null)
	{
		var tasks = CreateInitTaskList();
		foreach (var communicator in _communicators)
			if (!Skip(communicator, serverFilter))
				tasks.Add(communicator.UploadExternalPlayerData(players, clearFirst));
		return await ConvertToInitializationResults(tasks);
	}

	/// <summary>
	/// sectionsToInitialize is forwarded unchanged along with the model.
	/// </summary>
	public async Task<List<ServerInitializationResult>> InitializeTableDomainDataAsync(ModelBasedEventData bm3Model, IEnumerable<string>? sectionsToInitialize = null, IEnumerable<BridgemateServerType>? serverFilter = null)
	{
		var tasks = CreateInitResultTaskList();
		foreach (var communicator in _communicators)
			if (!Skip(communicator, serverFilter))
				tasks.Add(communicator.InitializeTableDomainDataAsync(bm3Model, sectionsToInitialize));

		return await ConvertToInitializationResults(tasks);
	}

	/// <summary>
	/// A null filter polls every server and an empty filter polls none. Servers that are skipped,
	/// uninitialized or paused get no entry, so the list can be shorter than the filter.
	/// </summary>
	public async Task<List<EventQueueItemsResult>> PollNewEventDataPerServer(int? fromId = null, IEnumerable<BridgemateServerType>? filter = null)
	{
		var items = new List<EventQueueItemsResult>();
		foreach (var communicator in _communicators)
			if (filter == null || filter.Contains(communicator.ServerType))
				if (!communicator.IsInitialized)
				{
					DebugLogger.Warn($"{communicator.ServerType} has not yet been initialized.");
					ErrorLogger.Warn($"{communicator.ServerType} has not yet been initialized.");
				}
				else if (communicator.IsPaused)
				{
					DebugLogger.Warn($"{communicator.ServerType} is paused.");
					ErrorLogger.Warn($"{communicator.ServerType} is paused.");
				}
				else
					try
					{
						// Servers are polled one at a time, and fromId is passed to each
						// unchanged.
						var r = await communicator.PollNewEventDataAsync(fromId);
						items.Add(new EventQueueItemsResult(communicator.ServerType) { EventQueueItems = r });
					}
					catch (Exception e)
					{
						CompositeErrorLogger.Error(GetType(), e);
						var r = new EventQueueItemsResult(communicator.ServerType);
						r.SetException(ResultCode.ConversionFailed,e);
						items.Add(r);
					}


		return items;
	}

	/// <summary>
	/// Nothing is sent to any server; the method always completes with NotSupported and an empty
	/// message.
	/// </summary>
	public async Task<(ResultCode, string)> UpdateServerAsync()
	{
		await Task.CompletedTask;

		return (ResultCode.NotSupported, "");
	}

	public async Task<List<ServerRebootedResult>> RebootServersAsync(bool enableMTP = false, IEnumerable<BridgemateServerType>? filter = null)
	{
		var tasks = CreateInitTaskList();
		foreach (var communicator in _communicators)
			if (!Skip(communicator, filter))
			{
				var task = communicator.RebootServerAsync(enableMTP);
				tasks.Add(task);
			}

		// Reboots run concurrently and are awaited together; a faulted task makes this await
		// throw.
		var results = await Task.WhenAll(tasks);

		var initResult = new List<ServerRebootedResult>();
		foreach (var t in results)
		{
			var r = new ServerRebootedResult(t.Item1);
			// Only ResultCode.Success counts as a clean reboot; any other code attaches an
			// exception built from the server's message.
			if (t.Item2 != ResultCode.Success)
				r.SetException(t.Item2, new Exception(t.Item3));
			initResult.Add(r);
		}

		return initResult;
	}

	public async Task<List<ServerRebootedResult>> SoftResetsAsync(IEnumerable<BridgemateServerType>? filter = null)
	{
		var tasks = CreateInitTaskList();

		// A null filter resets every server and an empty filter resets none, the same outcome Skip
		// gives.
		foreach (var communicator in _communicators.Where(c => filter == null || filter.Contains(c.ServerType)))
			tasks.Add(communicator.SoftResetAsync());

		var results = await Task.WhenAll(tasks);
		var initResult = new List<ServerRebootedResult>();
		foreach (var t in results)
		{
			var r = new ServerRebootedResult(t.Item1);
			// Unlike RebootServersAsync, failure here is judged by HasError, not by comparing with
			// Success.
			if (t.Item2.HasError())
				r.SetException(t.Item2, new Exception(t.Item3));
			initResult.Add(r);
		}

		return initResult;
	}

	/// <summary>
	/// Movements and the section mapping go to every selected server concurrently, with one update
	/// result per server.
	/// </summary>
	public async Task<List<ServerUpdatedResult>> UpdateParticipationsAsync(MovementListModel movements, SectionModelMapping sectionMapping, IEnumerable<BridgemateServerType>? filter = null)
	{
		var tasks = CreateInitTaskList();
		foreach (var communicator in _communicators)
			if (!Skip(communicator, filter))
				tasks.Add(communicator.UpdateParticipationsAsync(movements, sectionMapping));

		return await ConvertToUpdateResults(tasks);
	}

	/// <summary>
	/// Every selected server receives the same swap arguments; each server's outcome is reported
	/// separately.
	/// </summary>
	public async Task<List<ServerUpdatedResult>> SwapPlayersAsync(string sectionLetters, int tableNumber, int roundNumber, B3I_ScoringSide scoringSide, SectionModelMapping sectionMapping, IEnumerable<BridgemateServerType>? filter = null)
	{
		var tasks = CreateInitTaskList();
		foreach (var communicator in _communicators)
			if (!Skip(communicator, filter))
				tasks.Add(communicator.SwapPlayersAsync(sectionLetters, tableNumber, roundNumber, scoringSide, sectionMapping));

		return await ConvertToUpdateResults(tasks);
	}

	public async Task<List<ServerUpdatedResult>> UpdateSectionsAsync(SessionListModel events, IEnumerable<BridgemateServerType>? serverFilter = null)
	{
		var tasks = CreateInitTaskList();
		foreach (var communicator in _communicators)
			if (!Skip(communicator, serverFilter))
				tasks.Add(communicator.UpdateSectionsAsync(events));

		return await ConvertToUpdateResults(tasks);
	}

	/// <summary>
	/// Communicators return ServerUpdatedResult directly, so the conversion only collects them.
	/// </summary>
	public async Task<List<ServerUpdatedResult>> UpdateSingleTableDomainDataAsync(BridgeTableModel tableModel, bool isLastUpdate, IEnumerable<BridgemateServerType>? filter = null)
	{
		var tasks = CreateUpdateResultTaskList();
		foreach (var communicator in _communicators)
			if (!Skip(communicator, filter))
				tasks.Add(communicator.UpdateSingleTableDomainDataAsync(tableModel, isLastUpdate));
		return await ConvertToUpdateResults(tasks);
	}

	public async Task<List<ServerUpdatedResult>> UpdateBridgemateSettingsAsync(BridgemateSettingsModel singleBridgemateSettings, IEnumerable<BridgemateServerType>? filter = null)
	{
		var returnList = new List<ServerUpdatedResult>();
		// Runs the initialization path and wraps each ServerInitializationResult in a
		// ServerUpdatedResult, one per server.
		var inits = await InitializeBridgemateSettingsAsync(singleBridgemateSettings, filter);
		foreach (var r in inits)
			returnList.Add(new ServerUpdatedResult(r));
		return returnList;
	}

	public async Task<List<ServerUpdatedResult>> UpdateBoardResultsAsync(List<TwinnedBoardResult> twinnedResults, bool includeBackupResultsForOwnServer, IEnumerable<BridgemateServerType>? filter = null)
	{
		var tasks = CreateInitTaskList();
		foreach (var communicator in _communicators)
			if (!Skip(communicator, filter))
			{
				// Each server gets every result that came from another source. Results it produced
				// itself are sent back only if they are backup scores and
				// includeBackupResultsForOwnServer is set, or if they are flagged suspicious or
				// the suspicion was allayed. So the list differs per communicator and is built
				// inside the loop. A server left with nothing to take is not called (it refuses an
				// empty list) and counts as updated.
				var br = twinnedResults.Where(br => br.Source != communicator.ServerType.ToSource() || (includeBackupResultsForOwnServer && br.IsBackupScore) || br.HasSuspiciousResult || br.HasSuspicionBeenAllayed).ToList();
				// The completed tuple goes through the same conversion, so it becomes a successful
				// ServerUpdatedResult without calling the server.
				tasks.Add(br.Any() ? communicator.UpdateBoardResultsAsync(br) : Task.FromResult((communicator.ServerType, ResultCode.Success, "")));
			}

		return await ConvertToUpdateResults(tasks);
	}

	/// <summary>
	/// The queue item's Source is passed on, so the server that raised the call is skipped.
	/// </summary>
	public async Task<List<ServerUpdatedResult>> UpdateTDCallAsync(CallTDEventQueueItem tDCall, IEnumerable<BridgemateServerType>? filter = null) => await UpdateTDCallAsync(new TDCallModel(tDCall), tDCall.Source, filter);

	public async Task<List<ServerUpdatedResult>> UpdateTDCallAsync(TDCallModel tDCall, B3I_Source source, IEnumerable<BridgemateServerType>? filter = null)
	{
		var tasks = CreateInitTaskList();

		foreach (var communicator in _communicators)
			if (!Skip(communicator, filter))
				if (communicator.ServerType.ToSource() != source)
					tasks.Add(communicator.UpdateTDCall(tDCall));

		return await ConvertToUpdateResults(tasks);
	}

	public async Task<List<ServerUpdatedResult>> UpdateBoardMatchScoresAsync(List<DomainCalculatableBoardResult> matchScores, Dictionary<string, (int, WinnersType)> highestTopAndWinnersPerSection, IEnumerable<BridgemateServerType>? filter = null)
	{
		var tasks = CreateInitTaskList();

		foreach (var communicator in _communicators)
			if (!Skip(communicator, filter))
				if (communicator.AcceptsMatchScores)
					tasks.Add(communicator.UpdateBoardMatchscores(matchScores, highestTopAndWinnersPerSection));

		return await ConvertToUpdateResults(tasks);
	}

	public async Task<List<ServerUpdatedResult>> UpdateRankingsAsync(ParticipantListModel participants, IEnumerable<BridgemateServerType>? filter = null)
	{
		var tasks = CreateInitTaskList();

		foreach (var communicator in _communicators)
			if (!Skip(communicator, filter))
				if (communicator.AcceptsRankings)
					tasks.Add(communicator.UpdateRankings(participants));

		return await ConvertToUpdateResults(tasks);
	}

	/// <summary>
	/// Unlike GetBridgemateServer, this only tests presence, so it does not throw when two
	/// communicators share a type.
	/// </summary>
	public bool HasCommmunicator(BridgemateServerType serverType) => Communicators.Any(c => c.ServerType == serverType);

	/// <summary>
	/// SingleOrDefault returns null for no match and throws if more than one communicator has the
	/// type.
	/// </summary>
	protected IServerCommunication? GetBridgemateServer(BridgemateServerType ofType) => _communicators.SingleOrDefault(server => server.ServerType == ofType);

	public async Task<(BridgemateServerType, ResultCode, string)> SetBarOrderingAsync(Bm3BarOrderingOption option, IEnumerable<BridgemateServerType>? filter = null)
	{
		// Returns after the first communicator that passes the filter; the rest are not called.
		// With a null filter, which server answers depends on the set's order.
		foreach (var communicator in _communicators)
			if (!Skip(communicator, filter))
				return await communicator.SetBarOrdering(option);
		// Reached only when the set is empty or no communicator passes the filter, for example
		// with an empty filter.
		return (BridgemateServerType.ServerCommunicator, ResultCode.ServerNotFound, "No matching server found.");
	}

	/// <summary>
	/// The list's element type picks which Convert overload runs: tuple tasks get converted, while
	/// result-object tasks are listed as they are.
	/// </summary>
	private static List<Task<(BridgemateServerType, ResultCode, string)>> CreateInitTaskList() => new();

	private static List<Task<ServerInitializationResult>> CreateInitResultTaskList() => new();

	private static List<Task<ServerUpdatedResult>> CreateUpdateResultTaskList() => new();

	/// <summary>
	/// A null filter keeps every communicator. Otherwise a communicator is skipped unless its type
	/// is in the filter, so an empty filter skips all of them.
	/// </summary>
	private static bool Skip(IServerCommunication communicator, IEnumerable<BridgemateServerType>? filter)
	{
		if (filter == null)
			return false;
		return !filter.Contains(communicator.ServerType);
	}

	private static async Task<List<ServerInitializationResult>> ConvertToInitializationResults(List<Task<(BridgemateServerType, ResultCode, string)>> tasks)
	{
		var results = await Task.WhenAll(tasks);
		var initResult = new List<ServerInitializationResult>();
		foreach (var r in results)
		{
			// The code is stored on the result whether it succeeded or not; only failures also get
			// an exception built from the message in Item3.
			var result = !r.Item2.HasError();
			var r2 = new ServerInitializationResult(r.Item1, r.Item2, result);
			if (!result)
				r2.SetException(r.Item2, new Exception(r.Item3));
			initResult.Add(r2);
		}

		return initResult;
	}

	/// <summary>
	/// Results were built by the communicators, so they are returned in task order without change.
	/// </summary>
	private static async Task<List<ServerInitializationResult>> ConvertToInitializationResults(List<Task<ServerInitializationResult>> tasks) => (await Task.WhenAll(tasks)).ToList();

	private static async Task<List<ServerUpdatedResult>> ConvertToUpdateResults(List<Task<(BridgemateServerType, ResultCode, string)>> tasks)
	{
		var results = (await Task.WhenAll(tasks)).ToList();
		var convertedResult = new List<ServerUpdatedResult>();
		foreach (var r in results)
		{
			// Two codes count as success. Example: (X, Successful_NoRepeat, "") becomes a
			// successful result with no exception, while (X, ServerNotFound, "msg") gets an
			// exception with message "msg".
			var success = r.Item2 == ResultCode.Success || r.Item2 == ResultCode.Successful_NoRepeat;
			var r2 = new ServerUpdatedResult(r.Item1, success, r.Item2);
			if (!success)
				r2.SetException(r.Item2, new Exception(r.Item3));
			convertedResult.Add(r2);
		}

		return convertedResult;
	}

	/// <summary>
	/// Awaits the ready-made update results and returns them in task order.
	/// </summary>
	private static async Task<List<ServerUpdatedResult>> ConvertToUpdateResults(List<Task<ServerUpdatedResult>> tasks) => (await Task.WhenAll(tasks)).ToList();
}
}
