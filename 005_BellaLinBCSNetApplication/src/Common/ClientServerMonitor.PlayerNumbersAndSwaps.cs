/*
 * Takes player-number and player-swap events from an event queue, writes them to the local
 * database through BwsWriter, and pushes the results to the Bridgemate servers and, when one is in
 * use, the data connector. For number events, all players are resolved and the section mapping is
 * fetched first. Items are then grouped by source and written one by one, and the participations
 * built from them go to the servers in two passes: time-critical servers first, then the remaining
 * allowed servers except the source server. Write failures are collected and reported together at
 * the end, while an exception aborts the call with an error result. Swaps go to the data connector
 * first, then to the database, then to the servers.
 */
using BM3Infrastructure.Enums;
using BellaLin.Bridge;
using BellaLin.Bridgemate.DataConnectorClasses.Interfaces;
using BellaLin.Bridgemate.DataConnectorClasses.SharedDTO;
using BellaLin.Bridgemate3.Infrastructure;
using BellaLin.Bridgemate3.Infrastructure.Extensions;
using BellaLin.Bridgemate3.Infrastructure.Interfaces;
using BellaLin.Bridgemate3.Infrastructure.Models;
using BellaLin.Bridgemate3.Infrastructure.Models.CommunicationResults;
using BellaLin.Bridgemate3.Infrastructure.Models.EventQueue;
using static BellaLin.Bridgemate3.Infrastructure.ValueTypes.ServerInfo;
using BellaLin.Framework.Net5.Extensions;
using BellaLin.Framework.Net5.Interfaces;
using System.Diagnostics;

// ReSharper disable InconsistentNaming

namespace BellaLin.BCS.Net.Application.Common;

public partial class ClientServerMonitor
{
    /// <summary>
    /// This replaces the method HandlePlayerNumberEventQueueItem to handle a group of items at once, typically from the same source.
    /// </summary>
    /// <returns>
    /// (success, message). Success is <see cref="CommunicationResult.Success"/> when every item in the
    /// group was processed. Otherwise the result is <see cref="CommunicationResult.Failure"/> and the message contains the details.
    /// </returns>
    public async Task<(CommunicationResult Result, string Message)> HandlePlayerNumberEventQueueItemsAsync(IEnumerable<SetPlayerNumberEventQueueItem> items, IEnumerable<BridgemateServerType>? serverFilter = null)
    {
        // The filter is made into a list so Contains can be called on it many times; null means
        // every server is allowed.
        var allowedServers = serverFilter?.ToList();
        if (items == null)
            throw new ArgumentNullException(nameof(items));
        var sw = new Stopwatch();
        sw.Start();
        var players = new Dictionary<string, PlayerModel>();
        SectionModelMapping? sectionMapping = null;

        try
        {
            // Resolution and the section mapping are done before any write, so a failure in either
            // returns Error with nothing written.
            players = _nameResolver.ResolveNumbers(items.Select(i => i.PlayerNumber));
            sectionMapping = await GetSectionMapping();
        }
        catch (Exception e)
        {
            CompositeErrorLogger.Error(e);
            return (CommunicationResult.Error, e.Message);
        }

        var failureMessages = new List<string>();
        // process the events by data base
        var groups = items.GroupBy(i => i.Source);
        foreach (var group in groups)
        {
            var sourceDB = group.Key;
            var serverType = sourceDB.ToServerType();
            try
            {
                var playerList = new PlayerListModel();
                var movements = new MovementListModel();
                var allParticipations = new List<ParticipationModel>();

                foreach (var item in group)
                {
                    var player = players.SafeGet(item.PlayerNumber);
                    SetPlayerDataEventQueueItem? resolvedDataItem = null;
                    // Only BWS-sourced items get this second, per-item resolution; the result is
                    // cached in players so later items and the write-back lookup below find it.
                    if (player == null && item.Source == B3I_Source.BWS)
                    {
                        var resolved = await _nameResolver.ResolveNumberAsync(item.PlayerNumber, true);
                        if (resolved != null)
                        {
                            player = resolved;
                            players[item.PlayerNumber] = resolved;
                            // The BWS database has no player rows, so write back the
                            // resolved names explicitly instead of relying on a JOIN.
                            resolvedDataItem = new SetPlayerDataEventQueueItem(item, resolved.FirstName, resolved.LastName);
                        }
                    }
                    var writeResult = resolvedDataItem != null
                        ? BwsWriter.HandlePlayerEventQueueItem(resolvedDataItem)
                        : BwsWriter.HandlePlayerEventQueueItem(item);
                    // A failed write skips the item, so it adds no participations or movements and
                    // reaches no server; the loop carries on with the next item.
                    if (!writeResult.Succeeded)
                    {
                        failureMessages.Add($"Database write failed ({writeResult.Result}) for {item}; the item is not pushed.");
                        continue;
                    }
                    // The returned participations get the resolved names, so the data connector
                    // later receives the names and not empty values.
                    if (resolvedDataItem != null)
                        foreach (var p in writeResult.Participations)
                        {
                            p.PlayerFirstName = resolvedDataItem.FirstName;
                            p.PlayerLastName = resolvedDataItem.LastName;
                        }
                    allParticipations.AddRange(writeResult.Participations);
                    // An unresolved player is still written to the database, but no participation
                    // is queued for the servers.
                    if (player != null)
                    {
                        SetParticipationModel(playerList, movements, item, player);
                    }
                    resolvedDataItem = null;
                }
                // Restarting here means the logged time covers only this group's server updates,
                // not its database writes.
                sw.Restart();
                // Starts empty, so when there are no time-critical servers the Except below
                // removes only the excepted servers.
                IEnumerable<BridgemateServerType> filter = new List<BridgemateServerType>();

                var exceptedServers = new List<BridgemateServerType>();

                // Servers that need the names immediately are updated first, within the filter.
                var timeCriticalServers = _serverCommunicator.Communicators
                    .Where(c => c.NeedsImmediateNameWriteBack && (allowedServers == null || allowedServers.Contains(c.ServerType)))
                    .Select(c => c.ServerType)
                    .ToList();
                // Example: with no filter and communicators A (immediate), B and source C, A is
                // updated here, C is excepted, and B gets the second pass.
                if (timeCriticalServers.Any())
                {
                    filter = GetBridgemateServerTypes(timeCriticalServers);
                    await _serverCommunicator.UpdateParticipationsAsync(movements, sectionMapping, filter);
                    exceptedServers.AddRange(timeCriticalServers);
                }

                // Runs only when the source server's own communicator wants names written back;
                // players are initialized on that server alone and also sent to the data
                // connector.
                if (_serverCommunicator.Communicators.Any(c =>
                        c.ServerType == serverType && c.NeedsNameWriteBackToSource))
                {

                    var playerModels = movements.SelectMany(m => m.Participations)
                        .Select(p => players.SafeGet(p.PlayerNumberId))
                        .ToList();
                    var list = new PlayerListModel();
                    foreach (var player in playerModels)
                        list.Add(player);
                    await _serverCommunicator.InitializePlayersAsync(list, [serverType]);
                    await SendNewPlayerDataToDataConnector(playerModels);
                }

                // None means the source maps to no server, so there is nothing to except.
                if (serverType != BridgemateServerType.None)
                {
                    exceptedServers.Add(serverType);
                }

                // Servers outside the filter, already updated in the time-critical pass or excepted
                // above are removed here, so each communicator receives the participations at most
                // once per group. The source server is excepted even when it took no name write-back.
                filter = GetBridgemateServerTypes(_serverCommunicator.Communicators.Select(c => c.ServerType).Where(t => allowedServers == null || allowedServers.Contains(t)).Except(filter.Concat(exceptedServers)));
                await _serverCommunicator.UpdateParticipationsAsync(movements, sectionMapping, filter);
                LogPerformance(sw.ElapsedMilliseconds, nameof(HandlePlayerNumberEventQueueItemsAsync));
                sw.Stop();
                // update the data connector
                // this is only interested in participants for explicitly specified sections and all section in single section events
                if (IsDataConnectorInUse)
                {
                    var explicitSections = BwsReader.GetSectionLettersWithExplicitParticipations();
                    // Keeps round 1 participations plus those in sections that have explicit
                    // participations.
                    var updateParticipations = allParticipations.Where(p => p.RoundId == 1 || explicitSections.Contains(p.SectionLetterId)).ToList();
                    if (updateParticipations.Any())
                    {
                        // Participations for the same seat (section, table, round, position) are
                        // reduced to the last one, so a later item in the group overrides an
                        // earlier one for that seat.
                        var filteredParticipations = updateParticipations.GroupBy(p => new { p.SectionLetterId, p.TableNumberId, p.RoundId, p.Position }).Select(gr => gr.Last()).ToList();
                        await SendNewParticipationsToDataConnector(filteredParticipations, sectionMapping);
                    }
                }
            }
            catch (Exception e)
            {
                // An exception ends the whole call: earlier groups stay written and pushed, later
                // groups are not processed, and the failure messages collected so far are not
                // returned.
                DebugLogger.Error(e);
                ErrorLogger.Error(e);
                return (CommunicationResult.Error, e.Message);
            }
        }

        // Write failures are reported only after every group has been handled, as Failure rather
        // than Error.
        if (failureMessages.Any())
        {
            var failureText = $"{nameof(HandlePlayerNumberEventQueueItemsAsync)}: {failureMessages.Count} item(s) failed: {failureMessages.Concatenate(" ")}";
            CompositeErrorLogger.Warn(failureText);
            NameLogger.Warn(failureText);
            return (CommunicationResult.Failure, failureMessages.Concatenate(" "));
        }
        return (CommunicationResult.Success, "");
    }

    /// <summary>
    /// Applies one swap: first the data connector, then the database, then the servers; the result
    /// comes from the server swap call.
    /// </summary>
    public async Task<List<ServerUpdatedResult>> HandlePlayerSwapEventQueueItemAsync(SwapPlayersEventQueueItem item, IEnumerable<BridgemateServerType> serverFilter)
    {
        if (IsDataConnectorInUse)
        {
            var participationList = new List<ParticipationDTO>();
            // NS produces participations for HN and HS, and EW for HE and HW; any other scoring
            // side leaves the list empty and sends nothing.
            if (item.ScoringSide == B3I_ScoringSide.NS)
            {
                var participation = ParticipationDTO(item, B3I_Direction.PairHN);
                participationList.Add(participation);
                participation = ParticipationDTO(item, B3I_Direction.PairHS);
                participationList.Add(participation);
            }
            if (item.ScoringSide == B3I_ScoringSide.EW)
            {
                var participation = ParticipationDTO(item, B3I_Direction.PairHE);
                participationList.Add(participation);
                participation = ParticipationDTO(item, B3I_Direction.PairHW);
                participationList.Add(participation);
            }
            if (participationList.Any())
            {
                // The session of the first participation is used for the whole list.
                await DataConnectorClient.SendParticipationsAsync(participationList, participationList.First().SessionGuid);
            }
        }
        // The swap is written to the database before the section mapping is fetched and the
        // servers are told.
        BwsWriter.HandleEventQueueItem(item, true);

        var mapping = await GetSectionMapping();
        // Servers outside serverFilter are left untouched, and the per-server results are returned
        // to the caller.
        return await _serverCommunicator.SwapPlayersAsync(item.SectionLetters, item.TableNumber, item.RoundNumber, item.ScoringSide, mapping, serverFilter);
    }
}
