/*
 * Keeps the on-screen seating and player names in step with the event data from the reader, and
 * records scoring-program changes and newly seated players. It also builds the app-settings
 * viewmodel and re-raises the properties that depend on its registration state.
 * UpdateMonitorNamesInPlace reloads sessions, optionally diffs them against the on-screen seats,
 * skipping numbers the Bridgemates claimed, and then pushes names into the sessions and
 * later-round seats. RestoreSeatingAfterMovementUpdateAsync snapshots seats and players before and
 * after re-seating, then logs newcomers and persists a movement update for sections whose seat
 * sets differ. A player's identity is the trimmed player number, or else the section plus name.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using BM3Infrastructure.Enums;
using BellaLin.BCS.Net.Application.Common.Interfaces;
using BellaLin.BCS.UI.Settings;
using BellaLin.Bridgemate3.DapperGeneralSupport;
using BellaLin.Bridgemate3.Infrastructure.Common;
using BellaLin.Bridgemate3.Infrastructure.Interfaces;
using BellaLin.Bridgemate3.Infrastructure.Models;
using BellaLin.Framework.Net5.Extensions;
using BellaLin.Framework.WinUI.Commands;
using BellaLin.Framework.WinUI.Interfaces;
using BellaLin.Framework.WinUI.Viewmodels;

#nullable enable

namespace BellaLin.BCS.UI.Viewmodels
{
    public partial class Viewmodel : NotifyingObject, IDisposable, IStoreBoardResultInDatabase, ITableManagement, INotify
    {
        /// <summary>
        /// A fresh viewmodel is built on every call. The handler is detached from the previous
        /// instance before the new one is assigned, so a replaced instance no longer raises
        /// registration changes into this viewmodel.
        /// </summary>
        private void CreateBridgemateAppOptionsViewmodel()
        {
            var vm = new AppSettingsViewmodel(AppSettingsManager.Instance(ApplicationSettingsManager.Instance), CommandErrorLogger,
                GetWriter,
                GetReader);

            if (AppSettingsViewmodel != null)
                AppSettingsViewmodel.OnRegistrationChanged -= OnAppServerRegistrationChanged;

            vm.OnRegistrationChanged += OnAppServerRegistrationChanged;
            AppSettingsViewmodel = vm;
        }

        /// <summary>
        /// These four properties are computed from the registration state, so they are re-raised
        /// for bindings to reread before the cloud server is synced with the settings.
        /// </summary>
        private void OnAppServerRegistrationChanged(object? sender, EventArgs e)
        {
            OnPropertyChanged(nameof(IsAppServerRegistered));
            OnPropertyChanged(nameof(CanAppServerBeUsed));
            OnPropertyChanged(nameof(CanShowSessionInApp));
            OnPropertyChanged(nameof(CanBridgematePlayBeConfigured));
            SyncCloudServerWithSettings();
        }

        /// <summary>
        /// Always true, so the options can be shown unconditionally.
        /// </summary>
        private bool CanShowBridgemateOptions(object? parameter = null)
        {
            return true;
        }

        /// <summary>
        /// The setter raises PropertyChanged on every assignment, even when the value is unchanged.
        /// </summary>
        public AppSettingsViewmodel? AppSettingsViewmodel
        {
            get => _appSettingsViewmodel;
            set
            {
                _appSettingsViewmodel = value;
                OnPropertyChanged();
            }
        }


        public AsyncCommand RefreshTableMonitorCommand { get; set; }

        /// <summary>
        /// Loads the full sessions on a worker thread. It yields false when the reader is null, no
        /// data comes back, or the overload fails. Any exception is logged and reported as false
        /// instead of propagating to the command.
        /// </summary>
        private async Task<bool> RefreshMonitors()
        {
            try
            {
                ModelBasedEventData? cachedEventData = await Task.Run(() => _reader?.GetFullSessions(true));
                return cachedEventData != null && await RefreshMonitors(cachedEventData);
            }
            catch (Exception exception)
            {
                CompositeErrorLogger.Error(exception);
                return false;
            }
        }


        private bool CanRefreshMonitors()
        {
            return true;
        }

        /// <summary>
        /// A null set means the names did not come from the scoring program, so the diff is
        /// skipped. Otherwise the set holds the player numbers the Bridgemates claimed this cycle.
        /// The diff runs before names are pushed into the sessions.
        /// </summary>
        private async Task UpdateMonitorNamesInPlace(IReadOnlySet<string>? scoringProgramChangesExcept = null)
        {
            if (_reader == null)
                return;

            ModelBasedEventData? eventData = await Task.Run(() => _reader.GetFullSessions(false));

            if (eventData == null)
            {
                LogSeatingStep("UpdateMonitorNamesInPlace: the reader returned no event data.");
                return;
            }

            LogSeatingStep("UpdateMonitorNamesInPlace: scoring-program diff " +
                (scoringProgramChangesExcept == null
                    ? "skipped (the names did not come from the scoring program)."
                    : $"runs, {scoringProgramChangesExcept.Count} number(s) claimed by Bridgemates this cycle."));

            if (scoringProgramChangesExcept != null)
                await ApplyScoringProgramChangesAsync(eventData, scoringProgramChangesExcept);

            foreach (ObservableSession session in DatabaseSessions)
            {
                // Participants are fetched only for the letters of this session's sections.
                ParticipantListModel participants = eventData.GetParticipants(session.Sections.Select(section => section.Letter));
                session.UpdateNames(participants);

                // Individual sections with explicit participations also take player names from the
                // round 1 participation list.
                foreach (ObservableSection explicitSection in session.Sections.Where(section => section.IsIndividualWithExplicitParticipations))
                    explicitSection.UpdatePlayerNames(eventData.GetParticipationsForSection(explicitSection.Letter, 1, true));
            }

            RefreshLaterRoundSeats(eventData);
        }

        private async Task ApplyScoringProgramChangesAsync(ModelBasedEventData eventData, IReadOnlySet<string> except)
        {
            // Only sections in this set have rounds beyond 1 compared; other sections are compared
            // on round 1 seats alone.
            IReadOnlySet<string> scoredSections = SectionsWithPlayersPerRound();
            // Seats sharing a key collapse to the first one, so ToDictionary never throws on
            // duplicates.
            Dictionary<(string Section, int Table, int Round, B3I_Direction Position), ObservableSeat> bySeat = Seats.GroupBy(SeatKey).ToDictionary(group => group.Key, group => group.First());
            List<PlayerRegistrationRecord> changes = new();
            int seatsCompared = 0;
            int seatsNotOnScreen = 0;
            int seatsLeftToTheBridgemates = 0;

            foreach (ObservableSeat seat in BuildSeatRecords(eventData, 1, scoredSections))
            {
                if (seat.RoundNumber > 1 && !scoredSections.Contains(seat.SectionLetters))
                    continue;

                seatsCompared++;

                // Seats in the data that have no on-screen counterpart are only counted, never
                // recorded.
                if (!bySeat.TryGetValue(SeatKey(seat), out ObservableSeat? onScreen))
                {
                    seatsNotOnScreen++;
                    continue;
                }

                // An identical audited identity means there is nothing to record.
                if (AuditedIdentityMatches(onScreen, seat))
                    continue;

                // A Bridgemate entry wins over the scoring program for the same number. For
                // example, with except = {"123"} and a differing seat whose number is "123", the
                // seat is counted as left to the Bridgemates and not recorded.
                if (!seat.PlayerNumber.IsNullOrEmpty() && except.Contains(seat.PlayerNumber))
                {
                    seatsLeftToTheBridgemates++;
                    continue;
                }

                LogSeatingStep($"changed by the scoring program: {seat.SectionLetters}{seat.TableNumber} round {seat.RoundNumber} {seat.Position}: "
                + $"'{AuditedIdentity(onScreen)}' -> '{AuditedIdentity(seat)}'");

                changes.Add(new PlayerRegistrationRecord
                {
                    SectionLetters = seat.SectionLetters,
                    TableNumber = seat.TableNumber,
                    RoundNumber = seat.RoundNumber,
                    Position = seat.Position,
                    Source = B3I_Source.ScoringProgram,
                    Status = seat.Status,
                    DateTime = DateTime.Now,
                    FirstName = seat.FirstName,
                    LastName = seat.LastName,
                    PlayerNumber = seat.PlayerNumber
                });
            }

            LogSeatingStep(nameof(ApplyScoringProgramChangesAsync) + $": {bySeat.Count} seats on screen, "
            + $"{seatsCompared} compared, {changes.Count} changed, {seatsNotOnScreen} not on screen, "
            + $"{seatsLeftToTheBridgemates} left to the Bridgemates.");

            if (changes.Count == 0)
                return;

            // The changes are shown first, then logged. Each change is paired with its section's
            // session guid, or an empty string when the reader is null.
            ShowRegistrationRecords(changes);

            await LogPlayerCorrectionsAsync(B3I_Source.ScoringProgram,
                changes.Select(change => (_reader?.GetSessionGuid(change.SectionLetters) ?? string.Empty,
                    change)).ToList());
        }

        private async Task RestoreSeatingAfterMovementUpdateAsync()
        {
            // Both snapshots must be taken before RestoreSeats runs, because they are the baseline
            // the after-state is compared with.
            Dictionary<string, HashSet<(int Table, int Round, B3I_Direction Position, int? TrimIndex)>> before = SeatsBySection();
            Dictionary<string, ObservableSeat> playersBefore = SeatedPlayers();

            await RestoreSeats(false);

            Dictionary<string, HashSet<(int Table, int Round, B3I_Direction Position, int? TrimIndex)>> after = SeatsBySection();
            await LogPlayersNewToTheEventAsync(playersBefore, SeatedPlayers());

            List<(string SectionLetters, HashSet<(int Table, int Round, B3I_Direction Position, int? TrimIndex)> DifferingSeats)> changedSections = new();

            // The union catches sections that appeared or vanished. The case-insensitive order
            // decides which section comes first, and that section supplies the session guid below.
            foreach (string sectionLetters in before.Keys.Union(after.Keys).Order(StringComparer.OrdinalIgnoreCase))
            {
                // The symmetric difference keeps seats present in only one snapshot. For example,
                // before {(1,1,N)} and after {(1,2,N)} gives two differing seats.
                HashSet<(int Table, int Round, B3I_Direction Position, int? TrimIndex)> differing = new(before.GetValueOrDefault(sectionLetters)
                    ?? new HashSet<(int Table, int Round, B3I_Direction Position, int? TrimIndex)>());

                differing.SymmetricExceptWith(after.GetValueOrDefault(sectionLetters)
                    ?? new HashSet<(int Table, int Round, B3I_Direction Position, int? TrimIndex)>());

                if (differing.Count > 0)
                    changedSections.Add((sectionLetters, differing));
            }

            // The current data connector's event guid is preferred, with EventGuid as the
            // fallback.
            string eventGuid = CurrentDataConnectorEventGuid ?? EventGuid;

            LogSeatingStep($"{nameof(RestoreSeatingAfterMovementUpdateAsync)}: {changedSections.Count} section(s) with a changed seating "
            + $"({string.Join(", ", changedSections.Select(section => $"{section.SectionLetters}: {section.DifferingSeats.Count} seats"))}).");

            // Nothing is persisted when no section changed or no event guid is known.
            if (changedSections.Count == 0 || string.IsNullOrEmpty(eventGuid))
                return;

            // The session guid comes from the first changed section only, while the round is the
            // earliest differing round across all sections. For example, section A differs in
            // rounds 3 and 5 and section B in round 2, which gives 2.
            LoggedEventQueueItem? result = await ExternalRegistrationSupport.PersistMovementUpdate(
                eventGuid,
                _reader?.GetSessionGuid(changedSections[0].SectionLetters) ?? string.Empty,
                string.Join(", ", changedSections.Select(section => section.SectionLetters)),
                changedSections.Min(section => section.DifferingSeats.Min(seat => seat.Round)));

            // Only a returned movement update is added to the visible queue log.
            if (result?.MovementUpdate != null)
                EventQueueLog.Add(new ObservableEventQueueLogItem(result.MovementUpdate, result.TimeStamp));
        }

        private async Task LogPlayersNewToTheEventAsync(
            IReadOnlyDictionary<string, ObservableSeat> before,
            IReadOnlyDictionary<string, ObservableSeat> after)
        {
            // An empty before-snapshot means there is no baseline. Nothing is logged, instead of
            // reporting every seated player as new.
            if (before.Count == 0)
                return;

            List<PlayerRegistrationRecord> newPlayers = new();

            foreach ((string key, ObservableSeat seat) in after)
            {
                // A player counts as new when the identity key is absent before or IsSamePlayer
                // reports a different seat.
                if (before.TryGetValue(key, out ObservableSeat? previous) && IsSamePlayer(previous, seat))
                    continue;

                LogSeatingStep("new to the event after the movement update: "
                + $"{seat.SectionLetters}{seat.TableNumber} round {seat.RoundNumber} "
                + $"{seat.Position}: '{$"{seat.PlayerNumber} {seat.FirstName} {seat.LastName}".Trim()}'");

                newPlayers.Add(new PlayerRegistrationRecord
                {
                    SectionLetters = seat.SectionLetters,
                    TableNumber = seat.TableNumber,
                    RoundNumber = seat.RoundNumber,
                    Position = seat.Position,
                    Source = B3I_Source.ScoringProgram,
                    Status = seat.Status,
                    DateTime = DateTime.Now,
                    FirstName = seat.FirstName,
                    LastName = seat.LastName,
                    PlayerNumber = seat.PlayerNumber
                });
            }

            LogSeatingStep($"{nameof(LogPlayersNewToTheEventAsync)}: {before.Count} players before the movement update, "
            + $"{after.Count} after, {newPlayers.Count} logged as new.");

            // No corrections are written when no newcomers were found.
            if (newPlayers.Count == 0)
                return;

            await LogPlayerCorrectionsAsync(B3I_Source.ScoringProgram,
                newPlayers.Select(player => (_reader?.GetSessionGuid(player.SectionLetters) ?? string.Empty, player)).ToList());
        }

        /// <summary>
        /// Seats without an identity are left out. Sorting by round, table and position before
        /// grouping maps a player seated in several rounds to the earliest seat.
        /// </summary>
        private Dictionary<string, ObservableSeat> SeatedPlayers()
            => Seats
               .Where(seat => !PlayerIdentity(seat).IsNullOrEmpty())
               .OrderBy(seat => seat.RoundNumber)
               .ThenBy(seat => seat.TableNumber)
               .ThenBy(seat => seat.Position)
               .GroupBy(PlayerIdentity)
               .ToDictionary(group => group.Key, group => group.First());

        /// <summary>
        /// For example, number " 42 " gives "42". With no number, section A and the name Ann Lee
        /// give "A~Ann Lee". The section prefix keeps name-only identities separate between
        /// sections, and a blank number and blank names give an empty string.
        /// </summary>
        private static string PlayerIdentity(ObservableSeat seat)
        {
            if (!seat.PlayerNumber.IsNullOrWhiteSpace())
                return seat.PlayerNumber.Trim();

            return (seat.FirstName + seat.LastName).IsNullOrWhiteSpace()
                ? string.Empty
                : $"{seat.SectionLetters}~{seat.FirstName} {seat.LastName}".Trim();
        }
    }
}
