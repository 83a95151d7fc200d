using System.Collections.Concurrent;
using System.Net.Http.Json;
using System.Runtime.CompilerServices;
using BellaLin.Bridgemate3.Infrastructure.Common;
using BellaLin.Bridgemate3.Infrastructure.Extensions;
using BellaLin.Bridgemate3.Infrastructure.Interfaces;
using BellaLin.Bridgemate3.Infrastructure.Models;
using static BellaLin.Bridgemate3.Infrastructure.ValueTypes.ServerInfo;
using BM3Infrastructure.Enums;

namespace BellaLin.Bridgemate3.Client.Net;

using static System.Console;
using static System.Net.Http.Json.JsonContent;

public partial class Bridgemate3Communicator : BridgemateServerCommunicator, IServerCommunication
{
    #region Players Management

    /// <summary>
    /// Uploads the players that are eligible for the Players database to the server.
    /// </summary>
    /// <param name="roundNumber">The round number for the upload.</param>
    /// <param name="players">A collection of players</param>
    /// <returns>The server type, the result code and a message.</returns>
    public override async Task<(BridgemateServerType, ResultCode, string)> UploadPlayersAsync(short roundNumber, PlayerListModel players)
    {
        // Server access must be acquired first; if it is not granted, the method returns a timeout
        // result at once and never reaches the finally block, so access is not released without
        // having been taken.
        if (!await GetServerAccessAsync())
        {
            return TimeOutResponse(ServerType, "UploadPlayersAsync");
        }

        try
        {
            // Filter players to exclude those not eligible for the store
            var filteredPlayers = FilterPlayersForStore(players);
            
            // An empty list after filtering is reported as an aborted operation without calling
            // the server.
            if (filteredPlayers.Count == 0)
            {
                return new(ServerType, ResultCode.OperationAborted, "No players eligible for the Players database.");
            }
            
            // 1024 is passed to the client unchanged, and the response is converted and tagged
            // with the server type.
            var response = await _bm3ServerClient.PutMultiplePlayersAsync(filteredPlayers, 1024);
            return PrependServerTypeTo(ConvertCommunicationResult(response));
        }
        catch (Exception e)
        {
            CompositeErrorLogger.Error(e);
            // Any failure is logged and returned as a general failure carrying the exception
            // message.
            return new(ServerType, ResultCode.GeneralFailure, e.Message);
        }
        finally
        {
            // Runs on success, empty list and exception alike, so access is always given back once
            // taken.
            ReleaseServerAccess();
        }
    }
    #endregion
}
