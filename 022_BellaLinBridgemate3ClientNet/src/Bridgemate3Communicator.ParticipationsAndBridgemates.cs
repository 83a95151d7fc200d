using BM3Infrastructure.Enums;
using BellaLin.Bridgemate3.Infrastructure.Common;
using BellaLin.Bridgemate3.Infrastructure.Extensions;
using BellaLin.Bridgemate3.Infrastructure.Interfaces;
using BellaLin.Bridgemate3.Infrastructure.Models;
using BellaLin.Bridgemate3.Infrastructure.Models.CommunicationResults;
using BellaLin.Bridgemate3.Infrastructure.ValueTypes;
using static BellaLin.Bridgemate3.Infrastructure.ValueTypes.ServerInfo;
using BellaLin.Framework.Net5.Extensions;

namespace BellaLin.Bridgemate3.Client.Net;

public partial class Bridgemate3Communicator : BridgemateServerCommunicator
{
    #region Participations

    /// <summary>
    /// Writes participations section by section and returns an OK outcome unless a write failed.
    /// The caller must already hold server access.
    /// </summary>
    protected async Task<(ResultCode, string)> InitializeParticipationsLockedAsync(
        ParticipationsListModel participations, bool deleteExisting)
    {
        var sectionMapping = DataReader.GetSectionMapping(includeCombiSections: true);
        var outcome = (ResultCode.OK, "success");

        // Participations are grouped by section, and each group is tagged as combi or not. OrderBy
        // on the bool puts false before true, so all non-combi sections are bulk-written before
        // any combi section is written seat by seat.
        var networkSortedSections = participations
            .GroupBy(p => p.SectionLetterId)
            .Select(sectionGroup => (sectionGroup, isCombiSection: sectionMapping.IsCombiSection(sectionGroup.Key)))
            .OrderBy(sectionTuple => sectionTuple.isCombiSection); // non-combi first;

        // Every failure is passed here, and writing carries on with the next section or
        // participation, so one failing seat does not stop the others from being sent.
        void RecordFailure((ResultCode, string) failure) => outcome = outcome.WithError(failure);

        // Write all participations; if any combi-sections are involved, write those participations one by one
        foreach (var (sectionGroup, isCombiSection) in networkSortedSections)
        {
            if (isCombiSection)
            {
                // Combi participations are sent in a fixed section, table, round and position
                // order, one request per seat.
                var networkSortedParticipations = sectionGroup
                    .OrderBy(p => p.SectionLetterId)
                    .ThenBy(p => p.TableNumberId)
                    .ThenBy(p => p.RoundId)
                    .ThenBy(p => p.Position).ToHashSet();
                foreach (var participation in networkSortedParticipations)
                {
                    var participationResult =
                        await InitializeParticipationLockedAsync(participation, deleteExisting, isCombiSection);
                    if (participationResult.Item1 != ResultCode.OK)
                    {
                        CompositeErrorLogger.Error($"Writing the participation of player {participation.PlayerNumberId} " +
                                          $"on {participation.SectionLetterId}{participation.TableNumberId}-{participation.Position} " +
                                          $"in round {participation.RoundId} failed: '{participationResult.Item2}'.");
                        RecordFailure(participationResult);
                    }
                }
            }
            else
            {
                // A non-combi section goes to the server in a single bulk call. A failure is
                // logged once with the group's count, not per participation.
                var response =
                    await _bm3ServerClient.PutMultipleParticipationsAsync(
                        new ParticipationsListModel(sectionGroup));
                if (response.Item1 != CommunicationResult.OK)
                {
                    CompositeErrorLogger.Error($"Writing the {sectionGroup.Count()} participations of section " +
                                      $"'{sectionGroup.Key}' failed: '{response.Item2}'.");
                    RecordFailure(ConvertCommunicationResult(response));
                }
            }
        }

        return outcome;
    }

    /// <summary>
    /// Writes one participation and tries a second method if the first fails. The result returned
    /// is that of the last attempt made.
    /// </summary>
    protected async Task<(ResultCode, string)> InitializeParticipationLockedAsync(
        ParticipationModel newParticipation, bool deleteExisting, bool isCombiTableSeating)
    {
        async Task<(CommunicationResult, string)> PutParticipation(ParticipationModel p, bool deleteFirst)
        {
            return await _bm3ServerClient.PutParticipationAsync(p, deleteFirst);
        }

        async Task<(CommunicationResult, string)> ReplaceParticipation(ParticipationModel p)
        {
            return await _bm3ServerClient.PutUpdateCombiParticipationAsync(p);
        }

        // Combi-table seatings always use the update call. Other seatings use a plain put, which
        // deletes the existing seating first when deleteExisting is set.
        var response = isCombiTableSeating
            ? await ReplaceParticipation(newParticipation)
            : await PutParticipation(newParticipation, deleteExisting);
        // If the first write fails, the combi update call is tried as a fallback. For a combi
        // seating this sends the same call a second time.
        if (response.Item1 == CommunicationResult.OK)
        {
            NameLogger.Debug($"Participation sent to server: {newParticipation.PlayerNumberId} " +
                             $"on table {newParticipation.SectionLetterId}{newParticipation.TableNumberId}-{newParticipation.Position}.");
        }
        else
        {
            NameLogger.Debug(
                $"Participation could not be sent to server '({response.Item2})': {newParticipation.PlayerNumberId} " +
                $"on table {newParticipation.SectionLetterId}{newParticipation.TableNumberId}-{newParticipation.Position}. " +
                $"Trying DeleteThenPut instead.");

            // Write the participation by a different method
            response = await ReplaceParticipation(newParticipation);
            if (response.Item1 != CommunicationResult.OK)
            {
                NameLogger.Warn($"DeleteThenPut also failed for {newParticipation.PlayerNumberId} " +
                                $"on table {newParticipation.SectionLetterId}{newParticipation.TableNumberId}-{newParticipation.Position}: " +
                                $"'{response.Item2}'.");
            }
        }

        // This is the fallback's result when a fallback ran, otherwise the first call's result.
        return ConvertCommunicationResult(response);
    }

    /// <summary>
    /// Reads participations without waiting for server access. The filters are passed to the server
    /// client unchanged.
    /// </summary>
    public async Task<ParticipationsListModel> GetParticipationsAsync(string? sectionLetter = null, int? tableNumber = null, int? roundNumber = null)
    {
        var participations = new ParticipationsListModel();
        participations.AddRange(await _bm3ServerClient.GetParticipationsAsync(sectionLetter, tableNumber, roundNumber).ConfigureAwait(false));
        return participations;
    }

#if false // repeats DeleteParticipationsAsync of Bridgemate3Communicator.Deletion.cs
    public async Task<(BridgemateServerType bm3ServerType, ResultCode ResultCode, string)> DeleteParticipationsAsync(string sectionId = "", int? tableNumber = null, int? roundNumber = null, B3I_Direction? position = null, bool deleteSubsequent = false)
    {
        var delSectionsMessage =
            $"'{tableNumber}{roundNumber}{position}' of section '{sectionId}'";
        DebugLogger.Debug($"Entering {nameof(DeleteParticipationsAsync)} in {GetType().ToString().SubstringAfterLastIfPresent(".")}  {delSectionsMessage}.");

        // Every public write follows this pattern: wait for exclusive server access, and on
        // timeout return a timeout result without releasing. The finally block releases only after
        // access was actually gained.
        if (!await GetServerAccessAsync(ClientOperationWaitTimeMs, nameof(DeleteParticipationsAsync)))
        {
            var timeOut = TimeOutResponse(nameof(DeleteParticipationsAsync));
            return (ServerType, timeOut.Item1, timeOut.Item2);
        }

        try
        {
            var result = await DeleteParticipationsLockedAsync(sectionId, tableNumber, roundNumber, position, deleteSubsequent);
            return (ServerType, result.Item1, result.Item2);
        }
        catch (Exception e)
        {
            var error = ExternalErrorResponse(e, nameof(DeleteParticipationsAsync));
            return (ServerType, error.Item1, error.Item2);
        }
        finally
        {
            ReleaseServerAccess();
        }
    }
#endif

    /// <summary>
    /// Takes no server access itself. Callers must hold it while this runs.
    /// </summary>
    protected async Task<(ResultCode, string)> DeleteParticipationsLockedAsync(
        string sectionId = "", int? tableNumber = null, int? roundNumber = null, B3I_Direction? position = null, bool deleteSubsequent = false, B3I_Moment? moment = null)
    {

            var response =
                await _bm3ServerClient.DeleteParticipationAsync(sectionId, tableNumber, roundNumber, position,
                    deleteSubsequent, moment).ConfigureAwait(false);
            return ConvertCommunicationResult(response);
     
    }
    #endregion

    #region HandRecords
    // Initialize

#if false // repeats InitializeHandRecordsAsync of Bridgemate3Communicator.Section.cs
    public async Task<(BridgemateServerType bm3ServerType, ResultCode ResultCode, string)> InitializeHandRecordsAsync(HandRecordListModel handrecords)
    {
        // Lists every board as name [scoring group-board number] for the debug log. The string
        // grows with the number of hand records.
        var handrecordsStr = $"({string.Join(", ", handrecords.Select(h => $"{h.BoardName} [{h.ScoringGroupId}-{h.BoardNumberId}]"))})";
        DebugLogger.Debug($"Entering {nameof(InitializeHandRecordsAsync)} in {GetType().ToString().SubstringAfterLastIfPresent(".")} with " +
                          $"{handrecordsStr}.");

        if (!await GetServerAccessAsync(ClientOperationWaitTimeMs, nameof(InitializeHandRecordsAsync)))
        {
            var timeOut = TimeOutResponse(nameof(InitializeHandRecordsAsync));
            return (ServerType, timeOut.Item1, timeOut.Item2);
        }

        try
        {
            var result = await InitializeHandRecordsLockedAsync(handrecords);
            return (ServerType, result.Item1, result.Item2);
        }
        catch (Exception e)
        {
            var error = ExternalErrorResponse(e, nameof(InitializeHandRecordsAsync));
            return (ServerType, error.Item1, error.Item2);
        }
        finally
        {
            ReleaseServerAccess();
        }
    }
#endif

    /// <summary>
    /// The caller must hold server access. All hand records go to the server in one bulk call.
    /// </summary>
    protected async Task<(ResultCode, string)> InitializeHandRecordsLockedAsync(HandRecordListModel handrecords)
    {
        var result = await _bm3ServerClient.PutMultipleHandrecordsAsync(handrecords).ConfigureAwait(false);
        return ConvertCommunicationResult(result);
    }

    // Get
    public async Task<HandRecordListModel> GetHandRecordsAsync(int? scoringGroupId = null, int? boardNumberId = null)
    {
        DebugLogger.Debug("Entering GetHandRecordssList in Bm3Adapter");
        return await _bm3ServerClient.GetHandRecordsAsync(scoringGroupId, boardNumberId).ConfigureAwait(false);
    }

    // Delete

    public async Task<(ResultCode, string)> DeleteHandRecordAsync(int? scoringGroupId = null, int? boardNumberId = null)
    {
        // Unlike the other public writes, this passes null as the wait time instead of
        // ClientOperationWaitTimeMs.
        if (!await GetServerAccessAsync(null, nameof(DeleteHandRecordAsync)))
        {
            return TimeOutResponse(nameof(DeleteHandRecordAsync));
        }

        try
        {
            return await DeleteHandRecordLockedAsync(scoringGroupId, boardNumberId);
        }
        catch (Exception e)
        {
            return ExternalErrorResponse(e, nameof(DeleteHandRecordAsync));
        }
        finally
        {
            ReleaseServerAccess();
        }
    }

    protected async Task<(ResultCode, string)> DeleteHandRecordLockedAsync(int? scoringGroupId = null, int? boardNumberId = null)
    {
        var response = await _bm3ServerClient.DeleteHandRecordAsync(scoringGroupId, boardNumberId).ConfigureAwait(false);
        return ConvertCommunicationResult(response);
    }

    #endregion

    #region Bridgemates

#if false // repeats InitializeBridgematesAsync of Bridgemate3Communicator.Initialization.cs
    public async Task<(BridgemateServerType bm3ServerType, ResultCode ResultCode, string)> InitializeBridgematesAsync(BridgemateListModel bridgemates)
    {
        DebugLogger.Debug($"Entering {nameof(InitializeBridgematesAsync)} in {GetType().ToString().SubstringAfterLastIfPresent(".")}");

        if (!await GetServerAccessAsync(ClientOperationWaitTimeMs, nameof(InitializeBridgematesAsync)))
        {
            var timeOut = TimeOutResponse(nameof(InitializeBridgematesAsync));
            return (ServerType, timeOut.Item1, timeOut.Item2);
        }

        try
        {
            var result = await InitializeBridgematesLockedAsync(bridgemates);
            return (ServerType, result.Item1, result.Item2);
        }
        catch (Exception e)
        {
            var error = ExternalErrorResponse(e, nameof(InitializeBridgematesAsync));
            return (ServerType, error.Item1, error.Item2);
        }
        finally
        {
            ReleaseServerAccess();
        }
    }
#endif

    /// <summary>
    /// The caller must hold server access. The whole list is sent in one call.
    /// </summary>
    protected async Task<(ResultCode, string)> InitializeBridgematesLockedAsync(BridgemateListModel bridgemates)
    {
        var response =
            await _bm3ServerClient.PutMultipleBridgematesAsync(bridgemates);
        return ConvertCommunicationResult(response);
    }

    /// <summary>
    /// keepAlive is passed as the server's wait-for-new-round status. The caller must hold server
    /// access.
    /// </summary>
    protected async Task<(ResultCode, string)> SetBridgemateKeepAliveStatusLockedAsync(string sectionLetters, bool keepAlive, int? tableNumber = null)
    {
        var response = await _bm3ServerClient.SetBridgemateWaitForNewRoundStatus(keepAlive, sectionLetters, tableNumber).ConfigureAwait(false);
        return ConvertCommunicationResult(response);
    }

    public override async Task<(BridgemateServerType, ResultCode, string)> SetWaitForNewRoundInfoAsync(
        bool waitForNewRoundInfo, string sectionLetterId, int? tableNumberId = null)
    {
        // Waits for access with the base class's default arguments, not ClientOperationWaitTimeMs.
        if (!await GetServerAccessAsync())
        {
            var timeOut = TimeOutResponse(nameof(SetWaitForNewRoundInfoAsync));
            return (ServerType, timeOut.Item1, timeOut.Item2);
        }

        try
        {
            var commResult =
                await _bm3ServerClient.SetBridgemateWaitForNewRoundStatus(waitForNewRoundInfo, sectionLetterId,
                    tableNumberId);
            var result = ConvertCommunicationResult(commResult);
            return (ServerType, result.Item1, result.Item2);
        }
        catch (Exception e)
        {
            var error = ExternalErrorResponse(e, $"{nameof(SetWaitForNewRoundInfoAsync)}");
            return (ServerType, error.Item1, error.Item2);
        }
        finally
        {
            ReleaseServerAccess();
        }
    }


    /// <summary>
    /// Takes no server access. Callers must hold it.
    /// </summary>
    protected virtual async Task<(ResultCode ResultCode, string)> PutBridgemateAsync(string sectionLetterId, int tableNumberId,
        B3I_Direction direction, BridgemateModel.ConnectionMode connectionMode)
    {
        var response = await _bm3ServerClient.PutBridgemateAsync(sectionLetterId, tableNumberId, direction, connectionMode).ConfigureAwait(false);
        return ConvertCommunicationResult(response);
    }

    /// <summary>
    /// Reads without waiting for server access.
    /// </summary>
    public virtual async Task<BridgemateListModel> GetBridgematesAsync(string sectionLetterId = "", int? tableNumberId = null, B3I_Direction? direction = null)
    {
        return await _bm3ServerClient.GetBridgematesAsync(sectionLetterId, tableNumberId, direction).ConfigureAwait(false);
    }

    public async Task<(ResultCode, string)> SetLockAsync(
        bool doLock,
        string sectionLetterId, int tableNumberId, B3I_Direction direction = B3I_Direction.Ns)
    {
        if (!await GetServerAccessAsync(null, nameof(SetLockAsync)))
        {
            return TimeOutResponse(nameof(SetLockAsync));
        }

        try
        {
            // doLock true locks the terminal and false unlocks it. When no direction is given, the
            // North-South terminal of the table is used.
            var lockResult = await _bm3ServerClient.PutBridgemateLockAsync(sectionLetterId, tableNumberId, direction, doLock);

            return ConvertCommunicationResult(lockResult);
        }
        catch (Exception e)
        {
            return ExternalErrorResponse(e, nameof(SetLockAsync));
        }
        finally
        {
            ReleaseServerAccess();
        }
    }

    public async Task<(ResultCode, string)> LogOffBridgemateAsync(string? sectionLetterId = null, int? tableNumberId = null, B3I_Direction? direction = null)
    {
        if (!await GetServerAccessAsync(null, nameof(LogOffBridgemateAsync)))
        {
            return TimeOutResponse(nameof(LogOffBridgemateAsync));
        }

        // No catch is needed here because the locked method turns its own exceptions into an error
        // result. The finally block still releases access.
        try
        {
            return await LogOffBridgemateLockedAsync(sectionLetterId, tableNumberId, direction);
        }
        finally
        {
            ReleaseServerAccess();
        }
    }

    private async Task<(ResultCode, string)> LogOffBridgemateLockedAsync(string? sectionLetterId = null, int? tableNumberId = null, B3I_Direction? direction = null)
    {
        try
        {
            var logoffResult = await _bm3ServerClient.LogoffBridgemateAsync(sectionLetterId, tableNumberId, direction);

            return ConvertCommunicationResult(logoffResult);
        }
        catch (Exception e)
        {
            return ExternalErrorResponse(e, nameof(LogOffBridgemateLockedAsync));
        }
    }

    #endregion

    #region Settings

    /// <summary>
    /// Converts the settings write into an initialization result tagged with the server type.
    /// </summary>
    public async Task<ServerInitializationResult> InitializeBridgemateSettingsAsync(BridgemateSettingsModel singleBridgemateSettings)
    {
        if (!await GetServerAccessAsync(null, nameof(InitializeBridgemateSettingsAsync)))
        {
            return TimeOutResult(ServerType, nameof(InitializeBridgemateSettingsAsync));
        }

        try
        {
            var result = await InitializeBridgemateSettingsLockedAsync(singleBridgemateSettings);
            var initResult = new ServerInitializationResult(ServerType, result.Item1);

            // OKInServerMode counts as success along with OK. Any other code is attached to the
            // result as an exception.
            if (result.Item1 != ResultCode.OK && result.Item1 != ResultCode.OKInServerMode)
            {
                initResult.SetException(result.Item1, new Exception(result.Item2));
            }

            return initResult;
        }
        catch (Exception e)
        {
            return ExternalErrorInitResult(ServerType, e, nameof(InitializeBridgemateSettingsAsync));
        }
        finally
        {
            ReleaseServerAccess();
        }
    }

    private async Task<(ResultCode, string)> InitializeBridgemateSettingsLockedAsync(BridgemateSettingsModel singleBridgemateSettings)
    {
        // Each new setting value is combined with a reference set, so options the caller leaves
        // out take their values from the defaults.
        var defaultSettingsDict = await BridgemateSettingsProvider.GetBridgemateSettingsAsync();
        // The defaults are looked up under the key (section, no table). If that entry is absent,
        // the entry with the lowest key is used. If the dictionary is empty, First throws, and the
        // caller returns that as an external error.
        var referenceSettings = defaultSettingsDict.SafeGet((singleBridgemateSettings.SectionLetterId, null)) ??
                                defaultSettingsDict.OrderBy(o => o.Key).First().Value;
        var settingsmodel = CompositeBridgemate3Options.CreateFromDictionary(singleBridgemateSettings.Settings, referenceSettings);
        var settings = settingsmodel.GetBM3SettingsDictionary();
        // The settings apply to every direction at the table. A table number that ToNullable turns
        // into null is passed on as no table.
        var putResult =
            await _bm3ServerClient.PutBridgemateSettingsAsync(singleBridgemateSettings.SectionLetterId,
                                                               singleBridgemateSettings.TableNumberId.ToNullable(),
                                                               B3I_Direction.All, settings);
        return ConvertCommunicationResult(putResult);
    }

    /// <summary>
    /// Resets the round timers of the given sections. This waits at most 5000 ms for server access
    /// instead of ClientOperationWaitTimeMs.
    /// </summary>
    public async Task<(ResultCode, string)> ResetTimers(IEnumerable<string> sectionLetters)
    {
        // A null section list is logged as empty instead of throwing while the message is built.
        DebugLogger.Debug($"{nameof(ResetTimers)}({nameof(sectionLetters)}: {string.Join(",", sectionLetters ?? [])})");

        if (!await GetServerAccessAsync(5000))
        {
            return TimeOutResponse(nameof(ResetTimers));
        }

        try
        {
            // The reset state has the timer stopped, no break, round 0 and no time left.
            var timerStateModel = new TimerStateModel()
            {
                Running = false,
                Break = false,
                RoundId = 0,
                RemainingTime = 0,
            };

            return await SetTimerState(timerStateModel, sectionLetters);
        }
        catch (Exception e)
        {
            // The exception is logged here as well as being converted into the returned error
            // response.
            CompositeErrorLogger.Error(e);
            return ExternalErrorResponse(e, nameof(ResetTimers));
        }
        finally
        {
            ReleaseServerAccess();
        }
    }
    #endregion
}
