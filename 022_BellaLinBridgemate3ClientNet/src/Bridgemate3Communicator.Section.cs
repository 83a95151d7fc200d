/*
 * Wraps each server initialisation step (players, participations, sections, scoring groups, hand
 * records) in one pattern: take exclusive server access, call the matching locked worker, prefix
 * its (ResultCode, string) result with the server type, and release access in a finally block. If
 * access cannot be obtained, a timeout response is returned and the worker is never called.
 * Exceptions become an external-error response. The domain-data method also wraps the player and
 * participation steps in a begin/end update, which is cancelled if an exception escapes.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using BM3Infrastructure.Enums;
using BellaLin.Bridgemate3.Infrastructure.Interfaces;
using BellaLin.Bridgemate3.Infrastructure.Models;
using static BellaLin.Bridgemate3.Infrastructure.ValueTypes.ServerInfo;

namespace BellaLin.Bridgemate3.Client.Net
{
    public partial class Bridgemate3Communicator
    {

        #region Domain data
        public async Task<(BridgemateServerType, ResultCode, string)>
            InitializePlayerDomainDataAsync(
                PlayerListModel players,
                ParticipationsListModel participations, 
                bool deleteExistingParticipations,
                IEnumerable<string> sectionIds)
        {
            DebugLogger.Debug($"{nameof(InitializePlayerDomainDataAsync)}({nameof(participations)}.Count: {participations.Count}, " +
                            $"{nameof(deleteExistingParticipations)}: {deleteExistingParticipations})");
			
            // The timeout return happens before the try block, so ReleaseServerAccess is not
            // called for access that was never granted.
            if (!await GetServerAccessAsync())
            {
                return TimeOutResponse(ServerType, nameof(InitializePlayerDomainDataAsync));
            }

            try
            {
                // A null sectionIds is treated as an empty list, which means no section filter.
                // For example, ["A"] keeps only participations whose SectionLetterId is "A".
                List<string> includedSections = sectionIds == null ? new() : sectionIds.ToList();
                var includeSections = includedSections.Any();
                await BeginUpdateAsync(nameof(InitializePlayerDomainDataAsync)).ConfigureAwait(false);
				
                // Participations with TableNumberId 3501 or higher are dropped before either
                // branch, so the section filter only ever sees the remaining ones.
                participations = new(participations.Where(p => p.TableNumberId < 3501));

                // Players are initialised first, and the participation step still runs whatever
                // this result is.
                var result = await InitializePlayersLockedAsync(players).ConfigureAwait(false);

                (ResultCode, string) participationsResult;
                if (includeSections)
                {
                    participationsResult = await InitializeParticipationsLockedAsync(
                        new(participations.Where(p => includedSections.Contains(p.SectionLetterId))),
                        deleteExistingParticipations).ConfigureAwait(false);
                    
                }
                else
                {
                    participationsResult = await InitializeParticipationsLockedAsync(new(participations), deleteExistingParticipations).ConfigureAwait(false);
                }

                // This is reached after both steps whatever their result codes, so the update is
                // closed before any failure is reported.
                await EndUpdateAsync(nameof(InitializePlayerDomainDataAsync));

                // A player failure takes precedence. When both steps fail, only the player code
                // and message are returned.
                if (result.Item1 != ResultCode.Success)
                {
                    return new(ServerType, result.Item1, result.Item2);
                }

                if (participationsResult.Item1 != ResultCode.Success)
                {
                    return new(ServerType, participationsResult.Item1, participationsResult.Item2);
                }

                return new(ServerType, ResultCode.Success, "");
            }
            catch (Exception ex)
            {
                DebugLogger.Error(ex);
                ErrorLogger.Error(ex);
                // Any exception after BeginUpdateAsync, including one thrown by EndUpdateAsync
                // itself, cancels the update instead of ending it.
                await CancelUpdateAsync(nameof(InitializePlayerDomainDataAsync)).ConfigureAwait(false);
                return ExternalErrorResponse(ServerType, ex);
            }
            finally
            {
                // This runs on every path once access is held, including the early failure returns
                // and the catch path.
                ReleaseServerAccess();
            }
        }

        /// <summary>
        /// Unlike the domain-data method, this one does not wrap the work in a begin/end update and
        /// does not log the exception before converting it.
        /// </summary>
        public async Task<(BridgemateServerType, ResultCode, string)> InitializePlayersAsync(PlayerListModel players)
        {
            if (!await GetServerAccessAsync())
            {
                return TimeOutResponse(ServerType, nameof(InitializePlayersAsync));
            }

            try
            {
                var result = await InitializePlayersLockedAsync(players);
                return PrependServerTypeTo(result);
            }
            catch (Exception ex)
            {
                return ExternalErrorResponse(ServerType, ex);
            }
            finally
            {
                ReleaseServerAccess();
            }
        }
        #endregion

        #region Sections
        /// <summary>
        /// Follows the same access, worker and release sequence, so concurrent callers are
        /// serialised by GetServerAccessAsync.
        /// </summary>
        public async Task<(BridgemateServerType, ResultCode, string)> InitializeSectionAsync(SectionModel section)
        {
            if (!await GetServerAccessAsync())
            {
                return TimeOutResponse(ServerType, nameof(InitializeSectionAsync));
            }

            try
            {
                var result = await InitializeSectionLockedAsync(section);
                return PrependServerTypeTo(result);
            }
            catch (Exception ex)
            {
                return ExternalErrorResponse(ServerType, ex);
            }
            finally
            {
                ReleaseServerAccess();
            }
        }

        public async Task<(BridgemateServerType, ResultCode, string)> InitializeScoringGroupAsync(ScoringGroupModel scoringGroup)
        {
            if (!await GetServerAccessAsync())
            {
                return TimeOutResponse(ServerType, nameof(InitializeScoringGroupAsync));
            }

            try
            {
                var result = await InitializeScoringGroupLockedAsync(scoringGroup);
                return PrependServerTypeTo(result);
            }
            catch (Exception ex)
            {
                return ExternalErrorResponse(ServerType, ex);
            }
            finally
            {
                ReleaseServerAccess();
            }
        }

        public async Task<(BridgemateServerType, ResultCode, string)> InitializeHandRecordsAsync(HandRecordListModel handrecords)
        {
            if (!await GetServerAccessAsync())
            {
                return TimeOutResponse(ServerType, nameof(InitializeHandRecordsAsync));
            }

            try
            {
                var result = await InitializeHandRecordsLockedAsync(handrecords);
                return PrependServerTypeTo(result);
            }
            catch (Exception ex)
            {
                // This is the only wrapper here that passes its own method name into the
                // external-error response.
                return ExternalErrorResponse(ServerType, ex, nameof(InitializeHandRecordsAsync));
            }
            finally
            {
                ReleaseServerAccess();
            }
        }
        #endregion
    }
}
