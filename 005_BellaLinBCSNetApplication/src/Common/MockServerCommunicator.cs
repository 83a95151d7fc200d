/*
 * Stands in for a Bridgemate server. It answers the server-communication interface with fixed
 * success or not-implemented results, records some calls for later inspection, and replays an
 * event queue that callers load in advance. A caller fills the queue with SetEventqueue,
 * SetEventqueueOrdered or AppendEventqueueOrdered, which number the items and reset
 * EventQueueIdCounter. PollNewEventDataAsync then hands out items whose Id is above that counter,
 * alternating between a batch of varying size and an empty list, and AckNewEventDataAsync moves
 * the counter. Table data stored by InitializeTableDomainDataAsync becomes Data, which the
 * hand-record and player methods later write into, so they expect it to be set first.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using BellaLin.Bridgemate.DataConnectorClasses;
using BellaLin.Bridgemate.DataConnector.ScoringProgramClient;
using BellaLin.Bridgemate2.Client;
using BellaLin.Bridgemate3.Client.Net;
using BellaLin.Bridgemate3.Infrastructure;
using BellaLin.Bridgemate3.Infrastructure.Common;
using BellaLin.Bridgemate3.Infrastructure.Interfaces;
using BellaLin.Bridgemate3.Infrastructure.Models;
using BellaLin.Bridgemate3.Infrastructure.Models.CommunicationResults;
using BellaLin.Bridgemate3.Infrastructure.Models.EventQueue;
using BellaLin.Bridgemate3.Infrastructure.ScoreCalculation;
using BellaLin.Bridgemate3.Infrastructure.ValueTypes;
using BellaLin.Framework.Net5;
using BellaLin.Framework.Net5.Extensions;
using BM3Infrastructure.Enums;
using ServerResult = System.ValueTuple<BellaLin.Bridgemate3.Infrastructure.ValueTypes.ServerInfo.BridgemateServerType, BM3Infrastructure.Enums.ResultCode, string>;
using static BellaLin.Bridgemate3.Infrastructure.ValueTypes.ServerInfo;

namespace BellaLin.BCS.Net.Application.Common
{
    /// <summary>
    /// Gets the server-access lock, result helpers and status properties from
    /// BridgemateServerCommunicator and fills in the rest of IServerCommunication itself.
    /// </summary>
    public class MockServerCommunicator : BridgemateServerCommunicator, IServerCommunication
    {
        /// <summary>
        /// Created on first read and reused after that, so every caller of Instance shares one
        /// queue, one Data and one set of recorded calls.
        /// </summary>
        public static MockServerCommunicator Instance => _instance ??= new MockServerCommunicator();
        private static MockServerCommunicator _instance;

        /// <summary>
        /// UpdateParticipationsAsync appends each movement list it receives, and nothing here
        /// clears the list, so it grows for the life of the instance.
        /// </summary>
        public List<MovementListModel> ParticipationUpdates { get; } = new List<MovementListModel>();

        /// <summary>
        /// Replaced by SetEventqueue and SetEventqueueOrdered and extended by
        /// AppendEventqueueOrdered; PollNewEventDataAsync reads from it in list order.
        /// </summary>
        public List<EventQueueItem> EventQueue { get; set; }
        /// <summary>
        /// Static, so shared by all instances. Polling returns only items with a larger Id, so the
        /// value is the last Id treated as delivered; after a Set it is one below the smallest Id,
        /// or -1 for an empty queue.
        /// </summary>
        public static int EventQueueIdCounter;
        private readonly int _currentEventQueueId;
        /// <summary>
        /// Base batch size for each poll; PollNewEventDataAsync adds a random offset from -1 to +5
        /// to it.
        /// </summary>
        public int NumberOfEventqueueItemsPerCycle { get; set; }

        public CommandSet CommandSet => CommandSet.OfficialApiAz;

        /// <summary>
        /// Reports that no updates are pending, whatever the queue holds.
        /// </summary>
        public int NumberOfPendingUpdates => 0;

        public ModelBasedEventData Data { get; private set; }

        public override BridgemateServerType ServerType => BridgemateServerType.MockServer;

        /// <summary>
        /// These capability flags are fixed answers and do not depend on any state.
        /// </summary>
        public bool SupportsPartialUpdates => true;
        
        public bool AcceptsMatchScores => false;
        
        public bool AcceptsRankings => false;
        
        public bool HasUpdatableFirmware => true;

        public bool HasUpdatableChannel => true;

        public bool HasUpdatableRegion => true;

        public bool HasReadOnlyChannel => false;

        public bool ActsAsTimeCriticalServer { get; set; }

        /// <summary>
        /// Follows ActsAsTimeCriticalServer, so a caller can switch this behaviour by setting that
        /// property.
        /// </summary>
        public override bool NeedsImmediateNameWriteBack => ActsAsTimeCriticalServer;

        /// <summary>
        /// Loads a queue after randomly rewriting some player items and sorting board items by
        /// round within the board slots. It changes the passed-in item objects themselves (names,
        /// PlayerNumber, Id), because itemList holds the same references.
        /// </summary>
        public void SetEventqueue(IEnumerable<EventQueueItem> items)
        {
            // Materialised so that items can be replaced at fixed positions; the original sequence
            // is enumerated again further down for the empty check.
            var itemList = items.ToList();
            // idx is the item's position in itemList, so the replacement lands at the item's true
            // position whatever other items come before it.
            var setPlayerDataItemsWithIndex = itemList.Select((i,idx)=>(idx, i)).Where(t=>t.i is SetPlayerDataEventQueueItem).Select(t=>(idx: t.idx, i: (SetPlayerDataEventQueueItem)t.i)).ToList();
            foreach (var p in setPlayerDataItemsWithIndex)
            {
                // Items with both names blank are left exactly as they are, with no number change
                // and no replacement.
                if (p.i.FirstName.IsNullOrWhiteSpace() && p.i.LastName.IsNullOrWhiteSpace())
                    continue;

                // r is uniform over 0 to 15, and the two branches below split on it: values below
                // 7 (7 of 16) clear the number of generated-key items, and values from 7 up (9 of
                // 16) swap the item for a number-only one.
                var r = Random.Shared.Next(0, 16);
                if (p.i.HasGeneratedKey && r < 7)
                {
                    p.i.PlayerNumber = string.Empty;
                }
                
                if (r >= 7)
                {
                    var absoluteIndex = p.idx;
                    // RemoveAt followed by Insert at the same index keeps the list length and
                    // every other position unchanged, so the indexes recorded for the remaining
                    // player items stay valid.
                    itemList.RemoveAt(absoluteIndex);
                    // The names are blanked before the new item is built, so it is constructed
                    // from an item that no longer carries names.
                    p.i.FirstName = string.Empty;
                    p.i.LastName = string.Empty;
                    var pNumberItem = new SetPlayerNumberEventQueueItem(p.i);
                    itemList.Insert(absoluteIndex, pNumberItem);
                }
            }

            // Computed after the player replacements, so the positions reflect the list as it now
            // stands.
            var boardsWithIndex = itemList.Select((i, idx) => (idx, i)).Where(t => t.i is BoardEventQueueItem)
                .Select(t => (idx: t.idx, i: (BoardEventQueueItem)t.i)).ToList();
            var boardItems = boardsWithIndex.Select(i=>i.idx).ToList();
            // OrderBy is a stable sort, so boards of the same round keep their original relative
            // order. Example: boards at positions 2, 5 and 9 with rounds 3, 1 and 2 end up with
            // round 1 at 2, round 2 at 5 and round 3 at 9.
            var orderedBoardItems = boardsWithIndex.Select(i=>i.i).OrderBy(i => i.RoundNumber).ToList();
            // Counts the boards placed so far and indexes boardItems in step with
            // orderedBoardItems; both lists have one entry per board item.
            var curHandRecord = 0;
            // The offset is one less than the number of player-data items, and 0 when there are
            // none. With 3 player items the offset is 2.
            var extraIndex = Math.Max(0, setPlayerDataItemsWithIndex.Count - 1);
            foreach (var singleBoard in orderedBoardItems)
            {
                // boardItems holds the positions in itemList of the board items, so only board
                // slots are overwritten.
                var absoluteIndex = boardItems[curHandRecord];
                
                itemList[absoluteIndex] = singleBoard;
                curHandRecord++;
            }
            // Ids become consecutive from extraIndex + 1. With 3 player items they run 3, 4, 5 and
            // on; with none they run 1, 2, 3 and on.
            var idx2 = extraIndex;
            foreach (var eventQueueItem in itemList)
            {
                eventQueueItem.Id = ++idx2;
            }
            
            EventQueue = new List<EventQueueItem>(itemList); // Need copies because list will be modified
            // Tests the original sequence, which has the same count as itemList, since
            // replacements never change its length.
            if (!items.Any())
            {
                EventQueueIdCounter = -1;
            }
            else
            {
                // The smallest Id is extraIndex + 1, so the counter becomes extraIndex and the
                // first poll starts at the first item. Example: Ids from 3 give a counter of 2.
                EventQueueIdCounter = EventQueue.Min(el => el.Id) - 1;
            }

            // Marks the server as needing a sync so that callers reading the status pick up the
            // new queue.
            SyncStatus = ServerSyncStatus.NeedsSync;
        }

        /// <summary>
        /// Loads items unchanged and in the given order, numbered 1 to n, which leaves the counter
        /// at 0, or at -1 when the input is empty.
        /// </summary>
        public void SetEventqueueOrdered(IEnumerable<EventQueueItem> orderedItems)
        {
            var list = orderedItems.ToList();
            var currentId = 0;
            foreach (var item in list)
            {
                item.Id = ++currentId;
            }
            EventQueue = list;
            EventQueueIdCounter = list.Any() ? EventQueue.Min(el => el.Id) - 1 : -1;
            // Clearing the flag makes the next poll return a batch instead of the empty reply that
            // alternates with it.
            eventsConsumed = false;

            SyncStatus = ServerSyncStatus.NeedsSync;
        }

        /// <summary>
        /// Adds items after the current queue without touching EventQueueIdCounter, so items
        /// already acknowledged stay skipped and the new ones will be returned. Empty input returns
        /// early and leaves the queue, the poll flag and SyncStatus unchanged.
        /// </summary>
        public void AppendEventqueueOrdered(IEnumerable<EventQueueItem> orderedItems)
        {
            var list = orderedItems.ToList();
            if (!list.Any())
                return;

            if (EventQueue == null)
            {
                EventQueue = new List<EventQueueItem>();
            }

            // Numbering continues from the highest existing Id: with Ids 1 to 5 present, two new
            // items get 6 and 7. An empty or null queue starts again at 1.
            var currentMaxId = (EventQueue.Any()) ? EventQueue.Max(el => el.Id) : 0;
            foreach (var item in list)
            {
                item.Id = ++currentMaxId; 
            }
            EventQueue.AddRange(list);
            eventsConsumed = false;

            SyncStatus = ServerSyncStatus.NeedsSync;
        }

        /// <summary>
        /// Queues one swap-players event from the table manager at the close of the round. The
        /// direction is North for the NorthSouth side and East for any other side.
        /// </summary>
        public void EmitPlayerSwap(string sectionLetters, int tableNumber, int roundNumber, B3I_ScoringSide scoringSide, bool subsequentOnly = false, string eventGuid = "")
        {
            var scoringDirection = scoringSide == B3I_ScoringSide.NorthSouth
                                       ? B3I_Direction.North
                                       : B3I_Direction.East;

            // The Id passed here is 0; AppendEventqueueOrdered overwrites it with the next free
            // Id.
            var swapEvent = new SwapPlayersEventQueueItem(eventGuid, 0, B3I_Source.TableManager, sectionLetters, tableNumber,
                 scoringDirection, roundNumber,
                B3I_Moment.Close, scoringSide,subsequentOnly);
            AppendEventqueueOrdered(new[] { swapEvent });
        }

        /// <summary>
        /// Endpoint changes are not supported; the result always carries NotimplementedInServer.
        /// </summary>
        public async Task<ServerResult> SetEndpoint(Endpoint endpoint)
        {
            await Task.CompletedTask;
            return new ServerResult(ServerType, ResultCode.NotimplementedInServer, "not implemented");
        }

        /// <summary>
        /// Returns the default Endpoint together with NotimplementedInServer, so callers must check
        /// the code before using the endpoint.
        /// </summary>
        public async Task<(BridgemateServerType, ResultCode, Endpoint)> GetEndpoint()
        {
            await Task.CompletedTask;
            return (ServerType, ResultCode.NotimplementedInServer, default);
        }

        /// <summary>
        /// Ignores withEvents and always reports that a sync is needed, also setting SyncStatus to
        /// that value.
        /// </summary>
        public async Task<ServerSyncStatus> CheckInitialization(SessionListModel withEvents)
        {
            await Task.CompletedTask;
            SyncStatus = ServerSyncStatus.NeedsSync;
            return SyncStatus;
        }

        /// <summary>
        /// The counter is set to exactly this Id, so the next poll starts after it. Example:
        /// acknowledging 7 makes the next poll begin at Id 8.
        /// </summary>
        public async Task<ServerResult> AckNewEventDataAsync(int firstEventQueueItemId)
        {
            await Task.CompletedTask;
            EventQueueIdCounter = firstEventQueueItemId;
            return new ServerResult(ServerType, ResultCode.Success, "mocked");
        }

        public async Task<ServerResult> ConnectToServiceAsync()
        {
            await Task.CompletedTask;
            return new ServerResult(ServerType, ResultCode.Success, "");
        }

        /// <summary>
        /// The reset and delete methods below do nothing and return a not-implemented result built
        /// by the base class.
        /// </summary>
        public override async Task<ServerResult> ResetBridgemateAsync(string sectionLetterId = null, int? tableNumberId = null, B3I_Direction? direction = null)
        {
            await Task.CompletedTask;
            return NotImplementedResponse(ServerType, nameof(ResetBridgemateAsync));
        }

        public async Task<ResultCode> SetBridgemateToOffline(string section, int tableNumber)
        {
            await Task.CompletedTask;
            return ResultCode.NotimplementedInServer;
        }

        public async Task<ResultCode> ResetBridgemateConnectionMode(string section, int tableNumber)
        {
            await Task.CompletedTask;
            return ResultCode.NotimplementedInServer;
        }

        public override async Task<ServerResult> ResetSettingsOnBridgemateAsync(string sectionLetterId = null, int? tableNumberId = null, B3I_Direction? direction = null)
        {
            await Task.CompletedTask;
            return NotImplementedResponse(ServerType, nameof(ResetSettingsOnBridgemateAsync));
        }

        public async Task<ServerResult> DeleteBridgeTableAsync(string sectionLetterId, int? tableNumberId = null)
        {
            await Task.CompletedTask;
            return NotImplementedResponse(ServerType, nameof(DeleteBridgeTableAsync));
        }

        public async Task<ServerResult> DeleteRoundAsync(int startingFromRound, string sectionLetterId = "", int? tableNumberId = null, bool subsequentDelete = true)
        {
            await Task.CompletedTask;
            return NotImplementedResponse(ServerType, nameof(DeleteRoundAsync));
        }

        public async Task<ServerResult> DeleteMovementAsync(int startingFromRound, string sectionLetterId = "", int? tableNumberId = null, bool subsequentDelete = true)
        {
            await Task.CompletedTask;
            return NotImplementedResponse(ServerType, nameof(DeleteMovementAsync));
        }

        public List<(string section, int? tableNumber, int? round, B3I_Direction? position)> DeletedSeats { get; } = new List<(string section, int? tableNumber, int? round, B3I_Direction? position)>();

        /// <summary>
        /// Records the seat arguments in DeletedSeats before answering not-implemented, so a test
        /// can check which seats a caller asked to delete. deleteSubsequent is not recorded.
        /// </summary>
        public async Task<ServerResult> DeleteParticipationsAsync(string sectionId = "", int? tableNumber = null, int? roundNumber = null, B3I_Direction? position = null, bool deleteSubsequent = false)
        {
            await Task.CompletedTask;

            DeletedSeats.Add((sectionId, tableNumber, roundNumber, position));
            
            return NotImplementedResponse(ServerType, nameof(DeleteParticipationsAsync));
        }
        public void Dispose()
        {
            
        }

        /// <summary>
        /// Equality depends on type alone: any MockServerCommunicator equals any other, whatever
        /// its state.
        /// </summary>
        public bool Equals(IServerCommunication? other)
        {
            return other is MockServerCommunicator;
        }

        /// <summary>
        /// Always reports a battery level of 13.
        /// </summary>
        public async Task<(BridgemateServerType, int)> GetBatteryLevelAsync()
        {
            await Task.CompletedTask;
            return (ServerType, 13);
        }

        /// <summary>
        /// The getters below that throw NotImplementedException fail at the call itself, not
        /// through a result code, so callers must not reach them against this server.
        /// </summary>
        public Task<List<TwinnedBoardResult>> GetBoardResultsAsync(string sectionLetters = "", int? tableNumber = null, int? roundNumber = null, int? boardNumber = null)
        {
            throw new NotImplementedException();
        }

        public Task<BoardListModel> GetBoardsAsync(string sectionLetterId = "", int? tableNumberid = null, int? roundId = null)
        {
            throw new NotImplementedException();
        }

        public async Task<BridgeTableListModel> GetBridgeTablesAsync(string sectionLetterId = "", int? tableNumberId = null)
        {
            await Task.CompletedTask;
            return new BridgeTableListModel();
        }

        public Task<MovementListModel> GetMovementsAsync(string sectionLetterId = "", int? tableNumberId = null, int? roundId = null)
        {
            throw new NotImplementedException();
        }

        public Task<ParticipationsListModel> GetParticipationsAsync(string? sectionLetter = null, int? tableNumber = null, int? roundNumber = null)
        {
            throw new NotImplementedException();
        }

        public Task<PlayerModel> GetPlayerAsync(string playerNumberId)
        {
            throw new NotImplementedException();
        }

        /// <summary>
        /// Fixed answer of region B, channel 7; SetRegionChannelAsync does not change it.
        /// </summary>
        public async Task<(BridgemateServerType, Regions, int)> GetRegionChannelAsync()
        {
            await Task.CompletedTask;
            return (ServerType, Regions.B, 7);
        }

        public async Task<ServerResult> SetRegionChannelAsync(Regions region, int channel)
        {
            await Task.CompletedTask;
            return NotImplementedResponse(ServerType, nameof(SetRegionChannelAsync));
        }

        public Task<SectionListModel> GetSectionsAsync()
        {
            throw new NotImplementedException();
        }

        /// <summary>
        /// Fixed identity; ServerType here matches the MockServer value used in every result.
        /// </summary>
        public async Task<ServerInfo> GetServerInfoAsync()
        {
            await Task.CompletedTask;
            return new ServerInfo()
            {
                Channel = 13,
                CommandVersion = -1,
                Build = "99",
                Region = Regions.B,
                ServerType = BridgemateServerType.MockServer,
                NetVersion = new Version(6,0),
                ServerVersion = new Version(1,0)
            };
        }

        /// <summary>
        /// Always reports the server as alive, after a 50 ms delay through WaitALittle.
        /// </summary>
        public override async Task<(BridgemateServerType, bool)> HeartbeatAsync()
        {
            await WaitALittle(50);
            return (ServerType, true);
        }

        public async Task<ServerResult> InitializeBoardResultsAsync(List<TwinnedBoardResult> boardResults)
        {
            await Task.CompletedTask;
            return new ServerResult(ServerType, ResultCode.Success, "mocked");
        }

        public async Task<ServerInitializationResult> InitializeBridgemateSettingsAsync(BridgemateSettingsModel singleBridgemateSettings)
        {
            await Task.CompletedTask;
            return NotImplementedInitResult(ServerType, nameof(InitializeBridgemateSettingsAsync));
        }

        public async Task<ServerInitializationResult> InitializeBridgemateSettingsAsync(string sectionLetters, int tableNumber, IBridgemate2Settings settings)
        {
            await Task.CompletedTask;
            return NotImplementedInitResult(ServerType, nameof(InitializeBridgemateSettingsAsync));
        }

        public async Task<ServerInitializationResult> InitializeBridgemateSettingsAsync(string sectionLetters, IBridgemate3Settings settings, int? tableNumber = null)
        {
            await Task.CompletedTask;
            return NotImplementedInitResult(ServerType, nameof(InitializeBridgemateSettingsAsync));
        }

        public async Task<ServerInitializationResult> InitializeBridgemateSettingsAsync(string sectionLetters, int? tableNumber = null, string profileName = "", SettingsSource source = SettingsSource.Profile)
        {
            await Task.CompletedTask;
            return NotImplementedInitResult(ServerType, nameof(InitializeBridgemateSettingsAsync));
        }

        /// <summary>
        /// Does the same work as the initialize call and only wraps its result as an update result.
        /// </summary>
        public async Task<ServerUpdatedResult> UpdateHandrecordDomainDataAsync(HandRecordListModel handrecords)
        {
            return new ServerUpdatedResult(await InitializeHandrecordDomainDataAsync(handrecords));
        }

        /// <summary>
        /// Holds the base server-access lock for the whole call; if the lock cannot be got it
        /// returns a time-out result, and the finally block releases the lock on every path once it
        /// has been taken.
        /// </summary>
        public async Task<ServerInitializationResult> InitializeHandrecordDomainDataAsync(HandRecordListModel handrecords)
        {
            if (!await GetServerAccessAsync())
            {
                return TimeOutResult(ServerType, nameof(InitializeHandrecordDomainDataAsync));
            }

            try
            {
                // Groups whose ScoringGroupId matches no scoring group in Data are dropped without
                // error. If two scoring groups share an Id, SingleOrDefault throws, and the catch
                // turns that into an external-error result, as it does for a missing Data.
                var byGroup = handrecords.GroupBy(hr => hr.ScoringGroupId);
                var hrCount = 0;

                foreach (var gr in byGroup)
                {
                    var scoringGroup = Data.ScoringGroups.SingleOrDefault(sc => sc.ScoringGroupId == gr.Key);
                    if (scoringGroup != null)
                    {
                        scoringGroup.HandRecords.AddRange(gr);
                        hrCount += gr.Count();    
                    }
                }
                return SuccessInitResult(ServerType, nameof(InitializeHandrecordDomainDataAsync));
            }
            catch (Exception e)
            {
                CompositeErrorLogger.Error(e);
                return ExternalErrorInitResult(ServerType,e, nameof(InitializeHandrecordDomainDataAsync));
            }
            finally
            {
                ReleaseServerAccess();
            }
        }

        /// <summary>
        /// Optional hook. When set, its result decides the outcome of
        /// InitializePlayerDomainDataAsync, and a non-success result stops that call before Data is
        /// changed.
        /// </summary>
        public Func<PlayerListModel, ParticipationsListModel, (ResultCode resultCode, string message)> OnInitializePlayerDomainData { get; set; }

        public async Task<ServerResult> InitializePlayerDomainDataAsync(PlayerListModel players, ParticipationsListModel participations, bool deleteExistingParticipations, IEnumerable<string> sectionIds = null)
        {
            await Task.CompletedTask;
            // With no hook set the call counts as a success with an empty message.
            var resultData = OnInitializePlayerDomainData?.Invoke(players, participations) ?? (ResultCode.Success, "");
            if (resultData.resultCode != ResultCode.Success)
            {
                return new ServerResult(ServerType, resultData.resultCode, resultData.message);
            }

            // Replaces the whole player list, unlike InitializePlayersAsync, which appends to it.
            Data.Players = players;
            var movementCount = AddToMovement(participations);
            return new ServerResult(ServerType, ResultCode.Success, $"{movementCount} participants added.");
        }

        /// <summary>
        /// Ignores the participations and always returns 0, so the messages built from its result
        /// always report 0.
        /// </summary>
        private int AddToMovement(ParticipationsListModel participations)
        {
            return 0;
        }

        /// <summary>
        /// Writes a trace entry and then returns not-implemented without storing anything.
        /// </summary>
        public async Task<ServerResult> UploadExternalPlayerData(List<PlayerModel> players, bool clearFirst)
        {
            DebugLogger.Trace("Enter InitializePlayersAsync");

            await Task.CompletedTask;
            return NotImplementedResponse(ServerType, nameof(UploadExternalPlayerData));
        }

        public async Task<ServerResult> InitializePlayersAsync(PlayerListModel players)
        {
            await Task.CompletedTask;
            // This player DB is not the DB used to later match players to board table assignments. 
            // So we can just add everything to make sure that even group initialization works
            Data.Players.AddRange(players);
            return new ServerResult(ServerType, ResultCode.Success, "mocked");
        }

        /// <summary>
        /// Keeps a reference to the given model rather than a copy, so later hand-record and player
        /// calls change the caller's object. The result reports the base IsInitialized value.
        /// </summary>
        public async Task<ServerInitializationResult> InitializeTableDomainDataAsync(ModelBasedEventData bm3Model, IEnumerable<string> sectionsToInitialize = null)
        {
            await Task.CompletedTask;
            Data = bm3Model;
            return new ServerInitializationResult(ServerType, ResultCode.Success, IsInitialized);
        }

        /// <summary>
        /// Flips on each poll: one call returns a batch, the next returns an empty list, then a
        /// batch again.
        /// </summary>
        private bool eventsConsumed = false;
        /// <summary>
        /// fromId is not used; the start point comes only from EventQueueIdCounter. Polling does
        /// not move that counter, so the same items come back until AckNewEventDataAsync is called.
        /// </summary>
        public async Task<List<EventQueueItem>> PollNewEventDataAsync(int? fromId = null)
        {
            await Task.CompletedTask;

            if (this.eventsConsumed)
            {
                this.eventsConsumed = false;
                return new List<EventQueueItem>();
            }

            this.eventsConsumed = true;
            
            var eventsToSend = NumberOfEventqueueItemsPerCycle;
            // The random value sets the batch size. With a base of 10: 0 to 3 gives 9 (4 of 16), 4
            // to 10 gives 10 (7 of 16), 11 to 12 gives 11, 13 to 14 gives 13, and 15 gives 15.
            // With a base of 0, the value -1 makes Take return nothing.
            var rnd = Random.Shared.Next(0, 16);
            var change = rnd switch
            {
                >=0 and <=3 => NumberOfEventqueueItemsPerCycle - 1,
                >=4 and <=10 => NumberOfEventqueueItemsPerCycle,
                >=11 and <=12 => NumberOfEventqueueItemsPerCycle + 1,
                >=13  and <=14 => NumberOfEventqueueItemsPerCycle + 3,
                15 => NumberOfEventqueueItemsPerCycle + 5,
                _ => NumberOfEventqueueItemsPerCycle
            };
            eventsToSend = change;

            // Takes the first matching items in list order; every setter numbers the items in
            // ascending order, so this gives the lowest pending Ids.
            var listResult = EventQueue.Where(e => e.Id > EventQueueIdCounter).Take(eventsToSend).ToList();
            
            return listResult;
        }

        /// <summary>
        /// Goes through the same poll, so calls to this method and to PollNewEventDataAsync share
        /// the alternating empty reply.
        /// </summary>
        public async Task<List<EventQueueItem>> GetNewServerDataAsync()
        {
            
            return await this.PollNewEventDataAsync();
        }
        
        public async Task<ServerResult> RebootServerAsync(bool enableMTP = false, bool permanentMtpState = false)
        {
            await Task.CompletedTask;
            return new ServerResult(BridgemateServerType.MockServer, ResultCode.Success, "mocked");
        }

        /// <summary>
        /// Together with LastSoftResetMask, lets a test check how often SoftResetAsync ran and with
        /// which options; ForgetSoftResets clears both.
        /// </summary>
        public int SoftResetCallCount { get; private set; }
        public byte? LastSoftResetMask { get; private set; }
        public void ForgetSoftResets()
        {
            SoftResetCallCount = 0;
            LastSoftResetMask = null;
        }

        /// <summary>
        /// Only counts the call and keeps the option byte, then reports success.
        /// </summary>
        public async Task<ServerResult> SoftResetAsync(byte resetOptions = 0)
        {
            await Task.CompletedTask;
            SoftResetCallCount++;
            LastSoftResetMask = resetOptions;
            return new ServerResult(BridgemateServerType.MockServer, ResultCode.Success, "mocked");
        }

        public async Task<ServerResult> ResetAndRebootAsync()
        {
            await Task.CompletedTask;
            return new ServerResult(BridgemateServerType.MockServer, ResultCode.Success, "mocked");
        }

        /// <summary>
        /// Records the movements, then flattens their participations into one list; the count in
        /// the message comes from AddToMovement.
        /// </summary>
        public async Task<ServerResult> UpdateParticipationsAsync(MovementListModel movements, SectionModelMapping sectionMapping)
        {
            await Task.CompletedTask;
            ParticipationUpdates.Add(movements);

            var participations = new ParticipationsListModel(movements.SelectMany(m => m.Participations));
            var affectedSeats = AddToMovement(participations);
            return new ServerResult(ServerType, ResultCode.Success, $"{affectedSeats} partipations replaced or added.");
        }

        /// <summary>
        /// Takes and releases the server-access lock as a real call would, but the result is always
        /// not-implemented, or a time-out if the lock is not obtained.
        /// </summary>
        public async Task<ServerResult> SwapPlayersAsync(string sectionLetters, int tableNumber, int roundNumber, B3I_ScoringSide scoringSide, SectionModelMapping sectionMapping)
        {
            if (!await GetServerAccessAsync())
            {
                return TimeOutResponse(ServerType, nameof(SwapPlayersAsync));
            }

            try
            {
                return NotImplementedResponse(ServerType, nameof(SwapPlayersAsync));
            }
            catch (Exception e)
            {
                return ExternalErrorResponse(ServerType, e, nameof(SwapPlayersAsync));
            }
            finally
            {
                ReleaseServerAccess();
            }
        }

        public async Task<ServerResult> UpdateSectionsAsync(SessionListModel events)
        {
            await Task.CompletedTask;
            return new ServerResult(ServerType, ResultCode.Success, "mocked");
        }

        public Task<ServerResult> UpdateServerAsync()
        {
            throw new NotImplementedException();
        }

        public async Task<ServerUpdatedResult> UpdateSingleTableDomainDataAsync(BridgeTableModel table, bool isLastUpdateForSection)
        {
            await Task.CompletedTask;
            return NotImplementedUpdateResult(ServerType, nameof(UpdateSingleTableDomainDataAsync));
        }

        /// <summary>
        /// Forwards to the BridgemateSettingsModel overload, so the wrapped result is always
        /// not-implemented.
        /// </summary>
        public async Task<ServerUpdatedResult> UpdateBridgemateSettingsAsync(BridgemateSettingsModel singleBridgemateSettings)
        {
            return new ServerUpdatedResult(await this.InitializeBridgemateSettingsAsync(singleBridgemateSettings));
        }

        private async Task WaitALittle(int milliseconds = 10)
        {
            await Task.Delay(milliseconds);
        }

        public async Task<ServerResult> UpdateBoardResultsAsync(List<TwinnedBoardResult> boardResults)
        {
            await Task.CompletedTask;
            return NotImplementedResponse(ServerType, nameof(UpdateBoardResultsAsync));
        }

        public async Task<ServerResult> UpdateBoardMatchscores(IEnumerable<DomainCalculatableBoardResult> boardMatchScores,
            Dictionary<string, (int, WinnersType)> highestTopAnWinnersPerSection)
        {
            await Task.CompletedTask;
            return NotImplementedResponse(ServerType, nameof(UpdateBoardMatchscores));
        }

        public async Task<ServerResult> UpdateRankings(ParticipantListModel participantsInscoringGroup)
        {
            await Task.CompletedTask;
            return NotImplementedResponse(ServerType, nameof(UpdateRankings));
        }

        public Task<(DeviceRegistrationResult, string, string, string)> GetServerRegistrationStatus()
        {
            throw new NotImplementedException();
        }

        public Task<(BridgemateServerType, ResultCode, string)> RegisterServer(string clubId, string verificationCode)
        {
            throw new NotImplementedException();

        }

        public Task<(BridgemateServerType, ResultCode, string)> UnregisterServer(string clubId, string verificationCode)
        {
            throw new NotImplementedException();
        }

        public Task<(ResultCode, SessionListModel, ScoringGroupListModel)> GetFullEventAsync()
        {
            throw new NotImplementedException();
        }

        public Task<ResultCode> DeleteTablesAsync(string section, IEnumerable<int> tableNumbers)
        {
            throw new NotImplementedException();
        }

        public async Task<ResultCode> CloseUpToRound(string sectionLetters, int roundNumber)
        {
            await Task.CompletedTask;
            return ResultCode.NotimplementedInServer;
        }

        public Task<ResultCode> LogOffTablesAsync(string section, IEnumerable<int> tableNumbers)
        {
            throw new NotImplementedException();
        }

        public Task<ResultCode> ResetTDCallAsync(string section, int tableNumber)
        {
            throw new NotImplementedException();
        }

        public Task<ResultCode> InsertOrUpdateTDCallAsync(TDCallModel call)
        {
            throw new NotImplementedException();
        }

        public Task<ServerResult> UpdateTDCall(TDCallModel tDCall)
        {
            throw new NotImplementedException();
        }

        /// <summary>
        /// The explicit interface members below forward to the base class, so callers using either
        /// interface and callers using the class read and write the same state.
        /// </summary>
        bool IServerCommunication.IsInitialized => base.IsInitialized;

        ServerSyncStatus IServerCommunication.SyncStatus { get => base.SyncStatus; set => base.SyncStatus = value; }
        bool IServerCommunication.IsPaused { get => base.IsPaused; set => base.IsPaused = value; }
        bool IServerCommunication.HasError { get => base.HasError; set => base.HasError = value; }
        string IBridgemateServer.TypeDescription => base.TypeDescription;

        ServerSyncStatus IBridgemateServer.SyncStatus { get => base.SyncStatus; set => base.SyncStatus = value; }
        string IBridgemateServer.Registree { get => base.Registree; set => base.Registree = value; }
        bool IBridgemateServer.EnableMTP { get => base.EnableMTP; set => base.EnableMTP = value; }
        bool IBridgemateServer.PermanentMtpState { get => base.PermanentMtpState; set => base.PermanentMtpState = value; }
        bool IBridgemateServer.IsInitialized => base.IsInitialized;

        bool IBridgemateServer.IsPaused { get => base.IsPaused; set => base.IsPaused = value; }
        bool IBridgemateServer.HasError { get => base.HasError; set => base.HasError = value; }
        /// <summary>
        /// Forwards the table-management reset calls to the base implementation unchanged.
        /// </summary>
        Task<ResultCode> ITableManagement.ResetBridgematesAsync(string section, IEnumerable<int> tableNumbers)
        {
            return base.ResetBridgematesAsync(section, tableNumbers);
        }

        Task<ResultCode> ITableManagement.ResetSettingsOnBridgematesAsync(string section, IEnumerable<int> tableNumbers)
        {
            return base.ResetSettingsOnBridgematesAsync(section, tableNumbers);
        }
    }
}
