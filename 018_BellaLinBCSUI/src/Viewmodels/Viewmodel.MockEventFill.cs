/*
 * Mock-server filling for the data connector, in three ways: filling a selected event with
 * generated mock data, adding more generated data to the open event, and resuming delivery of a
 * saved mock queue. BuildMockEvent is a separate path that needs no generator: it copies a source
 * event under new GUIDs, moves its player data, hand records and board results into an ordered
 * queue, and strips them from the copy. FillMockEvent and ResumeMock both finish in
 * StartMockDelivery. That method loads the queue into the mock server, records the active event
 * and cursor, rebuilds the event overview and restarts monitoring. FillInMockEvent appends to the
 * running queue and to the saved state, and leaves monitoring alone. The three MockFill flags are
 * stored in the application settings, and every command builds its MockFillOptions from them.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using BM3Infrastructure.Enums;
using BellaLin.BCS.Net.Application.Common;
using BellaLin.BCS.Net.Application.Common.Interfaces;
using BellaLin.BCS.UI.Mocking;
using BellaLin.Bridgemate.EfSqLiteDataProvider;
using BellaLin.Bridgemate3.Infrastructure.Extensions;
using BellaLin.Bridgemate3.Infrastructure.Interfaces;
using BellaLin.Bridgemate3.Infrastructure.Models;
using BellaLin.Bridgemate3.Infrastructure.Models.EventQueue;
using BellaLin.Framework.Net5.Extensions;
using BellaLin.Framework.Net5.Interfaces;
using BellaLin.Framework.WinUI.Commands;
using BellaLin.Framework.WinUI.Interfaces;
using BellaLin.Framework.WinUI.Viewmodels;

namespace BellaLin.BCS.UI.Viewmodels
{
    public partial class Viewmodel : NotifyingObject, IDisposable, IStoreBoardResultInDatabase, ITableManagement, INotify
    {
        /// <summary>
        /// Clones the source event under a new event GUID: every source session gets a fresh ID,
        /// the player data, hand records and board results of the source are put in an ordered
        /// queue and removed from the clone. Returns the new event GUID, the converted entity
        /// model and the ordered queue.
        /// </summary>
        private static (string EventGuid, BM3BasedEntityModel Entity, List<EventQueueItem> QueueItems)
            BuildMockEvent(ModelBasedEventData source)
        {
            // This GUID names the copied event and is also the last fallback session for hand
            // records when the source has no sessions at all.
            var eventGuid = Guid.NewGuid().ToUpperCaseUndashedString();
            // Every source session gets a fresh ID; source session ID => new session ID
            var newSessionGuids = source.Sessions.ToDictionary(ses => ses.SessionGuid, _ => Guid.NewGuid().ToUpperCaseUndashedString());
            // Which new session owns a source scoring group (used to point hand record data at the right session)
            var sourceGroupIdToNewSession = new Dictionary<int, string>();
            // A section letter that appears in several sessions ends up mapped to the session
            // visited last, because later writes overwrite earlier ones.
            var sectionLetterToNewSession = new Dictionary<string, string>();
            foreach (var session in source.Sessions)
            {
                var newSessionGuid = newSessionGuids[session.SessionGuid];
                foreach (var section in session.Sections)
                {
                    sectionLetterToNewSession[section.SectionLetterId] = newSessionGuid;
                    // The same last-write-wins rule applies to scoring group IDs that occur in
                    // more than one session; this map decides which session receives each group's
                    // hand records.
                    sourceGroupIdToNewSession[section.ScoringGroupId] = newSessionGuid;
                }
            }

            var playerQueueItems = new List<EventQueueItem>();
            // Per round, so the board results can be ordered by round below
            var primaryRoundQueueItems = new List<(int RoundId, EventQueueItem Item)>();
            foreach (var session in source.Sessions)
            {
                var newSessionGuid = newSessionGuids[session.SessionGuid];
                foreach (var section in session.Sections)
                {
                    foreach (var bridgeTableModel in section.Tables)
                    {
                        foreach (var roundModel in bridgeTableModel.Rounds)
                        {
                            // Player data is read only from rounds whose RoundId is at most 1.
                            // Participations that exist only in later rounds are never queued.
                            if (roundModel.RoundId <= 1)
                            {
                                foreach (var movement in roundModel.Movements)
                                {
                                    foreach (var participation in movement.Participations)
                                    {
                                        // Participations without a player number are skipped, so
                                        // empty seats produce no queue item.
                                        if (!participation.PlayerNumberId.IsNullOrWhiteSpace())
                                        {
                                            playerQueueItems.Add(new SetPlayerDataEventQueueItem(newSessionGuid, -1, B3I_Source.MockServer, participation));
                                        }
                                    }
                                }
                            }
                            // Board results are collected from every round, not just the first
                            // one.
                            foreach (var twinnedBoardResult in roundModel.BoardModel.BoardResults)
                            {
                                // Only the north-south half of each twinned result is queued. A
                                // twinned result whose north-south side is null contributes
                                // nothing.
                                if (twinnedBoardResult.NorthSouthResult is not null)
                                {
                                    // The RoundId is kept beside each item so that later rounds
                                    // can be sorted after the interleaved first-round block is
                                    // built.
                                    primaryRoundQueueItems.Add((roundModel.RoundId, new SaveBoardResultEventQueueItem(twinnedBoardResult.NorthSouthResult, newSessionGuid, 0, B3I_Source.MockServer)));
                                }
                            }
                        }
                    }
                }
            }

            var handRecordQueueItems = new List<EventQueueItem>();
            foreach (var scoringGroup in source.ScoringGroups)
            {
                // A scoring group normally coincides with a section; otherwise take any new session
                if (!sourceGroupIdToNewSession.TryGetValue(scoringGroup.ScoringGroupId, out var newSessionGuid))
                {
                    // FirstOrDefault returns null when there are no sessions, so the event GUID is
                    // used instead. With two sessions A and B and an unmatched group, its hand
                    // records go to A.
                    newSessionGuid = newSessionGuids.Values.FirstOrDefault() ?? eventGuid;
                }
                foreach (var handRecord in scoringGroup.HandRecords)
                {
                    handRecordQueueItems.Add(new SetHandRecordBoardEventQueueItem(newSessionGuid, -1, B3I_Source.MockServer, handRecord.ScoringGroupId, handRecord.BoardNumberId, handRecord.GetHandrecord()));
                }
            }

            // Later rounds are sorted by RoundId. OrderBy is stable, so results within one round
            // keep the table order in which they were collected.
            var round1Items = primaryRoundQueueItems.Where(it => it.RoundId <= 1).Select(it => it.Item).ToList();
            var round2PlusItems = primaryRoundQueueItems.Where(it => it.RoundId > 1).OrderBy(it => it.RoundId).Select(it => it.Item).ToList();
            // The capacity equals the total item count, because every player, hand record and
            // board result item is added exactly once.
            var queueItems = new List<EventQueueItem>(playerQueueItems.Count + handRecordQueueItems.Count + primaryRoundQueueItems.Count);
            // For example, players [P1,P2,P3], hand records [H1] and first-round results [R1,R2]
            // give P1,H1,R1,P2,R2,P3, followed by all later-round results.
            queueItems.AddRange(InterleaveQueueItems(playerQueueItems, handRecordQueueItems, round1Items));
            queueItems.AddRange(round2PlusItems);

            // Rewrite the source toward the mock event
            foreach (var session in source.Sessions)
            {
                // Session IDs are rewritten only after queue building, because every lookup above
                // uses the old session GUID as its key.
                session.SessionGuid = newSessionGuids[session.SessionGuid];
                session.EventGuid = eventGuid;
                session.Name = session.Name + " (Mock)";
            }
            foreach (var player in source.Players)
            {
                // Players with a null session GUID, or one not found among the source sessions,
                // keep the value they had.
                if (player.SessionGuid is not null && newSessionGuids.TryGetValue(player.SessionGuid, out var newSessionGuid))
                {
                    player.SessionGuid = newSessionGuid;
                }
            }
            foreach (var movement in source.GetMovements())
            {
                // Participations, board results and hand records are cleared so the converted
                // event contains none of the data the queue will deliver later.
                movement.Participations.Clear();
            }
            foreach (var board in source.GetBoards(null))
            {
                board.BoardResults.Clear();
            }
            foreach (var scoringGroup in source.ScoringGroups)
            {
                scoringGroup.HandRecords.Clear();
            }

            // Conversion must come after all the rewrites and clears above, so the entity carries
            // the new GUIDs and the emptied collections.
            var entity = new ModelToEntityConverter().Convert(source);
            return (eventGuid, entity, queueItems);
        }
        /// <summary>Round-robins the provided lists, taking the next item of each list per pass.</summary>
        private static IEnumerable<EventQueueItem> InterleaveQueueItems(params List<EventQueueItem>[] lists)
        {
            // Max throws on an empty sequence, hence the guard. Lists shorter than the longest one
            // are simply skipped once they run out.
            var max = lists.Length == 0 ? 0 : lists.Max(l => l.Count);
            for (var i = 0; i < max; i++)
            {
                foreach (var list in lists)
                {
                    if (i < list.Count)
                    {
                        // Items are produced lazily, so the lists are read only when the caller
                        // enumerates the result, for example through AddRange.
                        yield return list[i];
                    }
                }
            }
        }
        /// <summary>
        /// The selectable events in the database behind the active data source, built by reading
        /// and grouping the event overview (the source is never modified).
        /// </summary>
        public EventSelectionViewmodel MockFillEventSelectionViewmodel
        {
            get => _mockFillEventSelectionViewmodel;
            set
            {
                _mockFillEventSelectionViewmodel = value;
                OnPropertyChanged();
            }
        }
        public bool MockFillPlayers
        {
            // No backing field is used: the setting itself is the store, and an unchanged value
            // raises no change notification.
            get => _applicationSettings.MockFillPlayers;
            set
            {
                if (value == _applicationSettings.MockFillPlayers) return;
                _applicationSettings.MockFillPlayers = value;
                OnPropertyChanged();
            }
        }
        public bool MockFillHandRecords
        {
            get => _applicationSettings.MockFillHandRecords;
            set
            {
                if (value == _applicationSettings.MockFillHandRecords) return;
                _applicationSettings.MockFillHandRecords = value;
                OnPropertyChanged();
            }
        }
        public bool MockFillBoardResults
        {
            get => _applicationSettings.MockFillBoardResults;
            set
            {
                if (value == _applicationSettings.MockFillBoardResults) return;
                _applicationSettings.MockFillBoardResults = value;
                OnPropertyChanged();
            }
        }
        public AsyncCommand FillMockEventCommand { get; set; }
        public AsyncCommand FillInMockEventCommand { get; set; }
        public AsyncCommand ResumeMockCommand { get; set; }
        /// <summary>(Re)builds the mock event source list from the active data source.</summary>
        public void RefreshMockFillEventSources()
        {
            // Without the data connector the event list is left as it was.
            if (!UseDataConnector) return;

            // This provider gets an empty event GUID and is used only when _reader is null. The
            // external player data settings are passed as delegates, so their current values are
            // read when the provider invokes them.
            var mockFillProvider = new BellaLin.Bridgemate.EfSqLiteDataProvider.EntityFrameworkSqLiteBwsDataProvider(string.Empty,
                () => UseExternalPlayerData,
                () => Path.Combine(ExternalPlayerDataFileLocation, _externalPlayerDatabaseName));
            var reader = _reader ?? mockFillProvider;
            var sessions = reader.GetEventsOverview();
            // Sessions are grouped into one selectable entry per event GUID.
            var events = sessions.GroupBy(s => s.EventGuid)
                .Select(g =>
                {
                    var sessionList = g.ToList();
                    // Every session in a group shares the group's event GUID. So for the open
                    // event this takes the group's first session, and for any other event the most
                    // recently updated one.
                    var representative = sessionList
                        .FirstOrDefault(s => string.Equals(s.EventGuid, CurrentDataConnectorEventGuid, StringComparison.OrdinalIgnoreCase))
                        ?? sessionList.MaxBy(s => s.DataUpdated);
                    return new SelectableEventViewmodel
                    {
                        EventGuid = g.Key,
                        Name = representative.Name,
                        LocationName = representative.LocationName,
                        StartTime = representative.GetDateTimeStartTimeIso(),
                        SessionNames = sessionList.Select(s => s.Name).Where(n => !string.IsNullOrWhiteSpace(n)).Distinct().ToList(),
                    };
                })
                .OrderByDescending(e => e.StartTime)
                .ToList();
            // Assigning through the property replaces the whole selection viewmodel and raises its
            // change notification.
            MockFillEventSelectionViewmodel = new EventSelectionViewmodel(events, DebugLogger, ErrorLogger, PerformanceLogger);
        }
        private bool CanFillMockEvent()
        {
            return UseDataConnector && IsMockServerActive;
        }
        private bool CanFillInMockEvent()
        {
            return UseDataConnector && IsMockServerActive && !CurrentDataConnectorEventGuid.IsNullOrWhiteSpace();
        }
        private bool CanResumeMock()
        {
            // Resuming additionally requires a saved mock state for the open event.
            return UseDataConnector && IsMockServerActive && !CurrentDataConnectorEventGuid.IsNullOrWhiteSpace()
                && MockEventStateStore.Exists(CurrentDataConnectorEventGuid);
        }
        /// <summary>
        /// Builds a mock queue for the event selected in the event selection dialog, persists the
        /// event together with the queue and starts mock server delivery.
        /// </summary>
        private async Task FillMockEvent()
        {
            // Outside data-connector mock mode the call returns without any notification.
            if (!UseDataConnector || !IsMockServerActive) return;
            var eventGuid = MockFillEventSelectionViewmodel?.SelectedEvent?.EventGuid;
            if (eventGuid.IsNullOrWhiteSpace())
            {
                await Notifier.Notify("Select an event to fill with mock data first.", "", InfoLevel.Info, false);
                return;
            }
            // The options are a snapshot of the three settings taken at call time. When Any is
            // false, the user is told and nothing is read.
            var options = new MockFillOptions { Players = MockFillPlayers, HandRecords = MockFillHandRecords, BoardResults = MockFillBoardResults };
            if (!options.Any)
            {
                await Notifier.Notify("Select at least one data type (players, hand records or board results) to fill.", "", InfoLevel.Info, false);
                return;
            }
            try
            {
                // The busy text is hidden in the finally block, so it also clears on the early
                // returns inside the try.
                await DoShowMainUITextAsync("Filling the event with mock data...", InfoLevel.Info, true);
                var provider = new BellaLin.Bridgemate.EfSqLiteDataProvider.EntityFrameworkSqLiteBwsDataProvider(eventGuid,
                    () => UseExternalPlayerData,
                    () => Path.Combine(ExternalPlayerDataFileLocation, _externalPlayerDatabaseName));
                var source = provider.GetFullSessions(withAuditingData: true);
                // An unreadable or session-less source is only logged; the user gets no
                // notification.
                if (source is null || !source.Sessions.Any())
                {
                    AddToLog($"Mock fill source event '{eventGuid}' could not be read.", B3I_Source.Communication, LogCategory.MockServer, LogLevel.Error);
                    return;
                }
                // The queue is generated from the loaded source, and that same source object is
                // converted to an entity afterwards.
                var queueItems = await MockDataGenerator.BuildFakeQueueAsync(source, options);
                var converter = new BellaLin.Bridgemate.EfSqLiteDataProvider.ModelToEntityConverter();
                var entityModel = converter.Convert(source);
                // If the event cannot be created, nothing is saved and delivery does not start.
                if (!provider.CreateEvent(entityModel, true))
                {
                    AddToLog($"The mock-filled event '{eventGuid}' could not be persisted.", B3I_Source.Communication, LogCategory.MockServer, LogLevel.Error);
                    return;
                }
                // The state is saved before delivery starts, so it is kept even if
                // StartMockDelivery throws.
                MockEventStateStore.Save(eventGuid, options, queueItems);
                // Cursor 0 starts delivery from the beginning of the new queue.
                await StartMockDelivery(eventGuid, queueItems, 0, $"Filled event '{eventGuid}' with mock data ({queueItems.Count} item(s)).");
            }
            catch (Exception e)
            {
                // Any exception is passed to the error logger and shown to the user at Info level.
                CompositeErrorLogger.Error(e);
                await Notifier.Notify($"The event could not be filled with mock data: {e.Message}", "", InfoLevel.Info, false);
            }
            finally
            {
                ShowMainUIText = false;
            }
        }
        /// <summary>
        /// Fills the event that is currently open with new mock data of the selected options: the
        /// generated items are appended to the mock server queue and to the saved mock state, so a
        /// later resume replays them too.
        /// </summary>
        private async Task FillInMockEvent()
        {
            if (!UseDataConnector || !IsMockServerActive) return;
            // Fill-in works on the event that is currently open, not on the one chosen in the
            // selection dialog.
            var eventGuid = CurrentDataConnectorEventGuid;
            if (eventGuid.IsNullOrWhiteSpace())
            {
                await Notifier.Notify("Open the mocked event first: Fill in adds data to the event that is open.", "", InfoLevel.Info, false);
                return;
            }
            var options = new MockFillOptions { Players = MockFillPlayers, HandRecords = MockFillHandRecords, BoardResults = MockFillBoardResults };
            if (!options.Any)
            {
                await Notifier.Notify("Select at least one data type (players, hand records or board results) to fill.", "", InfoLevel.Info, false);
                return;
            }
            try
            {
                await DoShowMainUITextAsync("Filling in the new data...", InfoLevel.Info, true);
                var provider = new BellaLin.Bridgemate.EfSqLiteDataProvider.EntityFrameworkSqLiteBwsDataProvider(eventGuid,
                    () => UseExternalPlayerData,
                    () => Path.Combine(ExternalPlayerDataFileLocation, _externalPlayerDatabaseName));
                var eventData = provider.GetFullSessions(withAuditingData: true);
                if (eventData is null || !eventData.Sessions.Any())
                {
                    AddToLog($"Fill-in source event '{eventGuid}' could not be read.", B3I_Source.Communication, LogCategory.MockServer, LogLevel.Error);
                    return;
                }
                var queueItems = await MockDataGenerator.BuildFillInQueueAsync(eventData, options);
                // An empty generated queue is reported to the user. In that case the mock server
                // queue and the saved state are left untouched.
                if (queueItems.Count == 0)
                {
                    await Notifier.Notify("There is nothing to fill in: every seated round of the open event already has its data.", "", InfoLevel.Info, false);
                    return;
                }
                // Items are appended to the live queue instead of replacing it. The cursor, the
                // event overview and monitoring are not touched here.
                MockServerCommunicator.Instance.AppendEventqueueOrdered(queueItems);
                // Appending to the saved state lets a later ResumeMock replay these items after
                // the earlier ones.
                MockEventStateStore.Append(eventGuid, options, queueItems);
                _activeMockEventGuid = eventGuid;
                AddToLog($"Filled in {queueItems.Count} mock item(s) for event '{eventGuid}'.", B3I_Source.Communication);
            }
            catch (Exception e)
            {
                CompositeErrorLogger.Error(e);
                await Notifier.Notify($"The new data could not be filled in: {e.Message}", "", InfoLevel.Info, false);
            }
            finally
            {
                ShowMainUIText = false;
            }
        }
        /// <summary>
        /// Resumes mock delivery for the open event from its saved queue and cursor, without
        /// modifying the event.
        /// </summary>
        private async Task ResumeMock()
        {
            if (!UseDataConnector || !IsMockServerActive) return;
            var eventGuid = CurrentDataConnectorEventGuid;
            // The saved state is loaded before the try block, so a missing state gives only a
            // notification and the busy text is never shown.
            if (eventGuid.IsNullOrWhiteSpace() || !MockEventStateStore.TryLoad(eventGuid, out var queueItems, out var cursor))
            {
                await Notifier.Notify("No saved mock data was found for the open event. Open the mocked event first, or use Fake fill.", "", InfoLevel.Info, false);
                return;
            }
            try
            {
                await DoShowMainUITextAsync("Resuming mock delivery...", InfoLevel.Info, true);
                // The saved cursor is passed through, so delivery continues where it stopped
                // instead of replaying the whole queue.
                await StartMockDelivery(eventGuid, queueItems, cursor, $"Resumed mock delivery for event '{eventGuid}' ({queueItems.Count} item(s), continuing from {cursor}).");
            }
            catch (Exception e)
            {
                CompositeErrorLogger.Error(e);
                await Notifier.Notify($"Mock delivery could not be resumed: {e.Message}", "", InfoLevel.Info, false);
            }
            finally
            {
                ShowMainUIText = false;
            }
        }
        /// <summary>Puts the ordered mock queue in the mock server (from the provided cursor position) and restarts monitoring against the mock server.</summary>
        private async Task StartMockDelivery(string eventGuid, List<EventQueueItem> queueItems, int cursor, string logMessage)
        {
            // The mock server's queue is replaced completely by the provided items.
            MockServerCommunicator.Instance.SetEventqueueOrdered(queueItems);
            // With cursor 0 the counter keeps its current value. A resume with cursor 12, for
            // example, sets EventQueueIdCounter to 12.
            if (cursor > 0)
            {
                MockServerCommunicator.EventQueueIdCounter = cursor;
            }
            _activeMockEventGuid = eventGuid;
            // The starting cursor is recorded together with the active event GUID.
            _lastPersistedMockCursor = cursor;
            AddToLog(logMessage, B3I_Source.Communication);
            // The event overview is rebuilt before monitoring restarts for this event.
            await CreateDataConnectorEventOverview();
            await StartDataConnectorBasedMonitoring(App.StartupOptions, eventGuid);
            // The mock filter is switched on only after monitoring has been started.
            FilterOnMock = true;
        }
    }
}
