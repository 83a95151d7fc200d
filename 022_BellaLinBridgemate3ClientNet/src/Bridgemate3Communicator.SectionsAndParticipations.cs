/*
 * Pushes an event's sections and participations to a Bridgemate server. Each update method first
 * acquires server access and then runs locked initialization calls in a fixed order. Failures
 * become results tagged with the server type, and access is released in a finally block. Sections
 * are sent session by session, each with its scoring group, and then leftover scoring groups are
 * deleted. Participations are sent after their players, inside a begin/end update bracket.
 * Rankings only answer that they are not implemented.
 */
using BellaLin.Bridgemate3.Client.Requests;
using BellaLin.Bridgemate3.Client.Responses;
using BellaLin.Bridgemate3.Infrastructure.Common;
using BellaLin.Bridgemate3.Infrastructure.Models;
using static BellaLin.Bridgemate3.Infrastructure.ValueTypes.ServerInfo;
using BM3Infrastructure.Enums;
using System.Diagnostics;
using static BellaLin.Bridgemate3.Client.Requests.SystemUpdateRequest;

namespace BellaLin.Bridgemate3.Client.Net;

public partial class Bridgemate3Communicator : BridgemateServerCommunicator
{
    /// <summary>
    /// For each session the event is initialized first, then for each section its scoring group and
    /// then the section itself. The first non-success stops everything and is returned at once,
    /// without deleting any scoring groups.
    /// </summary>
    async Task<(BridgemateServerType ServerType, ResultCode ResultCode, string? Message)> UpdateSectionsAsync (SessionListModel events)
    {
        // This return comes before the try block, so a refused access never reaches
        // ReleaseServerAccess.
        if (!await GetServerAccessAsync())
            return TimeOutResponse (ServerType, nameof (UpdateSectionsAsync));
        try
        {
            var scoringGroupIds = new List<int>();
            (ResultCode ResultCode, string Message) returnValue = (ResultCode.NotExecuted, "Not executed");
            foreach (var session in events)
            {
                returnValue = await InitializeEventLockedAsync ( session );
                if (returnValue.ResultCode != ResultCode.Success)
                    return PrependServerTypeTo (returnValue);

                foreach (var sect in session.Sections)
                {
                    // Ids are collected across all sessions. A shared id may appear twice, which
                    // does not matter to the Contains check below.
                    scoringGroupIds.Add ( sect.ScoringGroupId );
                    var scoringGroup = new ScoringGroupModel ( sect.ScoringGroupId, sect.IntendedScoringType );
                    returnValue = await InitializeScoringGroupLockedAsync ( scoringGroup );
                    if (returnValue.ResultCode != ResultCode.Success)
                        return PrependServerTypeTo (returnValue);

                    returnValue = await InitializeSectionLockedAsync ( sect );
                    if (returnValue.ResultCode != ResultCode.Success)
                        return PrependServerTypeTo (returnValue);
                }
            }

            // Any server scoring group whose id was not uploaded is deleted. The delete results
            // are ignored.
            var scoringGroups = (await _bm3ServerClient.GetScoringGroupsAsync()).Where ( grp => !scoringGroupIds.Contains ( grp.ScoringGroupId ) );
            foreach (var scoringGroup in scoringGroups)
                await _bm3ServerClient.DeleteScoringGroupAsync ( scoringGroup.ScoringGroupId );

            // On this path returnValue holds the last initialization result, which is Success.
            return PrependServerTypeTo (returnValue);
        }
        catch (Exception ex)
        {
            return ExternalErrorResponse (ServerType, ex, nameof (UpdateSectionsAsync));
        }
        finally
        {
            ReleaseServerAccess();
        }
    }

    /// <summary>
    /// Uploads all players of the movements, then puts their participations on the seats the movements
    /// give, inside a begin/end update pair that is cancelled on any exception.
    /// </summary>
    public async Task<(BridgemateServerType, ResultCode, string?)> UpdateParticipationsAsync (MovementListModel movements, SectionModelMapping sectionMapping)
    {
        if (!await GetServerAccessAsync())
            return TimeOutResponse ( ServerType, nameof ( UpdateParticipationsAsync ) );
        try
        {
            var sw = new Stopwatch();
            // The timing covers BeginUpdate and the player upload only. It stops before the
            // participations are sent.
            sw.Start();
            await BeginUpdateAsync( nameof ( UpdateParticipationsAsync ) );
            // Players are taken from every participation of every movement, with no removal of
            // duplicates.
            var players = movements.SelectMany(m => m.Participations).Select( participation => participation.Player ).ToList();
            var playerList = new PlayerListModel();
            foreach (var p in players)
                playerList.Add ( p );
            // A failed player upload does not stop the participations; its code is returned in
            // place of theirs. NoChange means no player had a real number to upload.
            var playersResult = await InitializePlayersLockedAsync(playerList).ConfigureAwait(false);

            // The distinct section letters are used only in the timing log line.
            var sectionLetterIds = movements.GroupBy( m => m.SectionLetterId ).Select( grp => grp.Key ).ToList();
            sw.Stop();

            PerformanceLogger.Debug($"Time to execute {nameof(UpdateParticipationsAsync)} for sections {string.Join(", ", sectionLetterIds)}: {sw.ElapsedMilliseconds}" );

            var returnValue = await InitializeParticipationsLockedAsync(new ParticipationsListModel(movements.SelectMany(m => m.Participations)), true);
            // A player error takes precedence. For example, players returning a failure code while
            // participations succeed still yields the players' failure.
            var result = PrependServerTypeTo ( playersResult.Code is not (ResultCode.Success or ResultCode.NoChange) ? playersResult : returnValue );
            await EndUpdateAsync ( nameof ( UpdateParticipationsAsync ) );
            return result;
        }
        catch (Exception ex)
        {
            CompositeErrorLogger.Error(ex);
            // This runs for an exception from any step, including EndUpdate, so the open update is
            // cancelled before the error response is built.
            await CancelUpdateAsync( nameof ( UpdateParticipationsAsync ) );
            return ExternalErrorResponse(ServerType, ex, nameof(UpdateParticipationsAsync));
        }
        finally
        {
            ReleaseServerAccess();
        }
    }

    public async Task<(BridgemateServerType ServerType, ResultCode ResultCode, string? Message)> UpdateRankings ()
    {
        // Performs no server access and always returns the not-implemented response.
        return NotImplementedResponse (ServerType, nameof (UpdateRankings));
    }
}
