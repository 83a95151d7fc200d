/*
 * Server-control requests for the cloud communicator: most overrides only log and hand back a
 * not-implemented result tuple for this server type, so callers get a result code instead of an
 * exception. Two methods do real work. InitializePlayerDomainDataAsync uploads holdings for the
 * given participations. SwapPlayersAsync takes the shared server access, works out the affected
 * pair from the round's movement, re-uploads only that pair's participants, and always releases
 * the access it took.
 */
using System;
using System.Linq;
using System.Threading.Tasks;
using BellaLin.Bridgemate3.Infrastructure;
using BellaLin.Bridgemate3.Infrastructure.Models;
using BellaLin.Bridgemate3.Infrastructure.ValueTypes;
using BellaLin.Bridgemate3.Infrastructure.Common;
using BellaLin.Bridgemate3.Infrastructure.Interfaces;
using static BellaLin.Bridgemate3.Infrastructure.Common.BridgemateServerCommunicator;
using static BellaLin.Bridgemate3.Infrastructure.ValueTypes.ServerInfo;
using BM3Infrastructure;
using BM3Infrastructure.Enums;
using BellaLin.BCS.App.Interfaces;

namespace BellaLin.BCS.App;

/// <summary>
/// Bridgemate Cloud Server Client
/// </summary>
public partial class BridgemateCloudServerCommunicator : BridgemateServerCommunicator, IServerCommunication, IEquatable<IServerCommunication>, IManageOnlineEvents
{
    /// <inheritdoc/>
    public override async Task<(BridgemateServerType, ResultCode, string?)> InitializePlayersAsync()
    {
        DebugLogger.Trace("Enter InitializePlayersAsync");
        await Task.CompletedTask;

        // Awaiting the already-completed task does no work; the method only traces entry and
        // reports the request as not implemented.
        return this.NotImplementedResponse(this.ServerType, nameof(InitializePlayersAsync));
    }

    public override async Task<(BridgemateServerType, ResultCode, string?)> InitializePlayerDomainDataAsync(ParticipationsListModel? participations, bool deleteExistingParticipations)
    {
        DebugLogger.Debug($"{nameof(InitializePlayerDomainDataAsync)}({nameof(participations)}.Count: {participations.Count}, {nameof(deleteExistingParticipations)}: {deleteExistingParticipations})");
        // Only each participation's PlayerNumberId goes to the upload, together with the section
        // mapping the data reader returns for the argument true; deleteExistingParticipations is
        // only logged.
        return await this.UploadPairsHoldingAsync(participations.Select(p => p.PlayerNumberId), this.DataReader.GetSectionMapping(true));
    }

    /// <inheritdoc/>
    public override async Task<(BridgemateServerType, ResultCode, string?)> RegisterServer()
    {
        // Returns synchronously inside an async method; callers still receive the same
        // not-implemented tuple as the other stubs.
        return this.NotImplementedResponse(this.ServerType, nameof(RegisterServer));
    }

    /// <inheritdoc/>
    public override async Task<(BridgemateServerType, ResultCode, string?)> ResetSettingsOnBridgemateAsync()
    {
        await Task.CompletedTask;

        return this.NotImplementedResponse(this.ServerType, nameof(ResetSettingsOnBridgemateAsync));
    }

    /// <inheritdoc/>
    public override async Task<(BridgemateServerType, ResultCode, string?)> ResetBridgemateAsync()
    {
        DebugLogger.Trace("Enter ResetBridgemateAsync");
        await Task.CompletedTask;

        return this.NotImplementedResponse(this.ServerType, nameof(ResetBridgemateAsync));
    }

    public override async Task<(BridgemateServerType, ResultCode, string?)> SetDisplayEnabledAsync(bool enableDisplay)
    {
        await Task.CompletedTask;

        // Builds the not-implemented tuple inline with a literal message instead of going through
        // NotImplementedResponse.
        return (this.ServerType, ResultCode.NotImplemented, "not implemented");
    }

    public override async Task<(BridgemateServerType, ResultCode, string?)> RebootServerAsync(bool enableMTP, bool permanentMtpState)
    {
        DebugLogger.Debug($"{nameof(BridgemateCloudServerCommunicator)}.{nameof(RebootServerAsync)}({nameof(enableMTP)}: {enableMTP},{nameof(permanentMtpState)}: {permanentMtpState})");
        await Task.CompletedTask;

        // Both MTP flags are only logged; no reboot is requested.
        return this.NotImplementedResponse(this.ServerType, nameof(RebootServerAsync));
    }

    /// <inheritdoc/>
    public override async Task<(BridgemateServerType, ResultCode, string?)> ResetAndRebootAsync()
    {
        DebugLogger.Debug($"{nameof(BridgemateCloudServerCommunicator)}.{nameof(ResetAndRebootAsync)}");
        await Task.CompletedTask;

        return this.NotImplementedResponse(this.ServerType, nameof(ResetAndRebootAsync));
    }

    /// <inheritdoc/>
    public override async Task<(BridgemateServerType, ResultCode, string?)> SoftResetAsync()
    {
        DebugLogger.Debug($"{nameof(BridgemateCloudServerCommunicator)}.{nameof(SoftResetAsync)}");
        await Task.CompletedTask;

        return this.NotImplementedResponse(this.ServerType, nameof(SoftResetAsync));
    }

    /// <inheritdoc/>
    public override async Task<(BridgemateServerType, ResultCode, string?)> SetRegionChannelAsync(string regionChannel)
    {
        DebugLogger.Trace("Enter SetRegionChannelAsync");
        await Task.CompletedTask;

        return this.NotImplementedResponse(this.ServerType, nameof(SetRegionChannelAsync));
    }

    /// <summary>
    /// SwapPlayersAsync
    /// </summary>
    /// <remarks>
    /// Used in the ManageTeamMembershipService
    /// </remarks>
    public override async Task<(BridgemateServerType, ResultCode, string?)> SwapPlayersAsync(string sectionLetters, int tableNumber, int roundNumber, B3I_ScoringSide scoringSide, SectionModelMapping sectionMapping)
    {
        DebugLogger.Debug($"{nameof(BridgemateCloudServerCommunicator)}.{nameof(SwapPlayersAsync)}({nameof(sectionLetters)}: {sectionLetters}, {nameof(tableNumber)}: {tableNumber}, {nameof(roundNumber)}: {roundNumber}, {nameof(scoringSide)}: {scoringSide})");

        // Waits for exclusive server access with a limit of 5000, so concurrent server calls on
        // this communicator are serialized.
        var hasServerAccess = await this.GetServerAccessAsync(5000, nameof(SwapPlayersAsync)).ConfigureAwait(false);
        if (!hasServerAccess)
        {
            // Returning here, before the try, means ReleaseServerAccess runs only when access was
            // actually acquired.
            return this.TimeOutResponse(this.ServerType, nameof(SwapPlayersAsync));
        }
        try
        {

            // A round of 0 or below is raised to 1, so roundNumber 0 reads round 1; the
            // start-of-round movement gives the pairs seated at this table.
            var movement = this.DataReader.GetMovementForRound(sectionLetters, tableNumber, Math.Max(1, roundNumber))?.GetMovement(B3I_Moment.Start);

            // East-West reads PairEastWest and every other side reads PairNorthSouth; a missing
            // round or movement yields 0 through the null-conditional and the ?? fallback.
            var pairNumber = scoringSide == B3I_ScoringSide.EastWest 
                ? movement?.PairEastWest ?? 0
                : movement?.PairNorthSouth ?? 0;

            if (pairNumber <= 0)
            {
                // inconsistency in the source database, return success anyway
                return this.SuccessResponse(this.ServerType, nameof(SwapPlayersAsync));
            }

            // The filter keeps only participants whose section letters, scoring side and pair
            // table number all match. For example, section "A", EastWest and pair 7 upload just
            // that pair's participants.
            return await this.UploadPairsAsync(sectionMapping,
                (participant) => 
                    (participant.SectionLetters == sectionLetters)
                 && (participant.ScoringSide == scoringSide) 
                 && (participant.PairTableNumber == pairNumber));
        }
        catch (Exception ex)
        {
            // Any exception from the lookup or the upload becomes an external-error tuple, so the
            // caller never sees the exception itself.
            return this.ExternalErrorResponse(this.ServerType, ex, nameof(SwapPlayersAsync));
        }
        finally
        {
            // Runs after every return inside the try, including the early success and the error
            // path, so the access taken above is never left held.
            this.ReleaseServerAccess();
        }

    }
}
