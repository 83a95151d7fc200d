/*
 * Brings a set of servers up to date with one scoring session, in a fixed order: connect,
 * optionally clear player caches and soft-reset, re-check connections, then upload table, player,
 * handrecord and optionally board-result data. A server that fails connecting, resetting, the
 * re-check or the table upload is dropped from every later step. A server that fails the player or
 * handrecord upload stays in. Each server's outcome is kept in one dictionary keyed by server
 * type, and a later step's outcome replaces an earlier one. Reading the scoring file runs while
 * the resets are still in progress, and timings for each step go to the performance log.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Threading.Tasks;
using BM3Infrastructure.Enums;
using BellaLin.Bridge;
using BellaLin.Bridgemate.DataConnectorClasses;
using BellaLin.Bridgemate.DataConnector.ScoringProgramClient;
using BellaLin.Bridgemate2.Client;
using BellaLin.Framework.Net5;
using BellaLin.Framework.Net5.Extensions;
using BellaLin.Framework.Net5.Interfaces;
using BellaLin.Bridgemate3.Infrastructure.Helpers;
using BellaLin.Bridgemate3.Infrastructure.Interfaces;
using BellaLin.Bridgemate3.Infrastructure.Models;
using BellaLin.Bridgemate3.Infrastructure.Models.CommunicationResults;
using static BellaLin.Bridgemate3.Infrastructure.ValueTypes.ServerInfo;
using BellaLin.Bridgemate3.Client.Net;
using BellaLin.BCS.Net.Application.Common.Interfaces;
using BellaLin.BCS.Net.Application.Net.HandrecordImport;

namespace BellaLin.BCS.Net.Application.Common
{
    public partial class ClientServerMonitor
    {
        /// <summary>
        /// Returns the per-server initialization results, the team rankings and the player
        /// rankings. The two ranking models stay empty unless board results are uploaded. If the
        /// caller passes modelbasedData, the scoring file is not read.
        /// </summary>
        private async Task<(List<ServerInitializationResult>, ParticipantListModel, ParticipantListModel)> InitializeOrAddAsync(
            bool includeResults, bool resetUpdateRequest, bool clearPlayers, IEnumerable<BridgemateServerType>? filter, IEnumerable<string>? sectionLetters,
            ModelBasedEventData? modelbasedData, bool clearServersFirst)
        {
            // A null filter or null section list is logged as "none", so a call with no
            // restriction can be told apart from one with an empty list.
            var filterString = filter == null ? "none" : string.Join(", ", filter);
            var sectionLettersString = sectionLetters == null ? "none" : string.Join(", ", sectionLetters);
            DebugLogger.Debug($"{nameof(ClientServerMonitor)}.{nameof(InitializeOrAddAsync)}({nameof(includeResults)}:{includeResults},{nameof(clearServersFirst)}:{clearServersFirst},{nameof(resetUpdateRequest)}:{resetUpdateRequest},{nameof(filter)}:{filterString},{nameof(sectionLetters)}:{sectionLettersString})");
            // Holds one entry per server type. AddOrEdit lets a later failure overwrite an earlier
            // success, so the final value is the server's last known state.
            var initResults = new Dictionary<BridgemateServerType, ServerInitializationResult>();
            try
            {
                // Clears the shared section mapping so that nothing from a previous initialization
                // carries into this one.
                _sectionMapping = null; // replace any existing filter (it will anyway be the same)
                var rankings = new ParticipantListModel();
                var playerRankings = new ParticipantListModel();

                // totalSw runs for the whole call and feeds the "TOTAL TIME" lines. intermediateSw
                // is restarted after each step so that each "Task" line shows only that step's
                // time.
                var totalSw = new Stopwatch();
                var intermediateSw = new Stopwatch();
                totalSw.Start();

                // centrally connect with servers
                var serverConnectionResults = await _serverCommunicator.ConnectToServicesAsync(filter);
                // Only servers that connected here take part in the reset and player-cache steps
                // below. The rest get a ServerNotFound entry straight away.
                var connectedServers = serverConnectionResults.Where(s => s.IsConnected).ToList();


                #region Establish which servers are OK for this initialization

                // ToList materializes the query before the loop adds to initResults. Add would
                // throw if two connection results had the same server type.
                foreach (var connectionResult in serverConnectionResults.Where(s => !s.IsConnected).ToList())
                {
                    initResults.Add(connectionResult.ServerType, new ServerInitializationResult(connectionResult.ServerType, ResultCode.ServerNotFound, false));
                    ErrorLogger.Error($"Server {connectionResult.ServerType} was not connected at initialization with message {connectionResult.Exception?.Message}. The server will not be initialized.");
                }

                // filter all functions on the server that couldn't connect just now
                var connectedServerTypes = connectedServers.Select(s => s.ServerType).ToList();

                // The player cache is cleared only on servers that connected, before any new
                // player data is sent.
                if (clearPlayers)
                {
                    await _serverCommunicator.ClearPlayerCache(connectedServerTypes);
                }

                // The reset task is started but not awaited here, so the resets run while the
                // scoring file is read below. Without a reset, an already completed task holds one
                // ServerRebootedResult per connected server, so the await further down treats both
                // branches alike.
                var serverResetTask = clearServersFirst ? _serverCommunicator.SoftResetsAsync(connectedServerTypes) : Task.FromResult(new List<ServerRebootedResult>(connectedServerTypes.Select(server => new ServerRebootedResult(server))));

                #endregion

                #region Time analysis for initialization

                PerformanceLogger.Debug($"TOTAL TIME: Elapsed time before bws conversion starts: {totalSw.ElapsedMilliseconds} ms.");

                intermediateSw.Start();

                // read the scoring file and make it available in entity format
                modelbasedData ??= BwsReader.GetFullSessions(includeResults, sectionLetters);

                // Nothing can be uploaded without session data, so three empty collections are
                // returned and no server is initialized.
                if (modelbasedData is null)
                {
                    CompositeErrorLogger.Error("No data could be read from the scoring file.");
                    return (new List<ServerInitializationResult>(),
                        new ParticipantListModel(),
                        new ParticipantListModel());
                }

                // Apply settings to the modelbased data
                var settingsForClient = RegistryBridgemate3SettingsManager.Instance.GetDefaultSettings();

                // Builds the per-section settings from the scoring file and fills missing values
                // from the registry defaults. Any settings already on modelbasedData are replaced.
                var sections = BwsReader.GetBridgemate3SettingsDictionary();

                modelbasedData.Bridgemate3Settings = new Dictionary<string, IBridgemate3Settings>();
                foreach (var section in sections)
                {
                    var bm3Options = CompositeBridgemate3Options.CreateFromDictionary(section.Value, settingsForClient);
                    modelbasedData.Bridgemate3Settings.Add(section.Key, bm3Options);
                }

                intermediateSw.Stop();
                PerformanceLogger.Debug($"     Task: Time to read bws file into entities: {intermediateSw.ElapsedMilliseconds} ms.");
                // The intermediate stopwatch is restarted here and stopped again with no work
                // between, so the "convert" line reports only the time between those two calls.
                intermediateSw.Restart();

                PerformanceLogger.Debug($"TOTAL TIME: Elapsed time after bws has been read into entities: {totalSw.ElapsedMilliseconds} ms.");
                intermediateSw.Stop();
                PerformanceLogger.Debug($"     Task: Time to convert BM2 data to BM3 data: {intermediateSw.ElapsedMilliseconds} ms.");
                intermediateSw.Restart();

                PerformanceLogger.Debug($"TOTAL TIME: Elapsed time after bws full conversion to BM3 data: {totalSw.ElapsedMilliseconds} ms.");

                #endregion

                // Waits for the resets started earlier. The uploads below must not reach a server
                // that is still resetting.
                var serverResetResults = await serverResetTask;


                #region Server resets

                var succesfulResets = serverResetResults.Where(s => s.Success).ToList();
                // Each failed reset overwrites the server's entry and keeps the reset's result
                // code and exception.
                foreach (var s in serverResetResults.Where(s => !s.Success).ToList())
                {
                    var result = new ServerInitializationResult(s.ServerType, ResultCode.ServerNotFound, false);
                    result.SetException(s.ResultCode, s.Exception);
                    initResults.AddOrEdit(result.ServerType, result);
                    ErrorLogger.Error( $"Server {s.ServerType} did not reset as requested with message {s.Exception?.Message}. The server will not be initialized.");
                }

                #endregion


                #region Check that reset were successful on the connected servers. Otherwise filter out from the connected results.

                // Only servers that reset successfully are checked again, because a server may
                // drop its connection while it resets. The re-check result replaces
                // connectedServers.
                var checkedServerConnectionResults = await _serverCommunicator.CheckServerConnectionsAsync(succesfulResets.Select(s => s.ServerType));

                connectedServers = checkedServerConnectionResults.Where(s => s.IsConnected).ToList();
                foreach (var connectionResult in checkedServerConnectionResults.Where(s => !s.IsConnected).ToList())
                {
                    // And update the intialization results
                    initResults.AddOrEdit(connectionResult.ServerType, new ServerInitializationResult(connectionResult.ServerType, ResultCode.ServerNotFound, false));
                    ErrorLogger.Error( $"Server {connectionResult.ServerType} was not connected at initialization with message {connectionResult.Exception?.Message}. The server will not be initialized.");
                }

                #endregion

                #region initialize the servers with the session table data

                // filter all functions on the server that couldn't connect just now
                var workingServersFilter = connectedServers.Select(s => s.ServerType).ToList();

                // Table domain data goes only to servers that passed the reset and the re-check,
                // and only for the requested sections.
                var initTablesResult = await _serverCommunicator.InitializeTableDomainDataAsync(modelbasedData, sectionLetters, workingServersFilter);

                intermediateSw.Stop();
                PerformanceLogger.Debug($"     Task: Time to upload table domain data: {intermediateSw.ElapsedMilliseconds} ms.");
                intermediateSw.Restart();

                PerformanceLogger.Debug($"TOTAL TIME: Elapsed time after upload of table domain data: {totalSw.ElapsedMilliseconds} ms.");

                // Check that all table init results are successful, and remove from connected if not
                var failures = initTablesResult.Where(s => !s.Success).ToList();
                var successes = initTablesResult.Where(s => s.Success).ToList();
                foreach (var initResult in failures)
                {
                    // A server that rejects the table data keeps its failure result and is left
                    // out of workingServersFilter, so no player, handrecord or result data is sent
                    // to it.
                    initResults.AddOrEdit(initResult.ServerType, initResult);
                    ErrorLogger.Error(
                        $"Server {initResult.ServerType} did not process the tabledomaindata with message {initResult.Exception?.Message}. The server will not be initialized.");
                }

                // From here on, only servers that accepted the table data are targeted.
                workingServersFilter = successes.Select(s => s.ServerType).ToList();

                foreach (var initResult in successes)
                {
                    // Successful table results become the server's entry. The handrecord and
                    // board-result counts below are written into the SectionInfos of these
                    // entries.
                    initResults.AddOrEdit(initResult.ServerType, initResult);
                }

                #endregion

                // Reset Board Results in scoring file
                if (resetUpdateRequest)
                {
                    // Takes every UpdateRequest value except None. The requests are then cleared
                    // in the scoring file, along with the board-result and player-domain update
                    // requests held by BwsWriter, when there is one.
                    var allUpdateRequests = Enum.GetValues(typeof(UpdateRequest)).Cast<UpdateRequest>().Except(new[] { UpdateRequest.None });
                    ResetUpdateRequestsInScoringFile(allUpdateRequests);
                    BwsWriter?.ResetBoardResultUpdateRequests();
                    BwsWriter?.ResetPlayerDomainUpdateRequests();
                }

                #region init Handrecords
                // First event level settings that can be applied before sections are made available

                // We apply the keepalive settings here as the section load doesn't apply them if WaitingForMovement 
                // is changed, and we need them for the evaluations that need to be read from the display next

                if ((filter ?? new List<BridgemateServerType>()).Contains(BridgemateServerType.Viewer))
                {
                    foreach (var s in modelbasedData.GetSections().Where(s => s.Tables.Any()))
                    {
                        // When the section has settings, this changes that options object in
                        // modelbasedData in place. Otherwise a fresh default object is used for
                        // this upload only.
                        var bm3Options = modelbasedData.Bridgemate3Settings.SafeGet(s.SectionLetterId) ?? new DefaultBridgemate3Options();
                        // A single table that keeps its devices alive is enough to switch the
                        // whole section to KeepAlive.
                        bm3Options.WaitingForMovement = s.Tables.Any(tbl => tbl.KeepBridgematesAlive) ? Bm3KeepAliveOption.KeepAlive : Bm3KeepAliveOption.None;

                        // These settings go only to the Viewer server, whether or not it is in
                        // workingServersFilter.
                        await _serverCommunicator.InitializeBridgemateSettingsAsync(bm3Options, s.SectionLetterId, null, new[] { BridgemateServerType.Viewer });
                    }
                }

                #region create dummy players in haord records without names

                // which can't be downloaded with the public data
                Func<ParticipationModel, bool> filterFunc = participation => !participation.IsEmpty;

                // The participations are cloned so that blanking names below changes only the
                // copies sent to the servers, not the session data.
                var dummyStartParticipations = modelbasedData.GetParticipations(filterFunc).Select(participation => participation.Clone()).ToList();

                foreach (var pGroup in dummyStartParticipations
                             .GroupBy(p => new { p.SectionLetterId, p.PlayerNumberId }).ToList()) // ToList to throw a materialized copy
                {
                    // Within each section and player number, the earliest round keeps the name and
                    // country code, and every later round has them blanked. For example, player 5
                    // in section A over rounds 1, 2 and 3 keeps the details in round 1 and loses
                    // them in rounds 2 and 3.
                    foreach (var pa in pGroup.OrderBy(p => p.RoundId).Skip(1).ToList())
                    {
                        pa.PlayerFirstName = string.Empty;
                        pa.PlayerLastName = string.Empty;
                        pa.PlayerCountryCode = string.Empty;
                    }
                }

                #endregion

                #endregion

                #region init playerdomain



                var sw = new Stopwatch();
                sw.Start();
                // Player data goes to the servers that accepted the table data. A failure here is
                // only logged and leaves both initResults and workingServersFilter unchanged.
                var playerResults = await _serverCommunicator.InitializePlayerDomainDataAsync(modelbasedData.Players,
                    new ParticipationsListModel(dummyStartParticipations), false,
                    sectionLetters, workingServersFilter);
                sw.Stop();


                foreach (var playerResult in playerResults.Where(s => !s.IsInitialized))
                {
                    ErrorLogger.Error(
                        $"Server {playerResult.ServerType} did not process playerdomaindata with message {playerResult.Exception?.Message}. The server will be further initialized, however.");
                }

                #endregion


                intermediateSw.Stop();
                PerformanceLogger.Debug($"     Task: Time to upload player domain data: {intermediateSw.ElapsedMilliseconds} ms.");
                intermediateSw.Restart();

                PerformanceLogger.Debug($"TOTAL TIME: Elapsed time after upload of player domain data: {totalSw.ElapsedMilliseconds} ms.");


                #region Upload handrecords 

                // First calculate the hand evaluations for all handrecords in modelbasedData

                await HandrecordSupport.AddHandEvaluations(modelbasedData, BwsWriter);

                intermediateSw.Stop();
                PerformanceLogger.Debug($"     Task: Time to calculate hand evaluations: {intermediateSw.ElapsedMilliseconds} ms.");
                intermediateSw.Restart();

                // Upload handrecords with hand evaluations
                var handrecordResults = await _serverCommunicator.InitializeHandrecordDomainDataAsync(modelbasedData.GetHandrecords(), workingServersFilter);

                foreach (var initResult in handrecordResults.Where(s => !s.IsInitialized))
                {
                    ErrorLogger.Error(
                        $"Server {initResult.ServerType} did not process handrecorddomaindata with message {initResult.Exception?.Message}. The server will be further initialized, however.");
                }

                // Copies the per-section handrecord counts the servers report into the matching
                // SectionInfo of each server's result.
                foreach (var initResult in handrecordResults.Where(s => s.IsInitialized))
                {
                    foreach (var sectionInfo in initResult.SectionInfos)
                    {
                        // handrecordResults covers only servers in workingServersFilter, and each of those
                        // got an entry above, so this indexer finds a key. A section the server
                        // reports but that has no SectionInfo is skipped without a log entry.
                        var editInfo = initResults[initResult.ServerType].SectionInfos.SingleOrDefault(s => s.SectionLetters == sectionInfo.SectionLetters);
                        if (editInfo != null)
                        {
                            editInfo.NumberOfHandrecords = sectionInfo.NumberOfHandrecords;
                        }
                    }
                }

                intermediateSw.Stop();

                PerformanceLogger.Debug($"     Task: Time to upload handrecords: {intermediateSw.ElapsedMilliseconds} ms.");
                intermediateSw.Restart();

                PerformanceLogger.Debug($"TOTAL TIME: Elapsed time after upload of handrecords: {totalSw.ElapsedMilliseconds} ms.");

                #endregion





                #region Results 

                if (includeResults)
                {
                    var results = modelbasedData.GetBoardResults().ToList();
                    // A session with no board results skips this step, so both rankings stay
                    // empty.
                    if (results.Any())
                    {
                        (var serverUpdateResults, rankings, playerRankings, _, _)  = await UpdateBoardResultsAsync( results, false, workingServersFilter);

                        foreach (var updateResult in serverUpdateResults.Where(s => !s.IsUpdated))
                        {
                            ErrorLogger.Error($"Server {updateResult.ServerType} did not process boardresults with message {updateResult.Exception?.Message}.");
                            // A failed board-result upload replaces the server's table-init result
                            // with one built from the update result. Any section counts gathered
                            // for that server are lost.
                            initResults.AddOrEdit(updateResult.ServerType, new ServerInitializationResult(updateResult));
                        }


                        foreach (var updateResult in serverUpdateResults.Where(s => s.IsUpdated))
                        {
                            foreach (var sectionInfo in updateResult.UpdatedSections)
                            {
                                // Each updated server succeeded at the table step and so has an
                                // entry. A missing section only produces the warning below.
                                var editInfo = initResults[updateResult.ServerType].SectionInfos.SingleOrDefault(s => s.SectionLetters == sectionInfo.SectionLetters);
                                if (editInfo != null)
                                {
                                    editInfo.NumberOfBoardResults = sectionInfo.NumberOfBoardResults;
                                }
                                else
                                {
                                    ErrorLogger.Warn($"No {nameof(SectionInfo)} for section '{sectionInfo.SectionLetters}' in server '{updateResult.ServerType}'.");
                                }
                            }
                        }
                        intermediateSw.Stop();
                    }
                }

                if (includeResults)
                {
                    PerformanceLogger.Debug($"TOTAL TIME including results: {totalSw.ElapsedMilliseconds} ms.");
                }
                else
                {
                    PerformanceLogger.Debug($"TOTAL TIME without results {totalSw.ElapsedMilliseconds} ms.");
                }
                // One result is returned for each server that reached any step, in dictionary
                // order.
                return (initResults.Values.ToList(), rankings, playerRankings);

                #endregion
            }
            catch (Exception e)
            {
                ErrorLogger.Error(e);
                // The summary records how far each server got before the exception, for example
                // "Viewer: ServerNotFound, initialized:False, 0 section(s)".
                var summary = initResults.Any()
                    ? string.Join(" | ", initResults.Values.Select(r =>
                        $"{r.ServerType}: {r.ResultCode}, " +
                        $"initialized:{r.IsInitialized}, {r.SectionInfos.Count} section(s)"))
                    : "no server had completed a step";
                ErrorLogger.Error($"InitializeOrAddAsync threw. State per server at that moment: {summary}.");
                var result = new ServerInitializationResult(BridgemateServerType.Event, ResultCode.ServerNotFound, false);
                // The per-server results are not returned. The caller gets the list built from a
                // single Event-level ServerNotFound result and the exception, along with empty
                // rankings.
                return (CreaeteExternalErrorResult(result, e), new ParticipantListModel(), new ParticipantListModel());
            }
        }
    }
}
