/*
 * Reads rounds, player participations and server details from a Bridgemate 2 server through
 * _service, and pushes settings to its handheld units. GetParticipationsAsync, GetServerInfoAsync
 * and the two settings methods that take section letters first acquire server access with
 * GetServerAccessAsync and release it in a finally block. When access is refused they return an
 * empty or timeout result without calling the server. GetParticipationsAsync builds on
 * GetRoundsAsync, which reads score data round by round and groups it into RoundModel objects.
 * Both settings paths reduce their input to a byte list for ApplySpecificSettingsLockedAsync,
 * which works through the matching units one at a time.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using BellaLin.Bridge.Net5.Interfaces;
using BellaLin.Bridgemate2.Client.Extensions;
using BellaLin.Bridgemate3.Infrastructure.Common;
using BellaLin.Bridgemate3.Infrastructure.Extensions;
using BellaLin.Bridgemate3.Infrastructure.Interfaces;
using BellaLin.Bridgemate3.Infrastructure.Models;
using BellaLin.Bridgemate3.Infrastructure.Models.CommunicationResults;
using BellaLin.Bridgemate3.Infrastructure.ValueTypes;
using BellaLin.Framework.Net5.Extensions;
using static BellaLin.Bridgemate2.Client.BasSession;
using B3I_Moment = BM3Infrastructure.Enums.B3I_Moment;
using B3I_Source = BM3Infrastructure.Enums.B3I_Source;
using ResultCode = BM3Infrastructure.Enums.ResultCode;
using WinnersType = BM3Infrastructure.Enums.WinnersType;

namespace BellaLin.Bridgemate2.Client;

public partial class Bridgemate2Communicator : BridgemateServerCommunicator, IServerCommunication
{
    /// <summary>
    /// Collects one ParticipationModel per round and direction that has a stored player name. A
    /// null or blank section letter means no section filter, because GetRoundsAsync tests it with
    /// IsNullOrWhiteSpace.
    /// </summary>
    public async Task<ParticipationsListModel> GetParticipationsAsync(string? sectionLetter = null, int? tableNumber = null,
        int? roundNumber = null)
    {
        // The return comes before the try, so ReleaseServerAccess is not called for access that
        // was never obtained.
        if (!await GetServerAccessAsync(null, nameof(GetParticipationsAsync)))
            return new ParticipationsListModel();
        try
        {
            var rounds = await GetRoundsAsync(sectionLetter, tableNumber, roundNumber);
            var participations = new ParticipationsListModel();
            foreach (RoundModel round in rounds)
            foreach (Bridgemate2PlayerDirection direction in AllDirections)
            {
                // The lookup takes only the section, table and direction, so every round at the
                // same table makes the same request; only RoundId differs between the resulting
                // models.
                var r = await _service.GetPlayerNumberNamesAsync(
                    SectionModelMapping.ConvertToSectionNumber(round.SectionLetterId),
                    round.TableNumberId, direction);
                // A reply whose enum value orders before COMMANDEXECUTED, or a reply with no name,
                // is skipped rather than added as an empty participant.
                if (r.response.Result < Bm2USBService.ServerResponse.ServerReply.COMMANDEXECUTED ||
                    r.playername.IsNullOrEmpty()) continue;
                participations.Add(new ParticipationModel(r.playernumber,
                    round.SectionLetterId,
                    round.TableNumberId,
                    round.RoundId,
                    direction.ToBridgemate3Direction(),
                    B3I_Source.ReceivedFromDevice,
                    B3I_Moment.POST_UNKNOWN, string.Empty, r.playername, string.Empty));
            }

            return participations;
        }
        catch (Exception ex)
        {
            // The exception is logged and swallowed, so the caller cannot tell a failed read from
            // a session with no participants.
            DebugLogger.Error(ex);
            ErrorLogger.Error(ex);
            return new ParticipationsListModel();
        }
        finally
        {
            ReleaseServerAccess();
        }
    }

    /// <summary>
    /// An error reply gives NotSet. A first array element of 1 gives PairNumbers, and any other
    /// value, for example 0 or 2, gives TableNumbers.
    /// </summary>
    private async Task<WinnersType> GetWinnersForSection(int sectionNumber)
    {
        var r = await _service.GetPairNumberingForSectionAsync(sectionNumber);
        if (r.ResultError) return WinnersType.NotSet;
        return r.ResultArray[0] == 1 ? WinnersType.PairNumbers : WinnersType.TableNumbers;
    }

    /// <summary>
    /// Without a full section, table and round filter, this reads every round of each matching
    /// unit. Scored rounds are grouped into RoundModel objects, and sit-out rounds are appended
    /// after them.
    /// </summary>
    private async Task<RoundListModel> GetRoundsAsync(string? sectionLetterId = "", int? tableNumberId = null,
        int? roundId = null, bool includeResults = false,
        Dictionary<(string sectionLetterId, int tableNumber, int roundNumber, PlayerDirection direction),
                (string playerNumber, string playerName, string playerFirstName, string playerInternational)>
            playersPerRound =
            null)
    {
        var filterOnSection = !sectionLetterId.IsNullOrWhiteSpace();
        var filterOnTable = tableNumberId.HasValue;
        var filteronRound = roundId.HasValue;
        var scoreData = new List<ServerScoreData>();
        var sitOuts = new List<(string sectionLetterId, int tableNumber, int roundNumber)>();
        // Only when all three filters are set is a single record set read directly. An error in
        // that read yields an empty list, and the reply's data is used without checking its
        // sit-out flag.
        if (filterOnSection && filterOnTable && filteronRound)
        {
            var sdr = await _service.ReadScoreDataFromServerAsync(
                SectionModelMapping.ConvertToSectionNumber(sectionLetterId), tableNumberId!.Value, roundId!.Value);
            if (sdr.error)
                return new RoundListModel();
            scoreData = sdr.data;
        }
        else
        {
            var bridgemates = await GetFilteredBridgematesAsync(sectionLetterId, tableNumberId);
            foreach (var bridgemate in bridgemates)
            {
                // With a round filter the loop runs once. Without one it starts at round 1 and
                // increments until the server answers with an error: if rounds 1 to 3 exist, reads
                // of rounds 1, 2 and 3 succeed and the read of round 4 ends the loop.
                int round = roundId ?? 1;
                bool noMoreRecords;
                do
                {
                    var next = await _service.ReadScoreDataFromServerAsync(
                        SectionModelMapping.ConvertToSectionNumber(bridgemate.SectionLetterId),
                        bridgemate.TableNumberId, round);
                    // Any error is treated as the end of data, so a failed read part way through
                    // silently ends that unit's rounds.
                    noMoreRecords = next.error;
                    if (!noMoreRecords)
                    {
                        // Sit-out rounds carry no score records, so they are kept separately;
                        // otherwise the grouping below would drop them.
                        if (next.sitOut)
                            sitOuts.Add((bridgemate.SectionLetterId, bridgemate.TableNumberId, round));
                        else
                            scoreData.AddRange(next.data);
                        round++;
                    }
                } while (!noMoreRecords && !filteronRound);
            }
        }

        // Each record carries one BoardNumber. A round that played boards 1 to 3 therefore arrives
        // as three records and becomes one group.
        var movementsPerRound = scoreData.GroupBy(datum => new { datum.SectionNumber, datum.TableNumber, datum.RoundNumber });
        var roundsData = (from element in movementsPerRound
            let sectionLetters = SectionModelMapping.ConvertToSectionLetters(element.Key.SectionNumber)
            let tableNumber = element.Key.TableNumber
            let roundNumber = element.Key.RoundNumber
            select new RoundModel(sectionLetters, tableNumber, roundNumber,
                element.Select(el => el.BoardNumber),
                new[]
                {
                    new MovementModel(sectionLetters, tableNumber, roundNumber, B3I_Moment.POST_UNKNOWN)
                    {
                        // The pair numbers come from the group's first record; the values on later
                        // records are ignored.
                        PairNorthSouth = element.Select(el => el.PairNs).DefaultIfEmpty().First(),
                        PairEastWest = element.Select(el => el.PairEw).DefaultIfEmpty().First()
                    }
                })
            {
                // Only records with HasBeenPlayed feed the board results. The call blocks on
                // .Result because a query select cannot await.
                BoardModel = new BoardModel(sectionLetters, tableNumber, roundNumber, element.Select(el => el.BoardNumber))
                {
                    BoardResults = new List<TwinnedBoardResult>(GetScoreDataFromBridgeManagementAsync(element.Where(el => el.HasBeenPlayed)).Result)
                }
            }).ToList();
        // A sit-out becomes a round with no boards and a movement with no pair numbers set.
        var dataSitOut = sitOuts.Select(so => new RoundModel(so.sectionLetterId, so.tableNumber, so.roundNumber, new List<int>(), new[]
        {
            new MovementModel(so.sectionLetterId, so.tableNumber, so.roundNumber,
                B3I_Moment.POST_UNKNOWN)
        }));
        // Sit-out rounds follow all scored rounds, so the list is not ordered by round number.
        roundsData = roundsData.Concat(dataSitOut).ToList();

        return new RoundListModel(roundsData);
    }

    /// <summary>
    /// Returns default for ServerInfo when access is refused or a call throws. Both HardwareVersion
    /// and ServerVersion are filled from the same software version, and the serial number comes
    /// from the _serialNumber field.
    /// </summary>
    public async Task<ServerInfo> GetServerInfoAsync()
    {
        if (!await GetServerAccessAsync(null, nameof(GetServerInfoAsync)))
            return default;
        try
        {
            var firmware = await _service.GetServerFirmwareAsync().ConfigureAwait(false);
            Version serverVersion = _service.GetServerSoftwareVersion();
            var channel = await _service.GetServerChannelAsync().ConfigureAwait(false);
            return new ServerInfo
            {
                HardwareVersion = serverVersion,
                ServerType = ServerInfo.BridgemateServerType.BmTwo,
                CommandVersion = (int)firmware.CommandSetVersion,
                Build = firmware.FirmwareVersion,
                ServerVersion = serverVersion,
                SerialNumber = _serialNumber,
                Channel = channel.channel,
                Region = channel.region
            };
        }
        catch (Exception ex)
        {
            DebugLogger.Error(ex);
            ErrorLogger.Error(ex);
            return default;
        }
        finally
        {
            ReleaseServerAccess();
        }
    }

    /// <summary>
    /// Builds an IBridgemate2Settings from the model's Settings dictionary with DefaultSettings(0,
    /// 0) as the second argument. It then delegates to InitializeBridgemate2SettingsAsync, which
    /// acquires server access itself.
    /// </summary>
    public async Task<ServerInitializationResult> InitializeBridgemateSettingsAsync(
        BridgemateSettingsModel singleBridgemateSettings)
    {
        var settings =
            Bridgemate2Settings.CreateFromDictionary(singleBridgemateSettings.Settings,
                Bridgemate2Settings.DefaultSettings(0, 0));
        return await InitializeBridgemate2SettingsAsync(singleBridgemateSettings.SectionLetterId,
            singleBridgemateSettings.TableNumberId, settings);
    }

    public async Task<ServerInitializationResult> InitializeBridgemateSettingsAsync(
        string sectionLetters, int? tableNumber = null, string? profileName = "", SettingsSource source = SettingsSource.BridgemateType)
    {
        if (!await GetServerAccessAsync(null, nameof(InitializeBridgemateSettingsAsync)))
            return TimeOutResult(ServerType, nameof(InitializeBridgemateSettingsAsync));
        try
        {
            var dictBmSettings = await BridgemateSettingsProvider.GetBridgemateSettingsAsync(profileName, source,
                sectionLetters);
            // An empty settings lookup counts as success, and nothing is sent to any unit.
            if (!dictBmSettings.Any()) return SuccessInitResult(ServerType, nameof(InitializeBridgemateSettingsAsync));
            // Single() throws when the provider returns more than one entry. The catch below
            // reports that as an external error.
            var settingsBytes = MaakByteArrayVoorSpecificSettings(false, false, false,
                dictBmSettings.Single().Value);
            // This runs while the access acquired above is still held, and the finally block
            // releases it after all units are processed.
            return await ApplySpecificSettingsLockedAsync(sectionLetters, tableNumber, settingsBytes);
        }
        catch (Exception ex)
        {
            DebugLogger.Error(ex);
            ErrorLogger.Error(ex);
            return ExternalErrorInitResult(ServerType, ex, nameof(InitializeBridgemateSettingsAsync));
        }
        finally
        {
            ReleaseServerAccess();
        }
    }

    public async Task<ServerInitializationResult> InitializeBridgemate2SettingsAsync(string sectionLetters,
        int? tableNumber, IBridgemate2Settings settings)
    {
        if (!await GetServerAccessAsync(null, nameof(InitializeBridgemate2SettingsAsync)))
            return TimeOutResult(ServerType, nameof(InitializeBridgemate2SettingsAsync));
        try
        {
            // The same byte conversion is used as in the profile-based overload, so both paths
            // send the same format.
            var settingsBytes = MaakByteArrayVoorSpecificSettings(false, false, false, settings);
            return await ApplySpecificSettingsLockedAsync(sectionLetters, tableNumber, settingsBytes);
        }
        catch (Exception ex)
        {
            DebugLogger.Error(ex);
            ErrorLogger.Error(ex);
            return ExternalErrorInitResult(ServerType, ex, nameof(InitializeBridgemate2SettingsAsync));
        }
        finally
        {
            ReleaseServerAccess();
        }
    }

    /// <summary>
    /// Expects the caller to hold server access, as both callers in this file do. A section number
    /// below 1 matches every section, and a null table number matches every table.
    /// </summary>
    private async Task<ServerInitializationResult> ApplySpecificSettingsLockedAsync(string sectionLetters,
        int? tableNumber, List<byte> settingsBytes)
    {
        ThrowOnUnlockedServer();
        var sectionNumber = SectionModelMapping.ConvertToSectionNumber(sectionLetters);
        var bridgemateList = await _service.GetServerBridgemateList();
        var filteredBmList =
            bridgemateList.Where(b =>
                (sectionNumber < 1 || b.SectionNumber == sectionNumber) &&
                (!tableNumber.HasValue || b.TableNumber == tableNumber.Value));
        // Each unit is locked, written, flagged and made operational before the next unit is
        // touched. A thrown failure stops the loop, and units already processed keep their new
        // settings.
        foreach (var bm in filteredBmList)
        {
            var lockResponse = await _service.LockBridgemateAsync(bm.SectionNumber, bm.TableNumber);
            if (lockResponse.Result != Bm2USBService.ServerResponse.ServerReply.COMMANDEXECUTED)
                throw new Exception(
                    $"Could not lock Bridgemate {bm.SectionNumber}-{bm.TableNumber} before updating settings. ");
            var settingsResponse = await _service.SetSpecificSettingAsync(bm.SectionNumber, bm.TableNumber, settingsBytes);
            if (settingsResponse.Result != Bm2USBService.ServerResponse.ServerReply.COMMANDEXECUTED)
            {
                // After a failed write the unit is made operational before the throw, so it is not
                // left locked.
                await _service.MakeBridgemateOperationalAsync(bm.SectionNumber, bm.TableNumber);
                throw new Exception(
                    $"Could not update settings for Bridgemate {bm.SectionNumber}-{bm.TableNumber}");
            }
            //Note! activation of the message attention bit, needed after settings are changed
            var attentionResponse = await _service.ActivateMessageAttentionBitAsync(bm.SectionNumber, bm.TableNumber);
            // A unit that is not logged on, or whose attention bit is still active, is tolerated
            // silently. Any other failure is only logged as a warning and does not stop the
            // update.
            if (attentionResponse.Result != Bm2USBService.ServerResponse.ServerReply.COMMANDEXECUTED &&
                attentionResponse.Result != Bm2USBService.ServerResponse.ServerReply.RF_ERROR_BRIDGEMATENOTLOGGEDON &&
                attentionResponse.Result != Bm2USBService
                    .ServerResponse.ServerReply.RF_ERROR_MESSAGEATTENTIONBITSTILLACTIVE)
                ErrorLogger.Warn(
                    $"Could not set the message attention bit for Bridgemate {bm.SectionNumber}-{bm.TableNumber} after updating its settings " +
                    $"(server reply: {attentionResponse.Result}).");
            //Note! the bridgemate is activated again after settings are changed
            var operationalResponse = await _service.MakeBridgemateOperationalAsync(bm.SectionNumber, bm.TableNumber);
            // Failing to reactivate the unit is fatal, unlike a failed attention bit.
            if (operationalResponse.Result != Bm2USBService.ServerResponse.ServerReply.COMMANDEXECUTED)
                throw new Exception(
                    $"Could not activate Bridgemate {bm.SectionNumber}-{bm.TableNumber} after updating settings. ");
        }
        return SuccessInitResult(ServerType, nameof(ApplySpecificSettingsLockedAsync));
    }

    /// <summary>
    /// Applies the hand records through the initialisation path and wraps its result as an update
    /// result.
    /// </summary>
    public async Task<ServerUpdatedResult> UpdateHandrecordDomainDataAsync(HandRecordListModel handrecords)
    {
        var initResult = await InitializeHandrecordDomainDataAsync(handrecords);
        return new ServerUpdatedResult(initResult);
    }
}
