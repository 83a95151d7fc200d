/*
 * Relays server-side work for the monitor: checking whether a close was requested, rebooting,
 * connecting, checking connections, reading battery levels, uploading player data and initializing
 * servers or adding a session to them. The close check asks either BwsReader or
 * DataConnectorClient, depending on IsDataConnectorInUse. Most other calls go to
 * _serverCommunicator, and its result lists come back unchanged. Initializing and adding a session
 * both go through InitializeOrAddAsync and differ in the clearServersFirst flag and in which
 * options the caller may set.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using BM3Infrastructure.Enums;
using BellaLin.Bridgemate.DataConnectorClasses.Communication;
using static BellaLin.Bridgemate.DataConnectorClasses.DataConnectorCommunicator;
using BellaLin.Bridgemate.DataConnector.ScoringProgramClient;
using BellaLin.Bridgemate3.Infrastructure;
using BellaLin.Bridgemate3.Infrastructure.Interfaces;
using BellaLin.Bridgemate3.Infrastructure.Models;
using BellaLin.Bridgemate3.Infrastructure.Models.CommunicationResults;
using BridgemateServerType = BellaLin.Bridgemate3.Infrastructure.ValueTypes.ServerInfo.BridgemateServerType;

namespace BellaLin.BCS.Net.Application.Common
{
    public partial class ClientServerMonitor
    {
        public async Task<bool> CheckCloseRequest()
        {
            // When the data connector is not in use, the answer comes straight from BwsReader and
            // nothing is awaited.
            if (!IsDataConnectorInUse)
            {
                return BwsReader!.IsCloseRequested();
            }

            BcsResponse serverResponse = await DataConnectorClient!.PollForShutdownRequest();

            // Both the command and the data type must be CloseRequest. A response carrying the
            // CloseRequest command with any other data type counts as no close request.
            return serverResponse.RequestCommand == DataConnectorCommandsFromBCS.CloseRequest &&
                            serverResponse.DataType == DataConnectorResponseData.CloseRequest;
        }

        /// <summary>
        /// Exceptions from the communicator are caught rather than thrown, so the caller always
        /// gets a list back. On failure that list is built by CreaeteExternalErrorResult.
        /// </summary>
        public async Task<List<ServerRebootedResult>> RebootServer(bool enableMTP = false)
        {
            DebugLogger.Debug($"{nameof(ClientServerMonitor)}.{nameof(RebootServer)}({nameof(enableMTP)}:{enableMTP})");

            try
            {
                return await _serverCommunicator.RebootServersAsync(enableMTP);
            }
            catch (Exception ex)
            {
                // The error result uses the default server type because the exception is not tied
                // to any one server.
                ServerRebootedResult errorResult = new(default(BridgemateServerType));
                return CreaeteExternalErrorResult(errorResult, ex);
            }
        }

        /// <summary>
        /// The filter is passed through unchanged, null included, so the communicator decides what
        /// a null filter covers. The same holds for the two methods below.
        /// </summary>
        public async Task<List<ServerConnectedResult>> ConnectToServicesAsync(IEnumerable<BridgemateServerType> filter = null)
        {
            return await _serverCommunicator.ConnectToServicesAsync(filter);
        }

        public async Task<List<ServerConnectedResult>> CheckServerConnectionsAsync(IEnumerable<BridgemateServerType> filter = null)
        {
            return await _serverCommunicator.CheckServerConnectionsAsync(filter);
        }

        public async Task<List<BatteryLevelResult>> GetBatteryLevelsAsync(IEnumerable<BridgemateServerType> filter = null)
        {
            return await _serverCommunicator.GetBatteryLevelsAsync(filter);
        }

        /// <summary>
        /// Writes the players to the local scoring data first, if requested, and then uploads them
        /// to the servers. The tuple's first item is null whenever no local write took place.
        /// </summary>
        public async Task<(SaveRecordsResult? scoringFileResult, List<ServerInitializationResult> serverInitializationResults)> UploadExternalPlayerData(
            List<PlayerModel> players,
            bool clearFirst,
            bool addToInternalDatabase,
            IEnumerable<BridgemateServerType> filter = null)
        {
            SaveRecordsResult? scoringFileResult = null;

            // The property pattern binds writer only when _getWriter returns non-null. With no
            // writer, the local save is skipped silently even if addToInternalDatabase is true.
            if (addToInternalDatabase && _getWriter() is { } writer)
            {
                scoringFileResult = writer.AddOrUpdatePlayerData(players, B3I_Source.External);
            }

            // The server upload runs whether or not the local save happened and whatever its
            // result, so the local data and the servers can end up differing.
            List<ServerInitializationResult> serverInitializationResults = await _serverCommunicator.UploadExternalPlayerData(
                players,
                clearFirst,
                filter);

            return (scoringFileResult, serverInitializationResults);
        }

        public Task<(List<ServerInitializationResult> serverInitializationResults,
        ParticipantListModel addedPlayers,
        ParticipantListModel removedPlayers)> InitializeConnectedServersAsync(
        bool includeResults,
        bool resetUpdateRequest = true,
        bool clearPlayers = false,
        IEnumerable<BridgemateServerType> filter = null,
        IEnumerable<string> sectionLetters = null,
        ModelBasedEventData completeEventData = null)
        {
            // Same path as adding a session, but with clearServersFirst true and the caller's choice of
            // results, player clearing and sections.
            return InitializeOrAddAsync(
                includeResults: includeResults,
                resetUpdateRequest: resetUpdateRequest,
                clearPlayers: clearPlayers,
                filter: filter,
                sectionLetters: sectionLetters,
                modelbasedData: completeEventData,
                clearServersFirst: true);
        }

        /// <summary>
        /// Requires non-null sessionData and throws before any server is contacted, so a missing
        /// session never reaches InitializeOrAddAsync.
        /// </summary>
        public Task<(List<ServerInitializationResult> serverInitializationResults,
            ParticipantListModel addedPlayers,
            ParticipantListModel removedPlayers)> AddSessionToConnectedServersAsync(
            ModelBasedEventData sessionData,
            IEnumerable<BridgemateServerType> filter = null)
        {
            if (sessionData is null)
            {
                throw new ArgumentNullException(nameof(sessionData),
                    $"AddSessionToConnectedServersAsync adds the session it is given; without it there is " +
                    $"nothing to add and the servers would keep what they hold. Did you mean " +
                    $"{nameof(InitializeConnectedServersAsync)}?");
            }

            // Results and player clearing are fixed off here, and section letters are not passed,
            // so the whole of sessionData is sent; clearServersFirst false is what separates this from
            // InitializeConnectedServersAsync.
            return InitializeOrAddAsync(
                includeResults: false,
                resetUpdateRequest: true,
                clearPlayers: false,
                filter: filter,
                sectionLetters: null,
                modelbasedData: sessionData,
                clearServersFirst: false);
        }
    }
}
