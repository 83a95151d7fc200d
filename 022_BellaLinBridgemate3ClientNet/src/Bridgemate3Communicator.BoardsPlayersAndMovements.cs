using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using BM3Infrastructure.Enums;
using BellaLin.Bridgemate3.Infrastructure.Common;
using BellaLin.Bridgemate3.Infrastructure.Interfaces;
using BellaLin.Bridgemate3.Infrastructure.Models;
using static BellaLin.Bridgemate3.Infrastructure.ValueTypes.ServerInfo;
using BellaLin.Framework.Net5.Extensions;

namespace BellaLin.Bridgemate3.Client.Net;

public partial class Bridgemate3Communicator : BridgemateServerCommunicator, IServerCommunication
{
    protected virtual async Task<(ResultCode Code, string Message)> PutBoardAsync(string sectionLetterId, int tableNumberId, int roundId, List<int> bd)
    {
        var (code, msg) = await _bm3ServerClient.PutBoardAsync(sectionLetterId, tableNumberId, roundId, bd).ConfigureAwait(false);
        return ConvertCommunicationResult((code, msg));
    }

    protected virtual async Task<(ResultCode Code, string Message)> PutMultipleBoardsAsync(BoardListModel boardModels)
    {
        // 1024 is handed to the server client with the whole board list, as it is for the bulk
        // player and movement uploads.
        var (code, msg) = await _bm3ServerClient.PutMultipleBoardsAsync(boardModels, 1024).ConfigureAwait(false);
        return ConvertCommunicationResult((code, msg));
    }

    public async Task<BoardListModel> GetBoardsAsync(string sectionLetterId = "", int? tableNumberid = default, int? roundId = default) =>
        await _bm3ServerClient.GetBoardsAsync(sectionLetterId, tableNumberid, roundId).ConfigureAwait(false);

    protected async Task<(ResultCode Code, string Message)> DeleteBoardsAsync(string sectionLetterId = "", int? tableNumber = default,
        int? roundNumber = default, int? boardNumber = default, bool deleteSubsequentRounds = false)
    {
        var (code, msg) = await _bm3ServerClient.DeleteBoard(sectionLetterId, tableNumber, roundNumber, deleteSubsequentRounds, boardNumber)
            .ConfigureAwait(false);

        return ConvertCommunicationResult((code, msg));
    }

#if false // repeats InitializeBoardResultsAsync of Bridgemate3Communicator.Initialization.cs
    public virtual async Task<(BridgemateServerType serverType, ResultCode Code, string Message)> InitializeBoardResultsAsync(List<TwinnedBoardResult> twinnedResults)
    {
        // Twinned results are flattened into individual models before the bulk upload, the reverse
        // of the grouping done when reading.
        var results = TwinnedBoardResult.FlattenToModelList(twinnedResults);
        var (code, msg) = await _bm3ServerClient.PutMultipleBoardResultAsync(results).ConfigureAwait(false);
        // The server code is converted with ConvertCommunicationResult, as in the other upload
        // methods.
        var (resultCode, resultMsg) = ConvertCommunicationResult((code, msg));
        return (ServerType, resultCode, resultMsg);
    }
#endif

    public async Task<List<TwinnedBoardResult>> GetBoardResultsAsync(string sectionLetters = "", int? tableNumber = default,
        int? roundNumber = default, int? boardNumber = default)
    {
        // Errors while reading or pairing results are logged and give an empty list, so callers
        // see a failure the same way as no results.
        try
        {
            var results = await _bm3ServerClient.GetBoardResultsAsync(sectionLetters, tableNumber, roundNumber, boardNumber).ConfigureAwait(false);
            // Results come back from the server per seat and are grouped into twinned pairs here.
            return TwinnedBoardResult.CreateFromLinkedPairs(results);
        }
        catch (Exception e)
        {
            CompositeErrorLogger.Error(e);
            return new List<TwinnedBoardResult>();
        }
    }

    public async Task<(ResultCode Code, string Message)> DeleteBoardResultAsync(string sectionLetters = "", int? tableNumber = default,
        int? roundNumber = default, int? boardNumber = default, bool deleteSubsequent = false)
    {
        // The public delete takes the server-access lock; the Locked variant below expects the
        // caller to hold it already.
        if (!await GetServerAccessAsync())
        {
            return TimeOutResponse(nameof(DeleteBoardResultAsync));
        }

        try
        {
            return await DeleteBoardResultLockedAsync(sectionLetters, tableNumber, roundNumber, boardNumber, deleteSubsequent);

        }
        catch (Exception e)
        {

            return ExternalErrorResponse(e, nameof(DeleteBoardResultAsync));
        }
        finally
        {
            // Access is released in finally, so a timeout or exception never leaves the lock held.
            ReleaseServerAccess();
        }
    }

    protected async Task<(ResultCode Code, string Message)> DeleteBoardResultLockedAsync(string sectionLetters = "", int? tableNumber = default,
        int? roundNumber = default, int? boardNumber = default, bool deleteSubsequent = false)
    {
        var (code, msg) = await _bm3ServerClient.DeleteBoardResultAsync(sectionLetters, tableNumber, roundNumber, boardNumber, deleteSubsequent);
        return ConvertCommunicationResult((code, msg));
    }

    public async Task<(ResultCode Code, string Message)> SetEmptyResultsToNotPlayed(string sectionLetterId = "", int? tableNumberId = default, int? roundNumberId = default,
        int? boardNumberId = default)
    {
        // The whole scan and fill runs under the server-access lock, so no other locked operation
        // can change results between the read and the write; if the lock is not obtained, nothing
        // is read or written.
        if (!await GetServerAccessAsync())
        {
            return TimeOutResponse(nameof(SetEmptyResultsToNotPlayed));
        }

        try
        {
            var boards = (await _bm3ServerClient.GetBoardsAsync(sectionLetterId, tableNumberId, roundNumberId))
                .Where(b => !boardNumberId.HasValue || b.BoardIds.Contains(boardNumberId.Value))
                .SelectMany(b => (boardNumberId.HasValue ? [boardNumberId.Value] : b.BoardIds).Select(number => (b, number)));

            foreach (var (board, boardNumber) in boards)
            {
                // Results are fetched one board number at a time: the one given, or with none given
                // each board number of the table and round.
                var scores = await _bm3ServerClient.GetBoardResultsAsync(board.SectionLetterId, board.TableNumberId, board.RoundId, boardNumber);
                // Only a table and round with no score at all for the board gets not-played
                // results; a board that already has any result is left untouched, so repeated
                // calls add nothing twice.
                if (!scores.Any())
                {
                    var movements = await _bm3ServerClient.GetMovementsAsync(board.SectionLetterId, board.TableNumberId, board.RoundId);
                    // Exactly one Scoreboard movement must exist for the table and round, because
                    // its pair numbers go on the not-played results; none or several make Single
                    // throw, which ends the whole run through the catch.
                    var movement = movements.Single(mov => mov.Moment == B3I_Moment.Scoreboard);

                    var result = BoardResultModel.CreateNotPlayedResults(board.SectionLetterId, board.TableNumberId, board.RoundId, boardNumber,
                        movement.PairNorthSouth, movement.PairEastWest, B3I_Source.SystemEmpty);
                    foreach (var r in result)
                    {
                        // Results are written one at a time, and the first failure returns at
                        // once, so results already written for earlier boards stay on the server.
                        var ret = await _bm3ServerClient.PutBoardResultAsync(r);
                        if (ret.Code != CommunicationResult.Succeeded)
                        {
                            return (ResultCode.Failed, ret.Message);
                        }
                    }
                }
            }

            // NoChange is returned even when not-played results were written; only a failed write
            // reports Failed.
            return (ResultCode.NoChange, "");
        }
        catch (Exception e)
        {
            return ExternalErrorResponse(e, nameof(SetEmptyResultsToNotPlayed));
        }
        finally
        {
            ReleaseServerAccess();
        }
    }

    // --- Player methods ---

#if false // repeats UploadExternalPlayerData of Bridgemate3Communicator.UpdateServer.cs
    public async Task<(BridgemateServerType serverType, ResultCode Code, string Message)> UploadExternalPlayerData(List<PlayerModel> players, bool clearFirst)
    {
        const int batchSize = 100;

        // Clearing happens before any upload, and a failed clear stops the upload, so a failed
        // clear never leaves old and new player lists mixed.
        if (clearFirst)
        {
            var (clearCode, clearMsg) = await DeleteAllPlayersAsync();
            if (clearCode == ResultCode.Failed)
            {
                return (ServerType, clearCode, clearMsg);
            }
        }

        int total = players.Count;
        // Players are sent in chunks of at most batchSize; 250 players go out as 100, 100 and 50.
        for (int offset = 0; offset < total; offset += batchSize)
        {
            int count = Math.Min(batchSize, total - offset);
            var batch = players.GetRange(offset, count);
            // The outcome of each batch is not checked, so the method reports NoChange whether or
            // not any batch was stored.
            await _bm3ServerClient.PutExternalPlayerDataAsync(batch, tryHarder: true).ConfigureAwait(false);
        }

        return (ServerType, ResultCode.NoChange, "");
    }
#endif

    public override async Task<List<PlayerModel>> GetPlayersAsync(int? singlePageNumber = null, int? customNumberOfPlayers = null)
    {
        // Reading players waits at most 3000 for server access, and a timeout gives an empty list,
        // so callers cannot tell a timeout from an empty player store.
        if (!await GetServerAccessAsync(3000))
        {
            return new List<PlayerModel>();
        }
        try
        {
            var result = await _bm3ServerClient.GetPlayersAsync("", singlePageNumber, customNumberOfPlayers);
            return result.ToList();
        }
        catch (Exception e)
        {
            // Errors are logged and turned into an empty list, so a failed read looks the same as
            // having no players.
            CompositeErrorLogger.Error(e);
            return new List<PlayerModel>();
        }
        finally
        {
            ReleaseServerAccess();
        }
    }

#if false // repeats InitializePlayersAsync of Bridgemate3Communicator.Section.cs
    public async Task<(BridgemateServerType serverType, ResultCode Code, string Message)> InitializePlayersAsync(PlayerListModel players)
    {
        var (code, msg) = await InitializePlayersLockedAsync(players);
        return (ServerType, code, msg);
    }
#endif

    protected async Task<(ResultCode Code, string Message)> InitializePlayersLockedAsync(PlayerListModel players)
    {
        return await PutMultiplePlayersLockedAsync(players);
    }

    protected async Task<(ResultCode Code, string Message)> InitializePlayerLockedAsync(PlayerModel player)
    {
        // Players without a real membership number are skipped with a warning, and the result is
        // NoChange rather than Failed, so callers do not treat this as an error.
        if (!PlayerNumberRules.IsEligibleForPlayerStore(player))
        {
            NameLogger.Warn($"Player '{player}' has a generated or empty number and is not uploaded to the BM3 Players database.");
            return (ResultCode.NoChange, "Player not eligible for the Players database.");
        }

        // Null name or country fields are sent as empty strings.
        return await PutPlayerAsync(
            player.PlayerNumberId,
            player.FirstName ?? string.Empty,
            player.LastName ?? string.Empty,
            player.CountryCode ?? string.Empty).ConfigureAwait(false);
    }

    /// <summary>
    /// Skipped players are counted only for the warning; the returned list holds the eligible
    /// players in their original order.
    /// </summary>
    private static PlayerListModel FilterPlayersForStore(IEnumerable<PlayerModel> players)
    {
        // The input is copied to a list once so that it is enumerated only once for both the count
        // and the filter.
        var source = players.ToList();
        var eligible = source.Where(PlayerNumberRules.IsEligibleForPlayerStore).ToList();
        if (eligible.Count < source.Count)
        {
            NameLogger.Warn($"{source.Count - eligible.Count} player(s) with a generated or empty number are not uploaded to the BM3 Players database.");
        }

        return new PlayerListModel(eligible);
    }

    protected async Task<(ResultCode Code, string Message)> PutPlayerAsync(
        string playerNumberId,
        string playerFirstName,
        string playerLastName,
        string playerCountryCode)
    {
        var (code, msg) = await _bm3ServerClient.PutPlayerAsync(playerNumberId, playerFirstName, playerLastName, playerCountryCode).ConfigureAwait(false);
        return ConvertCommunicationResult((code, msg));
    }

    protected async Task<(ResultCode Code, string Message)> PutMultiplePlayersLockedAsync(PlayerListModel players)
    {
        var playersForStore = FilterPlayersForStore(players);
        // When no player is eligible, the server is not called at all.
        if (playersForStore.Count == 0)
        {
            return (ResultCode.NoChange, "No players eligible for the Players database.");
        }

        var (code, msg) = await _bm3ServerClient.PutMultiplePlayersAsync(playersForStore, 1024).ConfigureAwait(false);
        return ConvertCommunicationResult((code, msg));
    }

    public async Task<PlayerListModel> GetPlayersAsync(string playerNumberId = "")
    {
        return await _bm3ServerClient.GetPlayersAsync(playerNumberId).ConfigureAwait(false);
    }

    public async Task<PlayerModel> GetPlayerAsync(string playerNumberId)
    {
        return (await _bm3ServerClient.GetPlayersAsync(playerNumberId).ConfigureAwait(false)).SingleOrDefault();
    }

    public async Task<PlayerModel> GetPlayerByGeneratedKeyAsync((string sectionLetters, int tableNumber, B3I_Direction position, int roundNumberForStartOfMovement) key)
    {
        // A round number of 0 is treated as round 1, the start of the movement.
        var participation = (await GetParticipationsAsync(key.sectionLetters, key.tableNumber,
                key.roundNumberForStartOfMovement == 0 ? 1 : key.roundNumberForStartOfMovement).ConfigureAwait(false))
            .SingleOrDefault(p => p.Position == key.position);

        // If no participation matches the seat, the result is null instead of a player lookup with
        // no number.
        return participation is null ? null : (await GetPlayersAsync(participation.PlayerNumberId).ConfigureAwait(false))!.SingleOrDefault();
    }

#if false // repeats DeleteAllPlayersAsync of Bridgemate3Communicator.Internal.cs
    public override async Task<(BridgemateServerType serverType, ResultCode Code, string Message)> DeleteAllPlayersAsync()
    {
        BridgemateServerCommunicator.NameLogger.Info("Bridgemate3.DeletePlayers");
        var (code, msg) = await DeletePlayersLockedAsync();

        return (ServerType, code, msg);
    }
#endif

#if false // repeats DeletePlayerAsync of Bridgemate3Communicator.Deletion.cs
    public override async Task<(BridgemateServerType serverType, ResultCode Code, string Message)> DeletePlayerAsync(string playerNumberId)
    {
        var (code, msg) = await DeletePlayersLockedAsync(playerNumberId: playerNumberId);
        return (ServerType, code, msg);
    }
#endif

    protected async Task<(ResultCode Code, string Message)> DeletePlayersLockedAsync(string playerNumberId = "")
    {
        var (code, msg) = await _bm3ServerClient.DeletePlayersAsync(playerNumberId).ConfigureAwait(false);

        return ConvertCommunicationResult((code, msg));
    }

    public override async Task<int> GetTotalNumberOfPlayersAsync()
    {
        BridgemateServerCommunicator.DebugLogger.Debug("Bridgemate3Communicator.GetTotalNumberOfPlayersAsync");
        return await _bm3ServerClient.GetTotalNumberOfPlayersAsync().ConfigureAwait(false);
    }

    // --- Movement methods ---

    protected async Task<(ResultCode Code, string Message)> InitializeMultipleMovementsLockedAsync(MovementListModel movements)
    {
        var (code, msg) = await _bm3ServerClient.PutMultipleMovementsAsync(movements, 1024).ConfigureAwait(false);
        return ConvertCommunicationResult((code, msg));
    }

    protected async Task<(ResultCode Code, string Message)> InitializeMovementLockedAsync(MovementModel movement)
    {
        return await PutMovementAsync(
            movement.SectionLetterId, movement.TableNumberId, movement.RoundId,
            movement.Moment, movement.PairNorthSouth, movement.PairEastWest,
            movement.North, movement.South, movement.East, movement.West,
            movement.TeamNS, movement.TeamEW,
            movement.TeamOpponentSection ?? string.Empty,
            movement.TeamOpponentTable.ToInteger(),
            movement.TeamOpponentRound.ToInteger()).ConfigureAwait(false);
    }

    protected virtual async Task<(ResultCode Code, string Message)> PutMovementAsync(string sectionLetterId, int tableNumberId,
        int roundId, B3I_Moment moment, int pairNorthSouth, int pairEastWest,
        int? north, int? south, int? east, int? west, int teamNS, int teamEW, string teamOpponentSection, int teamOpponentTable, int teamOpponentRound)
    {
        var (code, msg) = await _bm3ServerClient.PutMovementAsync(sectionLetterId, tableNumberId, roundId, moment, pairNorthSouth, pairEastWest,
            north, south, east, west, teamNS, teamEW, teamOpponentSection, teamOpponentTable, teamOpponentRound).ConfigureAwait(false);
        return ConvertCommunicationResult((code, msg));
    }

    public async Task<MovementListModel> GetMovementsAsync(string sectionLetterId = "", int? tableNumberId = default, int? roundId = default)
    {
        return await _bm3ServerClient.GetMovementsAsync(sectionLetterId, tableNumberId, roundId);
    }

#if false // repeats DeleteMovementAsync of Bridgemate3Communicator.Deletion.cs
    public async Task<(BridgemateServerType serverType, ResultCode Code, string Message)> DeleteMovementAsync(int startingFromRound,
        string sectionLetterId = "", int? tableNumberId = default, bool subsequentDelete = true)
    {
        // This public method calls the Locked variant directly, without taking server access
        // itself.
        var (code, msg) = await DeleteMovementLockedAsync(startingFromRound, sectionLetterId, tableNumberId, subsequentDelete);
        return (ServerType, code, msg);
    }
#endif

    protected async Task<(ResultCode Code, string Message)> DeleteRoundLockedAsync(int startingFromRound, string sectionLetterId = "",
        int? tableNumberId = default, bool subsequentDelete = true)
    {
        var (code, msg) = await _bm3ServerClient.DeleteRoundAsync(sectionLetterId, tableNumberId, startingFromRound, subsequentDelete).ConfigureAwait(false);
        return ConvertCommunicationResult((code, msg));
    }

    protected async Task<(ResultCode Code, string Message)> DeleteMovementLockedAsync(int startingFromRound, string sectionLetterId = "",
        int? tableNumberId = default, bool subsequentDelete = true)
    {
        var (code, msg) = await _bm3ServerClient.DeleteMovementAsync(sectionLetterId, tableNumberId, startingFromRound, subsequentDelete).ConfigureAwait(false);
        return ConvertCommunicationResult((code, msg));
    }

    // --- Participation methods ---

    public override async Task<List<ParticipationModel>> GetParticipationsAsync(string sectionLetters)
    {
        return (await _bm3ServerClient.GetParticipationsAsync(sectionLetters)).ToList();
    }

    public async Task<(ResultCode Code, string Message)> InitializeParticipationsAsync(ParticipationsListModel participations, bool deleteExisting)
    {
        // Participations are written under the server-access lock, and a timeout returns before
        // anything is deleted or uploaded.
        if (!await GetServerAccessAsync())
        {
            return TimeOutResponse(nameof(InitializeParticipationsAsync));
        }

        try
        {
            // With deleteExisting set, existing participations may be removed before the new ones
            // are written, so both steps happen under one hold of the lock.
            return await InitializeParticipationsLockedAsync(participations, deleteExisting);
        }
        catch (Exception e)
        {
            return ExternalErrorResponse(e, nameof(InitializeParticipationsAsync));
        }
        finally
        {
            ReleaseServerAccess();
        }
    }
}
