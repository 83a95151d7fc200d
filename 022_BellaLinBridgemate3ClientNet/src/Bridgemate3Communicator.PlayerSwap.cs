using System;
using System.Diagnostics;
using System.Linq;
using System.Collections.Generic;
using System.Threading.Tasks;

using BM3Infrastructure.Enums;

using BellaLin.Bridgemate3.Infrastructure.Common;
using BellaLin.Bridgemate3.Infrastructure.Interfaces;
using BellaLin.Bridgemate3.Infrastructure.Models;
using static BellaLin.Bridgemate3.Infrastructure.ValueTypes.ServerInfo;

using BellaLin.Framework.Net5.Extensions;

using CommErrCode = BM3Infrastructure.Enums.CommunicationResult;

namespace BellaLin.Bridgemate3.Client.Net
{
    public partial class Bridgemate3Communicator : BridgemateServerCommunicator, IBridgemateServer
    {
        #region IBridgemateServer members

        /// <summary>
        /// Swap two players sitting as NS- or EW-pair (watch out! One player per call)
        /// </summary>
        /// <param name="sectionLetters"> Section of the tables that should be updated</param>
        /// <param name="tableNumber"> Number of the table that should be updated, if null all tables are updated</param>
        /// <param name="roundNumber"> Number of the round that should be updated, if null all rounds are updated</param>
        /// <param name="scoringSide">Indication which pair (E-W or N-S) should be swapped</param>
        /// <returns> result of resync</returns>
        public async Task<(BridgemateServerType, ResultCode, string)> SwapPlayersAsync(
            string sectionLetters,
            int tableNumber,
            int roundNumber,
            B3I_ScoringSide scoringSide)
        {
            DebugLogger.Debug($@"{nameof(Bridgemate3Communicator)}.{nameof(SwapPlayersAsync)}({nameof(sectionLetters)}: {sectionLetters}, {nameof(tableNumber)}: {tableNumber}, {nameof(roundNumber)}: {roundNumber}, {nameof(scoringSide)}: {scoringSide})");
            // Server access must be obtained before any call; if it cannot be had, a time-out
            // response is returned and nothing on the server changes.
            if (!await GetServerAccessAsync(null, nameof(SwapPlayersAsync)))
            {
                return TimeOutResponse(ServerType, nameof(SwapPlayersAsync));
            }

            try
            {
                return PrependServerTypeTo(await SwapPlayersLocked(sectionLetters, tableNumber, roundNumber, scoringSide));
            }
            catch (Exception exception)
            {
                // Any exception from the client or reader becomes an external error response
                // instead of propagating to the caller.
                return ExternalErrorResponse(ServerType, exception, nameof(SwapPlayersAsync));
            }
            finally
            {
                // Server access is released on every exit path, including the early success return
                // and any exception.
                ReleaseServerAccess();
            }
        }

        /// <summary>The swap itself; the caller holds server access.</summary>
        private async Task<(ResultCode, string)> SwapPlayersLocked(string sectionLetters, int tableNumber, int roundNumber, B3I_ScoringSide scoringSide)
        {
            //determine the directions that are affected depending on the scoringSide
            var directions = (scoringSide == B3I_ScoringSide.NS)
                ? new List<B3I_Direction> { B3I_Direction.N, B3I_Direction.S, }
                : new List<B3I_Direction> { B3I_Direction.E, B3I_Direction.W, };

            //get relevant participation data
            var currentParticipations =
                await _bm3ServerClient.GetParticipationsAsync(sectionLetters, tableNumber, roundNumber);

            //take the assigned players currently seated in the given directions
            var swappedPlayers =
                directions
                .Select(direction => GetParticipation(currentParticipations, tableNumber, direction))
                .Where(participation => participation is not null && !(participation.PlayerNumberId.IsNullOrWhiteSpace()))
                .Select(participation => participation.PlayerNumberId)
                .ToList();

            //quit right away when no players in scoring pair seats were found
            if (!swappedPlayers.Any())
            {
                // An empty pair seat is not an error: with no players assigned in the two
                // directions there is nothing to swap, so success is returned.
                return SuccessResponse(nameof(SwapPlayersAsync));

            }

            // Starts as success with an empty message; each HandleIntermediateOutcome call
            // receives the outcome so far and returns the one carried forward.
            var outcome = (ResultCode.Success, "");

            //remove each player fully from section
            const string Remove = "removing player ";
            // The doubled braces leave a literal {0} in the text, which string.Format then
            // fills with the player id, e.g. "removing player {0} from the section".
            var removalFromSection = $"{Remove}{{0}} from the section";
            foreach (var player in swappedPlayers)
            {
                // Each player is deleted from the whole section, not only from this table and
                // round, so the delete passes no table or round.
                var removal =
                    await _bm3ServerClient
                        .DeleteParticipationAsync(sectionLetters, playerNumberId: player)
                        .ConfigureAwait(false);
                // The outcome is threaded through every call, so one failed delete does not
                // stop the loop; the remaining players are still removed and re-seated.
                outcome = HandleIntermediateOutcome(string.Format($"{removalFromSection}", player), removal, outcome, sectionLetters, tableNumber, roundNumber);
            }

            //re-seat each players in their new direction
            var swappedParticipations = DataReader
                .GetParticipationsForSection(sectionLetters: sectionLetters)
                .Where(participation => swappedPlayers.Contains(participation.PlayerNumberId))
                .ToList();

            // The re-seat data is read again from DataReader after the deletes, so each seat
            // posted back is whatever that reader now holds for the swapped players, not the
            // seats taken from the server's participation list.
            foreach (var participation in swappedParticipations)
            {
                var reseatingPlayer =
                    $"re-seating player {participation.PlayerNumberId} on " +
                    $"{participation.SectionLetterId}{participation.TableNumberId}-{participation.Position} " +
                    $"in round {participation.RoundId}";

                // Participations are put back one at a time, so a failed put leaves only part
                // of the pair re-seated, while both players were already removed.
                var reSeated = (await _bm3ServerClient
                    .PutParticipationByModelAsync(participation)
                    .ConfigureAwait(false));

                outcome = HandleIntermediateOutcome(reseatingPlayer, reSeated, outcome, sectionLetters,  tableNumber, roundNumber);
            }

            // On success the standard success response is returned; otherwise the
            // carried-forward code and message are returned with this server's type.
            return (outcome.Item1 == ResultCode.Success)
                ? SuccessResponse(nameof(SwapPlayersAsync))
                : outcome;
        }
        #endregion

        #region IServerCommunication members

        /// <summary>
        /// <see cref="IServerCommunication.UnregisterServer"/>
        /// </summary>
        /// <param name="clubId"><see cref="IServerCommunication.UnregisterServer(string, string)"/></param>
        /// <param name="verificationCode"><see cref="IServerCommunication.UnregisterServer(string, string)"/></param>
        /// <returns><see cref="IServerCommunication.UnregisterServer(string, string)"/></returns>
        public async Task<(BridgemateServerType, ResultCode, string)> UnregisterServer(
            string clubId,
            string verificationCode)
        {
            var result = await _bm3ServerClient.UnregisterServer(clubId, verificationCode);
            return
                PrependServerTypeTo(ConvertCommunicationResult(result));
        }

        #endregion

        #region IWebServerAccess
        public override async Task<(BridgemateServerType, ResultCode, string)> UpdateBoardResultsAsync(List<TwinnedBoardResult> boardResults)
        {
            DebugLogger.Trace($"Enter {nameof(UpdateBoardResultsAsync)} for {ServerType}");

            // An empty list is reported as a processing error rather than passed on to initialize
            // the board results.
            if (!boardResults.Any())
            {
                return (BridgemateServerType.Bridgemate3, ResultCode.ProcessingError, "No new boardresults were passed.");
            }

            return await InitializeBoardResultsAsync(boardResults);
        }
        #endregion

        #region IWebServerAccess Interface
        public async Task<(BridgemateServerType, ResultCode, string)> UpdateBoardMatchscores()
        {
            // Board match scores are not supported here; the call always answers with a
            // not-implemented response.
            return NotImplementedResponse(ServerType, nameof(this.UpdateBoardMatchscores));
        }
        #endregion

    }
}
