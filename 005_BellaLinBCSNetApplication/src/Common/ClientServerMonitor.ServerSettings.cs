/*
 * Sends Bridgemate 2 or Bridgemate 3 settings to that server type's communicator and reads server
 * info, wrapping each settings outcome in a one-element list. When no communicator of the
 * requested type is found, no update is attempted and an AccessRefused result is built locally.
 * Server info queries go straight to the shared server communicator.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using BM3Infrastructure.Enums;
using BellaLin.Bridgemate2.Client;
using BellaLin.Bridgemate3.Client.Net;
using BellaLin.Bridgemate3.Infrastructure.Interfaces;
using BellaLin.Bridgemate3.Infrastructure.Models.CommunicationResults;
using static BellaLin.Bridgemate3.Infrastructure.ValueTypes.ServerInfo;
// ReSharper disable All

namespace BellaLin.BCS.Net.Application.Common;

public partial class ClientServerMonitor
{
    public async Task<List<ServerInitializationResult>> UpdateBridgemate2SettingsAsync(
        IBridgemate2Settings settings, string? sectionLetters = null, int? tableNumber = null)
    {
        // A null here means no usable Bridgemate 2 communicator, so the refusal below stands in
        // for a real reply.
        var communicator = GetCommunicator<Bridgemate2Communicator>(BridgemateServerType.Bridgemate2);

        ServerInitializationResult? result;
        if (communicator is null)
        {
            result = new ServerInitializationResult(BridgemateServerType.Bridgemate2, ResultCode.AccessRefused, false);
        }
        else
        {
            // The Bridgemate 2 call takes the settings last, after the section and table filters.
            result = await communicator.InitializeBridgemate2SettingsAsync(sectionLetters, tableNumber, settings);
        }
        // The list always holds exactly one result, from either the communicator or the refusal.
        return new List<ServerInitializationResult> { result };
    }

    public async Task<List<ServerInitializationResult>> UpdateBridgemate3SettingsAsync(
        IBridgemate3Settings settings, string? sectionLetters = null, int? tableNumber = null)
    {
        var communicator = GetCommunicator<Bridgemate3Communicator>(BridgemateServerType.Bridgemate3);

        ServerInitializationResult? result;
        if (communicator is null)
        {
            result = new ServerInitializationResult(BridgemateServerType.Bridgemate3, ResultCode.AccessRefused, false);
        }
        else
        {
            // Unlike the Bridgemate 2 call, the settings come first here.
            result = await communicator.InitializeBridgemate3SettingsAsync(settings, sectionLetters, tableNumber);
        }
        return new List<ServerInitializationResult> { result };
    }

    public async Task<List<ServerInfoResult>> GetServerInfoAsync(IEnumerable<BridgemateServerType> filter)
    {
        // ConfigureAwait(false) lets the continuation resume without returning to the caller's
        // synchronization context.
        return (await _serverCommunicator.GetServerInfosAsync(filter).ConfigureAwait(false));
    }
}
