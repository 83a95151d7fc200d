/*
 * Sends tables, bridgemates, board results and event data to the server, each under exclusive
 * server access. Every method first awaits GetServerAccessAsync. If that returns false, the method
 * answers with a timeout response before entering its try block, so ReleaseServerAccess in the
 * finally runs only after access was granted. The work goes to the locked helpers or to
 * _bm3ServerClient, and each result becomes a tuple of server type, result code and message. Any
 * exception inside the try becomes an external error response instead of propagating.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;

using BellaLin.Bridgemate3.Infrastructure.Common;
using BellaLin.Bridgemate3.Infrastructure.Models;
using static BellaLin.Bridgemate3.Infrastructure.ValueTypes.ServerInfo;
using BM3Infrastructure.Enums;
using ServerResponse = System.ValueTuple<BellaLin.Bridgemate3.Infrastructure.ValueTypes.ServerInfo.BridgemateServerType, BM3Infrastructure.Enums.ResultCode, string>;

namespace BellaLin.Bridgemate3.Client.Net
{
    public partial class Bridgemate3Communicator : BridgemateServerCommunicator
    {

        #region public methods (IBridgemateServerCommunicator public implementation)


        public async override Task<(BridgemateServerType, ResultCode, string)> InitializeBridgeTableAsync(BridgeTableModel table)
        {
            // Ghost tables are answered as succeeded before access is requested, so they never
            // wait on or hold the access gate.
            if (table.IsGhostTable())
            {
                return (ServerType, ResultCode.Succeeded, "Ghost table.");
            }
            if (!await GetServerAccessAsync(null, nameof(InitializeBridgeTableAsync)))
            {
                return TimeOutResponse(ServerType, nameof(InitializeBridgeTableAsync));
            }
            try
            {
                // PrependServerTypeTo adds ServerType to the helper's two-part result, giving the
                // three-part response.
                return PrependServerTypeTo(await InitializeBridgeTableLockedAsync(table));
            }
            catch (Exception ex)
            {
                return ExternalErrorResponse(ServerType, ex, nameof(InitializeBridgeTableAsync));
            }
            finally
            {
                ReleaseServerAccess();
            }
        }

        public async override Task<ServerResponse> InitializeBridgematesAsync(BridgemateListModel bridgemates)
        {
            if (!await GetServerAccessAsync(null, nameof(InitializeBridgematesAsync)))
            {
                return TimeOutResponse(ServerType, nameof(InitializeBridgematesAsync));
            }
            try
            {
                // Per-device settings are sent only after the list step reports Succeeded.
                var result = await InitializeBridgematesLockedAsync(bridgemates);
                if (result.Item1 != ResultCode.Succeeded)
                {
                    return InternalErrorResponse(ServerType, result.Item2, ResultCode.SettingFailed, nameof(InitializeBridgematesAsync));
                }
                // Settings go out one bridgemate at a time, and the loop stops at the first
                // failure. Earlier bridgemates keep their new settings and later ones are not
                // touched. Any failure is reported as SettingFailed with the helper's message.
                foreach (var bridgemate in bridgemates)
                {
                    result = await InitializeBridgemateSettingsLockedAsync(bridgemate.Settings);
                    if (result.Item1 != ResultCode.Succeeded)
                    {
                        return InternalErrorResponse(ServerType, result.Item2, ResultCode.SettingFailed, nameof(InitializeBridgematesAsync));
                    }
                }
                return SuccessResponse(ServerType, nameof(InitializeBridgematesAsync));
            }
            catch (Exception ex)
            {
                return ExternalErrorResponse(ServerType, ex, nameof(InitializeBridgematesAsync));
            }
            finally
            {
                ReleaseServerAccess();
            }
        }

        public async override Task<ServerResponse> InitializeBoardResultsAsync(List<TwinnedBoardResult> twinnedResults)
        {
            // twinnedResults.Count is read outside the try, so a null list throws to the caller
            // rather than becoming an error response.
            DebugLogger.Debug($"{nameof(Bridgemate3Communicator)}.{nameof(InitializeBoardResultsAsync)}({twinnedResults.Count} results)");
            if (!await GetServerAccessAsync(null, nameof(InitializeBoardResultsAsync)))
            {
                return TimeOutResponse(ServerType, nameof(InitializeBoardResultsAsync));
            }
            try
            {
                List<(CommunicationResult, string)> results = [];
                // Both sides of each twinned result are flattened. A side still awaiting a result
                // is dropped unless it is marked deleted.
                var boardResults = twinnedResults.SelectMany(tr => new BoardResultModel[] { tr.NorthSouthResult, tr.EastWestResult }).Where(r => !r.IsAwaitingResult || r.IsDeleted).ToList();
                // The key pairs the two sides of one board played at one table in one round.
                var boardResultGroups = boardResults.GroupBy(r => (r.SectionLetterId, r.TableNumberId, r.RoundId, r.BoardId));
                var viableBoardResults = new BoardResultListModel();
                foreach (var group in boardResultGroups)
                {
                    var count = group.Count();
                    // A complete pair is sent as is. A lone side, for example when its counterpart
                    // was dropped as awaiting, is sent with an inverted clone built from its
                    // Opponent, so the server still gets two entries. Groups of three or more
                    // match neither branch and are left out.
                    if (count == 2)
                    {
                        viableBoardResults.AddRange(group);
                    }
                    else if (count == 1)
                    {
                        var first = group.Single();
                        var invertedPairResult = first.GetInvertedClone(first.Opponent, true, first.IsDeleted);
                        viableBoardResults.Add(first);
                        viableBoardResults.Add(invertedPairResult);
                    }
                }
                // Grouping on IsDeleted yields at most one true group. When there is none, the
                // null becomes an empty list.
                var result = viableBoardResults.GroupBy(r => r.IsDeleted).SingleOrDefault(gr => gr.Key)?.ToList() ?? [];
                // Deletions are sent one by one and stop at the first unsuccessful reply, which is
                // still recorded. The batch put below runs either way.
                foreach (var boardResult in result)
                {
                    var tuple = await _bm3ServerClient.DeleteBoardResultAsync(boardResult).ConfigureAwait(false);
                    results.Add(tuple);
                    if (tuple.Item1 != CommunicationResult.Succeeded)
                    {
                        break;
                    }
                }
                var resultsToPut = viableBoardResults.GroupBy(r => r.IsDeleted).SingleOrDefault(gr => !gr.Key)?.ToList() ?? [];
                if (resultsToPut.Any())
                {
                    // All non-deleted results go in one batch call, adding one entry to results.
                    var tuple = await _bm3ServerClient.PutMultipleBoardResultsAsync(new BoardResultListModel(resultsToPut)).ConfigureAwait(false);
                    results.Add(tuple);
                }
                // Empty only when nothing was deleted or put, e.g. every passed result was still
                // awaiting entry.
                if (!results.Any())
                {
                    return (ServerType, ResultCode.NothingToDo, "No boardresults were passed.");
                }
                else
                {
                    // DefaultIfEmpty supplies a succeeded placeholder, so First never throws. The
                    // earliest recorded failure, with deletions ahead of the put, decides the
                    // response.
                    var failedResult = results.Where(r => r.Item1 != CommunicationResult.Succeeded).DefaultIfEmpty((CommunicationResult.Succeeded, "")).First();
                    if (failedResult.Item1 != CommunicationResult.Succeeded)
                    {
                        return ConvertCommunicationResult(ServerType, failedResult);
                    }
                    else
                    {
                        return (ServerType, ResultCode.Succeeded, "");
                    }
                }
            }
            catch (Exception ex)
            {
                return ExternalErrorResponse(ServerType, ex, nameof(InitializeBoardResultsAsync));
            }
            finally
            {
                ReleaseServerAccess();
            }
        }

        public async override Task<ServerResponse> InitializeEventAsync(SessionModel session)
        {
            if (!await GetServerAccessAsync(null, nameof(InitializeEventAsync)))
            {
                return TimeOutResponse(ServerType, nameof(InitializeEventAsync));
            }
            try
            {
                return PrependServerTypeTo(await InitializeEventLockedAsync(session));
            }
            catch (Exception ex)
            {
                return ExternalErrorResponse(ServerType, ex, nameof(InitializeEventAsync));
            }
            finally
            {
                ReleaseServerAccess();
            }
        }

        #endregion
    }
};
