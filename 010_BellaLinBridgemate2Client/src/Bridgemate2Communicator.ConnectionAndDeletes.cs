/*
 * Implements connection, acknowledgement and deletion commands for a Bridgemate II server, and
 * turns server score data into twinned board results. Each method that talks to the server follows
 * the same pattern: it gets server access or returns a timeout response, calls _service, maps the
 * reply through HandleExecutionResult, and on an exception logs it and returns an external-error
 * response. Server access is released in finally on every path once it has been granted. A
 * connection is made in a fixed order: the server is detected, then connected (which stores its
 * serial number), then activated.
 */
using System.Collections.Immutable;
using static BellaLin.Bridgemate2.Client.Bm2USBService;
using BM3Infrastructure.Enums;
using BM3Infrastructure.Extensions;
using BellaLin.Bridgemate2.Client.Extensions;
using BellaLin.Bridgemate3.Infrastructure.Common;
using BellaLin.Bridgemate3.Infrastructure.Models;
using BellaLin.Framework.Net5.Extensions;
using static BellaLin.Bridgemate3.Infrastructure.ValueTypes.ServerInfo;
using ResultCode = BM3Infrastructure.Enums.ResultCode;

namespace BellaLin.Bridgemate2.Client;

public partial class Bridgemate2Communicator : BridgemateServerCommunicator
{
    /// <inheritdoc />
    public async Task<IEnumerable<TwinnedBoardResult>> GetScoreDataFromBridgeManagementAsync(IEnumerable<ServerScoreData> scoreDataSet)
    {
        // Scores are grouped by section, table and round. The dictionary values are unused; the
        // grouping objects serve as keys. Each score in a group becomes one result that carries
        // the group's section (as letters), table and round, and the current DateTime ticks.
        // PairPlayer is the pair on the contract's declaring side and Opponent is the other pair;
        // for example, an East-West declaring side gives PairPlayer = PairEw.
        return scoreDataSet.GroupBy(s => new { s.SectionNumber, s.TableNumber, s.RoundNumber })
            .ToDictionary(
                g => g, 
                _ => String.Empty)
            .SelectMany(bridgeData => bridgeData.Key.Select(el => TwinnedBoardResult.Create(new BoardResultModel(
                    DateTime.Now.Ticks,
                    0L,
                    bridgeData.Key.Key.SectionNumber.ConvertToSectionLetters(),
                    bridgeData.Key.Key.TableNumber,
                    bridgeData.Key.Key.RoundNumber,
                    el.BoardNumber,
                    el.Contract.DeclarerOrDeclaringSide.ConvertToInfrastructure(),
                    el.Contract,
                    BM3Infrastructure.Enums.B3I_Source.Bridgemate2,
                    el.IsSwitched)
                {
                    PairPlayer = el.Contract.DeclaringSide == Bridge.Net5.Interfaces.PairDirection.NorthSouth ? el.PairNs : el.PairEw,
                    Opponent = el.Contract.DeclaringSide == Bridge.Net5.Interfaces.PairDirection.NorthSouth ? el.PairEw : el.PairNs
                })))
            .ToImmutableList();
    }

    /// <inheritdoc />
    public override async Task<(BridgemateServerType, ResultCode, string)> AckNewEventDataAsync()
    {
        // Access is taken before the try, so the finally block only releases access that was
        // actually granted.
        if (!await GetServerAccessAsync(null, "AckNewEventDataAsync").ConfigureAwait(false))
            return TimeOutResponse(ServerType, "AckNewEventDataAsync");

        try
        {
            // Confirms to the server that the new buffer was received. The server's reply code
            // alone decides the result.
            var serverResponse = await _service.SendNewBufferConfirmationAsync().ConfigureAwait(false);

            return HandleExecutionResult(ServerType, serverResponse.Result);
        }
        catch (Exception e)
        {
            DebugLogger.Error(e);
            ErrorLogger.Error(e);

            return ExternalErrorResponse(ServerType, e, "AckNewEventDataAsync");
        }
        finally
        {
            ReleaseServerAccess();
        }
    }

    /// <inheritdoc />
    public override async Task<(BridgemateServerType, ResultCode, string)> ConnectToServiceAsync()
    {
        if (!await GetServerAccessAsync(null, "ConnectToServiceAsync").ConfigureAwait(false))
            return TimeOutResponse(ServerType, "ConnectToServiceAsync");

        try
        {
            // If the server is not detected, the method returns CommandFailed without connecting
            // or activating.
            if (!await _service.DetectServerAsync(5000).ConfigureAwait(false))
                return (ServerType, ResultCode.CommandFailed, $"{ServerType} not deteced.");

            // Only the serial number is kept from the connect reply.
            _serialNumber = _service.ConnectToServer().serialNumber;

            // The connection counts as successful only when activation also succeeds.
            return _service.ActivateServer() ? (ServerType, ResultCode.Success, "") : (ServerType, ResultCode.CommandFailed, $"{ServerType} could not be activated.");
        }
        catch (Exception e)
        {
            DebugLogger.Error(e);
            ErrorLogger.Error(e);
            return ExternalErrorResponse(ServerType, e, "ConnectToServiceAsync");
        }
        finally
        {
            ReleaseServerAccess();
        }
    }

    /// <inheritdoc />
    /// <remarks>
    /// If tableNumberId is null delete all bridgematess in the section having the given sectionLetterId, othervice delete the single one having sectionLetterId and tableNumberId.
    /// </remarks>
    public override async Task<(BridgemateServerType, ResultCode, string)> DeleteBridgeTableAsync(string sectionLetterId, int? tableNumberId)
    {
        if (!await GetServerAccessAsync(null, "DeleteBridgeTableAsync").ConfigureAwait(false))
            return TimeOutResponse(ServerType, "DeleteBridgeTableAsync");

        try
        {
            // This starts with a default response so that the variable always holds a value before
            // the final HandleExecutionResult.
            var serverResponse = new Bm2USBService.ServerResponse();

            var sectionNumberId = sectionLetterId.ConvertToSectionNumber();

            // A section letter that converts to a number below 1 is rejected as TableNotExist, and
            // no server call is made.
            if (sectionNumberId < 1 )
            {
                return (ServerType, ResultCode.TableNotExist, $"No section '{sectionLetterId}' (tranlating to section number {sectionNumberId} found in the server");
            }

            if (tableNumberId != null)
            {
                // When a table number is given, only that table's entry is removed, and its reply
                // becomes the result.
                serverResponse = await _service.RemoveBridgemateEntryFromSerServer(sectionNumberId, tableNumberId.Value).ConfigureAwait(false);
                NameLogger.Debug($"Result={serverResponse.Result,-16} for table: {sectionLetterId,3}{tableNumberId.Value,-4} (player numbers/names)");
            }
            else
            {
                // When no table number is given, every Bridgemate listed for the section is
                // removed one at a time.
                var listOfBridgematesToDelete =
                    await GetFilteredBridgematesAsync(sectionLetterId, null).ConfigureAwait(false);
                // An empty section is reported as a missing round rather than as success.
                if (!listOfBridgematesToDelete.Any())
                {
                    return HandleExecutionResult(ServerType, Bm2USBService.ServerResponse.ServerReply.ERROR_ROUNDDOESNOTEXIST);
                }
                foreach (var bmInfo in listOfBridgematesToDelete)
                {
                    serverResponse = await _service.RemoveBridgemateEntryFromSerServer(sectionNumberId, bmInfo.TableNumberId).ConfigureAwait(false);
                    NameLogger.Debug($"Result={serverResponse.Result,-16} for table: {bmInfo.SectionLetterId,3}{bmInfo.TableNumberId,-4} (player numbers/names)");

                    // The loop stops at the first reply that is not COMMANDEXECUTED. Tables
                    // removed before that failure stay removed.
                    if (serverResponse.Result != Bm2USBService.ServerResponse.ServerReply.COMMANDEXECUTED)
                    {
                        return HandleExecutionResult(ServerType, serverResponse.Result);
                    }
                }
            }

            // This maps the reply of the single removal, or of the last removal in the section
            // loop.
            return HandleExecutionResult(ServerType, serverResponse.Result);
        }
        catch (Exception e)
        {
            DebugLogger.Error(e);
            ErrorLogger.Error(e);

            return ExternalErrorResponse(ServerType, e, "DeleteBridgeTableAsync");
        }
        finally
        {
            ReleaseServerAccess();
        }
    }

    /// <inheritdoc />
    public override async Task<(BridgemateServerType, ResultCode, string)> DeleteParticipationsAsync(
        string sectionId, int? tableNumber, B3I_Direction? position, bool deleteSubsequent, int? roundNumber)
    {
        // Only clearing one seat is handled: a section, table and position must all be given and
        // deleteSubsequent must be false. Any other request gets a not-implemented response.
        if (sectionId.IsNullOrWhiteSpace() || !tableNumber.HasValue || !position.HasValue || deleteSubsequent)
            return NotImplementedResponse(ServerType, "DeleteParticipationsAsync");

        // A null round counts as round 1. Round 2 or higher returns Success without contacting the
        // server; for example, roundNumber 3 gives the round-1-only message.
        if (roundNumber.GetValueOrDefault(1) > 1)
            return (ServerType, ResultCode.Success, "A Bridgemate II holds round-1 names only; nothing to clear.");

        // The argument checks run before access is requested, so a rejected call never takes
        // server access.
        if (!await GetServerAccessAsync(null, "DeleteParticipationsAsync").ConfigureAwait(false))
            return TimeOutResponse(ServerType, "DeleteParticipationsAsync");

        try
        {
            var direction = position.Value.ToBridgemate2Direction();
            // A seat is cleared by writing a single space into both the player number and the name
            // fields for that direction.
            var serverResponse = await _service.SetPlayerNumbersNamesAsync(
                sectionId.ConvertToSectionNumber(), tableNumber.Value, direction, " ", " ").ConfigureAwait(false);

            NameLogger.Debug($"Result={serverResponse.Result,-16} for table: {sectionId,3}{tableNumber,-4} {direction,-5} cleared.");

            return HandleExecutionResult(ServerType, serverResponse.Result);
        }
        catch (Exception e)
        {
            // Errors here go to the composite logger, not to the separate debug and error loggers.
            CompositeErrorLogger.Error(e);

            return ExternalErrorResponse(ServerType, e, "DeleteParticipationsAsync");
        }
        finally
        {
            ReleaseServerAccess();
        }
    }

    /// <summary>
    /// Passes the starting round, section, table and subsequent-delete flag unchanged to
    /// DeleteRoundAsync and returns its result.
    /// </summary>
    private async Task<(BridgemateServerType BmType, ResultCode Result, string ErrorText)> SetParticipationsCoreAsync(
        int startingFromRound, string sectionLetterId, int? tableNumberId, bool subsequentDelete)
    {
        return await DeleteRoundAsync(startingFromRound, sectionLetterId, tableNumberId, subsequentDelete).ConfigureAwait(false);
    }
}
