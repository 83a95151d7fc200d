using System.Diagnostics;
using BM3Infrastructure.Enums;
using BellaLin.BCS.Net.Application.Common.Interfaces;
using BellaLin.BCS.UI.Pickers;
using BellaLin.BCS.UI.Settings;
using BellaLin.Bridgemate3.Infrastructure.Interfaces;
using BellaLin.Framework.Net5.Extensions;
using BellaLin.Framework.Net5.Interfaces;
using BellaLin.Framework.WinUI.Commands;
using BellaLin.Framework.WinUI.Extensions;
using BellaLin.Framework.WinUI.Helpers;
using BellaLin.Framework.WinUI.Interfaces;
using BellaLin.Framework.WinUI.Viewmodels;
using BridgeTimerControls.DomainTypes;
using TaskUtilities = BellaLin.Framework.WinUI.Extensions.TaskUtilities;

namespace BellaLin.BCS.UI.Viewmodels;

public partial class Viewmodel : NotifyingObject, IDisposable, IStoreBoardResultInDatabase, ITableManagement, INotify
{
    #region command execution for UI

    #region bridgeTimerControls commands

    /// <summary>
    ///     Starts the bridge timer.
    /// </summary>
    /// <param name="timerVm"></param>
    /// <param name="wasLaunched"></param>
    /// <returns></returns>
    async Task StartBridgeTimer(BridgeTimerWrapperViewmodel timerVm, bool wasLaunched)
    {
        if (HasBridgemate3Server)
        {
            try
            {
                var sectionLetters = new List<string>();
                // An empty section string stands for a single empty section letter here, whereas
                // the reset path uses every section letter in the sessions instead.
                if (timerVm.Sections.IsNullOrWhiteSpace())
                {
                    sectionLetters.Add(string.Empty);
                }
                else
                {
                    sectionLetters.AddRange(timerVm.GetSectionsForSessions(SectionLettersInSessions()));
                }

                ResultCode result = ResultCode.OK;
                string failedPush = null;
                // A launched timer first gets its settings pushed to the server, so the
                // Bridgemates know the round lengths before the resume.
                if (wasLaunched)
                {
                    var (duration, warning, change) = timerVm.GetMaximizedTimerSettings();
                    result = await RetryBridgeTimerPushAsync(
                        () => Bridgemate3Server.ResetTimers(sectionLetters, (byte)duration, (byte)warning, (byte)change),
                        nameof(Bridgemate3Server.ResetTimers));
                    if (result != ResultCode.OK)
                    {
                        failedPush = nameof(Bridgemate3Server.ResetTimers);
                    }
                }

                // The resume push is sent even when the reset failed. A resume failure replaces
                // the reset failure in the warning, so only the later of the two is reported.
                var resumeResult = await RetryBridgeTimerPushAsync(
                    () => Bridgemate3Server.ResumeTimers(timerVm.BridgeTimerViewmodel.CurrentRound,
                        timerVm.BridgeTimerViewmodel.RemainingTimeInSeconds,
                        timerVm.BridgeTimerViewmodel.IsInChangeTime, sectionLetters),
                    nameof(Bridgemate3Server.ResumeTimers));
                if (resumeResult != ResultCode.OK)
                {
                    failedPush = nameof(Bridgemate3Server.ResumeTimers);
                    result = resumeResult;
                }
                if (failedPush != null)
                {
                    WarnBridgeTimerPushFailed(failedPush, result.ToString(),
                        SafeResourceLoader.Instance.GetString("Timers_Text_Bm3StartFailed"));
                }
            }
            catch (Exception e)
            {
                CompositeErrorLogger.Error(e);
                WarnBridgeTimerPushFailed(nameof(StartBridgeTimer), e.Message,
                    SafeResourceLoader.Instance.GetString("Timers_Text_Bm3StartFailed"));
            }
        }

        // The local timer starts whatever happened with the server pushes, so the room clock keeps
        // running when the Bridgemates cannot be reached.
        await timerVm.BridgeTimerViewmodel.StartTimer();
        StampBridgeTimerPush(timerVm);
    }

    /// <summary>
    /// Pushes a bridge timer command to the Bridgemates, retrying up to
    /// twice when the server reports a timeout or no connection.
    /// </summary>
    async Task<ResultCode> RetryBridgeTimerPushAsync(
        Func<Task<ResultCode>> push, string pushName)
    {
        var result = await push();
        // At most two retries follow the first push, and only for Timeout or NoConnection; any
        // other result is returned at once.
        for (var attempt = 1; attempt <= BridgeTimerPushRetries && IsRetryableTimerPushResult(result); attempt++)
        {
            CompositeErrorLogger.Warn(
                $"Bridge timer {pushName} returned {result}. " +
                $"Retry {attempt} of {BridgeTimerPushRetries} in {BridgeTimerPushRetryDelayMs} ms.");
            await Task.Delay(BridgeTimerPushRetryDelayMs);
            result = await push();
        }

        return result;
    }

    static bool IsRetryableTimerPushResult(ResultCode result) =>
        result is ResultCode.Timeout or ResultCode.NoConnection;

    /// <summary>
    /// A timer push to the Bridgemates failed even after the retries.
    /// The local timer carries on; the failure is logged and a warning
    /// notification is shown.
    /// </summary>
    void WarnBridgeTimerPushFailed(string pushName, string detail, string message)
    {
        CompositeErrorLogger.Error(
            $"Bridge timer {pushName} failed with '{detail}' after 2 retries. The Bridgemates are now out of step " +
            $"with the timer; the timer itself is unaffected.");
        // The notification runs in the background, so a failed push never blocks the timer command
        // that reported it.
        TaskUtilities.FireAndForgetSafeAsync(
            ShowNotification(message, InfoLevel.Warning, 7000),
            this,
            CommandErrorLogger);
    }

    bool CanStartAllTimers() => HasEventBeenLoaded;

    /// <summary>
    ///     Stops all the bridge timers
    /// </summary>
    public AsyncCommand PauseBridgeTimersCommand { get; set; }

    /// <summary>
    ///     Pauses the bridge timers.
    /// </summary>
    /// <returns></returns>
    async Task PauseAllBridgeTimers()
    {
        // Timers are paused one after another, so each server push finishes before the next
        // timer's push starts.
        foreach (var timerVm in BridgeTimerWrapperViewmodels)
        {
            await PauseBridgeTimer(timerVm);
        }
    }

    /// <summary>
    /// Pauses a specified bridge timer.
    /// </summary>
    /// <param name="timer">The timer.</param>
    /// <returns></returns>
    async Task PauseBridgeTimer(BridgeTimerWrapperViewmodel timer)
    {
        var sectionLetters = new List<string>();
        if (timer.Sections.IsNullOrWhiteSpace())
        {
            sectionLetters.Add(string.Empty);
        }
        else
        {
            sectionLetters.AddRange(timer.GetSectionsForSessions(SectionLettersInSessions()));
        }

        // Section letters are built for every timer, but the server is only told about timers in
        // use; the local timer is paused in either case.
        if (timer.IsInUse && HasBridgemate3Server)
        {
            try
            {
                var result = await RetryBridgeTimerPushAsync(
                    () => Bridgemate3Server.PauseTimers(timer.BridgeTimerViewmodel.CurrentRound,
                        timer.BridgeTimerViewmodel.RemainingTimeInSeconds,
                        timer.BridgeTimerViewmodel.IsInChangeTime,
                        sectionLetters),
                    nameof(Bridgemate3Server.PauseTimers));
                if (result != ResultCode.OK)
                {
                    WarnBridgeTimerPushFailed(nameof(Bridgemate3Server.PauseTimers), result.ToString(),
                        SafeResourceLoader.Instance.GetString("Timers_Text_Bm3PauseFailed"));
                }
            }
            catch (Exception e)
            {
                CompositeErrorLogger.Error(e);
                WarnBridgeTimerPushFailed(nameof(PauseBridgeTimer), e.Message,
                    SafeResourceLoader.Instance.GetString("Timers_Text_Bm3PauseFailed"));
            }
        }

        await timer.BridgeTimerViewmodel.PauseTimer();
        StampBridgeTimerPush(timer);
    }

    /// <summary>
    ///     Reset all the bridge timers
    /// </summary>
    public AsyncCommand ResetBridgeTimersCommand { get; set; }

    /// <summary>
    ///     Resets the bridge timers.
    /// </summary>
    /// <returns></returns>
    async Task ResetAllBridgeTimers()
    {
        foreach (var timerVm in BridgeTimerWrapperViewmodels)
        {
            await ResetBridgeTimer(timerVm);
        }
    }

    /// <summary>
    ///     Resets the bridge timer.
    /// </summary>
    /// <param name="timerVm">The timer vm.</param>
    /// <returns></returns>
    async Task ResetBridgeTimer(BridgeTimerWrapperViewmodel timerVm)
    {
        if (timerVm == null)
        {
            return;
        }

        // The timer is stopped before the settings are reloaded, so the new durations are not
        // applied to a countdown that is still running.
        await timerVm.BridgeTimerViewmodel.StopTimer();

        // Reload timer parameters
        timerVm.BridgeTimerViewmodel.ApplyTimingSettings();

        if (timerVm.IsInUse && HasBridgemate3Server)
        {
            var sectionLetters = new List<string>();
            // Unlike start and pause, a timer without sections resets the timers of every section
            // in the sessions.
            if (timerVm.Sections.IsNullOrWhiteSpace())
            {
                sectionLetters.AddRange(SectionLettersInSessions());
            }
            else
            {
                sectionLetters.AddRange(timerVm.GetSectionsForSessions(SectionLettersInSessions()));
            }

            var (duration, warning, change) = timerVm.GetMaximizedTimerSettings();
            // This push is neither retried nor wrapped in a try block; a failure here propagates
            // to the caller.
            await Bridgemate3Server.ResetTimers(sectionLetters, (byte)duration, (byte)warning, (byte)change);
        }

        StampBridgeTimerPush(timerVm);
    }

    /// <summary>
    ///     Adjust the time of all Bridgemates
    /// </summary>
    public AsyncCommand<string> AdjustTimeForAllBridgematesCommand { get; set; }

    /// <summary>
    ///     Adjusts the time for all bridgemates.
    /// </summary>
    /// <param name="adjustmentText">The adjustment text.</param>
    /// <returns></returns>
    async Task AdjustTimeForAllBridgemates(string adjustmentText)
    {
        // Text that does not parse leaves the adjustment at 0, which is then treated as nothing to
        // do.
        int.TryParse(adjustmentText, out var adjustment);

        if (adjustment == 0)
        {
            return;
        }

        foreach (var timerVm in BridgeTimerWrapperViewmodels)
        {
            if (!timerVm.IsInUse)
            {
                continue;
            }

            // Finished timers are skipped, so an adjustment never restarts a round that has
            // already run out.
            if (timerVm.BridgeTimerViewmodel.RunningState == CountDownTimer.State.Done)
            {
                continue;
            }

            // The local timer is adjusted before the server; when the server push returns false
            // the local change stays as it is.
            timerVm.BridgeTimerViewmodel.AdjustCurrentTime(adjustment);
            await AdjustBridgeTimer(adjustment, timerVm);
        }
    }

    /// <summary>
    ///     Adjusts the bridge timer.
    /// </summary>
    /// <param name="adjustment">The adjustment.</param>
    /// <param name="timerVm">The timer vm.</param>
    /// <returns></returns>
    async Task<bool> AdjustBridgeTimer(int adjustment, BridgeTimerWrapperViewmodel timerVm)
    {
        if (timerVm == null)
        {
            return false;
        }

        if (HasBridgemate3Server && timerVm.IsInUse)
        {
            var allSectionLetters = timerVm.GetSectionsForSessions(SectionLettersInSessions()).ToList();
            if (!allSectionLetters.Any())
            {
                return false;
            }

            // The server state is read from the first section only and then applied to all of the
            // timer's sections.
            var sectionLetter = allSectionLetters.First();

            var timerB3 =
                (await Bridgemate3Server.GetTimerStatuses([sectionLetter]))
                .SingleOrDefault();

            if (timerB3 == null)
            {
                return false;
            }

            // Without a valid round or a remaining time there is no server state to adjust.
            if (timerB3.RoundId < 1 || timerB3.RemainingTime == null)
            {
                return false;
            }

            // The adjusted time never goes below 1 second. For example, 20 s remaining with an
            // adjustment of -60 gives 1 s.
            timerB3.RemainingTime = Math.Max(1,
                timerB3.RemainingTime.Value + adjustment);

            await Bridgemate3Server.AdjustTimers(
                timerB3.RoundId.Value,
                timerB3.RemainingTime.Value,
                timerB3.Break.Value,
                allSectionLetters);
            StampBridgeTimerPush(timerVm);
            return true;
        }

        return false;
    }

    /// <summary>
    /// Skips the current round of a bridge timer.
    /// The Bridgemates are fed the current round snapshot while the timer
    /// keeps its paused or running state.
    /// </summary>
    /// <param name="timerVm">The timer vm.</param>
    async Task SkipBridgeTimerRound(BridgeTimerWrapperViewmodel timerVm)
    {
        if (timerVm == null || !HasBridgemate3Server || !timerVm.IsInUse)
        {
            return;
        }

        var allSectionLetters = timerVm.Sections.IsNullOrWhiteSpace()
            ? SectionLettersInSessions().ToList()
            : timerVm.GetSectionsForSessions(SectionLettersInSessions());

        if (!allSectionLetters.Any())
        {
            return;
        }

        var (roundId, remainingTime, isInChangeTime) = timerVm.BridgeTimerViewmodel.GetCurrentRoundSnapshot();
        // The snapshot is pushed with the command that matches the local state, so skipping a
        // round does not pause or resume the Bridgemates.
        if (timerVm.BridgeTimerViewmodel.RunningState == CountDownTimer.State.Paused)
        {
            await Bridgemate3Server.PauseTimers(roundId, remainingTime, isInChangeTime, allSectionLetters);
        }
        else
        {
            await Bridgemate3Server.ResumeTimers(roundId, remainingTime, isInChangeTime, allSectionLetters);
        }

        StampBridgeTimerPush(timerVm);
    }

    /// <summary>
    /// Pulls the actual state of the bridge timers from the server.
    /// Only does anything when the application is not monitoring or
    /// initializing, an event has been loaded and at least one timer
    /// in use has not finished.
    /// </summary>
    async Task SynchronizeBridgeTimersOutsideMonitoringAsync()
    {
        // The flag keeps a second sync from starting while one is still awaiting the server; it is
        // cleared in the finally block even when the sync throws.
        if (_isSynchronizingBridgeTimers || IsMonitoring || IsInitializing || !HasEventBeenLoaded)
        {
            return;
        }

        if (!HasBridgemate3Server)
        {
            return;
        }

        // When no timer in use is still counting, there is nothing to align and the server is not
        // queried.
        if (!BridgeTimerWrapperViewmodels.Any(tim =>
                tim.IsInUse && tim.BridgeTimerViewmodel.RunningState != CountDownTimer.State.Done))
        {
            return;
        }

        try
        {
            _isSynchronizingBridgeTimers = true;
            await SynchronizeServerTimerStatesWithApplication();
        }
        catch (Exception e)
        {
            CompositeErrorLogger.Error(e);
        }
        finally
        {
            _isSynchronizingBridgeTimers = false;
        }
    }

    /// <summary>
    ///     Synchronizes the server timer states with the application.
    /// </summary>
    /// <returns></returns>
    async Task<List<BridgeTimerWrapperViewmodel>> SynchronizeServerTimerStatesWithApplication()
    {
        var adopted = new List<BridgeTimerWrapperViewmodel>();

        if (!HasBridgemate3Server)
        {
            return adopted;
        }

        var eventIdentity = TimerEventIdentity;

        // The list is copied first because adopting state awaits calls, and the collection could
        // change while this loop runs.
        foreach (var timer in BridgeTimerWrapperViewmodels.Where(tim => tim.IsInUse).ToList())
        {
            var allSectionLetters = timer.GetSectionsForSessions(SectionLettersInSessions());
            if (allSectionLetters.Any())
            {
                var sectionLetter = allSectionLetters.First();
                // A timer with no pushed event, or one pushed for a different event, is skipped so
                // that it never takes state from a server running another event's rounds.
                if (eventIdentity.IsNullOrEmpty() || timer.LastPushedEventGuid != eventIdentity)
                {
                    /// A timer that was launched for some other event must
                    /// not take its state from the server.
                    DebugLogger.Debug(
                        $"TIMERSTATE skipped: section {sectionLetter} was last pushed for event " +
                        $"'{timer.LastPushedEventGuid}', current event is '{eventIdentity}'.");
                    continue;
                }

                var vm = timer.BridgeTimerViewmodel;
                // The read is timed so that the server's remaining time can be corrected for the
                // delay of the call.
                var readClock = Stopwatch.StartNew();
                var timerB3 =
                    (await Bridgemate3Server.GetTimerStatuses([sectionLetter]))
                    .SingleOrDefault();
                readClock.Stop();
                // The local snapshot is taken after the read returns, so both sides describe the
                // same moment as closely as possible.
                var (localRound, localRemaining, localBreak) = vm.GetCurrentRoundSnapshot();
                var halfRoundTrip = readClock.Elapsed.TotalSeconds / 2;

                if (timerB3 == null)
                {
                    DebugLogger.Debug($"TIMERSYNC: section {sectionLetter} returned no timer state.");
                    continue;
                }

                DebugLogger.Debug($"TIMERSTATE: {timerB3} (read {readClock.ElapsedMilliseconds}ms)");

                // A round id of 0, or a stopped timer with nothing left, carries no state worth
                // adopting, so the local timer is left alone rather than set to round 0 or to a
                // finished countdown.
                if (timerB3.RoundId.ToInteger(0) == 0 || (!timerB3.Running.ToBoolean(false) && timerB3.RemainingTime.ToInteger(0) == 0))
                {
                    DebugLogger.Debug(
                        $"TIMERSTATE skipped: section {sectionLetter} reports no usable state " +
                        $"(round {timerB3.RoundId.ToInteger(0)}, remaining {timerB3.RemainingTime.ToInteger(0)}, running {timerB3.Running}).");
                    continue;
                }

                /// A running server timer is brought up to now by taking
                /// off half the time the read took; a paused one is used as
                /// reported. What is left over is the real drift.
                var serverRound = timerB3.RoundId.ToInteger(0);
                var serverRemaining = timerB3.RemainingTime.ToInteger(0);
                var serverPaused = !timerB3.Running.GetValueOrDefault();
                var serverBreak = timerB3.Break.ToBoolean(false);
                // A running server timer keeps counting while the reply travels back, so half the
                // measured round trip is taken off its remaining time; a paused one is used as
                // reported. For example, 300 s remaining read in 400 ms gives 299.8 s.
                var serverElapsed = serverPaused ? (double)serverRemaining : serverRemaining - halfRoundTrip;

                if (vm.RunningState != CountDownTimer.State.Done)
                {
                    var localPaused = vm.RunningState == CountDownTimer.State.Paused;
                    // A positive drift means the server has more time left than the local timer,
                    // so the correction adds time locally.
                    var driftSeconds = serverElapsed - localRemaining;

                    /// Only a timer in sync slews. A timer that is out of
                    /// step has to stop where it is and jump, or it would
                    /// race across the drift at the correction rate.
                    const double slewLimitSeconds = 30;
                    const double noiseFloorSeconds = 1;
                    const double slewStepSeconds = 2;
                    // Slewing is kept to the case where round, paused state and break all agree
                    // and the drift is at most 30 s; any other mismatch falls through to a hard
                    // adopt of the server state below.
                    if (serverRound == localRound && serverPaused == localPaused
                        && serverBreak == localBreak
                        && Math.Abs(driftSeconds) <= slewLimitSeconds)
                    {
                        // Drift within 1 s is treated as noise and left uncorrected, so the timer
                        // does not jitter on every poll.
                        if (Math.Abs(driftSeconds) > noiseFloorSeconds)
                        {
                            /// Correct by at most two seconds per poll, so the
                            /// timer catches up gradually instead of jumping.
                            var correction = Math.Clamp(driftSeconds, -slewStepSeconds, slewStepSeconds);
                            vm.AdjustCurrentTime(correction);
                            DebugLogger.Debug(
                                $"TIMERSTATE slew: section {timerB3.SectionLetterId} server {serverRemaining}s " +
                                $"(compensated {serverElapsed:F1}s), local {localRemaining}s, " +
                                $"error {driftSeconds:F1}s, corrected {correction:F1}s.");
                        }
                        else
                        {
                            DebugLogger.Debug(
                                $"TIMERSTATE in sync: section {timerB3.SectionLetterId} server {serverRemaining}s " +
                                $"(compensated {serverElapsed:F1}s), local {localRemaining}s, " +
                                $"error {driftSeconds:F1}s (within the {noiseFloorSeconds:F1}s noise floor).");
                        }

                        /// The slew works the drift down and carries on from
                        /// where it is: the round id has not changed.
                        if (!adopted.Contains(timer))
                        {
                            adopted.Add(timer);
                        }

                        continue;
                    }

                    DebugLogger.Debug(
                        $"TIMERSTATE adopt: section {timerB3.SectionLetterId} round {serverRound}, {serverRemaining}s (compensated {serverElapsed:F1}s), paused={serverPaused}, " +
                        $"break={serverBreak} (local was round {localRound}, {localRemaining}s, " +
                        $"paused={localPaused}, break={localBreak}).");
                }
                else
                {
                    DebugLogger.Debug(
                        $"TIMERSTATE adopt (local stopped): section {timerB3.SectionLetterId} round {serverRound}, {serverRemaining}s (compensated {serverElapsed:F1}s), paused={serverPaused}, break={serverBreak}.");
                }

                // The adopted time is rounded to whole seconds and never goes below 1, so adopting
                // never hands the timer a zero or negative countdown. For example, 0.4 s
                // compensated becomes 1 s.
                var adoptedRemainingTime = Math.Max(1, (int)Math.Round(serverElapsed));

                if (serverBreak)
                {
                    await vm.SetExternalChangeTime(serverRound, adoptedRemainingTime, serverPaused);
                }
                else
                {
                    await vm.SetExternalPlayTime(serverRound, adoptedRemainingTime, serverPaused);
                }

                if (!adopted.Contains(timer))
                {
                    adopted.Add(timer);
                }
            }
        }

        return adopted;
    }

    /// <summary>
    /// Brings the bridge timers in line with the server when an event is opened.
    /// Timers last pushed for another event are reset, timers of this event
    /// take the server's round parameters and state, and the remaining ones
    /// under remote control recover from the host.
    /// </summary>
    async Task RecoverBridgeTimersOnEventOpenAsync()
    {
        try
        {
            var eventIdentity = TimerEventIdentity;
            if (eventIdentity.IsNullOrEmpty() || !BridgeTimerWrapperViewmodels.Any())
            {
                return;
            }

            // Timers last pushed for another event are reset before any server state is read, so
            // they start the new event from their own settings instead of another event's rounds.
            foreach (var timerVm in BridgeTimerWrapperViewmodels.Where(tim =>
                         tim.IsInUse && !tim.WasLaunched() && !tim.LastPushedEventGuid.IsNullOrEmpty() &&
                         tim.LastPushedEventGuid != eventIdentity).ToList())
            {
                await ResetBridgeTimer(timerVm);
            }

            var adopted = new List<BridgeTimerWrapperViewmodel>();
            if (HasBridgemate3Server)
            {
                // Round parameters are adopted before the state sync, so the adopted remaining
                // time is applied to a timer that already has the server's durations.
                await AdoptBridgemateTimerParametersAsync(eventIdentity);
                adopted = await SynchronizeServerTimerStatesWithApplication();
            }

            // Only timers the server sync did not adopt fall back to recovery from the host, so a
            // timer is never brought in line twice.
            foreach (var timerVm in BridgeTimerWrapperViewmodels.Where(tim =>
                         tim.IsInUse && !tim.WasLaunched() && !adopted.Contains(tim) &&
                         tim.LastPushedEventGuid == eventIdentity &&
                         tim.BridgeTimerViewmodel.ServerRemoteControlSelected).ToList())
            {
                await timerVm.BridgeTimerViewmodel.RecoverFromHostAsync();
            }
        }
        catch (Exception e)
        {
            CompositeErrorLogger.Error(e);
        }
    }

    /// <summary>
    /// Takes the round duration, warning and break time from the server for
    /// the timers of the given event when they differ from the local ones.
    /// </summary>
    /// <param name="eventIdentity">The identity of the current event.</param>
    async Task AdoptBridgemateTimerParametersAsync(string eventIdentity)
    {
        foreach (var timerVm in BridgeTimerWrapperViewmodels.Where(tim =>
                     tim.IsInUse && !tim.WasLaunched() && tim.LastPushedEventGuid == eventIdentity).ToList())
        {
            // The server settings are read from the timer's first section only.
            var sectionLetter = timerVm.GetSectionsForSessions(SectionLettersInSessions()).FirstOrDefault();
            if (sectionLetter == null)
            {
                continue;
            }

            var serverSettings = await Bridgemate3Server.GetBridgeTimerSettings(sectionLetter);
            if (!serverSettings.HasValue)
            {
                continue;
            }

            var (duration, warning, change) = serverSettings.Value;
            var (localDuration, localWarning, localChange) = timerVm.GetMaximizedTimerSettings();
            // Equal settings are skipped, so the timer is neither reapplied nor persisted.
            if (localDuration == duration && localWarning == warning && localChange == change)
            {
                continue;
            }

            DebugLogger.Debug(
                $"Timer '{timerVm.Title}' adopts server round parameters: " +
                $"duration {duration}, warning {warning}, " +
                $"break {change} (local was {localDuration}/{localWarning}/{localChange}).");

            var timer = timerVm.BridgeTimerViewmodel;
            // The server duration is in minutes and is split into hours and minutes. For example,
            // 75 becomes 1 hour and 15 minutes.
            timer.SelectedHours = duration / 60;
            timer.SelectedMinutes = duration % 60;
            timer.SelectedWarningMinutes = warning;
            timer.SelectedChangeMinutes = change;
            timer.ApplyTimingSettings();
            // The adopted settings are persisted, so they remain when the event is opened again.
            PersistBridgeTimer(timerVm, EventArgs.Empty);
        }
    }

    #endregion

    #region general application commands

    /// <summary>
    /// Gets or sets the score settings save command.
    /// </summary>
    /// <value>
    /// The score settings save command.
    /// </value>
    public AsyncCommand SaveScoreSettingsCommand { get; set; }

    /// <summary>
    ///     Saves the score settings.
    /// </summary>
    /// <returns></returns>
    async Task SaveScoreSettings()
    {
        try
        {
            await Task.Delay(1);
            var scoreSettings = _scoresettingsViewmodelCreator.CreateScoreSettings(ScoreSettingsViewmodel);
            ScoreSettingsViewmodel.HasChanges = false;
        }

#pragma warning disable RCS1075
#pragma warning disable IDE0059
        catch (Exception e)
#pragma warning restore IDE0059
        {
            AddToLog(e.Message, B3I_Source.BcsInterface, LogCategory.BcsOther, LogLevel.Error, e);
        }
#pragma warning restore RCS1075
    }

    bool CanSaveScoreSettings() => true;

    #region Logging location

    /// <summary>
    /// Gets or sets the open logging path command.
    /// </summary>
    /// <value>
    /// The open logging path command.
    /// </value>
    public UndoableCommand OpenLoggingPathCommand { get; set; }

    /// <summary>
    ///     Opens the logging path.
    /// </summary>
    /// <param name="command">The command.</param>
    /// <param name="parameter">The parameter.</param>
    void OpenLoggingPath(IUndoableCommand command, object parameter = null)
    {
        try
        {
            // A log folder that does not exist is ignored without a message.
            if (!Directory.Exists(LoggingPath))
            {
                return;
            }

            // https://stackoverflow.com/questions/334630/how-to-open-a-folder-in-windows-explorer-from-c-sharp
            Process.Start(new ProcessStartInfo()
            {
                FileName = LoggingPath + "\\",
                UseShellExecute = true,
                Verb = "open"
            });
        }

#pragma warning disable RCS1075
#pragma warning disable IDE0059
        catch (Exception e)
#pragma warning restore IDE0059
        {
            AddToLog("Exception while opening log files location.", B3I_Source.BcsInterface, LogCategory.BcsOther,
                LogLevel.Error, e);
        }
#pragma warning restore RCS1075
    }

    #endregion

    #region User guide

    /// <summary>
    /// Gets or sets the open user guide command.
    /// </summary>
    /// <value>
    /// The open user guide command.
    /// </value>
    public UndoableCommand OpenUserGuideCommand { get; set; }

    /// <summary>
    ///     Opens the user guide in the default browser.
    /// </summary>
    /// <param name="command">The command.</param>
    /// <param name="parameter">The parameter.</param>
    void OpenUserGuide(IUndoableCommand command, object parameter = null)
    {
        var userGuidePath = Path.Combine(App.AppPath, "Documentation", "BCS5-UserGuide.html");
        try
        {
            // A missing user guide is logged as a warning instead of raising an exception.
            if (!File.Exists(userGuidePath))
            {
                AddToLog("The user guide was not found at '" + userGuidePath + "'.",
                    B3I_Source.BcsInterface, LogCategory.BcsOther, LogLevel.Warning, null);
                return;
            }

            Process.Start(new ProcessStartInfo(userGuidePath) { UseShellExecute = true });
        }
        catch (Exception e)
        {
            AddToLog("Exception while opening the user guide.", B3I_Source.BcsInterface, LogCategory.BcsOther,
                LogLevel.Error, e);
        }
    }

    #endregion

    #region Set Logging location

    /// <summary>
    ///     Gets or sets the set logging location.
    /// </summary>
    /// <value>
    ///     The set logging location.
    /// </value>
    public string LoggingPath
    {
        get => ExternalInfoSettingsManager.Instance.LogFilesLocation;
        set => OnPropertyChanged(nameof(LoggingPath));
    }

    /// <summary>
    ///     Gets or sets the set logging path command.
    /// </summary>
    /// <value>
    ///     The set logging path command.
    /// </value>
    public AsyncCommand<string> SetLoggingPathCommand { get; set; }

    /// <summary>
    ///     Sets the logging path.
    /// </summary>
    /// <returns></returns>
    async Task SetLoggingPath(string path)
    {
        // The text "default" selects the default folder, and an empty path opens a folder picker;
        // when the picker is cancelled, the default folder is used as well.
        if (path == "default")
        {
            path = App.DefaultLoggingPath;
        }
        else if (path.IsNullOrEmpty())
        {
            path = await PickFolder(new PickFolderOptions
            {
                Title = SafeResourceLoader.Instance.GetString("ApplicationSettings_Picker_LogFolder"),
                SettingsIdentifier = "BCS.LogFolder",
                SuggestedFolder = App.DefaultLoggingPath
            });

            if (path.IsNullOrEmpty())
            {
                path = App.DefaultLoggingPath;
            }
        }

        // The setting is stored first, because the LoggingPath getter reads it back and the setter
        // only raises the change.
        ExternalInfoSettingsManager.Instance.LogFilesLocation = path;
        App.SetLoggingPaths(path);
        LoggingPath = path;
        AddToLog("Logging path changed to " + LoggingPath,
            B3I_Source.BcsInterface, LogCategory.BcsUserAction, LogLevel.Info, null);
    }
    #endregion

    #region Activate logs type

    /// <summary>
    ///     Gets or sets the activate logs command.
    /// </summary>
    /// <value>
    ///     The activate logs command.
    /// </value>
    public UndoableCommand ActivateLogsCommand { get; set; }

    /// <summary>
    ///     Activates the logs.
    /// </summary>
    /// <param name="command">The command.</param>
    /// <param name="paramter">The paramter.</param>
    void ActivateLogs(IUndoableCommand command, object paramter = null)
    {
        // Clearing all selections turns off every option that CanActivateLogs checks, so the
        // command disables itself after it runs.
        IsBridgemate2ServerSelected = false;
        IsBridgemate3ServerSelected = false;
        IsAppServerSelected = false;
        IsMockServerSelected = false;
        ShowBridgemateAppOptions = false;
    }

    bool CanActivateLogs(object parameter = null) => IsBridgemate2ServerSelected ||
                                                     IsBridgemate3ServerSelected || IsAppServerSelected ||
                                                     IsMockServerSelected || ShowBridgemateAppOptions;

    #endregion

    #endregion general application commands

    #endregion
}
