/*
 * Runs one monitoring pass. It collects changed tables, either from the data connector sessions or
 * from the scoring file reader, and then pushes them to the connected Bridgemate servers. Servers
 * that cannot take partial updates are fully reinitialized. The others get section updates and
 * then per-table handling for deletions, resets, settings, movement deletions, keep-alive changes,
 * names and handrecords, run in a fixed order that shares one success flag. The update requests
 * are cleared, or the tables reset, only when every step succeeded and the caller asked for it.
 * Any exception in the update phase becomes a single exception result.
 */
using System.Diagnostics;
using BM3Infrastructure.Enums;
using BellaLin.Bridgemate3.Infrastructure.Interfaces;
using BellaLin.Bridgemate3.Infrastructure.Models;
using BellaLin.Bridgemate3.Infrastructure.Models.CommunicationResults;
using static BellaLin.Bridgemate3.Infrastructure.ValueTypes.ServerInfo;
using BellaLin.Framework.Net5.Extensions;

namespace BellaLin.BCS.Net.Application.Common;

public partial class ClientServerMonitor
{
    /// <summary>
    /// resetUpdateFromRound controls whether update requests are cleared or tables reset after a
    /// successful pass. tableFilter limits processing to (section letter, table number) pairs, and
    /// a null or empty filter keeps all tables.
    /// </summary>
    public async Task<(List<ServerUpdatedResult> updateResults, bool scoringGroupsUpdated, bool sessionsAdded)> PerformIterationAsync(bool resetUpdateFromRound, HashSet<(string tablePrefix, int id)>? tableFilter = null)
    {
        // Set back to true only at the settings split further down, so it stays false for a pass
        // that ends early or throws before that point.
        LastUpdateHadBridgemateSettingsChange = false;
        var updateResults = new Dictionary<BridgemateServerType, ServerUpdatedResult>();
        var scoringGroupsUpdated = false;
        var sessionsAdded = false;
        // The same stopwatch is stopped here and started again before the updates. Start after
        // Stop resumes rather than restarts, so the second logged time also includes this fetch
        // time.
        var timer = new Stopwatch();
        timer.Start();

        List<BridgeTableModel> changedTables = new List<BridgeTableModel>();
        bool tablesChanged = false;
        bool sectionsUpdated = false;
        bool bwsTablesUpdated = false;
        // Counts movement updates that failed but are still going to be retried. Any nonzero value
        // blocks the table reset.
        int numberOfMovementUpdatesFailed = 0;

        var sessionGuids = BwsReader.GetSessionGuids();
        if (IsDataConnectorInUse)
        {
            var eventId = _getEventId();
            // When sessions were added or scoring groups changed, table updates are skipped for
            // this pass and changedTables is emptied in the else branch.
            sessionsAdded = await HandleAddedSessions(eventId);
            scoringGroupsUpdated = await HandleScoringGroupUpdates(sessionGuids);
            if ((!scoringGroupsUpdated) && (!sessionsAdded))
            {
                foreach (var sessionGuid in sessionGuids)
                {
                    var (sectionUpdateList, changedTablesBySession) = await GetDataConnectorUpdatedTables(sessionGuid);
                    changedTables.AddRange(changedTablesBySession);
                    // Computed over the accumulated list, so it stays true once any earlier
                    // session reported changed tables.
                    tablesChanged = changedTables.Any();

                    foreach (var sectionUpdate in sectionUpdateList)
                    {
                        bool couldApplyUpdate = await ProcessDataConnectorMovementUpdate(sectionUpdate);
                        if (!couldApplyUpdate)
                        {
                            // _movementUpdateAttempts is a field shared by all sections and kept
                            // across passes. A section that fails three passes in a row goes 1
                            // (warn), 2 (warn), then 3, which is logged as an error, discarded and
                            // set back to 0. The discarding attempt does not count in
                            // numberOfMovementUpdatesFailed.
                            _movementUpdateAttempts++;
                            if (_movementUpdateAttempts < 3)
                            {
                                numberOfMovementUpdatesFailed++;
                                CompositeErrorLogger.Warn($"The movement update for section '{sectionUpdate.Letters}' " +
                                                          $"({sectionUpdate.SessionGuid}) could not be applied at attempt {_movementUpdateAttempts}. Will try again.");
                            }
                            else
                            {
                                CompositeErrorLogger.Error($"The movement update for section '{sectionUpdate.Letters}' " +
                                                           $"({sectionUpdate.SessionGuid}) could not be applied in {_movementUpdateAttempts} attempts and is " +
                                                           "discarded. BCS and the scoring program no longer agree on this movement. Close BCS and have the " +
                                                           "scoring program send the event again.");
                                MovementUpdateFailure.Discarded(sectionUpdate.Letters, sectionUpdate.SessionGuid);
                                _movementUpdateAttempts = 0;
                            }
                        }
                    }

                    // OR-assigned so one session with section updates marks the whole pass.
                    sectionsUpdated |= sectionUpdateList.Any();
                }

                // Tables are reset here only when sections arrived with no table changes, no
                // movement update is waiting for a retry, and the caller requested it.
                if (sectionsUpdated && !tablesChanged && numberOfMovementUpdatesFailed == 0 && resetUpdateFromRound)
                {
                    await ResetTablesAfterUpdateByScoringProgramAsync(Communicator.PartialUpdateSupportingServers.ToList(), changedTables);
                }
            }
            else
            {
                changedTables = new List<BridgeTableModel>();
            }
        }
        else
        {
            // Tables whose only change is names are left out, and this branch marks the data as
            // coming from the scoring file for the flag reset later.
            changedTables = BwsReader.GetUpdatedTables().Where(t => !t.HasNamesChangesOnly).ToList();
            bwsTablesUpdated = changedTables.Any();
        }

        timer.Stop();
        PerformanceLogger.Trace("Time to get updatedTables: {ElapsedMilliseconds}", timer.ElapsedMilliseconds);

        var noPartialUpdateSupportingServers = Communicator.NoPartialUpdateSupportingServers.ToList();
        var partialUpdateSupportingServers = Communicator.PartialUpdateSupportingServers.ToList();

        // Full reinitialization happens whenever any table changed. Results are keyed by server
        // type, so Add needs one result per type.
        if (changedTables.Any() && noPartialUpdateSupportingServers.Any())
        {
            var letters = changedTables.Select(ut => ut.SectionLetterId).Distinct().ToList();
            var (initializationResults, _, _) = await InitializeConnectedServersAsync(false, false, false, noPartialUpdateSupportingServers);
            foreach (var updateResult in initializationResults)
            {
                updateResults.Add(updateResult.ServerType, new ServerUpdatedResult(updateResult));
            }
        }

        try
        {
            // Section updates go to partial-update servers before the table filter is applied, so
            // the filter does not limit them.
            if (changedTables.Any())
            {
                await UpdateSectionsAsync(partialUpdateSupportingServers);
                DebugLogger.Debug($"{changedTables.Count} tables have an update.");
            }

            if (tableFilter == null)
            {
                tableFilter = new HashSet<(string tablePrefix, int id)>();
            }

            if (tableFilter.Any())
            {
                changedTables = changedTables.ToList().Where(tbl => tableFilter.Contains((tbl.SectionLetterId, tbl.TableNumberId))).ToList();
            }

            // This early return gives an empty list, so results from the full initialization above
            // are not reported on this path.
            if (!changedTables.Any())
            {
                DebugLogger.Trace("No tables with an update (after applying table filter). Abort.");
                return (new List<ServerUpdatedResult>(), scoringGroupsUpdated, sessionsAdded);
            }

            // Snapshot taken before the RemoveAll calls below, so the names and handrecords update
            // still sees every changed table, including those with special requests.
            var allTables = changedTables.ToList();
            var allLetters = allTables.Select(tbl => tbl.SectionLetterId).Distinct();

            var allSettings = BwsReader.GetBridgemate2SettingsDictionary(allLetters);
            // Bridgemate 3 settings are merged per section letter into the Bridgemate 2 ones. A
            // section found only in the Bridgemate 3 dictionary is added as it is.
            Dictionary<string, Dictionary<string, string>> allBm3Settings = BwsReader.GetBridgemate3SettingsDictionary(allLetters);

            var allSettingsMapping = new Dictionary<string, Dictionary<string, string>>();
            foreach (var bm2Setting in allSettings)
            {
                allSettingsMapping[bm2Setting.Key] = bm2Setting.Value;
            }

            foreach (var bm3Setting in allBm3Settings)
            {
                var entry = allSettingsMapping.SafeGet(bm3Setting.Key);
                if (entry == null)
                {
                    allSettingsMapping.Add(bm3Setting.Key, bm3Setting.Value);
                    continue;
                }

                // Appends the Bridgemate 3 entries of this section to its existing Bridgemate 2
                // entries.
                entry.AddRange(bm3Setting.Value);
                allSettingsMapping[bm3Setting.Key] = entry;
            }

            // A table can carry several request flags and then appears in more than one group.
            var deletedTables = changedTables.Where(table => table.DeletionRequested).ToList();
            var settingsUpdateTables = changedTables.Where(table => table.SettingsUpdateRequested).ToList();
            LastUpdateHadBridgemateSettingsChange = settingsUpdateTables.Any();
            var resetRequestedTables = changedTables.Where(table => table.ResetRequested).ToList();
            var deleteMovementTables = changedTables.Where(table => table.MovementDeletionRequested).ToList();
            var keepAliveTables = changedTables.Where(table => table.KeepAliveUpdateRequested).ToList();

            // Tables with any request flag are removed in turn, so what remains are the plain
            // movement updates that are logged and later used for the table reset.
            changedTables.RemoveAll(delegate(BridgeTableModel table)
                {
                    return table.DeletionRequested;
                }
            );
            changedTables.RemoveAll(delegate(BridgeTableModel table)
                {
                    return table.SettingsUpdateRequested;
                }
            );
            changedTables.RemoveAll(delegate(BridgeTableModel table)
                {
                    return table.ResetRequested;
                }
            );
            changedTables.RemoveAll(delegate(BridgeTableModel table)
                {
                    return table.MovementDeletionRequested;
                }
            );
            changedTables.RemoveAll(delegate(BridgeTableModel table)
                {
                    return table.KeepAliveUpdateRequested;
                }
            );

            DebugLogger.Debug($"{changedTables.Count} tables with movement updates: {String.Join(", ", changedTables.Select(t => $"{t.SectionLetterId}{t.TableNumberId}"))}");
            DebugLogger.Debug($"{settingsUpdateTables.Count} tables with settings updates: {String.Join(", ", settingsUpdateTables.Select(t => $"{t.SectionLetterId}{t.TableNumberId}"))}");
            DebugLogger.Debug($"{deletedTables.Count} tables to delete: {String.Join(", ", deletedTables.Select(t => $"{t.SectionLetterId}{t.TableNumberId}"))}");
            DebugLogger.Debug($"{deleteMovementTables.Count} tables for which rounds to delete: {String.Join(", ", deleteMovementTables.Select(t => $"{t.SectionLetterId}{t.TableNumberId}"))}");
            DebugLogger.Debug($"{resetRequestedTables.Count} tables to reset: {String.Join(", ", resetRequestedTables.Select(t => $"{t.SectionLetterId}{t.TableNumberId}"))}");
            DebugLogger.Debug($"{keepAliveTables.Count} tables with only a keep-alive update: {String.Join(", ", keepAliveTables.Select(t => $"{t.SectionLetterId}{t.TableNumberId}={t.KeepBridgematesAlive}"))}");


            timer.Start();
            // Each step takes the running flag and returns the updated one. Steps run in order:
            // delete, reset, settings, movement deletion, keep-alive, then names and handrecords.
            var noError = true;
            noError = await DeleteSections(_bridgematePath, deletedTables, noError);
            noError = await ResetSections(_bridgematePath, resetRequestedTables, noError);
            noError = await UpdateSettings(_bridgematePath, settingsUpdateTables, noError);
            noError = await DeleteMovements(_bridgematePath, deleteMovementTables, noError);
            noError = await UpdateKeepAlive(_bridgematePath, keepAliveTables, noError, BwsWriter);
            // Filled by UpdateNamesAndHandrecords with per-table results of the partial-update
            // servers.
            var tableResults = new List<ServerUpdatedResult>();
            noError = await UpdateNamesAndHandrecords(_bridgematePath, allTables, allSettingsMapping, noError, tableResults);

            // Sections are pushed again so partial-update servers see the per-table changes made
            // above.
            await UpdateSectionsAsync(partialUpdateSupportingServers);
            timer.Stop();
            PerformanceLogger.Debug("Time to perform the updates: {ElapsedMilliseconds}", timer.ElapsedMilliseconds);

            // Nothing is cleared or reset unless every step succeeded and the caller asked for it.
            if (noError && resetUpdateFromRound)
            {
                if (bwsTablesUpdated)
                {
                    DebugLogger.Debug("Updates succesful, reset update flags in client. Update flag will be reset after updating names and handrecords.");

                    // One request type is added for each non-empty group, so only the kinds that
                    // were actually handled are cleared in the scoring file.
                    var updateRequests = new List<UpdateRequest>();
                    if (deletedTables.Any()) updateRequests.Add(UpdateRequest.DeleteSection);
                    if (settingsUpdateTables.Any()) updateRequests.Add(UpdateRequest.UpdateSettings);
                    if (resetRequestedTables.Any()) updateRequests.Add(UpdateRequest.ResetTable);
                    if (deleteMovementTables.Any()) updateRequests.Add(UpdateRequest.DeleteMovements);
                    if (keepAliveTables.Any()) updateRequests.Add(UpdateRequest.KeepAlive);

                    if (updateRequests.Any())
                    {
                        ResetUpdateRequestsInScoringFile(updateRequests);
                    }
                }
                else if (tablesChanged && numberOfMovementUpdatesFailed == 0)
                {
                    // Data connector path: the remaining movement-update tables are reset on
                    // partial-update servers, but only if no movement update is waiting for a
                    // retry.
                    await ResetTablesAfterUpdateByScoringProgramAsync(partialUpdateSupportingServers, changedTables);
                }
            }

            if (!noError)
            {
                var message = "Error when performing the updates, reset update flags in client canceled.";
                DebugLogger.Warn(message);
                ErrorLogger.Warn(message);
            }

            // The per-table results of the servers that take partial updates are reported too.
            return (updateResults.Values.Concat(tableResults).ToList(), scoringGroupsUpdated, sessionsAdded);
        }
        // ReSharper disable once CatchAllClause
        catch (Exception exception)
        {
            // Both flags are reported false here even if sessions were added earlier in the pass.
            // The single result uses the default server type.
            CompositeErrorLogger.Error(exception);
            var updateResultsList = new List<ServerUpdatedResult>();
            var serverUpdatedResult = new ServerUpdatedResult(default, false, ResultCode.Exception);
            serverUpdatedResult.SetException(ResultCode.Exception, exception);
            updateResultsList.Add(serverUpdatedResult);

            return (updateResultsList, false, false);
        }
    }
}
