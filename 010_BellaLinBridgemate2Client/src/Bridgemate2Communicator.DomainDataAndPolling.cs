/*
 * Loads hand records and table setup into a Bridgemate II server through _service, and polls that
 * server for queued event data. Each public operation first acquires server access with
 * GetServerAccessAsync. If access is refused it returns a timeout result or an empty list, and
 * once inside the try it releases access in finally. Table initialization registers each table's
 * Bridgemate with a per-section settings byte array, sets score calculation per scoring group (or
 * per table group for teams), sets pair numbering per section, and then reads player data back.
 * Polling stamps each event with its session guid taken from the section mapping.
 */
using BellaLin.Bridgemate2.Client.Extensions;
using BellaLin.Bridgemate3.Infrastructure.Common;
using BellaLin.Bridgemate3.Infrastructure.Extensions;
using BellaLin.Bridgemate3.Infrastructure.Interfaces;
using BellaLin.Bridgemate3.Infrastructure.Models;
using BellaLin.Bridgemate3.Infrastructure.Models.CommunicationResults;
using BellaLin.Bridgemate3.Infrastructure.Models.EventQueue;
using static BellaLin.Bridgemate3.Infrastructure.ValueTypes.ServerInfo;
using BellaLin.Framework.Net5.Extensions;
using BM3Infrastructure.Enums;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;

namespace BellaLin.Bridgemate2.Client;

public partial class Bridgemate2Communicator : BridgemateServerCommunicator, IServerCommunication, IBridgemateServer, ITableManagement, IEquatable<IServerCommunication>, IDisposable {
    /// <summary>
    /// Uploads every hand record grouped by scoring group and returns a SectionInfo with
    /// HasUpdatedHandrecords for each section mapped to a group. The first failed upload returns an
    /// internal error at once, and records already uploaded stay on the server. Example: group 1
    /// maps to sections A and B, so both get a SectionInfo after all of group 1's records are
    /// accepted.
    /// </summary>
    public async Task<ServerInitializationResult> InitializeHandrecordDomainDataAsync(HandRecordListModel handrecords) {
        bool hasAccess = await GetServerAccessAsync(caller: nameof(InitializeHandrecordDomainDataAsync));
        if (!hasAccess) {
            // no further attempts if timeout
            return TimeOutResult(ServerType, nameof(InitializeHandrecordDomainDataAsync));
        }

        try {
            DebugLogger.Debug($"{nameof(Bridgemate2Communicator)}.{nameof(InitializeHandrecordDomainDataAsync)}({handrecords.Count} handrecords.)");
            var sectionMapping = DataReader.GetSectionMapping(true, false);

            var sectionInfos = new List<SectionInfo>();

            // add handrecords to Bridgemates as these are static within a session
            var handrecordGroups = handrecords.GroupBy(hr => hr.ScoringGroupId).ToList();
            foreach (var handrecordGroup in handrecordGroups) {
                foreach (var handrecord in handrecordGroup) {
                    var hr = handrecord.GetHandrecord();
                    var addHandRecordResult = await _service.AddHandRecordAsync((byte)handrecord.ScoringGroupId, handrecord.BoardNumberId, hr);
                    if (addHandRecordResult.Result != Bm2USBService.ServerResponse.ServerReply.COMMANDEXECUTED) {
                        var errorMessage = $"Handrecord for board number {handrecord.BoardNumberId} in scoring group {handrecord.ScoringGroupId} could not be uploaded";
                        return InternalErrorInitResult(ServerType, errorMessage, ResultCode.ExternalWcfError, nameof(InitializeHandrecordDomainDataAsync));
                    }
                }

                // Sections are added only after every record of the group was accepted, so a
                // failed upload never reports the group's sections.
                var sectionLettersForScoringGroup = sectionMapping.GetSectionLettersForScoringGroup(handrecordGroup.Key);
                foreach (var sectionLetters in sectionLettersForScoringGroup) {
                    var sectionInfo = new SectionInfo {
                        SectionLetters = sectionLetters,
                        HasUpdatedHandrecords = true
                    };
                    sectionInfos.Add(sectionInfo);
                }
            }

            ServerInitializationResult result = SuccessInitResult(ServerType, nameof(InitializeHandrecordDomainDataAsync));
            result.SectionInfos = sectionInfos;

            return result;
        } catch (Exception e) {
            // always report unexpected errors
            return ExternalErrorInitResult(ServerType, e, nameof(InitializeHandrecordDomainDataAsync));
        } finally {
            // ensure Busy is not left on after processing, but only if this operation has also set Busy
            ReleaseServerAccess();
        }
    }

    /// <summary>
    /// Returns an empty player number when the player has a generated key and no visible composite
    /// name; otherwise it returns PlayerNumberId with the first "*" removed, e.g. "*123" becomes
    /// "123".
    /// </summary>
    private static string ExtractBridgemate2SpecificPlayerNumber(ParticipationModel participation) {
        var playerNumber = participation.Player.HasGeneratedKey && participation.Player.CompositeName().IsNullOrWhiteSpace()
            ? "" // only use playernumber if there are also visible playernames
            : participation.PlayerNumberId;
        return playerNumber.ReplaceFirst("*", ""); // Bridgemate II players are not allowed to *-prefix the playernumber, this is used for internal purposes only
    }

    /// <summary>
    /// Sections that have explicit participations.
    /// </summary>
    private IReadOnlySet<string> GetExplicitSections()
        => DataReader.GetSectionLettersWithExplicitParticipations();

    /// <summary>
    /// Returns the sections among <paramref name="explicitSections"/> whose preferred settings
    /// use the default <see cref="Bm2ShowPlayerNamesOption"/>.
    /// </summary>
    private async Task<IReadOnlySet<string>> GetPlaceholderSectionsAsync(IReadOnlySet<string> explicitSections) {
        // A section whose provider returns no settings yields a null mode, which does not equal
        // Default, so that section is left out of the result.
        var result       = new HashSet<string>();
        foreach (var sectionLetters in explicitSections) {
            var settingsDtos = await BridgemateSettingsProvider.GetBridgemateSettingsAsync(
                "", SettingsSource.PreferredSettings, sectionLetters);
            // Only the first settings entry is checked, even if the provider returns several.
            var firstSettings = settingsDtos.Values.FirstOrDefault();
            var mode = firstSettings?.BM2ShowPlayerNames;
            if (mode == Bm2ShowPlayerNamesOption.Default) {
                result.Add(sectionLetters);
            }
        }

        return result;
    }

    /// <summary>
    /// Binds the section's winners, its per-round movement lookup and its pair-to-tables lookup to
    /// sectionLetters, and passes them with the seat to
    /// ExplicitParticipationsShield.ResolveRoundOneSeat, whose result is returned unchanged.
    /// </summary>
    private (int tableNumber, B3I_Direction position)? ResolveRoundOneSeatForExplicitSection(string sectionLetters,
        int tableNumber, int roundNumber, B3I_Direction position) {
        return ExplicitParticipationsShield.ResolveRoundOneSeat(tableNumber, roundNumber, position,
            DataReader.GetWinnersForSection(sectionLetters),
            (table, round) => DataReader.GetMovementForRound(sectionLetters, table, round)?.GetMovement(),
            pair => DataReader.GetTablesForPair(sectionLetters, pair));
    }

    public async Task<ServerInitializationResult> InitializeTableDomainDataAsync(
        ModelBasedEventData modelBasedModel,
        IEnumerable<string>? sectionsToInitialize = null) {
        // The included sections are worked out before server access is taken, so an error here is
        // not converted into an init result.
        var includedSections = GetIncludedSections(modelBasedModel, sectionsToInitialize);

#pragma warning disable CA2012 // Use ValueTasks correctly
        var sectionInfos = new List<SectionInfo>();
        bool hasAccess = await GetServerAccessAsync(caller: nameof(InitializeTableDomainDataAsync));
        if (!hasAccess) {
            // no further attempts if timeout
            return TimeOutResult(ServerType, nameof(InitializeTableDomainDataAsync));
        }

        try {
            var sectionsToInitializeAsCsv = sectionsToInitialize == null ? "all sections" : string.Join(", ", sectionsToInitialize);
            DebugLogger.Debug($"{nameof(Bridgemate2Communicator)}.{nameof(InitializeTableDomainDataAsync)}({nameof(sectionsToInitialize)}: '{sectionsToInitializeAsCsv}')");

            // With application settings as the source, section and table dictionaries never
            // override the provider's settings.
            bool useApplicationSettings = BridgemateSettingsProvider.Source == SettingsSource.ApplicationSettings;

            int maximumResultsToShow;

            foreach (var scoringGroup in modelBasedModel.ScoringGroups) {
                bool isTeamsScoring = scoringGroup.ScoringGroupMethod == ScoringTypes.Teams;
                // Reset for each scoring group; after the loop it holds the value from the last
                // included section of the group, which the non-teams branch uses. Example:
                // sections A (3) then B (5) give maxRes 5, and a group with no included section
                // keeps 0.
                maximumResultsToShow = 0;
                byte maxRes = 0;
                // The id is later cast to byte for SetScoreCalculationAsync, so values outside
                // 0..255 are rejected here instead of wrapping.
                if (scoringGroup.ScoringGroupId > 255 || scoringGroup.ScoringGroupId < 0) {
                    throw new ArgumentOutOfRangeException($"The scoringgroup Id must be between 0 and 255, but it is {scoringGroup.ScoringGroupId}");
                }

                foreach (var section in scoringGroup.Sections.Where(s => includedSections.Contains(s.SectionLetterId))) {
                    sectionInfos.Add(ExtractSectionInfo(section));

                    var sectionNumber = SectionModelMapping.ConvertToSectionNumber(section.SectionLetterId);
                    var settingsDtos = await BridgemateSettingsProvider.GetBridgemateSettingsAsync("", SettingsSource.PreferredSettings, section.SectionLetterId);
                    // Single throws when the provider returns zero or several entries; the catch
                    // below then reports an external error and marks the sync incomplete.
                    var settings = settingsDtos.Single().Value;
                    maximumResultsToShow = settings.MaximumResults.ToInteger();
                    bool settingsAtSectionLevel = section.SettingsForAllTables.Any();

                    // overrule section/application settings if table settings
                    if (settingsAtSectionLevel && !useApplicationSettings) {
                        // Section-level values are laid over the preferred settings, which supply
                        // anything the dictionary lacks.
                        settings = Bridgemate2Settings.CreateFromDictionary(section.SettingsForAllTables, settings);
                    }

                    // One table with KeepBridgematesAlive set is enough to flag the settings bytes
                    // for the whole section.
                    bool is3ImpAveragePlusScoringAndResults = section.Tables.Any(t => t.KeepBridgematesAlive == true);
                    bool notProcessed = false;
                    // The byte array is built once per section and shared by every table, so
                    // table-level settings do not change what AddBridgemateToServer sends.
                    var settingsBytes = BasSession.MaakByteArrayVoorSpecificSettings(notProcessed, is3ImpAveragePlusScoringAndResults, false, settings);
                    foreach (var table in section.Tables) {
                        bool settingsAtTableLevel = table.SettingsForAllBridgemates.Any();

                        int tableNumber = table.TableNumberId;
                        await AddBridgemateToServer(section, table, settingsBytes);

                        if (isTeamsScoring) {
                            // fix set maxres and correct scoring per table
                            var tableSettings = settings;
                            // Table settings only apply when the section has none; if the section
                            // has its own settings, table dictionaries are ignored for maxRes.
                            if (!settingsAtSectionLevel & settingsAtTableLevel && !useApplicationSettings) {
                                tableSettings = Bridgemate2Settings.CreateFromDictionary(table.SettingsForAllBridgemates, settings);
                            }

                            // A missing MaximumResults becomes 0.
                            maxRes = (byte)tableSettings.MaximumResults.GetValueOrDefault();
                            // This check runs after AddBridgemateToServer, so a table without a
                            // group number is already registered when the exception aborts the
                            // initialization.
                            if (table.GroupNumber == 0) {
                                throw new InvalidOperationException("The table groupnumber must be set for teams scoring.");
                            }

                            var scoringType = Bm2USBService.ConvertToBridgemate2ScoringType(ScoringTypes.Teams, Bm2USBService.DateScoreType.NBB, true, false);
                            // Score calculation is keyed by the table's group number, so tables
                            // sharing a group number write the same group again and the last one's
                            // maxRes wins.
                            await _service.SetScoreCalculationAsync((byte)table.GroupNumber, maxRes, scoringType);
                        }
                    }
                }

                // Non-teams groups get one score calculation call keyed by the scoring group id.
                if (!isTeamsScoring) {
                    maxRes = (byte)maximumResultsToShow;

                    bool has3ImpAveragePlusMinus = scoringGroup.ScoringGroupMethod.Has3ImpAveragePlusMinus();
                    Bm2USBService.DateScoreType dateScoreType = Bm2USBService.ConvertToBridgemate2DateScoreOption(scoringGroup.ScoringGroupMethod);
                    var scoringType = Bm2USBService.ConvertToBridgemate2ScoringType(
                        scoringGroup.ScoringGroupMethod, dateScoreType, has3ImpAveragePlusMinus, false);
                    await _service.SetScoreCalculationAsync((byte)scoringGroup.ScoringGroupId, maxRes, scoringType);
                }
            }

            // Pair numbering is set for every section in the model, not only the included ones;
            // the flag is false only for IMPsSeparate winners.
            foreach (var section in modelBasedModel.GetSections()) {
                var sectionNumber = SectionModelMapping.ConvertToSectionNumber(section.SectionLetterId);
                var setResult = await _service.SetPairNumberingForSectionAsync(sectionNumber, section.Winners != WinnersType.IMPsSeparate);
                // A failed pair numbering call is logged twice but does not stop or fail the
                // initialization.
                if (setResult.Result != Bm2USBService.ServerResponse.ServerReply.COMMANDEXECUTED) {
                    DebugLogger.Warn($"Failed to set pairnumbering for section {section.SectionLetterId}");
                    ErrorLogger.Warn($"Failed to set pairnumbering for section {section.SectionLetterId}");
                }
            }

            // Reads player number and names back from the server for each table and each of the
            // four positions, keyed by section letters and table number.
            var sectionsAndTablesWithPlayerData = new List<(string sectionLetters, int bridgemateNumber, string playerNumber, string playerNamesInfo)>();
            foreach (var section in modelBasedModel.GetSections()) {
                var sectionNumber = SectionModelMapping.ConvertToSectionNumber(section.SectionLetterId);
                foreach (var table in section.Tables) {
                    foreach (var position in new List<BasSession.Bridgemate2PlayerDirection> {
                                 BasSession.Bridgemate2PlayerDirection.North, BasSession.Bridgemate2PlayerDirection.East,
                                 BasSession.Bridgemate2PlayerDirection.South, BasSession.Bridgemate2PlayerDirection.West
                             }) {
                        var playerInfo = await _service.GetPlayerNumberNamesAsync(sectionNumber, table.TableNumberId, position);
                        var entry = (section.SectionLetterId, table.TableNumberId, playerInfo.Item2, playerInfo.Item3);
                        sectionsAndTablesWithPlayerData.Add(entry);
                    }
                }
            }

            var sectionsPerSession = sectionsAndTablesWithPlayerData.GroupBy(t => t.sectionLetters).ToList();

            // Synchronized is set only when every step finished; any exception sets HasIncomplete
            // instead.
            base.SyncStatus = BM3Infrastructure.Enums.ServerSyncStatus.IsSynchronized;
            ServerInitializationResult result = SuccessInitResult(ServerType, nameof(InitializeTableDomainDataAsync));
            result.SectionInfos = sectionInfos;
            return result;
        } catch (Exception e) {
            base.SyncStatus = BM3Infrastructure.Enums.ServerSyncStatus.HasIncomplete;
            // always report unexpected errors
            return ExternalErrorInitResult(ServerType, e, nameof(InitializeTableDomainDataAsync));
        } finally {
            // ensure Busy is not left on after processing, but only if this operation has also set Busy
            ReleaseServerAccess();
        }
#pragma warning restore CA2012 // Use ValueTasks correctly
    }


    /// <summary>
    /// Returns an empty list both when access is refused and when any exception occurs, so polling
    /// keeps going; errors only reach CompositeErrorLogger.
    /// </summary>
    public async Task<List<EventQueueItem>> PollNewEventDataAsync(int? fromId = null) {
        bool hasAccess = await GetServerAccessAsync(caller: nameof(PollNewEventDataAsync));
        if (!hasAccess) {
            // no further attempts if timeout
            return new List<EventQueueItem>();
        }

        try {
            var getter = new EventQueItemProcessor(_service);
            // SectionModelMapping.ConvertToSectionLetters is handed to the processor to turn
            // server section numbers into section letters.
            var eventQueueItems = await getter.GetEventQueueItemsAsync(SectionModelMapping.ConvertToSectionLetters);
            if (!eventQueueItems.Any()) {
                return eventQueueItems;
            }

            var counts = eventQueueItems.GroupBy(item => item.Type).ToList();
            // Builds a per-type summary for the debug log, for example " SetPlayerNumber: 2,
            // Score: 5".
            var count = $" {String.Join(", ", counts.Select(item => $"{item.Key}: {item.Count()}"))}";
            DebugLogger.Debug($"{nameof(Bridgemate2Communicator)}.{nameof(PollNewEventDataAsync)}: {count}");

            var sectionMapping = DataReader.GetSectionMapping(true, false);
            foreach (var item in eventQueueItems) {
                // Each item gets the session guid mapped to its section letters, read from the
                // same mapping type the initializers use.
                string sectionGuid = sectionMapping.GetSessionGuid(item.SectionLetters)!;
                item.SessionGuid = sectionGuid;
            }

            foreach (var setPlayerEvent in eventQueueItems.OfType<SetPlayerNumberEventQueueItem>()) {
                // Fixed-width columns keep the name log aligned: six spaces, section right-aligned
                // in 3, table left-aligned in 4, direction in 5, player number in 10.
                var logEntry = $"{string.Empty,6}New playernumber from table: {setPlayerEvent.SectionLetters,3}{setPlayerEvent.TableNumber,-4} {setPlayerEvent.Position.ToBridgemate2Direction(),-5} " +
                               $"playernumber:  {setPlayerEvent.PlayerNumber,-10}";
                NameLogger.Debug(logEntry);
            }

            return eventQueueItems;
        } catch (Exception e) {
            // don't interrupt the polling process due to errors
            CompositeErrorLogger.Error(e);
            return new List<EventQueueItem>();
        } finally {
            // ensure Busy is not left on after processing, but only if this operation has also set Busy
            ReleaseServerAccess();
        }
    }

    /// <summary>
    /// Forwards to PollNewEventDataAsync with no starting id.
    /// </summary>
    public async Task<List<EventQueueItem>> GetNewServerDataAsync() {
        return await PollNewEventDataAsync();
    }

    /// <summary>
    /// Does not contact the server; it always reports Invalid with three empty strings.
    /// </summary>
    public async Task<(DeviceRegistrationResult, string, string, string)> GetServerRegistrationStatus() {
        await Task.CompletedTask;
        return (DeviceRegistrationResult.Invalid, "", "", "");
    }
}
