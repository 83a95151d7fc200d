using BM3Infrastructure.Enums;
using BellaLin.Bridgemate3.Infrastructure.Interfaces;
using BellaLin.Bridgemate3.Infrastructure.Models;
using BellaLin.Bridgemate3.Infrastructure.Models.CommunicationResults;
using static BellaLin.Bridgemate3.Infrastructure.ValueTypes.ServerInfo;
using BellaLin.Framework.Net5.Extensions;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;

namespace BellaLin.BCS.Net.Application.Common
{
    public partial class ClientServerMonitor
    {
        /// <summary>
        /// On each timer tick performs a single update cycle related to all sections and all tables towards the servers.
        /// </summary>
        private async Task TimerTickAsync()
        {
            using var traceScope = DebugLogger.TraceWithDuration(nameof(TimerTickAsync));

            // Contains collected communication results of this tick, per server.
            Dictionary<BridgemateServerType, ServerUpdatedResult> updateResults = [];
            // Session guids and round tables are captured before the servers are queried.
            // AcceptMovementUpdatesAsync at the end accepts exactly these sessions, even if the
            // property changes during the awaits.
            var sessionGuids = SessionGuids;
            var updatedTables = TablesList.GetTablesWhereRoundsShouldBeUpdated();

            //Start with a refresh state, to know whether this is the first check or whether it is after a "live" state.
            RefreshOrLiveState = RefreshOrLiveType.Refresh;

            var noError = true;
            try
            {
                // Update all connected servers with updated information
                await _serverCommunicator.UpdateAllIcsServerTypeCommunicationStatusAsync();

                // All table lists are read once, before any step runs. Changes made by one step,
                // such as a deletion, do not change the lists used by later steps in the same
                // tick.
                var settingsUpdateTables = TablesList.GetTablesWithSettingsAreBeingTransmittedToBridgemates();
                var allSettingsMapping = BwsReader.GetAllTableServerSettingsMapping();
                var resetRequestedTables = TablesList.GetBridgemateTablesWhereResetHasBeenRequested();
                var deletedTables = TablesList.GetTablesWhereDeletionIsRequested();
                var deleteMovementTables = TablesList.GetBridgemateTableModelsWhereMovementShouldBeDeleted();
                var keepAliveTables = TablesList
                    .GetActiveTablesWithBridgematesOnThem()
                    .Where(x => x.KeepBridgematesAlive).ToList();

                //Update settings towards bridgemates
                await UpdateSettings();

                //Reset the tables where requested
                await ResetTables();

                // Remove tables, which has been requested to be removed.
                await DeleteTables();

                // Remove all rounds on a specified table from a specified round and onwards
                await DeleteRoundsOnTable(BwsWriter);

                // Update all rounds on the specified tables
                await UpdateRoundsOnTable();

                // Set the keep-alive flag on the tables which should keep their bridgemates alive
                await UpdateKeepAliveOnTables();

                // Update achived and missing status based on ClientServer bridgemate info and session guids of sections.
                changeParticipationsAccordinglyToImportInformationFromServerPrograms();

                /// <summary>
                /// Updates the settings on tables, which has been set by the SendSettingsClicked button.
                /// </summary>
                async Task UpdateSettings()
                {
                    DebugLogger.Trace($"{nameof(UpdateSettings)} ({settingsUpdateTables.Count} tables)");

                    foreach (var table in settingsUpdateTables)
                    {
                        // Ghost tables get no settings. Their results would otherwise add entries
                        // to the per-server results.
                        if (table.IsGhostTable()) continue;

                        var settingsModel = new BridgemateSettingsModel(table.SectionLetterId,
                            table.TableNumberId, B3I_Direction.ToBridgemate,
                            allSettingsMapping.SafeGet(table.SectionLetterId, new Dictionary<string, string>()));
                        var updateRslts = await _serverCommunicator.UpdateBridgemateSettingsAsync(settingsModel);

                        foreach (var updateRslt in updateRslts)
                        {
                            // The "Reset" description here is only used in the error log text.
                            var (tableInfo, tableUpdateResult) = AddOrGetUpdateResult(table, updateRslt, "Reset");
                            tableInfo.HasSettingsUpdate = tableUpdateResult;
                        }
                    }
                }

                /// <summary>
                /// Performs a reset operation on tables where a reset has been requested.
                /// </summary>
                async Task ResetTables()
                {
                    DebugLogger.Trace($"{nameof(ResetTables)} ({resetRequestedTables.Count} tables)");

                    foreach (var resetTable in resetRequestedTables)
                    {
                        var updateRslts = await _serverCommunicator.ResetBridgemateAsync(resetTable.SectionLetterId, resetTable.TableNumberId);
                        foreach (var updateRslt in updateRslts)
                        {
                            var (tableInfo, tableUpdateResult) = AddOrGetUpdateResult(resetTable, updateRslt, "Reset");
                            tableInfo.WasReset = tableUpdateResult;
                        }
                    }
                }

                /// <summary>
                /// Deletes tables which are deleted. Not to be confused with DeleteRounds which removes round data.
                /// </summary>
                async Task DeleteTables()
                {
                    DebugLogger.Trace($"{nameof(DeleteTables)} ({deletedTables.Count} tables)");

                    var sectionsAndTablesToDelete = new Dictionary<string, List<int>>();
                    foreach (var removeTable in deletedTables)
                    {
                        // send deletion information to the server
                        var updateRslts = await _serverCommunicator.DeleteBridgeTableAsync(removeTable.SectionLetterId, removeTable.TableNumberId);
                        foreach (var updateRslt in updateRslts)
                        {
                            var (tableInfo, tableUpdateResult) = AddOrGetUpdateResult(removeTable, updateRslt, "Delete");
                            tableInfo.WasDeleted = tableUpdateResult;
                            if(tableUpdateResult != TableInfo.TableUpdateResult.Success)
                                ErrorLogger.Error($"Table {removeTable.SectionLetterId}{removeTable.TableNumberId} could not be deleted from server {updateRslt.ServerType}.");
                        }
                        // If deletion confirmation was given from **all** of the servers, then we should delete them from the local database also.
                        if (updateRslts.All(r => r.Success))
                        {
                            sectionsAndTablesToDelete.AddOrGet(removeTable.SectionLetterId, new()).Add(removeTable.TableNumberId);
                        }
                    }
                    foreach (var sectionTableNums in sectionsAndTablesToDelete)
                    {
                        if (sectionTableNums.Value.Any())
                        {
                            var rslt = BwsWriter.DeleteTables(sectionTableNums.Key, sectionTableNums.Value);
                            // Local deletion is done per section in one call. A failure here is
                            // only logged and the tick is not marked as failed.
                            if (rslt != CommunicationResult.Success)
                                ErrorLogger.Error($"Deletion of {sectionTableNums.Value.Count} tables in section {sectionTableNums.Key} failed.");
                        }
                    }
                }

                /// <summary>
                /// Delete rounds on tables where it is requested by the user.
                /// </summary>
                async Task DeleteRoundsOnTable(IBwsWriter writer)
                {
                    DebugLogger.Trace($"{nameof(DeleteRoundsOnTable)} ({deleteMovementTables.Count} tables)");

                    foreach (var table in deleteMovementTables)
                    {
                        var updateResults = await _serverCommunicator.DeleteRoundAsync(table.DeleteMovementFromRound, table.SectionLetterId, table.TableNumberId, true);
                        foreach (var updateResult in updateResults)
                        {
                            var (tableInfo, tableUpdateResult) = AddOrGetUpdateResult(table, updateResult, "Delete of rounds");
                            tableInfo.HasDeletedRounds = tableUpdateResult;
                        }
                        // Local round data is deleted whether or not the servers confirmed, so a
                        // failed server call is not retried from local state.
                        writer.DeleteRoundData(table.SectionLetterId, table.TableNumberId, table.DeleteMovementFromRound, true);
                    }
                }

                /// <summary>
                /// Updates the rounds for the BridgeTable
                /// </summary>
                async Task UpdateRoundsOnTable()
                {
                    DebugLogger.Trace($"{nameof(UpdateRoundsOnTable)} ({updatedTables.Count} tables)");

                    var tableTotal = updatedTables.Count;
                    var tableCount = 0;
                    foreach (var table in updatedTables)
                    {
                        // Get allowed settings of this section
                        var allowedSettings = allSettingsMapping.SafeGet(table.SectionLetterId, new Dictionary<string, string>());

                        // Settings must be attached before the movements are set and the table is
                        // sent, because the send carries the whole table model.
                        table.AddBridgemate(allowedSettings, B3I_Direction.ToBridgemate);
                        table.SettingsForAllBridgemates = allowedSettings;

                        tableCount++;

                        var rounds = BwsReader.GetSeatingsForTable(table.SectionLetterId, table.TableNumberId, table.UpdateFromRound, false);

                        table.SetMovements(new RoundListModel(rounds));

                        // The second argument is true only for the last table of the list, so the
                        // servers can tell that this table ends the batch.
                        var updateRslt = await _serverCommunicator.UpdateSingleTableDomainDataAsync(table, tableCount == tableTotal);
                        foreach (var tableRslt in updateRslt)
                        {
                            var (tableInfo, tableUpdateResult) = AddOrGetUpdateResult( table, tableRslt, $"Update of rounds");
                            // Only failures are written to HasUpdatedRounds. A success leaves any
                            // value already held on the seeded TableInfo unchanged.
                            if(tableUpdateResult == TableInfo.TableUpdateResult.Failiure)
                                tableInfo.HasUpdatedRounds = tableUpdateResult;
                        }
                    }
                }

                /// <summary>
                /// Specific update call for increasing performance when updating keep-alive flag on tables.
                /// </summary>
                async Task UpdateKeepAliveOnTables()
                {
                    DebugLogger.Trace($"{nameof(UpdateKeepAliveOnTables)} ({keepAliveTables.Count} tables)");

                    foreach (var table in keepAliveTables)
                    {
                        if (table.IsGhostTable())
                            continue;  // no need to keep a dead table alive.

                        List<ServerUpdatedResult> updateRslts = await _serverCommunicator
                            .SetWaitForNewRoundInfoAsync(table.KeepBridgematesAlive, table.SectionLetterId, table.TableNumberId);
                        foreach (var rslt in updateRslts)
                        {
                            // The returned TableInfo is not changed for keep-alive. The call only
                            // records the table under its server and marks the tick as failed on
                            // error.
                            AddOrGetUpdateResult(table, rslt, $"Keep-alive update");
                        }
                    }
                }

                /// <summary>
                /// Adds or retrieves the given server info (where the tableinfo was subject to update) to the collected results.
                /// </summary>
                /// <returns>The updated tableinfo and server update result</returns>
                (TableInfo, TableInfo.TableUpdateResult) AddOrGetUpdateResult(BridgeTableModel table, ServerUpdatedResult rslt, string updateDescription)
                {
                    // Each server result becomes Success or Failiure. A failure is logged with the
                    // exception message, which may be empty.
                    TableInfo.TableUpdateResult updateRes;
                    if (rslt.Success)
                    {
                        updateRes = TableInfo.TableUpdateResult.Success;
                    }
                    else
                    {
                        ErrorLogger.Error($"{updateDescription} failed for table {table.SectionLetterId}{table.TableNumberId} with message '{rslt.Exception?.Message}'");
                        updateRes = TableInfo.TableUpdateResult.Failiure;
                        // A single failed server result on any step marks the whole tick as
                        // failed. The movement updates are then not accepted, and the attempt
                        // counter grows.
                        noError = false;
                    }

                    // Get existing or make new in dict
                    var updatedRslt = updateResults.AddOrGet(rslt.ServerType, rslt);

                    // merge in the sections, tables etc as needed.
                    var section = updatedRslt.UpdatedSections.SingleOrDefault(s => s.SectionLetters == table.SectionLetterId);
                    // A section is created the first time a table of that section is reported for
                    // this server. The lookup uses SingleOrDefault, which relies on section
                    // letters being unique within a server's result.
                    if (section is null)
                    {
                        section = new SectionInfo() { SectionLetters = table.SectionLetterId };
                        updatedRslt.UpdatedSections.Add(section);
                    }

                    var updatedTable = section.Tables.SingleOrDefault(t => t.TableNumber == table.TableNumberId);
                    if (updatedTable is null)
                    {
                        // A new TableInfo is seeded from the server's own result when that result
                        // holds exactly one section. SingleOrDefault throws if it holds more than
                        // one, and the outer catch then ends the whole cycle.
                        updatedTable = rslt.UpdatedSections.SingleOrDefault()?.Tables?
                            .SingleOrDefault(t => t.TableNumber == table.TableNumberId) ?? new TableInfo(){TableNumber = table.TableNumberId};

                        section.Tables.Add(updatedTable);
                    }
                    return (updatedTable, updateRes);
                }
            }
            catch (Exception ex)
            {
                // Any exception stops the remaining steps of this tick. It counts as a failed
                // attempt, and the timer is still restarted below.
                ErrorLogger.Error($"{ex.Message}");
                noError = false;
            }

            var searchInterval = SearchInterval;
            _timer.Interval = TimeSpan.FromMilliseconds(searchInterval);
            // The interval is first reset to SearchInterval on every tick, so fast search lasts
            // only while the failed-attempt count stays above UpdateAttemptsToTriggerFastSearch.
            // With a threshold of 3, the fourth consecutive failing tick switches to
            // FastSearchInterval.
            if (_movementUpdateAttempts > UpdateAttemptsToTriggerFastSearch) _timer.Interval = TimeSpan.FromMilliseconds(FastSearchInterval);
            //if the update has ended with an error we say that an update attempt has been executed, so that there is a max of tries.
            if (noError == false)
            {
                _movementUpdateAttempts++;
            }
            else
            {
                try
                {
                    await AcceptMovementUpdatesAsync();
                }
                catch (Exception ex)
                {
                    ErrorLogger.Error($"{ex.Message}");
                }
            }

            // After more failed attempts than UpdateAttemptsToReflectConnectionProblem, the server
            // versions are fetched again on every further failing tick, until a tick succeeds and
            // the counter is reset.
            if (_movementUpdateAttempts > UpdateAttemptsToReflectConnectionProblem)
            {
                // Try to refetch server versions, since we have had errors in the communication with movement data
                try
                {
                    await _serverCommunicator.UpdateServerVersionWithoutErrorCheck();
                }
                catch (Exception ex)
                {
                    ErrorLogger.Error($"{ex.Message}");
                }
            }

            // The timer is restarted only here, at the end of the tick, so ticks never overlap.
            // The wait is measured from the end of one tick to the start of the next.
            _timer.Start();

            DebugLogger.Trace("End of timer tick, existing ... ");

            /// <summary>
            /// Accepts the movement update data of all sessions and resets the number of update attempts.
            /// </summary>
            async Task AcceptMovementUpdatesAsync()
            {
                foreach (var sessionGuid in sessionGuids)
                {
                    // This is called only after a tick with no error, so the accepted data matches
                    // what was sent successfully.
                    await DataConnectorClient.AcceptMovementUpdateData(sessionGuid, null);
                }
                // The counter is reset only after every session has been accepted. If
                // AcceptMovementUpdateData throws, the count is kept.
                _movementUpdateAttempts = 0;
            }
        }
    }
}
