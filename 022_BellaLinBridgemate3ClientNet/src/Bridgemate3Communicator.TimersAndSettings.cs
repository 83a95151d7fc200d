using BellaLin.Bridgemate3.Infrastructure.Common;
using BellaLin.Bridgemate3.Infrastructure.Interfaces;
using BellaLin.Bridgemate3.Infrastructure.Models;
using BellaLin.Bridgemate3.Infrastructure.Models.CommunicationResults;
using BellaLin.Bridgemate3.Infrastructure.Models.EventQueue;
using BellaLin.Bridgemate3.Infrastructure.ScoreCalculation;
using static BellaLin.Bridgemate3.Infrastructure.ValueTypes.ServerInfo;
using BellaLin.Framework.Net5.Extensions;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using BM3Infrastructure.Enums;

namespace BellaLin.Bridgemate3.Client.Net
{
    public partial class Bridgemate3Communicator : BridgemateServerCommunicator
    {
        public async Task<(BM3Infrastructure.Enums.ResultCode, string)> SetBridgeTimerDefaultSettings(IEnumerable<string> sectionLetters, byte timerDuration, byte timerAlarm, byte timerBreak)
        {
            DebugLogger.Debug($"{nameof(SetBridgeTimerDefaultSettings)}({nameof(sectionLetters)}: " +
                              $"{string.Join(",", sectionLetters)}, " +
                              $" {nameof(timerDuration)}: {timerDuration}, " +
                              $" {nameof(timerAlarm)}: {timerAlarm}, " +
                              $" {nameof(timerBreak)}: {timerBreak})");

            // This call waits at most 5000 for server access. The settings and event calls pass
            // null instead.
            if (!await GetServerAccessAsync(5000, nameof(SetBridgeTimerDefaultSettings)))
            {
                // The finally below is not reached on a timeout, so the lock is released only
                // after it was actually obtained.
                return TimeOutResponse(nameof(SetBridgeTimerDefaultSettings));
            }

            try
            {
                var settingsList = new BridgemateSettingsListModel();
                // All sections share this one dictionary instance. The keys are the parameter
                // names with the first letter lowered, and GetBridgeTimerDefaultSettings reads
                // them back by the same rule from the TimerSettings names.
                var settingsDictionary = new Dictionary<string, string>
                {
                    {nameof(timerDuration).Uncapitalize(), timerDuration.ToString()},
                    {nameof(timerAlarm).Uncapitalize(), timerAlarm.ToString()},
                    {nameof(timerBreak).Uncapitalize(), timerBreak.ToString()},
                };

                foreach (var sectionLetter in sectionLetters)
                {
                    var modelItem = new BridgemateSettingsModel
                    {
                        SectionLetterId = sectionLetter,
                        Settings = settingsDictionary
                    };

                    settingsList.Add(modelItem);
                }

                // The whole list goes in one call; an empty sectionLetters still sends an empty
                // list.
                var result = await _bm3ServerClient.PutMultipleBridgemateSettingsAsync(settingsList, 1024);
                return ConvertCommunicationResult(result);
            }
            catch (Exception exception)
            {
                CompositeErrorLogger.Error(exception);
                return ExternalErrorResponse(exception, nameof(SetBridgeTimerDefaultSettings));
            }
            finally
            {
                // Released on every path once access was granted, including exceptions, so the
                // next caller is not blocked.
                ReleaseServerAccess();
            }
        }

        public async Task<(BM3Infrastructure.Enums.ResultCode, string)> ResumeTimers(
            int currentRound, int remainingTime, bool isInBreak, IEnumerable<string> sectionLetters = null)
        {

            DebugLogger.Debug($"Bridgemate3Communicator.{nameof(ResumeTimers)}(" +
                              $"{nameof(currentRound)}: {currentRound}, " +
                              $"{nameof(remainingTime)}: {remainingTime}, " +
                              $"{nameof(isInBreak)}: {isInBreak}, " +
                              $"{nameof(sectionLetters)}: {string.Join(",", sectionLetters ?? new List<string>())})");

            if (!await GetServerAccessAsync(5000, nameof(ResumeTimers)))
            {
                return TimeOutResponse(nameof(ResumeTimers));
            }

            try
            {
                // Running set to true resumes the timers. The remaining time and break flag are
                // written as given, not kept from the terminal's current state.
                var timerStateModel = new TimerStateModel
                {
                    RoundId = currentRound,
                    RemainingTime = remainingTime,
                    Running = true,
                    Break = isInBreak
                };

                return await SetTimerState(timerStateModel, sectionLetters);
            }
            catch (Exception exception)
            {
                CompositeErrorLogger.Error(exception);
                return ExternalErrorResponse(exception, nameof(ResumeTimers));
            }
            finally
            {
                ReleaseServerAccess();
            }
        }

        public async Task<(BM3Infrastructure.Enums.ResultCode, string)> PauseTimers(
            int currentRound, int remainingTime, bool isInBreak, IEnumerable<string> sectionLetters = null)
        {
            DebugLogger.Debug($"Bridgemate3Communicator.{nameof(PauseTimers)}(" +
                              $"{nameof(currentRound)}: {currentRound}, " +
                              $"{nameof(remainingTime)}: {remainingTime}, " +
                              $"{nameof(isInBreak)}: {isInBreak}, " +
                              $"{nameof(sectionLetters)}: {string.Join(",", sectionLetters ?? new List<string>())})");

            if (!await GetServerAccessAsync(5000, nameof(PauseTimers)))
            {
                return TimeOutResponse(nameof(PauseTimers));
            }

            try
            {
                // Running set to false pauses the timers at the remaining time the caller
                // supplies.
                var timerStateModel = new TimerStateModel
                {
                    RoundId = currentRound,
                    RemainingTime = remainingTime,
                    Running = false,
                    Break = isInBreak
                };

                return await SetTimerState(timerStateModel, sectionLetters);
            }
            catch (Exception exception)
            {
                CompositeErrorLogger.Error(exception);
                return ExternalErrorResponse(exception, nameof(PauseTimers));
            }
            finally
            {
                ReleaseServerAccess();
            }
        }

        public async Task<(BM3Infrastructure.Enums.ResultCode, string)> AdjustTimers(
            int currentRound, int remainingTime, bool isInBreak, IEnumerable<string> sectionLetters = null)
        {
            DebugLogger.Debug($"Bridgemate3Communicator.{nameof(AdjustTimers)}(" +
                              $"{nameof(currentRound)}: {currentRound}, " +
                              $"{nameof(remainingTime)}: {remainingTime}, " +
                              $"{nameof(isInBreak)}: {isInBreak}, " +
                              $"{nameof(sectionLetters)}: {string.Join(",", sectionLetters ?? new List<string>())})");

            if (!await GetServerAccessAsync(5000, nameof(AdjustTimers)))
            {
                return TimeOutResponse(nameof(AdjustTimers));
            }

            try
            {
                // Running is left at its default here, unlike Pause and Resume, which set it
                // explicitly.
                var timerStateModel = new TimerStateModel
                {
                    RoundId = currentRound,
                    RemainingTime = remainingTime,
                    Break = isInBreak
                };

                return await SetTimerState(timerStateModel, sectionLetters);
            }
            catch (Exception exception)
            {
                CompositeErrorLogger.Error(exception);
                return ExternalErrorResponse(exception, nameof(AdjustTimers));
            }
            finally
            {
                ReleaseServerAccess();
            }
        }

        private async Task<(BM3Infrastructure.Enums.ResultCode, string)> SetTimerState(
            TimerStateModel state, IEnumerable<string> sectionLetters = null)
        {
            var result = default((BM3Infrastructure.Enums.ResultCode, string));
            // A null list means one call with an empty section id rather than one per section; an
            // empty list makes no call and returns the default tuple.
            if (sectionLetters == null)
            {
                state.SectionLetterId = string.Empty;
                result = ConvertCommunicationResult(await _bm3ServerClient.SetTimerStateAsync(state));
            }
            else
            {
                // The same state object is reused, so only its section id changes between calls.
                // Only the last section's result is returned; an earlier failure is overwritten by
                // a later success.
                foreach (var sectionLetter in sectionLetters)
                {
                    state.SectionLetterId = sectionLetter;
                    result = ConvertCommunicationResult(await _bm3ServerClient.SetTimerStateAsync(state));
                }
            }

            return result;
        }

        /// <summary>
        /// This method does not take the server access lock, unlike the setters.
        /// </summary>
        public async Task<TimerStateListModel> GetTimerStatuses(IEnumerable<string> sectionLetters = null, int tableNumberId = 1)
        {
            DebugLogger.Debug($"Bridgemate3Communicator.{nameof(GetTimerStatuses)}" +
                              $"({string.Join(",", sectionLetters ?? new List<string>())})");

            var states = new TimerStateListModel();
            // A null list queries with an empty section id, and the table number is not passed on
            // that path. An empty list returns an empty model without any call.
            if (sectionLetters == null)
            {
                states = await _bm3ServerClient.GetTimerStatesAsync("");
            }
            else
            {
                foreach (var sectionLetter in sectionLetters)
                {
                    states.AddRange(await _bm3ServerClient.GetTimerStatesAsync(sectionLetter, tableNumberId: tableNumberId));
                }
            }

            return states;
        }

        public async Task<(byte timerDuration, byte timerAlarm, byte timerBreak)?>
            GetBridgeTimerDefaultSettings(string sectionLetterId, int tableNumberId)
        {

            DebugLogger.Debug($"{nameof(GetBridgeTimerDefaultSettings)}" +
                              $"({nameof(sectionLetterId)}: {sectionLetterId}, " +
                              $"{nameof(tableNumberId)}: {tableNumberId})");

            // Only the first settings entry is read. If server access times out or the call
            // throws, GetBridgemateSettingsAsync returns an empty list, which ends up here as
            // null.
            var settings = (await GetBridgemateSettingsAsync(sectionLetterId, tableNumberId)).FirstOrDefault()?.Settings;
            if (settings == null)
            {
                return null;
            }

            // All three keys must be present and parse as a byte (0 to 255). Otherwise the result
            // is null, the same as when no settings came back, so callers cannot tell the two
            // apart.
            if (settings.TryGetValue(nameof(TimerSettings.TimerDuration).Uncapitalize(), out string timerDurationString)
                && settings.TryGetValue(nameof(TimerSettings.TimerAlarm).Uncapitalize(), out string timerAlarmString)
                && settings.TryGetValue(nameof(TimerSettings.TimerBreak).Uncapitalize(), out string timerBreakString)
                && byte.TryParse(timerDurationString, out byte timerDuration)
                && byte.TryParse(timerAlarmString, out byte timerAlarm)
                && byte.TryParse(timerBreakString, out byte timerBreak))
            {
                return (timerDuration, timerAlarm, timerBreak);
            }

            return null;
        }

        public async Task<ServerInitializationResult> InitializeBridgemate3SettingsAsync(
            IBridgemate3Settings settings, string sectionLetters = null, int? tableNumber = null)
        {
            const string functionName = nameof(InitializeBridgemate3SettingsAsync);
            if (!await GetServerAccessAsync(null, functionName))
            {
                return TimeOutResult(ServerType, functionName);
            }

            try
            {
                // The primary-connection flag is set only when the keep-alive option is
                // OnMovement. Default settings are sent as an empty dictionary instead of the full
                // set.
                var bridgemate = new BridgemateModel(isPrimaryConnection: settings.WaitingForMovement == Bm3KeepAliveOption.OnMovement)
                {
                    SectionLetterId = sectionLetters,
                    Settings = new BridgemateSettingsModel(
                        sectionLetters,
                        0,
                        direction: B3I_Direction.North,
                        settings: settings.IsDefault ? new Dictionary<string, string>() : settings.GetBM3SettingsDictionary())
                };

                // The message is dropped; only the result code goes into the initialization
                // result.
                var (rc, msg) = await SetBridgemateSettings(bridgemate);
                return new ServerInitializationResult(ServerType, rc, false);
            }
            catch (Exception ex)
            {
                return ExternalErrorInitResult(ServerType, ex, functionName);
            }
            finally
            {
                ReleaseServerAccess();
            }
        }

        public async Task<ServerInitializationResult> InitializeBridgemateSettingsAsync(
            string sectionLetters,
            int? tableNumber = null,
            string profileName = "",
            SettingsSource source = SettingsSource.Auto)
        {
            const string functionName = nameof(InitializeBridgemateSettingsAsync);
            if (!await GetServerAccessAsync(null, functionName))
            {
                return TimeOutResult(ServerType, functionName);
            }

            try
            {
                var settings = await BridgemateSettingsProvider.GetBridgemateSettingsAsync(
                    profileName, source, sectionLetters, tableNumber);

                var errorMesages = new List<string>();
                foreach (var settingsKvp in settings)
                {
                    // Only the section part of the key is used. The table number passed in applies
                    // to every entry, and the direction is always North.
                    var (rc, msg) = await _bm3ServerClient.PutBridgemateSettingsAsync(
                        settingsKvp.Key.Item1,
                        tableNumber,
                        direction: B3I_Direction.North,
                        settings: settingsKvp.Value.GetBM3SettingsDictionary());

                    if (rc != BM3Infrastructure.Enums.CommunicationResult.Success)
                    {
                        string errorMsg = $"Put Bridgemate settings failed for section '{settingsKvp.Key.Item1}' " +
                                          $"with messag '{msg}'.";
                        CompositeErrorLogger.Warn(errorMsg);
                        errorMesages.Add(errorMsg);
                    }
                }

                // Success as long as at least one section was written. Only when every put fails,
                // or when the provider returns no settings at all (0 < 0 is false), is a
                // functional error returned with all messages joined.
                return errorMesages.Count < settings.Count ? 
                      SuccessInitResult(ServerType, functionName)
                    : InternalErrorInitResult(
                        ServerType, string.Join(Environment.NewLine, errorMesages), 
                        BM3Infrastructure.Enums.ResultCode.FunctionalError, functionName);
            }
            catch (Exception ex)
            {
                return ExternalErrorInitResult(ServerType, ex, functionName);
            }
            finally
            {
                ReleaseServerAccess();
            }
        }

        /// <summary>
        /// This overload does not take the server access lock itself, so callers are expected to
        /// hold it.
        /// </summary>
        private async Task<(BM3Infrastructure.Enums.ResultCode, string)> InitializeBridgemateSettingsAsync(
            Dictionary<string, string> settings,
            string sectionLettersId = null,
            int? tableNumberId = null,
            B3I_Direction direction = B3I_Direction.North)
        {
            var response = await _bm3ServerClient.PutBridgemateSettingsAsync(
                sectionLettersId, tableNumberId, direction, settings)
                    .ConfigureAwait(false);
            return ConvertCommunicationResult(response);
        }

        public async Task<BridgemateSettingsListModel> GetBridgemateSettingsAsync(
            string sectionLetterId = "", int? tableNumberId = null,
            B3I_Direction? direction = null, string bridgemateSettingsKey = "")
        {
            if (!await GetServerAccessAsync(null, nameof(GetBridgemateSettingsAsync)))
            {
                return new BridgemateSettingsListModel();
            }

            try
            {
                return await _bm3ServerClient.GetBridgemateSettingsListAsync(
                        sectionLetterId, tableNumberId, direction, bridgemateSettingsKey)
                    .ConfigureAwait(false);
            }
            catch (Exception exception)
            {
                CompositeErrorLogger.Error(exception);
                return new BridgemateSettingsListModel();
            }
            finally
            {
                ReleaseServerAccess();
            }
        }

        public async Task<(BM3Infrastructure.Enums.ResultCode, string)> DeleteBridgemateSettingsAsync(
            string? sectionLetterId = null, int? tableNumberId = null, B3I_Direction? direction = null)
        {
            if (!await GetServerAccessAsync(null, nameof(DeleteBridgemateSettingsAsync)))
            {
                return TimeOutResponse(nameof(DeleteBridgemateSettingsAsync));
            }

            try
            {
                var result = await _bm3ServerClient.DeleteBridgemateSettingsAsync(
                    sectionLetterId, tableNumberId, direction);
                return ConvertCommunicationResult(result);
            }
            catch (Exception exception)
            {
                return ExternalErrorResponse(exception, nameof(DeleteBridgemateSettingsAsync));
            }
            finally
            {
                ReleaseServerAccess();
            }
        }

    #region server communication

#if false // repeats UpdateBoardResultsAsync of Bridgemate3Communicator.PlayerSwap.cs
        public async Task<(BridgemateServerType, BM3Infrastructure.Enums.ResultCode, string)>
            UpdateBoardResultsAsync(List<TwinnedBoardResult> boardResults)
        {
            if (!await GetServerAccessAsync(null, nameof(UpdateBoardResultsAsync)))
            {
                return TimeOutErrorResult(ServerType, nameof(UpdateBoardResultsAsync));
            }

            try
            {
                var (rc, msg) = await _bm3ServerClient.UpdateBoardResultsAsync(boardResults)
                    .ConfigureAwait(false);

                return ClientServerCallResult(ServerType, rc, msg);
            }
            catch (Exception exception)
            {
                CompositeErrorLogger.Error(exception);
                return ExternalErrorResult(ServerType, exception, nameof(UpdateBoardResultsAsync));
            }
            finally
            {
                ReleaseServerAccess();
            }
        }
#endif

        public async Task<(BridgemateServerType, BM3Infrastructure.Enums.ResultCode, string)>
            UpdateBoardMatchscores(
                IEnumerable<DomainCalculatableBoardResult> boardMatchScores,
                Dictionary<string, (int, BM3Infrastructure.Enums.WinnersType)> highestTopAnWinnersPerSection)
        {
            if (!await GetServerAccessAsync(null, nameof(UpdateBoardMatchscores)))
            {
                return TimeOutErrorResult(ServerType, nameof(UpdateBoardMatchscores));
            }

            try
            {
                // ConvertToPairScores runs before the upload, and only the items that are
                // TwinnedBoardResult are sent. Any others are left out without notice.
                BusinessManager.ConvertToPairScores(boardMatchScores, highestTopAnWinnersPerSection);
                var (rc, msg) = await _bm3ServerClient.UpdateBoardResultsAsync(boardMatchScores.OfType<TwinnedBoardResult>().ToList())
                    .ConfigureAwait(false);

                return ClientServerCallResult(ServerType, rc, msg);
            }
            catch (Exception exception)
            {
                CompositeErrorLogger.Error(exception);
                return ExternalErrorResult(ServerType, exception, nameof(UpdateBoardMatchscores));
            }
            finally
            {
                ReleaseServerAccess();
            }
        }

        public async Task<(BridgemateServerType, BM3Infrastructure.Enums.ResultCode, string)> UpdateRankings(ParticipantListModel participantsInscoringGroup)
        {
            if (!await GetServerAccessAsync(null, nameof(UpdateRankings)))
            {
                return TimeOutErrorResult(ServerType, nameof(UpdateRankings));
            }

            try
            {
                var rc = BM3Infrastructure.Enums.ResultCode.Success;
                var msg = string.Empty;

                // Starts from Success, and the single call's code and message are merged in
                // through UpdateRC and UpdateMsg.
                var (src, smsg) = ClientServerCallResult(
                    ServerType, await _bm3ServerClient.SetParticipantsAsync(participantsInscoringGroup), nameof(UpdateRankings));
                rc = UpdateRC(rc, src);
                msg = UpdateMsg(msg, smsg);
                return (ServerType, rc, msg.Trim());
            }
            catch (Exception exception)
            {
                CompositeErrorLogger.Error(exception);
                return ExternalErrorResult(ServerType, exception, nameof(UpdateRankings));
            }
            finally
            {
                ReleaseServerAccess();
            }
        }

        public async Task<List<EventQueueItem>> PollNewEventDataAsync(int? fromId = null)
        {
            if (!await GetServerAccessAsync(null, nameof(PollNewEventDataAsync)))
            {
                return new List<EventQueueItem>();
            }

            try
            {
                var result = await _bm3ServerClient.PollNewEventDataAsync(fromId).ConfigureAwait(false);
                // An empty poll returns early, skipping the debug summary and the swap lookups.
                if (!result.Any())
                {
                    return result;
                }

                // Logs a count per event type, for example "SwapPlayersResult: 2, ...".
                var itemsByType = result.GroupBy(item => item.Type).ToList();
                var debugStr = " " + string.Join(", ", itemsByType.Select(item => $"{item.Key}: {item.Count()}"));
                DebugLogger.Debug($"{nameof(Bridgemate3Communicator)}.{nameof(PollNewEventDataAsync)}: {debugStr}");

                // For each swap of positions, fetch the participations
                // to fill in the new positions of the players.
                foreach (var eqItem in result.Where(i => i.Type == EventQueueItemType.SwapPlayersResult).ToList())
                {
                    // Swap items whose scoring side is neither NS nor EW keep their new player ids
                    // unchanged. A direction with no matching participation sets the id to null.
                    if (eqItem is SwapPlayersEventQueueItem swappedItem)
                    {
                        // This is one extra server round trip for each swap event, made while the
                        // access lock is still held from the poll.
                        var swappedParticipations = (await _bm3ServerClient.GetParticipationsAsync(
                            swappedItem.SectionLetters, swappedItem.TableNumber, swappedItem.RoundNumber));
                        if (swappedItem.ScoringSide == B3I_ScoringSide.NS)
                        {
                            swappedItem.NewNorthOrEastPlayerId = GetSwappedPlayerNumber(B3I_Direction.North);
                            swappedItem.NewSouthOrWestPlayerId = GetSwappedPlayerNumber(B3I_Direction.South);
                        }
                        else if (swappedItem.ScoringSide == B3I_ScoringSide.EW)
                        {
                            swappedItem.NewNorthOrEastPlayerId = GetSwappedPlayerNumber(B3I_Direction.East);
                            swappedItem.NewSouthOrWestPlayerId = GetSwappedPlayerNumber(B3I_Direction.West);
                        }

                        string GetSwappedPlayerNumber(B3I_Direction direction)
                        {
                            return swappedParticipations
                                .FirstOrDefault(participation => participation.Position == direction)?
                                .PlayerNumberId;
                        }
                    }
                }

                return result;
            }
            catch (Exception exception)
            {
                CompositeErrorLogger.Error(exception);
                return new List<EventQueueItem>();
            }
            finally
            {
                ReleaseServerAccess();
            }
        }

        /// <summary>
        /// Always polls from the start position, since fromId is left null.
        /// </summary>
        public async Task<List<EventQueueItem>> GetNewServerDataAsync()
        {
            return await PollNewEventDataAsync();
        }


#if false // repeats AckNewEventDataAsync of Bridgemate3Communicator.Acknowledgement.cs
        public async Task<(BridgemateServerType, BM3Infrastructure.Enums.ResultCode, string)> AckNewEventDataAsync(int lastAckedId)
        {
            if (!await GetServerAccessAsync(null, nameof(AckNewEventDataAsync)))
            {
                return TimeOutErrorResult(ServerType, nameof(UpdateBoardResultsAsync));
            }

            try
            {
                var (rc, msg) = await _bm3ServerClient.AckNewEventDataAsync(lastAckedId)
                    .ConfigureAwait(false);

                return ClientServerCallResult(ServerType, rc, msg);
            }
            catch (Exception exception)
            {
                CompositeErrorLogger.Error(exception);
                return ExternalErrorResult(ServerType, exception, nameof(AckNewEventDataAsync));
            }
            finally
            {
                ReleaseServerAccess();
            }
        }
#endif

    #endregion
    }
}
