/*
 * Writes batches of player-data event queue items to the database and forwards them to the
 * servers, and reads sessions, settings and hand records from the BWS.
 * HandlePlayerDataEventQueueItemsAsync sorts each item into one of three groups: items with data,
 * items that only name a player number (passed to the player number handler) and empty items. It
 * writes the data items through BwsWriter, then pushes the stored players and participations
 * through _serverCommunicator and, when in use, to the Data Connector. Failed writes and failed
 * requests are collected into one returned message. The read methods wrap synchronous BwsReader
 * calls in async signatures.
 */
using BellaLin.Bridgemate2.Client;
using BellaLin.Bridgemate3.Client;
using BellaLin.Bridgemate3.Infrastructure;
using BellaLin.Bridgemate3.Infrastructure.Interfaces;
using BellaLin.Bridgemate3.Infrastructure.Models;
using BellaLin.Bridgemate3.Infrastructure.Models.CommunicationResults;
using BellaLin.Bridgemate3.Infrastructure.Models.EventQueue;
using BellaLin.Bridgemate3.Infrastructure.ValueTypes;
using static BellaLin.Bridgemate3.Infrastructure.ValueTypes.ServerInfo;
using BellaLin.Framework.Net5.Interfaces;
using BM3Infrastructure.Enums;
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Net.Http;
using System.Text.Json;
using System.Threading.Tasks;
using System.Timers;
using BellaLin.Bridgemate3.Client.Responses;
using System.Collections.Concurrent;
using BellaLin.Framework.Net5.Extensions;

namespace BellaLin.BCS.Net.Application.Common
{
    public partial class ClientServerMonitor 
    {       
		public async Task<(CommunicationResult Result, string Message)> HandlePlayerDataEventQueueItemsAsync(IEnumerable<SetPlayerDataEventQueueItem> items, IEnumerable<BridgemateServerType>? serverFilter)
        {
			if (items is null)
			{
				throw new ArgumentNullException(nameof(items));
			}

			// The input is materialized once so it is enumerated only once, and its count can be
			// reported in the final failure message.
			List<SetPlayerDataEventQueueItem> allItems = items.ToList();
			if (!allItems.Any())
			{
				// An empty batch succeeds with an empty message and touches neither the database
				// nor the servers.
				return (CommunicationResult.Ok, "");
			}

			try
			{
				Stopwatch sw = Stopwatch.StartNew();
				List<string> failureMessages = new();

				List<(SetPlayerDataEventQueueItem Item, PlayerModel Player)> dataItems = new();
				List<SetPlayerNumberEventQueueItem> numberItems = new();

				foreach (SetPlayerDataEventQueueItem item in allItems)
				{
					PlayerModel player = new(item);
					if (!player.IsEmpty)
					{
						dataItems.Add((item, player));
					}
					else if (player.PlayerNumberId.IsNullOrWhiteSpace() || player.HasGeneratedKey)
					{
						// An empty item with no player number, or with a generated key, cannot be
						// resolved to a player, so it is only reported as a failure.
						failureMessages.Add($"Empty player data in eventqueue item {item}.");
					}
					else
					{
						// The item identifies a player, it didn't carry actually any info. Let the player number handler handle it.
						numberItems.Add(new SetPlayerNumberEventQueueItem(item));
					}
				}

				if (numberItems.Any())
				{
					// Number-only items are handled before the data items. A failure here is
					// recorded but does not stop the rest of the batch.
					var numberResult = await this.HandlePlayerNumberEventQueueItemsAsync(numberItems, serverFilter);
					if (numberResult.Result != CommunicationResult.Ok)
					{
						failureMessages.Add(numberResult.Message);
					}
				}

				// The mapping is fetched here but is used only for the Data Connector upload
				// further down.
				SectionModelMapping sectionMapping = await this.GetSectionMapping();

				// The results are read by index alongside dataItems, so the writer must return one
				// result per item, in the same order.
				List<(SetPlayerDataEventQueueItem Item, PlayerWriteResult Result)> storeResults = dataItems.Any()
					? this.BwsWriter.HandlePlayerEventQueueItems(dataItems.Select(di => di.Item).ToList())
					: new();

				// The stopwatch started before the number handling and the mapping fetch, so this
				// lap includes them as well as the write.
				long databaseLap = sw.ElapsedMilliseconds;

				ParticipationsListModel participants = new();
				PlayerListModel expandedPlayers = new();
				List<(SetPlayerDataEventQueueItem Item, PlayerModel Player)> unexpandedItems = new();
				List<(SetPlayerDataEventQueueItem Item, PlayerModel Player)> storedItems = new();

				for (int i = 0; i < dataItems.Count; i++)
				{
					var (item, player) = dataItems[i];
					PlayerWriteResult writeResult = storeResults[i].Result;
					// An item whose write failed is left out of both the server push and the Data
					// Connector upload.
					if (!writeResult.Succeeded)
					{
						failureMessages.Add($"Database write failed ({writeResult.Result}) for {item}; the item is not pushed.");
						continue;
					}

					storedItems.Add((item, player));
					// Expanded participations take the item's player names and are sent in one
					// batch for all such players. Unexpanded items are pushed one player at a
					// time, each with a single participation built from the item.
					if (writeResult.ParticipationsAreExpanded)
					{
						foreach (var p in writeResult.Participations)
						{
							p.PlayerFirstName = item.FirstName;
							p.PlayerLastName = item.LastName;
							participants.Add(p);
						}
						expandedPlayers.Add(player);
					}
					else
					{
						unexpandedItems.Add((item, player));
					}
				}

				if (expandedPlayers.Any())
				{
					// deleteExistingParticipations: true makes the pushed participations replace
					// the ones the servers already hold for these players.
					var domainData = await _serverCommunicator.InitializePlayerDomainDataAsync(expandedPlayers, participants,
						deleteExistingParticipations: true, sectionIds: null, serverFilter: serverFilter);
					CheckFailure(domainData, $"{expandedPlayers.Count} player(s)");
					var result = await _serverCommunicator.InitializePlayersAsync(expandedPlayers, serverFilter);
					CheckFailure(result, $"the player database for {expandedPlayers.Count} player(s)");
				}

				// Three unexpanded items cause three domain-data requests and three
				// player-database requests.
				foreach (var (item, player) in unexpandedItems)
				{
					var domainData = await _serverCommunicator.InitializePlayerDomainDataAsync(new PlayerListModel([player]),
						new ParticipationsListModel([new ParticipationModel(item)]),
						deleteExistingParticipations: true, sectionIds: null, serverFilter: serverFilter);
					CheckFailure(domainData, $"{item}");
					var result = await _serverCommunicator.InitializePlayersAsync(new PlayerListModel([player]), serverFilter);
					CheckFailure(result, "the player database for " + player.PlayerNumberId);
				}

				long pushLap = sw.ElapsedMilliseconds;

				// Every stored item is uploaded, whether or not its participations were expanded.
				if (IsDataConnectorInUse && storedItems.Any())
                {
					var playersAndParticipations = storedItems.Select
						(di => new ParticipationModel(di.Item) ).ToList();
                    if (!await SendNewParticipationsToDataConnector(playersAndParticipations, sectionMapping))
                    {
						failureMessages.Add("Could not upload the new players' participations to the Data Connector.");
					}
				}

				// With db=120, pushLap=300 and a total of 350, the log reads push=180ms and
				// dataconnector=50ms.
				PerformanceLogger.Debug($"{nameof(HandlePlayerDataEventQueueItemsAsync)}: {dataItems.Count} playerdata items " +
					$"(+{numberItems.Count} handled as playernumber): db={databaseLap}ms push={pushLap - databaseLap}ms " +
					$"dataconnector={sw.ElapsedMilliseconds - pushLap}ms total={sw.ElapsedMilliseconds}ms.");

				// Any single failure makes the whole batch return SystemError. The messages are
				// joined with spaces and logged to both loggers with the failure count and batch
				// size.
				if (failureMessages.Any())
				{
					string message = $"{nameof(HandlePlayerDataEventQueueItemsAsync)}: {failureMessages.Count} failure(s) in a batch of {allItems.Count}: " +
						failureMessages.Concatenate(" ");
					CompositeErrorLogger.Warn(message);
					NameLogger.Warn(message);
					return (CommunicationResult.SystemError, failureMessages.Concatenate(" "));
				}
				return (CommunicationResult.Ok, "");

				// Captures failureMessages. A null result, or any server that was not initialized,
				// adds one message per call.
				void CheckFailure(List<ServerInitializationResult>? result, string description)
				{
					if (result is null || result.Any(r => !r.IsInitialized))
					{
						failureMessages.Add($"Request to the server failed - {description}.");
					}
				}
			}
			catch (Exception ex)
			{
				// An exception at any step ends the batch with the Exception result and the
				// exception's message.
				ClientServerMonitor.CompositeErrorLogger.Error(ex);
				return (CommunicationResult.Exception, ex.Message);
			}
		}

		public async Task<ModelBasedEventData> GetFullSessionsAsync(bool includeResults = false)
        {
			// Only satisfies the async signature; the read below runs synchronously.
			await Task.CompletedTask;
			return BwsReader.GetFullSessions(includeResults);
		}

		public async Task<Bridgemate2Settings> GetBridgemate2SettingsAsync()
        {
			await Task.CompletedTask;
			// Uses the registry entry marked as default, or else a fallback tuple built from
			// DefaultSettings(0, 0); Item3 is the settings object.
			Bridgemate2Settings defaults = RegistryBridgemate2SettingsManager.Instance.GetSettings().Where(s => s.IsDefault).DefaultIfEmpty(("Default", true, Bridgemate2Settings.DefaultSettings(0, 0))).First().Item3;
			// Only the first dictionary entry is used. First() throws if the reader returns none,
			// and that exception reaches the caller.
			Dictionary<string, string> settingsDictionary = BwsReader.GetBridgemate2SettingsDictionary().Values.First();
			return Bridgemate2Settings.CreateFromDictionary(settingsDictionary, defaults);
		}

		public async Task<IBridgemate3Settings> GetBridgemate3SettingsAsync()
		{
			await Task.CompletedTask;
			IBridgemate3Settings defaults = RegistryBridgemate3SettingsManager.Instance.GetDefaultSettings();
			Dictionary<string, string> settingsDictionary = BwsReader.GetBridgemate3SettingsDictionary().Values.First();
			return CompositeBridgemate3Options.CreateFromDictionary(settingsDictionary, defaults);

		}

		public async Task<HandRecordListModel> GetHandrecords(string sectionLetters, IEnumerable<int>? boardNumbers = null, bool includeHandEvaluations = false)
		{
			await Task.CompletedTask;
			// A non-empty list of board numbers selects only those boards. A null or empty list
			// returns every board in the section.
			var handRecords = (boardNumbers != null && boardNumbers.Any())
				? BwsReader.GetHandrecords(sectionLetters, boardNumbers, includeHandEvaluations)
				: BwsReader.GetHandrecordsForSection(sectionLetters, includeHandEvaluations).ToList();
			return new HandRecordListModel(handRecords);
		}

        /* This one only retrieves handrecords from the BWS, without the scores. For those, use GetFullSessionsAsync.
		 */
        public async Task<HandRecordListModel> GetHandrecords(bool includeHandEvaluations = false)
        {
			// Only the first section letters of each scoring group are read. A group made of
			// sections A and B contributes only A's boards.
			var sectionMapping = await this.GetSectionMapping();
			var scoringGroups = sectionMapping.GetScoringGroupIds();
			var sectionIds = scoringGroups.Select(id => sectionMapping.GetSectionLettersForScoringGroup(id).First());

			List<HandRecordModel> boards = new List<HandRecordModel>();
			foreach (string s in sectionIds)
            {
				boards.AddRange(BwsReader.GetHandrecordsForSection(s, includeHandEvaluations));
			}

			return new HandRecordListModel(boards);
		}
	}
}
