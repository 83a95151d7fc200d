/*
 * Carries out table-level work on a Bridgemate 2 server: it uploads a table's rounds from a given
 * round onward, deletes or logs off tables and looks up one player.
 * UpdateSingleTableDomainDataAsync, DeleteTablesAsync and LogOffTablesAsync first claim server
 * access through GetServerAccessAsync and give it back in a finally block. When access is refused
 * they return a timeout result without contacting the server. The update path either registers a
 * missing bridgemate, or locks the existing one, replaces its rounds and makes it operational
 * again. The TD-call and connection-mode methods only report NOTIMPLEMENTEDBYSERVER.
 */
using BellaLin.Bridgemate3.Infrastructure.Common;
using BellaLin.Bridgemate3.Infrastructure.Interfaces;
using BellaLin.Bridgemate3.Infrastructure.Models;
using BellaLin.Bridgemate3.Infrastructure.Models.CommunicationResults;
using BellaLin.Bridgemate3.Infrastructure.ScoreCalculation;
using static BellaLin.Bridgemate3.Infrastructure.ValueTypes.ServerInfo;
using System.Linq;
using System.Threading.Tasks;
using static BellaLin.Bridgemate2.Client.Bm2USBService;
using System.Collections.Generic;
using System;
using BellaLin.Bridgemate3.Infrastructure.Helpers;

namespace BellaLin.Bridgemate2.Client;
public partial class Bridgemate2Communicator: BridgemateServerCommunicator, IServerCommunication, IBridgemateServer, ITableManagement
{
/// <summary>
/// Rebuilds one table on the server from table.UpdateFromRound onward and reports the outcome as a
/// ServerUpdatedResult carrying log data for the table.
/// </summary>
public async Task<BellaLin.Bridgemate3.Infrastructure.Models.CommunicationResults.ServerUpdatedResult> UpdateSingleTableDomainDataAsync(
            BridgeTableModel table, bool isLastUpdate)
{
    // This return sits before the try block, so ReleaseServerAccess is not called when access was
    // never granted.
    if (!await GetServerAccessAsync(caller: "UpdateSingleTableDomainDataAsync"))
    {
        return TimeOutForUpdateResult(ServerType,
                                      "UpdateSingleTableDomainDataAsync");
    }
    
    try
    {
        // Rounds whose RoundId is at least this value are deleted on the server and then uploaded
        // again.
        int updateFromRound = table.UpdateFromRound;
        var result = new ServerResponse();
        // The service calls take a numeric section, so the section letter is converted once and
        // reused below.
        int sectionNumber = SectionModelMapping.ConvertToSectionNumber(table.SectionLetterId);
        int tableNumber = table.TableNumberId;
        // The RF status selects the path: an empty or failed entry goes to the add branch, and any
        // other status goes to the lock-and-replace branch.
        RfStatus rfStatus = await _service.GetBridgemateRFstatusAsync(sectionNumber, tableNumber);

        // For the Bm website the bridgemate entry must exist
        if (rfStatus is RfStatus.ERROR_EMPTYBRIDGEMATEINDEX or RfStatus.Error)
        {
            // The required bridgemate entry is empty, nothing to do but add the new bridgemate
            // Get the desired bridgemate settings by reading the settings file
            IBridgemate2Settings settings = (await BridgemateSettingsProvider
                .GetBridgemateSettingsAsync(source: SettingsSource.LocalSettings,
                                            sectionLetters: table.SectionLetterId,
                                            tableNumber: tableNumber)).Single().Value;
            // Takes the first section with a matching letter across all sessions, which
            // AddBridgemateToServer needs alongside the table.
            var section = base.DataReader.GetSessionsWithSections()
                .SelectMany(e => e.Sections)
                .FirstOrDefault(s => s.SectionLetterId == table.SectionLetterId);
            // The settings bytes are built with reset, wait-for-new-round and team IMP scoring all
            // turned off, and the other values come from the local settings.
            var settingsBytes = BasSession.MaakByteArrayVoorSpecificSettings(resetBM2: false,
                waitForNewRoundInfo: false,
                hasTeamImpScoring: false,
                settings: settings);
            // The add branch returns directly and never enters the lock block, so
            // MakeBridgemateOperationalAsync is not called for a newly added bridgemate.
            var addResult = await AddBridgemateToServer(section!, table, settingsBytes);
            return new ServerUpdatedResult(serverType: ServerType,
                success: addResult.Item1 == BM3Infrastructure.Enums.ResultCode.SUCCESS,
                code: addResult.Item1,
                isLastUpdateCall: isLastUpdate)
            {
                UpdatedSections = { CreateNewTableLogData(table) }
            };
        }
        // This inner try/finally makes sure that every exit after the lock attempt, including
        // early returns and exceptions, tries to make the bridgemate operational again.
        try
        {
            // The bridgemate is locked before its rounds are changed. If the lock fails, the
            // method returns an error, but the finally block below still runs.
            result = await _service.LockBridgemateAsync(sectionNumber, tableNumber);
            if (result.Result != ServerResponse.ServerReply.COMMANDEXECUTED)
            {
                return InternalErrorForUpdateResult(ServerType,
                    $"The Bridgemate {table.SectionLetterId}{tableNumber} could not be locked before update.",
                    BM3Infrastructure.Enums.ResultCode.ERROR,
                    nameof(UpdateSingleTableDomainDataAsync));
            }
            // A NOTFOUND reply is tolerated because the server may hold no round at or after
            // updateFromRound. Any other reply that is not SUCCESS ends the update.
            result = await _service.DeleteRoundsFromServerAsync(sectionNumber, table.TableNumberId, updateFromRound);
            var delResult = HandleExecutionResultAsUpdateResult(result.Result);

            if (delResult.ResultCode == BM3Infrastructure.Enums.ResultCode.NOTFOUND)
            {
                // Bridgemate did not count or store round
                DebugLogger.Debug($"No round {updateFromRound} to delete for table {table.SectionLetterId}{table.TableNumberId}");
            }
            else if (delResult.ResultCode != BM3Infrastructure.Enums.ResultCode.SUCCESS)
            {
                return delResult;
            }

            // The rounds are sorted so they upload in ascending order. For example, with
            // updateFromRound 3 and rounds 1 to 5, rounds 3, 4 and 5 are sent in that order.
            List<RoundModel> newRounds = table.Rounds
                .Where(r => r.RoundId >= updateFromRound)
                .OrderBy(r => r.RoundId)
                .ToList();

            foreach (var round in newRounds)
            {
                var movement = round.GetMovement(BM3Infrastructure.Enums.B3I_Moment.AtStart);
                // This branch runs only when round 1 is part of the upload, which means
                // updateFromRound was 1 or less.
                if (round.RoundId == 1)
                {
                    // First round must be assigned before adding the board results even if pair numbers are 0
                    // The other rounds are set to the correct pair numbers during AddRoundToBridgemateInServer

                    result = await _service.SetFirstPairNumbersAsync(sectionNumber, tableNumber, movement.PairNorthSouth,
                        movement.PairEastWest);
                    if (result.Result != ServerResponse.ServerReply.COMMANDEXECUTED)
                    {
                        // This failure result always sets isLastUpdateCall to false, whatever the
                        // caller passed in.
                        var retResult = new ServerUpdatedResult(serverType: ServerType,
                            success: false,
                            code: BM3Infrastructure.Enums.ResultCode.ERROR,
                            isLastUpdateCall: false);
                        retResult.SetException(BM3Infrastructure.Enums.ResultCode.ERROR,
                            new Exception(
                                $"First pair numbers NS:{movement.PairNorthSouth}, EW: {movement.PairEastWest} could not be uploaded for table {table.SectionLetterId}{tableNumber}"));
                        return retResult;
                    }
                }

                // Empty rounds are not added. For round 1, the first pair numbers above are still
                // set even when the round is empty.
                if (round.IsEmpty == false)
                {
                    var boards = round.GetBoardIds();
                    // The table number here comes from round.TableNumberId, not from the table's
                    // own number.
                    result = await _service.AddRoundToBridgemateInServerAsync(sectionNumber, round.TableNumberId, round.RoundId,
                        movement.PairNorthSouth, movement.PairEastWest, boards);
                    var addResult = HandleExecutionResultAsUpdateResult(result.Result);
                    // The first round that fails to add stops the loop, so any later rounds are
                    // not uploaded.
                    if (addResult.ResultCode != BM3Infrastructure.Enums.ResultCode.SUCCESS)
                    {
                        CompositeErrorLogger.Error(
                            $"Round {round.RoundId} could not be added to table {table.SectionLetterId}{table.TableNumberId}.");
                        return addResult;
                    }
                }
            }
            // The wait-for-new-round setting is only applied when at least one round was uploaded.
            if (newRounds.Any())
            {
                await SetWaitForNewRoundInfoLockedAsync(sectionNumber, tableNumber, table.SectionLetterId, table.KeepBridgematesAlive);
            }
            var ret = new ServerUpdatedResult(serverType: ServerType,
                success: true,
                code: BM3Infrastructure.Enums.ResultCode.SUCCESS,
                isLastUpdateCall: isLastUpdate);
            ret.UpdatedSections.Add(CreateLogDataForUpdatedTable(table));
            return ret;
        }
        catch (Exception e)
        {
            // An exception while locked is logged to both loggers and turned into an
            // external-error result, and then the finally block still runs.
            DebugLogger.Error(e);
            ErrorLogger.Error(e);
            return ExternalErrorForUpdateResult(ServerType, e,
                nameof(UpdateSingleTableDomainDataAsync));
        }
        finally
        {
            // The nested try keeps a failure in MakeBridgemateOperationalAsync from replacing the
            // result that is already being returned.
            try
            {
                await _service.MakeBridgemateOperationalAsync(sectionNumber, tableNumber);
            }
            catch (Exception e)
            {
                DebugLogger.Error(e);
                ErrorLogger.Error(e);
            }
        }
    }
    catch (Exception e)
    {
        // This catches failures outside the locked section, such as the RF status read, the
        // settings lookup or the add branch.
        DebugLogger.Error(e);
        ErrorLogger.Error(e);
        return ExternalErrorForUpdateResult(ServerType, e,
            nameof(UpdateSingleTableDomainDataAsync));

    }
    finally
    {
        // Access is released on every path that got past the access check.
        ReleaseServerAccess();
    }
}
    /// <summary>
    /// Forwards the request to InitializeBridgemateSettingsAsync and wraps its result. No server
    /// access is claimed here.
    /// </summary>
    public async Task<ServerUpdatedResult> UpdateBridgemateSettingsAsync(
            BridgemateSettingsModel singleBridgemateSettings)
    {
        return new ServerUpdatedResult(await InitializeBridgemateSettingsAsync(
            singleBridgemateSettings));
    }

    public async Task<PlayerModel?> GetPlayerAsync(string playerNumberId)
    {
        // Filters only by player number, with an empty first argument. DefaultIfEmpty followed by
        // FirstOrDefault gives null when no player matches.
        return (await GetFilteredPlayersAsync("", playerNumberId))
            .Select(t => t.Item1)
            .DefaultIfEmpty()
            .FirstOrDefault();
    }

    /// <summary>
    /// Removes each table in turn. A failure on one table only logs a warning, so SUCCESS comes
    /// back even if some tables were not removed. An exception stops the loop and gives ERROR.
    /// </summary>
    public async Task<BM3Infrastructure.Enums.ResultCode> DeleteTablesAsync(string section, IEnumerable<int> tableNumbers)
    {
        if (!await GetServerAccessAsync(caller: nameof(DeleteTablesAsync)))
        {
            return BM3Infrastructure.Enums.ResultCode.TIMEOUT;
        }

        try
        {
            var sectionNumber = SectionModelMapping.ConvertToSectionNumber(section);
            foreach (var tableNumber in tableNumbers)
            {
                var result = await _service.RemoveBridgemateEntryFromSerServer(sectionNumber, tableNumber);
                if (result.Result != ServerResponse.ServerReply.COMMANDEXECUTED)
                {
                    CompositeErrorLogger.Warn($"Table {section}{tableNumber} could not be deleted from {ServerType}.");
                }
            }
            return BM3Infrastructure.Enums.ResultCode.SUCCESS;
        }
        catch (Exception ex)
        {
            CompositeErrorLogger.Error(ex);
            return BM3Infrastructure.Enums.ResultCode.ERROR;
        }
        finally
        {
            ReleaseServerAccess();
        }
    }

    /// <summary>
    /// Follows the same pattern as DeleteTablesAsync but logs tables off. Per-table failures only
    /// produce warnings, and an exception ends the loop with ERROR.
    /// </summary>
    public async Task<BM3Infrastructure.Enums.ResultCode> LogOffTablesAsync(string section, IEnumerable<int> tableNumbers)
        {
        if (!await GetServerAccessAsync(caller: nameof(LogOffTablesAsync)))
        {
            return BM3Infrastructure.Enums.ResultCode.TIMEOUT;
        }

        try
        {
            var sectionNumber = SectionModelMapping.ConvertToSectionNumber(section);
            foreach (var tableNumber in tableNumbers)
            {
                var result = await _service.LogOffTableFromServerAsync(sectionNumber, tableNumber);
                if (result.Result != ServerResponse.ServerReply.COMMANDEXECUTED)
                {
                    CompositeErrorLogger.Warn($"Table {section}{tableNumber} could not be logged off from {ServerType}.");
                }
            }
            return BM3Infrastructure.Enums.ResultCode.SUCCESS;
        }
        catch (Exception ex)
        {
            CompositeErrorLogger.Error(ex);
            return BM3Infrastructure.Enums.ResultCode.ERROR;
        }
        finally
        {
            ReleaseServerAccess();
        }
    }

    /// <summary>
    /// The TD-call methods below are not supported by this server and always return
    /// NOTIMPLEMENTEDBYSERVER.
    /// </summary>
    public async Task<BM3Infrastructure.Enums.ResultCode> ResetTDCallAsync(string section, int tableNumber)
    {
        // Awaiting a completed task keeps the method async without doing any work.
        await Task.CompletedTask;
        return BM3Infrastructure.Enums.ResultCode.NOTIMPLEMENTEDBYSERVER;
    }

    public async Task<BM3Infrastructure.Enums.ResultCode> InsertOrUpdateTDCallAsync(TDCallModel call)
    {
        await Task.CompletedTask;
        return BM3Infrastructure.Enums.ResultCode.NOTIMPLEMENTEDBYSERVER;
    }

    /// <summary>
    /// Offline mode and connection-mode reset are likewise reported as not implemented by this
    /// server.
    /// </summary>
    public async Task<BM3Infrastructure.Enums.ResultCode> SetBridgemateToOffline(string section, int tableNumber)
    {
        await Task.CompletedTask;
        return BM3Infrastructure.Enums.ResultCode.NOTIMPLEMENTEDBYSERVER;
    }

    public async Task<BM3Infrastructure.Enums.ResultCode> ResetBridgemateConnectionMode(string section, int tableNumber)
    {
        await Task.CompletedTask;
        return BM3Infrastructure.Enums.ResultCode.NOTIMPLEMENTEDBYSERVER;
    }
}
