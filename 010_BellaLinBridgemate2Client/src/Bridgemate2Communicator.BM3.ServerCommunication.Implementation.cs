/*
 * Uploads player numbers and names to a Bridgemate 2 server and resets the server. Each method
 * that talks to the server follows one shape: acquire exclusive access through
 * GetServerAccessAsync, return a timeout tuple if that fails, do the work inside try, convert
 * exceptions into an external-error tuple, and release access in finally. InitializePlayersAsync
 * matches players against seat entries read from the server. InitializePlayerDomainDataAsync
 * writes seats derived from participations, padded for round-one second seats. Outcomes are
 * reported as a tuple of server type, result code and message rather than thrown.
 */
using System;
using System.Diagnostics;
using System.Linq;
using System.Threading.Tasks;
using static BellaLin.Bridgemate2.Client.BasSession;
using BM3Infrastructure.Enums;
using BellaLin.Bridgemate2.Client;
using BellaLin.Bridgemate2.Client.Extensions;
using BellaLin.Bridgemate3.Infrastructure;
using BellaLin.Bridgemate3.Infrastructure.Common;
using BellaLin.Bridgemate3.Infrastructure.Extensions;
using BellaLin.Bridgemate3.Infrastructure.Models;
using static BellaLin.Bridgemate3.Infrastructure.ValueTypes.ServerInfo;
using BellaLin.Framework.Net5.Extensions;
using static BellaLin.Bridgemate2.Client.Bm2USBService;

namespace BellaLin.Bridgemate2.Client;

public partial class Bridgemate2Communicator
{
    /// <inheritdoc/>
    public async Task<(BridgemateServerType, ResultCode, string)> InitializePlayersAsync(PlayerListModel players)
    {
        DebugLogger.Debug($"Enter {nameof(InitializePlayersAsync)}");
        var localWatch = new Stopwatch();
        const string methodName = nameof(InitializePlayersAsync);
        // Access is acquired before the try, so the release in finally only runs when access was
        // actually granted; a timeout returns early without releasing.
        if (!await GetServerAccessAsync(caller: methodName))
        {
            return TimeOutResponse(ServerType, methodName);
        }

        try
        {
            localWatch.Start();
            // Seat entries are fetched once up front, so each player lookup below is an in-memory
            // search rather than a server call.
            var filteredPlayers = await GetFilteredPlayersAsync("", "");
            PerformanceLogger.Debug($"Time to get filtered players: {localWatch.ElapsedMilliseconds}ms.");
            localWatch.Restart();
            var updateCnt = 0;
            foreach (var player in players)
            {
                // Players without a number cannot be matched and are skipped without being
                // counted.
                if (player.PlayerNumberId.IsNullOrWhiteSpace())
                {
                    continue;
                }

                // When nothing matches, FirstOrDefault yields a default tuple whose Item2 is
                // empty, so the next check skips that player.
                var t = filteredPlayers.FirstOrDefault(t => t.playerModel.PlayerNumberId == player.PlayerNumberId);
                if (t.Item2.IsNullOrWhiteSpace())
                {
                    continue;
                }

                // For players with a generated key an empty number is sent, so only the composite
                // name is written to the seat.
                var playerNumberId = player.HasGeneratedKey ? string.Empty : player.PlayerNumberId;
                var result = await _service.SetPlayerNumbersNamesAsync(t.Item2.ConvertToSectionNumber(), t.tableNumber, t.direction, playerNumberId, player.CompositeName());
                var executionResult = HandleExecutionResult(ServerType, result.Result);
                // The first non-OK reply aborts the loop; seats written before it stay written and
                // the count is not reported.
                if (executionResult.Item2 != ResultCode.OK)
                {
                    return executionResult;
                }

                // Counts only seats actually written, e.g. 10 players with 2 unnumbered and 1
                // unmatched gives "Updated players: 7".
                updateCnt++;
            }

            PerformanceLogger.Debug($"Time to upload the names to the Bridgemate 2 serveracc: {localWatch.ElapsedMilliseconds}ms.");
            return (ServerType, ResultCode.OK, $"Updated players: {updateCnt}");
        }
        catch (Exception anyException)
        {
            DebugLogger.Error(anyException);
            ErrorLogger.Error(anyException);
            return ExternalErrorResponse(ServerType, anyException, methodName);
        }
        finally
        {
            // Runs on every exit after access was granted, including the early return on a failed
            // write.
            ReleaseServerAccess();
        }
    }

    public async Task<(BridgemateServerType, ResultCode, string)> InitializePlayerDomainDataAsync(PlayerListModel players, ParticipationsListModel participations, bool deleteExistingParticipations, IEnumerable<string> sectionIds = null)
    {
        const string methodName = nameof(InitializePlayerDomainDataAsync);
        if (!await GetServerAccessAsync(caller: methodName))
        {
            return TimeOutResponse(ServerType, methodName);
        }

        try
        {
            DebugLogger.Debug($"{methodName}({nameof(participations)}.Count: {participations.Count}, {nameof(deleteExistingParticipations)}: {deleteExistingParticipations})");
            // Inserts a space only when both names are non-empty, e.g. "Ann" and "" give "Ann",
            // while "Ann" and "Lee" give "Ann Lee".
            var doSpace = (PlayerModel pm) => !pm.FirstName.IsNullOrEmpty() && !pm.LastName.IsNullOrEmpty() ? " " : "";
            // ToDictionary throws on a duplicate PlayerNumberId, which the catch below turns into
            // an external-error response before any seat is written.
            var playerNames = players.ToDictionary(p => p.PlayerNumberId, p => $"{p.FirstName}{doSpace(p)}{p.LastName}");
            var explicitSections = GetExplicitSections();
            var placeholderSections = await GetPlaceholderSectionsAsync(explicitSections);

            // Round 1 of Selfcontrained groups demands 2 seats to be filled in so
            // we have to supply a second seat either as an override or as a placeholder for our
            // intended pushs to be successful.
            var pushAbleParticipations = ExplicitParticipationsShield.BuildRoundOnePushSet(
                participations,
                deleteExistingParticipations,
                explicitSections,
                ResolveRoundOneSeatForExplicitSection,
                message => CompositeErrorLogger.Warn(message));

             var secondSeatPlaceholderPad = ExplicitParticipationsShield.ApplySecondSeatPlaceholders(pushAbleParticipations, placeholderSections);
            // Sorting by section, table, then pair-related position sends the writes to the server
            // in a stable seat order.
            foreach (var p in secondSeatPlaceholderPad.OrderBy(p => p.SectionLetterId).ThenBy(p => p.TableNumberId).ThenBy(p => p.Position.ToPairRelatedPosition()))
            {
                var sectionNumber = p.SectionLetterId.ConvertToSectionNumber();
                // A section letter that does not convert yields the default value; throwing lands
                // in the catch, returns an external error and stops further writes.
                if (sectionNumber == default)
                {
                    throw new InvalidOperationException($"Invalid section: '{p.SectionLetterId}'");
                }

                var playerNumber = ExtractBridgemate2SpecificPlayerNumber(p);
                // The name comes from the players list first, then from the participation's own
                // player, and finally "?" when neither is available.
                var result = await _service.SetPlayerNumbersNamesAsync(
                    sectionNumber,
                    p.TableNumberId,
                    p.Position.ToBridgemate2Direction(),
                    playerNumber,
                    playerNames.SafeGet(p.PlayerNumberId, p.Player?.CompositeName() ?? "?"));
                NameLogger.Debug($"Result={result.Result,-16} for table: {p.SectionLetterId,3}{p.TableNumberId,-4} {p.Position.ToBridgemate2Direction(),-5} playernumber: {playerNumber.ReplaceFirst("*", ""),-10} name: {playerNames.SafeGet(p.PlayerNumberId, p.Player?.CompositeName() ?? "?")}");
                // Unlike InitializePlayersAsync, any reply other than COMMANDEXECUTED is reported
                // as Unspecified instead of being mapped through HandleExecutionResult.
                if (result.Result != ServerResponse.ServerReply.COMMANDEXECUTED)
                {
                    return (ServerType, ResultCode.Unspecified, $"No player name or number could be set for {p}");
                }
            }

            return (ServerType, ResultCode.OK, "Playerdomain data uploaded");
        }
        catch (Exception anyException)
        {
            // Exceptions here are converted without the debug and error logging the other methods
            // do.
            return ExternalErrorResponse(ServerType, anyException, methodName);
        }
        finally
        {
            ReleaseServerAccess();
        }
    }

    /// <inheritdoc/>
    public async Task<(BridgemateServerType, ResultCode, string)> RebootServerAsync(bool enableMTP = false, bool permanentMtpState = false)
    {
        const string methodName = nameof(RebootServerAsync);
        DebugLogger.Debug($"{nameof(Bridgemate2Communicator)}.{methodName}({nameof(enableMTP)}:{enableMTP}, {nameof(permanentMtpState)}:{permanentMtpState})");

        if (!await GetServerAccessAsync(caller: methodName))
        {
            return TimeOutResponse(ServerType, methodName);
        }

        try
        {
            var response = await _service.ResetServer2Async(methodName);
            // A reply other than COMMANDEXECUTED is mapped through HandleExecutionResult and
            // returned without the pause.
            if (response.Result != ServerResponse.ServerReply.COMMANDEXECUTED)
                return HandleExecutionResult(ServerType, response.Result);
            // The short pause after a successful reset happens while access is still held, so no
            // other call reaches the server during it.
            await Task.Delay(500);
            return (ServerType, ResultCode.OK, "Server was rebooted");
        }
        catch (Exception anyException)
        {
            DebugLogger.Error(anyException);
            ErrorLogger.Error(anyException);
            return ExternalErrorResponse(ServerType, anyException, methodName);
        }
        finally
        {
            ReleaseServerAccess();
        }
    }

    /// <inheritdoc/>
    public async Task<(BridgemateServerType serverType, ResultCode result, string message)> RegisterServer()
    {
        // Returns a not-implemented tuple without taking server access.
        await Task.CompletedTask;
        return NotImplementedResponse(ServerType, nameof(RegisterServer));
    }
}
