/*
 * Rebuilds the table-management view from event data, either passed in or read from `_reader` off
 * the UI thread when none is given. It first builds the scoring groups and observable sessions and
 * fills the UI collections, adding sections through the dispatcher queue. It then recalculates
 * results and rankings session by session from board results collected from clients, rebuilds the
 * Bridgemates view model while carrying over each table's connection state, and prunes the
 * suspicious-result cache to the refreshed boards. The update timer is stopped on entry and
 * restarted in `finally` only if it was stopped here, and the status text is always cleared. The
 * method returns true only when every step completes; early exits and logged exceptions give
 * false.
 */
using BM3Infrastructure.Enums;
using BellaLin.BCS.Net.Application.Common.Interfaces;
using BellaLin.BCS.UI.Logging;
using BellaLin.BCS.UI.Support;
using BellaLin.Bridgemate3.Infrastructure;
using BellaLin.Bridgemate3.Infrastructure.Interfaces;
using BellaLin.Bridgemate3.Infrastructure.Models;
using BellaLin.Framework.Net5.Extensions;
using BellaLin.Framework.WinUI.Helpers;
using BellaLin.Framework.WinUI.Interfaces;
using BellaLin.Framework.WinUI.Viewmodels;
using CommunityToolkit.WinUI;
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Threading.Tasks;

namespace BellaLin.BCS.UI.Viewmodels
{
    /// <summary>
    /// ViewModel class for handling session data, contestants and the interaction with the UI.
    /// </summary>
    public partial class Viewmodel : NotifyingObject, IDisposable, IStoreBoardResultInDatabase, ITableManagement, INotify
    {
        /// <summary>
        /// Refreshes the Monitors in the Table Management UI section.
        /// </summary>
        /// <param name="cachedEventData">The event data to show; read from the reader when null.</param>
        /// <returns>True when the refresh succeeded.</returns>
        public async Task<bool> RefreshMonitors(ModelBasedEventData? cachedEventData)
        {
            // Becomes true only on the last line of the `try`, so both early returns and caught
            // exceptions report false to the caller.
            bool refreshSuccessful = false;
            // Declared outside the `try` so `finally` can read it; if anything throws before
            // `StopUpdateTimer` returns, it stays false and the timer is not restarted.
            bool restartTimerOnExit = false;

            try
            {
                // Show fresh data indicator
                StatusText = SafeResourceLoader.Instance.GetString("Monitoring_Status_Refreshing");
                // The one-millisecond await yields before the heavy work starts, giving the
                // refreshing status text a chance to show.
                await Task.Delay(1);

                // Store and stop the update timer to prevent re-entry during refresh.
                // The timer will be restarted in the finally clause.

                restartTimerOnExit = StopUpdateTimer(1000, "RefreshMonitors");

                DebugLogger.Debug("Viewmodel.RefreshMonitors"); 

                // The stopwatch times the whole refresh for the log line at the end, while
                // `performanceSteps` records each named step separately.
                var refreshStopwatch = new Stopwatch(); refreshStopwatch.Start();
                PerformanceSteps performanceSteps = MeasureSteps("RefreshMonitors");

                // Returning here still runs `finally`, so the timer is restarted and the status
                // text cleared.
                if (_reader == null)
                {
                    CompositeErrorLogger.Warn($"Attempt to refresh the monitors while the datareader is null.");
                    return false;
                }

                // because it is reloaded at startup, and we need to check it after a server setting change
                this._applicationSettings.AutoShutDownBPCFromClientSetting = _reader.AutoShutDownBPC();
                performanceSteps.Step("AutoShutDownBPC");

                // GetFullSessions runs off the UI thread and only when no event data was passed in.
                var eventData = cachedEventData
                    ??= await Task.Run(() => this._reader.GetFullSessions(true));
                performanceSteps.Step("GetFullSessions (only when not cached)");

                // `??=` writes the reader's result back into `cachedEventData`, so this check also
                // catches the reader returning null; everything below uses `cachedEventData` or
                // `CachedEventData`, not `eventData`.
                if (cachedEventData == null)
                {
                    await ShowNotification(SafeResourceLoader.Instance.GetString("Events_Text_NoData"), InfoLevel.Error, 7000);
                    return false;
                }

                CachedEventData = cachedEventData;

                // Results are keyed by session Guid, which the per-session loop below uses with
                // `SafeGet`; a session with no entry gets an empty list.
                var boardResultsByGuid = await _monitor.GetBoardResultsFromClients();
                performanceSteps.Step("GetBoardResultsFromClients", $"{boardResultsByGuid.Values.Sum(results => results.Count)} board results");

                // Empty when handed to `MemoryScoreReader`; the per-session loop fills it, and
                // `SetBoardResults` passes it to the score reader again once all sessions are
                // done.
                var boardResultsCache = new List<TwinnedBoardResult>();

                var scoringGroupsDatabase = new List<ScoringGroupModel>();
                // Sorting by id means the first group built below, the one that gets
                // `ShowSections`, has the lowest id.
                foreach (var scoringGroupModel in CachedEventData.ScoringGroups.OrderBy(sg => sg.ScoringGroupId))
                {
                    scoringGroupsDatabase.Add(scoringGroupModel);
                } 
               
                ScoreReader = new MemoryScoreReader(boardResultsCache, scoringGroupsDatabase);

                // Built as a local list and only copied into `DatabaseScoringGroups` after every
                // group exists.
                var databaseScoringGroups = new RangeObservableCollection<ObservableScoringGroup>();
                // `HandRecordReader` is passed as a lambda, so sessions read whichever reader is
                // current when they call it, including the one assigned a few steps later.
                var databaseSessionsList = ObservableSession
                   .GetObservableSessions(CachedEventData, B3I_Source.Database, RefreshMonitors, true, DebugLogger, ErrorLogger, PerformanceLogger, ScoreReader, () => HandRecordReader, this, this,
                       true, true, true, true, true, true)
                   .ToList();
                performanceSteps.Step("GetObservableSessions");

                foreach (var scoringGroup in scoringGroupsDatabase)
                {
                    // Collects, across all sessions, the sections whose `ScoringGroupId` matches
                    // this group.
                    var sections = databaseSessionsList
                        .SelectMany(ev => ev.Sections.Where(s => s.ScoringGroupId == scoringGroup.ScoringGroupId));

                    var handRecords = scoringGroup.HandRecords.Select(hr => hr.GetHandrecord());

                    databaseScoringGroups.Add(new ObservableScoringGroup(scoringGroup.ScoringGroupId, scoringGroup.ScoringGroupMethod, sections, handRecords, true, RefreshMonitors, DebugLogger, ErrorLogger,PerformanceLogger));
                }

                if (databaseScoringGroups.Any())
                {
                    // Only the first scoring group is expanded; with ids 3, 1 and 2, group 1 shows
                    // its sections.
                    databaseScoringGroups.First().ShowSections = true;
                }


                // The hand-record reader is replaced between `Clear` and `AddRange` and is built
                // from a copy of the new groups, not from the bound collection.
                DatabaseScoringGroups.Clear();
                HandRecordReader = new MemoryHandrecordReader(databaseScoringGroups.ToList());
                DatabaseScoringGroups.AddRange(databaseScoringGroups);

                performanceSteps.Step("scoring groups (build + add)", $"{databaseScoringGroups.Count} scoring groups");
               
                // Timed as its own step because assigning this property is measured separately.
                DatabaseSessions = new RangeObservableCollection<ObservableSession>();
                performanceSteps.Step("DatabaseSessions setter");

                foreach (var session in databaseSessionsList)
                {
                    // Each session's sections are taken off before the session is added, then put
                    // back one at a time on the UI thread through the dispatcher queue.
                    var sections = session.Sections.ToList(); session.Sections.Clear();

                    DatabaseSessions.Add(session);
                    foreach (var section in sections)
                    {
                        await _dispatcherQueue.EnqueueAsync(() => session.Sections.Add(section));
                    }
                }
                performanceSteps.Step("add sections on the UI thread", $"{DatabaseSessions.Sum(session => session.Sections.Count)} sections");

                // Only the first session is visible, and headers show only when there is more than
                // one session; with three sessions all three show a header and index 0 alone is
                // visible.
                for (int i = 0; i < DatabaseSessions.Count; i++)
                {
                    DatabaseSessions[i].IsSessionVisible = i == 0;
                    DatabaseSessions[i].ShowSessionHeader = (DatabaseSessions.Count > 1);
                }

                // Runs on the UI thread after all sections are back in place.
                await _dispatcherQueue.EnqueueAsync(() => BoardResultsOverview.RebuildSectionFilters());
                performanceSteps.Step("RebuildSectionFilters");

                // Raised only after the scoring groups and sessions have been rebuilt.
                DatabaseChanged?.Invoke(this, EventArgs.Empty);
                performanceSteps.Step("DatabaseChanged handlers");

                if (AppServer != null)
                {
                    // The app server receives a new collection holding the same session objects as
                    // `DatabaseSessions`.
                    AppServer.BridgematePlayViewmodel.LocalEvents = new RangeObservableCollection<ObservableSession>(DatabaseSessions);
                }
                if (ImportHandrecordsViewModel != null)
                {
                    ImportHandrecordsViewModel.ScoringGroups = new RangeObservableCollection<ObservableScoringGroup>(databaseScoringGroups);
                }

                if (ExportHandrecordsViewModel != null)
                {
                    ExportHandrecordsViewModel.ScoringGroups = new RangeObservableCollection<ObservableScoringGroup>(databaseScoringGroups);
                }


                if (AppServer != null)
                {
                    // `DatabaseScoringGroups` holds the same items as `databaseScoringGroups`
                    // after the `AddRange` above.
                    AppServer.BridgematePlayViewmodel.LocalScoringGroups = new RangeObservableCollection<ObservableScoringGroup>(DatabaseScoringGroups);
                }
                performanceSteps.Step("App server + hand-record import/export view-models");

                foreach (var session in DatabaseSessions)
                {
                    var handRecordsBySession = boardResultsByGuid.SafeGet(session.Guid) ?? new List<TwinnedBoardResult>();
                    // The cache accumulates across sessions, so recalculation for a later session
                    // includes earlier sessions' results; 10 results then 5 results give 10 and
                    // then 15.
                    boardResultsCache.AddRange(handRecordsBySession);

                    // `Dictionary.Add` throws on a repeated section id; that exception lands in
                    // the `catch` and the refresh returns false.
                    var accumulatedRoomlessIdBySection = new Dictionary<int, int?>();
                    // Groups this session's board results per scoring group and board number for
                    // the suspicious-result check below.
                    var gbr = handRecordsBySession.GroupBy(hr => new { hr.ScoringGroupId, hr.BoardNumber });
                    // The section mapping is read from the reader again for every session.
                    var sectionMapping = _reader.GetSectionMapping(true);
                    performanceSteps.Step($"session {session.Guid}: GetSectionMapping", $"{handRecordsBySession.Count} board results, {boardResultsCache.Count} accumulated");
                    var result = await RecalculateResults(boardResultsCache, sectionMapping);
                    performanceSteps.Step($"session {session.Guid}: RecalculateResults");
                    // Both lists flatten fields of each result's `Item3` tuple across every
                    // section `RecalculateResults` returned.
                    var scoringGroups = new ParticipantListModel(result.SelectMany(rslt => rslt.Item3.Item2));
                    var participants = new ParticipantListModel(result.SelectMany(rslt => rslt.Item3.Item3));
                    foreach (var rslt in result)
                    {
                        // Only the first entry of `Item3.Item4` is considered, and only when its
                        // key is not null or empty is its value recorded under the section id in
                        // `Item1`.
                        var maxRoomIdKeyValue = rslt.Item3.Item4.FirstOrDefault();
                        if(!maxRoomIdKeyValue.Key.IsNullOrEmpty())
                        {
                            accumulatedRoomlessIdBySection.Add(rslt.Item1, maxRoomIdKeyValue.Value.Item1.ToNullable());
                        }
                    }

                    // `ToDictionary` throws if two hand records share a scoring group and board
                    // number, which fails the refresh.
                    var handRecords = await _monitor.GetHandrecords(true);
                    performanceSteps.Step($"session {session.Guid}: GetHandrecords", $"{handRecords.Count()} hand records");
                    var handRecordByBoardId = handRecords.ToDictionary(hr => (hr.ScoringGroupId, hr.BoardNumberId));

                    foreach (var session2 in gbr)
                    {
                        // `SafeGet` may yield no hand record for a board; that value is passed on
                        // to `GetSuspiciousResults` as it is.
                        var handRecord = handRecordByBoardId.SafeGet((session2.Key.ScoringGroupId, session2.Key.BoardNumber));
                        var suspicious = _monitor.GetSuspiciousResults(session2, _suspicousContractsSettingsManager, handRecord);
                    }

                    performanceSteps.Step($"session {session.Guid}: GetSuspiciousResults");

                    // Sessions without board results keep their current board results and
                    // rankings.
                    if (handRecordsBySession.Any())
                    {
                        session.UpdateBoardResultsAndRankings(handRecordsBySession, scoringGroups, accumulatedRoomlessIdBySection, participants);
                        performanceSteps.Step($"session {session.Guid}: UpdateBoardResultsAndRankings");
                    }
                }

                // At this point the cache holds the board results of every session.
                ScoreReader.SetBoardResults(boardResultsCache);
                performanceSteps.Step("ScoreReader.SetBoardResults");

                // A snapshot of the current Bridgemates, or an empty list, is taken before the
                // view model is replaced, so their state can be copied over.
                var existingBridgemates = BridgematesViewmodel?.Bridgemates?.ToList() ?? new List<BridgemateViewmodel>();
                var newBridgemates = new BridgemateListModel(CachedEventData.GetBridgemates().ToList());


                foreach (var newBridgemate in newBridgemates.ToList())
                {
                    // Matches on section letter and table number; `SingleOrDefault` throws if two
                    // existing entries match, which ends in the `catch`.
                    var existingBridgemate = existingBridgemates.SingleOrDefault(bm => bm.SectionLetters == newBridgemate.SectionLetterId && bm.TableNumber == newBridgemate.TableNumberId);
                    if (existingBridgemate != null)
                    {
                        newBridgemate.ConnectedState = existingBridgemate.Bridgemate.ConnectedState;
                        newBridgemate.ServerType = existingBridgemate.ServerType;
                        newBridgemate.Mode = existingBridgemate.ConnectionMode;
                    }
                }
                if (this.BridgematesViewmodel != null)
                {
                    // The handler is detached from the old view model before it is replaced, so
                    // the old view model no longer calls `OnTdCallChanged`.
                    this.BridgematesViewmodel.TdCallChanged -= OnTdCallChanged;
                }

                this.BridgematesViewmodel = new BridgematesViewmodel(newBridgemates, _reader.GetSectionMapping(true), () => DatabaseSessions, () => Bridgemate3Server?.UseBridgematesInOfflineMode ?? false, () => UseOfflineModeForBridgemates, () => _applicationSettings.UsePagers, this, DebugLogger, ErrorLogger, PerformanceLogger);
                if (this.BridgematesViewmodel != null)
                {
                    this.BridgematesViewmodel.TdCallChanged += OnTdCallChanged;
                }
                performanceSteps.Step("Bridgemates view-model", $"{newBridgemates.Count} Bridgemates");

                // Receives the old Bridgemate snapshot so outstanding TD calls can be applied to
                // the new view model.
                ApplyOutstandingTdCallsToBridgemates(cachedEventData, existingBridgemates);

                performanceSteps.Step("ApplyOutstandingTdCallsToBridgemates");

                OnPropertyChanged("NumberOfSections", false);

                // Reached only on the success path; early returns and exceptions leave this flag
                // unchanged.
                _refreshTableMonitor = false;

                // Uses board numbers from all sessions; on the UI thread, cache entries for boards
                // outside this set are cleared, then outstanding investigations are reapplied.
                var refreshedBoardNumbers = boardResultsCache.Select(br => br.BoardNumber).ToHashSet();
                await _dispatcherQueue.EnqueueAsync(() =>
                {
                    BoardResultsOverview.SuspiciousResultCache.ClearNonRefreshedBoards(refreshedBoardNumbers);
                    ApplyOutstandingInvestigationToSuspiciousResultCacheOnBoardNumber(refreshedBoardNumbers);
                });
                            
                performanceSteps.Step("suspicion cache + reapply (UI thread)");

                performanceSteps.Total();

                refreshStopwatch.Stop();
                AddToLog($"Time to refresh table monitor: {refreshStopwatch.ElapsedMilliseconds}ms.");
                refreshSuccessful = true;
            }
            catch (Exception ex)
            {
                // The exception is logged rather than rethrown, so the caller sees only a false
                // result.
                CompositeErrorLogger.Error(ex);
            }
            finally
            {
                // Runs on every exit, including the early returns, so the UI never stays in the
                // refreshing state.
                this.ResetMainUIText();
                StatusText = string.Empty;

                if (restartTimerOnExit) StartUpdateTimer("RefreshMonitors");  // Restart the update timer only if stopped during entry.
            }

            return refreshSuccessful;
        }
    }

}
