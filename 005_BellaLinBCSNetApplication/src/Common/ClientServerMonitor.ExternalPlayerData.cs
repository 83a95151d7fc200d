using BM3Infrastructure.Enums;
using BellaLin.Bridgemate.DataConnectorClasses;
using BellaLin.Bridgemate3.Infrastructure.Interfaces;
using BellaLin.Bridgemate3.Infrastructure.Models;
using BellaLin.Bridgemate3.Infrastructure.Models.CommunicationResults;
using static BellaLin.Bridgemate3.Infrastructure.ValueTypes.ServerInfo;
using BellaLin.Framework.Net5.Extensions;
using Microsoft.Win32;
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Threading.Tasks;

namespace BellaLin.BCS.Net.Application.Common
{
    public partial class ClientServerMonitor
    {
        /// <summary>
        /// serverFilter limits which server types receive the updates; resetUpdateFromRound
        /// controls only whether the scoring-file UpdateFromRound flags are cleared.
        /// </summary>
        public async Task<List<ServerUpdatedResult>> ProcessNewExternalPlayerData(bool resetUpdateFromRound, IEnumerable<BridgemateServerType> serverFilter)
        {
            (List<PlayerModel> PlayerModels, List<ParticipationModel> ParticipationModels) updatedNames;
            List<PlayerModel> playerModelsFromDataConnector;
            List<ParticipationModel> participationModelsFromDataConnector;

            try
            {
                PlayerListModel updatedPlayers = new PlayerListModel();
                Dictionary<BridgemateServerType, ResultCode> playersUpdated = new Dictionary<BridgemateServerType, ResultCode>();
                Dictionary<BridgemateServerType, ResultCode> participationsUpdated = new Dictionary<BridgemateServerType, ResultCode>();
                List<SectionInfo> updatedSections = new List<SectionInfo>();
                Stopwatch totalTimeSw = new Stopwatch();

                totalTimeSw.Start();
                // Obtain parameters from the global winners scoring file
                SectionModelMapping sectionMapping = await GetSectionMapping();
                HashSet<string> sessionGuids = sectionMapping.GetSessionGuids();

                // New data may come from the BWS file or from the Data Connector 
                if (!IsDataConnectorInUse)
                {
                    playerModelsFromDataConnector = new List<PlayerModel>();
                    participationModelsFromDataConnector = new List<ParticipationModel>();
                    updatedNames = BwsReader.GetUpdatedPlayers();
                }
                else // The dataconnector is playing a role
                {
                    playerModelsFromDataConnector = await GetDataConnectorPlayerData(sessionGuids);

                    participationModelsFromDataConnector = new List<ParticipationModel>();
                    // Participations are fetched only when the feed has no player data, so one
                    // pass handles either players or participations, never both from the feed.
                    if (!playerModelsFromDataConnector.Any())
                    {
                        participationModelsFromDataConnector = await GetDataConnectorParticipations(sessionGuids);
                    }
                    updatedNames.PlayerModels = new List<PlayerModel>(playerModelsFromDataConnector);
                    updatedNames.ParticipationModels = new List<ParticipationModel>(participationModelsFromDataConnector);

                    // Store new the player data to the central database
                    if (playerModelsFromDataConnector.Any())
                    {
                        BwsWriter.AddOrUpdatePlayerData(playerModelsFromDataConnector, B3I_Source.TableServer);
                    }
                    // The same may be true for participations, but retrying makes sense if storage fails
                    if (participationModelsFromDataConnector.Count > 0)
                    {
                        // The counter lives on the instance, so it counts consecutive failed
                        // passes across calls and restarts only after a success or after the third
                        // failure.
                        _participationStorageAttempts++;
                        if (!BwsWriter.AddOrUpdateParticipations(participationModelsFromDataConnector).Success)
                        {
                            // We reset the flag, in case BCS processes the edition series of the dataconnector before we have the opportunity to store it
                            CompositeErrorLogger.Warn($"New participations from the dataconnector could not be stored to the database at attempt {_participationStorageAttempts}. {(_participationStorageAttempts < 3 ? "Will try again" : "No further retries")}.");
                            if (_participationStorageAttempts < 3)
                            {
                                // Clearing both lists skips the server update and the
                                // AcceptParticipations call for this pass, so the feed keeps the
                                // edition pending and offers it again for the next retry.
                                updatedNames.ParticipationModels = new List<ParticipationModel>();
                                participationModelsFromDataConnector = new List<ParticipationModel>();
                            }
                            else
                            {
                                // After the third failed attempt the counter restarts and the
                                // participations go on unstored, so the server update and the
                                // acceptance below still use them; the next failure gets three
                                // more tries.
                                _participationStorageAttempts = 0;
                            }
                        }
                        else
                        {
                            DebugLogger.Debug($"Successful storage of dataconnector participation data at attempt {_participationStorageAttempts}.");
                            _participationStorageAttempts = 0;
                        }
                    }
                }

                // Update the player data on the table servers
                if (updatedNames.PlayerModels.Any() || updatedNames.ParticipationModels.Any())
                {
                    DebugLogger.Debug($"{updatedNames.PlayerModels.Count} updated players.");
                    DebugLogger.Debug($"{updatedNames.ParticipationModels.Count} updated participations.");
                    // Records, per section and table, the rounds touched by the updated
                    // participations; the result is returned with each server result. With
                    // participations only for tables 3 and 5 in section A, this yields one section
                    // holding two tables.
                    foreach (var sectionParticipations in updatedNames.ParticipationModels.GroupBy(p => p.SectionLetterId))
                    {
                        SectionInfo updatedSection = new() { SectionLetters = sectionParticipations.Key };
                        foreach (var tableParticipations in sectionParticipations.GroupBy(p => p.TableNumberId))
                        {
                            TableInfo updatedTable = new TableInfo() { TableNumber = tableParticipations.Key };
                            updatedTable.UpdatedRounds = tableParticipations.Select(t => t.RoundId).Distinct().ToList();
                            updatedSection.Tables.Add(updatedTable);
                        }
                        updatedSections.Add(updatedSection);
                    }

                    // Player records are built from the names carried on the participations, so
                    // the servers know every player the participations refer to, including those
                    // absent from PlayerModels.
                    List<PlayerModel> updatedPlayerModels = updatedNames.ParticipationModels.Select(
                        p => new PlayerModel(p.GetPlayerNumber(), B3I_Source.TableServer) { FirstName = p.PlayerFirstName, LastName = p.PlayerLastName }).ToList();

                    // Empty participations still supply player records above but are not sent as
                    // participations.
                    var updatedParticipations = updatedNames.ParticipationModels.Where(p => !p.IsEmpty);
                    var rslts = await _serverCommunicator.InitializePlayerDomainDataAsync(new PlayerListModel(updatedPlayerModels), new ParticipationsListModel(updatedParticipations), true, null, serverFilter);

                    await _serverCommunicator.InitializePlayersAsync(new PlayerListModel(updatedNames.PlayerModels), serverFilter);

                    foreach (var updatePlayerResult in rslts)
                    {
                        // SafeAdd keeps one result per server type.
                        playersUpdated.SafeAdd(updatePlayerResult.ServerType, updatePlayerResult.ResultCode);
                    }
                }
                else
                {
                    DebugLogger.Trace("No updated players.");
                }

                // Obtain the movements that have been updated for the new players
                MovementListModel updatedMovements = new MovementListModel();

                // Send new external player data also to external subscribers (useful when the dataconnector supplies the data from the DB)
                // I.e. the DC delivers the data here, and subsequently the DC sends it to the DB
                if (playerModelsFromDataConnector.Any())
                {
                    foreach (var sessionGuid in sessionGuids)
                    {
                        var result = await DataConnectorClient.AcceptPlayerData(sessionGuid);
                        LogDataConnectorResponse(result, DataConnectorCommunicator.DataConnectorCommandsFromBCS.DCAcceptPlayerData);
                    }
                }

                // Pending updates may require lineups from multiple sections or tables 
                // Start by selecting updated sections and tables over which the update should be performed
                // A section or a table may have more than one update record.
                // Group updates per section and table and select the one with the lowest round as the start 
                var tableModelUpdates = BwsReader.GetUpdatedTables().GroupBy(ut => ut.Key).
                    Select(gt => gt.MinBy(t => t.UpdateFromRound)).ToList();
                // Without update records in the scoring file, every table named by feed
                // participations is rebuilt; their UpdateFromRound is left at the model default.
                if (!tableModelUpdates.Any())
                {
                    tableModelUpdates.AddRange(new BridgeTableListModel(participationModelsFromDataConnector.Select(p => new BridgeTableModel(p.SectionLetterId, p.TableNumberId))));
                }

                if (!tableModelUpdates.Any())
                {
                    DebugLogger.Trace("No updated tables, so no updates for the participations.");
                }
                else
                {
                    DebugLogger.Debug($"{tableModelUpdates.Count} updated tables.");

                    // Obtain player names - first by existing global player name, next by local player name 
                    // Structure: section,hand,direction,player 
                    Dictionary<string, Dictionary<(int, B3I_Direction), PlayerModel>> playerNamesPerSection = BwsReader.GetPlayersPerSection();

                    // Obtain the movements from the updated tables
                    // The update method will issue all updates for different sections in parallel
                    // Send the update requests by section, as the method is written that way. 
                    // Updates for a section should not be sent in parallel, as this may cause the array advances to be out of order.
                    var updateSections = tableModelUpdates.GroupBy(t => t.SectionLetterId).ToList();
                    foreach (var updateSection in updateSections)
                    {
                        // Winners per section, for a sanity check on the IDs of the pair numbers
                        bool isTwoWinnerSection = sectionMapping.GetWinners(updateSection.Key) == WinnersType.NorthSouthAndEastWest ? true : false;

                        foreach (BridgeTableModel updateRequest in updateSection)
                        {
                            if (updateRequest is null)
                            {
                                continue;
                            }

                            // Returns the table's seatings from UpdateFromRound onward.
                            List<RoundModel> seatingsForUpdate = BwsReader.GetSeatingsForTable(updateRequest.SectionLetterId, updateRequest.TableNumberId, updateRequest.UpdateFromRound, false);

                            // Process the rounds of the send update, including the ghost rounds. The PBN file could be incomplete in this respect, so use the column name as stored in the session. 
                            foreach (RoundModel updatedRound in seatingsForUpdate)
                            {
                                // Delete the participations that are left over in an empty round.
                                if (updatedRound.IsEmpty && !updatedRound.IsGhostRound)
                                {
                                    await _serverCommunicator.DeleteParticipationsAsync(updatedRound.SectionLetterId, updatedRound.TableNumberId, updatedRound.RoundId, null, false, serverFilter);
                                    continue;
                                }

                                MovementModel defaultMovement = updatedRound.GetMovement(B3I_Moment.Unknown);

                                // The movement is rebuilt from the current name table, so earlier
                                // participations are cleared first; a seat with no known player
                                // simply gets no participation.
                                defaultMovement.Participations.Clear();
                                var ns = defaultMovement.PairNorthSouth;
                                var ew = defaultMovement.PairEastWest;
                                // Item2 marks the NS pair. In a two-winner section each pair has
                                // only its own two seats in the name table; otherwise all four
                                // directions are looked up under each pair number.
                                foreach (var pairTuple in (new[] { (ns, true), (ew, false) }))
                                {
                                    int pairNumber = pairTuple.Item1;

                                    // Add participations from lineup for both remaining pairs
                                    foreach (B3I_Direction direction in isTwoWinnerSection ? (pairTuple.Item2 ? new[] { B3I_Direction.North, B3I_Direction.South } : new[] { B3I_Direction.East, B3I_Direction.West }) : new[] { B3I_Direction.North, B3I_Direction.South, B3I_Direction.East, B3I_Direction.West })
                                    {
                                        PlayerModel? player = playerNamesPerSection.SafeGet(updatedRound.SectionLetterId, new()).SafeGet((pairNumber, direction));
                                        if (player is not null)
                                        {
                                            // Maps the looked-up seat onto the pair's side of the
                                            // table: for NS, North or East becomes North and South
                                            // or West becomes South; for EW, North or East becomes
                                            // East and the others become West. A one-winner pair
                                            // whose names sit under East and West thus still lands
                                            // on North and South.
                                            B3I_Direction addDirection = pairTuple.Item2 ? (direction == B3I_Direction.North || direction == B3I_Direction.East) ? B3I_Direction.North : B3I_Direction.South
                                                                        : (direction == B3I_Direction.North || direction == B3I_Direction.East) ? B3I_Direction.East : B3I_Direction.West;

                                            ParticipationModel participation = new(player.PlayerNumberId, updatedRound.SectionLetterId, updatedRound.TableNumberId, updatedRound.RoundId, addDirection, B3I_Source.TableServer, B3I_Moment.Unknown, "", "", "") { Player = player };

                                            // Participations from the tableservers, having a GUID value
                                            defaultMovement.Participations.Add(participation);
                                        }
                                    }
                                }

                                // Add the tables with any updated participations to the updatelist with movements
                                updatedMovements.Add(defaultMovement);
                            }
                        }
                    }

                    List<ServerUpdatedResult> updateResults = await _serverCommunicator.UpdateParticipationsAsync(updatedMovements, sectionMapping, serverFilter);
                    foreach (var updateResult in updateResults)
                    {
                        // Add throws on a duplicate server type; the exception is caught below and
                        // the whole call returns a single error result.
                        participationsUpdated.Add(updateResult.ServerType, updateResult.ResultCode);
                        if (!updateResult.Success)
                        {
                            ErrorLogger.Error($"Participations update failed for server {updateResult.ServerType} with message: {updateResult.Exception?.Message}");
                        }
                    }

                    // Failures are only logged; the reset flags below are still cleared whatever
                    // the outcome.
                    if (!updateResults.All(s => s.Success))
                    {
                        string failed = string.Join(",", updateResults.Where(s => !s.Success).Select(s => s.ServerType));
                        var message = $"Update names failed for {failed}. Update flags for movements will not be reset.";
                        ErrorLogger.Error(message);
                    }

                    // Reset the UpdateFromRound flags for the updated scoring tables
                    if (resetUpdateFromRound)
                    {
                        ResetUpdateRequestsInScoringFile([UpdateRequest.UpdateFromRound]);
                    }

                    // Reset the updatePlayerFlag for both player models and participations
                    BwsWriter.ResetPlayerDomainUpdateRequests(null);

                    // Send an update participations edition series to the session 
                    if (participationModelsFromDataConnector.Any())
                    {
                        foreach (var sessionGuid in sessionGuids)
                        {
                            var result = await DataConnectorClient.AcceptParticipations(sessionGuid);
                            LogDataConnectorResponse(result, DataConnectorCommunicator.DataConnectorCommandsFromBCS.DCAcceptParticipations);
                        }
                    }
                }
                
                totalTimeSw.Stop();

                // Timing is logged only when a server was actually updated.
                if (playersUpdated.Any() || participationsUpdated.Any())
                {
                    LogPerformance(totalTimeSw.ElapsedMilliseconds, "ProcessNewExternalPlayerData");
                }

                // When both kinds of update ran, the participation results are returned and the
                // player results are dropped.
                if (!playersUpdated.Any() && !participationsUpdated.Any())
                {
                    return new List<ServerUpdatedResult>();
                }
                else if (participationsUpdated.Any())
                {
                    return participationsUpdated.Select(pu => new ServerUpdatedResult(pu.Key, pu.Value == ResultCode.Success, pu.Value) { UpdatedSections = updatedSections }).ToList();
                }
                else
                {
                    return playersUpdated.Select(pu => new ServerUpdatedResult(pu.Key, pu.Value == ResultCode.Success, pu.Value) { UpdatedSections = updatedSections }).ToList();
                }
            }
            catch (Exception ex)
            {
                ErrorLogger.Error(ex);
                // An exception in any step gives one failed result with the default server type
                // instead of one result per server.
                return CreaeteExternalErrorResult(new ServerUpdatedResult(default(BridgemateServerType), false, ResultCode.Exception), ex);
            }
        }
    }
}
