using BellaLin.Bridgemate3.Infrastructure.Common;
using BellaLin.Bridgemate3.Infrastructure.Models;
using BellaLin.Bridgemate3.Infrastructure.Models.CommunicationResults;
using BellaLin.Bridgemate3.Infrastructure.ValueTypes;
using static BellaLin.Bridgemate3.Infrastructure.ValueTypes.ServerInfo;
using BellaLin.BCS.App.Interfaces;
using BellaLin.BCS.App.Results;
using BellaLin.Bridge.Net5.Interfaces;
using BellaLin.Bridgemate3.Infrastructure.ScoreCalculation;
using BellaLin.Framework.Net5.Extensions;
using JetBrains.Annotations;
using System.Text.Json;
using BM3Infrastructure.Enums;

namespace BellaLin.BCS.App
{
    /// <summary>
    /// An implementation of <see cref="IServerCommunication"/> that communicates with a cloud-based instance of <see cref="AppServer"/>.
    /// It directly calls instance members of the AppServer in an mirrored instance (<see cref="_mirror"/>).
    /// <see cref="BridgemateServerCommunicator"/> provides the rest of the implementation of this abstraction.
    /// </summary>
    public partial class BridgemateCloudServerCommunicator : BridgemateServerCommunicator, IManageOnlineEvents
    {
        /// <summary>
        /// Upload all players (or, more precisely in this implementation, their player card numbers)
        /// to the cloud. When players aren't there (their table hasn't played in a round and
        /// set pair/table numbers, for instance) you still need to communicate that this player
        /// is going to play.
        /// </summary>
        private Task<(BridgemateServerType serverType, ResultCode, string message)> UploadPairsHoldingAsync(IEnumerable<string> playerNumbers, SectionModelMapping sectionMapping)
        {
            // Blank entries are dropped and duplicates collapse in the set, so the filter below
            // does a set lookup. For example, "12", " ", "12" and "7" become {12, 7}.
            var numbers = playerNumbers.Where(number => !number.IsNullOrWhiteSpace()).ToHashSet();
            // One seat-generated number switches the whole batch to a full upload, and an empty
            // set also means a full upload. Otherwise only pairs that hold one of the listed
            // numbers are sent.
            if (numbers.Count == 0 || numbers.Any(PlayerNumberRules.IsSeatGenerated))
            {
                return UploadPairsAsync(sectionMapping);
            }

            // A pair is included when its NS or its EW player carries a listed number. One match
            // is enough.
            return UploadPairsAsync(
                sectionMapping,
                pair => new[] { PlayerInPairDirection.NS, PlayerInPairDirection.EW }.Any(
                    position =>
                    {
                        var player = pair.GetPlayerByDirection(position);
                        // A direction with no player never matches, but it does not exclude the
                        // pair. The other direction can still match.
                        return player is not null && numbers.Contains(player.PlayerNumberId);
                    }
                )
            );
        }

#if false // repeat UploadPairsAsync and SwapPlayersAsync of BridgemateCloudServerCommunicator.RankingsAndPairs.cs and BridgemateCloudServerCommunicator.ServerControl.cs
        /// <summary>
        /// Upload all (or all NS or all EW) pairs to the cloud
        /// </summary>
        /// <returns>ServerMessage (directly created from the mirrored server)</returns>
        private async Task<(BridgemateServerType serverType, ResultCode, string message)> UploadPairsAsync(SectionModelMapping sectionMapping, Func<ParticipantModel, bool> include = null)
        {
            return await RunMirrorDataFunctionAsync(async (mirror) =>
            {
                // The section is read from the mirror and only its letters are taken from the
                // argument, so the pair numbers and players sent reflect the mirror's current
                // state.
                var updatedSectionModel = mirror.SectionModelMapping.Sections[sectionMapping.SectionLetters];
                var pairs = (updatedSectionModel.Participants
                        // Filter players
                        .Where(pair => include?.Invoke(pair) ?? true))
                    .ToArray();

                DebugLogger.Debug($"Uploading {pairs.Length} pairs for section letters {sectionMapping.SectionLetters}");
                // Step 1: patch the pair numbers on section and where needed, on the players.
                var patchData = new
                {
                    sectionID = new
                    {
                        number = updatedSectionModel.SectionNumber,
                        letter = updatedSectionModel.SectionLetters
                    },
                    pairs = pairs.Select(pair => new
                    {
                        pairNumber = pair.PairNumber,
                        direction = pair.Direction switch
                        {
                            PairDirection.NS => "NorthSouth",
                            PairDirection.EW => "EastWest",
                            _ => "Unknown",
                        },
                        playerNumbers = BCSJsonEncoder.EncodePlayerNumbersAsStrings(pair.SortedPlayerNumberIds),
                        // Include Section directly with metadata so the server can look it up without session context
                        sectionNumber = updatedSectionModel.SectionNumber,
                        sectionLetters = updatedSectionModel.SectionLetters
                    }).ToArray()
                };
                DebugLogger.Debug($"Serialized data for my request: {patchData.BuildTree().ToPrettyString()}");
                var response = await WriteToServerAsync("patch", "UploadPairsAsync"
                    , patchData
                    , false);
                // Every non-OK code collapses to Error for the caller. The server's code and body
                // appear only in the debug log.
                if (response.ResultCode != ResultCode.OK)
                {
                    DebugLogger.Debug($"Error in response ({response.ResultCode})");
                    DebugLogger.Debug($"-> {response.ResultBody}");
                    return ResultCode.Error;
                }
                return ResultCode.OK;
            }, "UploadPairsAsync", true);
        }

        /// <inheritdoc />
        public async Task<(BridgemateServerType serverType, ResultCode result, string message)> SwapPlayersAsync(string sectionLetters, int tableNumber, int roundNumber, B3I_ScoringSide scoringSide, SectionModelMapping sectionMapping)
        {
            return await RunMirrorDataFunctionAsync(async (mirror) =>
            {
                var writeRequest = new
                {
                    tableNumber,
                    roundNumber,
                    sectionLetters,
                    scoringSide
                };
                // Table, round, section letters and scoring side fully identify the swap. The
                // mirror itself is not read for this request.
                var response = await WriteToServerAsync("patch", "SwapPlayersAsync"
                    , writeRequest
                    , false);
                if (response.ResultCode != ResultCode.OK)
                {
                    // As with the pair upload, any non-OK response is logged and reported only as
                    // Error.
                    DebugLogger.Debug($"Error in response ({response.ResultCode})");
                    DebugLogger.Debug($"-> {response.ResultBody}");
                    return ResultCode.Error;
                }
                return ResultCode.OK;
            }, "SwapPlayersAsync");
        }
#endif

        /// <summary>
        /// Download the settings from the server and copy the section information to local.
        /// To finish the OnlineEvents setup, we call the bridgemate server directly:
        /// starting now, the cloud server knows the link to the online event and so it 
        /// can request information about the local sessions (start times, rounds etc)>
        /// </summary>
        /// <param name="events"></param>
        /// <returns></returns>
        public async Task<(BridgemateServerType, ResultCode, string)> UpdateSectionsAsync(SessionListModel events)
        {
            // Upload is only called first time for the cloud server. After this many sections will exist.
            CompositeErrorLogger.Error(new BCSAppException($"Error in {nameof(UpdateSectionsAsync)}. " +
                                                  $"This method should not be called for the CloudCommunicator"));
            await Task.Delay(1);
            // This method always logs and returns Error for this communicator. Sections reach the
            // cloud through other paths.
            return (ServerType, ResultCode.Error, "Internal error: attempted to upload sections through the cloud server. " +
                                                                      "Please contact BellaLin support.");
        }

#if false // repeats UpdateServerAsync of BridgemateCloudServerCommunicator.RankingsAndPairs.cs
        /// <summary>
        /// Directly read data from the mirrored server and create the serverupdatemodel.
        /// If the event has been initialized:
        /// - downloads sessions from cloud and copies essential data to local sessions
        /// - download pairs from cloud and copies essential data to local pairs
        /// </summary>
        /// <returns>ServerUpdateModel</returns>
        public async Task<(BridgemateServerType serverType, ResultCode, string message)> UpdateServerAsync()
        {
            return await RunMirrorDataFunctionAsync(async (mirror) =>
            {
                // Download online event settings
                var onlineEvents = await GetOnlineEvents();
                // The mirror is reassigned, so the lock and the event data below use the instance
                // returned after the cloud sessions were applied.
                mirror = await UpdateOnlineSessionsFromCloudAsync(mirror);
                ServerChangedData eventData;
                // Building the event data and attaching the online events happen under the
                // mirror's lock, so other code that locks the mirror sees both steps or neither.
                lock (mirror)
                {
                    eventData = GetFreshEventData(mirror, mirror.Version);
                    // Cloud online events are attached only when the mirror already has online
                    // events set. If the mirror has none while the cloud returns some, the event
                    // is treated as misconfigured and nothing is attached.
                    if (mirror.OnlineEvents != null)
                    {
                        eventData.OnlineEvents = onlineEvents;
                    }
                    else if (onlineEvents.Any())
                    {
                        CompositeErrorLogger.Error(new BCSAppException($"Error in {nameof(UpdateServerAsync)}. " +
                                                              $"Event has no online event set."));
                        UpdateResults(new BM3Infrastructure.Models.BMError("Configuration error!",
                            "Got online events for an event that should not be on BCSC. Please report to Bellalin' support."
                        ));
                        return ResultCode.Error;
                    }
                    // else: both database and server do not have info; don't copy data.

                }

                // OK is also returned when neither the mirror nor the cloud has online events. In
                // that case the fresh event data goes out without online events.
                return ResultCode.OK;
            }, "UpdateServerAsync");
        }
#endif

        /// <inheritdoc />
        public async Task<ServerUpdatedResult> UpdateSingleTableDomainDataAsync(BridgeTableModel table, bool isLastUpdate)
        {
            // The call is only logged. The table data is not sent to the cloud.
            DebugLogger.Debug($"{nameof(UpdateSingleTableDomainDataAsync)}({nameof(table)}:{table},{nameof(isLastUpdate)}:{isLastUpdate}");
            await Task.Delay(1);
            // The caller gets a not-implemented result rather than an exception, so a mixed
            // local/cloud flow can carry on.
            return NotImplementedUpdateResult(ServerType, nameof(UpdateSingleTableDomainDataAsync));
        }

        /// <inheritdoc />
        public async Task<ServerUpdatedResult> UpdateBridgemateSettingsAsync(BridgemateSettingsModel singleBridgemateSettings)
        {
            DebugLogger.Debug("Enter UpdateBridgemateSettingsAsync");
            // Updating a single Bridgemate's settings reuses the initialization path and wraps its
            // result.
            return new ServerUpdatedResult(await InitializeBridgemateSettingsAsync(singleBridgemateSettings));
        }

#if false // repeats UpdateRankings of BridgemateCloudServerCommunicator.RankingsAndPairs.cs (this one only answers a fake response)
        /// <summary>
        /// Copying public properties is not needed because of the anticorruption layer. 
        /// That is, PlusPointsCarriedOnline is already set properly in the (mirrored) local
        /// data structures. Now write this back to the database.
        /// <seealso cref="OnlineSessionsPlusPointsSender"/>
        /// </summary>
        /// <param name="participants"></param>
        /// <returns></returns>
        public async Task<(BridgemateServerType serverType, ResultCode, string message)> UpdateRankings(ParticipantListModel participants)
        {
            return await RunMirrorDataFunctionAsync((mirror) =>
            {
                lock (mirror)
                {
                    var mirrorParticipants = mirror.Sections
                        .SelectMany(section => section.Value.Participants
                            .Select(participant => new
                            {
                                participantId = participant.ParticipantId,
                                plusPointsCarriedOnline = participant.PlusPointsCarriedOnline,
                                lastSyncedToCloudUtc = participant.LastSyncedToCloudUtc
                            })
                        );
                    var patchData = new
                    {
                        participants = mirrorParticipants
                    };
                }

                return Task.Run(() => (ServerType, ResultCode.OK, "Fake response"));
            }, "UpdateRankings");
        }
#endif

        /// <summary>
        /// Fetches all OnlineEvents from the cloud server.
        /// This only does something on the cloud server, as we do not want the local server to have any
        /// idea of their existence. The cloud server later in the process takes the actions for it.
        /// </summary>
        /// <returns>A list of unique GUIDs linking AppServer sessions to (OnlineEvent, Section) combinations.</returns>
        public async Task<List<OnlineEvent>> GetOnlineEvents()
        {
            // Every cloud call must first get server access. When that fails the caller gets an
            // empty list, the same result as an event with no online events.
            if(!await GetServerAccessAsync(caller: nameof(GetOnlineEvents)))
            {
                return new List<OnlineEvent>();
            }

            try
            {
                // The success flag and error text are not examined. Only a null result is treated
                // as "nothing retrieved".
                var (isOK, error, sessionRetrievalResult) = await _sessionCommunicator.RetrieveOnlineEvents(GetId(""));
                if (sessionRetrievalResult == null)
                {
                    return new List<OnlineEvent>();
                }

                var onlineEvents = sessionRetrievalResult.Events;
                // The credit balance arrives once per response and is copied onto each event, so
                // callers need only the list.
                foreach (var onlineEvent in onlineEvents)
                {
                    onlineEvent.CreditBalance = sessionRetrievalResult.CreditBalance;
                }
                return onlineEvents;
            }
            catch (Exception e)
            {
                // Any exception is logged and turned into an empty list, so a failed retrieval
                // never throws to the caller.
                CompositeErrorLogger.Error(e);
                return new List<OnlineEvent>();
            }
            finally 
            {
                // Access is released on every path after it was acquired, including exceptions.
                // The early return above never acquired it, so it does not release.
                ReleaseServerAccess();
            }

        }

        /// <summary>
        /// Starts an online session.
        /// - First a check is done if the OnlineEvent exists and can be registered to;
        /// - Then the OnlineEvent is registered to BCSC.
        /// </summary>
        /// <param name="section">The app's session identifier.</param>
        /// <param name="roundDuration">Number of seconds to allow for each round.</param>
        /// <param name="onlineEventGuid">Random GUID supplied by the user.</param>
        /// <param name="localEventGuid">The GUID of the app.</param>
        /// <returns>Succesful result or an error message.</returns>
        public async Task<(SessionInitializeOnlineEventResult.OnlineEventInitResult, string)> RegisterOnlineEvent(
            string onlineEventGuid, string localEventGuid, string section, int roundDuration)
        {
            // The same exclusive access guards registration. Without it the user gets an error
            // result, not an exception.
            if (!await GetServerAccessAsync(caller: "RegisterOnlineEvent"))
            {
                return (SessionInitializeOnlineEventResult.OnlineEventInitResult.Error, "Could not get exclusive access to the Cloud server.");
            }

            try
            {
                var sections = new List<OnlineEventSectionData>()
                {
                    new OnlineEventSectionData()
                    {
                        // Exactly one section is registered per call. Its letters are converted to
                        // the section number the cloud expects, together with the round duration
                        // in seconds.
                        SectionNumber = SectionModelMapping.ConvertToSectionNumber(section),
                        RoundDuration = roundDuration
                    }
                };

                // The local event GUID is passed through GetId before it is sent, while the online
                // event GUID goes as supplied.
                return await _sessionCommunicator.RegisterOnlineEventAsync(GetId(localEventGuid), onlineEventGuid, sections);
            }
            catch (Exception e)
            {
                CompositeErrorLogger.Error(e);
                // The exception message is handed back as the user-facing error text next to the
                // Error result.
                return (SessionInitializeOnlineEventResult.OnlineEventInitResult.Error, e.Message);
            }
            finally
            {
                ReleaseServerAccess();
            }
        }


        /// <summary>
        /// A local event and all its sessions are pushed to the cloud when any session is registered online the first time.
        /// The appguid is a combination of the session callback guid and the local event guid, so this has a 1-to-1 relationship
        /// to local events. If no local event map node is found, this local event had not linked a session in the local database
        /// to the cloud server (yet).
        /// </summary>
        /// <param name="localEventGuid"></param>
        /// <returns></returns>
        public async Task<bool> HasLocalEventBeenUploaded(string localEventGuid)
        {
            // False here means either "not uploaded" or "could not get access". Callers cannot
            // tell these apart.
            if(!await GetServerAccessAsync(caller: nameof(HasLocalEventBeenUploaded)))
            {
                return false;
            }

            try
            {
                // The GUID is passed as given, unlike RegisterOnlineEvent, which wraps it in
                // GetId.
                var (exists, _, errorMessage) = await _sessionCommunicator.DoesSessionExist(localEventGuid);
                if (!exists)
                {
                    // Every false answer is logged as a warning, including the normal case where
                    // the event was simply never uploaded.
                    CompositeErrorLogger.Warn($"Error when checking for local event on app '{localEventGuid}': '{errorMessage}'");
                }
                return exists;
            }
            catch (Exception e)
            {
                CompositeErrorLogger.Error(e);
                // An exception also yields false, so a failed check looks the same as an event
                // that was never uploaded.
                return false;
            }
            finally
            {
                ReleaseServerAccess();
            }
        }


        /// <inheritdoc />
        public async Task<BM3Infrastructure.Enums.ResultCode> ResetProcessedBoardsAsync(string sectionLetters, IEnumerable<int> tableNumbers)
        {
            // Table-level actions are not supported by the cloud server. These methods report
            // NotImplemented instead of throwing, and they change no state.
            await Task.CompletedTask;
            return BM3Infrastructure.Enums.ResultCode.NotImplemented;
        }

        /// <inheritdoc />
        public async Task<BM3Infrastructure.Enums.ResultCode> CloseUpToRound(string sectionLetters, int roundNumber)
        {
            await Task.CompletedTask;
            return BM3Infrastructure.Enums.ResultCode.NotImplemented;
        }

        /// <inheritdoc />
        public async Task<BM3Infrastructure.Enums.ResultCode> DeleteTablesAsync(string section, IEnumerable<int> tableNumbers)
        {
            await Task.CompletedTask;
            return BM3Infrastructure.Enums.ResultCode.NotImplemented;
        }

        /// <inheritdoc />
        public async Task<BM3Infrastructure.Enums.ResultCode> LogOffTablesAsync(string section, IEnumerable<int> tableNumbers)
        {
            await Task.CompletedTask;
            return BM3Infrastructure.Enums.ResultCode.NotImplemented;
        }

        /// <inheritdoc />
        public async Task<BM3Infrastructure.Enums.ResultCode> ResetTDCallAsync(string section, int tableNumber)
        {
            await Task.CompletedTask;
            return BM3Infrastructure.Enums.ResultCode.NotImplemented;
        }

        /// <inheritdoc />
        public async Task<BM3Infrastructure.Enums.ResultCode> InsertOrUpdateTDCallAsync(TDCallModel call)
        {
            await Task.CompletedTask;
            return BM3Infrastructure.Enums.ResultCode.NotImplemented;
        }

        /// <inheritdoc />
        public async Task<BM3Infrastructure.Enums.ResultCode> SetBridgemateToOffline(string section, int tableNumber)
        {
            await Task.CompletedTask;
            return BM3Infrastructure.Enums.ResultCode.NotImplemented;
        }

        /// <inheritdoc />
        public async Task<BM3Infrastructure.Enums.ResultCode> ResetBridgemateConnectionMode(string section, int tableNumber)
        {
            await Task.CompletedTask;
            return BM3Infrastructure.Enums.ResultCode.NotImplemented;
        }
        
#if false // repeats UpdateTDCall of BridgemateCloudServerCommunicator.RankingsAndPairs.cs (this one only answers a fake response)
        /// <inheritdoc />
        public async Task<(BridgemateServerType serverType, ResultCode, string message)> UpdateTDCall(TDCallModel tdCall)
        {
            return await RunMirrorDataFunctionAsync((mirror) =>
            {
                var patchData = new
                {
                    id = tdCall.Id,
                    sectionLetters = tdCall.SectionLetters,
                    tableNumber = tdCall.TableNumber,
                    message = tdCall.Message,
                    time = tdCall.Time,
                    isSentToTD = tdCall.IsSentToTD,
                    status = tdCall.Status,
                    bridgemateProperties = tdCall.BmProperties.ToDictionary(item => item.Key, item => item.Value)
                };
                return Task.Run(() => (ServerType, ResultCode.OK, "Fake response"));
            }, "UpdateTDCall");
        }
#endif
    }
}
