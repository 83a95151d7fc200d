using BM3Infrastructure.Enums;
using BellaLin.Bridgemate3.Infrastructure;
using BellaLin.Bridgemate3.Infrastructure.Common;
using BellaLin.Bridgemate3.Infrastructure.Models;
using ValueTypes = BellaLin.Bridgemate3.Infrastructure.ValueTypes;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;

namespace BellaLin.Bridgemate3.Client.Net;

public partial class Bridgemate3Communicator : BridgemateServerCommunicator
{
    /// <summary>
    /// Gets everything on the server
    /// </summary>
    public async Task<(ResultCode, SessionListModel, ScoringGroupListModel)> GetFullEventAsync()
    {
        // Waits up to ClientOperationWaitTimeMs (passed to GetServerAccessAsync) for exclusive
        // access, as the callers using the default wait do. On timeout, empty lists are returned
        // with ServerIsBusy, so callers always get non-null collections.
        if (!await GetServerAccessAsync(ClientOperationWaitTimeMs)) // Wait for semaphore
        {
            CompositeErrorLogger.Warn($"{nameof(GetFullEventAsync)} failed to get server access for {ServerType}.");

            return (ResultCode.ServerIsBusy, new SessionListModel(), new ScoringGroupListModel());
        }

        try
        {
            //Get data
            var sessions = await GetSessionsAsync();
            // These reads run one after another under the access lock that was taken above; each
            // one awaits before the next starts.
            var sections = await GetSectionsAsync();
            var movements = await GetMovementsAsync();
            var boards = await GetBoardsAsync();
            var participations = await GetParticipationsAsync();
            var results = await GetBoardResultsAsync();

            // Now place sections and movements together in the correct place in the hierarchy
            foreach (var session in sessions)
            {
                // A session whose guid matches no section keeps an empty section list; a section
                // whose SessionGuid matches no session is not attached to any session, though its
                // tables are still filled in below.
                session.Sections.AddRange(sections.Where(s => s.SessionGuid == session.SessionGuid));
            }
            // Movements are grouped first by section and table, then by section, so each outer
            // group is one section and each inner group is one table in that section; a table
            // model is made only for a section/table pair that has at least one movement.
            foreach (var sectionGroupedMovements in movements.GroupBy(m => new { m.SectionLetterId, m.TableNumberId }).GroupBy(g => g.Key.SectionLetterId))
            {
                var sectionLetters = sectionGroupedMovements.Key;
                // SingleOrDefault throws if two sections share the same letters; the outer catch
                // then turns that into InternalClientError for the whole event, rather than the
                // silent skip used when no section matches.
                var sectionModel = sections.SingleOrDefault(s => s.SectionLetterId == sectionLetters);
                // A movement can exist without a section; skip it instead of crashing when reading in the event.
                if (sectionModel == null)
                {
                    CompositeErrorLogger.Warn("No section was found with sectionletters '" + sectionLetters + "'");
                    continue;
                }
                foreach (var tableGroupedMovements in sectionGroupedMovements.OrderBy(s => s.Key.TableNumberId))
                {
                    var tableNumber = tableGroupedMovements.Key.TableNumberId;
                    var newTableModel = new BridgeTableModel(sectionLetters, tableNumber);
                    sectionModel.Tables.Add(newTableModel);

                    // Rounds are added in ascending RoundId order, and tables are added in
                    // ascending table number order, so the lists built here come out sorted
                    // whatever order the server returns.
                    foreach (var movement in tableGroupedMovements.OrderBy(t => t.RoundId))
                    {
                        var roundNumber = movement.RoundId;
                        // A round with no matching board row gets an empty board list instead of
                        // null. A second row for the same section, table and round makes
                        // SingleOrDefault throw, which fails the whole read.
                        var boardIds = boards.SingleOrDefault(br => br.RoundId == roundNumber && br.TableNumberId == tableNumber && br.SectionLetterId == sectionLetters)?.BoardIds ?? [];
                        var newRoundModel = new RoundModel(sectionLetters, tableNumber, roundNumber, boardIds);
                        // Add the participations for this round and table
                        var tableParticipations = participations.Where(p => p.RoundId == movement.RoundId && p.TableNumberId == movement.TableNumberId && p.SectionLetterId == movement.SectionLetterId).ToList();
                        var roundResults = results.Where(br => br.RoundNumber == movement.RoundId && br.TableNumber == movement.TableNumberId && br.SectionLetters == movement.SectionLetterId).ToList();

                        newRoundModel.BoardModel.BoardResults = roundResults;
                        // The participations are attached to the movement before SetMovement, so
                        // the round receives a movement that already carries its participations.
                        movement.Participations = new ParticipationsListModel(tableParticipations);
                        newRoundModel.SetMovement(movement);
                        newTableModel.Rounds.Add(newRoundModel);
                    }
                }
            }

            // And finally read in the scoringgroups and add the handrecords in the right group in the hierarchy
            var scoringGroups = await GetScoringGroupsAsync();
            var handRecords = await GetHandRecordsAsync();
            foreach (var scoringGroup in scoringGroups)
            {
                // Hand records whose ScoringGroupId matches no scoring group are dropped from the
                // result.
                var sgHandRecords = handRecords.Where(hr => hr.ScoringGroupId == scoringGroup.ScoringGroupId);
                scoringGroup.HandRecords = new HandRecordListModel(sgHandRecords);

            }
            return (ResultCode.Success, sessions, scoringGroups);
        }
        catch (Exception ex)
        {
            CompositeErrorLogger.Error(ex);
            // Any failure while reading or assembling yields empty lists, never partial data. The
            // finally block still releases access on this path.
            return (ResultCode.InternalClientError, new SessionListModel(), new ScoringGroupListModel());
        }
        finally
        {
            ReleaseServerAccess();
        }
    }

    #region DeleteEvents

#if false // repeats DeleteEventsAsync of Bridgemate3Communicator.Deletion.cs
    /// <summary>
    /// Deletes the events (if a none-empty guid is provided: only those with the supplied guid(s)) asynchronous.
    /// </summary>
    /// <param name="guid">The guid of the event (if one needs to be removed), or one or more guids if you need to delete after transmitting multiple events.</param>
    /// <returns></returns>
    public async Task<(ValueTypes.ServerInfo.BridgemateServerType serverType, ResultCode resultCode, string details)> DeleteEventsAsync(string guid)
    {
        (var _, var resultCode, _) = await DeleteCurrentSessionAsync();
        if (resultCode != ResultCode.Success && resultCode != ResultCode.NoContent)
        {
            return (ServerType, resultCode, string.Empty);
        }

        (_, resultCode, _) = await DeleteScoringGroupsAsync();
        if (resultCode != ResultCode.Success)
        {
            return (ServerType, resultCode, string.Empty);
        }

        (_, resultCode, _) = await DeleteSectionsAsync();
        if (resultCode != ResultCode.Success)
        {
            return (ServerType, resultCode, string.Empty);
        }

        // A null or whitespace guid skips the session delete. A failed session delete returns its
        // code, as the deletes above do.
        if (!string.IsNullOrWhiteSpace(guid))
        {
            (_, resultCode, _) = await DeleteSessionAsync(guid);
            if (resultCode != ResultCode.Success && resultCode != ResultCode.NoContent)
            {
                return (ServerType, resultCode, string.Empty);
            }
        }

        // Local state is reset only once the server deletes have got this far; an early return
        // above leaves it untouched.
        HardResetLocalOnlyState();

        return (ServerType, ResultCode.Success, string.Empty);
    }
#endif

    #endregion

    #region Bridgemate3 Server communication: ScoringGroup

#if false // repeats InitializeScoringGroupAsync of Bridgemate3Communicator.Section.cs
    /// <summary>
    /// Initialize scoring group as an asynchronous operation.
    /// </summary>
    /// <param name="scoringGroup">The scoring group.</param>
    /// <returns>A Task result containing server type, result code, and error message</returns>
    public async Task<(ValueTypes.ServerInfo.BridgemateServerType serverType, ResultCode resultCode, string error)> InitializeScoringGroupAsync(
        ScoringGroupModel scoringGroup)
    {
        if (!await GetServerAccessAsync())
        {
            AccessFailResponse(nameof(InitializeScoringGroupAsync));
            return (ServerType, ResultCode.ServerIsBusy, ErrorMessage());
        }
        try
        {
            var result = await InitializeScoringGroupLockedAsync(scoringGroup);
            return (ServerType, result.resultCode, result.error);
        }
        finally
        {
            ReleaseServerAccess();
        }
    }
#endif
    /// <summary>
    /// The Locked variants assume the caller already holds server access and must not take it
    /// again.
    /// </summary>
    protected async Task<(ResultCode resultCode, string error)> InitializeScoringGroupLockedAsync(ScoringGroupModel scoringGroup)
    {
        return await PutScoringGroupAsync(scoringGroup.ScoringGroupId, scoringGroup.ScoringGroupMethod).ConfigureAwait(false);
    }


    /// <summary>
    /// Puts the scoring group asynchronous.
    /// </summary>
    /// <param name="sgId">The scoring group identifier.</param>
    /// <param name="sgMethod">The scoring group method.</param>
    /// <returns></returns>
    protected virtual async Task<(ResultCode resultCode, string error)> PutScoringGroupAsync(int sgId, ScoringTypes sgMethod)
    {
        var result = await _bm3ServerClient.PutScoringGroupAsync(sgId, sgMethod).ConfigureAwait(false);
        return ConvertCommunicationResult(result);
    }

    /// <summary>
    /// Gets the scoring groups asynchronous.
    /// </summary>
    /// <returns></returns>
    public async Task<ScoringGroupListModel> GetScoringGroupsAsync()
    {
        return await _bm3ServerClient.GetScoringGroupsAsync().ConfigureAwait(false);
    }

#if false // repeats DeleteScoringGroupAsync of Bridgemate3Communicator.Deletion.cs
    /// <summary>
    /// Deletes the scoring group asynchronous.
    /// </summary>
    /// <param name="scoringGroupId"></param>
    /// <returns></returns>
    public async Task<(ValueTypes.ServerInfo.BridgemateServerType serverType, ResultCode resultCode, string error)> DeleteScoringGroupAsync(int scoringGroupId)
    {
        // ServerType is captured before waiting for access and reported with the result; the busy
        // path reads it again instead.
        var serverType = ServerType;
        if (!await GetServerAccessAsync())
        {
            AccessFailResponse(nameof(DeleteScoringGroupAsync));
            return (ServerType, ResultCode.ServerIsBusy, ErrorMessage());
        }
        try
        {
            var (rc, error) = await _bm3ServerClient.DeleteScoringGroupAsync(scoringGroupId);
            return (serverType, rc, error);
        }
        finally
        {
            ReleaseServerAccess();
        }
    }
#endif
    #endregion

    #region Bridgemate3 Server communication: Section

#if false // repeats InitializeSectionAsync of Bridgemate3Communicator.Section.cs
    /// <summary>
    /// Initialize section as an asynchronous operation.
    /// </summary>
    /// <param name="section">The section.</param>
    /// <returns>A Task result containing server type, result code, and error message</returns>
    public async Task<(ValueTypes.ServerInfo.BridgemateServerType serverType, ResultCode resultCode, string error)> InitializeSectionAsync(SectionModel section)
    {
        if (!await GetServerAccessAsync())
        {
            AccessFailResponse(nameof(InitializeSectionAsync));
            return (ServerType, ResultCode.ServerIsBusy, ErrorMessage());
        }
        try
        {
            var result = await InitializeSectionLockedAsync(section);
            return (ServerType, result.resultCode, result.error);
        }
        finally
        {
            ReleaseServerAccess();
        }
    }
#endif

    protected async Task<(ResultCode resultCode, string error)> InitializeSectionLockedAsync(SectionModel section)
    {
        return await PutSectionAsync(section.SessionGuid, section.SectionLetterId, section.SectionName,
            section.ScoringGroupId, section.MovingGroupId, section.Winners, section.GameType,
            section.HideCombiForBridgemate3, section.IsCombiSection, section.UsesCombiSection,
            section.CombinedSectionDirection).ConfigureAwait(false);
    }

    protected virtual async Task<(ResultCode resultCode, string error)> PutSectionAsync(string guid, string sectionLetterId,
        string sectionName, int scoringGroupId, int movingGroupId, WinnersType winners, GameTypes gameType,
        bool hideCombiStatus, bool combinedFlag, string combinedSectionLetterId, B3I_Direction combinedSectionDirection)
    {
        var result = await _bm3ServerClient.PutSectionAsync(guid, sectionLetterId, sectionName, scoringGroupId, movingGroupId,
                winners, gameType, hideCombiStatus, combinedFlag, combinedSectionLetterId, combinedSectionDirection)
            .ConfigureAwait(false);
        return ConvertCommunicationResult(result);
    }

    /// <summary>
    /// Gets the sections asynchronous.
    /// </summary>
    /// <returns></returns>
    public async Task<SectionListModel> GetSectionsAsync()
    {
        return await _bm3ServerClient.GetSectionsAsync().ConfigureAwait(false);
    }

    /// <summary>
    /// Deletes the section asynchronous.
    /// </summary>
    /// <param name="sectionLetterId"></param>
    /// <returns></returns>
    public async Task<(ResultCode resultCode, string details)> DeleteSectionAsync(string sectionLetterId)
    {
        // Unlike the other deletes, this one takes no server access, so the caller must hold it.
        var result = await _bm3ServerClient.DeleteSectionAsync(sectionLetterId).ConfigureAwait(false);
        return ConvertCommunicationResult(result);
    }
    #endregion

    #region Bridgemate3 Server communication: Tables

#if false // repeats InitializeBridgeTableAsync of Bridgemate3Communicator.Initialization.cs
    /// <summary>
    /// Initialize bridge table as an asynchronous operation.
    /// </summary>
    /// <param name="table">The table.</param>
    /// <returns>A Task result containing server type, result code, and error message</returns>
    public async Task<(ValueTypes.ServerInfo.BridgemateServerType serverType, ResultCode resultCode, string error)> InitializeBridgeTableAsync(BridgeTableModel table)
    {
        if (!await GetServerAccessAsync())
        {
            AccessFailResponse(nameof(InitializeBridgeTableAsync));
            return (ServerType, ResultCode.ServerIsBusy, ErrorMessage());
        }
        try
        {
            var result = await InitializeBridgeTableLockedAsync(table);
            return (ServerType, result.resultCode, result.error);
        }
        finally
        {
            ReleaseServerAccess();
        }
    }
#endif
    protected async Task<(ResultCode resultCode, string error)> InitializeBridgeTableLockedAsync(BridgeTableModel table)
    {
        var result = await _bm3ServerClient.PutBridgeTableAsync(table).ConfigureAwait(false);
        return ConvertCommunicationResult(result);
    }

    /// <summary>
    /// Tables are sent in requests limited by the 1024 value passed here. A rejection that says the
    /// tables already exist counts as success, so sending the same tables again is harmless.
    /// </summary>
    protected async Task<(ResultCode resultCode, string error)> InitializeBridgeTablesLockedAsync(IEnumerable<BridgeTableModel> tables)
    {
        // Limit number of bytes sent per request
        var result = await _bm3ServerClient.PutMultipleBridgeTablesAsync(new BridgeTableListModel(tables), 1024).ConfigureAwait(false);
        if (result.Item1 != CommunicationResult.Success && BM3.IsExistingBridgeTableRejection(result.Item2))
        {
            DebugLogger.Debug("The server already has these bridge tables. " + result.Item2);
            return SuccessResponse(nameof(InitializeBridgeTablesLockedAsync));
        }

        return ConvertCommunicationResult(result);
    }

    /// <summary>
    /// Returns null when access cannot be had, when the table is not found, or on any error,
    /// including the argument checks below, since they throw inside the try. Callers cannot tell
    /// these cases apart.
    /// </summary>
    public async Task<BridgeTableModel?> GetTableDomainDataForTable(string sectionLetterId, int tableNumberId)
    {
        if (!await GetServerAccessAsync())
        {
            return null;
        }
        try
        {
            if (string.IsNullOrWhiteSpace(sectionLetterId))
            {
                // Argument checks run only after access is taken; the exception is caught below
                // and the finally block still releases access.
                throw new ArgumentNullException(nameof(sectionLetterId));
            }
            if (tableNumberId < 1)
            {
                throw new ArgumentOutOfRangeException(nameof(tableNumberId));
            }

            var tables = await GetBridgeTablesAsync(sectionLetterId, tableNumberId).ConfigureAwait(false);
            var table = tables.SingleOrDefault(); // There can be only one with this section/tablenumber
            if (table == null)
            {
                return null;
            }

            var movements = await GetMovementsAsync(sectionLetterId, tableNumberId).ConfigureAwait(false);
            // The rounds are rebuilt from the movements of this table only, and each round's
            // boards are then fetched with one request per round.
            table.Rounds = new RoundListModel(movements);

            foreach (var round in table.Rounds)
            {
                var boards = await GetBoardsAsync(sectionLetterId, tableNumberId, round.RoundId).ConfigureAwait(false);
                // A round with no board row gets a null BoardModel here, unlike the full event
                // read, which uses an empty board list.
                round.BoardModel = boards.SingleOrDefault(); // There can be only one with this section/table/round-number
            }

            return table;
        }
        catch (Exception ex)
        {
            CompositeErrorLogger.Error(ex);
            return null;
        }
        finally
        {
            ReleaseServerAccess();
        }
    }

    /// <summary>
    /// Gets the bridge tables asynchronous.
    /// </summary>
    /// <param name="sectionLetterId"></param>
    /// <param name="tableNumberId"></param>
    /// <returns></returns>
    public async Task<BridgeTableListModel> GetBridgeTablesAsync(string? sectionLetterId = "", int? tableNumberId = null)
    {
        return await _bm3ServerClient.GetBridgeTablesAsync(sectionLetterId, tableNumberId).ConfigureAwait(false);
    }
    #endregion

    #region Bridgemate3 Server communication: Bridgemates

    /// <summary>
    /// Null arguments widen the reset scope; they are handed to the client unchanged. The
    /// terminals' state is reset, but the event data on the server is kept.
    /// </summary>
    public override async Task<(ValueTypes.ServerInfo.BridgemateServerType, ResultCode, string)> ResetBridgemateAsync(
        string? sectionLetterId = null, int? tableNumberId = null, B3I_Direction? direction = null)
    {
        var serverType = ServerType;

        if (!await GetServerAccessAsync())
        {
            AccessFailResponse(nameof(ResetBridgemateAsync));
            return (serverType, ResultCode.ServerIsBusy, ErrorMessage());
        }
        try
        {
            var results = await _bm3ServerClient.ResetBridgematesAsync(sectionLetterId, tableNumberId, direction);

            return (serverType, results.resultCode, results.details);
        }
        finally
        {
            ReleaseServerAccess();
        }
    }

    public override async Task<(ValueTypes.ServerInfo.BridgemateServerType, ResultCode, string)> ResetSettingsOnBridgemateAsync(
        string? sectionLetterId = null, int? tableNumberId = null, B3I_Direction? direction = null)
    {
        var serverType = ServerType;

        if (!await GetServerAccessAsync())
        {
            AccessFailResponse(nameof(ResetSettingsOnBridgemateAsync));
            return (serverType, ResultCode.ServerIsBusy, ErrorMessage());
        }
        try
        {
            var results = await _bm3ServerClient.ResetBridgematesSettingsAsync(sectionLetterId, tableNumberId, direction);

            return (serverType, results.resultCode, results.details);
        }
        finally
        {
            ReleaseServerAccess();
        }
    }

#if false // repeats DeleteBridgeTableAsync of Bridgemate3Communicator.Deletion.cs
    /// <summary>
    /// Deletes the bridge table(s) asynchronous.
    /// </summary>
    /// <param name="sectionLetterId">The section letter identifier.</param>
    /// <param name="tableNumberId">The table number identifier.</param>
    /// <returns></returns>
    public async Task<(ValueTypes.ServerInfo.BridgemateServerType serverType, ResultCode resultCode, string error)> DeleteBridgeTableAsync(string sectionLetterId, int? tableNumberId = null)
    {
        if (!await GetServerAccessAsync())
        {
            AccessFailResponse(nameof(DeleteBridgeTableAsync));
            return (ServerType, ResultCode.ServerIsBusy, ErrorMessage());
        }

        try
        {
            var (resultCode, error) = await _bm3ServerClient.DeleteBridgeTableAsync(sectionLetterId, tableNumberId).ConfigureAwait(false);
            return (ServerType, resultCode, error);
        }
        finally
        {
            ReleaseServerAccess();
        }
    }
#endif

#if false // repeats DeleteRoundAsync of Bridgemate3Communicator.Deletion.cs
    /// <summary>
    /// Deletes one round of with specified number at a specified area, or specified section and table.
    /// </summary>
    /// <param name="fromRoundNumber"></param>
    /// <param name="sectionLetterId"></param>
    /// <param name="tableNumberId"></param>
    /// <param name="deleteConsecutiveRounds"></param>
    /// <returns></returns>
    public async Task<(ValueTypes.ServerInfo.BridgemateServerType serverType, ResultCode resultCode, string error)> DeleteRoundAsync(int fromRoundNumber, string sectionLetterId, int? tableNumberId = null, bool deleteConsecutiveRounds = false)
    {
        // With deleteConsecutiveRounds set, the rounds after fromRoundNumber are included as well;
        // a null tableNumberId widens the delete to the whole section.
        if (!await GetServerAccessAsync())
        {
            AccessFailResponse(nameof(DeleteRoundAsync));
            return (ServerType, ResultCode.ServerIsBusy, ErrorMessage());
        }
        try
        {
            var (resultCode, error) = await _bm3ServerClient.DeleteRoundAsync(fromRoundNumber, sectionLetterId, tableNumberId, deleteConsecutiveRounds).ConfigureAwait(false);
            return (ServerType, resultCode, error);
        }
        finally
        {
            ReleaseServerAccess();
        }
    }
#endif
    #endregion

    #region Bridgemate3 Server communication: Boards

    /// <summary>
    /// Expects the caller to hold server access; the round's BoardIds are sent as they are.
    /// </summary>
    protected async Task<(ResultCode resultCode, string error)> InitializeBoardsLockedAsync(RoundModel round)
    {
        return await PutBoardAsync(round.SectionLetterId, round.TableNumberId, round.RoundId, round.BoardModel.BoardIds).ConfigureAwait(false);
    }
    #endregion
}
